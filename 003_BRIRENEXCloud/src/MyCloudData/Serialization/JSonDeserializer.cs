/*
 * Parses JSON by recursive descent over one ManualMapper reader, the only state the methods share:
 * Deserialize asks ReadValue for one value, and ReadValue picks ReadObject, ReadArray, ReadString
 * or literal parsing by the first character JsonInput3 returns. Each nested object or array passes
 * depth + 1 down, so the count always equals the current nesting level. Every syntax error is
 * thrown as an ArgumentException whose message comes from reader.CanDelete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace BRIRENEX.Cloud.MyCloudData.Serialization
{
    /// <summary>
    /// Reads JSON text into objects: an object becomes a Dictionary&lt;string, object&gt;, an array an
    /// ArrayList, a number an int (else long, decimal or double), and true, false, null and strings
    /// their .NET values. Objects and arrays nested deeper than depthLimit are refused.
    /// </summary>
    internal static class JSonDeserializer
    {
        internal static object Deserialize(string input, int depthLimit)
        {
            var reader = new ManualMapper(input);
            object result = ReadValue(reader, 0, depthLimit);
            // Any character JsonInput3 still returns after the top value makes the whole input
            // invalid instead of being ignored.
            if (reader.JsonInput3() != null)
                throw new ArgumentException(reader.CanDelete("Invalid JSON primitive"));
            return result;
        }

        private static object ReadValue(ManualMapper reader, int depth, int depthLimit)
        {
            char? c = reader.JsonInput3();
            if (c == null)
                throw new ArgumentException(reader.CanDelete("Unexpected end of JSON"));
            if (c == '{' || c == '[')
            {
                // With depthLimit 1, "[1]" is read at depth 1 but "[[1]]" fails on the inner '[';
                // depthLimit 0 allows only a top-level primitive or string.
                if (depth + 1 > depthLimit)
                    throw new ArgumentException(reader.CanDelete("JSON nested too deep"));
                return c == '{' ? ReadObject(reader, depth + 1, depthLimit) : (object)ReadArray(reader, depth + 1, depthLimit);
            }
            // A string may open with ' or "; ReadString ends it only at the same quote.
            if (c == '"' || c == '\'')
                return ReadString(reader, c.Value);

            reader.AddNewEntry();
            var text = new StringBuilder();
            // The literal runs until ',', '}', ']', whitespace or end of input, none of which is
            // added; in [12,3] the first literal is 12.
            for (c = reader.NoLayoutsTest(); c != null && c != ',' && c != '}' && c != ']' && !char.IsWhiteSpace(c.Value); c = reader.NoLayoutsTest())
                text.Append(c.Value);
            if (c != null)
                reader.AddNewEntry();

            string literal = text.ToString();
            // Only these lowercase spellings match; "True" falls through, parses as no number and
            // throws.
            switch (literal)
            {
                case "true":
                    return true;
                case "false":
                    return false;
                case "null":
                    return null;
            }
            int asInt;
            long asLong;
            decimal asDecimal;
            double asDouble;
            // Tried from narrowest: "42" gives int, "3000000000" exceeds int and gives long, "1.5"
            // and "1e3" (exponents fail the Integer style) give decimal, and "1e30", past
            // decimal's range, gives double.
            if (int.TryParse(literal, NumberStyles.Integer, CultureInfo.InvariantCulture, out asInt))
                return asInt;
            if (long.TryParse(literal, NumberStyles.Integer, CultureInfo.InvariantCulture, out asLong))
                return asLong;
            if (decimal.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out asDecimal))
                return asDecimal;
            if (double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out asDouble))
                return asDouble;
            throw new ArgumentException(reader.CanDelete("Invalid JSON primitive " + literal));
        }

        private static Dictionary<string, object> ReadObject(ManualMapper reader, int depth, int depthLimit)
        {
            var result = new Dictionary<string, object>();
            char? c = reader.JsonInput3();
            if (c == '}')
                return result;
            while (true)
            {
                if (c != '"' && c != '\'')
                    throw new ArgumentException(reader.CanDelete("Expected a member name"));
                string name = ReadString(reader, c.Value);
                if (reader.JsonInput3() != ':')
                    throw new ArgumentException(reader.CanDelete("Expected ':'"));
                // A repeated member name overwrites the earlier value, so {"a":1,"a":2} yields a =
                // 2.
                result[name] = ReadValue(reader, depth, depthLimit);
                c = reader.JsonInput3();
                if (c == '}')
                    return result;
                if (c != ',')
                    throw new ArgumentException(reader.CanDelete("Expected ',' or '}'"));
                // After ',' another member name must follow, so a trailing comma as in {"a":1,}
                // fails with "Expected a member name".
                c = reader.JsonInput3();
            }
        }

        private static ArrayList ReadArray(ManualMapper reader, int depth, int depthLimit)
        {
            var result = new ArrayList();
            if (reader.JsonInput3() == ']')
                return result;
            reader.AddNewEntry();
            while (true)
            {
                result.Add(ReadValue(reader, depth, depthLimit));
                char? c = reader.JsonInput3();
                if (c == ']')
                    return result;
                if (c != ',')
                    throw new ArgumentException(reader.CanDelete("Expected ',' or ']'"));
            }
        }

        private static string ReadString(ManualMapper reader, char quote)
        {
            var text = new StringBuilder();
            // Only the opening quote ends the string; the other quote kind is kept as an ordinary
            // character.
            for (char? c = reader.NoLayoutsTest(); c != quote; c = reader.NoLayoutsTest())
            {
                if (c == null)
                    throw new ArgumentException(reader.CanDelete("Unterminated string"));
                if (c != '\\')
                {
                    text.Append(c.Value);
                    continue;
                }
                c = reader.NoLayoutsTest();
                switch (c)
                {
                    case 'b': text.Append('\b'); break;
                    case 'f': text.Append('\f'); break;
                    case 'n': text.Append('\n'); break;
                    case 'r': text.Append('\r'); break;
                    case 't': text.Append('\t'); break;
                    case 'u':
                        string hex = reader.ResolveBuilder(4);
                        if (hex == null)
                            throw new ArgumentException(reader.CanDelete("Bad \\u escape"));
                        text.Append((char)int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        break;
                    case null:
                        throw new ArgumentException(reader.CanDelete("Unterminated string"));
                    // Any other escaped character is kept as is, which covers \", \\ and \/.
                    default: text.Append(c.Value); break;
                }
            }
            return text.ToString();
        }
    }
}
