/*
 * Formats a typed C# value as the text sent to the service, the reverse of FromClientValue. Date,
 * DateTime and Time get fixed invariant formats, so a TimeSpan of 8h30 becomes "08:30:00". Any
 * other type uses ToString, and null stays null.
 */
using System;
using System.Globalization;

namespace BRIRENEX.Cloud.MyCloudData.FieldValues
{
    partial class FieldValueConverter
    {
        /// <summary>
        /// Conversion des valeurs C# en valeurs ?client?
        /// </summary>
        public string ToClientValue(MyCloudDataFieldDataType dataType, object value)
        {
            if (value == null)
                return null;
            switch (dataType)
            {
                case MyCloudDataFieldDataType.DateTime:
                    return ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                case MyCloudDataFieldDataType.Time:
                    return ((TimeSpan)value).ToString("c");
                case MyCloudDataFieldDataType.Date:
                    return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
    }
}
