/*
 * Data contract for one photo set (album) as returned in a set list: its id, secret, server,
 * primary photo id, title and description.
 */
using System;
  using System.Runtime.Serialization;
  using System.ComponentModel;

  namespace BRIRENEX.Cloud.Flickr
  {
    [Serializable, DataContract]
    public class PhotoSet
    {
      [DataMember(Name="id")]
      public string Id { get; set; }

      [DataMember(Name = "secret")]
      public string Secret { get; set; }

      [DataMember(Name = "server")]
      public string Server { get; set; }

      [DataMember(Name = "primary")]
      public string Primary { get; set; }

      /// <summary>
      /// Title and description come back as nested objects, so the text sits in
      /// PropertyValue.Value, e.g. Title.Value.
      /// </summary>
      [DataMember(Name = "title")]
      public PropertyValue Title { get; set; }

      [DataMember(Name = "description")]
      public PropertyValue Description { get; set; }
    }
  }
