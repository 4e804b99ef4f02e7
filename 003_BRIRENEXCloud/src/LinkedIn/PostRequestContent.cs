/*
 * The content linked to a new group post.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Every property is written even when unset, as JSON null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PostRequestContent : LinkedinItemBase
    {
        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// ContentUrl and ImageUrl go out under the keys submittedUrl and submittedImageUrl, not
        /// under their property names.
        /// </summary>
        [DataMember(Name = "submittedUrl")]
        public string ContentUrl { get; set; }

        [DataMember(Name = "submittedImageUrl")]
        public string ImageUrl { get; set; }
    }
}
