using System;
using System.Globalization;

namespace BRIRENEX.Common
{
    /// <summary>
    /// Date conversions for the Windows Live / Google style (RFC 3339) and Unix time stamps.
    /// Parsed dates are local times; null or empty text gives DateTime.MinValue.
    /// </summary>
    public static class BRIRENEXBase
    {
        /// <summary>
        /// Writes the date and time in RFC 3339, e.g. 2017-01-01T09:00:00+02:00.
        /// </summary>
        public static string DateTimeToWL(DateTime value)
        {
            return Utility.DateTimeToIso(value);
        }

        /// <summary>
        /// Writes the date as yyyy-MM-dd.
        /// </summary>
        public static string DateToWL(DateTime value)
        {
            return Utility.DateToDavIso8601(value, "-");
        }

        public static DateTime WLToDateTime(string value)
        {
            return Utility.Iso8601ToDateTime(value);
        }

        /// <summary>
        /// Reads a yyyy-MM-dd date: the year from the first four characters, the month and day
        /// from the last five, so a year put before a year-less date ("1800" + "--12-25") works.
        /// </summary>
        public static DateTime WLToDate(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return DateTime.MinValue;
            }
            return new DateTime(int.Parse(value.Substring(0, 4), CultureInfo.InvariantCulture),
                int.Parse(value.Substring(value.Length - 5, 2), CultureInfo.InvariantCulture),
                int.Parse(value.Substring(value.Length - 2, 2), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads a Unix time stamp (seconds since 1970-01-01 UTC) given as text.
        /// </summary>
        public static DateTime UnixToDateTime(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return DateTime.MinValue;
            }
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
                .AddSeconds(double.Parse(value, CultureInfo.InvariantCulture)).ToLocalTime();
        }
    }
}
