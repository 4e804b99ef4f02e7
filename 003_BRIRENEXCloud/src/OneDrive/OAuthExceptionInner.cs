/*
 * Inner error object holding a code string and a message; the "code" key is read into the property
 * named Quota.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public sealed class OAuthExceptionInner
	{
		[DataMember(Name = "code")]
		public string Quota
		{
			get;
			set;
		}
		[DataMember(Name = "message")]
		public string Message
		{
			get;
			set;
		}
	}
}
