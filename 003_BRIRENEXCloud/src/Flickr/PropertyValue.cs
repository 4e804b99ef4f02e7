/*
 * Wrapper whose text is read from the "_content" member of a JSON object.
 */
using System;
  using System.Runtime.Serialization;

  namespace BRIRENEX.Cloud.Flickr
  {
    [Serializable, DataContract]
    public class PropertyValue
    {
      [DataMember(Name = "_content")]
      public string Value { get; set; }
    }
  }
