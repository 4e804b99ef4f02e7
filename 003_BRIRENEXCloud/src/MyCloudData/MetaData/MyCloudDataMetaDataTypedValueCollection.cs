/*
 * Holds the data and display string pairs of a field's typed values; the two-string Add overload
 * wraps each pair in a MyCloudDataMetaDataTypedValue and appends it.
 */
using System.Collections.ObjectModel;

namespace BRIRENEX.Cloud.MyCloudData.MetaData
{
    public class MyCloudDataMetaDataTypedValueCollection : Collection<MyCloudDataMetaDataTypedValue>
    {
        public void Add(string dataValue, string displayValue)
        {

            this.Add(new MyCloudDataMetaDataTypedValue(dataValue, displayValue));
        }
    }

    public class MyCloudDataMetaDataTypedValue
    {
        public MyCloudDataMetaDataTypedValue(string dataValue, string displayValue)
        {
            this.DataValue = dataValue;
            this.DisplayValue = displayValue;
        }


        public string DataValue { get; set; }

        public string DisplayValue { get; set; }
    }

}
