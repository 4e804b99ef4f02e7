using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities
{
    /// <summary>
    /// Entity used to apply a sorting order for the search.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EntitySortDirectionModel
    {
        /// <summary>
        /// The field to sort on.
        /// </summary>
        [DataMember(Name = "field", IsRequired = true)]
        public string FieldName { get; set; }
        /// <summary>
        /// asc or desc.
        /// </summary>
        [DataMember(Name = "sortorder", IsRequired = true)]
        public string SortOrder { get; set; }
    }
}
