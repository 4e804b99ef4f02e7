/*
 * Exposes a LiveCalendar instance and a settable, untyped Parent object.
 */
using BRIRENEX.Cloud;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LiveCalendar{
	public interface ILiveCalendarComponent {
		LiveCalendar LiveCalendar { get; }
		object Parent { get; set;}
	}
}
