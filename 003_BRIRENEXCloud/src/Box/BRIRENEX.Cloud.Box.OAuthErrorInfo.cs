/*
 * Data contract for a Box error response: code, status, message, request id and help link.
 * ErrorInfo adds a flattened text of the nested errors.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public sealed class OAuthError
    {
        #region Properties

        public string ErrorInfo
        {
            get
            {
                var ret = new StringBuilder();
                if (this.ContextInfo != null)
                {
                    foreach (var e in this.ContextInfo.Errors)
                    {
                        // Entries are appended with no separator between them, so errors (n1, r1,
                        // m1) and (n2, r2, m2) give "n1,r1,m1n2,r2,m2". With no ContextInfo the
                        // result is an empty string.
                        ret.Append(e.Name + "," + e.Reason + "," + e.Message);
                    }
                }
                return ret.ToString();
            }
        }
        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "context_info")]
        public OAuthContextInfo ContextInfo { get; set; }

        [DataMember(Name = "help_url")]
        public string HelpUrl { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "request_id")]
        public string RequestId { get; set; }

        [DataMember(Name = "status")]
        public string Status { get; set; }

        [DataMember(Name = "type")]
        public string ErrorType { get; set; }


        #endregion
    }
}
