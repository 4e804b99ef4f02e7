/*
 * Answer of a calendar list: the calendars under "data".
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LiveCalendar
{
	[Serializable]
	[DataContract]
	public class LiveCalendars : LiveCalendarItemBase
	{
		[DataMember(Name = "data")]
		public List<Calendar> Calendars { get; set; }
	}
}
