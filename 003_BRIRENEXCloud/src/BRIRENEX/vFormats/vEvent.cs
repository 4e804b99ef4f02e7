/*
 * Builds a VEVENT that declares its text, time, organizer and attendee properties in a fixed
 * order, plus an alarm list, and gives each new event a random GUID as UID. UID, SUMMARY and
 * DESCRIPTION must be declared here because the base class's Id, Summary and Description look them
 * up by name.
 */
using System;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// An event (VEVENT). Properties other than those below (and its alarms) are kept as read.
    /// </summary>
    public class vEvent : vCalendarComponent
    {
        public vEvent() : base("VEVENT")
        {
            Declare("UID", vValueType.Text, false, 1);
            Declare("DTSTART", vValueType.DateTimeExtended, false, 2);
            Declare("DTEND", vValueType.DateTimeExtended, false, 3);
            Declare("SUMMARY", vValueType.TextMemo, false, 4);
            Declare("LOCATION", vValueType.TextMemo, false, 5);
            Declare("DESCRIPTION", vValueType.TextMemo, false, 6);
            Declare("ORGANIZER", vValueType.Organizer, false, 7);
            // Attendees use the generic overload, so each one carries an event participation
            // status. That overload always makes the property repeating.
            Declare<vEventParticipationStatus>("ATTENDEE", 8);
            // Alarms have no type of their own: each is a plain vComponent named VALARM, created
            // when one is added.
            DeclareComponents("VALARM", () => new vComponent("VALARM"), 1000);
            Id = Guid.NewGuid().ToString();
        }

        public string Location
        {
            get { return GetValue<vTextMemo>("LOCATION").Value; }
            set { GetValue<vTextMemo>("LOCATION").Value = value; }
        }

        public vDateTimeExtended DtStart
        {
            // Returns the value object itself, so callers change the start time through it rather
            // than by assigning a new one.
            get { return GetValue<vDateTimeExtended>("DTSTART"); }
        }

        public vDateTimeExtended DtEnd
        {
            get { return GetValue<vDateTimeExtended>("DTEND"); }
        }

        public vOrganizer Organizer
        {
            get { return GetValue<vOrganizer>("ORGANIZER"); }
        }

        public vTypeCollection<vAttendee<vEventParticipationStatus>> Attendees
        {
            get { return GetValue<vTypeCollection<vAttendee<vEventParticipationStatus>>>("ATTENDEE"); }
        }
    }
}
