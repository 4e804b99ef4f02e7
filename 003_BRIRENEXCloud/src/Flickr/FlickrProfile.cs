/*
 * Response wrapper for the signed-in user's profile, read from the "user" member.
 */
using System;
  using System.Runtime.Serialization;
  using BRIRENEX.Cloud.Base;
  
  namespace BRIRENEX.Cloud.Flickr
  {
    [Serializable, DataContract]
    public class FlickrProfile : FlickrItemBase
    {
      [DataMember(Name = "user")]
      public Profile Profile { get; set; }
    }   
}
