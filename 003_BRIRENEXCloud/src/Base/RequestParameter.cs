/*
 * Holds one request parameter as a stream tagged as text or file, with optional raw text placed
 * around the multipart headers and a flag that drops the Content-Disposition header. Assigning
 * Text always wraps the string in a CloudStringStream and switches the type to Text, while reading
 * Text turns any stream back into a string.
 */
using System;
using System.IO;
using System.Text;

namespace BRIRENEX.Cloud.Base
{
/// <summary>
/// Represents an individual parameter passed in with the Urls Parameters collection or with the Request object's Parameters collection
/// </summary>
public class RequestParameter
{
    /// <summary>
    /// Headers are rendered by default; AddStream can turn them off per parameter.
    /// </summary>
    private bool _renderBoundaryHeaderText = true;

    /// <summary>
    /// The Content
    /// </summary>
    public string Text
    {
        get => GetContent();
        set => SetContent(value);
    }

    /// <summary>
    /// String content that can be returned before a multi-part boundary. 
    /// This string is not rendered for STRING request types, but is rendered for FILE requests.
    /// The boundary text appears after the Content-Type header and before the file
    /// </summary>
    public string? BeforeBoundaryText { get; set; }

    /// <summary>
    /// String content that can be returned before after multi-part boundary. 
    /// This string is not rendered for STRING request types, but is rendered for FILE requests
    /// The boundary text appears after the Content-Type header and before the file
    /// </summary>
    public string? AfterBoundaryText { get; set; }

    /// <summary>
    /// If set to true, the HTTP content boundary header is added to the request
    /// </summary>
    public bool RenderBoundaryHeaderText
    {
        get => _renderBoundaryHeaderText;
        set => _renderBoundaryHeaderText = value;
    }

    string GetContent()
    {
        // No stream yields an empty string rather than null.
        if (Stream == null) return "";

        // Text parameters must hold a CloudStringStream, which SetContent guarantees; the cast
        // throws if a text-typed parameter was given some other stream.
        if (RequestStreamType == RequestContentType.Text)
            return ((CloudStringStream)Stream).StringData;

        byte[] bytes = new byte[Stream.Length];
        // Rewinds and decodes the whole stream as ASCII, so it must be seekable; bytes above 127
        // come back as question marks.
        Stream.Position = 0;
        Stream.Read(bytes, 0, (int)Stream.Length);
        return Encoding.ASCII.GetString(bytes);
    }

    void SetContent(string? value)
    {
        Stream = new CloudStringStream {StringData = value};
        RequestStreamType = RequestContentType.Text;
    }

    /// <summary>
    /// Indicates whether this is a form variable or a file upload
    /// </summary>
    public RequestContentType RequestStreamType { get; set; } = RequestContentType.Text;

    /// <summary>
    /// Stream containing the content of the submitted data
    /// </summary>
    public Stream? Stream { get; set; }

    /// <summary>
    /// The file name of a form variable. This name is only used to 
    /// determine the content type
    /// </summary>
    public string? FileName { get; set; }

    /// <summary>
    /// The Content Type
    /// </summary>
    public string? ContentType { get; set; } = "";

    public UrlEncodingType EncodingType { get; set; } = UrlEncodingType.Auto;
}
}
