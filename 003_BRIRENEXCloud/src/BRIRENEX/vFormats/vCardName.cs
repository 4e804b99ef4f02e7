/*
 * Maps the vCard N value, five semicolon-separated parts, to name fields; vCalendar calls throw
 * NotImplementedException.
 */
using System;
using BRIRENEX.Cloud;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    public class vCardName : vTypeBase
    {
        /// <summary>
        /// Backing field for FirstName.
        /// </summary>
        private string NamesBuilder;
        public string FirstName
        {
            get { return NamesBuilder; }
            set { NamesBuilder = value; }
        }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            throw new NotImplementedException();
        }

        public override void Decode(vCalenderVersion version)
        {
            throw new NotImplementedException();
        }

        public override void Encode(vCardVersion version)
        {
            StringList slEncoding = new StringList();
            slEncoding.Delimiter = ';';
            // The vCard order puts the last name first:
            // LastName;FirstName;MiddleName;NamePrefix;NameSuffix, so Jane Doe with title Dr.
            // gives Doe;Jane;;Dr.; before joining.
            slEncoding.Add(LastName);
            slEncoding.Add(FirstName);
            slEncoding.Add(MiddleName);
            slEncoding.Add(NamePrefix);
            slEncoding.Add(NameSuffix);
            Value = vUtility.JoinStructured(slEncoding, version);
        }

        public override void Decode(vCardVersion version)
        {
            StringList sl = vUtility.SplitStructured(Value, version);
            // Each part is read only if present, so a two-part value sets just LastName and
            // FirstName and leaves the other fields unchanged.
            if (sl.Count > 0) { LastName = sl[0]; }
            if (sl.Count > 1) { FirstName = sl[1]; }
            if (sl.Count > 2) { MiddleName = sl[2]; }
            if (sl.Count > 3) { NamePrefix = sl[3]; }
            if (sl.Count > 4) { NameSuffix = sl[4]; }
        }

        public override vValueType ValueType
        {
            get { return vValueType.CardName; }
        }

    }
}
