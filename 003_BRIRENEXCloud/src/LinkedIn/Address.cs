/*
 * Maps a postal address from the service's reply, from two street lines through city, state and
 * postal code to country and region codes.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class Address : LinkedinItemBase
    {

        [DataMember(Name = "street1", IsRequired = false)]
        public string Street1 { get; set; }
        [DataMember(Name = "street2", IsRequired = false)]
        public string Street2 { get; set; }
        [DataMember(Name = "city", IsRequired = false)]
        public string City { get; set; }
        [DataMember(Name = "state", IsRequired = false)]
        public string State { get; set; }
        [DataMember(Name = "postalCode", IsRequired = false)]
        public string PostalCode { get; set; }
        /// <summary>
        /// Each field is an optional string, so any part of the address the reply leaves out stays
        /// null rather than empty.
        /// </summary>
        [DataMember(Name = "countryCode", IsRequired = false)]
        public string CountryCode { get; set; }
        [DataMember(Name = "regionCode", IsRequired = false)]
        public string RegionCode { get; set; }

    }
}
