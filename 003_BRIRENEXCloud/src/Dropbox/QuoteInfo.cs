/*
 * Data contract mapping the JSON members normal, shared and quota to nullable longs, which stay
 * null when a member is absent.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace BRIRENEX.Cloud.Dropbox
{
    [DataContract]
    [Serializable]
    public class QuoteInfo : DropboxItemBase
    {
        [DataMember(Name = "normal")]
        public long? Normal { get; set; }

        [DataMember(Name = "shared")]
        public long? Shared { get; set; }

        [DataMember(Name = "quota")]
        public long? Quota { get; set; }
    }
}
