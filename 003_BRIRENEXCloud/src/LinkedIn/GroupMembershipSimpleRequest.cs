/*
 * The membership state to set on a group membership.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class GroupMembershipSimpleRequest : LinkedinItemBase
    {
        [DataMember(Name = "membershipState")]
        public StateHolder MembershipState { get; set; } = new StateHolder();
    }
}
