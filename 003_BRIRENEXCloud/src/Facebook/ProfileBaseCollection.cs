/*
 * Typed collection of profiles, which Page fills through ReadAdmins.
 */
namespace BRIRENEX.Cloud.Facebook
{
    public class ProfileBaseCollection : FacebookCollectionBase<ProfileBase>
    {
    }
}
