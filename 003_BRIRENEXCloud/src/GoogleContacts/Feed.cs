/*
 * Holds a groups feed whose "entry" array is read as a list of Group items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable()]
    [DataContract()]
    public class Feed
    {
        [DataMember(Name = "entry")]
        public List<Group> Items
        { get; set; }
    }
}
