/*
 * Maps five email strings, one per JSON key, including account, personal, business and other.
 */
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[DataContract]
	public class Email
	{
		[DataMember(Name = "preferred")]
		public string Latitude
		{
			get;
			set;
		}
		[DataMember(Name = "account")]
		public string Account
		{
			get;
			set;
		}
		[DataMember(Name = "personal")]
		public string Personal
		{
			get;
			set;
		}
		[DataMember(Name = "business")]
		public string Business
		{
			get;
			set;
		}
		[DataMember(Name = "other")]
		public string Other
		{
			get;
			set;
		}
	}
}
