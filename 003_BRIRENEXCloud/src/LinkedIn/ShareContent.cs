using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public sealed class ShareContent : LinkedinItemBase
    {
        /// <summary>
        /// Title of the shared article or content.
        /// </summary>
        [DataMember(Name="title")]
        public String Title
        {
            get;
            set;
        }

        /// <summary>
        /// URL for the article or content being shared.
        /// </summary>
        [DataMember(Name="submittedUrl")]
        public String SubmittedUrl
        {
            get;
            set;
        }

        /// <summary>
        /// URL of a thumbnail image to be used when previewing this update.
        /// </summary>
        [DataMember(Name="submittedImageUrl")]
        public String SubmittedImageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Description of the content being shared.
        /// </summary>
        [DataMember(Name="description")]
        public String Description
        {
            get;
            set;
        }
    }
}
