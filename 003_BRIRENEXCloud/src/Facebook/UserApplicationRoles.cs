/*
 * Data contract pairing a user id string with a role string, read from the user and role members.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
    [Serializable, DataContract]
    public class UserApplicationRoles : FacebookItemBase
    {
        [DataMember(Name = "user")]
        public string UserId { get; set; }
        [DataMember(Name = "role")]
        public string Role { get; set; }
    }
}
