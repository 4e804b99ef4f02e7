/*
 * Manages one user's four timelines (home, mentions, the user's own tweets and retweets of the
 * user) and posts, deletes and retweets statuses through the Twitter ancestor found by walking up
 * the parent chain. Each timeline is a cached TweetCollection that its property fills on first
 * read by calling the matching Get method. That method empties the cache, fetches into a fresh
 * collection through GetStatusList, copies the items in and marks the cache as loaded. Later reads
 * return the cache until a Get method is called again. Write methods build RequestParameters, post
 * them and parse the JSON reply into a Tweet.
 */
namespace BRIRENEX.Cloud.Twitter
{
    #region Namespaces.

    using global::BRIRENEX.Cloud.Base;
    using System;
    using System.Globalization;
    using System.IO;

    #endregion
    public sealed class Statuses : TwitterItemBase
    {
        #region Private Fields.

        /// <summary>
        /// Each cache keeps the same instance unless the RetweetsOfMe setter replaces it; the
        /// constructor gives it this as parent and a StatusType, and the Get methods refill it in
        /// place.
        /// </summary>
        private TweetCollection _Home = new TweetCollection();
        private TweetCollection _Mentions = new TweetCollection();
        private TweetCollection _User = new TweetCollection();
        private TweetCollection _RetweetsOfMe = new TweetCollection();

        #endregion

        #region Public Constructors.
        /// <summary>
        /// Initializes a new instance of the Statuses class.
        /// </summary>
        public Statuses(User parent)
        {
            // The parent must be the User whose timelines these are, because Profile finds it as
            // the first User up the chain and its Id is sent with every timeline request.
            if (parent == null)
                throw new ArgumentNullException("parent");
            Parent = parent;
            ((ICloudComponent)_Home).Parent = this;
            ((ICloudComponent)_Mentions).Parent = this;
            ((ICloudComponent)_User).Parent = this;
            ((ICloudComponent)_RetweetsOfMe).Parent = this;
            // Each cache is tagged with the timeline it holds.
            _Home.StatusType = StatusType.Home;
            _User.StatusType = StatusType.User;
            _RetweetsOfMe.StatusType = StatusType.RetweetsOfMe;
            _Mentions.StatusType = StatusType.Mentions;
        }
        #endregion

        #region Public Properties.
        public TweetCollection RetweetsOfMe
        {
            get
            {
                // Until a fetch has succeeded, every read goes to the server; GetRetweetsOfMe
                // returns this same _RetweetsOfMe instance, so the assignment only refills the
                // field's collection.
                _RetweetsOfMe = ((ICloudLoadInfo)_RetweetsOfMe).LoadedFromServer ? _RetweetsOfMe : this.GetRetweetsOfMe();
                return _RetweetsOfMe;
            }
            // A collection assigned here is returned as is if it is marked as loaded; otherwise
            // the next read clears it and fills it from the server.
            set { _RetweetsOfMe = value; }
        }

        /// <summary>
        /// Uses the same lazy pattern as RetweetsOfMe but has no setter, so the cache can only be
        /// refreshed through GetMentions.
        /// </summary>
        public TweetCollection Mentions
        {
            get
            {
                _Mentions = ((ICloudLoadInfo)_Mentions).LoadedFromServer ? _Mentions : this.GetMentions();
                return _Mentions;
            }
        }

        public TweetCollection User
        {
            get
            {
                _User = ((ICloudLoadInfo)_User).LoadedFromServer ? _User : this.GetUser();
                return _User;
            }
        }


        public TweetCollection Home
        {
            get
            {
                _Home = ((ICloudLoadInfo)_Home).LoadedFromServer ? _Home : this.GetHome();
                return _Home;
            }
        }
        #endregion

        #region Public Methods.
        public Tweet DestroyStatus(long tweetId)
        {
            return this.DestroyStatus(tweetId, false);
        }

        public TweetCollection GetReplies(long tweetId)
        {
            // Uses Twitter.Get with a relative path instead of a full URL, makes no state check
            // first, and returns a new collection that is not cached here.
            string response = this.Twitter.Get("/1/related_results/show/" + tweetId + ".json");

            return response.LoadFromJson<TweetCollection>();
        }

