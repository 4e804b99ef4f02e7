/*
 * Declares a period as a start with an optional end or duration; all four encode and decode calls
 * throw NotImplementedException, so only the properties and ValueType work.
 */
using System;

namespace BRIRENEX.vFormats
{
    public class vPeriod : vTypeBase
    {
        /// <summary>
        /// Duration and EndDateTime may be null, while StartDateTime always holds a value.
        /// </summary>
        public TimeSpan? Duration { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }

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
            throw new NotImplementedException();
        }

        public override void Decode(vCardVersion version)
        {
            throw new NotImplementedException();
        }

        public override vValueType ValueType
        {
            get { return vValueType.Period; }
        }
    }
}
