/*
 * Holds one attendee of a calendar event as read from JSON. The reply status is kept as raw text
 * and exposed as an enum that is parsed on each read.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    [Serializable]
    [DataContract]
    public class Attendee
    {
        [DataMember(Name = "email")]
        public string Email
        {
            get;
            set;
        }

        [DataMember(Name = "displayName")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "responseStatus")]
        public string ResponseStatusString
        {
            get;
            set;
        }

        public ResponseStatus ResponseStatus
        {
            get
            {
                ResponseStatus result;
                // Parsing ignores case. A null or unknown text leaves result at the enum's zero
                // value, and that is what the property returns.
                Enum.TryParse<ResponseStatus>(ResponseStatusString, true, out result);
                return result;
            }
            set
            {
            }
        }
    }
}
