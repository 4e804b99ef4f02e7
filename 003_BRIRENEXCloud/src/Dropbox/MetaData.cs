/*
 * A serializable data-contract record for one server entry. The DataMember names map wire field
 * names such as "is_dir" and "thumb_exists" to properties. Nullable members let an absent field
 * stay null, and DropboxItem.LoadFromMetaData checks this before copying.
 */
namespace BRIRENEX.Cloud.Dropbox
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class MetaData : DropboxItemBase
    {
        #region Properties

        [DataMember(Name = "is_deleted")]
        public bool IsDeleted { get; set; }

        [DataMember(Name = "revision")]
        public string Revision { get; set; }

        [DataMember(Name = "rev")]
        public string Rev { get; set; }

        [DataMember(Name = "thumb_exists")]
        public bool? ThumbExists { get; set; }

        [DataMember(Name = "bytes")]
        public long? Bytes { get; set; }

        /// <summary>
        /// Kept as a string. DropboxItem turns it into a DateTime through Utility.StandardDayFormat
        /// and writes it back with Utility.DatetimeToStandardString.
        /// </summary>
        [DataMember(Name = "modified")]
        public string Modified { get; set; }

        [DataMember(Name = "path")]
        public string Path { get; set; }

        [DataMember(Name = "is_dir")]
        public bool? IsDir { get; set; }

        [DataMember(Name = "icon")]
        public string Icon { get; set; }

        [DataMember(Name = "root")]
        public string Root { get; set; }

        [DataMember(Name = "mime_type")]
        public string MimeType { get; set; }

        [DataMember(Name = "client_mtime")]
        public string ClientMTime { get; set; }

        [DataMember(Name = "hash")]
        public string Hash { get; set; }

        /// <summary>
        /// A string next to the numeric Bytes; DropboxItem reads only Bytes.
        /// </summary>
        [DataMember(Name = "size")]
        public string Size { get; set; }

        /// <summary>
        /// Nested entries, in the shape that DropboxItemCollection.LoadFromMetaData takes.
        /// </summary>
        [DataMember(Name = "contents")]
        public MetaDataCollection Contents { get; set; }

        #endregion Properties

        #region Methods

        public MetaData()
            : base()
        {
        }

        #endregion Methods
    }
}
