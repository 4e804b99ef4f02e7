/*
 * The viewer's relation to a group: the viewer's membership state.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class GroupRelationToViewer : LinkedinItemBase
    {
        [DataMember(Name = "membershipState")]
        public StateHolder MembershipState { get; set; }
    }
}
