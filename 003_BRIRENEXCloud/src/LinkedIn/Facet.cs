/*
 * A facet of a search reply: its code, its name and its buckets.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class Facet : LinkedinItemBase
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "buckets")]
        public LinkedinValues<BucketCollection> Buckets { get; set; }
    }
}
