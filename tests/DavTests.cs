/*
 * Drives the CalDav and CardDav components against a live DAV server whose address and credentials
 * come from environment variables. Each test makes its own collections under fresh GUID paths with
 * NewCollection, so tests never see each other's data. Send talks to the server with raw
 * HttpWebRequest, both to put data in place and to check what a component wrote, without going
 * through the components. OpenCalDav and OpenCardDav connect by setting Active, which also loads
 * the collections and their items; a Refresh or Sync then reloads them into the same collection
 * objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Dav;
using BRIRENEX.vFormats;
using Xunit;

namespace BRIRENEX.Tests
{
    /// <summary>
    /// CalDav and CardDav against the Radicale server that test.sh starts (RADICALE_URL, RADICALE_USER, RADICALE_PASSWORD).
    /// </summary>
    public class DavTests
    {
        /// <summary>
        /// These are read once, when the class is first used; every component and every Send call
        /// in this class uses them.
        /// </summary>
        private static readonly string Server = Environment.GetEnvironmentVariable("RADICALE_URL");
        private static readonly string User = Environment.GetEnvironmentVariable("RADICALE_USER");
        private static readonly string Password = Environment.GetEnvironmentVariable("RADICALE_PASSWORD");

        /// <summary>
        /// Spliced into the root element of each XML body, so that the D:, C: and CR: prefixes
        /// resolve to the DAV, CalDAV and CardDAV namespaces.
        /// </summary>
        private const string Ns = " xmlns:D=\"DAV:\" xmlns:C=\"urn:ietf:params:xml:ns:caldav\" xmlns:CR=\"urn:ietf:params:xml:ns:carddav\"";
        /// <summary>
        /// {0} is the UID and {1} the summary; the fixed start, 2025-01-05 09:30 UTC, the room and
        /// the attendee Bob are what Read checks.
        /// </summary>
        private const string Event = "BEGIN:VCALENDAR\nVERSION:2.0\nPRODID:-//Test//EN\nBEGIN:VEVENT\nUID:{0}\nDTSTAMP:20250101T090000Z\n" +
            "DTSTART:20250105T093000Z\nSUMMARY:{1}\nLOCATION:Room 1\nATTENDEE;CN=Bob:mailto:bob@example.com\nEND:VEVENT\nEND:VCALENDAR\n";
        /// <summary>
        /// Has a fixed UID, t1, so it is put at most once in each calendar.
        /// </summary>
        private const string Todo = "BEGIN:VCALENDAR\nVERSION:2.0\nPRODID:-//Test//EN\nBEGIN:VTODO\nUID:t1\nSUMMARY:Write report\nEND:VTODO\nEND:VCALENDAR\n";
        /// <summary>
        /// {0} is the UID and {1} the FN; the N line gives last name Doe and first name John, which
        /// Read checks apart from FN.
        /// </summary>
        private const string Card = "BEGIN:VCARD\nVERSION:3.0\nUID:{0}\nFN:{1}\nN:Doe;John;;;\nTEL;TYPE=CELL:+1 555 0100\nEMAIL:john@example.com\nEND:VCARD\n";

        [Fact]
        public void Connect()
        {
            // Makes one calendar and one address book, so the test can check that each component
            // lists only its own kind.
            string calendar = NewCollection(true, "Work Calendar"), book = NewCollection(false, "Family Contacts");

            CalDav calDav = OpenCalDav();
            CalDavCalendar found = calDav.Calendars.Single(c => c.Referer == calendar);
            Assert.Equal("Work Calendar", found.DisplayText);
            // Masking with vEvent checks that this one flag is set, whatever other components the
            // calendar supports.
            Assert.Equal(vComponents.vEvent, found.SupportedComponents & vComponents.vEvent);
            // HasFlag with a combined value passes only when all three report types are present.
            Assert.True(found.Options.ReportTypes.HasFlag(DavReportTypes.SyncCollection | DavReportTypes.Multiget | DavReportTypes.CalendarQuery));
            Assert.DoesNotContain(calDav.Calendars, c => c.Referer == book);

            CardDav cardDav = OpenCardDav();
            Assert.Equal("Family Contacts", cardDav.Cards.Single(c => c.Referer == book).DisplayText);
            Assert.True(cardDav.Cards.Single(c => c.Referer == book).Options.ReportTypes.HasFlag(DavReportTypes.SyncCollection | DavReportTypes.AddressBookMultiGet | DavReportTypes.AddressbookQuery));
            Assert.DoesNotContain(cardDav.Cards, c => c.Referer == calendar);
        }

        [Fact]
        public void Read()
        {
            // Both collections share a display name, which is harmless because every lookup goes
            // by the Referer path.
            string calendar = NewCollection(true, "Read"), book = NewCollection(false, "Read");
            Send("PUT", calendar + "e1.ics", string.Format(Event, "e1", "Planning"));
            Send("PUT", calendar + "t1.ics", Todo);
            Send("PUT", book + "c1.vcf", string.Format(Card, "c1", "John Doe"));
            CalDav calDav = OpenCalDav();
            CardDav cardDav = OpenCardDav();

            // Loaded on connecting, then again by Refresh() and by Sync(): the same items, each once.
            for (int pass = 0; pass < 3; pass++)
            {
                var items = calDav.Calendars.Single(c => c.Referer == calendar).Items;
                Assert.Equal(2, items.Count);
                vEvent planning = items.SelectMany(i => i.vCalendar.vEvents).Single();
                // Comparing two arrays checks four fields in one assertion; the Z suffix in
                // DTSTART must give a UTC DateTime.
                Assert.Equal(new object[] { "Planning", "Room 1", new DateTime(2025, 1, 5, 9, 30, 0, DateTimeKind.Utc), "Bob" },
                    new object[] { planning.Summary, planning.Location, planning.DtStart.DateTimeValue, planning.Attendees[0].CommonName });
                Assert.Equal("Write report", items.SelectMany(i => i.vCalendar.vTodos).Single().Summary);
                // calDav.Items spans the items of every calendar, and an event item's DisplayText
                // is expected to be its summary.
                Assert.Contains(calDav.Items, i => i.Referer == calendar + "e1.ics" && i.DisplayText == "Planning");

                vContact john = cardDav.Cards.Single(c => c.Referer == book).Items.Single().vCard.Contacts.Single();
                Assert.Equal(new[] { "John Doe", "John", "Doe", "+1 555 0100", "john@example.com" },
                    new[] { john.FullName, john.FirstName, john.LastName, john.Phones[0].PhoneNumber, john.Emails[0].EmailAddress });
                Assert.Contains(cardDav.Items, i => i.Referer == book + "c1.vcf");

                // Pass 0 checks what connecting loaded and then calls Refresh; pass 1 checks after
                // that Refresh and then calls Sync; pass 2 checks after that Sync. Each pass
                // re-reads the collections, so any duplicate left by a reload shows up in the
                // counts.
                if (pass == 0) { calDav.Refresh(); cardDav.Refresh(); }
                else { calDav.Sync(); cardDav.Sync(); }
            }
        }

        [Fact]
        public void AddChangeDeleteEvent()
        {
            string calendar = NewCollection(true, "Events");
            CalDav calDav = OpenCalDav();
            var items = calDav.Calendars.Single(c => c.Referer == calendar).Items;

            // The new item is filled in locally and reaches the server only when Post is called.
            CalDavItem item = items.InsertItem();
            var lunch = new vEvent { Summary = "Lunch" };
            lunch.DtStart.DateTimeValue = new DateTime(2025, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            item.vCalendar.vEvents.Add(lunch);
            items.Post();
            // The server address is the calendar path plus the event's Id plus ".ics".
            string href = calendar + lunch.Id + ".ics";
            Assert.Equal(href, item.Referer);
            // The GET goes around the component; text the component writes is expected to use CRLF
            // line endings.
            Assert.Contains("SUMMARY:Lunch\r\n", Send("GET", href, null));
            calDav.Refresh();
            // The items variable was taken before Refresh, so this also checks that Refresh
            // refills the same collection object.
            Assert.Equal("Lunch", items.Single().vCalendar.vEvents.Single().Summary);

            item = items.Single();
            item.vCalendar.vEvents[0].Summary = "Long lunch";
            // Editing the event shows up in StringData at once, before anything is sent.
            Assert.Contains("SUMMARY:Long lunch\r\n", item.StringData);
            // UpdateItem queues the change, and the following Post sends it.
            items.UpdateItem(item);
            items.Post();
            Assert.Contains("SUMMARY:Long lunch\r\n", Send("GET", href, null));
            calDav.Refresh();
            Assert.Equal("Long lunch", items.Single().vCalendar.vEvents.Single().Summary);

            items.DeleteItem(items.Single());
            items.Post();
            // Send returns null only on 404, so this shows the resource is gone from the server.
            Assert.Null(Send("GET", href, null));
            calDav.Refresh();
            Assert.Empty(items);
        }

        [Fact]
        public void AddChangeDeleteContact()
        {
            string book = NewCollection(false, "People");
            CardDav cardDav = OpenCardDav();
            var items = cardDav.Cards.Single(c => c.Referer == book).Items;

            // Unlike the calendar items above, a contact item acts on the server directly through
            // Upload, Edit and Delete, with no Post.
            CardDavItem item = items.InsertItem();
            vContact ann = item.vCard.Contacts.Add();
            ann.FullName = "Ann Lee";
            ann.Emails.Add().EmailAddress = "ann@example.com";
            item.Upload();
            // The address is built the same way: the book path plus the contact's Id plus ".vcf".
            string href = book + ann.Id + ".vcf";
            Assert.Contains("FN:Ann Lee\r\n", Send("GET", href, null));
            cardDav.Refresh();
            Assert.Equal("ann@example.com", items.Single().vCard.Contacts.Single().Emails[0].EmailAddress);

            item = items.Single();
            item.vCard.Contacts[0].FullName = "Ann Lee-Smith";
            item.Edit();
            Assert.Contains("FN:Ann Lee-Smith\r\n", Send("GET", href, null));
            cardDav.Refresh();
            Assert.Equal("Ann Lee-Smith", items.Single().vCard.Contacts.Single().FullName);

            items.Single().Delete();
            Assert.Null(Send("GET", href, null));
            cardDav.Refresh();
            Assert.Empty(items);
        }

        [Fact]
        public void DownloadString()
        {
            string book = NewCollection(false, "Text");
            Send("PUT", book + "c1.vcf", string.Format(Card, "c1", "John Doe"));

            var item = OpenCardDav().Cards.Single(c => c.Referer == book).Items.Single();

            // DownloadString must return the resource text exactly as a plain GET reads it.
            Assert.Equal(Send("GET", book + "c1.vcf", null), item.DownloadString());
        }

        [Fact]
        public void OwnWebDavRequest()
        {
            CalDav calDav = OpenCalDav();
            // The path is built by hand rather than with NewCollection, because this test creates
            // the collection through the component's own MkCol.
            string calendar = "/" + User + "/" + Guid.NewGuid().ToString("N") + "/";

            calDav.MkCol(calendar, "<D:mkcol" + Ns + "><D:set><D:prop><D:resourcetype><D:collection/><C:calendar/></D:resourcetype></D:prop></D:set></D:mkcol>");
            calDav.PropPatch(calendar, "<D:propertyupdate" + Ns + "><D:set><D:prop><D:displayname>Own</D:displayname></D:prop></D:set></D:propertyupdate>");
            calDav.UploadTo(calendar + "e1.ics", string.Format(Event, "e1", "Own event"));

            // With depth 1, PROPFIND on the user's home lists its children; the fragment expects
            // the server to write unprefixed element names with no whitespace between them.
            Assert.Contains("<href>" + calendar + "</href><propstat><prop><displayname>Own</displayname>",
                calDav.PropFind("/" + User + "/", "<D:propfind" + Ns + "><D:prop><D:displayname/></D:prop></D:propfind>", 1));
            Assert.Contains("SUMMARY:Own event", calDav.DownloadFrom(calendar + "e1.ics", ""));
            // A depth-1 calendar-query REPORT that asks for calendar-data returns the event text
            // itself.
            Assert.Contains("SUMMARY:Own event", calDav.Report(calendar,
                "<C:calendar-query" + Ns + "><D:prop><C:calendar-data/></D:prop><C:filter><C:comp-filter name=\"VCALENDAR\"/></C:filter></C:calendar-query>", 1));
            // The two empty streams are passed in as the request and response bodies; the server's
            // DAV header must announce calendar-access.
            Assert.Contains("calendar-access", calDav.Options(calendar, new MemoryStream(), new MemoryStream()).Headers["DAV"]);
            // This server refuses LOCK with 405, which reaches the caller as a CloudWebException
            // carrying that status.
            Assert.Equal(HttpStatusCode.MethodNotAllowed, Assert.ThrowsAny<CloudWebException>(() => calDav.Lock(calendar, "")).StatusCode);
        }

        [Fact]
        public void WrongPassword()
        {
            // Setting Active is what connects, so only that setter is expected to throw.
            var calDav = new CalDav { DavServiceProvider = DavServiceProvider.Url, UrlAddress = Server, Username = User, Password = "wrong" };
            var cardDav = new CardDav { DavServiceProvider = DavServiceProvider.Url, UrlAddress = Server, Username = User, Password = "wrong" };

            Assert.Equal(HttpStatusCode.Unauthorized, Assert.ThrowsAny<CloudWebException>(() => calDav.Active = true).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Assert.ThrowsAny<CloudWebException>(() => cardDav.Active = true).StatusCode);
            // A failed connect must leave both components inactive.
            Assert.False(calDav.Active || cardDav.Active);
        }

        // A folder whose SupportSync is set lists its items with sync-collection reports: the first gives every
        // item and a sync token, the next only what changed since (items added, and items deleted by another client
        // leave), and the items already held stay; a first Sync() from a token older than a delete adds no entry.
        [Fact]
        public void SyncWithSyncToken()
        {
            string calendar = NewCollection(true, "Sync"), book = NewCollection(false, "Sync");
            foreach (string id in new[] { "1", "2" })
            {
                Send("PUT", calendar + "e" + id + ".ics", string.Format(Event, "e" + id, "Event " + id));
                Send("PUT", book + "c" + id + ".vcf", string.Format(Card, "c" + id, "Card " + id));
            }
            CalDav calDav = OpenCalDav();
            CardDav cardDav = OpenCardDav();
            CalDavCalendar cal = calDav.Calendars.Single(c => c.Referer == calendar);
            CardDavCard card = cardDav.Cards.Single(c => c.Referer == book);
            // Set before the first Sync, so that Sync lists the folders with sync-collection
            // reports and stores a token.
            cal.SupportSync = card.SupportSync = true;
            calDav.Sync();
            cardDav.Sync();
            // These tokens describe the state with items 1 and 2, before the deletes and additions
            // below; they seed the later components.
            string calendarToken = cal.SyncToken, bookToken = card.SyncToken;
            Assert.NotEmpty(calendarToken);
            Assert.NotEmpty(bookToken);

            Send("DELETE", calendar + "e1.ics", null);
            Send("DELETE", book + "c1.vcf", null);
            Send("PUT", calendar + "e3.ics", string.Format(Event, "e3", "Event 3"));
            Send("PUT", book + "c3.vcf", string.Format(Card, "c3", "Card 3"));
            CalDav laterCalDav = OpenCalDav();
            CardDav laterCardDav = OpenCardDav();
            CalDavCalendar laterCal = laterCalDav.Calendars.Single(c => c.Referer == calendar);
            CardDavCard laterCard = laterCardDav.Cards.Single(c => c.Referer == book);
            laterCal.SupportSync = laterCard.SupportSync = true;
            // The later component has already loaded e2 and e3 on connecting; syncing from the
            // older token then reports e3 as added and e1 as deleted. It must neither add e3 a
            // second time nor add any entry for e1.
            laterCal.SyncToken = calendarToken;
            laterCard.SyncToken = bookToken;
            foreach (var component in new CloudBase[] { calDav, cardDav, laterCalDav, laterCardDav })
                component.Sync();

            // The first calendar drops e1, gains e3 and keeps e2 from before.
            Assert.Equal(new[] { "Event 2", "Event 3" }, cal.Items.Select(i => i.vCalendar.vEvents[0].Summary).OrderBy(s => s));
            Assert.Equal(new[] { "Card 2", "Card 3" }, card.Items.Select(i => i.vCard.Contacts[0].FullName).OrderBy(s => s));
            Assert.NotEqual(calendarToken, cal.SyncToken);
            Assert.NotEqual(bookToken, card.SyncToken);
            // For each calendar there are three views: the folder's own items, the component-wide
            // items filtered by path, and the later component's items. Each must hold exactly e2
            // and e3.
            foreach (var items in new[] { cal.Items.Select(i => i.Referer), calDav.Items.Select(i => i.Referer).Where(r => r.StartsWith(calendar)), laterCal.Items.Select(i => i.Referer) })
                Assert.Equal(new[] { calendar + "e2.ics", calendar + "e3.ics" }, items.OrderBy(r => r));
            foreach (var items in new[] { card.Items.Select(i => i.Referer), cardDav.Items.Select(i => i.Referer).Where(r => r.StartsWith(book)), laterCard.Items.Select(i => i.Referer) })
                Assert.Equal(new[] { book + "c2.vcf", book + "c3.vcf" }, items.OrderBy(r => r));
        }

        // MoveTo, CreateDir and RemoveDir change the server; an item moves itself; LOCK reaches the server (Radicale answers 405).
        [Fact]
        public void MoveLockAndFolders()
        {
            string calendar = NewCollection(true, "Move"), other = NewCollection(true, "Target");
            Send("PUT", calendar + "e1.ics", string.Format(Event, "e1", "Moved"));
            CalDav calDav = OpenCalDav();

            // MoveTo acts on the server alone, so Refresh is needed before the target calendar
            // lists the item.
            calDav.MoveTo(calendar + "e1.ics", other + "e1.ics");
            Assert.Null(Send("GET", calendar + "e1.ics", null));
            calDav.Refresh();
            CalDavItem item = calDav.Calendars.Single(c => c.Referer == other).Items.Single();
            // Moving through the item also updates its own Referer, so DownloadString then reads
            // from the new address.
            item.Move(other + "e2.ics");
            Assert.Equal(other + "e2.ics", item.Referer);
            Assert.Null(Send("GET", other + "e1.ics", null));
            Assert.Contains("SUMMARY:Moved", item.DownloadString());

            // Each of the three lock calls is expected to reach the server and come back with 405.
            foreach (Action locking in new Action[] { () => calDav.Lock(other, "write", "Second-60"), () => item.Lock("write", 60), () => item.UnLock() })
                Assert.Equal(HttpStatusCode.MethodNotAllowed, Assert.ThrowsAny<CloudWebException>(locking).StatusCode);

            string newCalendar = "/" + User + "/" + Guid.NewGuid().ToString("N") + "/", newBook = "/" + User + "/" + Guid.NewGuid().ToString("N") + "/";
            // CreateDir is expected to make a calendar on CalDav and an address book on CardDav,
            // since freshly opened components list them as such.
            calDav.CreateDir(newCalendar);
            CardDav cardDav = OpenCardDav();
            cardDav.CreateDir(newBook);
            // New components are opened because the existing ones loaded their lists before the
            // collections were made.
            Assert.Contains(OpenCalDav().Calendars, c => c.Referer == newCalendar);
            Assert.Contains(OpenCardDav().Cards, c => c.Referer == newBook);
            calDav.RemoveDir(newCalendar);
            cardDav.RemoveDir(newBook);
            Assert.Null(Send("GET", newCalendar, null));
            Assert.Null(Send("GET", newBook, null));
        }

        private static CalDav OpenCalDav()
        {
            // DavServiceProvider.Url makes the component use UrlAddress as given; setting Active
            // then connects and loads every calendar with its items.
            var calDav = new CalDav { DavServiceProvider = DavServiceProvider.Url, UrlAddress = Server, Username = User, Password = Password };
            calDav.Active = true;
            return calDav;
        }

        private static CardDav OpenCardDav()
        {
            var cardDav = new CardDav { DavServiceProvider = DavServiceProvider.Url, UrlAddress = Server, Username = User, Password = Password };
            cardDav.Active = true;
            return cardDav;
        }

        // Creates a calendar (MKCALENDAR) or an address book (extended MKCOL) with a display name, which the components don't set; returns its path.
        private static string NewCollection(bool calendar, string displayName)
        {
            // The "N" format gives 32 hex digits with no dashes; the trailing slash matters
            // because callers append file names to the path and compare it with Referer.
            string path = "/" + User + "/" + Guid.NewGuid().ToString("N") + "/";
            // The set and prop elements are left open here; each branch below closes them, and the
            // address-book branch first adds the resourcetype.
            string prop = "<D:set><D:prop><D:displayname>" + displayName + "</D:displayname>";
            // MKCALENDAR makes the collection a calendar by itself, while an address book needs
            // its resourcetype given in an extended MKCOL.
            Send(calendar ? "MKCALENDAR" : "MKCOL", path, calendar
                ? "<C:mkcalendar" + Ns + ">" + prop + "</D:prop></D:set></C:mkcalendar>"
                : "<D:mkcol" + Ns + ">" + prop + "<D:resourcetype><D:collection/><CR:addressbook/></D:resourcetype></D:prop></D:set></D:mkcol>");
            return path;
        }

        // Sends a request with plain HttpWebRequest; returns the answer's text, or null for 404.
        private static string Send(string method, string path, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(Server.TrimEnd('/') + path);
            request.Method = method;
            // The Basic credentials are sent with the first request instead of waiting for a 401
            // challenge.
            request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password));
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                // The content type follows the extension; any other body is a DAV XML body.
                request.ContentType = path.EndsWith(".ics") ? "text/calendar" : path.EndsWith(".vcf") ? "text/vcard" : "application/xml";
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            try
            {
                // Every error other than 404 is rethrown; when there is no response at all, the
                // null check makes the filter false, so that exception is rethrown too.
                using (var response = request.GetResponse())
                    return new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
            catch (WebException e) when (((HttpWebResponse)e.Response)?.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }
    }
}
