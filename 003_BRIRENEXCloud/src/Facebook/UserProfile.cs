/*
 * Models a user profile as a data contract: plain members map straight to serialized fields, while
 * Gender, UpdatedTime and PictureUrl are derived from other members whenever they are read.
 * Thirty-five collection properties load on demand. All but ApplicationRequests return their
 * cached collection when its LoadedFromServer flag is set, and otherwise call the matching Read
 * method. That method asks Facebook for data by this profile's Id and passes it to the cached
 * collection's SetResults. ICloudInitSupport.Init has to run before any of them, since it creates
 * and parents every cached collection and nothing here checks those fields for null.
 */
using BRIRENEX.Cloud.Base;
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable, DataContract]
	public class UserProfile : ProfileBase, ICloudInitSupport
	{
		/// <summary>
		/// Cache fields for the on-demand collections; they stay null until Init gives each a fresh
		/// empty instance, and a getter later overwrites its field with whatever the Read method's
		/// SetResults call returns.
		/// </summary>
		private AchievementCollection achievements;
		private UserActivityCollection activities;
		private AlbumCollection albumCollection;
		private ApplicationRequestCollection applicationRequests;
		private StatusMessageCollection status;
		private UserActivityCollection books;
		private EventCollection eventCollection;
		private PostCollection feeds;
		private ResultObjectCollection friendLists;
		private ResultObjectCollection friends;
		private GroupBaseCollection groups;
		private PostCollection home;
		private ThreadCollection inbox;
		private UserActivityCollection interests;
		private MessageCollection messageCollection;
		private ScoreCollection scores;
		private UserActivityCollection likes;
		private LinkCollection links;
		private VideoCollection videos;
		private LocationCollection locations;
		private PostCollection sharedPosts;
		private UserActivityCollection music;
		private ResultObjectCollection mutualFriends;
		private ResultObjectCollection subscribedTo;
		private MessageCollection outbox;
		private UserActivityCollection television;
		private ResultObjectCollection subscribers;
		private NotificationCollection notifications;
		private NoteCollection notesCollection;
		private PaymentCollection paymentTransactions;
		private OrderCollection payment;
		private QuestionCollection questionCollection;
		private UserActivityCollection movies;
		[DataMember(Name = "first_name")]
		public string FirstName { get; set; }
		[DataMember(Name = "middle_name")]
		public string MiddleName { get; set; }
		[DataMember(Name = "last_name")]
		public string LastName { get; set; }
		/// <summary>
		/// Derived from GenderString on every read and not a data member, so it is never
		/// serialized; assigning it changes nothing, because the setter is empty.
		/// </summary>
		public Common.Gender Gender
		{
			get
			{
				Common.Gender g;
				// The parse ignores case, so any letter case of a member name matches; when
				// GenderString is null or names no member, TryParse returns false and leaves g as
				// default(Common.Gender), the value zero, which is what the getter returns.
				Enum.TryParse(GenderString, true, out g);
				return g;
			}
			set
			{
			}
		}
		/// <summary>
		/// The serialized gender text; Gender above is only a parsed view of it.
		/// </summary>
		[DataMember(Name = "gender")]
		public string GenderString { get; set; }
		[DataMember(Name = "locale")]
		public string Locale { get; set; }
		[DataMember(Name = "languages")]
		public ResultObjectCollection Languages { get; set; }
		[DataMember(Name = "link")]
		public string Link { get; set; }
		[DataMember(Name = "username")]
		public string UserName { get; set; }
		[DataMember(Name = "age_range")]
		public AgeRange AgeRange { get; set; }
		[DataMember(Name = "third_party_id")]
		public string ThirdPartyId { get; set; }
		[DataMember(Name = "installed")]
		public UserApplicationInstallation Installed { get; set; }
		/// <summary>
		/// Non-nullable, so when the timezone member is absent the value stays 0 rather than
		/// showing up as missing.
		/// </summary>
		[DataMember(Name = "timezone")]
		public double TimeZone { get; set; }
		/// <summary>
		/// Recomputed from UpdatedTimeString by Common.Utility.Iso8601ToDateTime on every read, so
		/// how a null or malformed string turns out is decided there; the setter discards its value
		/// and the property is not serialized.
		/// </summary>
		public DateTime UpdatedTime { get { return Common.Utility.Iso8601ToDateTime(UpdatedTimeString); } set { } }
		[DataMember(Name = "updated_time")]
		public string UpdatedTimeString { get; set; }
		/// <summary>
		/// Plain bool, so an absent verified member reads as false, the same as an explicit false.
		/// </summary>
		[DataMember(Name = "verified")]
		public bool Verified { get; set; }
		[DataMember(Name = "bio")]
		public string Biography { get; set; }
		/// <summary>
		/// Kept as the raw string; nothing here parses it into a date, unlike updated_time.
		/// </summary>
		[DataMember(Name = "birthday")]
		public string Birthday { get; set; }
		[DataMember(Name = "cover")]
		public UserCoverCollection Cover { get; set; }
		[DataMember(Name = "currency")]
		public Currency Currency { get; set; }
		[DataMember(Name = "devices")]
		public DeviceCollection Devices { get; set; }
		[DataMember(Name = "education")]
		public EducationCollection Education { get; set; }
		[DataMember(Name = "email")]
		public string Email { get; set; }
		[DataMember(Name = "hometown")]
		public ResultObject Homwtown { get; set; }
		[DataMember(Name = "interested_in")]
		public Common.StringList InterestedIn { get; set; }
		[DataMember(Name = "location")]
		public ResultObject Location { get; set; }
		[DataMember(Name = "political")]
		public string PoliticalView { get; set; }
		[DataMember(Name = "payment_pricepoints")]
		public PaymentPricePointCollecion PaymentPricePoints { get; set; }

		[DataMember(Name = "payment_mobile_pricepoints")]
		public PaymentMobilePricePoint PaymentMobilePricePoints { get; set; }
		[DataMember(Name = "favorite_athletes")]
		public ResultObjectCollection FavoriteAtheletes { get; set; }
		[DataMember(Name = "favorite_teams")]
		public ResultObjectCollection FavoriteTeams { get; set; }
		/// <summary>
		/// Cache for PictureUrl; it is public and not a data member, so it is not serialized.
		/// Writing a non-null value directly overrides what PictureUrl returns, and writing null
		/// makes the next read rebuild it.
		/// </summary>
		public string _pictureUrl;
		public string PictureUrl
		{
			get
			{
				// Built once, on the first read, from the size-less PictureBySize overload and
				// then reused; a later change to Id does not refresh it unless _pictureUrl is
				// reset to null.
				if (_pictureUrl == null)
					_pictureUrl = PictureBySize();
				return _pictureUrl;
			}
		}
		[DataMember(Name = "quotes")]
		public string Quotes { get; set; }
		[DataMember(Name = "relationship_status")]
		public string RelationshipStatus { get; set; }
		[DataMember(Name = "religion")]
		public string Religion { get; set; }
		[DataMember(Name = "security_settings")]
		public UserSecuritySettings SecuritySettings { get; set; }
		[DataMember(Name= "significant_other")]
		public ResultObject SignificantOther { get; set; }
		[DataMember(Name = "video_upload_limits")]
		public VideoUploadLimits VideoUploadLimits { get; set; }
		[DataMember(Name = "website")]
		public string Website { get; set; }
		[DataMember(Name = "work")]
		public WorkCollection Works { get; set; }
		[DataMember(Name="accounts")]
		public AccountBaseCollection Accounts { get; set; }
		[DataMember(Name = "events")]
		public EventCollection Events
		{
			get
			{
				// The lazy-load step shared by the collection getters: the cast exposes the
				// collection's LoadedFromServer flag; when true the cached instance is returned
				// untouched, otherwise ReadEvents fetches by Id and its result replaces the field.
				// A null field, because Init has not run or a setter stored null, makes reading
				// the flag throw NullReferenceException.
				eventCollection = ((ICloudLoadInfo)eventCollection).LoadedFromServer ? eventCollection : ReadEvents();
				return eventCollection;
			}
		}
		private PhotoCollection photos;
		/// <summary>
		/// Photos and UploadedPhotos are separate caches filled from different calls: ReadPhotos
		/// uses Facebook.ReadProfilePhotos, ReadUploadedPhotos uses
		/// Facebook.ReadProfileUploadedPhotos.
		/// </summary>
		public PhotoCollection Photos
		{
			get
			{
				photos = ((ICloudLoadInfo)photos).LoadedFromServer ? photos : ReadPhotos();
				return photos;
			}
			set
			{
				// The setters store the given collection as is and do not set its Parent. The
				// getter reuses it only if its own LoadedFromServer flag is true; otherwise it
				// becomes the SetResults target in ReadPhotos.
				photos = value;
			}
		}
		private PhotoCollection uploadedPhotos;
		public PhotoCollection UploadedPhotos
		{
			get
			{
				uploadedPhotos = ((ICloudLoadInfo)uploadedPhotos).LoadedFromServer ? uploadedPhotos : ReadUploadedPhotos();
				return uploadedPhotos;
			}
			set
			{
				uploadedPhotos = value;
			}
		}
		/// <summary>
		/// Friends is one of the on-demand collections that also carries a DataMember name, and it
		/// has both accessors; Feed and Events carry one too but expose only a getter.
		/// </summary>
		[DataMember(Name = "friends")]
		public ResultObjectCollection Friends
		{
			get
			{
				friends = ((ICloudLoadInfo)friends).LoadedFromServer? friends : ReadFriends();
				return friends;
			}
			set
			{
				friends = value;
			}
		}
		[DataMember(Name = "feed")]
		public PostCollection Feed
		{
			get
			{
				// The fetch goes through ReadFeed to Facebook.ReadFeeds and is cached in the feeds
				// field.
				feeds = ((ICloudLoadInfo)feeds).LoadedFromServer ? feeds : ReadFeed();
				return feeds;
			}
		}
		public AlbumCollection Albums
		{
			get
			{
				albumCollection = ((ICloudLoadInfo)albumCollection).LoadedFromServer ? albumCollection : ReadAlbums();
				return albumCollection;
			}
			set
			{
				albumCollection = value;
			}
		}
		public AchievementCollection Achievements
		{
			get
			{
				achievements = ((ICloudLoadInfo)achievements).LoadedFromServer ? achievements : ReadAchievements();
				return achievements;
			}
			set
			{
				achievements = value;
			}
		}
		public UserActivityCollection Activities
		{
			get
			{
				activities = ((ICloudLoadInfo)activities).LoadedFromServer ? activities : ReadActivities();
				return activities;
			}
			set
			{
				activities = value;
			}
		}
		public UserActivityCollection Books
		{
			get
			{
				books = ((ICloudLoadInfo)books).LoadedFromServer ? books : ReadBooks();
				return books;
			}
			set
			{
				books = value;
			}
		}
		public ResultObjectCollection FriendLists
		{
			get
			{
				friendLists = ((ICloudLoadInfo)friendLists).LoadedFromServer ? friendLists : ReadFriendLists();
				return friendLists;
			}
			set
			{
				friendLists = value;
			}
		}
		public GroupBaseCollection Groups
		{
			get
			{
				groups = ((ICloudLoadInfo)groups).LoadedFromServer ? groups : ReadGroups();
				return groups;
			}
		}
		public PostCollection Home
		{
			get
			{
				home = ((ICloudLoadInfo)home).LoadedFromServer ? home : ReadHome();
				return home;
			}
			set
			{
				home = value;
			}
		}
		public ThreadCollection Inbox
		{
			get
			{
				inbox = ((ICloudLoadInfo)inbox).LoadedFromServer ? inbox : ReadInbox();
				return inbox;
			}
			set
			{
				inbox = value;
			}
		}
		public UserActivityCollection Interests
		{
			get
			{
				interests = ((ICloudLoadInfo)interests).LoadedFromServer ? interests : ReadInterests();
				return interests;
			}
			set
			{
				interests = value;
			}
		}
		/// <summary>
		/// Updates is backed by messageCollection and filled by Facebook.ReadUpdates; Outbox is a
		/// separate MessageCollection in the outbox field, so loading one does not load the other.
		/// </summary>
		public MessageCollection Updates
		{
			get
			{
				messageCollection = ((ICloudLoadInfo)messageCollection).LoadedFromServer ? messageCollection : ReadUpdates();
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}
		public ScoreCollection Scores
		{
			get
			{
				scores = ((ICloudLoadInfo)scores).LoadedFromServer ? scores : ReadScores();
				return scores;
			}
			set
			{
				scores = value;
			}
		}
		public UserActivityCollection Likes
		{
			get
			{
				likes = ((ICloudLoadInfo)likes).LoadedFromServer ? likes : ReadLikes();
				return likes;
			}
			set
			{
				likes = value;
			}
		}
		public LinkCollection Links
		{
			get
			{
				links = ((ICloudLoadInfo)links).LoadedFromServer ? links : ReadLinks();
				return links;
			}
			set
			{
				links = value;
			}
		}
		public VideoCollection Videos
		{
			get
			{
				videos = ((ICloudLoadInfo)videos).LoadedFromServer ? videos : ReadVideos();
				return videos;
			}
			set
			{
				videos = value;
			}
		}
		public ApplicationRequestCollection ApplicationRequests
		{
			get
			{
				// Unlike the other collection getters this one has no LoadedFromServer check, so
				// every read calls ReadApplicationRequests, fetches again and stores the result in
				// the field.
				applicationRequests =  ReadApplicationRequests();
				return applicationRequests;
			}
			set
			{
				applicationRequests = value;
			}
		}
		public StatusMessageCollection Statuses
		{
			get
			{
				status = ((ICloudLoadInfo)status).LoadedFromServer ? status : ReadStatuses();
				return status;
			}
			set
			{
				status = value;
			}
		}
		
		public LocationCollection Locations
		{
			get
			{
				locations = ((ICloudLoadInfo)locations).LoadedFromServer ? locations: ReadLocations();
				return locations;
			}
			set
			{
				locations = value;
			}
		}
		public PostCollection SharedPosts
		{
			get
			{
				sharedPosts = ((ICloudLoadInfo)sharedPosts).LoadedFromServer? sharedPosts: ReadSharedPosts();
				return sharedPosts;
			}
		}
		public UserActivityCollection Music
		{
			get
			{
				music = ((ICloudLoadInfo)music).LoadedFromServer ? music : ReadMusic();
				return music;
			}
		}
		public ResultObjectCollection MutualFriends
		{
			get
			{
				mutualFriends = ((ICloudLoadInfo)mutualFriends).LoadedFromServer? mutualFriends: ReadMutualFriends();
				return mutualFriends;
			}
		}
		public ResultObjectCollection SubscribedTo
		{
			get
			{
				subscribedTo = ((ICloudLoadInfo)subscribedTo).LoadedFromServer? subscribedTo : ReadSubscribedTo();
				return subscribedTo;
			}
		}
		public MessageCollection Outbox
		{
			get
			{
				outbox = ((ICloudLoadInfo)outbox).LoadedFromServer? outbox: ReadOutbox();
				return outbox;
			}
		}
		public UserActivityCollection Television
		{
			get
			{
				television = ((ICloudLoadInfo)television).LoadedFromServer? television : ReadTelevision();
				return television;
			}
			set
			{
				television = value;
			}
		}
		public ResultObjectCollection Subscribers
		{
			get
			{
				subscribers = ((ICloudLoadInfo)subscribers).LoadedFromServer? subscribers : ReadSubscribers();
				return subscribers;
			}
			set
			{
				subscribers = value;
			}
		}
		
		public NotificationCollection Notifications
		{
			get
			{
				notifications = ((ICloudLoadInfo)notifications).LoadedFromServer? notifications:ReadNotifications();
				return notifications;
			}
		}
		public NoteCollection Notes
		{
			get
			{
				notesCollection = ((ICloudLoadInfo)notesCollection).LoadedFromServer ? notesCollection : ReadNotes();
				return notesCollection;
			}
		}
		public PaymentCollection PaymentTransactions
		{
			get
			{
				paymentTransactions = ((ICloudLoadInfo)paymentTransactions).LoadedFromServer ? paymentTransactions : ReadPaymentTransactions();
				return paymentTransactions;
			}
			set
			{
				paymentTransactions = value;
			}
		}
		public OrderCollection Payments
		{
			get
			{
				payment = ((ICloudLoadInfo)payment).LoadedFromServer ? payment : ReadPayments();
				return payment;
			}
		}
		public QuestionCollection Questions
		{
			get
			{
				questionCollection = ((ICloudLoadInfo)questionCollection).LoadedFromServer ? questionCollection : ReadQuestions();
				return questionCollection;
			}
		}
		public UserActivityCollection Movies
		{
			get
			{
				movies = ((ICloudLoadInfo)movies).LoadedFromServer? movies : ReadMovies();
				return movies;
			}
		}
		/// <summary>
		/// Each Read method does the same two steps: fetch a collection for this profile's Id from
		/// Facebook, then hand it to the cached collection's SetResults with this profile as the
		/// second argument and return what that call returns. Called directly, a Read method
		/// fetches regardless of LoadedFromServer and does not assign the field itself; only the
		/// property getters store the result. The cached field must be non-null, so Init must have
		/// run first.
		/// </summary>
		public ApplicationRequestCollection ReadApplicationRequests()
		{
			ApplicationRequestCollection targetCollection = Facebook.ReadApplicationRequests(Id);
			return applicationRequests.SetResults(targetCollection, this);
		}
		public VideoCollection ReadVideos()
		{
			VideoCollection targetCollection = Facebook.ReadVideos(Id);
			return videos.SetResults(targetCollection, this);
		}
		public  PostCollection ReadSharedPosts()
		{
			PostCollection targetCollection = Facebook.ReadSharedPosts(Id);
			return sharedPosts.SetResults(targetCollection, this);
		}
		public  UserActivityCollection ReadTelevision()
		{
			UserActivityCollection targetCollection = Facebook.ReadTelevision(Id);
			return television.SetResults(targetCollection, this);
		}
		public  MessageCollection ReadOutbox()
		{
			MessageCollection targetCollection = Facebook.ReadOutbox(Id);
			return outbox.SetResults(targetCollection, this);
		}
		public  ResultObjectCollection ReadMutualFriends()
		{
			ResultObjectCollection targetCollection = Facebook.ReadMutualFriends(Id);
			return mutualFriends.SetResults(targetCollection, this);
		}
		public  UserActivityCollection ReadMusic()
		{
			UserActivityCollection targetCollection = Facebook.ReadMusic(Id);
			return music.SetResults(targetCollection, this);
		}
		public  ScoreCollection ReadScores()
		{
			ScoreCollection targetCollection = Facebook.ReadScores(Id);
			return scores.SetResults(targetCollection, this);
		}
		public  NotificationCollection ReadNotifications()
		{
			NotificationCollection targetCollection = Facebook.ReadNotifications(Id);
			return notifications.SetResults(targetCollection, this);
		}
		public UserActivityCollection ReadMovies()
		{
			UserActivityCollection targetCollection = Facebook.ReadMovies(Id);
			return movies.SetResults(targetCollection, this);
		}
		public  LocationCollection ReadLocations()
		{
			LocationCollection targetCollection = Facebook.ReadLocations(Id);
			return locations.SetResults(targetCollection, this);
		}
		public  StatusMessageCollection ReadStatuses()
		{
			StatusMessageCollection targetCollection = Facebook.ReadStatuses(Id);
			return status.SetResults(targetCollection, this);
		}
		public ResultObjectCollection ReadSubscribers()
		{
			ResultObjectCollection targetCollection = Facebook.ReadSubscribers(Id);
			return subscribers.SetResults(targetCollection, this);
		}
		public QuestionCollection ReadQuestions()
		{
			QuestionCollection targetCollection = Facebook.ReadQuestions(Id);
			return questionCollection.SetResults(targetCollection, this);
		}
		public PaymentCollection ReadPaymentTransactions()
		{
			PaymentCollection targetCollection = Facebook.ReadPaymentTransactions(Id);
			return paymentTransactions.SetResults(targetCollection, this);
		}
		public OrderCollection ReadPayments()
		{
			OrderCollection targetCollection = Facebook.ReadPayments(Id);
			return payment.SetResults(targetCollection, this);
		}
		public  MessageCollection ReadUpdates()
		{
			MessageCollection targetCollection = Facebook.ReadUpdates(Id);
			return messageCollection.SetResults(targetCollection, this);
		}
		public  ResultObjectCollection ReadSubscribedTo()
		{
			// Fetches through Facebook.ReadSubscribedo and fills the subscribedTo cache.
			ResultObjectCollection targetCollection = Facebook.ReadSubscribedo(Id);
			return subscribedTo.SetResults(targetCollection, this);
		}
		public NoteCollection ReadNotes()
		{
			NoteCollection targetCollection = Facebook.ReadNotes(Id);
			return notesCollection.SetResults(targetCollection, this);
		}
		public LinkCollection ReadLinks()
		{
			LinkCollection targetCollection = Facebook.ReadLinks(Id);
			return links.SetResults(targetCollection, this);
		}
		public UserActivityCollection ReadLikes()
		{
			UserActivityCollection targetCollection = Facebook.ReadLikes(Id);
			return likes.SetResults(targetCollection, this);
		}
		public UserActivityCollection ReadInterests()
		{
			UserActivityCollection targetCollection = Facebook.ReadInterests(Id);
			return interests.SetResults(targetCollection, this);
		}
		public ThreadCollection ReadInbox()
		{
			ThreadCollection targetCollection = Facebook.ReadInbox(Id);
			return inbox.SetResults(targetCollection, this);
		}
		public  PostCollection ReadHome()
		{
			PostCollection targetCollection = Facebook.ReadHome(Id);
			return home.SetResults(targetCollection, this);
		}
		public GroupBaseCollection ReadGroups()
		{
			GroupBaseCollection targetCollection = Facebook.ReadGroups(Id);
			return groups.SetResults(targetCollection, this);
		}
		public  ResultObjectCollection ReadFriendLists()
		{
			ResultObjectCollection targetCollection = Facebook.ReadFriendLists(Id);
			return friendLists.SetResults(targetCollection, this);
		}
		public  UserActivityCollection ReadBooks()
		{
			UserActivityCollection targetCollection = Facebook.ReadBooks(Id);
			return books.SetResults(targetCollection, this);
		}
		public  UserActivityCollection ReadActivities()
		{
			UserActivityCollection targetCollection = Facebook.ReadActivities(Id);
			return activities.SetResults(targetCollection, this);
		}
		public  AchievementCollection ReadAchievements()
		{
			AchievementCollection targetCollection = Facebook.ReadAchievements(Id);
			return achievements.SetResults(targetCollection, this);
		}
		public  AlbumCollection ReadAlbums()
		{
			AlbumCollection targetCollection = Facebook.ReadAlbums(Id);
			return albumCollection.SetResults(targetCollection, this);
		}
		public  ResultObjectCollection ReadFriends()
		{
			ResultObjectCollection targetCollection = Facebook.ReadFriends(Id);
			return friends.SetResults(targetCollection, this);
		}
		public PhotoCollection ReadUploadedPhotos()
		{
			PhotoCollection targetCollection = Facebook.ReadProfileUploadedPhotos(Id);
			return uploadedPhotos.SetResults(targetCollection, this);
		}
		public  PhotoCollection ReadPhotos()
		{
			PhotoCollection targetCollection = Facebook.ReadProfilePhotos(Id);
			return photos.SetResults(targetCollection, this);
		}
		public  EventCollection ReadEvents()
		{
			EventCollection targetCollection = Facebook.ReadEvents(Id);
			return eventCollection.SetResults(targetCollection, this);
		}
		public  PostCollection ReadFeed()
		{
			PostCollection targetCollection = Facebook.ReadFeeds(Id);
			return feeds.SetResults(targetCollection, this);
		}
		/// <summary>
		/// Builds the picture URL with explicit pixel dimensions: for Id 42 and a 50 by 100 request
		/// the string ends in /42/picture?width=50&amp;height=100. The numbers are not checked, so
		/// zero or negative sizes go into the URL unchanged, and a null Id adds nothing, leaving an
		/// empty path segment.
		/// </summary>
		public string PictureBySize(int width, int height)
		{
			return "https://graph.facebook.com/" + Id + "/picture?width=" + width.ToString() + "&height=" + height.ToString();
		}

		/// <summary>
		/// Puts the enum member's name, lowercased, into the type query parameter, so the text sent
		/// is exactly the PictureSize member name in lower case; no width or height is added.
		/// </summary>
		public string PictureBySize(PictureSize size)
		{
			return "https://graph.facebook.com/" + Id + "/picture?type=" + size.ToString().ToLower();
		}

		/// <summary>
		/// The plain form with no query string; PictureUrl caches this one.
		/// </summary>
		public string PictureBySize()
		{
			return "https://graph.facebook.com/" + Id + "/picture";
		}
		/// <summary>
		/// Prepares the profile for lazy loading in two passes: first every cached collection field
		/// gets a new empty instance, then each one's ICloudComponent.Parent is set to this
		/// profile. Calling it again discards any loaded or assigned collections and replaces them
		/// with fresh ones; scalar members and _pictureUrl are left as they are.
		/// </summary>
		void ICloudInitSupport.Init()
		{
			// Every field is created before the Parent pass below; fields of the same type, such
			// as friends and mutualFriends, still get distinct instances, so the caches start as
			// separate objects.
			achievements = new AchievementCollection();
			activities = new UserActivityCollection();
			albumCollection = new AlbumCollection();
			applicationRequests = new ApplicationRequestCollection();
			books = new UserActivityCollection();
			eventCollection = new EventCollection();
			feeds = new PostCollection();
			friendLists = new ResultObjectCollection();
			friends = new ResultObjectCollection();
			groups = new GroupBaseCollection();
			home = new PostCollection();
			inbox = new ThreadCollection();
			interests = new UserActivityCollection();
			likes = new UserActivityCollection();
			links = new LinkCollection();
			locations = new LocationCollection();
			movies = new UserActivityCollection();
			music = new UserActivityCollection();
			mutualFriends = new ResultObjectCollection();
			notesCollection = new NoteCollection();
			notifications = new NotificationCollection();
			outbox = new MessageCollection();
			paymentTransactions = new PaymentCollection();
			payment = new OrderCollection();
			photos = new PhotoCollection();
			questionCollection = new QuestionCollection();
			scores = new ScoreCollection();
			sharedPosts = new PostCollection();
			status = new StatusMessageCollection();
			subscribedTo = new ResultObjectCollection();
			subscribers = new ResultObjectCollection();
			television = new UserActivityCollection();
			messageCollection = new MessageCollection();
			uploadedPhotos = new PhotoCollection();
			videos = new VideoCollection();

			((ICloudComponent)achievements).Parent = this;
			((ICloudComponent)activities).Parent = this;
			((ICloudComponent)albumCollection).Parent = this;
			((ICloudComponent)applicationRequests).Parent = this;
			((ICloudComponent)books).Parent = this;
			((ICloudComponent)eventCollection).Parent = this;
			((ICloudComponent)feeds).Parent = this;
			((ICloudComponent)friendLists).Parent = this;
			((ICloudComponent)friends).Parent = this;
			((ICloudComponent)groups).Parent = this;
			((ICloudComponent)home).Parent = this;
			((ICloudComponent)inbox).Parent = this;
			((ICloudComponent)interests).Parent = this;
			((ICloudComponent)likes).Parent = this;
			((ICloudComponent)links).Parent = this;
			((ICloudComponent)locations).Parent = this;
			((ICloudComponent)movies).Parent = this;
			((ICloudComponent)music).Parent = this;
			((ICloudComponent)mutualFriends).Parent = this;
			((ICloudComponent)notesCollection).Parent = this;
			((ICloudComponent)notifications).Parent = this;
			((ICloudComponent)outbox).Parent = this;
			((ICloudComponent)paymentTransactions).Parent = this;
			((ICloudComponent)payment).Parent = this;
			((ICloudComponent)photos).Parent = this;
			((ICloudComponent)questionCollection).Parent = this;
			((ICloudComponent)scores).Parent = this;
			((ICloudComponent)sharedPosts).Parent = this;
			((ICloudComponent)status).Parent = this;
			((ICloudComponent)subscribedTo).Parent = this;
			((ICloudComponent)subscribers).Parent = this;
			((ICloudComponent)television).Parent = this;
			((ICloudComponent)messageCollection).Parent = this;
			((ICloudComponent)uploadedPhotos).Parent = this;
			((ICloudComponent)videos).Parent = this;
		}
	}
}
