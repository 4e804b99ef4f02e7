/*
 * Carries one bound account record as the service sends it: the account, its type, binding status,
 * whether it is primary, and the provider's account name and id.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class BandAccountType : LinkedinItemBase
    {
        [DataMember(Name = "account", IsRequired = false)]
        public string Account { get; set; }

        [DataMember(Name = "type", IsRequired = false)]
        public string Type { get; set; }

        [DataMember(Name = "bindingStatus", IsRequired = false)]
        public string BindingStatus { get; set; }

        /// <summary>
        /// Nullable, so a reply without isPrimary can be told apart from an explicit false.
        /// </summary>
        [DataMember(Name = "isPrimary", IsRequired = false)]
        public Nullable<bool> IsPrimary { get; set; }

        [DataMember(Name = "providerAccountName", IsRequired = false)]
        public string ProviderAccountName { get; set; }

        [DataMember(Name = "providerAccountId", IsRequired = false)]
        public string ProciderAccountId { get; set; }


    }

}