        public Tweet DestroyStatus(long tweetId, bool trimUser)
        {
            // The state check runs before any parameters are built or a request is sent.
            Twitter.RequiredActiveState();
            RequestParameters requestParams = new RequestParameters();
            // trim_user is sent as "1" here but as "true" in Update.
            if (trimUser)
                requestParams["trim_user"] = "1";

            return Twitter.Post("https://api.twitter.com/1.1/statuses/destroy/" + tweetId + ".json", requestParams.Text).LoadFromJson<Tweet>();
        }

        public Tweet Retweet(long id)
        {
            Twitter.RequiredActiveState();
            // The retweet id travels only in the URL, so the body is empty.
            return Twitter.Post("https://api.twitter.com/1.1/statuses/retweet/" + id + ".json", "").LoadFromJson<Tweet>();
        }

        public Tweet UpdateWithMedia(string message, MediaCollection medias)
        {
            #region Check ArgumentNullException.
            if (message == null)
                throw new ArgumentNullException("message");
            if (medias == null)
                throw new ArgumentNullException("medias");
            #endregion

            // The short overload turns off sensitivity, reply target, location and coordinate
            // display.
            return UpdateWithMedia(message, medias, false, null, null, null, null, false);
        }

        public Tweet UpdateWithMedia(string message, MediaCollection medias, bool possiblySensitive, 
            long? inReplyToStatusId, double? latitude, double? longitude, string placeId, bool displayCoordinates)
        {
            #region Check ArgumentNullException.
            if (message == null)
                throw new ArgumentNullException("message");
            if (medias == null)
                throw new ArgumentNullException("medias");
            #endregion

            RequestParameters postParams = new RequestParameters();
            CloudStringStream stream = new CloudStringStream();
            postParams.AddString("status", message, UrlEncodingType.Auto);
            if (possiblySensitive)
                postParams["possibly_sensitive"] = "true";
            if (inReplyToStatusId.HasValue)
                postParams["in_reply_to_status_id"] = inReplyToStatusId.Value.ToString();
            if (latitude.HasValue)
                postParams["lat"] = latitude.Value.ToString(CultureInfo.InvariantCulture);
            if (longitude.HasValue)
                postParams["long"] = longitude.Value.ToString(CultureInfo.InvariantCulture);
            // An empty place id is dropped just like a null one.
            if (!String.IsNullOrEmpty(placeId))
                postParams["place_id"] = placeId;
            if (displayCoordinates)
                postParams["display_coordinates"] = "true";

            // Every media item goes under the same field name media[], each with its own filename
            // and stream; an empty MediaCollection adds no parts.
            foreach (Media media in medias)
                postParams.AddStream("media[]", media.Filename, media.Stream, "", null, null, true);
            // The reply is written into stream rather than returned, so it is read back from
            // StringData after the post completes.
            Twitter.Post("https://api.twitter.com/1.1/statuses/update_with_media.json",
                postParams.Stream, stream, new HttpRequestInfo()
                                           {
                                               ContainsMultipartRequest = true,
                                               ContentType = postParams.ContentType
                                           });

            return stream.StringData.LoadFromJson<Tweet>();
        }

        public Tweet UpdateWithMedia(string message, string fileName, Stream stream)
        {

            #region Check ArgumentNullException.
            if (message == null)
                throw new ArgumentNullException("message");
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            if (stream == null)
                throw new ArgumentNullException("stream");
            #endregion

            MediaCollection medias = new MediaCollection();
            // Wraps the single file in a new collection so the upload goes through the collection
            // overload with default options.
            medias.AddMedia(fileName, stream);
            return this.UpdateWithMedia(message, medias);
        }

        public Tweet UpdateWithMedia(string message, string fileName)
        {
            #region Check ArgumentNullException.
            if (message == null)
                throw new ArgumentNullException("message");
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            #endregion
            // The file is opened read-only with FileShare.Read so other readers are not blocked,
            // and the using block closes it only after the upload returns or throws; the path as
            // given also becomes the media filename.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                return this.UpdateWithMedia(message, fileName, stream);
        }

