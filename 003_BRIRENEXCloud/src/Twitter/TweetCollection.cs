using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Twitter
{
    /// <summary>
    /// represents a collection contains tweets.
    /// </summary>
    public class TweetCollection : TwitterCollectionBase<Tweet>, ICursorSupport
    {
        StatusType statusType;
        /// <summary>
        /// gets or sets the status type.
        /// </summary>
        public StatusType StatusType
        {
            get { return statusType; }
            set { statusType = value; }
        }

        /// <summary>
        /// Deletes the tweet from the collection and removes it from the server.
        /// </summary>
        /// <param name="item">The tweet to delete.</param>
        public Tweet DeleteTweet(Tweet item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            item.CheckIsSaved();
            ((Statuses)Parent).DestroyStatus((long)item.Id);
            RemoveAt(IndexOf(item));
            item.ItemState = ItemState.DeletedInServer;
            return item;
        }
        /// <summary>
        /// Inserts a new tweet to the server and the collection.
        /// </summary>
        /// <param name="item">The tweet to insert.</param>
        public Tweet InsertTweet(Tweet item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            Tweet arg;
            if (item.Retweeted)
            {
                item.CheckIsSaved();
                arg = Profile.Statuses.Retweet((long)item.Id);
            }
            else if (item.Medias.Count > 0)
                arg = Profile.Statuses.UpdateWithMedia(item.Text, item.Medias, item.PossiblySensitive, item.InReplyToStatusId, null, null, item.Place.Id, true);
            else
                arg = Profile.Statuses.Update(item.Text, item.InReplyToStatusId, null, null, item.Place.Id, true, false);
            var d = IndexOf(item);
            if (d == -1)
                Insert(0, arg);
            else
                this[d] = arg;
            item.ItemState = ItemState.InsertedInServer;
            return arg;
        }
        /// <summary>
        /// Adds a new tweet to the local collection.
        /// </summary>
        public Tweet InsertItem()
        {
            var item = Insert(0);
            item.ItemState = ItemState.InsertedInClient;
            return item;
        }
        /// <summary>
        /// Deletes a tweet from the local collection.
        /// </summary>
        /// <param name="itemIndex">The index of the tweet to delete.</param>
        public Tweet DeleteItem(int itemIndex)
        {
            this[itemIndex].Delete();
            return this[itemIndex];
        }

        /// <summary>
        /// Posts changes of the tweets.
        /// </summary>
        public void Post()
        {
            foreach (var item in this.ToArray())
                item.Post();
        }

        int pageSize = 20;
        /// <summary>
        /// gets or sets the count of statuses per page which is requested from the server.
        /// </summary>
        public int PageSize
        {
            get
            {
                return CursorPageCountType == CursorPageCountType.Default ? Twitter.DefaultPageCount : pageSize;
            }
            set
            {
                pageSize = value;
            }
        }

        CursorPageCountType cursorPageCountType;
        /// <summary>
        /// gets or sets the cursor page count type.
        /// </summary>
        public CursorPageCountType CursorPageCountType
        {
            get { return cursorPageCountType; }
            set { cursorPageCountType = value; }
        }

        CursorLoadType cursorLoadType;
        /// <summary>
        /// gets or sets the cursor load type.
        /// </summary>
        public CursorLoadType CursorLoadType
        {
            get
            {
                return cursorLoadType == CursorLoadType.Default ? Twitter.LoadType : cursorLoadType;
            }
            set { cursorLoadType = value; }
        }

        /// <summary>
        /// returns true if the cursor has next; otherwise, false.
        /// </summary>
        public bool HaveNext()
        {
            return Count >= PageSize;
        }

        /// <summary>
        /// returns true if the cursor has prior; otherwise, false.
        /// </summary>
        /// <returns></returns>
        public bool HavePrior()
        {
            return CurrentPage > 0;
        }

        /// <summary>
        /// reads the next page of the statuses and appends thems to the collection if the page is not empty,
        /// returns true if the cursor has not reached to end; otherwise, false.
        /// </summary>
        public bool More()
        {
            if (CursorLoadType != CursorLoadType.Continues)
                throw new NotSupportedException("Continues load not supported when CursorLoadtype is not set to Continues");
            var NewStatusesItems = new TweetCollection();
            Twitter.GetStatusList(ref NewStatusesItems, StatusType, PageSize, null, MaxId, ((User)((ITwitterComponent)Parent).Parent).Id);
            if (NewStatusesItems.Count > 0)
            {
                CurrentPage++;
                AddRange(NewStatusesItems);
                Parent = Parent;
            }
            return HaveNext();
        }

        /// <summary>
        /// deletes the all cursored items.
        /// </summary>
        public void Clear()
        {
            CurrentPage = 0;
            base.Clear();
        }

        /// <summary>
        /// reads the next page of the statuses and replaces the existent page with the new if the page is not empty
        /// returns true if the cursor has not reached to end; otherwise, false.
        /// </summary>
        public bool Next()
        {
            if (CursorLoadType != CursorLoadType.Tracable)
                throw new NotSupportedException("Cursored load not supported when CursorLoadtype is not set to Tracable");
            var NewStatusesItems = new TweetCollection();
            Twitter.GetStatusList(ref NewStatusesItems, StatusType, PageSize, null, MaxId, ((User)((ITwitterComponent)Parent).Parent).Id);
            base.Clear();
            if (NewStatusesItems.Count > 0)
            {
                AddRange(NewStatusesItems);
                Parent = Parent;
                CurrentPage++;
            }
            return HaveNext();
        }

        /// <summary>
        /// reads the prior page of the statuses and replaces the existent page with the new if the page is not empty
        /// returns true if the cursor has not reached to end; otherwise, false.
        /// </summary>
        public bool Prior()
        {
            if (CursorLoadType != CursorLoadType.Tracable)
                throw new NotSupportedException("Cursored load not supported when CursorLoadtype is not set to Tracable");
            var NewStatusesItems = new TweetCollection();
            Twitter.GetStatusList(ref NewStatusesItems, StatusType, -PageSize, MinId, null, ((User)((ITwitterComponent)Parent).Parent).Id);
            base.Clear();
            if (NewStatusesItems.Count > 0)
            {
                AddRange(NewStatusesItems);
                Parent = Parent;
                CurrentPage--;
            }
            return HavePrior();
        }

        /// <summary>
        /// gets the lowest id of the statuses, used as the max id when the next page is requested.
        /// </summary>
        public long? MaxId
        {
            get
            {
                var arg = new long?();
                foreach (var item in this)
                    if (item.Id != null)
                        if (arg == null || item.Id < arg)
                            arg = new long?((long)item.Id);
                return arg;
            }
        }

        /// <summary>
        /// gets the highest id of the statuses.
        /// </summary>
        public long? MinId
        {
            get
            {
                var arg = new long?();
                foreach (var item in this)
                    if (item.Id != null)
                        if (arg == null || item.Id > arg)
                            arg = new long?((long)item.Id);
                return arg;
            }
        }

        Dictionary<string, object> cursorObjects = new Dictionary<string, object>();
        /// <summary>
        /// gets the cursor objects.
        /// </summary>
        public Dictionary<string, object> CursorObjects
        {
            get { return cursorObjects; }
            set { cursorObjects = value; }
        }

        int currentPage;
        /// <summary>
        /// gets the current page index starts with 0.
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Adds a new tweet to the local collection.
        /// </summary>
        /// <param name="message">The text of tweet.</param>
        /// <param name="medias">The media attchaements to send to Twitter.</param>
        public Tweet InsertItem(string message, MediaCollection medias)
        {
            return InsertItem(message, medias, true, null, null, null, true);
        }
        /// <summary>
        /// Adds a new tweet to the local collection.
        /// </summary>
        /// <param name="message">The text of tweet.</param>
        /// <param name="medias">The media attchaements to send to Twitter.</param>
        /// <param name="possiblySensitive">If you upload Tweet media that might be considered sensitive content such  as nudity, or medical procedures, you must set this value to true.</param>
        /// <param name="latitude">The location's latitude that this tweet refers to.</param>
        /// <param name="longitude">The location's longitude that this tweet refers to.</param>
        /// <param name="placeId">A place in the world. These IDs can be retrieved from GET geo/reverse_geocode.</param>
        /// <param name="displayCoordinates">Whether or not to put a pin on the exact coordinates a Tweet has been sent from.</param>
        /// <returns></returns>
        public Tweet InsertItem(string message, MediaCollection medias, bool possiblySensitive, double? latitude, double? longitude, string placeId, bool displayCoordinates)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            if (medias == null)
                throw new ArgumentNullException("medias");
            var item = InsertItem();
            item.Text = message;
            item.Medias = medias;
            item.PossiblySensitive = possiblySensitive;
            item.Place.Id = placeId;
            return item;
        }
        /// <summary>
        /// Adds a new tweet with attached media to the local collection.
        /// </summary>
        /// <param name="message">The text of tweet.</param>
        /// <param name="fileName">The name of file.</param>
        /// <param name="stream">The file stream to send to Twitter.</param>
        public Tweet InsertItem(string message, string fileName, Stream stream)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            if (stream == null)
                throw new ArgumentNullException("stream");
            var medias = new MediaCollection();
            var mem = new MemoryStream();
            stream.CopyTo(mem);
            medias.AddMedia(fileName, mem);
            return InsertItem(message, medias);
        }
        /// <summary>
        /// Adds a new tweet with attached media to the local collection.
        /// </summary>
        /// <param name="message">The text of tweet.</param>
        /// <param name="fileName">The name of the file to send to Twitter.</param>
        public Tweet InsertItem(string message, string fileName)
        {
            if (message == null)
                throw new ArgumentNullException("message");
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return InsertItem(message, fileName, fs);
            }
        }

        /// <summary>
        /// Adds a new tweet to the local collection.
        /// </summary>
        /// <param name="message">The text of tweet.</param>
        /// <param name="latitude">The location's latitude that this tweet refers to.</param>
        /// <param name="longitude">The location's longitude that this tweet refers to.</param>
        /// <param name="placeId">A place in the world. These IDs can be retrieved from GET geo/reverse_geocode.</param>
        /// <param name="displayCoordinates">Whether or not to put a pin on the exact coordinates a Tweet has been sent from.</param>
        /// <param name="trimUser">Whether or not to trim the user object of the tweet.</param>
        /// <returns></returns>
        public Tweet InsertItem(string message, double? latitude, double? longitude, string placeId, bool displayCoordinates, bool trimUser)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var item = InsertItem();
            item.Text = message;
            item.Place.Id = placeId;
            return item;
        }
        /// <summary>
        /// Adds a new tweet to the local collection.
        /// </summary>
        /// <param name="message">The text of tweet.</param>
        public Tweet InsertItem(string message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            return InsertItem(message, null, null, null, false, false);
        }

        /// <summary>
        /// Retweets the specified tweet.
        /// </summary>
        /// <param name="index">The tweet index to retweet.</param>
        public Tweet Retweet(int index)
        {
            this[index].CheckIsSaved();
            var id = this[index].Id;
            var newTweet = InsertItem();
            newTweet.Id = id;
            newTweet.Retweeted = true;
            return newTweet;
        }
    }
}
