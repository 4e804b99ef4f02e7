/*
 * Data contract for a saved or applied job: two flags, the bookmarked Job itself and the time it
 * was saved, kept as a string.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class JobBookmark : LinkedinItemBase
    {
        /// <summary>
        /// Nullable so a missing flag stays null, keeping "not reported" distinct from false.
        /// </summary>
        [DataMember(Name="isApplied")]
        public bool? IsApplied
        {
            get;
            set;
        }

        [DataMember(Name="isSaved")]
        public bool? IsSaved
        {
            get;
            set;
        }

        [DataMember(Name="job")]
        public Job Job
        {
            get;
            set;
        }

        [DataMember(Name="savedTimestamp")]
        public String SavedTimeStamp
        {
            get;
            set;
        }
    }
}
