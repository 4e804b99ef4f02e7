using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities
{
    /// <summary>
    /// Entity used to compose complex Searches.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EntityQueryModel
    {
        /// <summary>
        /// TableId to query against.
        /// </summary>
        [DataMember(Name = "tableid", IsRequired = true, Order = 1)]
        public int TableId { get; set; }


        /// <summary>
        /// Page size that you would like to return, you pass 0 to return the whole dataset.
        /// </summary>
        [DataMember(Name = "pagesize", EmitDefaultValue = false, Order = 2)]
        public int PageSize { get; set; }

        /// <summary>
        /// If you are paging from a previous search you need to pass the index, zero index  means the first page.
        /// </summary>
        [DataMember(Name = "pageindex", EmitDefaultValue = true, Order = 3)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Projection, a list of the fields to return separated by ",".
        /// Pass "*" to select all fields.
        /// </summary>
        [DataMember(Name = "fields", EmitDefaultValue = false, Order = 4)]
        public string Fields { get; set; }

        /// <summary>
        /// A list of Fields after which the search should be filtered.
        /// </summary>
        [DataMember(Name = "filters", EmitDefaultValue = false, Order = 5)]
        public List<EntityFilterModel> Filters { get; set; }

        /// <summary>
        /// A List of sorting order definitions to apply to the filtered list.
        /// </summary>
        [DataMember(Name = "sorting", EmitDefaultValue = false, Order = 6)]
        public List<EntitySortDirectionModel> Sorting { get; set; }
    }
}
