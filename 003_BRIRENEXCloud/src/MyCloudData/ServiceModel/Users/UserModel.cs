using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.MyCloudData.ServiceModel.Users
{
    /// <summary>
    /// Entity represntin a User.
    /// </summary>
    [DataContract]
    [Serializable]
    public class UserModel
    {

        /// <summary>
        /// User's Company.
        /// </summary>
        [DataMember(Name = "company", IsRequired = false)]
        public string Company { get; set; }

        /// <summary>
        /// User's Email.
        /// </summary>
        [DataMember(Name = "email", IsRequired = false)]
        public string Email { get; set; }

        /// <summary>
        /// User's First Name.
        /// </summary>
        [DataMember(Name = "firstname", IsRequired = false)]
        public string FirstName { get; set; }

        /// <summary>
        /// User's Last Name.
        /// </summary>
        [DataMember(Name = "name", IsRequired = false)]
        public string LastName { get; set; }

        /// <summary>
        /// Our Id for this User.
        /// </summary>
        [DataMember(Name = "id", IsRequired = false)]
        public int UserId { get; set; }

        /// <summary>
        /// Unused, you can leave it null.
        /// </summary>
        [DataMember(Name = "permissions", IsRequired = false)]
        public string Permissions { get; set; }

        /// <summary>
        /// Type of user (free vs premium)
        /// </summary>
        /// <remarks>OBSOLETE: This property isn't really used anywhere</remarks>
        [DataMember(Name = "status", IsRequired = false)]
        public string UserType { get; set; }
    }
}
