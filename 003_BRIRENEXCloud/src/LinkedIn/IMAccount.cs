/*
 * Holds one instant messaging account from a reply as its account type and account name, both
 * optional strings.
 */
using System;

using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class IMAccount
    {
        [DataMember(Name = "imAccountType", IsRequired = false)]
        public string AccountType { get; set; }

        [DataMember(Name = "imAccountName", IsRequired = false)]
        public string AccountName { get; set; }

    }
}
