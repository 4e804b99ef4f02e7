/*
 * Minimal Box user reference with type, id, name and login. It is used for owners, creators and
 * modifiers, and User extends it.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{    
    [Serializable]
    [DataContract]
    public class UserBase :BoxItembase
    {    
        #region Properties

        [DataMember(Name = "type")]      
        public string UserType { get; set; }
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "login")]
        public string Login { get; set; }
        #endregion
    }
}
