/*
 * Part of the stand-in server (StandInServer.cs): one request to a stand-in service, as the service
 * would have seen it (its host, path, query, body), and the ways a handler answers it.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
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
}
