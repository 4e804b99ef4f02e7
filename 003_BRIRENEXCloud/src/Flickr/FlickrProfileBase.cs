  /*
   * Data contract for a profile whose id is read from the "id" member, on the item base that lets
   * it find its owning component.
   */
  using System;
  using System.Runtime.Serialization;
  using BRIRENEX.Cloud.Authentication;
  using BRIRENEX.Cloud.Base;
  
  namespace BRIRENEX.Cloud.Flickr
  {
    [Serializable, DataContract]
    public class FlickrProfileBase : FlickrItemBase
    {
      [DataMember(Name="id")]
      public string Id { get; set; }
 

      public FlickrProfileBase() : base()
      {
	
      }
    }
}
