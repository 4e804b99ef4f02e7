/*
 * The channel Drive opened for a Watch (api#channel): its id, the watched resource, the token and
 * the expiry (milliseconds since 1970).
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class WatchRequestResponse
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "resourceId")]
        public string ResourceId { get; set; }

        [DataMember(Name = "resourceUri")]
        public string ResourceUri { get; set; }

        [DataMember(Name = "token")]
        public string Token { get; set; }

        [DataMember(Name = "expiration")]
        public string Expiration { get; set; }
    }
}
