/*
 * Declares the Box component interface, which exposes its BoxDrive, and choices for shared link
 * access, sync state, enterprise role and user status.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Box
{
    public interface IBoxComponent : ICloudComponent
    {
        BoxDrive Box { get; }
    }

    public enum SharedLinkAccess
    {
        Open,
        Company,
        Collaborators,
        None
    }

    public enum SyncState
    {
        Synced,
        NotSynced,
        PartiallySynced,
        None
    }

    public enum UserEnterpriseRole
    {
        Admin,
        CoAdmin,
        User
    }

    public enum UserStatus
    {
        Active,
        InActive,
        None
    }
}
