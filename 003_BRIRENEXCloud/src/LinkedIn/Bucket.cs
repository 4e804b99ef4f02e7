/*
 * Holds one bucket as the service returns it: a name and a code, an optional count and whether it
 * is selected, with the last two null when absent.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class Bucket
    {
        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "code", IsRequired = false)]
        public string Code { get; set; }

        [DataMember(Name = "count", IsRequired = false)]
        public Nullable<int> Count { get; set; }

        [DataMember(Name = "selected", IsRequired = false)]
        public Nullable<bool> Selected { get; set; }

    }
}
