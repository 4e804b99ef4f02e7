using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The currency the user pays in.
	/// </summary>
	[Serializable, DataContract]
	public class Currency
	{
		[DataMember(Name = "user_currency")]
		public string UserCurrency { get; set; }
	}
}
