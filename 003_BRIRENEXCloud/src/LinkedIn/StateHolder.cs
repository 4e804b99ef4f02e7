/*
 * A coded value, such as a membership state, an email frequency or a post category.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class StateHolder : LinkedinItemBase
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }
    }
}
