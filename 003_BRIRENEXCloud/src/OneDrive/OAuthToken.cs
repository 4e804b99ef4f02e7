/*
 * Token answer of the Windows Live sign-in (code or refresh token exchange): the access token, the
 * refresh token, the lifetime in seconds and the authentication token, each as text.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public sealed class OAuthToken
	{
		[DataMember(Name = "access_token")]
		public string AccessToken
		{
			get;
			set;
		}
		[DataMember(Name = "refresh_token")]
		public string RefreshToken
		{
			get;
			set;
		}
		[DataMember(Name = "expires_in")]
		public string ExpiresIn
		{
			get;
			set;
		}
		[DataMember(Name = "authentication_token")]
		public string AuthenticationToken
		{
			get;
			set;
		}
	}
}
