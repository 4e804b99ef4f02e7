/*
 * One change to a Drive file (drive#change): its id, the file's id, whether the file was deleted
 * and, when it was not, the file as it is now.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class Change : GoogleItemBase
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "fileId")]
        public string FileId { get; set; }

        [DataMember(Name = "deleted")]
        public bool Deleted { get; set; }

        [DataMember(Name = "file")]
        public FileMetaData File { get; set; }
    }
}
