/*
 * Data contract for a field update, carrying the old and new field names together with the data
 * type and length as strings, so a rename and a type or length change fit in one message.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.MetaData
{
    /// <summary>
    /// Serializable Class representing a single Update Request for renaming a field
    /// </summary>
    [Serializable]
    [DataContract]
    internal class UpdateFieldMetaDataModel
    {
        [DataMember(Name = "tableid")]
        public string TableId { get; set; }

        [DataMember(Name = "oldname")]
        public string OldName { get; set; }


        [DataMember(Name = "newname")]
        public string NewName { get; set; }


        [DataMember(Name = "datatype")]
        public string DataType { get; set; }


        [DataMember(Name = "length")]
        public string Length { get; set; }

    }
}
