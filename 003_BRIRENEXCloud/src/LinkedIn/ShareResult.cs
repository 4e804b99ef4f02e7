/*
 * Data contract for a share as read back from the service. It holds the author, comment, id,
 * resolved content, visibility, timestamp and the source application.
 */
using System;
using BRIRENEX.Cloud.Base;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public sealed class ShareResult : LinkedinItemBase
    {
        [DataMember(Name="author")]
        public PersonBase Author
        {
            get;
            set;
        }

        [DataMember(Name="comment")]
        public String Comment
        {
            get;
            set;
        }

        [DataMember(Name="id")]
        public String Id
        {
            get;
            set;
        }


        /// <summary>
        /// Uses ShareResultContent, which adds resolved, shortened and thumbnail URLs to what was
        /// submitted.
        /// </summary>
        [DataMember(Name="content")]
        public ShareResultContent Content
        {
            get;
            set;
        }

        /// <summary>
        /// Visibility reuses the CodeNName code/name pair, the same shape a share request sends.
        /// </summary>
        [DataMember(Name="visibility")]
        public CodeNName Visibility
        {
            get;
            set;
        }

        /// <summary>
        /// Timestamp kept as a string; any parsing is left to callers.
        /// </summary>
        [DataMember(Name="timestamp")]
        public String TimeStamp
        {
            get;
            set;
        }

        [DataMember(Name="source")]
        public SharedContentSource Source
        {
            get;
            set;
        }
    }
}
