/*
 * Holds one OAuth parameter in six settable properties. The shorter constructors chain into the
 * six-argument one, each filling in one more default.
 */
namespace BRIRENEX.Cloud.Authentication
{
    /// <summary>
    /// One parameter of an OAuth flow: its value template, the steps it is sent in, where it is
    /// rendered and how it is encoded.
    /// </summary>
    public class OAuthInitParam
    {
        /// <summary>
        /// Defaults the location to both QueryString and Content combined. Through the next
        /// overloads, the encoding becomes Auto and the key null.
        /// </summary>
        public OAuthInitParam(string scope, string value, OAuthRequestSteps step)
            : this(scope, value, step, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
        {
        }

        public OAuthInitParam(string scope, string value, OAuthRequestSteps step, OAuthRenderLocation location)
            : this(scope, value, step, location, UrlEncodingType.Auto)
        {
        }

        /// <summary>
        /// Passes null as the key, so a keyed parameter needs the six-argument constructor or a
        /// later Key assignment.
        /// </summary>
        public OAuthInitParam(string scope, string value, OAuthRequestSteps step, OAuthRenderLocation location, UrlEncodingType encoding)
            : this(null, scope, value, step, location, encoding)
        {
        }

        /// <summary>
        /// Stores every argument exactly as given, with no checks, so a null scope or value stays
        /// null.
        /// </summary>
        public OAuthInitParam(string key, string scope, string value, OAuthRequestSteps step, OAuthRenderLocation location, UrlEncodingType encoding)
        {
            Key = key;
            Scope = scope;
            Value = value;
            Step = step;
            Location = location;
            Encoding = encoding;
        }

        public string Key { get; set; }
        public string Scope { get; set; }
        public string Value { get; set; }
        public OAuthRequestSteps Step { get; set; }
        public OAuthRenderLocation Location { get; set; }
        public UrlEncodingType Encoding { get; set; }
    }
}
