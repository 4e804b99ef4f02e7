/*
 * Maps a full company profile and turns the service's wrapped lists into plain public lists. Email
 * domains, specialties, industries and locations arrive under their DataMember names in protected
 * LinkedinValues wrappers, while the matching public properties carry no DataMember and are filled
 * only by Init. Init must therefore run after the wrappers are set; until then the public lists
 * keep whatever was last assigned, null by default. Industries and Locations are given the company
 * as Parent, and the string lists are not.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Common;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class Company : CompanyBase
    {
        /// <summary>
        /// Backing field for Locations; each Init replaces it with a new collection, so lists
        /// handed out earlier are not updated.
        /// </summary>
        private CompanyLocationCollection _CompanyLocations;

        [DataMember(Name = "universal-name", IsRequired = false)]
        public string UniversalName { get; set; }

        /// <summary>
        /// Not read from the reply itself; Init builds it from _EmailDomains.
        /// </summary>
        public StringList EmailDomains { get; set; }

        [DataMember(Name = "email-domains", IsRequired = false)]
        protected LinkedinValues<StringList> _EmailDomains { get; set; }

        [DataMember(Name = "companyType", IsRequired = false)]
        public CodeNName CompanyType { get; set; }

        [DataMember(Name = "websiteUrl", IsRequired = false)]
        public string WebsiteUrl { get; set; }

        public CodeNNameCollection Industries { get; set; }

        [DataMember(Name = "industries", IsRequired = false)]
        protected LinkedinValues<CodeNNameCollection> _Industries { get; set; }

        [DataMember(Name = "status", IsRequired = false)]
        public CodeNName Status { get; set; }

        [DataMember(Name = "logoUrl", IsRequired = false)]
        public string LogoUrl { get; set; }

        [DataMember(Name = "squareLogoUrl", IsRequired = false)]
        public string SquareLogoUrl { get; set; }

        [DataMember(Name = "blogRssUrl", IsRequired = false)]
        public string BlogRssUrl { get; set; }

        [DataMember(Name = "twitterId", IsRequired = false)]
        public string TwitterId { get; set; }

        [DataMember(Name = "employeeCountRange", IsRequired = false)]
        public CodeNName EmployeeCountRange { get; set; }

        public StringList Specialties { get; set; }

        [DataMember(Name = "specialties", IsRequired = false)]
        protected LinkedinValues<StringList> _Specialties { get; set; }

        public CompanyLocationCollection Locations
        {
            get
            {
                return _CompanyLocations;
            }
            set
            {
                _CompanyLocations = value;
            }
        }

        /// <summary>
        /// The reply's locations wrapper; Init copies its Values into Locations.
        /// </summary>
        [DataMember(Name = "locations", IsRequired = false)]
        protected LinkedinValues<CompanyLocationCollection> _Locations { get; set; }

        [DataMember(Name = "description", IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "stockExchange", IsRequired = false)]
        public CodeNName StockExchange { get; set; }

        [DataMember(Name = "foundedYear", IsRequired = false)]
        public string FoundedYear { get; set; }

        [DataMember(Name = "endYear", IsRequired = false)]
        public string EndYear { get; set; }

        [DataMember(Name = "numFollowers", IsRequired = false)]
        public string NumberFollowers { get; set; }
        /// <summary>
        /// Every list is rebuilt from scratch, so calling Init twice gives the same content rather
        /// than duplicates, and a missing wrapper leaves an empty list instead of null.
        /// </summary>
        protected override void Init()
        {
            EmailDomains = new StringList();
            if (_EmailDomains != null)
            {
                EmailDomains.Text = _EmailDomains.Values.Text;
            }

            Specialties = new StringList();
            if (_Specialties != null)
            {
                Specialties.Text = _Specialties.Values.Text;
            }
            Industries = new CodeNNameCollection();
            if (_Industries != null)
            {
                Industries.AddRange(_Industries.Values);

            }
            // Setting Parent lets the industry list reach this company, and it is done even when
            // the list is empty.
            Industries.Parent = this;
            _CompanyLocations = new CompanyLocationCollection();
            if (_Locations != null)
            {
                _CompanyLocations.AddRange(_Locations.Values);
            }
            _CompanyLocations.Parent = this;
        }
    }
}
