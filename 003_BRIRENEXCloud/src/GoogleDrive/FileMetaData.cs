/*
 * A Drive v2 file resource (drive#file): title, description, type, size, dates, the address of its
 * content (downloadUrl) and of its page (alternateLink). The dates come as RFC 3339 text.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class FileMetaData : FileMetaDataBase
    {
        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "mimeType")]
        public string MimeType { get; set; }

        [DataMember(Name = "fileSize")]
        public string FileSize { get; set; }

        [DataMember(Name = "downloadUrl")]
        public string DownloadUrl { get; set; }

        [DataMember(Name = "alternateLink")]
        public string AlternateLink { get; set; }

        [DataMember(Name = "createdDate")]
        private string CreatedDateText { get; set; }

        [DataMember(Name = "modifiedDate")]
        private string ModifiedDateText { get; set; }

        public DateTime? CreatedDate
        {
            get { return String.IsNullOrEmpty(CreatedDateText) ? (DateTime?)null : BRIRENEXBase.WLToDateTime(CreatedDateText); }
        }

        public DateTime? ModifiedDate
        {
            get { return String.IsNullOrEmpty(ModifiedDateText) ? (DateTime?)null : BRIRENEXBase.WLToDateTime(ModifiedDateText); }
        }
    }
}
