/*
 * Token response of the OAuth flow: the access token, its lifetime in seconds as ExpiresIn (null
 * when absent), any scope restrictions, the token type and the refresh token.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class OAuthToken
    {
        #region Properties       
        [DataMember(Name = "access_token")]
        public string AccessToken { get; set; }

        [DataMember(Name = "expires_in")]
        public int? ExpiresIn { get; set; }

        [DataMember(Name = "restricted_to")]
        public Common.StringList RestrictedTo { get; set; }

        [DataMember(Name = "token_type")]
        public string TokenType { get; set; }

        [DataMember(Name = "refresh_token")]
        public string RefreshToken { get; set; }
        #endregion

    }
}
