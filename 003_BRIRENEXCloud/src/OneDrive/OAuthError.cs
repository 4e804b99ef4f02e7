/*
 * Maps a sign-in error answer: an error code, its readable description and a state string, each
 * under its snake-case JSON key.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class OAuthError
	{
		[DataMember(Name = "error")]
		public string Error
		{
			get;
			set;
		}
		[DataMember(Name = "error_description")]
		public string ErrorDescription
		{
			get;
			set;
		}
		[DataMember(Name = "state")]
		public string State
		{
			get;
			set;
		}
	}
}
