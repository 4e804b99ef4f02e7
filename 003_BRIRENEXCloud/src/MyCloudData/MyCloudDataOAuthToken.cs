/*
 * Holds an OAuth access token bound to the "access_token" data member.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData
{
	[Serializable]
	[DataContract]
	public sealed class MyCloudDataOAuthToken
	{
		[DataMember(Name = "access_token")]
		public string AccessToken { get; set; }
	}
}
