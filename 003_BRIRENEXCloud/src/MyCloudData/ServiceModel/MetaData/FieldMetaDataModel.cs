/*
 * Data contract describing a new field as four strings, table id, field name, data type and
 * length, each written under its lowercase member name.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.MetaData
{
    /// <summary>
    /// Entity Class representing a field definition
    /// </summary>
    [Serializable]
    [DataContract]
    internal class FieldMetaDataModel
    {
        [DataMember(Name = "tableid")]
        public string TableId { get; set; }

        [DataMember(Name = "fieldname")]
        public string FieldName { get; set; }

        [DataMember(Name = "datatype")]
        public string DataType { get; set; }

        [DataMember(Name = "length")]
        public string Length { get; set; }

    }
}
