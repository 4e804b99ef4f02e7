/*
 * Data contracts that map JSON responses about photos onto objects: a photo's comments, its info,
 * photosets, tags and geographic location. The response wrappers FlickrComments, FlickrPhoto,
 * FlickrPhotoSets and FlickrLocation derive from FlickrItemBase and each holds one named payload.
 * Where a member is mapped through a protected property, the public getter replaces a missing
 * value with an empty instance and stores it. Callers can therefore walk Comments.Items without
 * null checks, and every later read returns the same list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Flickr
{

    [Serializable]
    [DataContract]
    public class Comment
    {
        [DataMember(Name="id")]
        public string Id { get; set; }

        [DataMember(Name = "author")]
        public string AuthorId { get; set; }

        [DataMember(Name = "authorname")]
        public string Author { get; set; }

        [DataMember(Name = "created")]
        public string Created { get; set; }


        [DataMember(Name = "_content")]
        public string Content { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Comments
    {
        [DataMember(Name = "comment")]
        protected List<Comment> _items { get; set; }

        public List<Comment> Items
        {
            get
            {
                // The new list is stored, so items added to it persist across reads.
                _items = _items == null ?  new List<Comment>() : _items;

                return _items;
            }
        }
    }

    [Serializable]
    [DataContract]
    public class FlickrComments : FlickrItemBase
    {

        [DataMember(Name = "comments")]
        protected Comments _comments { get; set; }

        public Comments Comments
        {
            get
            {
                _comments = _comments == null ? new Comments() : _comments;

                return _comments;
            }
        }
    }

    [Serializable]
    [DataContract]
    public class FlickrPhoto:FlickrItemBase
    {
        [DataMember(Name = "photo")]
        public PhotoInfo Photo { get; set; }
    }

    [Serializable]
    [DataContract]
    public class FlickrPhotoSets : FlickrItemBase
    {
        [DataMember(Name = "photosets")]
        public PhotoSets PhotoSets { get; set; }
    }

    [Serializable]
    [DataContract]
    public class Info
    {
        [DataMember(Name = "tag")]
        public List<Tag> Items { get; set; }
    }


    [Serializable]
    [DataContract]
    public class FlickrLocation : FlickrItemBase
    {
        [DataMember(Name = "photo")]
        public PhotoLocation Location { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PhotoLocation
    {
        [DataMember(Name = "latitude")]
        public float Latitude { get; set; }


        [DataMember(Name = "longitude")]
        public float Longitude { get; set; }
    }


}
