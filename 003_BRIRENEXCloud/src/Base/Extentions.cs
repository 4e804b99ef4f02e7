/*
 * String helpers: a null-or-empty test, and a cleanup that strips JSON null entries using patterns
 * from UtilityRegExp.
 */
using System;
using System.Text.RegularExpressions;

namespace BRIRENEX.Cloud.Base
{
public static class Extentions
{
    public static bool IsEmptyOrNull(this string str)
    {
        if (str == null || str == string.Empty) return true;
        return false;
    }

        public static string? RemoveJsonNulls(this string str)
        {
            if (!IsEmptyOrNull(str))
            {
                // Matches of the first pattern are removed, matches of the second become [], and
                // any ,} left behind collapses to }; null or empty input returns null.
                Regex rx = new Regex(UtilityRegExp.JsonNullRegEx);
                string temp = rx.Replace(str, string.Empty);

                Regex rx2 = new Regex(UtilityRegExp.JsonNullArrayRegEx);
                temp = rx2.Replace(temp, "[]");
                return temp.Replace(",}", "}");
            }

            return null;
        }

        /// <summary>
        /// Deserializes the Json string into T, as JsonComponentUtil.LoadFromJson does.
        /// </summary>
        public static T LoadFromJson<T>(this string json, object parent = null)
        {
            return JsonComponentUtil.LoadFromJson<T>(json, parent);
        }

}
}
