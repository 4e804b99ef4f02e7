/*
 * Extends a Location with what the service tells about one company site: a description,
 * headquarters and active flags, a street address, nested locations and phone and fax contacts.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class CompanyLocation : Location
    {
        [DataMember(Name = "description", IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Nullable flags keep a value the reply leaves out apart from an explicit false.
        /// </summary>
        [DataMember(Name = "isHeadquarters", IsRequired = false)]
        public Nullable<bool> IsHeadQuarters { get; set; }

        [DataMember(Name = "is-active", IsRequired = false)]
        public Nullable<bool> IsActive { get; set; }

        [DataMember(Name = "address", IsRequired = false)]
        public Address Address { get; set; }

        [DataMember(Name = "locations", IsRequired = false)]
        public LocationCollection Locations { get; set; }

        [DataMember(Name = "contactInfo", IsRequired = false)]
        public ContactInfo ContactInfo { get; set; }

    }
}
