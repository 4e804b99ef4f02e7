/*
 * Data contract that maps the serialized "error" member onto Message.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Exceptions
{
    /// <summary>
    /// Entity representing the Exception.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MyCloudDataApiError
    {
        [DataMember (Name="error")]
        public string Message { get; set; }
    }
}
