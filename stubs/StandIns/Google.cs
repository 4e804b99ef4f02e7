/*
 * Stands in for Google's APIs as the BRIRENEX Google components call them; this file holds what
 * the services share: the token check (401 without an access token issued by SignIn.cs), Google's
 * JSON error body {"error": {"errors": [{"domain", "reason", "message"}], "code", "message"}},
 * the readers for JSON and Atom request bodies, and the GData JSON (alt=json) that the
 * GData services answer with: each element an object named prefix$name, its attributes and its
 * text ("$t") as members, elements that may repeat as arrays. Each service is a part of this class
 * in its own file: GoogleDrive.cs (Drive v2), GoogleCalendar.cs (Calendar v3), GoogleContacts.cs
 * (Contacts GData v3) and Picasa.cs (Picasa Web Albums GData v2).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace StandIns
{
    internal static partial class Google
    {
        private static long lastId;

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

        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace Gd = "http://schemas.google.com/g/2005";

        private static readonly Dictionary<string, string> prefixes = new Dictionary<string, string>
        {
            { "http://www.w3.org/2005/Atom", "" }, { "http://schemas.google.com/g/2005", "gd" },
            { "http://schemas.google.com/contact/2008", "gContact" }, { "http://schemas.google.com/contact/2008#group", "gContact" },
            { "http://schemas.google.com/photos/2007", "gphoto" }, { "http://search.yahoo.com/mrss/", "media" },
            { "http://www.georss.org/georss", "georss" }, { "http://www.opengis.net/gml", "gml" }
        };

        private static readonly HashSet<string> repeated = new HashSet<string>
        {
            "entry", "link", "category", "author", "gd$email", "gd$phoneNumber", "gd$im", "gd$structuredPostalAddress",
            "gd$organization", "gContact$website", "gContact$relation", "gContact$userDefinedField",
            "gContact$groupMembershipInfo", "media$content", "media$thumbnail"
        };

        // An Atom entry sent as application/atom+xml.
        private static XElement ReadAtom(byte[] body, string contentType)
        {
            if (contentType == null || !contentType.StartsWith("application/atom+xml", StringComparison.OrdinalIgnoreCase))
            {
                throw new ApiError(400, "badContent", "Content-Type " + contentType + " is not a valid input type.");
            }
            try
            {
                return XElement.Parse(Encoding.UTF8.GetString(body).Trim());
            }
            catch (XmlException e)
            {
                throw new ApiError(400, "parseError", "Parse error: " + e.Message);
            }
        }

        // The GData JSON of an element; with authorObject an entry's author is one object.
        private static Dictionary<string, object> GData(XElement element, bool authorObject = false)
        {
            var json = new Dictionary<string, object>();
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                json[GDataName(attribute.Name)] = attribute.Value;
            }
            foreach (IGrouping<string, XElement> children in element.Elements().GroupBy(e => GDataName(e.Name)))
            {
                json[children.Key] = repeated.Contains(children.Key) && !(authorObject && children.Key == "author")
                    ? (object)children.Select(e => GData(e, authorObject)).ToArray()
                    : GData(children.First(), authorObject);
            }
            if (!element.HasElements && (element.Value.Length > 0 || !element.HasAttributes))
            {
                json["$t"] = element.Value;
            }
            return json;
        }

        private static string GDataName(XName name)
        {
            string prefix;
            prefixes.TryGetValue(name.NamespaceName, out prefix);
            return string.IsNullOrEmpty(prefix) ? name.LocalName : prefix + "$" + name.LocalName;
        }

        private static void SendJson(StandInRequest request, object json)
        {
            request.SendJson(200, new JavaScriptSerializer().Serialize(json));
        }

        private static void SendFeed(StandInRequest request, string id, IEnumerable<Dictionary<string, object>> entries)
        {
            SendJson(request, new Dictionary<string, object>
            {
                { "version", "1.0" }, { "encoding", "UTF-8" },
                { "feed", new Dictionary<string, object> { { "id", new Dictionary<string, object> { { "$t", id } } }, { "entry", entries.ToArray() } } }
            });
        }

        // Puts the server's id, updated time and self link on a stored entry, in place of any sent.
        private static XElement Stamp(XElement entry, string id, string self)
        {
            entry.Elements(Atom + "id").Remove();
            entry.Elements(Atom + "updated").Remove();
            entry.Elements(Atom + "link").Remove();
            entry.AddFirst(new XElement(Atom + "id", id), new XElement(Atom + "updated", Rfc3339(DateTime.UtcNow)));
            entry.Add(new XElement(Atom + "link", new XAttribute("rel", "self"), new XAttribute("href", self)));
            return entry;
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
