using System;
using System.Globalization;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// An iCalendar DATE-TIME (20240105T093000Z, or local time with a TZID) or, for all-day values, a DATE (VALUE=DATE:20240105).
    /// In a vCard its text is kept as read.
    /// </summary>
    public class vDateTime : vTypeBase
    {
        /// <summary>
        /// Gets or sets the date and time; its Kind is Utc for UTC times (written with a trailing Z).
        /// </summary>
        public DateTime? DateTimeValue { get; set; }

        /// <summary>
        /// Gets or sets whether the value is a whole day (a DATE without time).
        /// </summary>
        public bool AllDay { get; set; }

        /// <summary>
        /// Gets or sets the TZID parameter of a local time.
        /// </summary>
        public string TimeZoneId { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            Params["TZID"].Value = TimeZoneId;
            Params["VALUE"].Value = AllDay ? "DATE" : null;
            if (DateTimeValue == null)
                base.Value = null;
            else if (AllDay)
                base.Value = DateTimeValue.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            else
                base.Value = DateTimeValue.Value.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture)
                    + (DateTimeValue.Value.Kind == DateTimeKind.Utc ? "Z" : "");
        }

        public override void Decode(vCalenderVersion version)
        {
            TimeZoneId = Params["TZID"].Value;
            string text = base.Value ?? "";
            AllDay = string.Equals(Params["VALUE"].Value, "DATE", StringComparison.OrdinalIgnoreCase) || text.Length == 8;
            DateTime value;
            if (AllDay && DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                DateTimeValue = value;
            else if (text.EndsWith("Z") && DateTime.TryParseExact(text, "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out value))
                DateTimeValue = value;
            else if (DateTime.TryParseExact(text, "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                DateTimeValue = value;
            else
                DateTimeValue = null;
        }

        public override vValueType ValueType
        {
            get { return vValueType.DateTime; }
        }
    }
}
