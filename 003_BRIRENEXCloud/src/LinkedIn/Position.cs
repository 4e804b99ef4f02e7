namespace BRIRENEX.Cloud.LinkedIn
{
    using System.Runtime.Serialization;

    /*! \brief	Represent a position held at a company. */
    [DataContract, System.Serializable]
    public class Position : PositionBase
    {
        /*! \brief	Gets and sets the Company. */
        [DataMember(Name = "company")]
        public CompanyBase Company { get; set; }
    }
}