        public Tweet Update(string message, long? inReplyToStatusId, double? latitude, double? longitude, string placeId, bool displayCoordinates, bool trimUser)
        {
            string url = "https://api.twitter.com/1.1/statuses/update.json";
            #region Check ArgumentNullException
            if (message == null)
                throw new ArgumentNullException("message");
            #endregion

            RequestParameters Parameters = new RequestParameters();
            // Unlike UpdateWithMedia, the status is set through the indexer and not through
            // AddString with an encoding type.
            Parameters["status"] = message;
            if (inReplyToStatusId.HasValue)
                Parameters["in_reply_to_status_id"] = inReplyToStatusId.Value.ToString();
            if (latitude.HasValue)
                Parameters["lat"] = latitude.Value.ToString(CultureInfo.InvariantCulture);
            if (longitude.HasValue)
                Parameters["long"] = longitude.Value.ToString(CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(placeId))
                Parameters["place_id"] = placeId;
            if (displayCoordinates)
                Parameters["display_coordinates"] = "true";
            if (trimUser)
                Parameters["trim_user"] = "true";

            // requestInfo gets the same URL and parameter set as the body, so both describe one
            // request.
            HttpRequestInfo requestInfo = new HttpRequestInfo();
            requestInfo.SignatureUrl = url;
            requestInfo.AuthenticationRequestParameters = Parameters;

            return Twitter.Post(url, Parameters.Text, requestInfo).LoadFromJson<Tweet>();
        }
        public Tweet Update(string message)
        {
            // Posts a plain tweet with no reply target, location, coordinates or user trimming.
            return Update(message, null, null, null, null, false, false);
        }

        public TweetCollection GetHome()
        {
            // Uses the cache's own PageSize as count and sets no id bounds.
            return GetHome(_Home.PageSize, null, null);
        }

        /// <summary>
        /// Returns a collection of the most recent Tweets and retweets posted by the user 
        /// and the users they follow.
        /// </summary>
        public TweetCollection GetHome(int count, long? sinceId, int? maxId)
        {
            // The cache is cleared before the fetch, so if GetStatusList throws, the cache stays
            // empty and its loaded flag keeps its earlier value.
            _Home.Clear();

            TweetCollection result = new TweetCollection();
            // The fetch fills a fresh collection passed by ref, and Profile.Id, the owning User's
            // id, selects whose timeline is read.
            Twitter.GetStatusList(ref result, StatusType.Home, count, sinceId, maxId, Profile.Id);
            _Home.AddRange(result);

            ((ICloudComponent)_Home).Parent = this;
            ((ICloudLoadInfo)_Home).LoadedFromServer = true;
            return _Home;
        }

        public TweetCollection GetUser()
        {
            return GetUser(_User.PageSize, null, null);
        }
        /// <summary>
        /// Returns a collection of the most recent Tweets posted by the user.
        /// </summary>
        public TweetCollection GetUser(int count, long? sinceId, int? maxId)
        {
            _User.Clear();

            TweetCollection result = new TweetCollection();

            Twitter.GetStatusList(ref result, StatusType.User, count, sinceId, maxId, Profile.Id);
            _User.AddRange(result);

            ((ICloudComponent)_User).Parent = this;
            ((ICloudLoadInfo)_User).LoadedFromServer = true;
            return _User;
        }

        public TweetCollection GetRetweetsOfMe()
        {
            return GetRetweetsOfMe(_RetweetsOfMe.PageSize, null, null);
        }
        /// <summary>
        /// Returns the most recent tweets authored by the user that have been retweeted by others, 
        /// and the most recent tweets (whether or not authored by the user) that have been retweeted 
        /// by the user.
        /// </summary>
        public TweetCollection GetRetweetsOfMe(int count, long? sinceId, int? maxId)
        {
            // Here the fresh collection is created before the cache is cleared; neither touches
            // the other until AddRange, so the order has no effect.
            TweetCollection result = new TweetCollection();
            _RetweetsOfMe.Clear();

            Twitter.GetStatusList(ref result, StatusType.RetweetsOfMe, count, sinceId, maxId, Profile.Id);
            _RetweetsOfMe.AddRange(result);

            ((ICloudComponent)_RetweetsOfMe).Parent = this;
            ((ICloudLoadInfo)_RetweetsOfMe).LoadedFromServer = true;
            return _RetweetsOfMe;
        }

        public TweetCollection GetMentions()
        {
            return GetMentions(_Mentions.PageSize, null, null);
        }
        /// <summary>
        /// Returns the most recent tweets that mention the user.
        /// </summary>
        public TweetCollection GetMentions(int count, long? sinceId, int? maxId)
        {
            TweetCollection result = new TweetCollection();
            _Mentions.Clear();
            Twitter.GetStatusList(ref result, StatusType.Mentions, count, sinceId, maxId, Profile.Id);
            _Mentions.AddRange(result);

            ((ICloudComponent)_Mentions).Parent = this;
            ((ICloudLoadInfo)_Mentions).LoadedFromServer = true;
            return _Mentions;
        }

        #endregion
    }
}
