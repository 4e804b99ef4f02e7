/*
 * The permissions of a Drive file (the "items" of drive#permissionList).
 */
namespace BRIRENEX.Cloud.GoogleDrive
{
    public class UserPermissionCollection : GoogleCollectionBase<UserPermission>
    {
    }
}
