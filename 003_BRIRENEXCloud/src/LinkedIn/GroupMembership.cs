/*
 * Maps one membership record: the member, the group, the membership state, and the member's
 * notification and display settings for that group. Init points the group back at this membership,
 * so the group must be present when Init runs.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class GroupMembership : LinkedinItemBase
    {
        public GroupMembership()
        {
            _Group = new GroupBase();
            MembershipState = new StateHolder();
        }

        [DataMember(Name = "person", IsRequired = false)]
        public PersonBase MemberPerson { get; set; }

        private GroupBase _Group;

        /// <summary>
        /// Uses a plain backing field; the group's Parent is set only by Init.
        /// </summary>
        [DataMember(Name = "group", IsRequired = false)]
        public GroupBase Group
        {
            get
            {
                return _Group;
            }
            set
            {
                _Group = value;
            }
        }

        [DataMember(Name = "membershipState", IsRequired = false)]
        public StateHolder MembershipState { get; set; }

        /// <summary>
        /// Nullable settings stay null when the reply leaves them out, so an unset value differs
        /// from false.
        /// </summary>
        [DataMember(Name = "showGroupLogoInProfile", IsRequired = false)]
        public Nullable<bool> ShowGroupLogoInProfile { get; set; }

        [DataMember(Name = "allowMessagesFromMembers", IsRequired = false)]
        public Nullable<bool> AllowMessagesFromMembers { get; set; }
        private StateHolder _EmailDigestFrequency;

        /// <summary>
        /// Reading this never yields null: a missing value is replaced by an empty StateHolder,
        /// which is then kept.
        /// </summary>
        [DataMember(Name = "emailDigestFrequency", IsRequired = false)]
        public StateHolder EmailDigestFrequency
        {
            get
            {
                _EmailDigestFrequency = _EmailDigestFrequency ?? new StateHolder();
                return _EmailDigestFrequency;
            }
            set
            {
                _EmailDigestFrequency = value;
            }
        }

        [DataMember(Name = "emailAnnouncementsFromManagers", IsRequired = false)]
        public Nullable<bool> EmailAnnouncementsFromManagers { get; set; }

        [DataMember(Name = "emailForEveryNewPost", IsRequired = false)]
        public Nullable<bool> EmailForEveryNewPost { get; set; }

        protected override void Init()
        {
            Group.Parent = this;
        }
    }
}
