/*
 * Answer of an event list: the events of a calendar under "data".
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LiveCalendar
{
	[Serializable]
	[DataContract]
	public class CalendarEvents : LiveCalendarItemBase
	{
		[DataMember(Name = "data")]
		public List<Event> Events { get; set; }
	}
}
