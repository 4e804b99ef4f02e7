/*
 * Maps one education entry of a profile: the school, field of study, degree, activities and notes,
 * plus start and end dates in the LinkedInDateTime type.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class Education : LinkedinItemBase
    {
        [DataMember(Name = "id", IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "schoolName", IsRequired = false)]
        public string SchoolName { get; set; }

        [DataMember(Name = "field-of-study", IsRequired = false)]
        public string FieldOfStudy { get; set; }

        /// <summary>
        /// Start and end dates are optional; either stays null when the reply leaves it out.
        /// </summary>
        [DataMember(Name = "start-date", IsRequired = false)]
        public LinkedInDateTime StartDate { get; set; }

        [DataMember(Name = "end-date", IsRequired = false)]
        public LinkedInDateTime EndDate { get; set; }

        [DataMember(Name = "degree", IsRequired = false)]
        public string Degree { get; set; }

        [DataMember(Name = "activities", IsRequired = false)]
        public string Activities { get; set; }

        [DataMember(Name = "notes", IsRequired = false)]
        public string Notes { get; set; }

    }
}
