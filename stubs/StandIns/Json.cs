/*
 * Part of the stand-in server (StandInServer.cs): writes the JSON text that the stand-in services
 * answer with (ASCII only, so it can also go in a header).
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace StandIns
{
    internal static class Json
    {
        /// <summary>
        /// {"name": value, ...} from name/value pairs: a string is quoted, a bool or number written
        /// as such, a Raw value put in as it is; a null value leaves its name out.
        /// </summary>
        public static string Object(params object[] pairs)
        {
            var text = new StringBuilder("{");
            for (int i = 0; i < pairs.Length; i += 2)
            {
                object value = pairs[i + 1];
                if (value == null)
                {
                    continue;
                }
                if (text.Length > 1)
                {
                    text.Append(", ");
                }
                text.Append(Quote((string)pairs[i])).Append(": ");
                if (value is string)
                {
                    text.Append(Quote((string)value));
                }
                else if (value is bool)
                {
                    text.Append((bool)value ? "true" : "false");
                }
                else if (value is Raw)
                {
                    text.Append(((Raw)value).Text);
                }
                else
                {
                    text.Append(string.Format(CultureInfo.InvariantCulture, "{0}", value));
                }
            }
            return text.Append("}").ToString();
        }

        public static Raw Array(IEnumerable<string> items)
        {
            return new Raw("[" + string.Join(", ", items) + "]");
        }

        public static string Quote(string value)
        {
            var text = new StringBuilder("\"");
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                {
                    text.Append('\\').Append(c);
                }
                else if (c < ' ' || c > '~')
                {
                    text.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    text.Append(c);
                }
            }
            return text.Append('"').ToString();
        }

        /// <summary>
        /// JSON text that Object puts in without quoting (a nested object or array).
        /// </summary>
        public sealed class Raw
        {
            public Raw(string text)
            {
                Text = text;
            }

            public string Text { get; private set; }
        }
    }
}
