namespace BRIRENEX.Cloud.LinkedIn
{
    using System.Linq;
    using System.Runtime.Serialization;

    /*! \brief	Wrapper for the updates element, which can contain data related to one or more
                update types. This wrapper encompasses mostly feed items for a viewer's network. */
    [DataContract,System.Serializable]
    public class UpdateContent : LinkedinItemBase
    {
        #region Properties

        /*! \brief	True if the update can be commented on. */

        [DataMember(Name = "isCommentable")]
        public bool? IsCommentable { get; set; }


        /*! \brief	True if the update can be liked.  */

        [DataMember(Name = "isLikable")]
        public bool? IsLikable { get; set; }


        /*! \brief	The timestamp of the content's creation, in milliseconds from Jan 1, 1970 (UTC). This field is only applicable for company status updates. */

        [DataMember(Name = "timestamp")]
        public long? TimeStamp { get; set; }


        /*! \brief	A key that uniquely identifies this item. This field is only applicable for connection updates. */

        [DataMember(Name = "updateKey")]
        public string UpdateKey { get; set; }



        /*! \brief	This tells you what type of update is contained within this entry.  */

        [DataMember(Name = "updateType")]
        public string UpdateType { get; set; }

        /*! \brief	Contains the corresponding content, depending on the update type. */

        [DataMember(Name = "updateContent")]
        public UpdateContents UpdateContents { get; set; }


        #endregion Properties
    }
}
