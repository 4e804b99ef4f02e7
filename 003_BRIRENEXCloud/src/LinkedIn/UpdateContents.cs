/*
 * Data contract for update content that may carry a person and a job; either can be null when the
 * JSON omits it.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public sealed class UpdateContents : LinkedinItemBase
    {
        [DataMember(Name="person")]
        public Person APerson
        {
            get;
            set;
        }

        [DataMember(Name="job")]
        public Job Job
        {
            get;
            set;
        }
    }
}
