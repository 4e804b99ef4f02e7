/*
 * Wraps the nested error object found under the "error" key of an error answer.
 */
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.OneDrive
{
	public sealed class LiveOAuthException
	{
		[DataMember(Name = "error")]
		public OAuthExceptionInner Error
		{
			get;
			set;
		}
	}
}
