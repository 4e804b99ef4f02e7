using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public sealed class ShareRequest : LinkedinItemBase
    {
        /// <summary>
        /// Message that the member has added for this share
        /// </summary>
        [DataMember(Name = "comment")]
        public String Comment
        {
            get;
            set;
        }

        /// <summary>
        /// Content and associated metadata of the article or content to be shared
        /// </summary>
        [DataMember(Name = "content")]
        public ShareContent Content
        {
            get
            {
                ShareContents = ShareContents == null ? new ShareContent() : ShareContents;
                return ShareContents;
            }
            set
            {
                ShareContents = value;
            }
        }

        /// <summary>
        /// Indication of which connections this message should be shown to
        /// </summary>
        [DataMember(Name = "visibility")]
        public CodeNName Visibility
        {
            get
            {
                return visibility == null ? visibility = new CodeNName() : visibility;
            }
            set
            {
                visibility = value;
            }
        }

        private ShareContent ShareContents;
        private CodeNName visibility;
    }
}
