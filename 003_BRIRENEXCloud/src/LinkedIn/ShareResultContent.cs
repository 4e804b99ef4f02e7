/*
 * Data contract for the content of a returned share. It keeps the URL and image the member
 * submitted alongside the forms the service derived, such as resolved, shortened and thumbnail
 * URLs, plus title, description and eyebrow URL.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public sealed class ShareResultContent : LinkedinItemBase
    {
        [DataMember(Name="description")]
        public String Description
        {
            get;
            set;
        }

        [DataMember(Name="eyebrowUrl")]
        public String EyebrowUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Resolved, shortened and thumbnail URLs are derived by the service; the submitted ones
        /// echo what the share request sent.
        /// </summary>
        [DataMember(Name="resolvedUrl")]
        public String ResolvedUrl
        {
            get;
            set;
        }

        [DataMember(Name="shortenedUrl")]
        public String ShortenedUrl
        {
            get;
            set;
        }

        [DataMember(Name="submittedImageUrl")]
        public String SubmittedImageUrl
        {
            get;
            set;
        }

        [DataMember(Name="submittedUrl")]
        public String SubmittedUrl
        {
            get;
            set;
        }

        [DataMember(Name="thumbnailUrl")]
        public String ThumbnailUrl
        {
            get;
            set;
        }

        [DataMember(Name="title")]
        public String Title
        {
            get;
            set;
        }
    }
}
