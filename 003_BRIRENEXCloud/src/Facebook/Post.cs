using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Common;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Twitter;
using System.Drawing;

namespace BRIRENEX.Cloud.Facebook
{
    /// <summary>
    /// A post can be of many types. This class abstracts all forms into one.
    /// </summary>
    [Serializable(), DataContract]
    public class FBPost : CommentableLikableItemBase, ISynchronizableItem
    {
        [DataMember(Name = "id", IsRequired = false)]
        public override string Id
        {
            get;
            set;
        }

        [DataMember(Name = "from", IsRequired = false)]
        public ProfileBase From
        {
            get;
            set;
        }

        [DataMember(Name = "to", IsRequired = false)]
        public ProfileBaseCollection To
        {
            get;
            set;
        }

        [DataMember(Name = "message", IsRequired = false)]
        public string Message
        {
            get;
            set;
        }

        [DataMember(Name = "message_tags", IsRequired = false)]
        public NameTagCollection MessageTags
        {
            get;
            set;
        }

        /// <summary>
        /// The URL for the picture for the link, if any.
        /// </summary>
        [DataMember(Name = "picture", IsRequired = false)]
        public string Picture
        {
            get;
            set;
        }

        /// <summary>
        /// The link attached to this post.
        /// </summary>
        [DataMember(Name = "link", IsRequired = false)]
        public string Link
        {
            get;
            set;
        }

        /// <summary>
        /// The name of the link.
        /// </summary>
        [DataMember(Name = "name", IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "caption", IsRequired = false)]
        public string Caption
        {
            get;
            set;
        }

        /// <summary>
        /// A description of the link. This field is usually displayed in small gray text under the name and should be no more than a few lines long.
        /// </summary>
        [DataMember(Name = "description", IsRequired = false)]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// URL for the source of the link. This field is used to display attached video or music. It usually requires several other properties to work properly.
        /// </summary>
        [DataMember(Name = "source", IsRequired = false)]
        public string Source
        {
            get;
            set;
        }

        /// <summary>
        /// A reference to a glyphicon representing the content (may change without notice).
        /// </summary>
        [DataMember(Name = "icon", IsRequired = false)]
        public string Icon
        {
            get;
            set;
        }

        /// <summary>
        /// A comma-separated list displaying the names of actions which can be performed on this post, with each link pointing to the URL to perform that action. This list includes Comment, and Like if the person has not yet liked the post. The actions element has no fields, as each item in the actions list contains a name and link field.
        /// </summary>
        [DataMember(Name = "actions")]
        public LinkBaseCollection Actions
        {
            get;
            set;
        }

        private FeedPrivacy privacy;

        /// <summary>
        /// This field is no longer supported. It used to provide the privacy setting for the news feed links and was a serialized JSON object.
        /// </summary>
        public FeedPrivacy Privacy
        {
            get
            {
                return privacy;
            }

            set
            {
                privacy = value;
            }
        }

        internal string NodeValue { get; set; }

        public PostType PostType
        {
            get
            {
                if (string.IsNullOrEmpty(PostTypeString))
                {
                    return PostType.Other;
                }

                PostType pType;
                Enum.TryParse(PostTypeString, true, out pType);
                return pType;
            }

            set
            {
            }
        }

        [DataMember(Name = "type", IsRequired = false)]
        public string PostTypeString
        {
            get;
            set;
        }

        private Place place;

        /// <summary>
        /// The location attached to this post, populated only if present and the author has location enabled ([place](https://developers.facebook.com/docs/graph-api/using-graph-api#places)).
        /// </summary>
        [DataMember(Name = "place")]
        public Place Place
        {
            get
            {
                place = place ?? new Place();
                return place;
            }

            set
            {
                place = value;
            }
        }

        /// <summary>
        /// Text of stories not intentionally generated by users, such as those generated when two users become friends.
        /// </summary>
        [DataMember(Name = "story", IsRequired = false)]
        public string Story
        {
            get;
            set;
        }

