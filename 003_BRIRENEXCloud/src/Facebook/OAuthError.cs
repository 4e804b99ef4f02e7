using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The body of a Graph error answer: {"error":{"message", "type", "code", "error_subcode"}}.
	/// </summary>
	[Serializable, DataContract]
	public class OAuthError
	{
		[DataMember(Name = "error")]
		public FacebookError Error { get; set; }
	}
}
