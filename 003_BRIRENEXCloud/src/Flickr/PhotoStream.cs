/*
 * Data contracts for photo, photoset, photo stream and upload responses. PhotoInfo builds values
 * from mapped fields: FileName joins the title and the original format, and Tags reaches the tag
 * list through an Info wrapper. PhotoUploadResult is mapped as an XML rsp element with an empty
 * namespace, unlike the other types here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Flickr
{
    [Serializable]
    [DataContract]
    public class Photo
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "secret")]
        public string Secret { get; set; }

        [DataMember(Name = "server")]
        public string Server { get; set; }

        [DataMember(Name = "isprimary")]
        public string Primary { get; set; }

        [DataMember(Name = "owner")]
        public string Owner { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

    }

    [Serializable]
    [DataContract]
    public class PhotoInfo
    {
        [DataMember(Name = "title")]
        public PropertyValue Title { get; set; }

        [DataMember(Name = "originalformat")]
        protected string format { get; set; }
        
        public string FileName
        {
            // For example, a title value of beach and a format of jpg give beach.jpg.
            get {return Title.Value + "." +  format; }
        }

        [DataMember(Name = "description")]
        public PropertyValue Description { get; set; }

        [DataMember(Name = "tags")]
        protected Info _tags { get; set; }
        public List<Tag> Tags
        {
            get
            {
                // A missing tags element yields an empty Info whose Items is still null, so Tags
                // can return null.
                _tags = _tags == null ? new Info() : _tags;
                return _tags.Items;
            }
        }
    }
    [Serializable]
    [DataContract]
    public class Photos
    {

        [DataMember(Name = "photo")]
        public List<Photo> Items { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PhotoSetItem:FlickrItemBase
    {
        [DataMember(Name = "photoset")]
        public Photos PhotoSet { get; set; }

    }
    [Serializable]
    [DataContract]
    public class PhotoSets
    {
        
        [DataMember(Name = "photoset")]
        public List<PhotoSet> Items { get; set; }
        
    }
    [Serializable]
    [DataContract]
    public class PhotoStream :FlickrItemBase
    {
            [DataMember(Name = "photos")]
            public Photos Stream { get; set; }
    }
    [Serializable]
    [DataContract(Name="rsp", Namespace="")]
    public class PhotoUploadResult
    {
        [DataMember(Name="photoid")]
        public string Id { get; set; }
    }
}
