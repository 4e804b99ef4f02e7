/*
 * JSON reply of the token request: the access token and its lifetime in seconds.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Dropbox {
	[Serializable]
	[DataContract]
	public class OAuthToken {
		[DataMember(Name = "access_token")]
		public string AccessToken {
			get; set;
		}

		[DataMember(Name = "expires_in")]
		public string ExpiresIn {
			get; set;
		}
	}
}
