using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities
{
    /// <summary>
    /// Entity used to search for specific entities.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EntityFilterModel
    {
        /// <summary>
        /// The Name of the Field(Column) that you want to filter on.
        /// </summary>
        [DataMember(Name = "field")]
        public string FieldName { get; set; }

        /// <summary>
        /// The Operator for the comparison, it can be:
        /// "lt"
        /// "lte"
        /// "eq"
        /// "neq"
        /// "gte"
        /// "gt"
        /// "begins"
        /// "contains"
        /// "like"
        /// </summary>
        [DataMember(Name = "operator")]
        public string ComparisonOperator { get; set; }

        /// <summary>
        /// Value to compare.
        /// </summary>
        /// <remarks>It always compares agains a string, the comparison field will be converted to the right type in the server side if needed.</remarks>
        [DataMember(Name = "value")]
        public string Value { get; set; }

        /// <summary>
        /// Logical Operator between filters.
        /// OBSOLETE: This property isn't really used anywhere.
        /// </summary>
        [DataMember(Name = "logical")]
        public string LogicalOperator { get; set; }

    }
}
