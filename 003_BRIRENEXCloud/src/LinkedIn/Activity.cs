/*
 * An activity posted to a member's network updates: its content type and body.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class Activity : LinkedinItemBase
    {
        [DataMember(Name = "contentType")]
        public string ContentType { get; set; }

        [DataMember(Name = "body")]
        public string Body { get; set; }
    }
}
