/*
 * One calendar of a Windows Live user: its id (used to read and add its events) and its name.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LiveCalendar
{
	[Serializable]
	[DataContract]
	public class Calendar
	{
		[DataMember(Name = "id")]
		public string Id { get; set; }

		[DataMember(Name = "name")]
		public string Name { get; set; }
	}
}
