/*
 * Inventor contract whose Profile property carries the JSON "person" value as a plain string, plus
 * a collection contract listing inventors.
 */
using System;
using BRIRENEX.Cloud.Base;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class Inventor : IdBase
    {
        [DataMember(Name = "person")]
        public String Profile
        {
            get;
            set;
        }
    }

    [CollectionDataContract]
    public class InventorCollection : LinkedinCollectionBase<Inventor>
    {
    }
}
