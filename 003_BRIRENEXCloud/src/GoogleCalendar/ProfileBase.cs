/*
 * Gives the calendar items that derive from it an id read from the JSON id field.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    [Serializable]
    [DataContract]
    public class ProfileBase : GoogleCalendarItemBase
    {
        [DataMember(Name = "id")]
        public string Id
        {
            get;
            set;
        }
    }
}
