/*
 * The address of a member's standard profile page.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class StandardProfileRequest : LinkedinItemBase
    {
        [DataMember(Name = "url")]
        public string Url { get; set; }
    }
}
