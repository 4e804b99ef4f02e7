/*
 * Maps a contact's organization entry: a company name and a job title. Each is a PropertyValue
 * under its gd-prefixed key, created empty on first read, so neither getter returns null.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class Organization
    {
        private PropertyValue companyName;
        private PropertyValue jobTitle;

        [DataMember(Name = "gd$orgName")]
        public PropertyValue CompanyName
        {
            get
            {
                return companyName ?? (companyName = new PropertyValue());
            }
            set
            {
                companyName = value;
            }
        }

        /// <summary>
        /// The job title is exchanged under the orgTitle key.
        /// </summary>
        [DataMember(Name = "gd$orgTitle")]
        public PropertyValue JobTitle
        {
            get
            {
                return jobTitle ?? (jobTitle = new PropertyValue());
            }
            set
            {
                jobTitle = value;
            }
        }
    }
}
