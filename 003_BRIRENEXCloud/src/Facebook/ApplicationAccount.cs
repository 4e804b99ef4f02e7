/*
 * Data-contract model of an application account, binding the JSON keys id, access_token and
 * login_url to string properties.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class ApplicationAccount:FacebookItemBase

	{
		[DataMember(Name="id")]
		public override string Id { get; set; }
		[DataMember(Name="access_token")]
		public string AccessToken { get; set; }
		[DataMember(Name="login_url")]
		public string LoginUrl { get; set; }
	}
}
