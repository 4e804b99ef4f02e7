/*
 * Wraps one text value stored under the JSON $t key, with no conversion.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class PropertyID
    {
        [DataMember(Name = "$t")]
        public string Value
        {
            get;
            set;
        }
    }
}
