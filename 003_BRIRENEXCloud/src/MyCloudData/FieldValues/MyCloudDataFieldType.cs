/*
 * FromClientValue takes field metadata and a value and returns an object; ToClientValue renders a
 * value as a string for a data type.
 */
using BRIRENEX.Cloud.MyCloudData.MetaData;

namespace BRIRENEX.Cloud.MyCloudData.FieldValues {
    public enum MyCloudDataFieldDataType { Integer, Float, String, Boolean, DateTime, Date, Time, Binary }

    internal interface IFieldValueConverter {
        object FromClientValue(MyCloudDataFieldMetaData metaData, object fieldValue);
        string ToClientValue(MyCloudDataFieldDataType dataType, object value);
    }
}
