using System;
using BRIRENEX.Cloud.MyCloudData.FieldValues;

namespace BRIRENEX.Cloud.MyCloudData.MetaData
{
    /// <summary>
    /// Entity that Represents the MetaData of a MyCloudData Entity Field.
    /// </summary>
    public class MyCloudDataFieldMetaData
    {

        #region .ctor
        /// <summary>
        /// Constructor, initialises a new MyCloudDataFieldMetaData colling the same but with a reduced set of parameters
        /// </summary>
        /// <param name="tableId">table id in which the field is located</param>
        /// <param name="fieldName">name of the field</param>
        /// <param name="dataType">data type of the field</param>
        /// <param name="size">maximum size of the field</param>
        internal MyCloudDataFieldMetaData(int tableId, string fieldName, MyCloudDataFieldDataType dataType, int? size)
            : this(tableId, fieldName)
        {
            this.DataType = dataType;
            this.MaxSize = size;

        }
        /// <summary>
        /// Constructor, simplified Constructor. It's used to prepare the default values.
        /// </summary>
        /// <param name="tableId">table id in which the field is located</param>
        /// <param name="fieldName">name of the field</param>
        internal MyCloudDataFieldMetaData(int tableId, string fieldName)
        {
            this.TableId = tableId;
            this.FieldName = fieldName;
            this.OriginalFieldName = fieldName;
            TypedValues = new MyCloudDataMetaDataTypedValueCollection();
        }
        #endregion
        #region Properties
        /// <summary>
        /// The Table Id to which it's bound to.
        /// </summary>
        public int TableId { get; private set; }

        /// <summary>
        /// The Field Name, it can't be null nor whitespace, it has to be unique in the table
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// The original name is the value of the programatically created names, it's used in <see cref="BRIRENEX.Cloud.MyCloudData.MetaData.MyCloudDataTableMetaData.Save"/> in order to Update the metadata.
        /// </summary>
        public string OriginalFieldName { get; internal set; }
        /// <summary>
        /// Data Type for the field, it's mandatory, it can't be <see cref="MyCloudDataFieldDataType.Unknown"/>
        /// </summary>
        public MyCloudDataFieldDataType DataType { get; set; }
        /// <summary>
        /// It indicates wether or not the field it's mandatory
        /// </summary>
        public bool IsNullable { get; internal set; }
        /// <summary>
        /// The maximum number of characters, it only applies for string fields <see cref="MyCloudDataFieldDataType.String"/>
        /// </summary>
        public int? MaxSize { get; set; }
        /// <summary>
        /// The label text, it is what you would see as the name of the field, in the view outside of the Metadata context.
        /// </summary>
        public string LabelText { get; set; }
        /// <summary>
        /// The field's Default Value
        /// </summary>
        public string DefaultValue { get; set; }
        /// <summary>
        /// The width of the column, default 75
        /// </summary>
        public int? Width { get; set; }
        /// <summary>
        /// The order of appereance left to right. zero based index, Like 0,1,2,3...
        /// </summary>
        public int? Order { get; set; }
        public string Mask { get; set; }
        /// <summary>
        /// The Minimum value for the field, applies only for <see cref="MyCloudDataFieldMetaData.DataType"/> <see cref="MyCloudDataFieldDataType.Integer"/> or <see cref="MyCloudDataFieldDataType.Float"/>
        /// </summary>
        public float? Minimum { get; set; }
        /// <summary>
        /// The Maximum value for the field, applies only for <see cref="MyCloudDataFieldMetaData.DataType"/> <see cref="MyCloudDataFieldDataType.Integer"/> or <see cref="MyCloudDataFieldDataType.Float"/>
        /// </summary>
        public float? Maximum { get; set; }
        /// <summary>
        /// The minima date for the field, applies only for <see cref="MyCloudDataFieldMetaData.DataType"/> <see cref="MyCloudDataFieldDataType.DateTime"/>, <see cref="MyCloudDataFieldDataType.Date"/> or <see cref="MyCloudDataFieldDataType.Time"/>
        /// </summary>
        public DateTime? MinimumDate { get; set; }
        /// <summary>
        /// The maxima date for the field, applies only for <see cref="MyCloudDataFieldMetaData.DataType"/> <see cref="MyCloudDataFieldDataType.DateTime"/>, <see cref="MyCloudDataFieldDataType.Date"/> or <see cref="MyCloudDataFieldDataType.Time"/>
        /// </summary>
        public DateTime? MaximumDate { get; set; }
        /// <summary>
        /// allows setting if the field will be visible, the default value is True
        /// </summary>
        public bool? IsVisible { get; set; }
        /// <summary>
        /// allows setting if the field will be enabled in the UI (editable), the default value is True
        /// </summary>
        public bool? IsEnabled { get; set; }
        /// <summary>
        /// Allows setting if the field is required, it affects IsNullable, the default value is True
        /// </summary>
        public bool? IsRequired { get; set; }
        /// <summary>
        /// The Description of the field.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// A source table wher to retrieve the lookup values for this field, applies only for <see cref="MyCloudDataFieldMetaData.DataType"/> <see cref="MyCloudDataFieldDataType.Integer"/> and <see cref="MyCloudDataFieldMetaData.TypedValues"/> is empty.
        /// </summary>
        public long? LookupTable { get; set; }
        /// <summary>
        /// The field to return on success when querying a <see cref="MyCloudDataFieldMetaData.LookupTable"/>, default is "name"
        /// </summary>
        public string LookupField { get; set; }
        /// <summary>
        /// in a <see cref="MyCloudDataFieldMetaData.LookupTable"/>, the column that contains the Value to associate, by default is DataId.
        /// On return the value of the selected <see cref="MyCloudDataFieldMetaData.LookupField"/> will be returned where the value in <see cref="MyCloudDataFieldMetaData.LookupKeyField"/> is the same as the value in this field
        /// </summary>
        public string LookupKeyField { get; set; }
        /// <summary>
        /// A <see cref="MyCloudDataMetaDataTypedValueCollection"/> containing a set of <see cref="MyCloudDataMetaDataTypedValue"/> values to be presented as Simulated Enumerator.
        /// </summary>
        public MyCloudDataMetaDataTypedValueCollection TypedValues { get; set; }

        /// <summary>
        /// Represents the typed field if <see cref="MyCloudDataFieldMetaData.DataType"/> and if <see cref="MyCloudDataFieldMetaData.TypedValues"/> is not empty, it's represented as an integer.
        /// </summary>
        public TypedFieldTypes? TypedFieldType { get; set; }

        #endregion
    }

}
