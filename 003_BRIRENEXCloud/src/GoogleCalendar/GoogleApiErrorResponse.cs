/*
 * Maps the error body the service returns on failure: an error object carrying a code and a
 * message.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    [Serializable]
    [DataContract]
    public class GoogleApiErrorResponse
    {
        [DataMember(Name = "error")]
        public GoogleApiError Error
        {
            get;
            set;
        }

        [Serializable]
        [DataContract]
        public class GoogleApiError
        {
            /// <summary>
            /// The code is held as text, so callers compare or parse it themselves.
            /// </summary>
            [DataMember(Name = "code")]
            public string Code
            {
                get;
                set;
            }

            [DataMember(Name = "message")]
            public string Message
            {
                get;
                set;
            }
        }
    }
}
