/*
 * Extends the short group record with the full profile the service returns: descriptions, the
 * viewer's relation, category, website and group URLs, locale, location, invite setting, small
 * logo and member count.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class Group : GroupBase
    {
        [DataMember(Name = "shortDescription", IsRequired = false)]
        public string ShortDescription { get; set; }

        [DataMember(Name = "description", IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "relationToViewer", IsRequired = false)]
        public GroupRelationToViewer GroupRelationToViewer { get; set; }

        /// <summary>
        /// A single optional long, null when the reply leaves it out.
        /// </summary>
        [DataMember(Name = "countsByCategory", IsRequired = false)]
        public Nullable<long> CountsByCategory { get; set; }

        [DataMember(Name = "category", IsRequired = false)]
        public string Category { get; set; }

        [DataMember(Name = "websiteUrl", IsRequired = false)]
        public string WebsiteUrl { get; set; }

        [DataMember(Name = "siteGroupUrl", IsRequired = false)]
        public string SiteGroupUrl { get; set; }

        [DataMember(Name = "locale", IsRequired = false)]
        public string Locale { get; set; }

        /// <summary>
        /// The location key is read as a Location object and exposed as LocationCountry.
        /// </summary>
        [DataMember(Name = "location", IsRequired = false)]
        public Location LocationCountry { get; set; }

        [DataMember(Name = "allowMemberInvites", IsRequired = false)]
        public Nullable<bool> AllowMemberInvites { get; set; }

        [DataMember(Name = "smallLogoUrl", IsRequired = false)]
        public string SmallLogoUrl { get; set; }

        /// <summary>
        /// Nullable, so a member count the reply does not give is null rather than zero.
        /// </summary>
        [DataMember(Name = "numMembers", IsRequired = false)]
        public Nullable<long> NumberOfMembers { get; set; }


    }
}
