/*
 * Data contract for a place: a display name, a nested Country object and a postal code, all bound
 * to their JSON keys.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class Location : LinkedinItemBase
    {
        [DataMember(Name="name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name="country")]
        public Country Country
        {
            get;
            set;
        }

        [DataMember(Name="postalCode")]
        public string PostalCode
        {
            get;
            set;
        }
    }
}
