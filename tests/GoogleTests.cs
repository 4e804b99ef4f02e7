/*
 * Exercises the GoogleCalendar, GoogleContacts and Picasa components in the same way. A test
 * either signs in through the login panel inside Ui.Run, or has Open give the authenticator an
 * issued access token and then call Open. Each test uses its own account name, and the exact
 * counts it asserts assume that account starts with no events, groups, contacts or albums. Created
 * items are usually checked twice: in the value the add call returns and again in a fresh listing.
 * Changes are then read back the same way before delete calls empty the account again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.GoogleCalendar;
using BRIRENEX.Cloud.GoogleContacts;
using BRIRENEX.Cloud.Picasa;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    /// <summary>
    /// Shares the xUnit collection with the other test classes, so none of them run in parallel.
    /// </summary>
    [Collection("StandIns")]
    public class GoogleTests
    {
        /// <summary>
        /// Ten days from today at 09:00 keeps events in the future. ListEvents adds whole days to
        /// it and builds its ranges from it.
        /// </summary>
        private static readonly DateTime Day = DateTime.Today.AddDays(10).AddHours(9);

        /// <summary>
        /// Accepts any CloudOAuthBase and returns the same component for chaining. The token has to
        /// be set before Open.
        /// </summary>
        private static T Open<T>(T component, string account) where T : CloudOAuthBase
        {
            component.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            component.Open();
            return component;
        }

        /// <summary>
        /// Attaching the panel and then setting Active drives the interactive sign-in. The
        /// refresh-token check confirms it completed, and callers run this inside Ui.Run.
        /// </summary>
        private static T SignInThroughPanel<T>(T component, string key) where T : CloudOAuthBase
        {
            Ui.WithLoginPanel(component, component.Authenticator, key);
            component.Active = true;
            Assert.NotNull(component.Authenticator.GetValues("refresh_token"));
            return component;
        }

        /// <summary>
        /// Every event goes to the primary calendar and lasts exactly one hour.
        /// </summary>
        private static Event NewEvent(string summary, DateTime start)
        {
            return new Event { CalendarID = "primary", Summary = summary, StartTime = start, EndTime = start.AddHours(1) };
        }

        [Fact]
        public void CalendarSignIn()
        {
            // After a panel sign-in the account has one calendar, whose id is built from the panel
            // key.
            Ui.Run(() => Assert.Equal("calendar-panel@example.com", Assert.Single(SignInThroughPanel(new GoogleCalendar(), "calendar-panel").Calendars).Id));
        }

        [Fact]
        public void ListCalendars()
        {
            var calendar = Open(new GoogleCalendar(), "calendar-list");
            Item item = Assert.Single(calendar.GetCalendars("me"));
            Assert.Equal(new[] { "calendar-list@example.com", "calendar-list" }, new[] { item.Id, item.Summary });
        }

        [Fact]
        public void ListEvents()
        {
            var calendar = Open(new GoogleCalendar(), "calendar-events");
            // Events are added out of order (days 4, 0, 2), and a limit of 2 returns days 0 and 2,
            // so listings are sorted by start time.
            foreach (int day in new[] { 4, 0, 2 })
                calendar.Add(NewEvent("day " + day, Day.AddDays(day)));
            Assert.Equal(new[] { "day 0", "day 2" }, calendar.GetCalendar("calendar-events@example.com", 2).Events.Select(e => e.Summary));
            // The range from Day + 1 to Day + 3 contains only the day 2 event.
            Assert.Equal("day 2", calendar.GetCalendar("primary", Day.AddDays(1), Day.AddDays(3), 10).Events.Single().Summary);
            // The one-second pause puts mark after all three events were created. The overload
            // taking a single DateTime then returns only the event updated after mark, one of
            // three; a start-time filter would have returned all three.
            Thread.Sleep(1000);
            DateTime mark = DateTime.Now;
            // In the start-sorted list, index 2 is the day 4 event.
            Event changed = calendar.GetCalendar("primary", 10).Events[2];
            changed.Summary = "day 4 changed";
            calendar.Update(changed);
            Assert.Equal("day 4 changed", calendar.GetCalendar("primary", mark, 10).Events.Single().Summary);
        }

        [Fact]
        public void AddEvent()
        {
            var calendar = Open(new GoogleCalendar(), "calendar-add");
            Event meeting = NewEvent("Meeting \"A\"", Day);
            meeting.Location = "Room 1";
            meeting.Visibility = Visibility.Private;
            meeting.Recurrence = "RRULE:FREQ=DAILY;COUNT=2";
            meeting.TimeZone = "Europe/Berlin";
            meeting.Attendees.Add(new Attendee { Email = "ann@example.com", Name = "Ann" });
            // The quoted summary, location, private visibility, two-count daily recurrence, time
            // zone and attendee must all survive the round trip. A new attendee comes back as
            // NeedsAction.
            Event added = calendar.Add(meeting);
            Assert.Equal(new object[] { "Meeting \"A\"", "Room 1", Visibility.Private, meeting.Recurrence, Day, Day.AddHours(1), ResponseStatus.NeedsAction, "Europe/Berlin" },
                new object[] { added.Summary, added.Location, added.Visibility, added.Recurrence, added.StartTime, added.EndTime, added.Attendees.Single().ResponseStatus, added.TimeZone });
            // Updating the listed event without changes must keep its time zone.
            Assert.Equal("Europe/Berlin", calendar.Update(calendar.GetCalendar("primary", 10).Events.Single()).TimeZone);

            // An all-day event uses dates only. It comes back with IsAllDayEvent set and midnight
            // of the first day and two days later.
            var holiday = new Event { CalendarID = "primary", Summary = "Holiday", IsAllDayEvent = true, StartTime = Day.Date, EndTime = Day.Date.AddDays(2) };
            Event allDay = calendar.Add(holiday);
            Assert.True(allDay.IsAllDayEvent);
            Assert.Equal(new[] { Day.Date, Day.Date.AddDays(2) }, new[] { allDay.StartTime, allDay.EndTime });
        }

        [Fact]
        public void UpdateEvent()
        {
            var calendar = Open(new GoogleCalendar(), "calendar-update");
            calendar.Add(NewEvent("Call", Day));
            Event listed = calendar.GetCalendar("primary", 10).Events.Single();
            listed.Summary = "Call moved";
            listed.StartTime = Day.AddHours(2);
            listed.EndTime = Day.AddHours(3);
            // Each update raises Sequence by exactly one over the copy that was listed.
            Assert.Equal(listed.Sequence + 1, calendar.Update(listed).Sequence);
            Event read = calendar.GetCalendar("primary", 10).Events.Single();
            Assert.Equal(new object[] { "Call moved", Day.AddHours(2) }, new object[] { read.Summary, read.StartTime });
        }

        [Fact]
        public void DeleteEvent()
        {
            var calendar = Open(new GoogleCalendar(), "calendar-delete");
            calendar.Add(NewEvent("Gone", Day));
            Event listed = calendar.GetCalendar("primary", 10).Events.Single();
            calendar.DeleteEvent(listed);
            Assert.Empty(calendar.GetCalendar("primary", 10).Events);
            // Deleting the same event again throws CloudWebException with NotFound, so a repeated
            // delete is not ignored silently.
            Assert.Equal(System.Net.HttpStatusCode.NotFound, Assert.ThrowsAny<CloudWebException>(() => calendar.DeleteEvent(listed)).StatusCode);
        }

        [Fact]
        public void EventEndingBeforeItStartsIsRefused()
        {
            var calendar = Open(new GoogleCalendar(), "calendar-refused");
            Event wrong = NewEvent("Backwards", Day);
            wrong.EndTime = Day.AddHours(-1);
            // The service's text for an end before the start arrives unchanged as the exception's
            // Message.
            Assert.Equal("The specified time range is empty.", Assert.ThrowsAny<CloudWebException>(() => calendar.Add(wrong)).Message);
        }

        [Fact]
        public void ContactsSignIn()
        {
            // A freshly signed-in account has no contacts.
            Ui.Run(() => Assert.Empty(SignInThroughPanel(new GoogleContacts(), "contacts-panel").GetContacts()));
        }

        [Fact]
        public void ListGroups()
        {
            var contacts = Open(new GoogleContacts(), "contacts-groups");
            foreach (string name in new[] { "Family", "Work" })
                contacts.AddGroup(new Group { Summary = { Value = name } });
            Assert.Equal(new[] { "Family", "Work" }, contacts.GetGroups().Select(g => g.Summary.Value));
        }

        [Fact]
        public void AddChangeAndDeleteGroup()
        {
            var contacts = Open(new GoogleContacts(), "contacts-group");
            // The ampersand in the group title must come back unchanged.
            Group group = contacts.AddGroup(new Group { Summary = { Value = "Friends & co" } });
            Assert.Equal("Friends & co", group.Summary.Value);
            group.Summary.Value = "Friends";
            Assert.Equal("Friends", contacts.UpdateGroup(group).Summary.Value);
            // UpdateGroup keeps the ID, so the listing still holds exactly the one original group.
            Assert.Equal(group.ID.Value, contacts.GetGroups().Single().ID.Value);
            contacts.DeleteGroup(group);
            Assert.Empty(contacts.GetGroups());
        }

        [Fact]
        public void ListContacts()
        {
            var contacts = Open(new GoogleContacts(), "contacts-list");
            var contact = new Contact();
            contact.Name.FullName.Value = "Ann Lee";
            contacts.AddContact(contact);
            // Setting only FullName is enough; the listed contact reports it as its Title.
            Assert.Equal("Ann Lee", contacts.GetContacts().Single().Title.Value);
        }

        [Fact]
        public void AddChangeAndDeleteContact()
        {
            var contacts = Open(new GoogleContacts(), "contacts-contact");
            var contact = new Contact();
            contact.Name.NamePrefix.Value = "Dr";
            contact.Name.GivenName.Value = "Ann";
            contact.Name.MiddleName.Value = "B";
            contact.Name.FamilyName.Value = "Lee";
            contact.Notes.Value = "Met <2024>";
            contact.Birthday.Date = new DateTime(1980, 5, 17);
            contact.Email.Add(new Email { Address = "ann@work.example", Type = GFieldType.Work, Primary = true });
            contact.Email.Add(new Email { Address = "ann@home.example", Type = GFieldType.Home });
            contact.Phone.Add(new Phone { Number = "+1 555 0100", Type = GPhoneType.Main });
            var address = new PostalAddress { Type = GFieldType.Home };
            address.Street.Value = "1 Main St";
            address.Neighborhood.Value = "Old Town";
            address.POBox.Value = "PO 7";
            address.PostCode.Value = "12345";
            address.City.Value = "Springfield";
            address.Region.Value = "IL";
            address.Country.Value = "US";
            contact.PostalAddress.Add(address);
            var organization = new Organization();
            organization.CompanyName.Value = "Acme";
            organization.JobTitle.Value = "Engineer";
            contact.Organization.Add(organization);
            contact.Website.Add(new Website { URL = "https://ann.example", Type = GWebsiteType.HomePage });
            contact.Website.Add(new Website { URL = "https://blog.example", Type = GWebsiteType.Blog });
            contact.Relation.Add(new Relation { Name = "Bob", Type = GRelationType.Spouse });
            contact.InstantMessenger.Add(new InstantMessenger { ID = "ann.lee", Type = GIMType.Skype });

            Contact added = contacts.AddContact(contact);
            // Runs the same checks on the returned contact and on the listed one, so both carry
            // the same fields.
            foreach (Contact read in new[] { added, contacts.GetContacts().Single() })
            {
                // FullName is never set here; it comes back as prefix, given, middle and family
                // names joined by single spaces. The angle brackets in Notes must survive
                // unchanged.
                Assert.Equal(new[] { "Dr Ann B Lee", "Dr", "Ann", "B", "Lee", "Met <2024>" },
                    new[] { read.Name.FullName.Value, read.Name.NamePrefix.Value, read.Name.GivenName.Value, read.Name.MiddleName.Value, read.Name.FamilyName.Value, read.Notes.Value });
                Assert.Equal(new DateTime(1980, 5, 17), read.Birthday.Date);
                // Address order, Type and the Primary flag are kept, and only the first address
                // was marked primary.
                Assert.Equal(new[] { "ann@work.example Work True", "ann@home.example Home False" }, read.Email.Select(e => e.Address + " " + e.Type + " " + e.Primary));
                Assert.Equal("+1 555 0100 Main", read.Phone.Single().Number + " " + read.Phone.Single().Type);
                PostalAddress a = read.PostalAddress.Single();
                Assert.Equal(new object[] { GFieldType.Home, "1 Main St", "Old Town", "PO 7", "12345", "Springfield", "IL", "US" },
                    new object[] { a.Type, a.Street.Value, a.Neighborhood.Value, a.POBox.Value, a.PostCode.Value, a.City.Value, a.Region.Value, a.Country.Value });
                Assert.Equal("Acme Engineer", read.Organization.Single().CompanyName.Value + " " + read.Organization.Single().JobTitle.Value);
                Assert.Equal(new[] { "https://ann.example HomePage", "https://blog.example Blog" }, read.Website.Select(w => w.URL + " " + w.Type));
                Assert.Equal("Bob Spouse", read.Relation.Single().Name + " " + read.Relation.Single().Type);
                Assert.Equal("ann.lee Skype", read.InstantMessenger.Single().ID + " " + read.InstantMessenger.Single().Type);
                // The self link's ID ends with the contact Id from its last "/" onward.
                Assert.EndsWith(read.Id.Value.Substring(read.Id.Value.LastIndexOf('/')), read.Link.Single(l => l.Type == "self").ID);
            }

            // FullName is cleared before the update so it is rebuilt from the changed given name,
            // while the Id stays the same.
            added.Name.FullName.Value = "";
            added.Name.GivenName.Value = "Anna";
            Contact changed = contacts.UpdateContact(added);
            Assert.Equal(new[] { "Dr Anna B Lee", added.Id.Value }, new[] { changed.Name.FullName.Value, changed.Id.Value });
            Assert.Equal("Anna", contacts.GetContacts().Single().Name.GivenName.Value);
            contacts.DeleteContact(changed);
            // After DeleteContact the listing is empty again.
            Assert.Empty(contacts.GetContacts());
        }

        /// <summary>
        /// Uploads five fixed bytes as photo.jpg with a summary built from the title, then returns
        /// the album's last photo. This relies on new uploads appearing at the end of GetPhotos.
        /// Coordinates default to -1.
        /// </summary>
        private static Photo Upload(Picasa picasa, string albumId, string title, string tags, double latitude = -1, double longitude = -1)
        {
            picasa.UploadPhoto(albumId, "photo.jpg", new MemoryStream(new byte[] { 0xFF, 0xD8, 1, 2, 3 }), title, "summary of " + title, tags, latitude, longitude);
            return picasa.GetPhotos(albumId).Last();
        }

        [Fact]
        public void PicasaSignIn()
        {
            // A freshly signed-in account has no albums.
            Ui.Run(() => Assert.Empty(SignInThroughPanel(new Picasa(), "picasa-panel").Albums));
        }

        [Fact]
        public void ListAlbums()
        {
            var picasa = Open(new Picasa(), "picasa-albums");
            picasa.CreateAlbum("Trip", "Summer");
            Assert.Equal("Trip Summer", picasa.GetAlbums().Select(a => a.Title.Value + " " + a.Summary.Value).Single());
            // A second account lists the first account's albums by passing that user name to
            // GetAlbums.
            Assert.Single(Open(new Picasa(), "picasa-albums-other").GetAlbums("picasa-albums"));
        }

        [Fact]
        public void CreateAndDeleteAlbum()
        {
            var picasa = Open(new Picasa(), "picasa-album");
            // The ampersand and angle brackets must come back unchanged in the title and summary.
            Album album = picasa.CreateAlbum("Cats & dogs", "<pets>");
            Assert.Equal(new[] { "Cats & dogs", "<pets>" }, new[] { album.Title.Value, album.Summary.Value });
            Assert.Equal(album.Id.Value, picasa.GetAlbums().Single().Id.Value);
            picasa.DeleteAlbum(album);
            Assert.Empty(picasa.GetAlbums());
        }

        [Fact]
        public void ListPhotos()
        {
            var picasa = Open(new Picasa(), "picasa-photos");
            string albumId = picasa.CreateAlbum("A", "").Id.Value;
            Upload(picasa, albumId, "one", "x");
            Upload(picasa, albumId, "two", "y");
            Assert.Equal(new[] { "one", "two" }, picasa.GetPhotos(albumId).Select(p => p.Title.Value));
            // Asking for Ps1024 puts "/s1024/" into the image URL.
            Assert.Contains("/s1024/", picasa.GetPhotos(albumId, PicasaPhotoSize.Ps1024)[0].Image.Url);
        }

        [Fact]
        public void SearchPhotos()
        {
            var picasa = Open(new Picasa(), "picasa-search");
            string albumId = picasa.CreateAlbum("A", "").Id.Value;
            foreach (string title in new[] { "red fox", "red deer", "blue fox", "red panda" })
                Upload(picasa, albumId, title, "c#");
            Upload(picasa, albumId, "red cat", "c++");
            // Terms are combined and matched case-insensitively against titles and tags, so "RED
            // c#" matches red fox, red deer and red panda. It does not match blue fox, which lacks
            // red, or red cat, which is tagged c++. The first number is the page and the second
            // the page size: page 1 of size 2 holds the first two matches, and page 2 the third.
            Assert.Equal(new[] { "red fox", "red deer" }, picasa.SearchPhotos("RED c#", 1, 2).Select(p => p.Title.Value));
            Assert.Equal(new[] { "red panda" }, picasa.SearchPhotos("red c#", 2, 2).Select(p => p.Title.Value));
        }

        [Fact]
        public void ListComments()
        {
            var picasa = Open(new Picasa(), "picasa-comments");
            Photo photo = Upload(picasa, picasa.CreateAlbum("A", "").Id.Value, "commented", "");
            // The comment is created by posting a raw Atom entry of the comment kind to a feed
            // built from the album and photo ids. GetComments then returns it with the posting
            // account as author.
            string feed = "https://picasaweb.google.com/data/feed/api/user/default/albumid/" + photo.AlbumId.Value + "/photoid/" + photo.Id.Value;
            picasa.Post(feed, "<entry xmlns=\"http://www.w3.org/2005/Atom\"><content>Nice!</content><category scheme=\"http://schemas.google.com/g/2005#kind\" term=\"http://schemas.google.com/photos/2007#comment\"/></entry>",
                new HttpRequestInfo { ContentType = "application/atom+xml" });
            Comment comment = picasa.GetComments(photo).Single();
            Assert.Equal("Nice! picasa-comments", comment.Content.Value + " " + comment.Author.Single().Id.Value);
        }

        [Fact]
        public void UploadChangeAndDeletePhoto()
        {
            var picasa = Open(new Picasa(), "picasa-upload");
            string albumId = picasa.CreateAlbum("A", "").Id.Value;
            Photo photo = Upload(picasa, albumId, "Sun & sea <1>", "beach, sun", 47.5, -122.25);
            // The title with "&" and "<", the comma-separated tag string and both coordinates must
            // round trip, and Author is the uploading account.
            Assert.Equal(new object[] { "Sun & sea <1>", "summary of Sun & sea <1>", "beach, sun", 47.5, -122.25, "picasa-upload" },
                new object[] { photo.Title.Value, photo.Summary.Value, photo.Media.Tags.Value, photo.Location.Point.Latitude, photo.Location.Point.Longitude, photo.Author.Id.Value });

            // Passing -1, -1 as coordinates reads back as a latitude of -1.0.
            picasa.UpdatePhoto(photo.Id.Value, albumId, "Sea", "changed", "sea", -1, -1);
            Photo changed = picasa.GetPhotos(albumId).Single();
            Assert.Equal(new object[] { "Sea", "changed", "sea", -1.0 }, new object[] { changed.Title.Value, changed.Summary.Value, changed.Media.Tags.Value, changed.Location.Point.Latitude });
            picasa.DeletePhoto(changed);
            Assert.Empty(picasa.GetPhotos(albumId));
        }

        [Fact]
        public void DownloadPhoto()
        {
            var picasa = Open(new Picasa(), "picasa-download");
            Photo photo = Upload(picasa, picasa.CreateAlbum("A", "").Id.Value, "p", "");
            string local = Path.GetTempFileName();
            picasa.DownloadFile(photo.Image.Url, local);
            // The Image URL returns exactly the uploaded bytes; the Media image URL yields a file
            // of the same five-byte length.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 1, 2, 3 }, File.ReadAllBytes(local));
            picasa.DownloadFile(photo.Media.Images[0].Url, local);
            Assert.Equal(5, new FileInfo(local).Length);
        }
    }
}
