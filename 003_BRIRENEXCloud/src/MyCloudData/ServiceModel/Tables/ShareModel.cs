/*
 * Data contract for a table share; the conversions in MyCloudDataTableShare fill only Email and
 * Permissions, so TableId stays 0 and, with EmitDefaultValue false, is left out of the output.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Tables
{
    [Serializable]
    [DataContract]
    public class ShareModel
    {
        [DataMember(Name = "tableid", EmitDefaultValue = false, IsRequired = false)]
        public int TableId { get; set; }

        [DataMember(Name = "email", IsRequired = false)]
        public string Email { get; set; }

        [DataMember(Name = "permissions", EmitDefaultValue = false, IsRequired = false)]
        public string Permissions { get; set; }
    }
}
