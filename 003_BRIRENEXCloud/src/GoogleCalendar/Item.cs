/*
 * Holds one calendar from a calendar list: its id, summary, description, time zone and location.
 * Each value is copied straight from the matching JSON field with no conversion.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    [Serializable]
    [DataContract]
    public class Item
    {
        [DataMember(Name = "id")]
        public string Id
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

        /// <summary>
        /// Kept as the raw zone name text; nothing here converts it.
        /// </summary>
        [DataMember(Name = "timeZone")]
        public string TimeZone
        {
            get;
            set;
        }

        [DataMember(Name = "location")]
        public string Location
        {
            get;
            set;
        }
    }
}
