/*
 * Adds attendee parameters to the organizer ones: Encode and Decode run the base step first, then
 * map Members, Role, ParticipationStatus and Rsvp onto the MEMBER, ROLE, PARTSTAT and RSVP entries
 * of Params.
 */
using System;
using System.Text.RegularExpressions;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    public class vAttendee<TParticipationStatus> : vOrganizer
    {
        private StringList FieldList = new StringList();
        public StringList Members


        {
            get
            {
                return FieldList;
            }
            set
            {
                FieldList = value;
            }
        }

        public String Role { get; set; }
        public TParticipationStatus ParticipationStatus { get; set; }
        public bool Rsvp { get; set; }
        public StringList DelegatedTo { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            base.Encode(version);
            Params["MEMBER"].Value = Members.CommaText;
            Params["ROLE"].Value = Role;
            // A hyphen is inserted at each lower-to-upper case boundary before upper-casing, so an
            // enum name such as NeedsAction is written as NEEDS-ACTION.
            Params["PARTSTAT"].Value = Regex.Replace(ParticipationStatus.ToString(), "(?<=[a-z])(?=[A-Z])", "-").ToUpper();
            Params["RSVP"].Value = Rsvp ? "TRUE" : null;
        }

        public override void Decode(vCalenderVersion version)
        {
            base.Decode(version);
            Members.CommaText = Params["MEMBER"].Value;
            Role = Params["ROLE"].Value;
            // TParticipationStatus must be an enum, or GetNames throws; PARTSTAT with its hyphens
            // removed is compared case-insensitively with each name, so NEEDS-ACTION finds
            // NeedsAction, and a missing or unmatched value leaves ParticipationStatus unchanged.
            foreach (string status in Enum.GetNames(typeof(TParticipationStatus)))
            {
                if (string.Equals(status, (Params["PARTSTAT"].Value ?? "").Replace("-", ""), StringComparison.OrdinalIgnoreCase))
                    ParticipationStatus = (TParticipationStatus)Enum.Parse(typeof(TParticipationStatus), status);
            }
            // Only TRUE, in any case, gives true; a missing or other value gives false.
            Rsvp = string.Equals(Params["RSVP"].Value, "TRUE", StringComparison.OrdinalIgnoreCase);
        }
    }
}
