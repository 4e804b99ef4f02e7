/*
 * Turns the JSON column list for one table into a MyCloudDataTableMetaData holding one field
 * definition per column. Parse deserializes the text into a list of dictionaries and skips entries
 * without a column name, as well as the "_ID" column. It then maps each known key onto the field
 * through a set of static converters. Apart from the data type lookup, the converters return null
 * for blank or unparseable values instead of throwing, so unusable settings stay unset. Size
 * limits are dropped for non-string fields only after all keys of an entry are read, so key order
 * in the JSON does not matter.
 */
namespace BRIRENEX.Cloud.MyCloudData.Serialization
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using BRIRENEX.Cloud.MyCloudData.FieldValues;
    using BRIRENEX.Cloud.MyCloudData.MetaData;

    #endregion

    /// <summary>
    ///     The My cloud data meta data serializer.
    /// </summary>
    public class MyCloudDataMetaDataSerializer
    {
        #region Public Methods and Operators

        /// <summary>
        /// The parse.
        /// </summary>
        /// <param name="tableId">The table id.</param>
        /// <param name="input">The input.</param>
        /// <returns>The BRIRENEX.Cloud.MyCloudData.MetaData.MyCloudDataTableMetaData.</returns>
        public MyCloudDataTableMetaData Parse(int tableId, string input)
        {
            // The result must be an ArrayList whose items are all Dictionary<string, object>;
            // otherwise the cast here or in the foreach below throws InvalidCastException and
            // nothing is returned.
            var metaData = (ArrayList)JSonDeserializer.Deserialize(input, 5);

            var returnValue = new MyCloudDataTableMetaData(tableId);

            foreach (Dictionary<string, object> ifEntry in metaData)
            {
                // Entries without a column name can't be identified, so they are skipped rather
                // than added as nameless fields.
                if (!ifEntry.ContainsKey("column_name"))
                {
                    continue;
                }

                var fieldName = ifEntry["column_name"].ToString();
                // Only the exact, case-sensitive name "_ID" is left out of the field list; "_id"
                // would still be added.
                if (fieldName == "_ID")
                {
                    continue;
                }

                var field = new MyCloudDataFieldMetaData(tableId, fieldName);

                // Keys are applied in the dictionary's enumeration order; keys not listed below
                // fall through the switch and are ignored.
                foreach (var gridEntry in ifEntry)
                {
                    switch (gridEntry.Key)
                    {
                        case "is_nullable":
                            // A blank or unrecognised value becomes false here, whereas the
                            // visible, enabled and required flags keep null for the same input.
                            field.IsNullable = ConvertToBool(gridEntry.Value) ?? false;
                            break;
                        case "data_type":
                            // An empty or unknown type name throws ArgumentOutOfRangeException,
                            // which aborts the whole Parse call, not just this field.
                            field.DataType = GetFieldTypeFromObject(gridEntry.Value);
                            break;
                        case "character_maximum_length":
                            field.MaxSize = ConvertToNullableInt(gridEntry.Value);
                            break;
                        case "fieldlabel":
                            field.LabelText = ConvertToString(gridEntry.Value);
                            break;
                        case "fielddefaultvalue":
                            field.DefaultValue = ConvertToString(gridEntry.Value);
                            break;
                        case "fieldwidth":
                            field.Width = ConvertToNullableInt(gridEntry.Value);
                            break;
                        case "fieldorder":
                            field.Order = ConvertToNullableInt(gridEntry.Value);
                            break;
                        case "fieldmask":
                            field.Mask = ConvertToString(gridEntry.Value);
                            break;
                        case "fieldmin":
                            field.Minimum = ConvertToNullableFloat(gridEntry.Value);
                            break;
                        case "fieldmax":
                            field.Maximum = ConvertToNullableFloat(gridEntry.Value);
                            break;
                        case "fieldmindate":
                            field.MinimumDate = ConvertToNullableDateTime(gridEntry.Value);
                            break;
                        case "fieldmaxdate":
                            field.MaximumDate = ConvertToNullableDateTime(gridEntry.Value);
                            break;
                        case "fieldvisible":
                            field.IsVisible = ConvertToBool(gridEntry.Value);
                            break;
                        case "fieldenabled":
                            field.IsEnabled = ConvertToBool(gridEntry.Value);
                            break;
                        case "fieldrequired":
                            field.IsRequired = ConvertToBool(gridEntry.Value);
                            break;
                        case "fielddescription":
                            field.Description = ConvertToString(gridEntry.Value);
                            break;
                        case "fieldlookuptable":
                            field.LookupTable = ConvertToNullableInt(gridEntry.Value);
                            break;
                        case "fieldlookupfield":
                            field.LookupField = ConvertToString(gridEntry.Value);
                            break;
                        case "fieldlookupkeyfield":
                            field.LookupKeyField = ConvertToString(gridEntry.Value);
                            break;
                        case "fieldtypedfield":
                            field.TypedFieldType = (TypedFieldTypes?)ConvertToNullableInt(gridEntry.Value);
                            break;
                        case "fieldtypedvalues":
                            field.TypedValues = SetValues(gridEntry.Value);
                            break;
                        // Already read as the field name above, so nothing more is done with it.
                        case "column_name":
                            break;
                    }
                }

                // Runs after every key is read, so a character_maximum_length that arrives before
                // or after data_type is cleared alike for any non-string field; only String fields
                // keep MaxSize.
                if (field.DataType != MyCloudDataFieldDataType.String)
                {
                    field.MaxSize = null;
                }

                returnValue.Fields.Add(field);
            }
            return returnValue;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The set values.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The BRIRENEX.Cloud.MyCloudData.MetaData.MyCloudDataMetaDataTypedValueCollection.</returns>
        private MyCloudDataMetaDataTypedValueCollection SetValues(object input)
        {
            var returnValue = new MyCloudDataMetaDataTypedValueCollection();

            // The value must be a JSON array of objects; each object becomes one typed value pair,
            // added in array order.
            foreach (Dictionary<string, object> kv in (ArrayList)input ?? new ArrayList())
            {
                // Defaults stay empty strings when a key is missing, but ConvertToString turns a
                // present blank or non-string value into null, so {"datavalue":"1"} yields ("1",
                // "") while {"datavalue":"1","displayvalue":" "} yields ("1", null).
                var dataValue = "";
                var displayValue = "";
                foreach (var kvValue in kv)
                {
                    if (kvValue.Key == "datavalue")
                    {
                        dataValue = ConvertToString(kvValue.Value);
                    }

                    if (kvValue.Key == "displayvalue")
                    {
                        displayValue = ConvertToString(kvValue.Value);
                    }
                }

                var mappingItem = new MyCloudDataMetaDataTypedValue(dataValue, displayValue);
                returnValue.Add(mappingItem);
            }

            return returnValue;
        }

        /// <summary>
        /// The convert to nullable date time.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The System.Nullable`1[T -&gt; System.DateTime].</returns>
        private static DateTime? ConvertToNullableDateTime(object input)
        {
            DateTime result;
            // Only string input is parsed; numbers or booleans give null. Invariant culture keeps
            // the format independent of machine settings, and RoundtripKind keeps the kind: a
            // trailing Z gives a UTC value, no designator gives Unspecified.
            if (input is string && !string.IsNullOrWhiteSpace((string)input)
                && DateTime.TryParse(
                    input.ToString(), 
                    CultureInfo.InvariantCulture, 
                    DateTimeStyles.RoundtripKind, 
                    out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// The convert to string.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The System.String.</returns>
        private static string ConvertToString(object input)
        {
            // Non-string values such as numbers or booleans give null, as do empty and
            // whitespace-only strings; any other string is returned unchanged, surrounding spaces
            // included.
            var asString = input as string;
            if (string.IsNullOrWhiteSpace(asString))
            {
                return null;
            }
            return asString;
        }

        /// <summary>
        /// The convert to nullable int.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The System.Nullable`1[T -&gt; System.Int32].</returns>
        private static int? ConvertToNullableInt(object input)
        {
            // Succeeds only for a boxed Int32; a boxed long or double is not unboxed here and, not
            // being a string, ends up as null.
            var casted = input as int?;
            if (casted != null)
            {
                return casted;
            }

            if (input is string && !string.IsNullOrWhiteSpace((string)input))
            {
                int result;
                // Parsed with the current culture; "12" gives 12, while "1.5" or text beyond the
                // Int32 range fails and gives null.
                if (int.TryParse(input.ToString(), out result))
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// The convert to nullable float.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The System.Nullable`1[T -&gt; System.Single].</returns>
        private static float? ConvertToNullableFloat(object input)
        {
            var casted = input as float?;
            if (casted != null)
            {
                return casted;
            }

            // Any non-null value is tried through its text, so a boxed int 3 becomes "3" and then
            // 3f; text and parsing use the invariant culture, so a dot is always the decimal separator.
            if (input != null && !string.IsNullOrWhiteSpace(input.ToString()))
            {
                float result;
                if (float.TryParse(Convert.ToString(input, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// The get field type.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The BRIRENEX.Cloud.MyCloudData.FieldValues.MyCloudDataFieldDataType.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The input does not name a known data type.</exception>
        private static MyCloudDataFieldDataType GetFieldTypeFromObject(object input)
        {
            var asString = input as string;
            if (string.IsNullOrWhiteSpace(asString))
            {
                throw new ArgumentOutOfRangeException("fieldObjectValue");
            }

            // Members are checked in the order Enum.GetValues returns them, sorted by underlying
            // value, and the first one whose HasStringValue accepts the text wins.
            var source = Enum.GetValues(typeof(MyCloudDataFieldDataType)).Cast<MyCloudDataFieldDataType>().ToList();
            if (source.Any(p => p.HasStringValue(asString)))
            {
                return source.First(p => p.HasStringValue(asString));
            }

            // Also reached when no member matches, so the caller sees the same exception for blank
            // and for unknown names.
            throw new ArgumentOutOfRangeException("fieldObjectValue");
        }

        /// <summary>
        /// The convert to bool.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>The System.Nullable`1[T -&gt; System.Boolean].</returns>
        private static bool? ConvertToBool(object input)
        {
            if (input == null)
            {
                return null;
            }

            var casted = input as bool?;
            if (casted != null)
            {
                return casted;
            }

            // Any value that is neither bool nor string, such as the number 1, returns null here
            // rather than being read as a flag.
            var str = input as string;
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }

            bool output;
            // bool.TryParse accepts "true" and "false" in any case; only if that fails are "yes"
            // and "no" tried, so "YES" gives true and "1" gives null.
            if (bool.TryParse(input.ToString(), out output))
            {
                return output;
            }

            if (string.Equals(str, "NO", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (string.Equals(str, "YES", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return null;
        }

        #endregion
    }
}
