using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Fields
{
    /// <summary>
    /// Serializable Class representing an Azure Blob structure.
    /// </summary>
    [Serializable]
    [DataContract]
    internal class BlobModel
    {

        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "hasdata")]
        public bool HasData { get; set; }

    }
}
