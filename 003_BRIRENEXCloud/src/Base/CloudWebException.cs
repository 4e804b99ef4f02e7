/*
 * Web-level exception that can carry the HTTP status code and raw response text. Its constructors
 * are internal, so only this assembly creates it; StatusCode stays 0 with the message-only
 * constructor.
 */
using System.Net;

namespace BRIRENEX.Cloud.Base
{
public class CloudWebException : ExceptionBase
{
        public HttpStatusCode StatusCode { get; set; }

        public string? Response { get; set; }   

    internal CloudWebException(string message) : base(message)
        {
        }

    internal CloudWebException(string message, HttpStatusCode statusCode) : base(message)
    {
        StatusCode = statusCode;
    }  
    
    internal CloudWebException(string message, string? response, HttpStatusCode statusCode) : base(message)
        {
            Response = response;
            StatusCode = statusCode;
        }
    }
}
