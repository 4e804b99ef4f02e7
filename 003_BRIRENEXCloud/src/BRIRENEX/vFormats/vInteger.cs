/*
 * Holds a nullable 64-bit integer for vCalendar; vCard calls throw NotImplementedException.
 */
using System;

namespace BRIRENEX.vFormats
{
    public class vInteger : vTypeBase
    {
        public long? Value { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            // A null Value becomes empty text.
            base.Value = Value.ToString();
        }

        public override void Decode(vCalenderVersion version)
        {
            // Empty text decodes to null; other text goes through Convert.ToInt64, which throws
            // FormatException for non-numeric text and OverflowException outside the long range.
            Value = base.Value == string.Empty ? (long?)null : Convert.ToInt64(base.Value);
        }

        public override void Encode(vCardVersion version)
        {
            throw new NotImplementedException();
        }

        public override void Decode(vCardVersion version)
        {
            throw new NotImplementedException();
        }

        public override vValueType ValueType
        {
            get { return vValueType.Integer; }
        }
    }
}
