using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities
{
    /// <summary>
    /// Serializable class representing the count of Entities that are found via a Search Filter
    /// </summary>
    [Serializable]
    [DataContract] internal class EntityCountModel
    {
        [DataMember(Name = "count")]
        public int Count { get; set; }

    }
}
