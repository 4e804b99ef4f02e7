/*
 * Maps a profile response to its id and to a username held in a PropertyValue.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Flickr
{
    [Serializable]
    [DataContract]
    public class Profile
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "username")]
        public PropertyValue UserName { get; set; }
    }
}
