using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Twitter
{
    /// <summary>
    /// the users collection that obtained from the statuses.
    /// </summary>
    public class UserCollection : TwitterCollectionBase<User>, ICursorSupport
    {
        private Dictionary<string, object> cursorObjects = new Dictionary<string, object>();
        private int pageSize = 20;
        /// <summary>
        /// gets or sets the result type for friends, follwers
        /// </summary>
        public FriendsResultType ResultType { get; set; }
        /// <summary>
        /// gets or sets the cursor size.
        /// </summary>
        public int CursorSize { get; set; }

        /// <summary>
        /// returns true if the cursor has next; otherwise, false.
        /// </summary>
        public bool HaveNext()
        {
            return CursorObjects.ContainsKey("next") && CursorObjects["next"] != null;
        }

        /// <summary>
        /// returns true if the cursor has prior; otherwise, false.
        /// </summary>
        /// <returns></returns>
        public bool HavePrior()
        {
            return CursorObjects.ContainsKey("prior") && CursorObjects["prior"] != null;
        }

        /// <summary>
        /// gets or sets a value represents the count of the items that will be loaded at one request.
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
        /// reads the next page of the users and appends thems to the collection if the page is not empty,
        /// returns true if the cursor has not reached to end; otherwise, false.
        /// </summary>
        public bool More()
        {
            if (CursorLoadType != CursorLoadType.Continues)
                throw new NotSupportedException("Continues load not supported when CursorLoadtype is not set to Continues");
            var users = Twitter.GetFriends(ResultType, Profile.Id, new long?(CursorObjects.ContainsKey("next") ? (long)CursorObjects["next"] : -1L), new long?(PageSize), false, true);
            if (users.Count > 0)
            {
                AddRange(users);
                CursorObjects = users.CursorObjects;
                Parent = Parent;
                CurrentPage++;
            }
            return CursorObjects.ContainsKey("next") && CursorObjects["next"] != null;
        }

        /// <summary>
        /// reads the next page of the users and replaces the existent page with the new if the page is not empty
        /// returns true if the cursor has not reached to end; otherwise, false.
        /// </summary>
        public bool Next()
        {
            if (CursorLoadType != CursorLoadType.Tracable)
                throw new NotSupportedException("Cursored load not supported when CursorLoadtype is not set to Tracable");
            var users = Twitter.GetFriends(ResultType, Profile.Id, new long?(CursorObjects.ContainsKey("next") ? (long)CursorObjects["next"] : -1L), new long?(PageSize), false, true);
            if (users.Count > 0)
            {
                Clear();
                AddRange(users);
                CursorObjects = users.CursorObjects;
                Parent = Parent;
                CurrentPage++;
            }
            return CursorObjects.ContainsKey("next") && CursorObjects["next"] != null;
        }

        /// <summary>
        /// reads the prior page of the users and replaces the existent page with the new if the page is not empty
        /// returns true if the cursor has not reached to end; otherwise, false.
        /// </summary>
        public bool Prior()
        {
            if (CursorLoadType != CursorLoadType.Tracable)
                throw new NotSupportedException("Cursored load not supported when CursorLoadtype is not set to Tracable");
            var users = Twitter.GetFriends(ResultType, Profile.Id, new long?(CursorObjects.ContainsKey("prior") ? (long)CursorObjects["prior"] : -1L), new long?(PageSize), false, true);
            if (users.Count > 0)
            {
                Clear();
                AddRange(users);
                CursorObjects = users.CursorObjects;
                Parent = Parent;
                CurrentPage--;
            }
            return CursorObjects.ContainsKey("prior") && CursorObjects["prior"] != null;
        }

        /// <summary>
        /// gets the cursor objects.
        /// </summary>
        public Dictionary<string, object> CursorObjects
        {
            get { return cursorObjects; }
            set { cursorObjects = value; }
        }

        /// <summary>
        /// gets the current page index.
        /// </summary>
        public int CurrentPage { get; set; }


        /// <summary>
        /// Deletes the specified user from the UserCollection.
        /// </summary>
        /// <param name="item">The user to delete.</param>
        public User DeleteUser(User item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            item.CheckIsSaved();
            Twitter.DestroyFriendship((long)item.Id);
            RemoveAt(IndexOf(item));
            return item;
        }
        /// <summary>
        /// Inserts the specified user to the UserCollection at the first.
        /// </summary>
        /// <param name="item">The user to insert.</param>
        public User InsertUser(User item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            dynamic args = item.Id != null ? Twitter.CreateFriendship((long)item.Id, item.FollowingThisUser) : Twitter.CreateFriendship(item.ScreenName, item.FollowingThisUser);
            if (IndexOf(item) == -1)
                Insert(0, args);
            else
                this[IndexOf(item)] = args;
            return args;
        }
        /// <summary>
        /// Updates the specified user from the UserCollection.
        /// </summary>
        /// <param name="item">The user to update.</param>
        public User UpdateUser(User item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            item.CheckIsSaved();
            dynamic args = item.Id == 0 ? Twitter.UpdateFriendship(item.ScreenName, true, item.FollowingThisUser) : Twitter.UpdateFriendship((long)item.Id, true, item.FollowingThisUser);
            if (IndexOf(item) == -1)
                Insert(0, args);
            else
                this[IndexOf(item)] = args;
            return args;
        }

        /// <summary>
        /// Loads all the users from the server and returns a new UserCollection.
        /// </summary>
        public UserCollection LoadAll()
        {
            var users = new UserCollection();
            var IdItems = new Dictionary<int, long>();
            for (var i = 0; i < Count; i++)
            {
                var userItem = this[i];
                if (string.IsNullOrEmpty(userItem.IdStr) && userItem.Id != null)
                    IdItems.Add(i, (long)userItem.Id);
                if (IdItems.Count > 99 ||
                    i == Count - 1)
                {
                    var loadedUsers = Twitter.UserLookup(IdItems.Select(c => c.Value).ToList(), true);
                    foreach (var intValue in IdItems.Select(c => c.Key).ToList())
                    {
                        var loadedUser = loadedUsers.FirstOrDefault(val => val.Id == this[intValue].Id);
                        if (loadedUser != null)
                            this[intValue] = loadedUser;
                        IdItems.Clear();
                    }
                    foreach (var item in loadedUsers)
                        users.Add(item);
                }
            }
            return users;
        }

        /// <summary>
        /// Adds a new following record to the local collection.
        /// </summary>
        /// <param name="screenName">The screen name of the target user.</param>
        /// <param name="following">True to enable receiving of target user's tweets on mobile; otherwise, false.</param>
        /// <returns>A new following record.</returns>
        public User InsertItem(string screenName, bool following)
        {
            var item = new User();
            item.ItemState = ItemState.InsertedInClient;
            item.ScreenName = screenName;
            item.FollowingThisUser = following;
            Insert(0, item);
            return item;
        }

        /// <summary>
        /// Updates a following record of the local collection.
        /// </summary>
        /// <param name="index">The following record index.</param>
        /// <param name="following">True to enable receiving of target user's tweets on mobile; otherwise, false.</param>
        /// <returns>The target following record.</returns>
        public User UpdateItem(int index, bool following)
        {
            this[index].ItemState = ItemState.UpdatedInClient;
            this[index].FollowingThisUser = following;
            return this[index];
        }

        /// <summary>
        /// Deletes the specified following record from the local collection.
        /// </summary>
        /// <param name="index">The index of the following record to delete.</param>
        public User DeleteItem(int index)
        {
            this[index].Delete();
            return this[index];
        }
    }
}
