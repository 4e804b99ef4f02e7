/*
 * Full file record from Box: the shared item metadata of FileMetaDataBase plus the SHA-1, version
 * number, comment count and lock, all kept as raw strings.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class FileMetaData : FileMetaDataBase
    {
        #region Properties        

        [DataMember(Name = "sha1")]
        public string SHA1 { get; set; }

        [DataMember(Name = "version_number")]
        public string VersionNumber { get; set; }

        [DataMember(Name = "comment_count")]
        public string CommentCount { get; set; }

        [DataMember(Name = "lock")]
        public string Lock { get; set; }
        #endregion

    }
}
