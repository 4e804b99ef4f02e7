/*
 * Adds a JSON id field to the parent-linked contact item base.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class ProfileBase : GoogleContactsItemBase
    {
        [DataMember(Name = "id")]
        public string Id
        {
            get;
            set;
        }
    }
}
