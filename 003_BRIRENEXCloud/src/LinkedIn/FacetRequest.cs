/*
 * Lists the facet fields a search can be narrowed by: location, industry, network, language,
 * current company, past company and school, each under its data-contract name.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class FacetRequest : LinkedinItemBase
    {
        /// <summary>
        /// Bound to the location key, as its DataMember name shows.
        /// </summary>
        [DataMember(Name = "location", IsRequired = false)]
        public string MemberUrlResourcesUrl { get; set; }

        [DataMember(Name = "industry", IsRequired = false)]
        public string Industry { get; set; }

        [DataMember(Name = "network", IsRequired = false)]
        public string Network { get; set; }

        [DataMember(Name = "language", IsRequired = false)]
        public string Langauge { get; set; }

        [DataMember(Name = "currentCompany", IsRequired = false)]
        public string CurrentCompany { get; set; }

        [DataMember(Name = "pastCompany", IsRequired = false)]
        public string PastCompany { get; set; }

        [DataMember(Name = "school", IsRequired = false)]
        public string School { get; set; }

    }
}
