/*
 * Full Box user record: the UserBase identity plus dates, role, language, storage quota and
 * limits, status and profile fields. It also holds a folder collection that Init builds, not the
 * serializer, with one default folder already in it.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class User : UserBase
    {
        /// <summary>
        /// Not a data member, so it isn't serialized. It stays null until Init runs.
        /// </summary>
        protected BoxFolderCollection _folders;

        #region Properties
        /// <summary>
        /// Parsed from CreatedAtString on every read; read-only.
        /// </summary>
        public DateTime CreatedAt
        {
            get
            {
                return Common.Utility.Iso8601ToDateTime(this.CreatedAtString
                     );
            }
        }
        [DataMember(Name = "created_at")]
        public string CreatedAtString { get; set; }

        public DateTime ModifiedAt
        {
            get
            {
                return Common.Utility.Iso8601ToDateTime(this.ModifiedAtString
                     );
            }
        }
        [DataMember(Name = "modified_at")]
        public string ModifiedAtString { get; set; }

        [DataMember(Name = "role")]
        public string RoleString { get; set; }

        [DataMember(Name = "language")]
        public string LanguageString { get; set; }

        [DataMember(Name = "space_amount")]
        public long? SpaceAmount { get; set; }

        [DataMember(Name = "space_used")]
        public long? SpaceUsed { get; set; }

        [DataMember(Name = "max_upload_size")]
        public long? MaxUploadSize { get; set; }

        [DataMember(Name = "can_see_managed_users")]
        public bool? CanSeeManagedUsers { get; set; }

        [DataMember(Name = "is_sync_enabled")]
        public bool? IsSyncEnabled { get; set; }

        public UserStatus Status
        {
            get
            {
                var ret = UserStatus.None;
                // Parsing ignores case. A null or unknown status gives None.
                if (!Enum.TryParse(this.StatusString, true, out ret)) ret = UserStatus.None;
                return ret;
            }
            set
            {
                // For example, None is written as "none".
                this.StatusString = value.ToString().ToLower();
            }
        }
        [DataMember(Name = "status")]
        public string StatusString { get; set; }

        [DataMember(Name = "job_title")]
        public string JobTitle { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "address")]
        public string Address { get; set; }

        [DataMember(Name = "avatar_url")]
        public string AvatarUrl { get; set; }

        [DataMember(Name = "is_exempt_from_device_limits")]
        public bool? IsExemptFromDeviceLimits { get; set; }

        [DataMember(Name = "is_exempt_from_login_verification")]
        public bool? IsExemptFromLoginVerification { get; set; }

        /// <summary>
        /// Serialized under the key enterprise and typed as UserBase.
        /// </summary>
        [DataMember(Name = "enterprise")]
        public UserBase Enterpriese { get; set; }

        [DataMember(Name = "my_tags")]
        public Common.StringList MyTags { get; set; }

        /// <summary>
        /// Null until Init has run, for example when Parent is first assigned through
        /// ICloudComponent.
        /// </summary>
        public BoxFolderCollection Folders
        {
            get
            {
                return _folders;
            }
        }
        #endregion


        #region Methods
        protected override void Init()
        {
            base.Init();
            // Each Init call replaces the collection, so folders added earlier are dropped.
            _folders = new BoxFolderCollection(this);
            // Every user starts with an entry for "0" whose DisplayText is "Default".
            _folders.Add("0").DisplayText = "Default";
        }
        #endregion

    }
}
