/*
 * Part of the Google stand-in (Google.cs): stands in for the Google Contacts API (GData v3,
 * www.google.com/m8/feeds) as BRIRENEX.Cloud.GoogleContacts.GoogleContacts calls it: the groups
 * and contacts feeds of user "default" (list; insert an Atom entry; replace one with PUT; delete
 * one with POST and X-HTTP-Method-Override: DELETE), answering in GData JSON. Each account keeps
 * its groups and contacts in memory as the Atom entries sent, with the server's id, updated time
 * and self link; a contact's full name (and title) is made from the parts of its name when none
 * is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StandIns
{
    internal static partial class Google
    {
        private static readonly Dictionary<string, Dictionary<string, XElement>> contacts = new Dictionary<string, Dictionary<string, XElement>>();

        internal static void ContactsApi(StandInRequest request)
        {
            Serve(request, account =>
            {
                // /m8/feeds/{groups|contacts}/{user}/full[/{id}]
                string[] at = request.Path.Substring("/m8/feeds/".Length).Split('/');
                string email = account + "@example.com";
                if (at.Length < 3 || (at[0] != "groups" && at[0] != "contacts") || (at[1] != "default" && at[1] != email) || at[2] != "full")
                {
                    throw new ApiError(404, "notFound", "Not Found");
                }
                string kind = at[0];
                Dictionary<string, XElement> entries;
                if (!contacts.TryGetValue(account + "/" + kind, out entries))
                {
                    entries = new Dictionary<string, XElement>();
                    contacts[account + "/" + kind] = entries;
                }
                string feed = "https://www.google.com/m8/feeds/" + kind + "/" + email + "/full";
                if (at.Length == 3 && request.Method == "GET")
                {
                    SendFeed(request, feed, entries.Values.Take(int.Parse(request.Param("max-results") ?? "25")).Select(e => GData(e)));
                    return;
                }
                if (at.Length == 3 && request.Method == "POST")
                {
                    string id = NewId(kind == "groups" ? "g" : "c");
                    entries[id] = ContactEntry(ReadAtom(request.Body, request.Headers["Content-Type"]), kind, email, feed, id);
                    SendJson(request, GData(entries[id]));
                    return;
                }
                if (at.Length != 4 || !entries.ContainsKey(at[3]))
                {
                    throw new ApiError(404, "notFound", "Entry not found: " + request.Path);
                }
                string method = request.Method == "POST" ? request.Headers["X-HTTP-Method-Override"] : request.Method;
                switch (method)
                {
                    case "PUT":
                        entries[at[3]] = ContactEntry(ReadAtom(request.Body, request.Headers["Content-Type"]), kind, email, feed, at[3]);
                        SendJson(request, GData(entries[at[3]]));
                        break;
                    case "DELETE":
                        entries.Remove(at[3]);
                        request.Send(200, null, new byte[0]);
                        break;
                    default:
                        throw new ApiError(400, "badRequest", "Method not supported: " + request.Method);
                }
            });
        }

        private static XElement ContactEntry(XElement entry, string kind, string email, string feed, string id)
        {
            XElement name = entry.Element(Gd + "name");
            if (name != null && name.Element(Gd + "fullName") == null)
            {
                name.AddFirst(new XElement(Gd + "fullName", string.Join(" ", new[] { "namePrefix", "givenName", "additionalName", "familyName", "nameSuffix" }
                    .Select(part => (string)name.Element(Gd + part)).Where(part => !string.IsNullOrEmpty(part)))));
            }
            if (kind == "contacts")
            {
                entry.Elements(Atom + "title").Remove();
                entry.Add(new XElement(Atom + "title", name == null ? "" : (string)name.Element(Gd + "fullName")));
            }
            return Stamp(entry, "http://www.google.com/m8/feeds/" + kind + "/" + email + "/base/" + id, feed + "/" + id);
        }
    }
}
