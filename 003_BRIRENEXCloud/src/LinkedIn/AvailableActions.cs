/*
 * The viewer's relation to a post or a comment: whether the viewer likes or follows it, and the
 * actions open to the viewer.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class AvailableActions : LinkedinItemBase
    {
        [DataMember(Name = "isFollowing")]
        public bool? IsFollowing { get; set; }

        [DataMember(Name = "isLiked")]
        public bool? IsLiked { get; set; }

        [DataMember(Name = "availableActions")]
        public LinkedinValues<StateHolderCollection> Actions { get; set; }
    }
}
