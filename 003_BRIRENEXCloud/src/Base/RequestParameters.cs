/*
 * Collects named request parameters and renders them either as a URL-encoded string or, when any
 * parameter is a file, as a multipart/form-data body. Text, Stream, SignUrl and GetRequestsString
 * all funnel into GetRequestsStream, which scans the entries and picks the format on every call;
 * the multipart path goes through WriteMultiPartFormData, which also sets ContentType. Because the
 * collection is a dictionary, adding a key that already exists replaces the earlier parameter. The
 * lazily generated Boundary stays fixed for the life of the instance, so repeated renders agree
 * with the header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BRIRENEX.Cloud.Base
{
/// <summary>
/// A collection of Http parameters used to build request strings and
/// multi-part request bodies.
/// </summary>
public class RequestParameters : Dictionary<string, RequestParameter>
{
    #region Constructors

    /// <summary>
    /// Null until Boundary is first read or assigned.
    /// </summary>
    private string? boundary;

    /// <summary>
    /// Constructor
    /// </summary>
    public RequestParameters()
    {
        // Parameters whose own encoding is Auto use this collection-level choice.
        UrlEncodingType = UrlEncodingType.Rfc1738;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="method"></param>
    public RequestParameters(HttpRequestMethods method)
    {
        UrlEncodingType = UrlEncodingType.Rfc1738;
        Method = method;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="urlEncodingType"></param>
    public RequestParameters(UrlEncodingType urlEncodingType)
    {
        // Passing UrlEncodingType.Auto here makes URL-encoded rendering throw, since Auto is only
        // resolved per parameter and has no case of its own.
        UrlEncodingType = urlEncodingType;
    }

    #endregion

    public HttpRequestMethods Method { get; set; }


    /// <summary>
    /// Indexer that returns the form variable value only if the parameter
    /// is not a Stream.
    /// </summary>
    public new string this[string key]
    {
        get
        {
            // A missing key returns an empty string instead of throwing. Setting replaces any
            // existing entry with a text parameter that uses Auto encoding.
            if (ContainsKey(key))
            {
                return base[key].Text;
            }
            return "";
        }
        set => AddString(key, value);
    }

    /// <summary>
    /// Returns data from a POST request based on the variables
    /// included in the request
    /// </summary>
    /// <returns></returns>
    public string Text => GetRequestsString("&");

    /// <summary>
    /// Returns a the request stream for this request
    /// </summary>
    public Stream Stream => GetRequestsStream("&");

    /// <summary>
    /// The type of encoding to use when creating the querystring
    /// for the request Text portion (not for file upload parms)
    /// </summary>
    public UrlEncodingType UrlEncodingType { get; set; }

    /// <summary>
    /// Boundary used in multi-part message POSTS.
    /// This value is calculated on demand or may be manually overridden.
    /// 
    /// If you do not need a special boundary id don't override this value.
    /// </summary>
    public string Boundary
    {
        // Generated on first read as ten dashes plus a GUID in N format (32 hex digits, no
        // hyphens) and then cached, so later renders reuse it; assigning null makes the next read
        // generate a fresh one.
        get => boundary ?? (boundary = $"----------{Guid.NewGuid().ToString("N")}");
        set => boundary = value;
    }

    /// <summary>
    /// Explicitly set the content type to be returned to the callers of this
    /// class.
    /// </summary>
    public string? ContentType { get; set; }

    /// <summary>
    /// Returns a Form Variable from the RequestParameters Dictionary object
    /// that is wrapped into an RequestParameter object.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public RequestParameter GetByName(string name)
    {
        // Unlike the indexer, a missing name throws KeyNotFoundException here.
        return base[name];
    }


    /// <summary>
    /// Sets a form variable by name.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public void SetByName(string name, RequestParameter value)
    {
        base[name] = value;
    }


    /// <summary>
    /// Adds a new POST form variable (file upload) to the request
    ///              
    /// This method automatically sets the StreamType to 
    /// StreamType.File.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="fileName"></param>        
    /// <param name="stream"></param>
    /// <param name="contentType">
    /// Optional content type value.
    /// </param>
    /// <param name="afterBoundaryText">
    /// Optional string content that is written with the stream in multi-part forms. Can be used for
    /// adding additional form vars. Rendered after the content disposition /content-type tags.
    ///</param>
    /// <param name="beforeBoundaryText">
    /// Optional string content that is written with the stream in multi-part forms. Can be used for
    /// adding additional form vars. Rendered before the content disposition.
    /// </param>
    ///<param name="renderBoundaryHeaderText"></param>
    public void AddStream(string key, string? fileName, Stream stream, 
        string? contentType = "", string? beforeBoundaryText = null,
        string? afterBoundaryText = null, bool renderBoundaryHeaderText = true)
    {
        // Overwrites any parameter with the same key. The stream reference is stored as given, and
        // its presence switches the whole collection to multipart rendering.
        base[key] = new RequestParameter
        {
            RequestStreamType = RequestContentType.File, Stream = stream, FileName = fileName, ContentType = contentType,
            RenderBoundaryHeaderText = renderBoundaryHeaderText, BeforeBoundaryText = beforeBoundaryText,
            AfterBoundaryText = afterBoundaryText
        };
    }

    /// <summary>
    /// Adds a stream part whose headers are exactly headerString (e.g. "Content-Type: ..."), with
    /// no Content-Disposition; trailing line breaks of headerString are dropped, since the blank
    /// line that ends the headers is written anyway.
    /// </summary>
    public void AddStream(string key, string fileName, Stream stream, string contentType, string headerString)
    {
        AddStream(key, fileName, stream, contentType, null, headerString.TrimEnd('\r', '\n'), false);
    }

    /// <summary>
    /// Sets a form variable that can be file based or text based. Use StreamType
    /// to determine what you are adding to the collection.
    /// </summary>
    /// <param name="key">The name of the parameter. In MIME upload forms the same at the form var name</param>
    /// <param name="parameter">The value that is posted</param>        
    public void SetParameter(string key, RequestParameter parameter)
    {
        base[key] = parameter;
    }


    /// <summary>
    /// Retrieves a request parameter, which is an object that holds the parameter value(s)
    /// and metadata
    /// </summary>
    /// <param name="key"></param>        
    /// <returns></returns>
    public RequestParameter GetParameter(string key)
    {
        return base[key];
    }

    /// <summary>
    /// Adds a string form variable item to the Parameters collection.
    ///              
    /// This method automatically sets the StreamType to StreamType.String
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <param name="encodingType"></param>
    public void AddString(string key, string? value, 
        UrlEncodingType encodingType = UrlEncodingType.Auto)
    {
        // Text is assigned last in the initializer, and its setter itself sets RequestStreamType
        // to Text, so the value always ends up in a CloudStringStream.
        base[key] = new RequestParameter
        {
            EncodingType = encodingType, RequestStreamType = RequestContentType.Text, Text = value
        };
    }

    /// <summary>
    /// Adds a text parameter with Auto encoding; lets a collection initializer list key/value
    /// pairs.
    /// </summary>
    public void Add(string key, string value)
    {
        AddString(key, value);
    }

    /// <summary>
    /// Adds the parameters to the url, appending a '?' if the url has none
    /// </summary>

    /// <returns></returns>
    public string SignUrl(string url, string separator)
    {
        StringBuilder urlBuilder = new StringBuilder(url);

        // Adds a question mark only when the url has none yet, else the separator after a query
        // that has pairs. For example, /api with parameters a and b gives /api? followed by the
        // encoded a pair, the separator and the encoded b pair.
        if (url.IndexOf("?", StringComparison.Ordinal) == -1)
            urlBuilder.Append("?");
        else if (!url.EndsWith("?") && !url.EndsWith(separator))
            urlBuilder.Append(separator);

        urlBuilder.Append(GetRequestsString(separator));

        return urlBuilder.ToString();
    }

    /// <summary>
    /// Adds the parameters to the url, separated by '&'
    /// </summary>

    /// <returns></returns>
    public string SignUrl(string url)
    {
        return SignUrl(url, "&");
    }    
    
    /// <summary>
    /// Builds the parameters based on the params collection
    /// </summary>

    /// <returns></returns>
    public string GetRequestsString(string separator)
    {
        // Builds a new stream on every call, so the result reflects the parameters as they are
        // now.
        return GetRequestsStream(separator).StringData;
    }

    /// <summary>
    /// Encoding for all multipart text written by WriteMultiPartFormData; it is UTF-8, so non-ASCII
    /// names and values take several bytes each.
    /// </summary>
    private static readonly Encoding unicode = Encoding.UTF8;
    
    void WriteMultiPartFormData(Stream output, string boundary)
    {
        // Sets ContentType as a side effect, so callers reading ContentType must render the body
        // first.
        ContentType = "multipart/form-data; boundary=" + boundary;

        // The flag means a part has already been written: the CRLF goes before every part except
        // the first, keeping it off the front of the body.
        bool first = false;
        foreach (KeyValuePair<string, RequestParameter> postedKey in this)
        {
            if (first)
            {
                output.Write(unicode.GetBytes("\r\n"), 0, unicode.GetByteCount("\r\n"));
            }
            first = true;

            // BeforeBoundaryText goes out verbatim ahead of the boundary line, for both file and
            // text parts.
            if (postedKey.Value.BeforeBoundaryText != null)
            {
                output.Write(unicode.GetBytes(postedKey.Value.BeforeBoundaryText), 0,
                    unicode.GetByteCount(postedKey.Value.BeforeBoundaryText));
            }

            if (postedKey.Value.RequestStreamType == RequestContentType.File)
            {
                string temp = $"--{boundary}\r\n";

                // The filename is the last path segment of FileName, or the trimmed key when
                // FileName is null. Content-Type is the given ContentType; when that is empty or
                // auto it comes from MimeType.GetMimeType on the file extension, whose fallback is
                // looked up from the file name when ContentType is auto and is
                // application/octet-stream otherwise. AfterBoundaryText, when given, is the last
                // header line; a blank line ends the header.
                string contentType = postedKey.Value.ContentType;
                if (string.IsNullOrEmpty(contentType) || contentType == "auto")
                    contentType = MimeType.GetMimeType(Path.GetExtension(postedKey.Value.FileName), contentType == "auto" ? MimeType.GetMimeType(postedKey.Value.FileName, "application/octet-stream") : "application/octet-stream");
                if (postedKey.Value.RenderBoundaryHeaderText)
                    temp =
                        $"{temp}Content-Disposition: form-data; name=\"{postedKey.Key}\"; filename=\"{Path.GetFileName(postedKey.Value.FileName) ?? postedKey.Key.Trim()}\"\r\nContent-Type: {contentType}\r\n{(postedKey.Value.AfterBoundaryText == null ? "\r\n" : "")}";
                output.Write(unicode.GetBytes(temp), 0, unicode.GetByteCount(temp));

                if (postedKey.Value.AfterBoundaryText != null)
                {
                    // The after-text is followed by a blank line before the file bytes.
                    output.Write(unicode.GetBytes(postedKey.Value.AfterBoundaryText + "\r\n\r\n"), 0,
                        unicode.GetByteCount(postedKey.Value.AfterBoundaryText + "\r\n\r\n"));
                }

                // The stream is rewound and copied from the start, so it must be seekable; it is
                // left at its end and is not disposed.
                postedKey.Value.Stream.Position = 0;
                postedKey.Value.Stream.CopyTo(output);
            }
            else
            {
                string temp = "";

                // Without header text only the boundary line is written, leaving the part's
                // headers to AfterBoundaryText.
                if (postedKey.Value.RenderBoundaryHeaderText)
                    temp =
                        $"--{boundary}\r\nContent-Disposition: form-data; name=\"{postedKey.Key.Trim()}\"\r\n";
                else
                {
                    temp =
                        $"--{boundary}\r\n";
                }

                output.Write(unicode.GetBytes(temp), 0, unicode.GetByteCount(temp));

                if (postedKey.Value.AfterBoundaryText != null)
                {
                    output.Write(unicode.GetBytes(postedKey.Value.AfterBoundaryText), 0,
                        unicode.GetByteCount(postedKey.Value.AfterBoundaryText));
                }

                // This leading CRLF closes the part's header block before the value. Text parts
                // must hold a CloudStringStream, or the cast throws.
                string temp2 =
                    $"\r\n{((CloudStringStream)postedKey.Value.Stream).StringData}";
                output.Write(unicode.GetBytes(temp2), 0, unicode.GetByteCount(temp2));
            }
        }

        // Terminating Boundary
        string temp3 = "\r\n--" + boundary + "--\r\n";
        // The closing delimiter is CRLF, two dashes, the boundary and two more dashes, then CRLF.
        output.Write(unicode.GetBytes(temp3), 0, unicode.GetByteCount(temp3));
    }

    /// <summary>
    /// Builds the parameters based on the params collection
    /// </summary>

    /// <returns></returns>
    public CloudStringStream GetRequestsStream(string separator)
    {
        CloudStringStream stream = new CloudStringStream();

        // A single file parameter is enough to switch the entire collection to multipart.
        bool binaryData = false;
        foreach (KeyValuePair<string, RequestParameter> postedKey in this)
        {
            if (postedKey.Value.RequestStreamType == RequestContentType.File)
            {
                binaryData = true;
                break;
            }
        }

        if (!binaryData)
        {
            // Url Encoded String Form Vars only - easy!                
            StringBuilder urlEncoded = new StringBuilder();
            foreach (KeyValuePair<string, RequestParameter> postedKey in this)
            {
                // The separator is added once the builder holds earlier output, so none precedes
                // the first pair; an empty collection gives an empty string.
                if (urlEncoded.Length > 1)
                    urlEncoded.Append(separator);

                // The per-parameter encoding wins; Auto defers to the collection's
                // UrlEncodingType.
                var encodingType = postedKey.Value.EncodingType == UrlEncodingType.Auto
                    ? UrlEncodingType
                    : postedKey.Value.EncodingType;

                switch (encodingType)
                {
                    // Rfc2396 mode encodes the key and the value with the RFC 2396 encoder.
                    case UrlEncodingType.Rfc2396:
                        urlEncoded.Append(Tools.UrlEncodeRfc2396(postedKey.Key.Trim()) + "=" +
                                          Tools.UrlEncodeRfc2396(postedKey.Value.Text));
                        break;
                    case UrlEncodingType.Rfc1738:
                        // Rfc1738 mode, the default, encodes the key with the RFC 1738 encoder and
                        // the value with the RFC 2396 encoder.
                        urlEncoded.Append(Tools.UrlEncodeRfc1738(postedKey.Key.Trim()) + "=" +
                                          Tools.UrlEncodeRfc2396(postedKey.Value.Text));
                        break;
                    case UrlEncodingType.NoEncode:
                        urlEncoded.Append(postedKey.Key.Trim() + "=" + postedKey.Value.Text);
                        break;
                    default:
                        // Reached when the collection-level type is itself Auto, or for any value
                        // not handled above.
                        throw new ArgumentOutOfRangeException();
                }
            }

            stream.StringData = urlEncoded.ToString();

            return stream;
        }

        // http://www.faqs.org/rfcs/rfc1867.html

        WriteMultiPartFormData(stream,Boundary);

        // Reading Boundary during the write fixes it for later calls, matching the ContentType
        // just set.
        return stream;
    }
}
}
