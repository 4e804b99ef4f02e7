/*
 * Data contract for a patent on a profile. It holds identifying text fields, status and office as
 * generic IdBase objects, inventors as an IdBaseCollection, and the date as a string.
 */
using System;
using BRIRENEX.Cloud.Base;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class Patent : LinkedinItemBase
    {
        [DataMember(Name="id")]
        public string Id
        {
            get;
            set;
        }

        [DataMember(Name="title")]
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// The property named PublisherName binds to the JSON key "summary", so it holds whatever
        /// the service sends as the summary.
        /// </summary>
        [DataMember(Name="summary")]
        public string PublisherName
        {
            get;
            set;
        }

        [DataMember(Name="number")]
        public string Number
        {
            get;
            set;
        }

        [DataMember(Name="status")]
        public IdBase Status
        {
            get;
            set;
        }

        [DataMember(Name="office")]
        public IdBase Office
        {
            get;
            set;
        }

        /// <summary>
        /// Inventors are read as IdBase entries, not as the Inventor type with its person field.
        /// </summary>
        [DataMember(Name="inventors")]
        public IdBaseCollection Inventors
        {
            get;
            set;
        }

        /// <summary>
        /// Date stays a string, unlike Job, which uses LinkedInDateTime parts.
        /// </summary>
        [DataMember(Name="date")]
        public string Date
        {
            get;
            set;
        }

        [DataMember(Name="url")]
        public string Url
        {
            get;
            set;
        }
    }
}
