namespace BRIRENEX.Cloud.LinkedIn
{
    using System.Runtime.Serialization;

    /*! \brief	Twitter account information. */
    [DataContract,System.Serializable]
    public class TwitterAccount : LinkedinItemBase
    {
        #region Properties

        /*! \brief	Provider account user id. */

        [DataMember(Name = "providerAccountId")]
        public string ProviderAccountId { get; set; }


        /*! \brief	Provider account user name. */

        [DataMember(Name = "providerAccountName")]
        public string ProviderAccountName { get; set; }

        #endregion Properties
    }
    [CollectionDataContract]
    public class TwitterAccountCollection : LinkedinCollectionBase<TwitterAccount> { }
}