        /// <summary>
        /// Similar to message_tags. Provides the list of profiles mentioned in a story. You can refer to the profile in the story’s text by offset and length. Facebook recommends linking directly to the profile when an ID is provided.
        /// </summary>
        [DataMember(Name = "story_tags", IsRequired = false)]
        public NameTagCollection StoryTags
        {
            get;
            set;
        }

        [DataMember(Name = "with_tags")]
        public WithTags WithTags
        {
            get;
            set;
        }

        /// <summary>
        /// ID of the Open Graph object attached to this post, if any.
        /// </summary>
        [DataMember(Name = "object_id", IsRequired = false)]
        public string ObjectId
        {
            get;
            set;
        }

        [DataMember(Name = "application", IsRequired = false)]
        public ResultObject Application
        {
            get;
            set;
        }

        public DateTime CreatedTime
        {
            get
            {
                return Utility.Iso8601ToDateTime(CreatedTimeString);
            }

            set
            {
            }
        }

        [DataMember(Name = "created_time")]
        public string CreatedTimeString
        {
            get;
            set;
        }

        [DataMember(Name = "updated_time", IsRequired = false)]
        public string UpdatedTime
        {
            get;
            set;
        }

        /// <summary>
        /// Number of times this story has been shared.
        /// </summary>
        protected long Shares
        {
            get
            {
                if (_Shares == null)
                {
                    return 0;
                }

                return _Shares.Count;
            }
        }

        [DataMember(Name = "shares", IsRequired = false)]
        protected BRIRENEX.Cloud.Twitter.PostShare _Shares
        {
            get;
            set;
        }

        /// <summary>
        /// Whether to include the post if it is "hidden," usually because it has been deleted but (for example), users may then comment on the post.
        /// </summary>
        [DataMember(Name = "include_hidden", IsRequired = false)]
        public bool? IncludeHidden
        {
            get;
            set;
        }

        public PostStatus StatusType
        {
            get
            {
                if (string.IsNullOrEmpty(StatusTypeString))
                {
                    return PostStatus.None;
                }

                PostStatus status;
                Enum.TryParse(StatusTypeString.Replace("_", string.Empty).ToLower(), true, out status);
                return status;
            }

            set
            {
                StatusTypeString = CloudBase.ComputeStart(value.ToString());
            }
        }

        [DataMember(Name = "status_type")]
        public string StatusTypeString
        {
            get;
            set;
        }

        public InsightCollection Insighes
        {
            get;
            set;
        }

