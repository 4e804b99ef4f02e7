namespace BRIRENEX.Cloud.LinkedIn
{
    using System.Runtime.Serialization;

    [DataContract, System.Serializable]
    public class PositionBase : LinkedinItemBase
    {
        /*!
         * \brief	Canonical identifier that represents the position, not exposed to public
         * \return	The identifier.
         */

        [DataMember(Name = "id")]
        public string Id { get; set; }


        /*! 
         * \brief	Title Title of the position 
         */
        
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /*!
         * \brief	The summary description of the position 
         */

        [DataMember(Name = "summary")]
        public string Summary { get; set; }

        /*! \brief	The start date of the position */

        LinkedInDateTime startDateHolder;
        [DataMember(Name = "startDate")]
        public LinkedInDateTime StartDate { get { return startDateHolder = startDateHolder ?? new LinkedInDateTime(); } set { startDateHolder = value; } }

        /*! \brief	The end date of the position. If the position is current (that is is-current is true), the end date will not be returned */

        LinkedInDateTime endDateHolder;
        [DataMember(Name = "endDate")]
        public LinkedInDateTime EndDate { get { return endDateHolder = endDateHolder ?? new LinkedInDateTime(); } set { endDateHolder = value; } }

        /*! \brief	true if this is a current position, false otherwise */

        [DataMember(Name = "is-current")]
        public bool IsCurrent { get; set; }

        /*! \brief	The location of the position */

        [DataMember(Name = "location")]
        public Location Location { get; set; }

        /*! \brief	The industry in which the position is */

        [DataMember(Name = "industries")]
        public CodeNNameCollection CodeNNames { get; set; }

        /*! \brief	Return the job function in which this position is. */

        [DataMember(Name = "job-functions")]
        public CodeNNameCollection JobFunctions { get; set; }

        /*! \brief	Level of experience the position requires. This parameter can be one of the following: entry-level, experienced, director, executive, other. */

        [DataMember(Name = "experience-level")]
        public string ExpereinceLevel { get; set; }

        [DataMember(Name = "job-type")]
        public string JobType { get; set; }
    }

    [CollectionDataContract]
    public class PositionCollection : LinkedinCollectionBase<Position> { }
}
