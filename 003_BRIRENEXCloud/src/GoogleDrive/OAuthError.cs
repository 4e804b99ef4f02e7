/*
 * The error body of the Drive API ({"error": {"code", "message", "errors": [...]}}), which
 * ProcessErrors reads once signed in. ErrorInfo joins the reasons and messages of "errors".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class OAuthError
    {
        [DataMember(Name = "error")]
        public ErrorData Error { get; set; }

        [Serializable]
        [DataContract]
        public class ErrorData
        {
            [DataMember(Name = "code")]
            public int Code { get; set; }

            [DataMember(Name = "message")]
            public string Message { get; set; }

            [DataMember(Name = "errors")]
            public List<ErrorItem> Errors { get; set; }

            public string ErrorInfo
            {
                get { return Errors == null ? "" : String.Join("\n", Errors.Select(e => e.Reason + ": " + e.Message)); }
            }
        }

        [Serializable]
        [DataContract]
        public class ErrorItem
        {
            [DataMember(Name = "reason")]
            public string Reason { get; set; }

            [DataMember(Name = "message")]
            public string Message { get; set; }
        }
    }
}
