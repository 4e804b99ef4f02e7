/*
 * Data-contract model of a message with its sender and recipient profiles, text and creation time,
 * which is parsed from an ISO 8601 string.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class Message: FacebookItemBase
	{
		[DataMember(Name="id")]
		public override string  Id { get; set; }
		
		/// <summary>
		/// CreatedTime parses CreatedTimeString on each read. Its setter ignores the value, so set
		/// the string instead.
		/// </summary>
		public DateTime CreatedTime{get{ return BRIRENEX.Common.Utility.Iso8601ToDateTime(CreatedTimeString);}set{}}
		[DataMember(Name="created_time")]
		public string CreatedTimeString { get; set; }
		[DataMember(Name="from")]
		public ProfileBase From { get; set; }
		[DataMember(Name="to")]
		public ProfileBase To { get; set; }
		[DataMember(Name="message")]
		public string MessageText { get; set; }
	}
}
