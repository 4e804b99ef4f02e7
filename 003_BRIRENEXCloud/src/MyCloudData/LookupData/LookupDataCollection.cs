using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BRIRENEX.Cloud.MyCloudData.LookupData
{
    /// <summary>
    /// Represents a a read only collection of pairs of keys and values of <see cref="BRIRENEX.Cloud.MyCloudData.FieldValues.MyCloudDataFieldDataType"/> for a list fo possible values for editing
    /// </summary>
    public class LookupDataCollection : ReadOnlyCollection<KeyValuePair<object, object>>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="list">the already loaded list</param>
        public LookupDataCollection(IList<KeyValuePair<object, object>> list) : base(list)
        {
        }
    }
}
