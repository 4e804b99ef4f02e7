/*
 * A comment to add to a group post.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class CommentPostRequest : LinkedinItemBase
    {
        [DataMember(Name = "text")]
        public string Text { get; set; }
    }
}
