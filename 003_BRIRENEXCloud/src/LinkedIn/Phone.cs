namespace BRIRENEX.Cloud.LinkedIn
{
    using System.Runtime.Serialization;

    /*!
     * \brief	Represents the phone number of a member.
     */

    [DataContract, System.Serializable]
    public class Phone : LinkedinItemBase
    {
        #region Properties

        /*! 
         * \brief	The type of the phone.
         */     
        
        [DataMember(Name = "phoneType")]
        public string PhoneType { get; set; }

        /*! 
         * \brief	The actual phone number.
         */

        [DataMember(Name = "phoneNumber")]
        public string PhoneNumber { get; set; }

        #endregion Properties
    }
     [CollectionDataContract]
    public class PhoneCollection : LinkedinCollectionBase<Phone> { }
}
