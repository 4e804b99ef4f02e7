using System;
using System.Text;
using BRIRENEX.Cloud.Dav;

namespace BRIRENEX.Cloud
{
    /// <summary>
    /// URL encoding, time-stamp and WebDAV report-name helpers.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Percent-encodes the UTF-8 bytes of value except letters, digits and RFC 2396's
        /// unreserved marks - _ . ! ~ * ' ( ). Null gives an empty string.
        /// </summary>
        public static string UrlEncodeRfc2396(string value)
        {
            return PercentEncode(value, "-_.!~*'()");
        }

        /// <summary>
        /// Percent-encodes the UTF-8 bytes of value except letters, digits and RFC 1738's
        /// characters $ - _ . + ! * ' ( ) ,. Null gives an empty string.
        /// </summary>
        public static string UrlEncodeRfc1738(string value)
        {
            return PercentEncode(value, "$-_.+!*'(),");
        }

        /// <summary>
        /// Encodes a URL path segment or query value (RFC 3986).
        /// </summary>
        public static string UrlEncode(string value)
        {
            return Uri.EscapeDataString(value);
        }

        private static string PercentEncode(string value, string unreserved)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || unreserved.IndexOf(c) >= 0)
                {
                    result.Append(c);
                }
                else
                {
                    result.Append('%').Append(b.ToString("X2"));
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// The time since 1970-01-01 UTC of a Unix time stamp in seconds.
        /// </summary>
        public static TimeSpan UnixTimeStampToTimeSpan(double unixTimeStamp)
        {
            return TimeSpan.FromSeconds(unixTimeStamp);
        }

        /// <summary>
        /// The report flag for the local name of a supported-report element (RFC 3253, CalDAV,
        /// CardDAV, sync-collection); None for any other name.
        /// </summary>
        public static DavReportTypes StringToCalDavReport(string localName)
        {
            switch (localName)
            {
                case "acl-principal-prop-set":
                    return DavReportTypes.AclPrincipalProptSet;
                case "principal-match":
                    return DavReportTypes.PrincipalMatrch;
                case "principal-property-search":
                    return DavReportTypes.PrincipalPropertySearch;
                case "expand-property":
                    return DavReportTypes.ExpandProperty;
                case "addressbook-query":
                    return DavReportTypes.AddressbookQuery;
                case "principal-search-property-set":
                    return DavReportTypes.PricipalSearchPropertySet;
                case "sync-collection":
                    return DavReportTypes.SyncCollection;
                case "calendar-query":
                    return DavReportTypes.CalendarQuery;
                case "calendar-multiget":
                    return DavReportTypes.Multiget;
                case "free-busy-query":
                    return DavReportTypes.FreeBusyQuery;
                case "addressbook-multiget":
                    return DavReportTypes.AddressBookMultiGet;
                default:
                    return DavReportTypes.None;
            }
        }
    }
}
