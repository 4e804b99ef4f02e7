/*
 * Mutable holder grouping one request's method, URL, request and response streams, and request
 * info.
 */
using System.IO;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Base
{
public sealed class HttpRequestContext
{
    public string? Method { get; set; }

    public string? Url { get; set; }

    public Stream? RequestStream { get; set; }

    public Stream? ResponseStream { get; set; }

    public HttpRequestInfo? RequestInfo { get; set; }
}
}
