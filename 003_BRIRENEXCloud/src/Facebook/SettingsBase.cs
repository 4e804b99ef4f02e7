/*
 * Data-contract pair of a setting name and its value, both kept as raw strings from the server.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
    [Serializable]
    [DataContract]
    public class SettingsBase : FacebookItemBase
    {
        [DataMember(Name = "setting")]
        public string Settings { get; set; }

        [DataMember(Name = "value")]
        public string value { get; set; }
    }
}
