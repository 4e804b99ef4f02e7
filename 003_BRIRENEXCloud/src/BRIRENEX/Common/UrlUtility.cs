using System.Collections.Specialized;
using System.Web;

namespace BRIRENEX.Common
{
    /// <summary>
    /// URL helpers for the login panels and components.
    /// </summary>
    public static class UrlUtility
    {
        /// <summary>
        /// Splits a query string (with or without its leading '?') into decoded names and values.
        /// </summary>
        public static NameValueCollection ParseQueryString(string query)
        {
            return HttpUtility.ParseQueryString(query);
        }
    }
}
