/*
 * People search result whose response delivers the people and facet lists inside LinkedinValues
 * wrappers. It unwraps them into the directly usable People and Facets collections. Init rebuilds
 * both collections from the wrappers, Append adds the items of another loaded page for the
 * inherited paging methods, and Clear empties them. The total comes from the numResults key
 * instead of _total.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class PeopleSearchResult : SearchResult<PeopleSearchResult>
    {

        /// <summary>
        /// Backing lists exposed through People and Facets; they are filled from _People and
        /// _Facets, not deserialized directly.
        /// </summary>
        private PersonBaseCollection people;
        private FacetCollection facets;
        [DataMember(Name = "numResults")]
        protected internal uint NumResults
        {
            get;
            set;
        }

        /// <summary>
        /// Deserialized wrapper around the people array; only its Values are copied into People.
        /// </summary>
        [DataMember(Name = "people")]
        protected LinkedinValues<PersonBaseCollection> _People
        {
            get;
            set;
        }

        /// <summary>
        /// Returns numResults, so the inherited HaveNext and paging compare against it instead of a
        /// _total value.
        /// </summary>
        public override uint? Total
        {
            get
            {
                return NumResults;
            }
            
        }
        [DataMember(Name = "facet")]
        protected LinkedinValues<FacetCollection> _Facets
        {
            get;
            set;
        }

        public PersonBaseCollection People
        {
            get
            {
                return people;
            }
            set
            {
                people = value;
            }
        }

        public FacetCollection Facets
        {
            get
            {
                return facets;
            }
            set
            {
                facets = value;
            }
        }

        /// <summary>
        /// Ensures both lists exist and empties them before copying from the wrappers, so running
        /// Init again does not duplicate items. A null wrapper or null Values leaves that list
        /// empty. Both lists then get this result as Parent.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            people = people == null ? new PersonBaseCollection() : people;
            facets = facets == null ? new FacetCollection() : facets;
            people.Clear();
            facets.Clear();
            
            if(_People != null)
            {
                if (_People.Values != null)
                    People.AddRange(_People.Values);
            }
            
            if(_Facets != null)
            {
                if (_Facets.Values != null)
                    Facets.AddRange(_Facets.Values);
            }
            
            ((ICloudComponent)People).Parent = this;
            ((ICloudComponent)Facets).Parent = this;

        }

        /// <summary>
        /// Does not clear first: items from value go after the existing ones, so Next relies on
        /// Clear running beforehand. The wrappers are replaced by the incoming page's, so
        /// afterwards they describe only the latest page.
        /// </summary>
        public override void Append(PeopleSearchResult value)
        {
            people = people == null ? new PersonBaseCollection() : people;
            facets = facets == null ? new FacetCollection() : facets;
            ResultCount = value.ResultCount;
            Total = value.Total;
            _Facets = value._Facets;
            _People = value._People;
          
            if (_People != null)
            {
                if (_People.Values != null)
                    People.AddRange(_People.Values);
            }

            if(_Facets != null)
            {
                if (_Facets.Values != null)
                    Facets.AddRange(_Facets.Values);
            }
            ((ICloudComponent)People).Parent = this;
            ((ICloudComponent)Facets).Parent = this;
        }

        /// <summary>
        /// Empties only the unwrapped lists; the wrappers and counters keep their values.
        /// </summary>
        public override void Clear()
        {
            if (facets != null)
                facets.Clear();
            if (people != null)
                people.Clear();
            
        }
    }
}
