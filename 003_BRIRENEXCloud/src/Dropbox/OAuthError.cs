/*
 * JSON error body that ProcessErrors tries to parse. Its Error, State and ErrorDescription make up
 * the thrown OAuthException's message.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Dropbox {
	[Serializable]
	[DataContract]
	public class OAuthError {
		[DataMember(Name = "error")]
		public string Error {
			get; set;
		}

		[DataMember(Name = "error_description")]
		public string ErrorDescription {
			get; set;
		}

		[DataMember(Name = "state")]
		public string State {
			get; set;
		}
	}
}
