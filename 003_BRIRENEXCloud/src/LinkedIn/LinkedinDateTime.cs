/*
 * Data contract for a date given as separate year, month and day parts; Job uses it for posting
 * and expiration dates.
 */
using System;
using BRIRENEX.Cloud.Base;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    public class LinkedInDateTime : LinkedinItemBase
    {
        [DataMember(Name="year")]
        public int Year
        {
            get;
            set;
        }

        [DataMember(Name="month")]
        public int Month
        {
            get;
            set;
        }

        /// <summary>
        /// Day is a string while Year and Month are ints, so a missing day stays null instead of
        /// becoming 0.
        /// </summary>
        [DataMember(Name="day")]
        public String Day
        {
            get;
            set;
        }
    }
}
