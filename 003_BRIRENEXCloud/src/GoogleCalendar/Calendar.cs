/*
 * Maps an events list response: its kind string and its items array, with each element read into
 * an Event.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    [Serializable]
    [DataContract]
    public class Calendar : GoogleCalendarItemBase
    {
        [DataMember(Name = "kind")]
        public string Kind
        {
            get;
            set;
        }

        [DataMember(Name = "items")]
        public List<Event> Events
        {
            get;
            set;
        }
    }
}
