/*
 * Postal address item with two street lines, city, state, postal code and region, each read as a
 * string from its own JSON key. It also inherits the parent link and client lookup.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public sealed class Address : LiveItemBase
	{
		[DataMember(Name = "street")]
		public string Street
		{
			get;
			set;
		}
		[DataMember(Name = "street_2")]
		public string Street2
		{
			get;
			set;
		}
		[DataMember(Name = "city")]
		public string Citu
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
		[DataMember(Name = "postal_code")]
		public string PostalCode
		{
			get;
			set;
		}
		[DataMember(Name = "region")]
		public string Region
		{
			get;
			set;
		}
	}
}
