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
        private StateHolder _membershipState;

        [DataMember(Name = "membershipState")]
        public StateHolder MembershipState
        {
            get { return _membershipState = _membershipState ?? new StateHolder(); }
            set { _membershipState = value; }
        }
    }
}
