/*
 * Data contract pairing a code with a name under the JSON keys "code" and "name"; share visibility
 * and content sources reuse it.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public class CodeNName : LinkedinItemBase
    {
        [DataMember(Name = "code")]
        public String Code
        {
            get;
            set;
        }
        [DataMember(Name = "name")]
        public String Name
        {
            get;
            set;
        }
    }
}
