/*
 * Wraps the contacts response, whose "feed" key is read into an Items object.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable()]
    [DataContract()]
    public class Contacts : GoogleContactsItemBase
    {
        [DataMember(Name = "feed")]
        public Items Items { get; set; }
    }
}
