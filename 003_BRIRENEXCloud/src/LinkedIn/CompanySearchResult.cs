/*
 * Holds one company search reply. Init unwraps the companies and facets read from the service into
 * the public Companies and Facets lists and gives each list this result as its parent. Append
 * takes a later page's wrappers and reruns Init, which adds their items to the existing lists, so
 * pages build up. Clear empties the lists but leaves the wrappers.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public sealed class CompanySearchResult : SearchResult<CompanySearchResult>, ICursorSupport
    {
        private FacetCollection _Facets;

        private CompanyBaseCollection _Companies;

        /// <summary>
        /// Read from the companies wrapper, so after Append it reflects the last page taken in.
        /// </summary>
        public override uint? Total
        {
            get
            {
                return _companies != null ? _companies.Total : (uint?)null;
            }
        }
        [DataMember(Name = "companies", IsRequired = false)]
        internal LinkedinValues<CompanyBaseCollection> _companies { get; set; }

        [DataMember(Name = "facets", IsRequired = false)]
        internal LinkedinValues<FacetCollection> _facets { get; set; }

        public FacetCollection Facets
        {
            get
            {
                return _Facets;
            }
        }

        public CompanyBaseCollection Companies
        {
            get
            {
                return _Companies;
            }
        }

        protected override void Init()
        {
            base.Init();
            // The lists are created only once and then reused, so each further Init adds to them
            // instead of replacing them.
            _Companies = _Companies ?? new CompanyBaseCollection();

            _Facets = _Facets ?? new FacetCollection();
            // Both the wrapper and its Values are checked, so a reply without companies or facets
            // leaves the lists empty.
            if (_companies != null && _companies.Values != null)
            {
                _Companies.AddRange(_companies.Values);
            }
            if (_facets != null && _facets.Values != null)
            {
                _Facets.AddRange(_facets.Values);
            }
            // Parent is set before each list's own Init is called.
            _Facets.Parent = this;
            _Facets.Init();
            _Companies.Parent = this;
            _Companies.Init();
        }

        public override void Append(CompanySearchResult value)
        {
            // Only the wrappers are replaced; the earlier items stay in the lists and the new ones
            // are added after them.
            _companies = value._companies;
            _facets = value._facets;
            Init();
        }

        public override void Clear()
        {
            if (_Facets != null)
            {
                _Facets.Clear();
            }
            if (_Companies != null)
            {
                _Companies.Clear();
            }
        }
    }
}
