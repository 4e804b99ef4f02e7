/*
 * Base data contract for batch save and delete requests: a table id sent as a string plus field
 * name and value pairs, both required.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities
{
    [Serializable]
    [DataContract] internal class EntityBatchModel
    {
        [DataMember(Name = "tableid", IsRequired = true)]
        public string TableId { get; set; }

        [DataMember(Name = "fields", IsRequired = true)]
        public Dictionary<string,string> Fields { get; set; }

    }
}
