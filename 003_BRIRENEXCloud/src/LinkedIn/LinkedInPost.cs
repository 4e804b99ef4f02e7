namespace BRIRENEX.Cloud.LinkedIn
{
    using System;
    using System.Runtime.Serialization;
    using BRIRENEX.Cloud.Base;

    /*! \brief	Wrapper for the Posts resource which represent report activity associated with a
                user's LinkedIn account. Currently, the only supported activity that is
                reported via the Posts API is authentication. For example, when the
                specified user logs into some 3rd party partner via OAuth, the
                authentication event will be sent back to the 3rd party partner as a report
                post. */
    [DataContract,System.Serializable]
    public class LinkedInPost:LinkedinItemBase, ISynchronizableItem
    {
        #region Properties

        /*! \brief	Canonical identifier that represents the report, not exposed to public */

        [DataMember(Name = "id")]
        public string Id { get; set; }


        [DataMember(Name = "type")]
        public StateHolderCollection TypeOfPost { get; set; }

        /*! \brief	A classification bucket for the reports, [authentication]. */

        [DataMember(Name = "category")]
        public StateHolderCollection Category { get; set; }

        /*! \brief	The person who generates the report. */

        [DataMember(Name = "creator")]
        public PersonBase Creator { get; set; }

        /*! \brief	The title of the link */

        [DataMember(Name = "title")]
        public string Title { get; set; }

        /*! \brief	The summary description of the text included in the attachment. */

        [DataMember(Name = "summary")]
        public string Summary { get; set; }

        /*! \brief	The timestamp of the content's creation, in milliseconds from Jan 1, 1970 (UTC). */

        [DataMember(Name = "creationTimestamp")]
        public string CreationTimeStamp { get; set; }


        /*! \brief	UpdatesRelationship between the current user and this update */

        [DataMember(Name = "relationToViewer")]
        public AvailableActions RelationToViewer { get; set; }

        /*! \brief	Updates Returns the likes for the specified. */


        [DataMember(Name = "likes")]
        LinkedinValues<PersonBaseCollection> __likes { get; set; }
        PersonBaseCollection likesHolder;
        public PersonBaseCollection Likes
        {
            get
            {
                likesHolder = likesHolder ?? new PersonBaseCollection();
                likesHolder = likesHolder.LoadedFromServer ? likesHolder : ReadLikes();
                likesHolder.Parent = likesHolder.Parent ?? this;
                return likesHolder;
            }
        }



        /*! \brief	Updates Returns the comments for the specified. */

        [DataMember(Name = "comments")]
        public LinkedinValues<CommentCollection> __comments { get; set; }


        CommentCollection comments;
        public CommentCollection Comments
        {
            get
            {
                comments = comments ?? new CommentCollection();
                comments = comments.LoadedFromServer ?  comments : ReadComments();
                comments.Parent = comments.Parent ?? this;
                return comments;
            }
        }




        /*! \brief	Return attachment information if the the type of content is a link, in which case it specifies the title and summary of the linked attachment. */

        Attachment deserialized;

        [DataMember(Name = "attachment")]
        public Attachment Attachment { get { return deserialized = deserialized ?? new Attachment(); } set { deserialized = value; } }


        /*! \brief	The url of the current post. */

        [DataMember(Name = "site-group-post-url")]
        public string SiteGroupPostUrl { get; set; }

        #endregion Properties

        #region Functions

        public CommentCollection ReadComments()
        {
            comments = comments ?? new CommentCollection();
           var all = LinkedIn.ReadComments(this.Id);
            comments.Clear();
            comments.AddRange(all);

            comments.Parent = this;
            comments.LoadedFromServer = true;
            return comments;
        }

        public PersonBaseCollection ReadLikes()
        {
            likesHolder = likesHolder ?? new PersonBaseCollection();
            likesHolder.LoadedFromServer = true;
            return likesHolder;
        }

        protected override void Init()
        {

            base.Init();

            likesHolder = likesHolder ?? new PersonBaseCollection();
            comments = comments ?? new CommentCollection();

            if (__comments != null && __comments.Values != null)
                comments.AddRange(__comments.Values);

            if (RelationToViewer != null)
            {
                RelationToViewer.Parent = this;
            }

            if (__likes != null && __likes.Values != null)
            {
                likesHolder.AddRange(__likes.Values);
            }



            likesHolder.Parent = this;
            comments.Parent = this;
        }

        public void Post()
        {
            switch (ItemState)
            {
                case ItemState.InsertedInClient:
                    ((PostCollection)Parent).InsertItem(this);
                    break;
                case ItemState.DeletedInClient:
                    ((PostCollection)Parent).DeleteItem(this);
                    break;
                default:
                    if (ItemState != ItemState.None && ItemState != ItemState.UpdatedInClient &&
                        ItemState != ItemState.UpdatedInServer && ItemState != ItemState.InsertedInServer &&
                        ItemState != ItemState.DeletedInServer)
                        throw new ArgumentOutOfRangeException();
                    break;
            }
        }

        public ItemState ItemState { get; set; }

        public string GroupId
        {
            get
            {
               return  ((GroupBase)((ICloudComponent)Parent).Parent).Id;
              
            }
        }


        public void Delete()
        {
            ItemState = Base.ItemState.DeletedInClient;
        }

        #endregion Functions
    }

    [CollectionDataContract]
    public class PersonBaseNormalCollection:LinkedinCollectionBase<PersonBase> { }

    [CollectionDataContract]
    public class PersonCollection : LinkedInCursroredCollection<Person> { }
}
