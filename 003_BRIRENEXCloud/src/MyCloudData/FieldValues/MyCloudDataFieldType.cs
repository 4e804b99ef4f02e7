using BRIRENEX.Cloud.MyCloudData.MetaData;

namespace BRIRENEX.Cloud.MyCloudData.FieldValues {
    public enum MyCloudDataFieldDataType { Integer, Float, String, Boolean, DateTime, Date, Time, Binary }

    internal interface IFieldValueConverter {
        object ConvertValue(MyCloudDataFieldMetaData metaData, object value);
        string FormatValue(MyCloudDataFieldDataType dataType, object value);
    }
}
