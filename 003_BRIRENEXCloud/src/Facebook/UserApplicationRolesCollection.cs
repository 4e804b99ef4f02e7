/*
 * Typed collection of UserApplicationRoles items, with no members beyond its base.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    public class UserApplicationRolesCollection : FacebookCollectionBase<UserApplicationRoles>
    {
    }
}
