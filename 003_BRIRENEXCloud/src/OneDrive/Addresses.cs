/*
 * Groups two Address items read from the keys "personal" and "business"; JSON key matching is
 * case-sensitive.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public sealed class Addresses : LiveItemBase
	{
		[DataMember(Name = "personal")]
		public Address Personal
		{
			get;
			set;
		}
		[DataMember(Name = "business")]
		public Address Business
		{
			get;
			set;
		}
	}
}
