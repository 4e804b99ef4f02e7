/*
 * Checks the vCard and iCalendar reader and writer by loading two fixtures, asserting the parsed
 * values, then writing the result and reading it back. Load wraps text in a UTF-8 MemoryStream for
 * LoadFromStream, and Save returns what SaveToStream wrote. SaveAndReread chains the two: it
 * compares a Describe summary of the original and the reread object and requires a second write to
 * match the first exactly. It also checks CRLF line ends, folding at 75 characters and ASCII-only
 * output. Other tests cover reloading into an existing calendar, items built in code and inline
 * photo data.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BRIRENEX.vFormats;
using Xunit;

namespace BRIRENEX.Tests
{
    public class VFormatsTests
    {
        // One file, two contacts: a vCard 3.0 (CRLF) and a vCard 2.1 (bare TYPE parameters).
        private const string Cards =
            "BEGIN:VCARD\r\n" +
            "VERSION:3.0\r\n" +
            "N:Doe\\, Sr.;John;Quincy;Dr.;Jr.\r\n" +
            "FN:Dr. John Q. Doe\\, Jr.\r\n" +
            "UID:contact-1\r\n" +
            "TEL;TYPE=CELL,PREF:+1 555 0100\r\n" +
            "TEL;type=home;type=voice:+1 555 0101\r\n" +
            "EMAIL;TYPE=INTERNET,PREF:john@example.com\r\n" +
            "EMAIL;TYPE=INTERNET:jd@example.org\r\n" +
            "ADR;TYPE=HOME,PREF:;Apt 4;1 Main St\\, Flat 3\\; B;Springfield;IL;62701;USA\r\n" +
            "PHOTO;VALUE=uri:http://example.com/john.jpg\r\n" +
            "ADR;TYPE=WORK:;;2 A Road With A Name Long Enough To Be Folded When Writte\r\n" +
            " n;Shelbyville;IL;62565;USA\r\n" +
            "X-CUSTOM;X-P=\"a:b\":raw,value;kept\r\n" +
            "END:VCARD\r\n" +
            "BEGIN:VCARD\r\n" +
            "VERSION:2.1\r\n" +
            "N:Roe;Jane\r\n" +
            "FN:Jane Roe\r\n" +
            "TEL;WORK;VOICE;PREF:+1 555 0200\r\n" +
            "TEL;CELL:+1 555 0201\r\n" +
            "EMAIL;INTERNET;PREF:jane@example.com\r\n" +
            "ADR;WORK;PREF:;;3 Side St;Capital City;;12345;Freedonia\r\n" +
            "PHOTO;VALUE=URL:http://example.com/jane.jpg\r\n" +
            "END:VCARD\r\n";

        // LF line ends, as CalDAV servers such as Radicale send them.
        private const string Calendar =
            "BEGIN:VCALENDAR\n" +
            "VERSION:2.0\n" +
            "PRODID:-//Test//Test//EN\n" +
            "BEGIN:VTIMEZONE\n" +
            "TZID:Europe/Berlin\n" +
            "BEGIN:STANDARD\n" +
            "DTSTART:19701025T030000\n" +
            "TZOFFSETFROM:+0200\n" +
            "TZOFFSETTO:+0100\n" +
            "END:STANDARD\n" +
            "END:VTIMEZONE\n" +
            "BEGIN:VEVENT\n" +
            "UID:event-1\n" +
            "DTSTAMP:20240101T120000Z\n" +
            "DTSTART;TZID=Europe/Berlin:20240105T093000\n" +
            "DTEND;TZID=Europe/Berlin:20240105T103000\n" +
            "SUMMARY:Planning\\, Q1\n" +
            "LOCATION:Room 1\\; Building A\n" +
            "DESCRIPTION:First line\\nSecond line\\, long enough to be folded when it is\n" +
            "  written back\n" +
            "ORGANIZER;CN=Alice Smith:mailto:alice@example.com\n" +
            "ATTENDEE;CN=\"Doe, Bob\";ROLE=REQ-PARTICIPANT;PARTSTAT=ACCEPTED;RSVP=TRUE:mailto:bob@example.com\n" +
            "ATTENDEE;CN=Carol;ROLE=OPT-PARTICIPANT;PARTSTAT=NEEDS-ACTION:mailto:carol@example.com\n" +
            "RRULE:FREQ=WEEKLY;BYDAY=FR\n" +
            "BEGIN:VALARM\n" +
            "ACTION:DISPLAY\n" +
            "TRIGGER:-PT15M\n" +
            "END:VALARM\n" +
            "END:VEVENT\n" +
            "BEGIN:VEVENT\n" +
            "UID:event-2\n" +
            "DTSTART;VALUE=DATE:20240110\n" +
            "DTEND;VALUE=DATE:20240111\n" +
            "SUMMARY:Holiday\n" +
            "END:VEVENT\n" +
            "BEGIN:VTODO\n" +
            "UID:todo-1\n" +
            "DUE:20240201T170000Z\n" +
            "SUMMARY:Write report\n" +
            "END:VTODO\n" +
            "END:VCALENDAR\n";

        [Fact]
        public void ReadAndWriteVCard()
        {
            var card = Load<vCard>(Cards);

            // The two BEGIN:VCARD blocks become two contacts in order, and each keeps the version
            // it declared.
            Assert.Equal(2, card.Contacts.Count);
            vContact john = card.Contacts[0];
            Assert.Equal(vCardVersion.v30, john.Version);
            Assert.Equal("contact-1", john.Id);
            Assert.Equal("Dr. John Q. Doe, Jr.", john.FullName);
            // N splits on unescaped semicolons into last, first, middle, prefix and suffix; the
            // escaped comma in "Doe\, Sr." stays inside the last name.
            Assert.Equal(new[] { "Doe, Sr.", "John", "Quincy", "Dr.", "Jr." },
                new[] { john.LastName, john.FirstName, john.Name.MiddleName, john.Name.NamePrefix, john.Name.NameSuffix });
            Assert.Equal(vPhoneTypes.Cell | vPhoneTypes.Pref, john.Phones[0].PhoneType);
            Assert.Equal("+1 555 0100", john.Phones[0].PhoneNumber);
            // Repeated lowercase type parameters are combined into one flag set, Home | Voice.
            Assert.Equal(vPhoneTypes.Home | vPhoneTypes.Voice, john.Phones[1].PhoneType);
            Assert.True(john.Emails[0].Preferred);
            Assert.Equal("john@example.com", john.Emails[0].EmailAddress);
            Assert.False(john.Emails[1].Preferred);
            Assert.Equal(vAddressType.Home | vAddressType.Pref, john.Addresses[0].AddressType);
            // ADR fields run from an empty PO box, to "Apt 4", to the street. The street's escaped
            // comma and semicolon are unescaped, not taken as separators.
            Assert.Equal("1 Main St, Flat 3; B", john.Addresses[0].Street);
            Assert.Equal("Springfield", john.Addresses[0].City);
            Assert.Equal("http://example.com/john.jpg", john.Photo.Url);
            // The fixture folds this line after "Writte". Unfolding drops the CRLF and the one
            // leading space, giving "Written".
            Assert.Equal("2 A Road With A Name Long Enough To Be Folded When Written", john.Addresses[1].Street);
            Assert.Equal("62565", john.Addresses[1].PostCode);

            vContact jane = card.Contacts[1];
            Assert.Equal(vCardVersion.v21, jane.Version);
            Assert.Equal("Roe", jane.LastName);
            Assert.Equal("Jane", jane.FirstName);
            // vCard 2.1 names types as bare parameters, and WORK;VOICE;PREF maps to the same flags
            // a TYPE= list would.
            Assert.Equal(vPhoneTypes.Work | vPhoneTypes.Voice | vPhoneTypes.Pref, jane.Phones[0].PhoneType);
            Assert.Equal(vPhoneTypes.Cell, jane.Phones[1].PhoneType);
            Assert.True(jane.Emails[0].Preferred);
            Assert.Equal("jane@example.com", jane.Emails[0].EmailAddress);
            Assert.Equal(vAddressType.Work | vAddressType.Pref, jane.Addresses[0].AddressType);
            Assert.Equal("Freedonia", jane.Addresses[0].Country);

            string written = SaveAndReread(card, Describe);
            // An unknown X- property is kept verbatim, including a quoted parameter that holds a
            // colon and a value whose comma and semicolon are not escaped.
            Assert.Contains("\r\nX-CUSTOM;X-P=\"a:b\":raw,value;kept\r\n", written);
            // Jane's 2.1 properties are written back with bare parameters, not converted to TYPE=
            // lists.
            Assert.Contains("\r\nTEL;WORK;VOICE;PREF:+1 555 0200\r\n", written);
            Assert.Contains("\r\nEMAIL;INTERNET;PREF:jane@example.com\r\n", written);
            Assert.Contains("\r\nN:Doe\\, Sr.;John;Quincy;Dr.;Jr.\r\n", written);
            Assert.Contains("\r\nADR;TYPE=HOME,PREF:;Apt 4;1 Main St\\, Flat 3\\; B;Springfield;IL;62701;USA\r\n", written);
            // The PHOTO VALUE parameter keeps the case it was read with: uri for one contact, URL
            // for the other.
            Assert.Contains("\r\nPHOTO;VALUE=uri:http://example.com/john.jpg\r\n", written);
            Assert.Contains("\r\nPHOTO;VALUE=URL:http://example.com/jane.jpg\r\n", written);
        }

        [Fact]
        public void ReadAndWriteICalendar()
        {
            var calendar = Load<vCalendar>(Calendar);

            Assert.Equal("Europe/Berlin", calendar.vTimeZones[0].Id);
            Assert.Equal(2, calendar.vEvents.Count);
            vEvent meeting = calendar.vEvents[0];
            Assert.Equal("event-1", meeting.Id);
            Assert.Equal("Planning, Q1", meeting.Summary);
            Assert.Equal("Room 1; Building A", meeting.Location);
            // Unfolding removes only the first of the two leading spaces, so the one left over
            // separates "it is" from "written back". The escaped \n becomes a real newline.
            Assert.Equal("First line\nSecond line, long enough to be folded when it is written back", meeting.Description);
            // The TZID time is kept as written, 09:30, with the zone name in TimeZoneId, and is
            // not shifted by the zone's offset.
            Assert.Equal(new DateTime(2024, 1, 5, 9, 30, 0), meeting.DtStart.DateTimeValue);
            Assert.Equal("Europe/Berlin", meeting.DtStart.TimeZoneId);
            Assert.False(meeting.DtStart.AllDay);
            Assert.Equal(new DateTime(2024, 1, 5, 10, 30, 0), meeting.DtEnd.DateTimeValue);
            Assert.Equal("Alice Smith", meeting.Organizer.CommonName);
            Assert.Equal("mailto:alice@example.com", meeting.Organizer.Value);
            Assert.Equal(2, meeting.Attendees.Count);
            // The quoted CN is unquoted, and its comma does not split it.
            Assert.Equal("Doe, Bob", meeting.Attendees[0].CommonName);
            Assert.Equal("REQ-PARTICIPANT", meeting.Attendees[0].Role);
            Assert.Equal(vEventParticipationStatus.Accepted, meeting.Attendees[0].ParticipationStatus);
            Assert.True(meeting.Attendees[0].Rsvp);
            Assert.Equal("mailto:carol@example.com", meeting.Attendees[1].Value);
            Assert.Equal(vEventParticipationStatus.NeedsAction, meeting.Attendees[1].ParticipationStatus);

            vEvent holiday = calendar.vEvents[1];
            // VALUE=DATE marks an all-day value at midnight of that date.
            Assert.True(holiday.DtStart.AllDay);
            Assert.Equal(new DateTime(2024, 1, 10), holiday.DtStart.DateTimeValue);

            vTodo todo = calendar.vTodos[0];
            Assert.Equal("Write report", todo.Summary);
            // DateTime equality ignores Kind, so the next line checks on its own that the Z suffix
            // yields a UTC value.
            Assert.Equal(new DateTime(2024, 2, 1, 17, 0, 0, DateTimeKind.Utc), todo.Due.DateTimeValue);
            Assert.Equal(DateTimeKind.Utc, todo.Due.DateTimeValue.Value.Kind);

            string written = SaveAndReread(calendar, Describe);
            // The input used bare LF, yet the output uses CRLF line ends.
            Assert.StartsWith("BEGIN:VCALENDAR\r\nVERSION:2.0\r\n", written);
            Assert.Contains("\r\nDTSTART;TZID=Europe/Berlin:20240105T093000\r\n", written);
            Assert.Contains("\r\nDTSTART;VALUE=DATE:20240110\r\n", written);
            Assert.Contains("\r\nDUE:20240201T170000Z\r\n", written);
            Assert.Contains("\r\nRRULE:FREQ=WEEKLY;BYDAY=FR\r\n", written);
            // Subcomponents such as VALARM and the time zone's STANDARD block are written back
            // with their properties.
            Assert.Contains("\r\nBEGIN:VALARM\r\nACTION:DISPLAY\r\nTRIGGER:-PT15M\r\nEND:VALARM\r\n", written);
            Assert.Contains("\r\nBEGIN:STANDARD\r\nDTSTART:19701025T030000\r\n", written);
        }

        [Fact]
        public void LoadingReplacesThePreviousContent()
        {
            var calendar = Load<vCalendar>(Calendar);

            calendar.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(
                "BEGIN:VCALENDAR\nVERSION:2.0\nBEGIN:VTODO\nUID:todo-2\nSUMMARY:Only this\nEND:VTODO\nEND:VCALENDAR\n")));

            Assert.Empty(calendar.vEvents);
            Assert.Empty(calendar.vTimeZones);
            Assert.Equal("Only this", calendar.vTodos.Single().Summary);
        }

        [Fact]
        public void ItemsBuiltInCodeAreWrittenWithUidAndVersion()
        {
            var calendar = new vCalendar();
            var holiday = new vEvent { Summary = "Day off" };
            holiday.DtStart.DateTimeValue = new DateTime(2024, 3, 1);
            holiday.DtStart.AllDay = true;
            calendar.vEvents.Add(holiday);
            var card = new vCard();
            vContact contact = card.Contacts.Add();
            contact.FirstName = "Ann";
            contact.LastName = "Lee";
            contact.Emails.Add().EmailAddress = "ann@example.com";
            contact.Photo.Url = "http://example.com/ann.jpg";

            string ics = Save(calendar);
            string vcf = Save(card);

            // Saving gives the event built in code an Id, which is then written as its UID.
            Assert.False(string.IsNullOrEmpty(holiday.Id));
            Assert.Contains("\r\nVERSION:2.0\r\n", ics);
            Assert.Contains("\r\nUID:" + holiday.Id + "\r\n", ics);
            Assert.Contains("\r\nDTSTART;VALUE=DATE:20240301\r\n", ics);
            // A contact built in code is written as vCard 3.0.
            Assert.Contains("\r\nVERSION:3.0\r\n", vcf);
            Assert.Contains("\r\nUID:" + contact.Id + "\r\n", vcf);
            // Unset name parts still appear as empty fields, so N carries all five.
            Assert.Contains("\r\nN:Lee;Ann;;;\r\n", vcf);
            // The email is written with TYPE=INTERNET even though no type was set.
            Assert.Contains("\r\nEMAIL;TYPE=INTERNET:ann@example.com\r\n", vcf);
            Assert.Contains("\r\nPHOTO;VALUE=uri:http://example.com/ann.jpg\r\n", vcf);
        }

        [Fact]
        public void InlinePhotoIsReadAsData()
        {
            var card = Load<vCard>("BEGIN:VCARD\nVERSION:3.0\nFN:P\nPHOTO;ENCODING=b;TYPE=JPEG:AAECAw==\nEND:VCARD\n");

            vPhoto photo = card.Contacts[0].Photo;
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, photo.Data);
            // With inline data the Url is an empty string, not null.
            Assert.Equal("", photo.Url);
            // Saving and reloading must give back the same bytes.
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, Load<vCard>(Save(card)).Contacts[0].Photo.Data);
        }

        private static T Load<T>(string text) where T : vFormat, new()
        {
            var format = new T();
            format.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(text)));
            return format;
        }

        private static string Save(vFormat format)
        {
            var stream = new MemoryStream();
            format.SaveToStream(stream);
            // StreamReader starts at the stream's current position, so the text comes back only if
            // SaveToStream leaves the stream at its start.
            return new StreamReader(stream).ReadToEnd();
        }

        // Saves, checks the folding, and checks that reading the text back gives the same content and text.
        private static string SaveAndReread<T>(T format, Func<T, string> describe) where T : vFormat, new()
        {
            string written = Save(format);
            T reread = Load<T>(written);
            Assert.Equal(describe(format), describe(reread));
            // Describe compared content; this compares text, so writing the reread object must
            // reproduce the first output exactly.
            Assert.Equal(written, Save(reread));
            Assert.EndsWith("\r\n", written);
            // The final CRLF is cut off first so the split leaves no empty last entry. Every
            // physical line must then hold 1 to 75 characters.
            string[] lines = written.Substring(0, written.Length - 2).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.All(lines, line => Assert.InRange(line.Length, 1, 75));
            // The fixtures hold logical lines longer than 75 characters, so at least one physical
            // line must be filled to exactly 75.
            Assert.Contains(lines, line => line.Length == 75);
            // With the CRLFs removed no LF may remain, so no bare LF from LF input reaches the
            // output.
            Assert.DoesNotContain("\n", string.Join("", lines));
            // The fixtures are plain ASCII, so any character of 128 or above could only come from
            // the writer.
            Assert.True(written.All(c => c < 128), "no character is added to folded lines");
            return written;
        }

        private static string Describe(vCard card)
        {
            // Each contact becomes one semicolon-joined record, and records are separated by |.
            // Phones, emails and addresses are reduced to type=value pairs.
            return string.Join("|", card.Contacts.Select(c => string.Join(";",
                c.Version, c.Id, c.FullName, c.Name.Value,
                string.Join(",", c.Phones.Select(p => p.PhoneType + "=" + p.PhoneNumber)),
                string.Join(",", c.Emails.Select(e => e.Preferred + "=" + e.EmailAddress)),
                string.Join(",", c.Addresses.Select(a => a.AddressType + "=" + a.Value)))));
        }

        private static string Describe(vCalendar calendar)
        {
            return string.Join("|", calendar.vEvents.Select(e => string.Join(";",
                e.Id, e.Summary, e.Location, e.Description, e.DtStart.DateTimeValue, e.DtStart.TimeZoneId, e.DtStart.AllDay,
                e.DtEnd.DateTimeValue, e.Organizer.CommonName, e.Organizer.Value,
                string.Join(",", e.Attendees.Select(a => a.CommonName + a.Role + a.ParticipationStatus + a.Rsvp + a.Value)))))
                + "|" + string.Join("|", calendar.vTodos.Select(t => t.Id + t.Summary + t.Due.DateTimeValue));
        }
    }
}
