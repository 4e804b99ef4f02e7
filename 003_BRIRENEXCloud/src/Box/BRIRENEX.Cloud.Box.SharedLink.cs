/*
 * A Box item's shared link: its URLs, password flag, counters, access level and permissions. The
 * unshare time is kept as ISO text and exposed as a DateTime.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class SharedLink : BoxItembase
    {
        #region Properties
        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "download_url")]
        public string DownloadUrl { get; set; }

        /// <summary>
        /// Serialized under the key vanity_url.
        /// </summary>
        [DataMember(Name = "vanity_url")]
        public string VenityUrl { get; set; }


        [DataMember(Name = "is_password_enabled")]
        public bool? IsPasswordEnabled { get; set; }

        /// <summary>
        /// Reads and writes the "unshared_at" field. The getter parses the string with
        /// Iso8601ToDateTime and the setter formats through DateTimeToIso.
        /// </summary>
        public DateTime UntrashedAt
        {
            get
            {
                return Common.Utility.Iso8601ToDateTime(this.UntrashedAtString
                     );
            }
            set
            {
                this.UntrashedAtString = Common.Utility.DateTimeToIso(value, "", "", "");
            }
        }
        [DataMember(Name = "unshared_at")]
        public string UntrashedAtString { get; set; }

        [DataMember(Name = "download_count")]
        public long? DownloadCount { get; set; }

        [DataMember(Name = "preview_count")]
        public long? PreviewCount { get; set; }

        [DataMember(Name = "access")]
        public string Access { get; set; }

        [DataMember(Name = "permissions")]
        public Permissions Permissions { get; set; }
        #endregion

    }
}
