/*
 * Parses one unfolded content line in a single pass. Characters collect in one buffer. An unquoted
 * semicolon or colon closes the current part through EndPart, and an unquoted equals sign turns a
 * parameter's buffered text into its name. The first part becomes PropertyName and later parts
 * become vParam entries in Params. Everything after the first unquoted colon is taken verbatim as
 * Value, quotes included.
 */
using System.Text;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// Splits one unfolded content line NAME;PARAM=VALUE;BARE:VALUE into its parts.
    /// Names are upper-cased; double quotes around parameter values are removed.
    /// </summary>
    internal class vPropertyBase
    {
        public string PropertyName { get; private set; }
        public string Value { get; private set; }
        public vParamCollection Params { get; private set; }

        public vPropertyBase(string line)
        {
            Params = new vParamCollection();
            var part = new StringBuilder();
            bool quoted = false;
            bool inName = true;
            vParam param = null;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"')
                {
                    quoted = !quoted;
                    continue;
                }
                // An equals sign counts as text in two places: inside the property name, and after
                // a parameter already has its name. So ;X=a=b gives X the value a=b.
                if (quoted || (c != ';' && c != ':' && (c != '=' || param == null || param.Value != null)))
                {
                    part.Append(c);
                    continue;
                }
                if (c == '=')
                {
                    param.Name = part.ToString().ToUpperInvariant();
                    param.Value = "";
                    part.Length = 0;
                    continue;
                }
                EndPart(ref inName, ref param, part);
                if (c == ':')
                {
                    Value = line.Substring(i + 1);
                    return;
                }
                param = new vParam();
            }
            // A line with no unquoted colon still has its last part closed, and it ends with an
            // empty Value.
            EndPart(ref inName, ref param, part);
            Value = "";
        }

        private void EndPart(ref bool inName, ref vParam param, StringBuilder part)
        {
            if (inName)
            {
                PropertyName = part.ToString().Trim().ToUpperInvariant();
                inName = false;
            }
            else if (param != null)
            {
                if (param.Value == null)
                {
                    // a bare parameter (vCard 2.1 TEL;HOME;PREF:...)
                    param.Name = part.ToString().ToUpperInvariant();
                    param.Value = "";
                    param.RenderIfEmpty = true;
                }
                else
                {
                    param.Value = part.ToString();
                }
                // A parameter whose name comes out empty, as from ;; or ;=x, is dropped.
                if (param.Name.Length > 0)
                    Params.Add(param);
            }
            param = null;
            part.Length = 0;
        }
    }
}
