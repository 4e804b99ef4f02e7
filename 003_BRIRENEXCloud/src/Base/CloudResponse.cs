/*
 * Captures headers, content type, encoding, status code and description from an HttpWebResponse.
 * The response stream is only rewound to position 0 and is not stored. Expires, ExpiresAbsolute,
 * Status, IsRequestBeingRedirected and SubStatusCode are not filled by the constructor.
 */
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace BRIRENEX.Cloud.Base
{
/// <summary>
/// Http Reponse Information - can be used for HTTP requests against Url and HttpPost        
/// </summary>
public class CloudResponse
{
    public CloudResponse(HttpWebResponse webResponse, Stream response)
    {
        Headers = webResponse.Headers;
        ContentEncoding = webResponse.Headers["Content-Encoding"];
        ContentType = webResponse.ContentType;
        StatusDescription = webResponse.StatusDescription;

        response.Position = 0;

        StatusCode = webResponse.StatusCode;
        // RedirectLocation is read from the Location header only for 302 Found; other codes such
        // as 301 leave it null.
        if (StatusCode == HttpStatusCode.Found)
            RedirectLocation = webResponse.Headers["Location"];
    }

    public string? ContentEncoding { get; set; }

    public string? ContentType { get; set; }

    public int Expires { get; set; }

    public System.DateTime ExpiresAbsolute { get; set; }

    /// <summary>
    ///     Http Headers returned from the server
    /// </summary>
    public NameValueCollection Headers { get; set; } = new NameValueCollection();

    public bool IsRequestBeingRedirected { get; set; }

    public string? RedirectLocation { get; set; }

    public string? Status { get; set; }

    /// <summary>
    /// Http status code
    /// </summary>
    public HttpStatusCode StatusCode { get; set; }

    /// <summary>
    /// Http Status description
    /// </summary>
    public string? StatusDescription { get; set; }

    /// <summary>
    /// Http sub status code.
    /// </summary>
    public int SubStatusCode { get; set; }
}
}
