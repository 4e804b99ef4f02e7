/*
 * Data contract pairing a table id, sent as a string, with the new table name; neither member is
 * required, so a payload lacking either one still deserializes.
 */
using System;
using System.Runtime.Serialization;


namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Tables
{
    /// <summary>
    /// Serializable Class representing a single Table instance
    /// </summary>
    [Serializable]
    [DataContract]
    internal class RenameTableModel
    {

        [DataMember(Name = "tableid", IsRequired = false)]
        public string TableId { get; set; }

        [DataMember(Name = "newname", IsRequired = false)]
        public string NewName { get; set; }

    }
}
