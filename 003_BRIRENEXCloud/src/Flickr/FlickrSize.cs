/*
 * Data contracts for a photo's size list: the response object holds a "sizes" object, which holds
 * a "size" array of entries.
 */
using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using System.Drawing;

  namespace BRIRENEX.Cloud.Flickr
  {
    /// <summary>
    /// GetSizes deserializes into this type and returns Sizes.Items.
    /// </summary>
    [Serializable, DataContract]
    public class FlickrSizes : FlickrItemBase
    {
      [DataMember(Name = "sizes")]
      public Sizes Sizes { get; set; }
    }

    [Serializable, DataContract]
    public class Sizes
    {
      [DataMember(Name = "size")]
      public List<Size> Items { get; set; }
    }

    [Serializable, DataContract]
    public class Size
    {
      [DataMember(Name = "width")]
      public int Width { get; set; }

      [DataMember(Name = "height")]
      public int Height { get; set; }

      [DataMember(Name = "url")]
      public string Url { get; set; }

      /// <summary>
      /// "url" maps to Url, while "source" maps to DownloadUrl, the value to pass to DownloadFile.
      /// </summary>
      [DataMember(Name = "source")]
      public string DownloadUrl { get; set; }

      [DataMember(Name = "label")]
      public string Label { get; set; }
    }
  }
