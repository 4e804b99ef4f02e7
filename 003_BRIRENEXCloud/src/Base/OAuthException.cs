/*
 * CloudWebException that keeps the error code, request id, status and timestamp as separate
 * strings. The message joins code, message and status, each on its own line; request id and
 * timestamp appear only in the properties.
 */
using System.Xml.Serialization;

namespace BRIRENEX.Cloud.Base
{
public class OAuthException : CloudWebException {
        public string ErrorCode { get; set; }

        public string RequestId { get; set; }

        public string Status { get; set; }

        public string TimeStamp { get; set; }

        public OAuthException(string errorCode, string message, string requestId, string status, string timeStamp) :
            base("Error Code:" + errorCode + "\nMessage:" + message + "\nStatus Code:" + status + "\n")
        {
            ErrorCode = errorCode;
            RequestId = requestId;
            Status = status;
            TimeStamp = timeStamp;
        }
    }   
}
