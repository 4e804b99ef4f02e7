/*
 * Models a Facebook page: its scalar fields map to JSON keys, and each related list (feed, photos,
 * albums, admins and so on) sits in a private collection that is read from the server only when
 * needed. Each collection property returns its cached collection when LoadedFromServer is set.
 * Otherwise it calls the matching Read method, which passes Id and the dictionary from
 * GetAuthroziationData to a Facebook call, hands the result to SetResults on the cached
 * collection, and stores the returned collection back in the field. Init swaps in fresh, empty
 * collections whose Parent is this page, so anything read earlier is dropped. Id must be set
 * before any collection property is read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.Facebook
{
    [Serializable]
    [DataContract]
    public class Page : FacebookItemBase, ICloudInitSupport
    {
        /// <summary>
        /// Caches behind the lazily read collection properties. Each is non-null after the
        /// constructor or Init, and the property getter replaces it with whatever SetResults
        /// returns.
        /// </summary>
        private ProfileBaseCollection admins;
        private AlbumCollection albums;
        private ResultObjectCollection blocked;
        private CheckinCollection checkins;
        private ConversationCollection conversations;
        private EventCollection events;
        private PostCollection feeds;
        private LinkCollection links;
        private LocationCollection locations;
        private MileStoneCollection mileStones;
        private NoteCollection notes;
        private PhotoCollection photos;
        private PostCollection posts;
        private PostCollection promotablePosts;
        private QuestionCollection questions;
        private SettingBaseCollection settings;
        private StatusMessageCollection statuses;
        private PageTabCollection tabs;
        private PostCollection tagged;
        private VideoCollection videos;

        /// <summary>
        /// Creates every cache empty so the getters can test LoadedFromServer straight away. Unlike
        /// Init, it assigns no Parent to the collections.
        /// </summary>
        public Page()
        {
            feeds = new PostCollection();
            settings = new SettingBaseCollection();
            tagged = new PostCollection();
            links = new LinkCollection();
            photos = new PhotoCollection();
            albums = new AlbumCollection();
            statuses = new StatusMessageCollection();
            videos = new VideoCollection();
            notes = new NoteCollection();
            posts = new PostCollection();
            promotablePosts = new PostCollection();
            questions = new QuestionCollection();
            events = new EventCollection();
            checkins = new CheckinCollection();
            admins = new ProfileBaseCollection();
            conversations = new ConversationCollection();
            mileStones = new MileStoneCollection();
            blocked = new ResultObjectCollection();
            tabs = new PageTabCollection();
            locations = new LocationCollection();
        }

        #region Properties

        /// <summary>
        /// Overrides the base Id. Every Read method sends it as the key of the page to fetch.
        /// </summary>
        [DataMember(Name = "id")]
        public override string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "link")]
        public string Link { get; set; }

        [DataMember(Name = "category_list")]
        public string CategoryList { get; set; }

        [DataMember(Name = "is_published")]
        public bool IsPublished { get; set; }

        [DataMember(Name = "can_post")]
        public bool CanPost { get; set; }

        [DataMember(Name = "likes")]
        public long LikesCount { get; set; }

        /// <summary>
        /// Location, GlobalBrandParentPage and Hours are typed Object, so they keep whatever shape
        /// the deserializer produces, and callers must cast them.
        /// </summary>
        [DataMember(Name = "location")]
        public Object Location { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "checkins")]
        public long CheckinsCount { get; set; }

        [DataMember(Name = "picture")]
        public UserPicture Picture { get; set; }

        [DataMember(Name = "cover")]
        public UserCover Cover { get; set; }

        [DataMember(Name = "website")]
        public string Website { get; set; }

        [DataMember(Name = "talking_about_count")]
        public long TalkingAboutCOunt { get; set; }

        [DataMember(Name = "global_brand_parent_page")]
        public Object GlobalBrandParentPage { get; set; }

        [DataMember(Name = "access_token")]
        public string AccessToken { get; set; }

        [DataMember(Name = "hours")]
        public Object Hours { get; set; }

        /// <summary>
        /// All the collection properties below follow one pattern. If the cache reports
        /// LoadedFromServer it is returned as is; otherwise the Read method runs and its result
        /// replaces the field. Example: the first access to Feeds with LoadedFromServer false calls
        /// ReadFeeds. A later access skips the server only if LoadedFromServer is true by then.
        /// </summary>
        [DataMember(Name = "feeds")]
        public PostCollection Feeds => (feeds = feeds.LoadedFromServer ? feeds : ReadFeeds());

        [DataMember(Name = "settings")]
        public SettingBaseCollection Settings => (settings = settings.LoadedFromServer ? settings : ReadSettings());

        [DataMember(Name = "tagged")]
        public PostCollection Tagged => (tagged = tagged.LoadedFromServer ? tagged : ReadTagged());

        [DataMember(Name = "links")]
        public LinkCollection Links => (links = links.LoadedFromServer ? links : ReadLinks());

        [DataMember(Name = "photos")]
        public PhotoCollection Photos => (photos = photos.LoadedFromServer ? photos : ReadPhotos());

        [DataMember(Name = "albums")]
        public AlbumCollection Albums => (albums = albums.LoadedFromServer ? albums : ReadAlbums());

        [DataMember(Name = "statuses")]
        public StatusMessageCollection Statuses => (statuses = statuses.LoadedFromServer ? statuses : ReadStatuses());

        [DataMember(Name = "videos")]
        public VideoCollection Videos => (videos = videos.LoadedFromServer ? videos : ReadVideos());

        [DataMember(Name = "notes")]
        public NoteCollection Notes => (notes = notes.LoadedFromServer ? notes : ReadNotes());

        [DataMember(Name = "posts")]
        public PostCollection Posts => (posts = posts.LoadedFromServer ? posts : ReadPosts());

        [DataMember(Name = "promotable_posts")]
        public PostCollection PromotablePosts => (promotablePosts = promotablePosts.LoadedFromServer ? promotablePosts : ReadPromotablePosts());

        [DataMember(Name = "questions")]
        public QuestionCollection Questions => (questions = questions.LoadedFromServer ? questions : ReadQuestions());

        [DataMember(Name = "events")]
        public EventCollection Events => (events = events.LoadedFromServer ? events : ReadEvents());

        /// <summary>
        /// Kept out of serialization, unlike the other collections. The key "checkins" is already
        /// used by CheckinsCount, which holds a count rather than the list.
        /// </summary>
        [IgnoreDataMember]
        public CheckinCollection Checkins => (checkins = checkins.LoadedFromServer ? checkins : ReadCheckins());

        [DataMember(Name = "admins")]
        public ProfileBaseCollection Admins => (admins = admins.LoadedFromServer ? admins : ReadAdmins());

        [DataMember(Name = "conversations")]
        public ConversationCollection Conversations => (conversations = conversations.LoadedFromServer ? conversations : ReadConversations());

        [DataMember(Name = "milestones")]
        public MileStoneCollection MileStones => (mileStones = mileStones.LoadedFromServer ? mileStones : ReadMileStones());

        [DataMember(Name = "blocked")]
        public ResultObjectCollection Blocked => (blocked = blocked.LoadedFromServer ? blocked : ReadBlocked());

        /// <summary>
        /// Filled by ReadPageTabs, not by a method named after the property.
        /// </summary>
        [DataMember(Name = "tabs")]
        public PageTabCollection Tabs => (tabs = tabs.LoadedFromServer ? tabs : ReadPageTabs());

        /// <summary>
        /// A plain settable value with no lazy read. Neither the constructor nor Init creates it,
        /// so it stays null until it is assigned or deserialized.
        /// </summary>
        [DataMember(Name = "global_brand_children")]
        public PageTabChildrenCollection GlobalBrandChildren { get; set; }

        [DataMember(Name = "locations")]
        public LocationCollection Locations => (locations = locations.LoadedFromServer ? locations : ReadLocations());

        #endregion

        /// <summary>
        /// Replaces every cache with a new, empty collection and points its Parent at this page,
        /// discarding anything read before. DataContractSerializer does not run constructors when
        /// it deserializes, so this call is what gives such an instance non-null caches before the
        /// getters use them.
        /// </summary>
        public void Init()
        {
            feeds = new PostCollection();
            settings = new SettingBaseCollection();
            tagged = new PostCollection();
            links = new LinkCollection();
            photos = new PhotoCollection();
            albums = new AlbumCollection();
            statuses = new StatusMessageCollection();
            videos = new VideoCollection();
            notes = new NoteCollection();
            posts = new PostCollection();
            promotablePosts = new PostCollection();
            questions = new QuestionCollection();
            events = new EventCollection();
            checkins = new CheckinCollection();
            admins = new ProfileBaseCollection();
            conversations = new ConversationCollection();
            mileStones = new MileStoneCollection();
            blocked = new ResultObjectCollection();
            tabs = new PageTabCollection();
            locations = new LocationCollection();

            feeds.Parent = this;
            settings.Parent = this;
            tagged.Parent = this;
            links.Parent = this;
            photos.Parent = this;
            albums.Parent = this;
            statuses.Parent = this;
            videos.Parent = this;
            notes.Parent = this;
            posts.Parent = this;
            promotablePosts.Parent = this;
            questions.Parent = this;
            events.Parent = this;
            checkins.Parent = this;
            admins.Parent = this;
            conversations.Parent = this;
            mileStones.Parent = this;
            blocked.Parent = this;
            tabs.Parent = this;
            locations.Parent = this;
        }

        /// <summary>
        /// Returns a new, empty dictionary on every call, so each Read method passes its own
        /// instance to its Facebook call.
        /// </summary>
        protected Dictionary<string, string> GetAuthroziationData()
        {
            return new Dictionary<string, string>();
        }

        #region Functions

        /// <summary>
        /// Fetches this page's feed by Id, passes the result to SetResults with this page as owner,
        /// and returns what SetResults returns. A direct call fetches even when the feed is already
        /// loaded, and it does not store the returned collection in the field; only the Feeds
        /// getter does that.
        /// </summary>
        public PostCollection ReadFeeds()
        {
            var result = Facebook.ReadFeeds(Id, GetAuthroziationData());
            return feeds.SetResults(result, this);
        }

        /// <summary>
        /// Uses the page-specific PageReadAdmins call. The Read methods below mix Page-prefixed
        /// calls with shared ones, but each follows the ReadFeeds pattern.
        /// </summary>
        public ProfileBaseCollection ReadAdmins()
        {
            var result = Facebook.PageReadAdmins(Id, GetAuthroziationData());
            return admins.SetResults(result, this);
        }

        public AlbumCollection ReadAlbums()
        {
            var result = Facebook.ReadAlbums(Id, GetAuthroziationData());
            return albums.SetResults(result, this);
        }

        public ResultObjectCollection ReadBlocked()
        {
            var result = Facebook.PageReadBlocked(Id, GetAuthroziationData());
            return blocked.SetResults(result, this);
        }

        public CheckinCollection ReadCheckins()
        {
            var result = Facebook.PageReadCheckins(Id, GetAuthroziationData());
            return checkins.SetResults(result, this);
        }

        public ConversationCollection ReadConversations()
        {
            var result = Facebook.PageReadConversations(Id, GetAuthroziationData());
            return conversations.SetResults(result, this);
        }

        public EventCollection ReadEvents()
        {
            var result = Facebook.ReadEvents(Id, GetAuthroziationData());
            return events.SetResults(result, this);
        }

        public LinkCollection ReadLinks()
        {
            var result = Facebook.ReadLinks(Id, GetAuthroziationData());
            return links.SetResults(result, this);
        }

        public MileStoneCollection ReadMileStones()
        {
            var result = Facebook.ReadMileStones(Id, GetAuthroziationData());
            return mileStones.SetResults(result, this);
        }

        public NoteCollection ReadNotes()
        {
            var result = Facebook.ReadNotes(Id, GetAuthroziationData());
            return notes.SetResults(result, this);
        }

        public PhotoCollection ReadPhotos()
        {
            var result = Facebook.ReadPhotos(Id, GetAuthroziationData());
            return photos.SetResults(result, this);
        }

        public PostCollection ReadPosts()
        {
            var result = Facebook.ReadPosts(Id, GetAuthroziationData());
            return posts.SetResults(result, this);
        }

        /// <summary>
        /// Fills a cache separate from posts, so Posts and PromotablePosts never share contents
        /// even though both are PostCollection.
        /// </summary>
        public PostCollection ReadPromotablePosts()
        {
            var result = Facebook.PageReadPromotablePosts(Id, GetAuthroziationData());
            return promotablePosts.SetResults(result, this);
        }

        public QuestionCollection ReadQuestions()
        {
            var result = Facebook.ReadQuestions(Id, GetAuthroziationData());
            return questions.SetResults(result, this);
        }

        public SettingBaseCollection ReadSettings()
        {
            var result = Facebook.PageReadSettings(Id,  GetAuthroziationData());
            return settings.SetResults(result, this);
        }

        public StatusMessageCollection ReadStatuses()
        {
            var result = Facebook.PageReadStatuses(Id, GetAuthroziationData());
            return statuses.SetResults(result, this);
        }

        /// <summary>
        /// The result goes into the tabs cache behind the Tabs property.
        /// </summary>
        public PageTabCollection ReadPageTabs()
        {
            var result = Facebook.ReadPageTabs(Id, GetAuthroziationData());
            return tabs.SetResults(result, this);
        }

        public LocationCollection ReadLocations()
        {
            var result = Facebook.ReadLocations(Id, GetAuthroziationData());
            return locations.SetResults(result, this);
        }

        public PostCollection ReadTagged()
        {
            var result = Facebook.ReadTagged(Id, GetAuthroziationData());
            return tagged.SetResults(result, this);
        }

        public VideoCollection ReadVideos()
        {
            var result = Facebook.ReadVideos(Id, GetAuthroziationData());
            return videos.SetResults(result, this);
        }
        #endregion

    }
}
