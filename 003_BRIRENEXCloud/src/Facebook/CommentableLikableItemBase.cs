using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Common;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    [Serializable(), DataContract()]
    public abstract class CommentableLikableItemBase : FacebookItemBase, ILikable
    {
        private UserActivityCollection likeCollection = new UserActivityCollection();

        private CommentCollection commentCollection = new CommentCollection();

        /// <summary>
        /// Comments on this item.
        /// </summary>
        [DataMember(Name = "comments", IsRequired = false)]
        protected FacebookDataObject<CommentCollection> _Comments
        {
            get;
            set;
        }

        /// <summary>
        /// Users who like this item.
        /// </summary>
        [DataMember(Name = "likes", IsRequired = false)]
        protected FacebookDataObject<UserActivityCollection> _Likes
        {
            get;
            set;
        }

        /// <summary>
        /// Likes the item.
        /// </summary>
        public bool Like()
        {
            return Facebook.Like(Id);
        }

        /// <summary>
        /// Undoes a like operation.
        /// </summary>
        public bool Unlike()
        {
            return Facebook.Unlike(Id);
        }

        public UserActivityCollection Likes
        {
            get
            {
                likeCollection = likeCollection ?? new UserActivityCollection();
                likeCollection = !((ICloudLoadInfo)likeCollection).LoadedFromServer ? ReadLikes() : likeCollection;
                return likeCollection;
            }
        }

        /// <summary>
        /// Returns people who like the post.
        /// </summary>
        /// <returns>People who like the post</returns>
        public UserActivityCollection ReadLikes()
        {
            likeCollection = likeCollection ?? new UserActivityCollection();
            var likers = Facebook.ReadLikes(Id, null);
            likeCollection.Clear();
            likeCollection.AddRange(likers);
            ((ICloudComponent)likeCollection).Parent = this;
            return likeCollection;
        }

        /// <summary>
        /// When a cloud object is being added, the client needs to provide a parent which accepts that object. Once added to that cloud object,
        /// this method gets called by which the cloud object can set any associated objects' parents to itself. For example, when a UserProfile
        /// object is added to Friends collection of Facebook object, Friends collection's SetChildParent() is called. Now it is required to set
        /// the parent of all existig and new child items to itself.
        /// </summary>
        protected override void SetParent()
        {
            commentCollection = commentCollection ?? new CommentCollection();
            likeCollection = likeCollection ?? new UserActivityCollection();
            commentCollection.Clear();
            likeCollection.Clear();
            Facebook.LoadCollectionData<CommentCollection>(_Comments, commentCollection, this);
            Facebook.LoadCollectionData<UserActivityCollection>(_Likes, likeCollection, this);
        }

        public CommentCollection Comments
        {
            get
            {
                commentCollection = commentCollection ?? new CommentCollection();
                commentCollection = !((ICloudLoadInfo)commentCollection).LoadedFromServer ? ReadComments() : commentCollection;
                return commentCollection;
            }
        }

        /// <summary>
        /// Recommended. Returns a list of comments for a given comment ID.
        /// </summary>
        public CommentCollection ReadComments()
        {
            commentCollection = commentCollection ?? new CommentCollection();
            commentCollection.Clear();
            CommentCollection comments = Facebook.ReadComments(Id, null);
            commentCollection.AddRange(comments);
            ((ICloudComponent)commentCollection).Parent = this;
            return commentCollection;
        }

    }
}
