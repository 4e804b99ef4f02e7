using System;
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
            Params["SENT-BY"].Value = DirectoryEntry;
        }

        public override void Decode(vCalenderVersion version)
        {
            base.Decode(version);
            DirectoryEntry = Params["DIR"].Value;
            DirectoryEntry = Params["SENT-BY"].Value;
        }
    }
}
