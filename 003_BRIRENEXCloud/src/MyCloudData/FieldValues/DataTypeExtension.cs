using System;
using BRIRENEX.Cloud.MyCloudData.Blobs;

namespace BRIRENEX.Cloud.MyCloudData.FieldValues
{
    /// <summary>
    /// Extension class for the <see cref="BRIRENEX.Cloud.MyCloudData.FieldValues.MyCloudDataFieldDataType"/> enumberator
    /// </summary>
    public static class DataTypeExtension
    {
        /// <summary>
        /// Evaluates if the data type is associated with a specified type
        /// </summary>
        /// <param name="targetType">the type attribute to validate if is compatilble with the datatype</param>
        /// <param name="myCloudDataFieldDataType">the datatype attribute</param>
        /// <returns>true if the types are identical</returns>
        public static bool IsCompatibleWith(this Type targetType, MyCloudDataFieldDataType myCloudDataFieldDataType)
        {
            switch (myCloudDataFieldDataType)
            {
                case MyCloudDataFieldDataType.Integer:
                    if (targetType == typeof(Int32)) 
                        return true; 
                    break;
                case MyCloudDataFieldDataType.Float:
                    if (targetType == typeof(float))
                        return true;
                    break;
                case MyCloudDataFieldDataType.String:
                    if (targetType == typeof(string)) 
                        return true ;
                    break;
                case MyCloudDataFieldDataType.Boolean:
                    if (targetType == typeof(Boolean))
                        return true;
                    break;
                case MyCloudDataFieldDataType.DateTime:
                    if (targetType == typeof(DateTime)) 
                        return true;
                    break;
                case MyCloudDataFieldDataType.Date:
                    if (targetType == typeof(DateTime))
                        return true;
                    break;
                case MyCloudDataFieldDataType.Time:
                    if (targetType == typeof(TimeSpan)) 
                        return true;
                    break;
                case MyCloudDataFieldDataType.Binary:
                    if (targetType == typeof(MyCloudDataBlob))
                        return true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("myCloudDataFieldDataType", myCloudDataFieldDataType, null);

            }
            return false;
        }
        /// <summary>
        /// Returns the String equivalent of the enum
        /// </summary>
        /// <param name="myCloudDataFieldDataType">the number to convert</param>
        /// <returns>a string describing the type</returns>
        public static string GetStringValue(this MyCloudDataFieldDataType myCloudDataFieldDataType)
        {
            switch (myCloudDataFieldDataType)
            {
                case MyCloudDataFieldDataType.Integer:
                    return "int";
                case MyCloudDataFieldDataType.Float:
                    return "float";
                case MyCloudDataFieldDataType.String:
                    return "nvarchar";
                case MyCloudDataFieldDataType.Boolean:
                    return "bit";
                case MyCloudDataFieldDataType.DateTime:
                    return "datetime";
                case MyCloudDataFieldDataType.Date:
                    return "date";
                case MyCloudDataFieldDataType.Time:
                    return "time";
                case MyCloudDataFieldDataType.Binary:
                    return "varbinary";
                default:
                    throw new ArgumentOutOfRangeException("myCloudDataFieldDataType", myCloudDataFieldDataType, null);

            }
        }
        /// <summary>
        /// Verifies if the string Value is equal to the datatype name
        /// </summary>
        /// <param name="myCloudDataFieldDataType">the datatype</param>
        /// <param name="value">the literal to compare</param>
        public static bool HasStringValue(this MyCloudDataFieldDataType myCloudDataFieldDataType, string value)
        {
            return String.Equals(myCloudDataFieldDataType.GetStringValue(), value, StringComparison.OrdinalIgnoreCase);

        }
    }
}
