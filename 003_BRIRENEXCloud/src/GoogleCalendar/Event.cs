/*
 * Maps one calendar event to and from JSON and turns wire strings into typed values on read.
 * Status and Visibility parse their raw text as enums. Recurrence is stored as one newline-joined
 * string and is split into the JSON array only through RecurrenceLines. Start, End and Attendees
 * are created on first read, so their getters never return null. StartTime, EndTime, IsAllDayEvent
 * and TimeZone all read and write through the two StartEndTime objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    [Serializable]
    [DataContract]
    public class Event
    {
        private List<Attendee> attendees;
        private StartEndTime end;
        private StartEndTime start;

        [DataMember(Name = "id")]
        public string Id
        {
            get;
            set;
        }

        [DataMember(Name = "etag")]
        public string ETag
        {
            get;
            set;
        }

        /// <summary>
        /// Has no DataMember, so it is never read from or written to JSON and the caller must set
        /// it.
        /// </summary>
        public string CalendarID
        {
            get;
            set;
        }

        [DataMember(Name = "summary")]
        public string Summary
        {
            get;
            set;
        }

        [DataMember(Name = "description")]
        public string Description
        {
            get;
            set;
        }

        [DataMember(Name = "created")]
        public string Created
        {
            get;
            set;
        }

        [DataMember(Name = "updated")]
        public string Updated
        {
            get;
            set;
        }

        [DataMember(Name = "status")]
        internal string status
        {
            get;
            set;
        }

        public Status Status
        {
            get
            {
                Status result;
                // The parse ignores case, and null or unknown text yields the enum's zero value.
                // Status has no setter, so it changes only through the raw status string.
                Enum.TryParse<Status>(status, true, out result);
                return result;
            }
        }

        [DataMember(Name = "visibility")]
        internal string visibility
        {
            get;
            set;
        }

        public Visibility Visibility
        {
            get
            {
                Visibility result;
                Enum.TryParse<Visibility>(visibility, true, out result);
                return result;
            }
            set
            {
                // Stores the enum member's name text, which the getter parses back ignoring case.
                visibility = value.ToString();
            }
        }

        /// <summary>
        /// The recurrence rules (RRULE, EXDATE, ...), one a line.
        /// </summary>
        public string Recurrence
        {
            get;
            set;
        }

        [DataMember(Name = "recurrence")]
        private string[] RecurrenceLines
        {
            get
            {
                // Example: "RRULE:X\nEXDATE:Y" becomes two lines. An empty or null Recurrence is
                // sent as null, not as an empty array.
                return string.IsNullOrEmpty(Recurrence) ? null : Recurrence.Split('\n');
            }
            set
            {
                // A null array clears Recurrence. Lines are joined with a bare newline, which
                // matches the split above.
                Recurrence = value == null ? null : string.Join("\n", value);
            }
        }

        [DataMember(Name = "recurringEventId")]
        public string RecurrenceID
        {
            get;
            set;
        }

        [DataMember(Name = "sequence")]
        public int Sequence
        {
            get;
            set;
        }

        [DataMember(Name = "start")]
        public StartEndTime Start
        {
            get
            {
                // Because the serializer reads through this getter, the lazy creation means a
                // start object is always written.
                return start ?? (start = new StartEndTime());
            }
            set
            {
                start = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return Start.DateTime;
            }
            set
            {
                Start.DateTime = value;
            }
        }

        [DataMember(Name = "end")]
        public StartEndTime End
        {
            get
            {
                return end ?? (end = new StartEndTime());
            }
            set
            {
                end = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return End.DateTime;
            }
            set
            {
                End.DateTime = value;
            }
        }

        public bool IsAllDayEvent
        {
            get
            {
                // Both ends must be date-only; a mix of date and date-time counts as not all-day.
                return Start.IsAllDay && End.IsAllDay;
            }
            set
            {
                // When the flag changes, each end converts its own stored value between date and
                // date-time form.
                Start.IsAllDay = value;
                End.IsAllDay = value;
            }
        }

        /// <summary>
        /// The time zone of a recurring event, held in its start (start.timeZone).
        /// </summary>
        public string TimeZone
        {
            get
            {
                return Start.TimeZone;
            }
            set
            {
                // Only Start is changed; End keeps whatever time zone it already had.
                Start.TimeZone = value;
            }
        }

        [DataMember(Name = "location")]
        public string Location
        {
            get;
            set;
        }

        [DataMember(Name = "attendees")]
        public List<Attendee> Attendees
        {
            get
            {
                // Same lazy pattern as Start: an event with no attendees reads and serializes as
                // an empty list.
                return attendees ?? (attendees = new List<Attendee>());
            }
            set
            {
                attendees = value;
            }
        }
    }
}
