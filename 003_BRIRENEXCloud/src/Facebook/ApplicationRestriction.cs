/*
 * Data-contract model of one application restriction record. It holds id and type as strings,
 * location as a StringList, and age as a double.
 */
using System;
using System.Runtime.Serialization;

using BRIRENEX.Common;
namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class ApplicationRestriction:FacebookItemBase
	{
		[DataMember(Name="id")]
		public override string Id { get; set; }
		[DataMember(Name="type")]
		public string Type { get; set; }
		[DataMember(Name="location")]
		public StringList Location{ get; set; }
		/// <summary>
		/// Because Age is a double, both whole and fractional JSON numbers bind to it.
		/// </summary>
		[DataMember(Name="age")]
		public double Age { get; set; }
		[DataMember(Name="age_distribution")]
		public string AgeDistibution { get; set; }
	}
}
