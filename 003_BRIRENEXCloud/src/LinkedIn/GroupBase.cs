/*
 * Holds a group's id and name and loads its post lists and full profile from the service on
 * demand. Posts and MyPosts each keep one PostCollection, which is filled on the first read by
 * ReadPosts or ReadMyPosts and then reused while it is marked LoadedFromServer. Calling a Read
 * method again refreshes the same collection. More fetches the full Group profile and caches it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class GroupBase : LinkedinItemBase
    {
        private PostCollection _MyPosts;
        private PostCollection _Posts;
        protected Group _more;

        [DataMember(Name = "id", IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        public PostCollection MyPosts
        {
            get
            {
                _MyPosts = _MyPosts ?? new PostCollection();
                // A list not yet loaded triggers a service read that refills it; a loaded one is
                // returned as it is.
                _MyPosts = _MyPosts.LoadedFromServer ? _MyPosts : ReadMyPosts();
                // A parent set elsewhere is kept; otherwise the list points at this group.
                _MyPosts.Parent = _MyPosts.Parent ?? this;
                return _MyPosts;
            }

        }
    
        /// <summary>
        /// A list assigned through the setter is still read again on the first get unless it is
        /// marked LoadedFromServer.
        /// </summary>
        public PostCollection Posts
        {
            get
            {
                _Posts = _Posts ?? new PostCollection();
                _Posts = _Posts.LoadedFromServer ? _Posts : ReadPosts();
                _Posts.Parent = _Posts.Parent ?? this;
                return _Posts;
            }
            set
            {
                _Posts = value;
            }
        }
        
        /// <summary>
        /// The posts as read from or written to JSON, without loading them from the service.
        /// </summary>
        [DataMember(Name = "posts", IsRequired = false)]
        private PostCollection __posts
        {
            get { return _Posts; }
            set { _Posts = value; }
        }

        public PostCollection ReadPosts()
        {
            _Posts = _Posts ?? new PostCollection();
            _Posts.Parent = this;
            // Asks for the first page, from offset 0 with the list's current PageSize and only
            // discussion posts; the same collection instance is then refilled, so references
            // callers already hold stay valid.
            PostCollection posts = LinkedIn.GetGroupPosts(Id,0,(uint)_Posts.PageSize,null,null,PostCategory.Discussion,"");
            _Posts.Clear();
            _Posts.AddRange(posts);
            _Posts.ResultCount = posts.ResultCount;
            _Posts.ResultStart = posts.ResultStart;
            _Posts.Total = posts.Total;
            // Counts, total and cursor objects are copied along with the items, so the list
            // describes the same page as the reply.
            _Posts.CursorObjects = posts.CursorObjects;
            _Posts.LoadedFromServer = true;
            _Posts.Parent = this;
            return _Posts;
        }

        public PostCollection ReadMyPosts()
        {
            _MyPosts = _MyPosts ?? new PostCollection();
            _MyPosts.Parent = this;
            // Same refresh as ReadPosts, limited to the posts started by the user whose id
            // Person.Id gives.
            PostCollection posts = LinkedIn.ShowPostsAUserStartedForAGroup(Id, Person.Id, 0, (uint)_MyPosts.PageSize, null, PostCategory.Discussion, "");
            _MyPosts.Clear();
            _MyPosts.AddRange(posts);
            _MyPosts.ResultCount = posts.ResultCount;
            _MyPosts.ResultStart = posts.ResultStart;
            _MyPosts.Total = posts.Total;
            _MyPosts.CursorObjects = posts.CursorObjects;
            _MyPosts.LoadedFromServer = true;
            _MyPosts.Parent = this;
            return _MyPosts;
        }

        public Group More
        {
            get
            {
                // A null profile is not cached, so the next read asks again.
                _more = _more ?? LinkedIn.GetGroupProfileDetails(Id);
                return _more;
            }

        }
     }
}
