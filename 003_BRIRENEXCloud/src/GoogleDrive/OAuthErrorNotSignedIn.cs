/*
 * The error body of Google's sign-in addresses ({"error": "invalid_grant", ...}), which
 * ProcessErrors reads while no access token is held.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class OAuthErrorNotSignedIn
    {
        [DataMember(Name = "error")]
        public string Error { get; set; }
    }
}
