/*
 * Represents a Facebook photo read from JSON and tracks a pending client-side change in ItemState.
 * A new photo carries its upload data in SourcePicture (file name and stream) along with Message,
 * Place and NoStory. Delete only marks the state; Post then dispatches to the owning
 * PhotoCollection, which calls the server and inserts or removes the photo in the list. Timestamps
 * are kept as raw strings and turned into DateTime on each read.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;
using Utility = BRIRENEX.Common.Utility;

namespace BRIRENEX.Cloud.Facebook
{
    [Serializable]
    [DataContract]
    public class Photo : CommentableLikableItemBase, ISynchronizableItem
    {
        #region Public Properties

        [DataMember(Name = "id")]
        public override string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { set; get; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "from")]
        public ProfileBase From { get; set; }

        [DataMember(Name = "name_tags")]
        public NameTagCollection NameTags { get; set; } = new NameTagCollection();

        [DataMember(Name = "icon")]
        public string Icon { get; set; }

        [DataMember(Name = "picture")]
        public string Picture { get; set; }

        [DataMember(Name = "source")]
        public string Source { get; set; }

        [DataMember(Name = "height")]
        public long Height { get; set; }

        [DataMember(Name = "width")]
        public long Width { get; set; }

        [DataMember(Name = "images")]
        public PhotoImageCollection Images { set; get; }

        [DataMember(Name = "place")]
        public string Place { set; get; }

        /// <summary>
        /// Recomputed from CreatedTimeString with Iso8601ToDateTime on every read. The setter
        /// discards its value, so only the string member is serialized and stored.
        /// </summary>
        public DateTime CreatedTime
        {
            get { return Utility.Iso8601ToDateTime(CreatedTimeString); }
            set { }
        }

        [DataMember(Name = "created_time")]
        public string CreatedTimeString { get; set; }

        public DateTime UpdatedTime
        {
            get { return Utility.Iso8601ToDateTime(UpdatedTimeString); }
            set { }
        }

        [DataMember(Name = "updated_time")]
        public string UpdatedTimeString { get; set; }

        [DataMember(Name = "pictureurl")]
        public Http302PictureCollection Http302Picture { get; set; }

        [DataMember(Name = "tags")]
        public PhotoTagCollection Tags
        {
            get { return tags ?? (tags = new PhotoTagCollection()); }
            set { tags = value; }
        }
        private PhotoTagCollection tags;

        public FacebookMedia SourcePicture
        {
            get { return sourcePicture ?? (sourcePicture = new FacebookMedia()); }
            set { sourcePicture = value; }
        }
        private FacebookMedia sourcePicture;

        public FacebookMedia ThumbnailPicture
        {
            get { return thumbnailPicture ?? (thumbnailPicture = new FacebookMedia()); }
            set { thumbnailPicture = value; }
        }
        private FacebookMedia thumbnailPicture;

        public bool NoStory { get; set; }

        /// <summary>
        /// Pushes a pending client change through the parent PhotoCollection: an insert or delete
        /// calls the server and updates the list. A client-side update throws
        /// NotSupportedException, and states that already match the server do nothing. Parent must
        /// be a PhotoCollection, or the cast throws.
        /// </summary>
        public void Post()
        {
            switch (ItemState)
            {
                case ItemState.UpdatedInClient:
                    throw new NotSupportedException();
                case ItemState.InsertedInClient:
                    ((PhotoCollection)Parent).InsertItem(this);
                    break;
                case ItemState.DeletedInClient:
                    ((PhotoCollection)Parent).DeleteItem(this);
                    break;
                case ItemState.None:
                case ItemState.UpdatedInServer:
                case ItemState.InsertedInServer:
                case ItemState.DeletedInServer:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region ISynchronizableItem Implementations

        public ItemState ItemState {
            get
            {
                return itemState;
            }

            set
            {
                itemState = value;
            }
        }
        private ItemState itemState;

        #endregion

        #region Functions

        /// <summary>
        /// Copies the Source and Picture URLs into the media wrappers. It also replaces a null
        /// NameTags, for example one set to null from the data, before pointing the collection at
        /// this photo.
        /// </summary>
        protected override void SetParent()
        {
            base.SetParent();
            SourcePicture.Url = Source;
            ThumbnailPicture.Url = Picture;

            NameTags = NameTags ?? new NameTagCollection();
            NameTags.Parent = this;
        }

        /// <summary>
        /// Удаляет фото
        /// </summary>
        public void Delete()
        {
            // Only marks the photo for deletion; the server delete happens when Post runs.
            ItemState = ItemState.DeletedInClient;
        }
        #endregion
    }
}
