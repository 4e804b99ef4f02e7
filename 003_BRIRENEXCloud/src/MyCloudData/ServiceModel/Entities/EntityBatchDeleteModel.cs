using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Fields;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities
{
    /// <summary>
    /// Serializable Class representing a single batch entity delete.
    /// </summary>
    [Serializable]
    [DataContract] internal class EntityBatchDeleteModel : EntityBatchModel
    {
        /// <summary>
        /// EntityIds to delete (for delete)
        /// </summary>
        [DataMember(Name = "idlist", IsRequired = true)]
        public IEnumerable<long> IdList { get; set; }

        public EntityBatchDeleteModel()
        {

        }

    }
}
