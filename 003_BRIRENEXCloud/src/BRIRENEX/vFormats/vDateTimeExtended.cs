namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A DTSTART, DTEND or DUE value: a date-time with an optional TZID, or an all-day date.
    /// </summary>
    public class vDateTimeExtended : vDateTime
    {
        public override vValueType ValueType
        {
            get { return vValueType.DateTimeExtended; }
        }
    }
}
