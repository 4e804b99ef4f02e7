/*
 * Plain holder of request options: redirects are followed by default, the other flags start false,
 * and the strings and parameter sets start null.
 */
using System.Collections.Specialized;

namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// Per-request settings handed to the HTTP methods of a component.
    /// </summary>
    public class HttpRequestInfo
    {
        public string ContentType { get; set; }
        public string AcceptEncoding { get; set; }
        public string Accept { get; set; }
        public bool AllowAutoRedirect { get; set; } = true;
        public bool DontSendAuthorization { get; set; }
        public bool IgnoreErrors { get; set; }
        /// <summary>
        /// Get-only and created with the object, so it is never null; callers add entries rather
        /// than replace it.
        /// </summary>
        public NameValueCollection Headers { get; } = new NameValueCollection();
        public RequestParameters ContentRequestParameters { get; set; }
        public RequestParameters AuthenticationRequestParameters { get; set; }
        public bool ContainsMultipartRequest { get; set; }
        public string SignatureUrl { get; set; }
    }
}
