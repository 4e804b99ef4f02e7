/*
 * Holds one end of an event's time span, stored as either a date string or a date-time string.
 * IsAllDay is decided by which of the two is set. DateTime converts through BRIRENEXBase helpers
 * in the mode that IsAllDay names.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    [Serializable]
    [DataContract]
    public class StartEndTime
    {
        [DataMember(Name = "dateTime")]
        protected string _dateTime
        {
            get;
            set;
        }

        [DataMember(Name = "date")]
        protected string _date
        {
            get;
            set;
        }

        /// <summary>
        /// Because this is internal, code outside the assembly reaches the zone only through
        /// Event.TimeZone.
        /// </summary>
        [DataMember(Name = "timeZone")]
        internal string TimeZone
        {
            get;
            set;
        }

        public DateTime DateTime
        {
            get
            {
                // The date field wins: if _date is non-empty, _dateTime is ignored even when it is
                // also set.
                if (IsAllDay)
                {
                    return BRIRENEXBase.WLToDate(_date);
                }
                return BRIRENEXBase.WLToDateTime(_dateTime);
            }
            set
            {
                // Setting keeps the current mode and clears the other field, so only one form
                // stays filled. To change the mode, set IsAllDay first.
                if (IsAllDay)
                {
                    _date = BRIRENEXBase.DateToWL(value);
                    _dateTime = null;
                }
                else
                {
                    _date = null;
                    _dateTime = BRIRENEXBase.DateTimeToWL(value);
                }
            }
        }

        public bool IsAllDay
        {
            get
            {
                if (string.IsNullOrEmpty(_date))
                {
                    return false;
                }
                return true;
            }
            set
            {
                // Keeps the date (or the time) held, written the other way.
                if (value != IsAllDay)
                {
                    DateTime current = DateTime;
                    _date = value ? BRIRENEXBase.DateToWL(current) : null;
                    _dateTime = value ? null : BRIRENEXBase.DateTimeToWL(current);
                }
            }
        }
    }
}
