/*
 * Turns a raw field value received from the service into a typed C# value chosen by the field's
 * metadata DataType. Scalars are parsed from their string form. A value that fails to parse, or a
 * Binary value that is not a dictionary with a usable url, yields null, while an unknown DataType
 * throws. The other half of this partial class formats values in the reverse direction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using BRIRENEX.Cloud.MyCloudData.Blobs;
using BRIRENEX.Cloud.MyCloudData.MetaData;

namespace BRIRENEX.Cloud.MyCloudData.FieldValues
{
    internal partial class FieldValueConverter : IFieldValueConverter
    {
        /// <summary>
        /// Conversion des valeurs ?client? en valeur C# typ?es
        /// </summary>
        /// <param name="fieldValue">Doit appartenir aux types JSV du format json natif de ServiceStack</param>
        public object FromClientValue(MyCloudDataFieldMetaData metaData, object fieldValue)
        {
            switch (metaData.DataType)
            {
                case MyCloudDataFieldDataType.Integer:
                    int integer;
                    // Parses with the current culture, so "42" gives 42, while "42.0" fails and
                    // the method returns null.
                    if (int.TryParse(fieldValue.ToString(), out integer))
                    {
                        return integer;
                    }
                    break;
                case MyCloudDataFieldDataType.Float:
                    float real;
                    // Both the conversion to text and the parse use the invariant culture, and
                    // thousands separators are allowed, so "1,234.5" gives 1234.5.
                    if (float.TryParse(Convert.ToString(fieldValue, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out real))
                    {
                        return real;
                    }
                    break;
                case MyCloudDataFieldDataType.String:
                    // Strings are passed through unchanged, with no type check.
                    return fieldValue;
                case MyCloudDataFieldDataType.Boolean:
                    bool boolean;
                    if (bool.TryParse(fieldValue.ToString(), out boolean))
                    {
                        return boolean;
                    }
                    break;
                case MyCloudDataFieldDataType.DateTime:
                    DateTime dateTime;
                    // RoundtripKind keeps the kind given by the text: a trailing Z yields a Utc
                    // value, and text without an offset yields Unspecified.
                    if (DateTime.TryParse(fieldValue.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dateTime))
                    {
                        return dateTime;
                    }
                    break;
                case MyCloudDataFieldDataType.Date:
                    DateTime date;
                    if (DateTime.TryParse(fieldValue.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
                    {
                        return date;
                    }
                    break;
                case MyCloudDataFieldDataType.Time:
                    DateTime time;
                    // A Time arrives as date-time text and only TimeOfDay is kept, so "08:30:00"
                    // gives a TimeSpan of 8 hours 30 minutes.
                    if (DateTime.TryParse(fieldValue.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time))
                    {
                        return time.TimeOfDay;
                    }
                    break;
                case MyCloudDataFieldDataType.Binary:
                    var dictionary = fieldValue as IDictionary<string, object>;
                    if (dictionary != null)
                    {
                        var url = dictionary["url"] as string;
                        var hasData = dictionary["hasdata"] as bool?;
                        if (url != null)
                        {
                            int tableId;
                            // The blob is located from the url's query text. For a url containing
                            // tableid=12&id=345, this captures 12.
                            var match = Regex.Match(url, "tableid=([0-9]*)");
                            if (!match.Success || !int.TryParse(match.Groups[1].Value, out tableId))
                            {
                                return null;
                            }
                            // The lookbehind skips the id inside tableid=, so the same url gives
                            // 345 rather than 12. An empty capture fails TryParse and returns
                            // null.
                            match = Regex.Match(url, "(?<!table)id=([0-9]*)");
                            long id;
                            if (!match.Success || !long.TryParse(match.Groups[1].Value, out id))
                            {
                                return null;
                            }
                            // A missing or non-boolean hasdata entry counts as false.
                            return new MyCloudDataBlob(tableId, id, metaData.FieldName, hasData.GetValueOrDefault(false));
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("metaData", metaData, null);
            }
            return null;
        }
    }
}
