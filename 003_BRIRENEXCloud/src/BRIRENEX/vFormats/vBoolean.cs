/*
 * Holds a nullable boolean for vCalendar, written as upper-case TRUE or FALSE; vCard calls throw
 * NotImplementedException.
 */
using System;
using BRIRENEX.Cloud;

namespace BRIRENEX.vFormats
{
    public class vBoolean : vTypeBase
    {
        public bool? Value { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            // A null Value becomes empty text, since ToString of an empty nullable returns an
            // empty string.
            base.Value = Value.ToString().ToUpper();
        }

        public override void Decode(vCalenderVersion version)
        {
            // Only the exact text TRUE gives true; lower case, empty or any other text gives
            // false, never null.
            Value = base.Value == "TRUE";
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
            get { return vValueType.Boolean; }
        }
    }
}
