/*
 * Holds the fields of a content attachment read from the service under data-contract names: its
 * domain, URL, description, summary, title and image.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class Attachment
    {
        /// <summary>
        /// Every member is optional, so any field the reply leaves out stays null.
        /// </summary>
        [DataMember(Name = "contentDomain", IsRequired = false)]
        public string ContentDomain { get; set; }

        [DataMember(Name = "contentUrl", IsRequired = false)]
        public string ContentUrl { get; set; }

        [DataMember(Name = "description", IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "summary", IsRequired = false)]
        public string Summary { get; set; }

        [DataMember(Name = "title", IsRequired = false)]
        public string Title { get; set; }

        [DataMember(Name = "imageUrl", IsRequired = false)]
        public string ImageUrl { get; set; }
    }
}
