/*
 * Data contract for a job posting as read from JSON. It nests company, position and poster objects
 * and year/month/day date parts. JobBookmark, UpdateContents and the cursor-driven JobCollection
 * reuse it.
 */
using System;
using BRIRENEX.Cloud.Base;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class Job : LinkedinItemBase
    {
        [DataMember(Name = "id")]
        public String Id
        {
            get;
            set;
        }

        [DataMember(Name = "customerJobCode")]
        public String CustomerJobCode
        {
            get;
            set;
        }

        /// <summary>
        /// Plain bool, so a job whose JSON lacks "active" reads as false rather than unknown.
        /// </summary>
        [DataMember(Name="active")]
        public bool Active
        {
            get;
            set;
        }

        /// <summary>
        /// Posting date split into year, month and day parts; the separate postingTimestamp key
        /// below is kept as an unparsed string.
        /// </summary>
        [DataMember(Name="postingDate")]
        public LinkedInDateTime PostingDate
        {
            get;
            set;
        }

        [DataMember(Name="expirationDate")]
        public LinkedInDateTime ExpirationDate
        {
            get;
            set;
        }

        /// <summary>
        /// Timestamps stay strings, so any conversion to a time value is left to callers.
        /// </summary>
        [DataMember(Name="postingTimestamp")]
        public String PostingTimeStamp
        {
            get;
            set;
        }

        [DataMember(Name="expirationTimestamp")]
        public String ExpirationTimeStamp
        {
            get;
            set;
        }

        [DataMember(Name="company")]
        public CompanyBase Company
        {
            get;
            set;
        }

        [DataMember(Name="position")]
        public PositionBase Position
        {
            get;
            set;
        }

        [DataMember(Name="skillsAndExperience")]
        public String SkillsAndExperience
        {
            get;
            set;
        }

        /// <summary>
        /// The property name DescriptionSnippest binds to the JSON key "descriptionSnippet"; code
        /// must use the property name as spelled here.
        /// </summary>
        [DataMember(Name="descriptionSnippet")]
        public String DescriptionSnippest
        {
            get;
            set;
        }

        [DataMember(Name="description")]
        public String Description
        {
            get;
            set;
        }

        [DataMember(Name="salary")]
        public String Salary
        {
            get;
            set;
        }

        [DataMember(Name="jobPoster")]
        public PersonBase JobPoster
        {
            get;
            set;
        }

        /// <summary>
        /// CarreralBonus binds to the JSON key "referralBonus" and holds it as text, not a number.
        /// </summary>
        [DataMember(Name="referralBonus")]
        public String CarreralBonus
        {
            get;
            set;
        }

        [DataMember(Name="siteJobUrl")]
        public String SiteJobUrl
        {
            get;
            set;
        }

        [DataMember(Name="locationDescription")]
        public String LocationDescription
        {
            get;
            set;
        }
    }
}
