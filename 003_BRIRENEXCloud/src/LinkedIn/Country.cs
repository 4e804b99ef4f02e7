/*
 * A country, by its code.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Read from and written as {"code": ...}; a reply without "code" leaves Code null.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Country : LinkedinItemBase
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }
    }
}
