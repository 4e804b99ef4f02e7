/*
 * Data contract for the reply to a share request: the key and URL of the created update.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Both fields are plain strings taken from the JSON keys "updateKey" and "updateUrl".
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class ShareResponse : LinkedinItemBase
    {
        [DataMember(Name="updateKey")]
        public String UpdateKey
        {
            get;
            set;
        }

        [DataMember(Name="updateUrl")]
        public String UpdateUrl
        {
            get;
            set;
        }
    }
}
