/*
 * A permission on a Drive file (drive#permission): the role granted, to whom (the account type and
 * its value: an e-mail address, a domain, or "me") and any additional roles. Roles and types are
 * sent and read as Drive's lower-case words.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class UserPermission : UserPermissionBase
    {
        public GoogleDriveRole Role { get; set; }

        public GoogleAccountType PermissionType { get; set; }

        [DataMember(Name = "role")]
        private string RoleText
        {
            get { return Role.ToString().ToLower(); }
            set { Role = (GoogleDriveRole)Enum.Parse(typeof(GoogleDriveRole), value, true); }
        }

        [DataMember(Name = "type")]
        private string PermissionTypeText
        {
            get { return PermissionType.ToString().ToLower(); }
            set { PermissionType = (GoogleAccountType)Enum.Parse(typeof(GoogleAccountType), value, true); }
        }

        [DataMember(Name = "value")]
        public string Value { get; set; }

        [DataMember(Name = "additionalRoles")]
        public StringList AdditionalRoles { get; set; }
    }
}
