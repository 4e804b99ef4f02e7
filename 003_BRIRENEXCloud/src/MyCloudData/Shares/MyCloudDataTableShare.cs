using System.Linq;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Tables;

namespace BRIRENEX.Cloud.MyCloudData.Shares
{
    /// <summary>
    /// Entity that represents a record in the Share Metadata table
    /// </summary>
    public class MyCloudDataTableShare
    {   
        /// <summary>
        /// Constructor, set up the email to share to and the permission list
        /// </summary>
        /// <param name="email">email</param>
        /// <param name="permissions">the list if permissions</param>
        public MyCloudDataTableShare(string email, MyCloudDataTablePermissions permissions)
        {
            Email = email;
            Permissions = permissions;
        }
        /// <summary>
        /// the email of the user to share to
        /// </summary>
        public string Email { get; private set; }
        /// <summary>
        /// the permissions to share to, list of characters from the set of "C","R","U","D" cand be construction using <see cref="MyCloudDataTablePermissions"/>, for example
        /// <see cref="MyCloudDataTablePermissions.ReadWrite"/> as a shortcut to <c>MyCloudDataTablePermissions.FromString("CRUD")</c>.
        /// <seealso cref="MyCloudDataTablePermissions"/>
        /// </summary>
        public MyCloudDataTablePermissions Permissions { get; set; }

        public static explicit operator MyCloudDataTableShare(ShareModel source)
        {
            return new MyCloudDataTableShare(source.Email, MyCloudDataTablePermissions.FromString(source.Permissions));
        }
        public static explicit operator ShareModel(MyCloudDataTableShare source)
        {
            return new ShareModel()
            {
                Email = source.Email,
                Permissions = source.Permissions.ToString()
            };
        }
    }
}
