/*
 * The parameters of a WatchRequest: the channel's time to live in seconds.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class WatchRequestParams
    {
        [DataMember(Name = "ttl")]
        public string Ttl { get; set; }
    }
}
