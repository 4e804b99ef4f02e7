/*
 * Phone number strings for personal, business and mobile slots. It does not derive from
 * LiveItemBase, so it has no parent link.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public sealed class Phones
	{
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
		[DataMember(Name = "mobile")]
		public string Mobile
		{
			get;
			set;
		}
	}
}
