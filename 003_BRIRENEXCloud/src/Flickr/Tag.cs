/*
 * Data contract for a photo tag: its id, the author's id, and its text, read from the "_content"
 * member into Description.
 */
using System;
  using System.Runtime.Serialization;
  using System.ComponentModel;

  namespace BRIRENEX.Cloud.Flickr
  {
    [Serializable, DataContract]
    public class Tag
    {
      [DataMember(Name="id")]
      public string Id { get; set; }

      [DataMember(Name = "author")]
      public string AuthorId { get; set; }

      [DataMember(Name = "_content")]
      public string Description { get; set; }
    }
  }
