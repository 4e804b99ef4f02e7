/*
 * One error entry from the context info of a Box error response: name, reason and message. It is
 * only a data contract and does not derive from Exception, so it can't be thrown.
 */
using System;

namespace BRIRENEX.Cloud.Box
{
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public sealed class InternalOAuthException
    {
        #region Properties       

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "reason")]
        public string Reason { get; set; }
        #endregion

    }
}
