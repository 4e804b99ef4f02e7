/*
 * Data-contract model of an event, including its rsvp_status. Start and end times are kept as raw
 * ISO 8601 strings and exposed as DateTime through computed properties.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class EventBase
	{
		[DataMember(Name="id")]
		public string Id { get; set; }
		[DataMember(Name="rsvp_status")]
		public string Stauts { get; set; }
		[DataMember(Name="name")]
		public string Name { get; set; }
		/// <summary>
		/// StartTime parses StartTimeString on every read, and its setter discards the value, so
		/// assign StartTimeString to change it. Because it has no DataMember, only the string form
		/// is serialized.
		/// </summary>
		public DateTime StartTime{get {return BRIRENEX.Common.Utility.Iso8601ToDateTime(StartTimeString);} set{}}
		[DataMember(Name="start_time")]
		public string StartTimeString { get; set; }
		/// <summary>
		/// EndTime follows the same pattern as StartTime, reading from EndTimeString.
		/// </summary>
		public DateTime EndTime{get{return BRIRENEX.Common.Utility.Iso8601ToDateTime(EndTimeString);} set{}}
		[DataMember(Name="end_time")]
		public string EndTimeString { get; set; }
		[DataMember(Name="location")]
		public string Location { get; set; }
	}
}
