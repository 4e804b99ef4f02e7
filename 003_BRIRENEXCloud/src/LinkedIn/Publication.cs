namespace BRIRENEX.Cloud.LinkedIn
{
    using System.Runtime.Serialization;

    /*! \brief	Represent the publications for a certain person. */
    [DataContract,System.Serializable]
    public class Publication : LinkedinItemBase
    {
        #region Properties


        /*! 
         * \brief	Gets or sets identifier.
         */

        [DataMember(Name = "id")]
        public string Id { get; set; }


        /*!
         * \brief	Gets or sets the title.
         *
         * \return	The title.
         */
        
        [DataMember(Name = "title")]
        public string Title { get; set; }


        /*!
         * \brief	Get the name of the publication
         */

        [DataMember(Name = "publisher")]
        public IdBase Publisher { get; set; }

        /*!
         * \brief	Identifiers of the authors; “authors” is not actually returning a set of values.
         */

        [DataMember(Name = "authors:(id)")]
        public string AuthorsId { get; set; }

        [DataMember(Name = "authors")]
        public InventorCollection Authors { get; set; }

        /*!
         * \brief	Gets or sets the date.
         */

        [DataMember(Name = "date")]
        public string Date { get; set; }

        /*!
         * \brief	Gets or sets the URL.
         */

        [DataMember(Name = "url")]
        public string Url { get; set; }

        /*!
         * \brief	Gets or sets the summary.
         */

        [DataMember(Name = "summary")]
        public string Summary { get; set; }

        #endregion Properties

    }
    [CollectionDataContract]
    public class PublicationCollection : LinkedinCollectionBase<Publication> { }
}
