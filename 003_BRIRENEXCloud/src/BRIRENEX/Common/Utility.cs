using System;
using System.Globalization;

namespace BRIRENEX.Common
{
    /// <summary>
    /// Date and Base64 conversions shared by the components and vFormats. Parsed dates are local
    /// times; null or empty text gives DateTime.MinValue (or null where the result is nullable).
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Reads an ISO 8601 / RFC 3339 date-time such as 2017-01-01T00:00:00+0000.
        /// </summary>
        public static DateTime Iso8601ToDateTime(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return DateTime.MinValue;
            }
            return DateTimeOffset.Parse(value, CultureInfo.InvariantCulture).LocalDateTime;
        }

        /// <summary>
        /// Reads the date of yyyyMMdd or yyyy-MM-dd text (anything after the date is ignored);
        /// null when there is no such date.
        /// </summary>
        public static DateTime? Iso8601ToDate(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            string digits = value.Replace("-", "");
            DateTime result;
            if (digits.Length >= 8 && DateTime.TryParseExact(digits.Substring(0, 8), "yyyyMMdd",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Writes the date as year, month and day joined by the separator ("" gives yyyyMMdd).
        /// </summary>
        public static string DateToDavIso8601(DateTime value, string separator)
        {
            return string.Join(separator, value.ToString("yyyy", CultureInfo.InvariantCulture),
                value.ToString("MM", CultureInfo.InvariantCulture), value.ToString("dd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the date and time in ISO 8601, e.g. 2017-01-01T09:00:00+02:00.
        /// </summary>
        public static string DateToIso8601(DateTime value)
        {
            return DateTimeToIso(value);
        }

        /// <summary>
        /// Writes the date and time in ISO 8601, e.g. 2017-01-01T09:00:00+02:00. An unspecified kind counts as local time.
        /// </summary>
        public static string DateTimeToIso(DateTime value)
        {
            return new DateTimeOffset(value).ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a date in the RFC 1123 style, e.g. Tue, 19 Jul 2011 21:55:38 +0000; null when the
        /// text is empty or not a date.
        /// </summary>
        public static DateTime? StandardDayFormat(string value)
        {
            DateTimeOffset result;
            if (string.IsNullOrEmpty(value) ||
                !DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return null;
            }
            return result.LocalDateTime;
        }

        /// <summary>
        /// Writes the time in UTC in the form StandardDayFormat reads.
        /// </summary>
        public static string DatetimeToStandardString(DateTime value)
        {
            return value.ToUniversalTime().ToString("ddd, dd MMM yyyy HH:mm:ss '+0000'", CultureInfo.InvariantCulture);
        }

        public static string EncodeBase64(byte[] value)
        {
            return Convert.ToBase64String(value);
        }

        public static byte[] DecodeBase64(char[] value)
        {
            return Convert.FromBase64CharArray(value, 0, value.Length);
        }
    }
}
