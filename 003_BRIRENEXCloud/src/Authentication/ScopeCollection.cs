/*
 * A string list whose ScopeText joins the scopes into one text, optionally escaping each scope
 * first.
 */
using System.Collections.Generic;

namespace BRIRENEX.Cloud.Authentication
{
    /// <summary>
    /// The scopes an OAuth sign-in asks for; {SCOPETEXT} renders them joined by ScopeSeparator.
    /// </summary>
    public class ScopeCollection : List<string>
    {
        /// <summary>
        /// Defaults to a single space as separator, with no escaping.
        /// </summary>
        public ScopeCollection()
            : this(" ", false)
        {
        }

        public ScopeCollection(string separator, bool encodeScopes)
        {
            ScopeSeparator = separator;
            EncodeScopes = encodeScopes;
        }

        public string ScopeSeparator { get; set; }
        public bool EncodeScopes { get; set; }

        public string ScopeText
        {
            get
            {
                // Escapes each item with Uri.EscapeDataString when EncodeScopes is set, e.g. ["a
                // b","c"] with " " gives "a%20b c". An empty list gives "".
                return string.Join(ScopeSeparator, EncodeScopes ? ConvertAll(System.Uri.EscapeDataString) : this);
            }
        }
    }
}
