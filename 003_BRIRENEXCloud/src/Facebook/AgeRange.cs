/*
 * Data contract for an age range: min and max, each read as a 64-bit integer.
 */
using System;
  using System.Runtime.Serialization;

  namespace BRIRENEX.Cloud.Facebook
  {
    [Serializable, DataContract]
    public class AgeRange : FacebookItemBase
    {
      [DataMember(Name="min")]
      public long Min { get; set; }

      [DataMember(Name = "max")]
      public long Max { get; set; }
    }
  }
