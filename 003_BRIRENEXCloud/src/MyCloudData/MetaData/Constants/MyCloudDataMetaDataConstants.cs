/*
 * String constants for field metadata: DataTypes holds SQL Server type names, and KeyNames the
 * keys for column and field attributes.
 */
namespace BRIRENEX.Cloud.MyCloudData.MetaData.Constants {

    public struct MyCloudDataMetaDataConstants {
        /// <summary>
        /// Const strings are compiled into the code that uses them, so changing one means
        /// rebuilding every assembly that references it.
        /// </summary>
        public struct DataTypes {
            public const string BigInt = "bigint";
            public const string Integer = "int";
            public const string Float = "float";
            public const string String = "nvarchar";
            public const string Boolean = "bit";
            public const string Datetime = "datetime";
            public const string Date = "date";
            public const string Time = "time";
            public const string Binary = "varbinary";
        }

        /// <summary>
        /// The first four keys match INFORMATION_SCHEMA column names; the rest share a field
        /// prefix.
        /// </summary>
        public struct KeyNames {
            public const string ColumnName = "column_name";
            public const string Nullable = "is_nullable";
            public const string DataType = "data_type";
            public const string MaxLength = "character_maximum_length";
            public const string LabelText = "fieldlabel";
            public const string DefaultValue = "fielddefaultvalue";
            public const string Width = "fieldwidth";
            public const string Order = "fieldorder";
            public const string Mask = "fieldmask";
            public const string Minimum = "fieldmin";
            public const string Maximum = "fieldmax";
            /// <summary>
            /// Dates have their own bounds, separate from the numeric fieldmin and fieldmax keys.
            /// </summary>
            public const string MinimumDate = "fieldmindate";
            public const string MaximumDate = "fieldmaxdate";
            public const string Visible = "fieldvisible";
            public const string Enabled = "fieldenabled";
            public const string Required = "fieldrequired";
            public const string Description = "fielddescription";
            /// <summary>
            /// Three lookup keys name a table, a field and a key field.
            /// </summary>
            public const string LookupTable = "fieldlookuptable";
            public const string LookupField = "fieldlookupfield";
            public const string LookupKeyField = "fieldlookupkeyfield";
            public const string TypedField = "fieldtypedfield";
            public const string TypedValues = "fieldtypedvalues";
        }
    }
}
