/*
 * Stands in for Google's APIs as the BRIRENEX Google components call them; this file holds what
 * the services share: the token check (401 without an access token issued by SignIn.cs), Google's
 * JSON error body {"error": {"errors": [{"domain", "reason", "message"}], "code", "message"}},
 * and the readers for JSON and multipart request bodies. Each service is a part of this class in
 * its own file: GoogleDrive.cs (Drive v2).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;

namespace StandIns
{
    internal static partial class Google
    {
        private static long lastId;

        internal static void Reset()
        {
            drives.Clear();
            uploads.Clear();
        }

        // Runs the service's handler for the account whose token the request carries, and answers
        // an ApiError it throws with Google's error body.
        private static void Serve(StandInRequest request, Action<string> handler)
        {
            try
            {
                string account = SignIn.AccountOf(request);
                if (account == null)
                {
                    throw new ApiError(401, "authError", "Invalid Credentials");
                }
                handler(account);
            }
            catch (ApiError error)
            {
                string item = Json.Object("domain", "global", "reason", error.Reason, "message", error.Message);
                request.SendJson(error.Status, Json.Object("error", new Json.Raw(Json.Object(
                    "errors", Json.Array(new[] { item }), "code", error.Status, "message", error.Message))));
            }
        }

        private static string NewId(string prefix)
        {
            return prefix + (++lastId);
        }

        private static string Rfc3339(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
        }

        // The body read as a JSON object (names to values: strings, numbers, bools, object[] and
        // nested dictionaries); an empty body is an empty object.
        private static Dictionary<string, object> ReadJson(byte[] body)
        {
            string text = Encoding.UTF8.GetString(body);
            if (text.Trim().Length == 0)
            {
                return new Dictionary<string, object>();
            }
            try
            {
                // The type hint .NET's serializer writes for a derived type is not read (and
                // JavaScriptSerializer would try to resolve it).
                text = System.Text.RegularExpressions.Regex.Replace(text, "\"__type\":\"[^\"]*\",?", "");
                return (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(text);
            }
            catch (Exception)
            {
                throw new ApiError(400, "parseError", "This API does not support parsing the request body.");
            }
        }

        private static string Text(Dictionary<string, object> json, string name)
        {
            object value;
            return json.TryGetValue(name, out value) && value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null;
        }

        // The parts of a multipart body (the boundary from the Content-Type header): each part's
        // headers and its content.
        private static List<Part> ReadMultipart(StandInRequest request)
        {
            string type = request.Headers["Content-Type"] ?? "";
            int at = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
            {
                throw new ApiError(400, "badContent", "The multipart body has no boundary.");
            }
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + type.Substring(at + 9).Trim('"'));
            byte[] body = request.Body;
            var parts = new List<Part>();
            int start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                start += delimiter.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
                {
                    break;
                }
                int next = IndexOf(body, delimiter, start);
                if (next < 0)
                {
                    break;
                }
                int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                var part = new Part();
                foreach (string line in Encoding.UTF8.GetString(body, start, headersEnd - start).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int colon = line.IndexOf(':');
                    part.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                // The part's content ends before the CRLF that precedes the next delimiter.
                int contentStart = headersEnd + 4;
                part.Content = new byte[Math.Max(0, next - 2 - contentStart)];
                Array.Copy(body, contentStart, part.Content, 0, part.Content.Length);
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

        private sealed class Part
        {
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public byte[] Content;
        }

        private sealed class ApiError : Exception
        {
            public ApiError(int status, string reason, string message) : base(message)
            {
                Status = status;
                Reason = reason;
            }

            public int Status { get; private set; }

            public string Reason { get; private set; }
        }
    }
}
