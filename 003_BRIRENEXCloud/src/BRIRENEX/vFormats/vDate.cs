/*
 * Holds a date-only value. vCalendar writes it with VALUE=DATE and passes an empty string to
 * DateToDavIso8601, vCard passes "-", and both read it back through Iso8601ToDate.
 */
using System;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    public class vDate : vTypeBase
    {
        public DateTime? DateValue { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            Params["VALUE"].Value = "DATE";
            // A null DateValue writes a null Value.
            Value = DateValue == null ? null : Utility.DateToDavIso8601(DateValue.Value, "");
        }

        public override void Decode(vCalenderVersion version)
        {
            DateValue = Utility.Iso8601ToDate(Value);
        }

        public override void Encode(vCardVersion version)
        {
            Value = DateValue == null ? null : Utility.DateToDavIso8601(DateValue.Value, "-");
        }

        public override void Decode(vCardVersion version)
        {
            // vCard reuses the vCalendar parse.
            Decode(vCalenderVersion.v2);
        }

        public override vValueType ValueType
        {
            get { return vValueType.Date; }
        }
    }
}
