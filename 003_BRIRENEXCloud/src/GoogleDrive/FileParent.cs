/*
 * A parent folder of a Drive file (drive#parentReference).
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    /// <summary>
    /// Only DataMember properties take part in serialization, under Drive's JSON field names.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FileParent : GoogleItemBase
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "kind")]
        public string Kind { get; set; }

        /// <summary>
        /// Drive's isRoot flag: true when this parent is the root folder.
        /// </summary>
        [DataMember(Name = "isRoot")]
        public bool IsRoot { get; set; }
    }
}
