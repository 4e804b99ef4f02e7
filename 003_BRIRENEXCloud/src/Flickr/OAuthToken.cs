/*
 * Holds the access_token value read from an OAuth token response.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Flickr
{
    [Serializable]
    [DataContract]
    public sealed class OAuthToken
    {
        [DataMember(Name = "access_token")]
        public string AccessToken { get; set; }
    }
}