        public void Post()
        {
            switch (ItemState)
            {
                case ItemState.UpdatedInClient:
                    throw new NotSupportedException();
                case ItemState.InsertedInClient:
                    {
                        ((PostCollection)Parent).InsertItem(this);
                        break;
                    }

                case ItemState.DeletedInClient:
                    {
                        ((PostCollection)Parent).DeleteItem(this);
                        break;
                    }

                case ItemState.None:
                case ItemState.UpdatedInServer:
                case ItemState.InsertedInServer:
                case ItemState.DeletedInServer:
                    {
                        break;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        public ItemState ItemState
        {
            get;
            set;
        }

        public void Delete()
        {
            ItemState = ItemState.DeletedInClient;
        }
    }
	
	public class PostCollection : FacebookCollectionBase<FBPost> 
    {
        public FBPost InsertItem(FBPost item)
        {
            var existingIndex = IndexOf(item);
            item.Id = Facebook.UserCreatePost(item.ParentId, item.Message, item.Link, item.Picture, item.Name, item.Caption, item.Description, item.Actions, item.Place.Id, item.MessageTags, item.Privacy);
            if (existingIndex == -1)
            {
                Insert(0, item);
            }

            return item;
        }

        public FBPost DeleteItem(FBPost item)
        {
            Facebook.DeletePost(item.Id);

            var existingIndex = IndexOf(item);
            if (existingIndex != -1)
            {
                RemoveAt(existingIndex);
            }

            return item;
        }

        /// <param name="picture">Pass null to prevent updation.</param>
        /// <param name="name">Pass null to prevent updation.</param>
        /// <param name="caption">Pass null to prevent updation.</param>
        /// <param name="description">Pass null to prevent updation.</param>
        /// <param name="actions">Pass null to prevent updation.</param>
        /// <param name="place">Pass null to prevent updation.</param>
        /// <param name="tags">Pass null to prevent updation.</param>
        /// <param name="privacy">Pass null to prevent updation.</param>
        public FBPost InsertItem(string message, string link, string picture = null, string name = null, string caption = null, string description = null, LinkBaseCollection actions = null, string place = null, NameTagCollection tags = null, string privacy = null, string objectAttachment = null)
        {
            var currentPost = Insert(0);
            currentPost.Message = message;
            currentPost.Link = link;
            currentPost.Picture = picture;
            currentPost.Name = name;
            currentPost.Caption = caption;
            currentPost.Description = description;
            currentPost.Actions = actions;
            currentPost.MessageTags = tags;
            currentPost.ItemState = ItemState.InsertedInClient;
            if (place != null)
                currentPost.Place = new Place { Id = place };
            if (privacy != null)
                currentPost.Privacy = (FeedPrivacy)Enum.Parse(typeof(FeedPrivacy), privacy.Replace("_", ""), true);

            return currentPost;
        }

        /// <summary>
        /// Deletes an item from the collection. It is deleted from client end only after calling Post() on that item.
        /// </summary>
        /// <param name="index">Index of the item to be removed.</param>
        public FBPost DeletePost(int index)
        {
            this[index].Delete();
            return this[index];
        }
    }

    [Serializable(), DataContract]
    public class PrivacyParameters : FacebookItemBase
    {
        [DataMember(Name = "value")]
        public string Value
        {
            get;
            set;
        }

        [DataMember(Name = "friends")]
        public string Friends
        {
            get;
            set;
        }

        [DataMember(Name = "networks")]
        public string Networks
        {
            get;
            set;
        }

        [DataMember(Name = "allow")]
        public string Allow
        {
            get;
            set;
        }

        [DataMember(Name = "deny")]
        public string Deny
        {
            get;
            set;
        }
    }

    public class ProfileCollection : FacebookCollectionBase<UserProfile>
    {

    }

    [Serializable(), DataContract]
    public class Property : FacebookItemBase
    {
        [DataMember(Name = "name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "text")]
        public string Text
        {
            get;
            set;
        }
    }

    public class PropertyCollection : FacebookCollectionBase<Property>
    {

    }

    [Serializable(), DataContract]
    public class Question : FacebookItemBase
    {

    }

    public class QuestionCollection : FacebookCollectionBase<Question>
    {
        
    }

    [Serializable(), DataContract]
    public class ResultObject : FacebookItemBase
    {
        [DataMember(Name = "id", IsRequired = false)]
        public override string Id
        {
            get;
            set;
        }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "email", IsRequired = false)]
        public string Email
        {
            get;
            set;
        }
    }

    public class ResultObjectCollection : FacebookCollectionBase<ResultObject>
    {

    }

    [Serializable(), DataContract]
    public sealed class School : FacebookItemBase
    {
        [DataMember(Name = "name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "id")]
        public override string Id
        {
            get;
            set;
        }

        [DataMember(Name = "type")]
        public string Type
        {
            get;
            set;
        }

        [DataMember(Name = "year")]
        public string Year
        {
            get;
            set;
        }

        [DataMember(Name = "degree")]
        public string Degree
        {
            get;
            set;
        }

        [DataMember(Name = "concentration")]
        public StringList Concentration
        {
            get;
            set;
        }

        [DataMember(Name = "classes")]
        public StringList Classes
        {
            get;
            set;
        }

        /// <summary>
        /// Only in all but Grad School 
        /// </summary>
        [DataMember(Name = "with")]
        public StringList With
        {
            get;
            set;
        }
    }

    public class ScoreCollection : FacebookCollectionBase<Score>
    {

    }

    public class SettingBaseCollection : FacebookCollectionBase<SettingsBase>
    {

    }

    public class StaticResourceCollection : FacebookCollectionBase<StaticResources>
    {

    }

    [Serializable(), DataContract]
    public class StatusMessage : FacebookItemBase
    {

    }

    public class StatusMessageCollection : FacebookCollectionBase<StatusMessage>
    {

    }

    [Serializable(), DataContract]
    public class SucccessObject : FacebookItemBase
    {
        [DataMember(Name = "success")]
        public string Success
        {
            get;
            set;
        }
    }

    [Serializable(), DataContract]
    public class Tanslation
    {

    }

    [Serializable(), DataContract]
    public class Thread : FacebookItemBase
    {
        [DataMember(Name = "id")]
        public override string Id
        {
            get;
            set;
        }

        [DataMember(Name = "snippet")]
        public string Snippest
        {
            get;
            set;
        }

        public DateTime UpdatedTime
        {
            get
            {
                return Utility.Iso8601ToDateTime(UpdatedTimeString);
            }
            set { }
        }

        [DataMember(Name = "updated_time")]
        public string UpdatedTimeString
        {
            get;
            set;
        }

        [DataMember(Name = "message_count")]
        public long MessageCount
        {
            get;
            set;
        }

        [DataMember(Name = "unread_count")]
        public long UnreadCount
        {
            get;
            set;
        }

        [DataMember(Name = "tags")]
        public ResultObjectCollection Tags
        {
            get;
            set;
        }

        [DataMember(Name = "participants")]
        public ResultObjectCollection Participants
        {
            get;
            set;
        }

        [DataMember(Name = "former_participants")]
        public ResultObjectCollection FormerParticipants
        {
            get;
            set;
        }

        [DataMember(Name = "senders")]
        public ResultObjectCollection Senders
        {
            get;
            set;
        }

        private MessageCollection messages;

        public MessageCollection Messages
        {
            get
            {
                messages = messages ?? new MessageCollection();
                return messages;
            }

            set
            {
                messages = value;
            }
        }		
		
        [DataMember(Name = "messages")]
        protected FacebookDataObject<MessageCollection> _Messages
        {
            get;
            set;
        }		
		
		/// <summary>
        /// When a cloud object is being added, the client needs to provide a parent which accepts that object. Once added to that cloud object,
        /// this method gets called by which the cloud object can set any associated objects' parents to itself. For example, when a UserProfile
        /// object is added to Friends collection of Facebook object, Friends collection's SetChildParent() is called. Now it is required to set
        /// the parent of all existig and new child items to itself.
        /// </summary>
        protected override void SetParent()
        {
            base.SetParent();
            messages = messages ?? new MessageCollection();
            messages.Clear();
            Facebook.LoadCollectionData<MessageCollection>(_Messages, messages, this);
        }
    }
	
	public class ThreadCollection : FacebookCollectionBase<Thread>
    {

    }

    public class TranslationCollection : FacebookCollectionBase<Tanslation>
    {

    }

    [Serializable(), DataContract]
    public class UserActivity : FacebookItemBase
    {
        [DataMember(Name = "id")]
        public override string Id
        {
            get;
            set;
        }

        [DataMember(Name = "name")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Category of this activity.
        /// </summary>
        [DataMember(Name = "category")]
        public string Category
        {
            get;
            set;
        }

        [DataMember(Name = "create_time")]
        public string CreateTime
        {
            get;
            set;
        }
    }

    public class UserActivityCollection : FacebookCollectionBase<UserActivity>
    {

    }

    [Serializable(), DataContract]
    public class UserApplicationInstallation : FacebookItemBase
    {
        /// <summary>
        /// Gets the dataobject type whether it is "android" or "ios" etc.
        /// </summary>
        [DataMember(Name = "type")]
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the status showing whether the application is installed on the user's device.
        /// </summary>
        [DataMember(Name = "installed")]
        public bool Installed
        {
            get;
            set;
        }
    }

    [Serializable(), DataContract]
    public class UserCover : FacebookItemBase
    {
        /// <summary>
        /// The URL of the cover photo.
        /// </summary>
        /// <value>The URL</value>
        [DataMember(Name = "source")]
        public string Url
        {
            get;
            set;
        }

        /// <summary>
        /// The ID of the cover photo.
        /// </summary>
        /// <value>The ID</value>
        [DataMember(Name = "id")]
        public string CoverId
        {
            get;
            set;
        }

        /// <summary>
        /// The percentage offset of the photo in the cover image, useful for responsive designs.
        /// </summary>
        [DataMember(Name = "offset_y")]
        public string ImageOffset
        {
            get;
            set;
        }
    }

    public class UserCoverCollection : FacebookCollectionBase<UserCover>
    {
        
    }

    /// <remarks>This class serves as an intermediary between the class UserProfile and Http302Picture class.</remarks>
    [Serializable(), DataContract]
    public class UserPicture : FacebookItemBase
    {
        [DataMember(Name = "url")]
        public string Url
        {
            get;
            set;
        }

        [DataMember(Name = "is_silhouette")]
        public bool IsSilhouette
        {
            get;
            set;
        }
    }

    [Serializable(), DataContract]
    public class UserSecuritySettings : FacebookItemBase
    {
        /// <summary>
        /// Users can enable additional web browsing security to use HTTPS for supporting websites. This field will expose whether the client has enabled this setting (see user_secure_browsing).
        /// </summary>
        [DataMember(Name = "secure_browsing")]
        public UserSecuritySettingsInternal SecureBrowsing
        {
            get;
            set;
        }
    }

    [Serializable(), DataContract]
    public sealed class UserSecuritySettingsInternal : FacebookItemBase
    {
        /// <summary>
        /// Whether the secure browsing setting is enabled.
        /// </summary>
        [DataMember(Name = "enabled")]
        public bool Enabled
        {
            get;
            set;
        }
    }

    public class UserTaggedIn : FacebookItemBase
    {
        [DataMember(Name = "id")]
        public override string Id
        {
            get;
            set;
        }

        [DataMember(Name = "from")]
        public ProfileBase From
        {
            get;
            set;
        }

        [DataMember(Name = "To")]
        public ProfileBase To
        {
            get;
            set;
        }

        /// <summary>
        /// The picture of the post.
        /// </summary>
        [DataMember(Name = "picture")]
        public Http302Picture Picture
        {
            get;
            set;
        }

        [DataMember(Name = "link")]
        public string Link
        {
            get;
            set;
        }

        [DataMember(Name = "name")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Caption for an attachment, if present.
        /// </summary>
        [DataMember(Name = "caption")]
        public string Caption
        {
            get;
            set;
        }

        /// <summary>
        /// Description of the attachment, if present.
        /// </summary>
        [DataMember(Name = "description")]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// A collection of names and text, representing additional properties to display, if any.
        /// </summary>
        [DataMember(Name = "propeties")]
        public string Properties
        {
            get;
            set;
        }

        /// <summary>
        /// A reference to an icon representing the post type. These may change without notice -- one possible icon set is here: [See example](http://b.static.ak.fbcdn.net/rsrc.php/v1/y1/r/__AiE9IrOyj.gif)
        /// </summary>
        [DataMember(Name = "icon")]
        public string Icon
        {
            get;
            set;
        }

        /// <summary>
        /// A comma-separated list displaying the names of actions which can be performed on this post, each with a link to perform the action. This list always includes "Comment" and "Like".
        /// </summary>
        [DataMember(Name = "actions")]
        public UserActivityCollection Actions
        {
            get;
            set;
        }

        [DataMember(Name = "type")]
        public string Type
        {
            get;
            set;
        }

        [DataMember(Name = "application")]
        public ApplicationBase Application
        {
            get;
            set;
        }

        [DataMember(Name = "created_time")]
        public string CreatedTime
        {
            get;
            set;
        }

        [DataMember(Name = "updated_time")]
        public string UpdatedTime
        {
            get;
            set;
        }
    }

    public class UserTaggedInCollection : FacebookCollectionBase<UserTaggedIn>
    {

    }

    /// <summary>
    /// Represents a video on Facebook.
    /// </summary>
    [Serializable(), DataContract]
    public class Video : CommentableLikableItemBase, ISynchronizableItem
    {
        /// <summary>
        /// Gets the video ID.
        /// </summary>
        [DataMember(Name = "id")]
        public override string Id
        {
            get;
            set;
        }

        [DataMember(Name = "from")]
        public ResultObject From
        {
            get;
            set;
        }

        [DataMember(Name = "tags")]
        public ResultObjectCollection Tags
        {
            get;
            set;
        }

        [DataMember(Name = "name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "description")]
        public string Description
        {
            get;
            set;
        }

        [DataMember(Name = "embed_html")]
        public string EmbedHtml
        {
            get;
            set;
        }

        [DataMember(Name = "icon")]
        public string Icon
        {
            get;
            set;
        }

        [DataMember(Name = "source")]
        public string Source
        {
            get;
            set;
        }

        public DateTime CreatedTime
        {
            get
            {
                return Utility.Iso8601ToDateTime(CreatedTimeString);
            }
            set { }
        }

        [DataMember(Name = "created_time")]
        public string CreatedTimeString
        {
            get;
            set;
        }

        public DateTime UpdatedTime
        {
            get
            {
                return Utility.Iso8601ToDateTime(UpdatedTimeString);
            }
            set { }
        }

        [DataMember(Name = "updated_time")]
        public string UpdatedTimeString
        {
            get;
            set;
        }

        [DataMember(Name = "picture")]
        public Http302PictureCollection Picture
        {
            get;
            set;
        }

        public void Post()
        {
            switch (ItemState)
            {
                case ItemState.InsertedInClient:
                    {
                        ((VideoCollection)Parent).InsertItem(this);
                        break;
                    }

                case ItemState.DeletedInClient:
                    {
                        ((VideoCollection)Parent).DeleteItem(this);
                        break;
                    }

                case ItemState.None:
                case ItemState.UpdatedInClient:
                case ItemState.UpdatedInServer:
                case ItemState.InsertedInServer:
                case ItemState.DeletedInServer:
                    {
                        break;
                    }

                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        public ItemState ItemState
        {
            get;
            set;
        }

        public void Delete()
        {
            ItemState = ItemState.DeletedInClient;
        }

        private FacebookMedia media;

        /// <summary>
        /// Gets or Sets the media used for inserting and deleting the video.
        /// </summary>
        /// <value>Media</value>
        public FacebookMedia Media
        {
            get
            {
                media = media ?? new FacebookMedia();
                return media;
            }

            set
            {
                media = value;
            }
        }

        /// <summary>
        /// The title of the video.
        /// </summary>
        [DataMember(Name = "title")]
        public string Title
        {
            get;
            set;
        }

        public void SetMedia(string fileName, Stream stream)
        {
            Media.FileName = fileName;
            Media.Stream = stream;
        }

        /// <summary>
        /// Sets the image for uploading. The file is opened in RO (shared) mode and its contents are copied to a memory stream.
        /// </summary>
        /// <param name="fileName"></param>
        public void SetMedia(string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                MemoryStream ms = new MemoryStream();
                fs.CopyTo(ms);
                SetMedia(fileName, ms);
            }
        }
    }

	public class VideoCollection : FacebookSynchronizableCollectionBase<Video>
    {
        public Video DeleteItem(Video item)
        {
            Facebook.DeleteVideo(item.Id);

            var existingIndex = IndexOf(item);
            if (existingIndex != -1)
            {
                RemoveAt(existingIndex);
            }

            return item;
        }

        public Video InsertItem(Video item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            item.Id = Facebook.UserCreateVideo(item.ParentId, item.Media.FileName, item.Media.Stream, item.Title, item.Description);
            if (IndexOf(item) == -1)
            {
                Insert(0, item);
            }

            return item;
        }

        /// <summary>
        /// Inserts a new item in the video collection using the stream. Note that nothing is synced with the cloud and item.Post() has to be called to post changes to the cloud.
        /// </summary>
        /// <param name="sourceFilename">File name of the stream</param>
        /// <returns>The newly inserted item</returns>
        public Video InsertItem(string sourceFilename, string title = null, string description = null)
        {
            using (var fs = new FileStream(sourceFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                MemoryStream ms = new MemoryStream();
                fs.CopyTo(ms);
                ms.Position = 0;
                return InsertItem(sourceFilename, ms, title, description);
            }
        }

        /// <summary>
        /// Inserts a new item in the video collection using the stream. Note that nothing is synced with the cloud and item.Post() has to be called to post changes to the cloud.
        /// </summary>
        /// <param name="sourceFilename">File name of the stream</param>
        /// <param name="sourceStream">Source stream</param>
        /// <returns>The newly inserted item</returns>
        public Video InsertItem(string sourceFilename, Stream sourceStream, string title = null, string description = null)
        {
            if (sourceStream == null)
            {
                throw new ArgumentNullException(nameof(sourceStream));
            }

            if (string.IsNullOrEmpty(sourceFilename))
            {
                throw new ArgumentNullException(nameof(sourceFilename));
            }

            var item = Insert(0);
            item.Media.FileName = sourceFilename;
            item.Media.Stream = sourceStream;
            item.Title = title;
            item.Description = description;
            item.ItemState = ItemState.InsertedInClient;
            return item;
        }

        /// <summary>
        /// Deletes an item from the collection. It is deleted from client end only after calling Post() on that item.
        /// </summary>
        /// <param name="index">Index of the item to be removed.</param>
        /// <returns>Deleted video</returns>
        public Video DeleteItem(int index)
        {
            this[index].Delete();
            return this[index];
        }
    }

    [Serializable(), DataContract]
    public class VideoUploadLimits : FacebookItemBase
    {
        /// <summary>
        /// Maximum allowed length in seconds.
        /// </summary>
        [DataMember(Name = "length")]
        public double Length
        {
            get;
            set;
        }

        /// <summary>
        /// Maximum allowed filesize in bytes.
        /// </summary>
        [DataMember(Name = "size")]
        public double Size
        {
            get;
            set;
        }

    }

    [Serializable(), DataContract]
    public class WithTags : FacebookItemBase
    {
        [DataMember(Name = "data")]
        public ResultObjectCollection Data
        {
            get;
            set;
        }
    }

    [Serializable(), DataContract]
    public class Work : FacebookItemBase
    {
        [DataMember(Name = "employer", IsRequired = false)]
        public ResultObject Employer
        {
            get;
            set;
        }

        [DataMember(Name = "location", IsRequired = false)]
        public string Location
        {
            get;
            set;
        }

        [DataMember(Name = "position", IsRequired = false)]
        public string Position
        {
            get;
            set;
        }

        [DataMember(Name = "start_time", IsRequired = false)]
        public string StartTime
        {
            get;
            set;
        }

        [DataMember(Name = "end_time", IsRequired = false)]
        public string EndTime
        {
            get;
            set;
        }
    }

    public class WorkCollection : FacebookCollectionBase<Work>
    {
        
    }

    [Serializable(),DataContract]
    public class AppRequestResult : FacebookItemBase
    {
        [DataMember(Name = "request", IsRequired = false)]
        public string Request
        {
            get;
            set;
        }

        [DataMember(Name = "to", IsRequired = false)]
        public List<string> To
        {
            get;
            set;
        }
    }
}
