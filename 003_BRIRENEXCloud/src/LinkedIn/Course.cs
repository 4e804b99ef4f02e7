/*
 * A course on a member's profile.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Maps "id", "name" and "number"; Number is kept as a string, so leading zeros or letters in a
    /// course number survive.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Course : LinkedinItemBase
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "number")]
        public string Number { get; set; }
    }
}
