/*
 * Data contract for one entry in a network update feed: whether it can be commented on or liked,
 * its timestamp, its key, its type and the nested content.
 */
using System;
using BRIRENEX.Cloud.Base;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class NetworkUpdates
    {
        [DataMember(Name="isCommentable")]
        public Nullable<bool> IsCommentable
        {
            get;
            set;
        }

        [DataMember(Name="isLikable")]
        public Nullable<bool> IsLikable
        {
            get;
            set;
        }

        /// <summary>
        /// Numeric timestamp kept as a raw long; any conversion to a date is left to callers.
        /// </summary>
        [DataMember(Name="timestamp")]
        public Nullable<long> Timestamp
        {
            get;
            set;
        }

        [DataMember(Name="updateContent")]
        public UpdateContent UpdateContent
        {
            get;
            set;
        }

        /// <summary>
        /// Key identifying this update, the same key kind that ShareResponse returns for a new
        /// share.
        /// </summary>
        [DataMember(Name="updateKey")]
        public String UpdateKey
        {
            get;
            set;
        }

        /// <summary>
        /// Type kept as raw text; callers must compare against the strings the service sends.
        /// </summary>
        [DataMember(Name="updateType")]
        public String UpdateType
        {
            get;
            set;
        }
    }
}
