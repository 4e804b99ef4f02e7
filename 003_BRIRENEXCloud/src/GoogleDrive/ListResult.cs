/*
 * A Drive list reply: its "items" read as the collection T.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class ListResult<T> where T : class
    {
        [DataMember(Name = "items")]
        public T Items { get; set; }
    }
}
