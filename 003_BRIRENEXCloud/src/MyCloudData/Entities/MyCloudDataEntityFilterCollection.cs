using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRIRENEX.Cloud.MyCloudData.Entities.Enumerations;
using BRIRENEX.Cloud.MyCloudData.FieldValues;

namespace BRIRENEX.Cloud.MyCloudData.Entities
{
    /// <summary>
    /// The filters of a table's query; a filter added by field name takes the field's data type from the table.
    /// </summary>
    public class MyCloudDataEntityFilterCollection : Collection<MyCloudDataEntityFilter>
    {
        private readonly Dictionary<string, MyCloudDataFieldDataType> dataTypes;

        public MyCloudDataEntityFilterCollection(Dictionary<string, MyCloudDataFieldDataType> dataTypes)
        {
            this.dataTypes = dataTypes;
        }

        /// <param name="value">IMPORTANT : if you target a Time ou DateTime field you must provide a UTC value</param>
        public void Add(string fieldName, object value, ComparisonOperator comparisonOperator = ComparisonOperator.Equal,
                        LogicalOperator logicalOperator = LogicalOperator.And)
        {
            Add(new MyCloudDataEntityFilter(fieldName, dataTypes[fieldName], value, comparisonOperator, logicalOperator));
        }
    }
}
