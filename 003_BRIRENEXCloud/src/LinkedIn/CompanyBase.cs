/*
 * Holds the short company record found in lists and search results, and fetches the full Company
 * profile from the service the first time More is read.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class CompanyBase : LinkedinItemBase
    {
        /// <summary>
        /// Cache behind More; it is public, so other code can set or clear it and so decide whether
        /// the next read calls the service.
        /// </summary>
        public Company _more;

        [DataMember(Name = "id", IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "type", IsRequired = false)]
        public string Type { get; set; }

        [DataMember(Name = "size", IsRequired = false)]
        public string Size { get; set; }

        [DataMember(Name = "industry", IsRequired = false)]
        public string Industry { get; set; }

        [DataMember(Name = "ticker", IsRequired = false)]
        public string Ticker { get; set; }

        public Company More
        {
            get
            {
                // The service is asked only while the cache is empty; a null result is not kept,
                // so the next read asks again.
                _more = _more ?? LinkedIn.GetCompanyById(Id);
                return _more;
            }
        }
        }
}
