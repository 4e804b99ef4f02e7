/*
 * The channel that Watch asks Drive to open: its id, the delivery type, the address that receives
 * the notifications, a token sent back with each, and its parameters (time to live).
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class WatchRequest
    {
        public WatchRequest()
        {
            Params = new WatchRequestParams();
        }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "address")]
        public string Address { get; set; }

        [DataMember(Name = "token")]
        public string Token { get; set; }

        [DataMember(Name = "params")]
        public WatchRequestParams Params { get; set; }
    }
}
