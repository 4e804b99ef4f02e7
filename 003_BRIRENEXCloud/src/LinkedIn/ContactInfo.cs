/*
 * Holds the contact numbers the service gives for a company site: two phone numbers and a fax
 * number, each optional and null when the reply leaves it out.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class ContactInfo : LinkedinItemBase
    {
        [DataMember(Name = "phone1", IsRequired = false)]
        public string Phone1 { get; set; }

        [DataMember(Name = "phone2", IsRequired = false)]
        public string Phone2 { get; set; }

        [DataMember(Name = "fax", IsRequired = false)]
        public string Fax { get; set; }
    }
}
