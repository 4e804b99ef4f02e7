/*
 * A Drive permission id (drive#permissionId), as GetIdForEmail returns it; UserPermission adds the
 * rest of the permission.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class UserPermissionBase : GoogleItemBase
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }
    }
}
