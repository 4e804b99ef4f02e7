/*
 * A discussion to create in a group: title, summary and an optional linked content.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class GroupPostRequest : LinkedinItemBase
    {
        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "summary")]
        public string Summary { get; set; }

        [DataMember(Name = "content")]
        public PostRequestContent RequestContent { get; set; }
    }
}
