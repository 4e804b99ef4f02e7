/*
 * The context_info part of a Box error response, holding the list of individual errors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public sealed class OAuthContextInfo
    {
        #region Properties       

        [DataMember(Name = "errors")]
        public List<InternalOAuthException> Errors { get; set; }
        #endregion
    }
}
