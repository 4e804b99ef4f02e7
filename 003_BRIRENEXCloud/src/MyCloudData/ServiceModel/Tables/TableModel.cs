using System;
using System.Runtime.Serialization;


namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Tables
{
    /// <summary>
    /// Serializable Class representing a single Table instance
    /// </summary>
    [Serializable]
    [DataContract]
    public class TableModel
    {

        /// <summary>
        /// Table ID
        /// </summary>
        [DataMember(Name = "tableid", EmitDefaultValue = false, IsRequired = false)]
        public int TableId { get; set; }

        /// <summary>
        /// Table Name
        /// </summary>
        [DataMember(Name = "tablename", IsRequired = false)]
        public string TableName { get; set; }

        /// <summary>
        /// Permissions for the authenticated user for this table
        /// </summary>
        [DataMember(Name = "permissions", EmitDefaultValue = false, IsRequired = false)]
        public string Permissions { get; set; }


        [DataMember(Name = "ownerid", EmitDefaultValue = false, IsRequired = false)]
        public int? OwnerId { get; set; }

        [DataMember(Name = "isowner", EmitDefaultValue = false, IsRequired = false)]
        public bool? IsOwner { get; set; }
    }
}
