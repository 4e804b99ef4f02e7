using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRIRENEX.Cloud.MyCloudData.Entities.Enumerations;

namespace BRIRENEX.Cloud.MyCloudData.Entities
{
    /// <summary>
    /// The sorting of a query: fields in the order they sort by, each ascending or descending.
    /// </summary>
    public class MyCloudDataEntitySortDirectionCollection : Collection<KeyValuePair<string, SortOrder>>
    {
        public void Add(string fieldName, SortOrder sortOrder)
        {
            Add(new KeyValuePair<string, SortOrder>(fieldName, sortOrder));
        }
    }
}
