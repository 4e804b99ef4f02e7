/*
 * Part of the stand-in server (StandInServer.cs): one request to a stand-in service, as the service
 * would have seen it (its host, path, query, body), and the ways a handler answers it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace StandIns
{
    internal sealed class StandInRequest
    {
        private readonly HttpListenerContext context;
        private NameValueCollection form;

        internal StandInRequest(HttpListenerContext context)
        {
            this.context = context;
            // RawUrl is "/host/path?query": the first segment is the service's host.
            string raw = context.Request.RawUrl;
            int query = raw.IndexOf('?');
            string target = query < 0 ? raw : raw.Substring(0, query);
            int slash = target.IndexOf('/', 1);
            Host = slash < 0 ? target.Substring(1) : target.Substring(1, slash - 1);
            RawPath = slash < 0 ? "/" : target.Substring(slash);
            Path = Uri.UnescapeDataString(RawPath);
            Query = HttpUtility.ParseQueryString(query < 0 ? "" : raw.Substring(query + 1));
            using (var body = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(body);
                Body = body.ToArray();
            }
        }

        public string Method
        {
            get { return context.Request.HttpMethod; }
        }

        /// <summary>
        /// The service's host, e.g. "api.dropbox.com".
        /// </summary>
        public string Host { get; private set; }

        /// <summary>
        /// The path on the service's host as sent (escaped), e.g. "/1/metadata/dropbox/a%20b.txt".
        /// </summary>
        public string RawPath { get; private set; }

        /// <summary>
        /// The path on the service's host, unescaped, e.g. "/1/metadata/dropbox/a b.txt".
        /// </summary>
        public string Path { get; private set; }

        public NameValueCollection Query { get; private set; }

        public NameValueCollection Headers
        {
            get { return context.Request.Headers; }
        }

        public byte[] Body { get; private set; }

        /// <summary>
        /// The body's fields when it is sent as a form (application/x-www-form-urlencoded), else empty.
        /// </summary>
        public NameValueCollection Form
        {
            get
            {
                if (form == null)
                {
                    string type = context.Request.ContentType ?? "";
                    form = HttpUtility.ParseQueryString(
                        type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)
                            ? Encoding.UTF8.GetString(Body)
                            : "");
                }
                return form;
            }
        }

        /// <summary>
        /// A parameter from the query, else from the form body; the first value when it was sent
        /// more than once; null when absent.
        /// </summary>
        public string Param(string name)
        {
            string[] values = Query.GetValues(name) ?? Form.GetValues(name);
            return values == null ? null : values[0];
        }

        /// <summary>
        /// The parts of a multipart body (the boundary from the Content-Type header), each with its
        /// headers and content; none when the body has no boundary.
        /// </summary>
        public List<Part> Multipart()
        {
            var parts = new List<Part>();
            Match boundary = Regex.Match(Headers["Content-Type"] ?? "", "boundary=\"?([^\";]+)");
            if (!boundary.Success)
            {
                return parts;
            }
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary.Groups[1].Value);
            int start = IndexOf(Body, delimiter, 0);
            while (start >= 0)
            {
                start += delimiter.Length;
                if (start + 1 < Body.Length && Body[start] == '-' && Body[start + 1] == '-')
                {
                    break;
                }
                int next = IndexOf(Body, delimiter, start);
                if (next < 0)
                {
                    break;
                }
                int headersEnd = IndexOf(Body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                var part = new Part();
                foreach (string line in Encoding.UTF8.GetString(Body, start, headersEnd - start).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int colon = line.IndexOf(':');
                    part.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                // The part's content ends before the CRLF that precedes the next delimiter.
                int contentStart = headersEnd + 4;
                part.Content = new byte[Math.Max(0, next - 2 - contentStart)];
                Array.Copy(Body, contentStart, part.Content, 0, part.Content.Length);
                parts.Add(part);
                start = next;
            }
            return parts;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        public void Send(int status, string contentType, byte[] body)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            if (contentType != null)
            {
                response.ContentType = contentType;
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        public void SendJson(int status, string json)
        {
            Send(status, "application/json", Encoding.UTF8.GetBytes(json));
        }

        public void SetHeader(string name, string value)
        {
            context.Response.Headers[name] = value;
        }

        public void Redirect(string location)
        {
            context.Response.RedirectLocation = location;
            Send(302, null, new byte[0]);
        }
    }

    /// <summary>
    /// One part of a multipart body: its headers, its content, and the name and file name that its
    /// Content-Disposition gives (null when absent).
    /// </summary>
    internal sealed class Part
    {
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Content;

        public string Name
        {
            get { return Disposition("name"); }
        }

        public string FileName
        {
            get { return Disposition("filename"); }
        }

        private string Disposition(string key)
        {
            string disposition;
            Match value = Regex.Match(Headers.TryGetValue("Content-Disposition", out disposition) ? disposition : "", "\\b" + key + "=\"([^\"]*)\"");
            return value.Success ? value.Groups[1].Value : null;
        }
    }
}
