/*
 * Converts between flag enums and the parameter lists of vCard properties, and also folds and
 * escapes text. Every reader and writer here branches on the version: vCard 2.1 stores a type or
 * preference as a parameter named by it and marked RenderIfEmpty, while other versions keep a
 * comma list in TYPE. IsBoolean, SetRhc, FixupElement and ReadForward fill a vParamCollection that
 * IncludeMethods, IsSymbolFont and StartReceive read back. EscapeText, UnescapeText,
 * SplitStructured and JoinStructured pair up the same way for semicolon-separated values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BRIRENEX.Common;
namespace BRIRENEX.vFormats
{
    public static class vUtility
    {

        /// <summary>
        /// For 2.1, a preference is a PREF parameter with an empty value kept by RenderIfEmpty;
        /// otherwise it is TYPE=PREF. When isPref is false, the PREF or the TYPE parameter is
        /// removed instead.
        /// </summary>
        internal static void IsBoolean(bool isPref, vParamCollection vParamCollection, vCardVersion versionAttr)
        {

            if (versionAttr == vCardVersion.v21)
            {
                if (isPref == false)
                {
                    vParamCollection.Remove(vParamCollection["PREF"]);
                }
                else
                {
                    vParamCollection["PREF"].Value = "";
                    vParamCollection["PREF"].RenderIfEmpty = true;
                }
            }
            else
            {

                if (isPref == false)
                {
                    vParamCollection.Remove(vParamCollection["TYPE"]);
                }
                else
                {
                    vParamCollection.Add("TYPE", "PREF");
                }
            }

        }

        /// <summary>
        /// Reads back what IsBoolean writes: for 2.1 a non-null PREF value counts, including the
        /// empty value IsBoolean sets; otherwise a TYPE value whose upper-cased comma list has an
        /// entry exactly PREF counts, so work,pref gives true.
        /// </summary>
        internal static bool IncludeMethods(vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            if (versionAttr == vCardVersion.v21)
            {
                return vParamCollection["PREF"].Value != null;
            }
            else
            {
                foreach (vParam param in vParamCollection)
                {
                    if (param.Name == "TYPE" && param.Value != null && Array.IndexOf(param.Value.ToUpper().Split(','), "PREF") >= 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Combines the recognised address types into one flag value: for 2.1 each parameter name
        /// is read as a comma list, otherwise only TYPE values are. Unparsable names leave the
        /// default zero and add no bit; if nothing is found, Work is returned.
        /// </summary>
        internal static vAddressType IsSymbolFont(vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            vAddressType _type = vAddressType.None;
            foreach (vParam vParam in vParamCollection)
            {
                string types = versionAttr == vCardVersion.v21 ? vParam.Name : vParam.Name == "TYPE" ? vParam.Value : null;
                if (types == null)
                    continue;
                foreach (string type in types.Split(','))
                {
                    vAddressType _currentType = vAddressType.None;
                    Enum.TryParse<vAddressType>(type, true, out _currentType);
                    _type |= _currentType;
                }
            }
            if (_type != vAddressType.None)
                return _type;

            return vAddressType.Work;
        }

        /// <summary>
        /// Tests the nine bits 0x01 through 0x100, since i stops at 0x200, and collects the
        /// upper-cased name of each set bit; with bits 0x01 and 0x04 set, the list gets two names.
        /// </summary>
        internal static void SetRhc(vAddressType vAddressType, vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            StringList RHC = new StringList();
            for (int i = 0x01; i < 0x101; i *= 0x02)
            {
                if (((int)vAddressType & i) > 0)
                {
                    RHC.Add(((vAddressType)i).ToString().ToUpper());
                }
            }
            if (versionAttr == vCardVersion.v21)
            {
                foreach (string type in RHC)
                    vParamCollection[type].RenderIfEmpty = true;
            }
            else
            {
                vParamCollection["TYPE"].Value = RHC.CommaText;
            }
        }

        /// <summary>
        /// Phone types and preference: first clears RenderIfEmpty on any parameter named after one
        /// of the nine types, so flags set earlier stop being marked, then lists PREF and the set
        /// types after an initial empty entry.
        /// </summary>
        internal static void FixupElement(bool isPref, vPhoneTypes phoneTypes, vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            string pref = "";
            var _sl = new StringList();
            _sl.Add(pref);
            if (isPref) _sl.Add("PREF");
            for (int i = 0x01; i < 0x200; i *= 0x02)
            {
                if (vParamCollection[((vPhoneTypes)i).ToString().ToUpper()] != null) {
            vParamCollection[((vPhoneTypes)i).ToString().ToUpper()].RenderIfEmpty = false;
                }
                if (((int)phoneTypes & i) > 0)
                {
                    _sl.Add(((vPhoneTypes)i).ToString().ToUpper());

                }
            }
            // 2.1 adds a single parameter named by the whole comma list, which StartReceive reads
            // back by splitting parameter names.
            if (versionAttr == vCardVersion.v21)
            {

                vParamCollection.Add(_sl.CommaText).RenderIfEmpty = true;
            }
            else
            {
                vParamCollection["TYPE"].Value = _sl.CommaText;

              

            }
                       
        }

        /// <summary>
        /// Works like FixupElement without PREF, but over eighteen bits, 0x01 through 0x20000,
        /// because i &lt; 0x20001 still admits 0x20000.
        /// </summary>
        internal static void ReadForward(vPhoneTypes vPhoneTypes, vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            StringList RHC = new StringList();
            for (int i = 0x01; i < 0x20001; i *= 0x02)
            {
                if (vParamCollection[((vPhoneTypes)i).ToString().ToUpper()] != null) { 
                    vParamCollection[((vPhoneTypes)i).ToString().ToUpper()].RenderIfEmpty = false;
                }
                if (((int)vPhoneTypes & i) > 0)
                {
                    RHC.Add(((vPhoneTypes)i).ToString().ToUpper());
                }
            }
            // Other versions append to any existing TYPE value with a comma, so a TYPE holding
            // PREF plus two set bits yields PREF followed by both names.
            if (versionAttr == vCardVersion.v21)
            {
                foreach (string type in RHC)
                    vParamCollection.Add(type).RenderIfEmpty = true;
            }
            else
            {
                vParamCollection["TYPE"].Value = (vParamCollection["TYPE"].Value != null ? vParamCollection["TYPE"].Value + "," : "") + RHC.CommaText;
            }
        }

        /// <summary>
        /// Appends the lines of text folded at 75 characters; lines marked !LF are already folded.
        /// </summary>
        internal static void FoldLines(System.Text.StringBuilder sb, string text)
        {
            var sl = new StringList(text);
            foreach (var x in sl)
            {
                // The Length > 2 test keeps Substring(0, 3) in range; a !LF line is written
                // without its marker and unfolded.
                if (x.Length > 2 && x.Substring(0, 3) == "!LF")
                {
                    sb.AppendLine(
                        x.Substring(3, x.Length - 3)
                        );
                    continue;
                }
                // The first segment takes 75 characters and each later one 74 after a leading
                // space, so a 200-character line gives 75, then space plus 74, then space plus 51;
                // an empty line runs no iteration and writes nothing.
                int i = 75;
                for (var j = 0; j < x.Length; j += i)
                {
                    if ( j > 0)
                        sb.Append(" ");
                    if (j > 0)
                        i = 74;
                    sb.AppendLine(x.Substring(j, x.Length - j < i? x.Length - j : i));
                }
            }
        }

        /// <summary>
        /// Splits a structured value (N, ADR) at its unescaped semicolons and unescapes each part (vCard 2.1 escapes only the semicolon).
        /// </summary>
        internal static StringList SplitStructured(string value, vCardVersion version)
        {
            var parts = new StringList();
            // Splits only at a semicolon preceded by an even number of backslashes, zero included,
            // so a\;b;c gives a\;b and c, which unescape to a;b and c.
            if (!string.IsNullOrEmpty(value))
                parts.AddRange(Regex.Split(value, @"(?<=(?<!\\)(?:\\\\)*);").Select(p => UnescapeText(p, version == vCardVersion.v21)));
            return parts;
        }

        /// <summary>
        /// Joins the parts of a structured value with semicolons, each part escaped as SplitStructured reads it.
        /// </summary>
        internal static string JoinStructured(StringList parts, vCardVersion version)
        {
            // string.Join writes a null part as empty.
            return string.Join(";", parts.Select(p => p == null ? null : version == vCardVersion.v21 ? p.Replace(";", "\\;") : EscapeText(p)));
        }

        /// <summary>
        /// Escapes backslash, semicolon, comma and line breaks of a text value (iCalendar, vCard 3.0).
        /// </summary>
        internal static string EscapeText(string text)
        {
            // Backslashes are doubled first so those added next are not doubled again, and CRLF is
            // replaced before LF so it becomes one \n; a,b then CRLF then c gives a\,b\nc.
            return text.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        /// <summary>
        /// Reads what EscapeText writes; with onlySemicolon (vCard 2.1) only \; is unescaped.
        /// </summary>
        internal static string UnescapeText(string text, bool onlySemicolon = false)
        {
            // Each escape pair is consumed in one pass, so \\n gives a backslash and n, not a
            // newline; \n and \N both give a newline, and other backslashes stay.
            return Regex.Replace(text, onlySemicolon ? @"\\(;)" : @"\\([\\;,nN])", m => m.Groups[1].Value.ToLowerInvariant() == "n" ? "\n" : m.Groups[1].Value);
        }

        /// <summary>
        /// Reads back the types written by FixupElement or ReadForward by OR-ing every name
        /// Enum.TryParse recognises, case ignored; unrecognised names add no bit, and with none
        /// found the result is None.
        /// </summary>
        internal static vPhoneTypes StartReceive(vParamCollection vParamCollection, vCardVersion versionAttr)
        {
            vPhoneTypes _type = vPhoneTypes.None;
            if (versionAttr == vCardVersion.v21)
            {

                foreach (vParam FormatParam in vParamCollection)
                {
                    StringList RHC = new StringList();
                    RHC.CommaText = FormatParam.Name;
                    foreach (string param in RHC)
                    {
                        vPhoneTypes _currentType = vPhoneTypes.None;
                        Enum.TryParse<vPhoneTypes>(param, true, out _currentType);
                        _type |= _currentType;
                    }
                }
            }
            else
            {
                StringList RHC = new StringList();
                foreach (vParam Param in vParamCollection)
                {
                    if (Param.Name == "TYPE" && Param.Value != null)
                    {
                        RHC.CommaText = Param.Value;
                        vPhoneTypes _currentType = vPhoneTypes.None;
                        foreach (string param in RHC)
                        {
                            Enum.TryParse<vPhoneTypes>(param, true, out _currentType);
                            _type |= _currentType;
                        }
                    }
                }
            }
            return _type;
        }
    }
}
