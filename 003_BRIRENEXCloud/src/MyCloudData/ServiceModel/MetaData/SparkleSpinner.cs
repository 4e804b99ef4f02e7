/*
 * Defines the serialized shape of one column's metadata, member for member parallel to the
 * properties of MyCloudDataFieldMetaData, plus TypedValue pairs for its list of typed values.
 * Dates and flags travel as strings here. EmitDefaultValue true is the serializer default anyway,
 * so null members are still written. Several members share an Order value, and the data contract
 * serializers then sort the tied members alphabetically by member name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.MetaData
{
    /// <summary>
    /// Serializable Class representing a single Column MetaData instance
    /// </summary>
    [Serializable]
    [DataContract]
    internal class ColumnMetaDataModel
    {
        /// <summary>
        /// Table ID (see <see cref="FieldMetaDataModel.TableId"/> )
        /// </summary>
        [DataMember(Name = "tableid", Order = 0)]
        public string TableId { get; set; }

        /// <summary>
        /// FieldName (see <see cref="FieldMetaDataModel.FieldName"/> )
        /// </summary>
        [DataMember(Name = "fieldname", Order = 1)]
        public string FieldName { get; set; }

        /// <summary>
        /// LabelName
        /// </summary>
        [DataMember(Name = "fieldlabel", EmitDefaultValue = true, Order = 2)]
        public string FieldLabel { get; set; }

        /// <summary>
        /// Shares Order 2 with fieldlabel, so fielddefaultvalue is written first because it sorts
        /// ahead alphabetically.
        /// </summary>
        [DataMember(Name = "fielddefaultvalue", EmitDefaultValue = true, Order = 2)]
        public string FieldDefaultValue { get; set; }

        [DataMember(Name = "fieldwidth", EmitDefaultValue = true, Order = 3)]
        public int? FieldWidth { get; set; }

        [DataMember(Name = "fieldorder", EmitDefaultValue = true, Order = 4)]
        public int? FieldOrder { get; set; }

        [DataMember(Name = "fieldmask", EmitDefaultValue = true, Order = 5)]
        public string FieldMask { get; set; }

        [DataMember(Name = "fieldmin", EmitDefaultValue = true, Order = 6)]
        public float? FieldMin { get; set; }

        [DataMember(Name = "fieldmax", EmitDefaultValue = true, Order = 7)]
        public float? FieldMax { get; set; }

        /// <summary>
        /// The date limits are strings, unlike the DateTime? properties of
        /// MyCloudDataFieldMetaData, and this contract fixes no text format for them.
        /// </summary>
        [DataMember(Name = "fieldmindate", EmitDefaultValue = true, Order = 8)]
        public string FieldMinDate { get; set; }

        [DataMember(Name = "fieldmaxdate", EmitDefaultValue = true, Order = 9)]
        public string FieldMaxDate { get; set; }

        /// <summary>
        /// The visible, enabled and required flags are strings rather than bools, so the contract
        /// accepts any text for them without parsing.
        /// </summary>
        [DataMember(Name = "fieldvisible", EmitDefaultValue = true, Order = 10)]
        public string FieldVisible { get; set; }

        [DataMember(Name = "fieldenabled", EmitDefaultValue = true, Order = 11)]
        public string FieldEnabled { get; set; }

        /// <summary>
        /// Shares Order 11 with fieldenabled, which is written first because it sorts ahead
        /// alphabetically.
        /// </summary>
        [DataMember(Name = "fieldrequired", EmitDefaultValue = true, Order = 11)]
        public string FieldRequired { get; set; }
        
        [DataMember(Name = "fielddescription", EmitDefaultValue = true, Order = 12)]
        public string FieldDescription { get; set; }

        [DataMember(Name = "fieldlookuptable", EmitDefaultValue = true, Order = 13)]
        public long? FieldLookupTable { get; set; }

        [DataMember(Name = "fieldlookupfield", EmitDefaultValue = true, Order = 14)]
        public string FieldLookupField { get; set; }

        [DataMember(Name = "fieldlookupkeyfield", EmitDefaultValue = true, Order = 15)]
        public string FieldLookupKeyField { get; set; }
        
        /// <summary>
        /// Shares Order 16 with fieldtypedvalues, so fieldtypedfield is written first because it
        /// sorts ahead alphabetically.
        /// </summary>
        [DataMember(Name = "fieldtypedfield", EmitDefaultValue = true, Order = 16)]
        public int? FieldTypedField { get; set; }

        [DataMember(Name = "fieldtypedvalues", EmitDefaultValue = true, Order = 16)]
        public List<TypedValue> FieldTypedValues { get; set; }
    }
    /// <summary>
    /// Unlike ColumnMetaDataModel this is public, and its members carry no Order, so they are
    /// written alphabetically: datavalue, then displayvalue.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TypedValue
    {
        [DataMember(Name = "datavalue", EmitDefaultValue = true)]
        public string DataValue { get; set; }

        [DataMember(Name = "displayvalue", EmitDefaultValue = true)]
        public string DisplayValue { get; set; }
    }
}
