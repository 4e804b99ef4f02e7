using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities
{
    /// <summary>
    /// Serializable Class representing a single batch entity save / update.
    /// </summary>
    [Serializable]
    [DataContract] internal class EntityBatchSaveModel : EntityBatchModel
    {
        public EntityBatchSaveModel()
        {
        }
    }
}
