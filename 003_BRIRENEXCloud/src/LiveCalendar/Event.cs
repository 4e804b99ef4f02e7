/*
 * One calendar event. Times travel as RFC 3339 text and availability and visibility as the
 * service's words (the enums' EnumMember values); the properties give them as DateTime and enums.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.LiveCalendar
{
	/// <summary>
	/// Only members marked DataMember travel; StartTime, EndTime, Availability and Visibility are
	/// filled and read through the private and internal text properties below.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Event
	{
		[DataMember(Name = "id")]
		public string Id { get; set; }

		[DataMember(Name = "calendar_id")]
		public string CalendarID { get; set; }

		[DataMember(Name = "name")]
		public string Name { get; set; }

		[DataMember(Name = "description")]
		public string Description { get; set; }

		[DataMember(Name = "location")]
		public string Location { get; set; }

		[DataMember(Name = "is_all_day_event")]
		public bool IsAllDay { get; set; }

		public DateTime StartTime { get; set; }

		public DateTime EndTime { get; set; }

		public Availability Availability { get; set; }

		public Visibility Visibility { get; set; }

		/// <summary>
		/// Setting this text during deserialization converts it into StartTime with
		/// BRIRENEXBase.WLToDateTime; writing converts StartTime back with DateTimeToWL.
		/// </summary>
		[DataMember(Name = "start_time")]
		private string StartTimeText
		{
			get { return BRIRENEXBase.DateTimeToWL(StartTime); }
			set { StartTime = BRIRENEXBase.WLToDateTime(value); }
		}

		[DataMember(Name = "end_time")]
		private string EndTimeText
		{
			get { return BRIRENEXBase.DateTimeToWL(EndTime); }
			set { EndTime = BRIRENEXBase.WLToDateTime(value); }
		}

		[DataMember(Name = "availability")]
		internal string AvailabilityText
		{
			get { return ToWord(Availability); }
			set { Availability = FromWord<Availability>(value); }
		}

		[DataMember(Name = "visibility")]
		internal string VisibilityText
		{
			get { return ToWord(Visibility); }
			set { Visibility = FromWord<Visibility>(value); }
		}

		/// <summary>
		/// Reads the EnumMember Value on the enum field named by value.ToString(), so the value
		/// must be a named member that carries that attribute.
		/// </summary>
		private static string ToWord(Enum value)
		{
			return value.GetType().GetField(value.ToString()).GetCustomAttribute<EnumMemberAttribute>().Value;
		}

		/// <summary>
		/// Scans every value of T in declaration order and returns the first whose word equals the
		/// given text; an unknown or missing word yields default(T), the value 0.
		/// </summary>
		private static T FromWord<T>(string word) where T : Enum
		{
			foreach (T value in Enum.GetValues(typeof(T)))
			{
				if (ToWord(value) == word)
					return value;
			}
			return default(T);
		}
	}
}
