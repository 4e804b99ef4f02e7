/*
 * Implements OAuth 1 (HMAC-SHA1) and OAuth 2 sign-in and request authentication for a cloud
 * component. A list of init parameters, each tagged with steps, a template and a location, is
 * rendered per step by RenderValue. RenderValue fills placeholders from the application key and
 * secret, the scopes, the callback, a cached nonce and time stamp, and the tokens held in Values.
 * For OAuth 1, CheckForAuthentication fetches a request token and opens the panel, GetAuthTokens
 * trades that token for the access token, and RequestAuthentication signs each later request.
 * Signature clears the cached nonce and time stamp, so every rendering must happen before signing.
 * GetTokens and SetTokens save and restore Values, optionally encrypted with AES.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using BRIRENEX.Common;

using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Authentication
{
    [Flags()]
    public enum OAuthRequestSteps
    {
        /// <summary>
        /// All is zero, so a bit mask cannot detect it; IsInStep checks for it by equality and lets
        /// such parameters join every step.
        /// </summary>
        All = 0,
        GetTokens = 1,
        GetAuthTokens = 2,
        Authentication = 4,
        AuthenticationHeaderRequest = 8
    }

    /// <summary>
    /// RequestAuthentication tests Header first, then QueryString, and uses Content only when
    /// neither bit is set and the request has content parameters.
    /// </summary>
    [Flags()]
    public enum OAuthRenderLocation
    {
        Header = 1,
        QueryString = 2,
        Content = 4,
    }

    public enum OAuthSignatureType
    {
        HMACSHA1,
        PlainText,
        RsaSha1
    }

    public enum OAuthVersion
    {
        V1,
        V2
    }
    public delegate void OAuthHandlerEvent(object sender, string url, ref bool handled);
    public delegate void OAuthEvent(object sender, string url);

    /// <summary>
    /// The application's own client id (consumer key) and secret.
    /// </summary>
    public class OAuthApplication
    {
        public string Key { get; set; }
        public string Secret { get; set; }
    }

    /// <summary>
    /// Signs a component in with OAuth and adds the tokens to its requests. Each step sends the
    /// init parameters that name it, with their templates rendered.
    /// </summary>
    public class OAuth : AuthenticationBase
    {
        private readonly OAuthInitParamCollection _initParams;
        private readonly ScopeCollection _scopes;
        /// <summary>
        /// Tokens and other values read from replies. StringDictionary keys ignore case, and a
        /// missing key reads as null.
        /// </summary>
        private readonly StringDictionary _values = new StringDictionary();
        private readonly OAuthApplication _oAuthApplication = new OAuthApplication();
        /// <summary>
        /// Filled lazily by Nonce and OAuthTimeStamp and cleared by Signature, so all templates
        /// rendered for one request share the same values.
        /// </summary>
        private string _nonce;
        private string _timeStamp;
        /// <summary>
        /// OAuth 1 request token secret. It is kept out of _values, so SignedIn stays false until
        /// the access-token reply supplies oauth_token_secret, and GetAuthTokens signs with it.
        /// </summary>
        private string _requestTokenSecret;

        public OAuth(CloudBase owner, OAuthVersion version, OAuthInitParamCollection initParams)
            : this(owner, version, initParams, null)
        {
        }

        public OAuth(CloudBase owner, OAuthVersion version, OAuthInitParamCollection initParams, ScopeCollection scopes)
            : base(owner)
        {
            Version = version;
            _initParams = initParams;
            // A null scope list becomes an empty one, so RenderParameters and RenderValue can read
            // _scopes without checking for null.
            _scopes = scopes ?? new ScopeCollection();
        }

        public OAuthVersion Version { get; private set; }
        public string CallBackUrl { get; set; }
        public string AuthorizationUrl { get; set; }
        public string AccessTokenUrl { get; set; }
        public string RequestTokensUrl { get; set; }
        public string EncryptionKey { get; set; }

        /// <summary>
        /// The login panel that shows the authorization page when no token is held.
        /// </summary>
        public IOAuthPanel OAuthPanel { get; set; }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OAuthApplication OAuthApplication
        {
            get { return _oAuthApplication; }
        }

        public StringDictionary Values
        {
            get { return _values; }
        }

        public bool Opening { get; private set; }

        public bool SignedIn
        {
            get
            {
                // During the OAuth 1 sign-in only the request token is in Values, so this stays
                // false until the access-token reply has been read.
                if (Version == OAuthVersion.V1)
                    return !string.IsNullOrEmpty(GetValues("oauth_token")) && !string.IsNullOrEmpty(GetValues("oauth_token_secret"));
                return !string.IsNullOrEmpty(GetValues("access_token"));
            }
        }

        /// <summary>
        /// OAuth 1: the nonce of the next signed request; it stays the same until that request is
        /// signed, so parameters read for it beforehand agree.
        /// </summary>
        public string Nonce
        {
            get { return _nonce ?? (_nonce = Guid.NewGuid().ToString("N")); }
        }

        /// <summary>
        /// OAuth 1: the time stamp (seconds since 1970 UTC) of the next signed request, kept like Nonce.
        /// </summary>
        public string OAuthTimeStamp
        {
            get
            {
                // Whole seconds since the Unix epoch, truncated by the cast and written with
                // invariant digits; 90.7 seconds after the epoch gives "90".
                return _timeStamp ?? (_timeStamp = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// OAuth 1: the token held (the request token during the sign-in, then the access token).
        /// </summary>
        public string OAuthToken
        {
            get { return GetValues("oauth_token"); }
        }

        public override bool UsingTokens
        {
            get { return SignedIn; }
        }

        public string GetValues(string key)
        {
            return _values[key];
        }

        public override bool CheckForAuthentication()
        {
            if (SignedIn)
                return true;
            // Without a panel nobody can be asked to authorize, so the call reports not signed in.
            if (OAuthPanel == null)
                return false;
            // Opening is true only while the request token is fetched and the panel is asked, and
            // the finally block resets it even when either call throws. The result is SignedIn
            // read after RequestForPanel returns, so it is true only if tokens reached Values by
            // then.
            Opening = true;
            try
            {
                if (Version == OAuthVersion.V1)
                    GetRequestToken();
                // For OAuth 1, {OAUTH_TOKEN} in the Authentication step now renders the request
                // token that GetRequestToken just stored; these parameters are appended to
                // AuthorizationUrl without a signature.
                OAuthPanel.RequestForPanel(RenderParameters(OAuthRequestSteps.Authentication).SignUrl(AuthorizationUrl), this);
            }
            finally
            {
                Opening = false;
            }
            return SignedIn;
        }

        /// <summary>
        /// Each keyed entry overwrites the value with the same key, and other held values stay;
        /// entries with a null key are skipped. For a key given several times, the indexer returns
        /// the values joined by commas.
        /// </summary>
        public void ReadResultQuery(NameValueCollection query)
        {
            foreach (string key in query.AllKeys)
            {
                if (key != null)
                    _values[key] = query[key];
            }
        }

        public void GetAuthTokens()
        {
            if (Version == OAuthVersion.V1)
            {
                // OAuth 1: the access-token request is signed with the request token's secret; a
                // handler of BeforeGetAuthTokens may send it itself.
                string url = SignedUrl(AccessTokenUrl, OAuthRequestSteps.GetAuthTokens, _requestTokenSecret);
                // When the reply carries oauth_token and oauth_token_secret, ReadResultQuery
                // overwrites the request token with them and SignedIn becomes true.
                if (!OnBeforeGetAuthTokens(url))
                    ReadResultQuery(UrlUtility.ParseQueryString(Owner.Get(url, new HttpRequestInfo { DontSendAuthorization = true })));
                return;
            }
            // OAuth 2 sends no request here. Handlers of BeforeGetAuthTokens receive the token URL
            // with the GetAuthTokens step parameters as its query, and the handled result is
            // discarded.
            OnBeforeGetAuthTokens(AccessTokenUrl + "?" + RenderParameters(OAuthRequestSteps.GetAuthTokens).Text);
        }

        public override void Cleanup()
        {
            _values.Clear();
        }

        public override void RequestAuthentication(String method, ref String url, ref Stream requestStream, Stream responseContent, HttpRequestInfo requestInfo)
        {
            // query collects parameters bound for the URL. content is the request's own form
            // parameters, if it has any, and receives what is not placed elsewhere.
            var query = new RequestParameters();
            var content = requestInfo.ContentRequestParameters;
            NameValueCollection signed = null;
            if (Version == OAuthVersion.V1)
            {
                // OAuth 1 signs what the request sends: its query, AuthenticationRequestParameters (e.g.
                // the text fields of a multipart body, which is not read) and a form body.
                int start = url.IndexOf('?');
                signed = new NameValueCollection(StringComparer.Ordinal);
                signed.Add(UrlUtility.ParseQueryString(start < 0 ? "" : url.Substring(start + 1)));
                AddNew(signed, requestInfo.AuthenticationRequestParameters);
                if (!requestInfo.ContainsMultipartRequest)
                    AddNew(signed, content);
            }
            foreach (var param in _initParams)
            {
                // Only AuthenticationHeaderRequest (or All) parameters are added. For OAuth 1, a
                // key the request already carries is left alone, so the caller's value is the one
                // that is sent and signed.
                if (!IsInStep(param, OAuthRequestSteps.AuthenticationHeaderRequest) || (signed != null && signed[param.Key] != null))
                    continue;
                string value = RenderValue(param.Value);
                // Empty renders, such as {OAUTH_TOKEN} before any token is held, are dropped
                // rather than sent blank.
                if (string.IsNullOrEmpty(value))
                    continue;
                // The parameter joins the signed set before it is placed, so the signature covers
                // it wherever it ends up, header included.
                if (signed != null)
                    signed[param.Key] = value;
                // Header wins over the other locations. Without content parameters, everything
                // else goes to the query string, and content is used only when the location lacks
                // the QueryString bit. A key already in the target is not added twice.
                if ((param.Location & OAuthRenderLocation.Header) != 0)
                    requestInfo.Headers[param.Key] = value;
                else if ((param.Location & OAuthRenderLocation.QueryString) != 0 || content == null)
                {
                    if (!query.ContainsKey(param.Key))
                        query.AddString(param.Key, value, param.Encoding);
                }
                else if (!content.ContainsKey(param.Key))
                    content.AddString(param.Key, value, param.Encoding);
            }
            if (signed != null)
                query.AddString("oauth_signature", Signature(method, requestInfo.SignatureUrl ?? url, signed, GetValues("oauth_token_secret")));
            // url changes only when query holds something; for example, an OAuth 2 setup whose
            // parameters are all header parameters leaves it untouched.
            if (query.Count > 0)
                url = query.SignUrl(url);
            if (content != null)
            {
                // The request body becomes the content parameters' stream, and their content type
                // is used only if the caller set none.
                requestStream = content.Stream;
                if (string.IsNullOrEmpty(requestInfo.ContentType))
                    requestInfo.ContentType = content.ContentType;
            }
        }

        /// <summary>
        /// The held tokens as one string, encrypted with EncryptionKey when it is set.
        /// </summary>
        public string GetTokens()
        {
            // Keys come back lowercased from StringDictionary, which does not matter because
            // lookups ignore case. Without EncryptionKey the result is plain text.
            var tokens = new RequestParameters();
            foreach (DictionaryEntry entry in _values)
                tokens.AddString((string)entry.Key, (string)entry.Value);
            return Crypt(tokens.Text, true);
        }

        public void SetTokens(string tokens)
        {
            // Values are cleared first, so null or empty input leaves nothing signed in.
            // EncryptionKey must match the key used by GetTokens; otherwise Base64 parsing or
            // decryption throws after Values has already been cleared.
            _values.Clear();
            if (!string.IsNullOrEmpty(tokens))
                ReadResultQuery(UrlUtility.ParseQueryString(Crypt(tokens, false)));
        }

        private string Crypt(string text, bool encrypt)
        {
            if (string.IsNullOrEmpty(EncryptionKey))
                return text;
            // PBKDF2 with a constant salt turns EncryptionKey into 48 bytes: the first 32 are an
            // AES-256 key and the next 16 the IV. The same EncryptionKey therefore always gives
            // the same key and IV, so text encrypted in one run can be decrypted in another.
            // Ciphertext is stored as Base64.
            using (var aes = Aes.Create())
            using (var key = new Rfc2898DeriveBytes(EncryptionKey, Encoding.UTF8.GetBytes("BRIRENEX.Cloud.OAuth")))
            {
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
                using (var transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    byte[] data = encrypt ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text);
                    byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
                    return encrypt ? Convert.ToBase64String(result) : Encoding.UTF8.GetString(result);
                }
            }
        }

        // OAuth 1: gets the request token whose authorization the panel asks for.
        private void GetRequestToken()
        {
            // Removing the old pair keeps a stale token out of the request-token request, because
            // {OAUTH_TOKEN} then renders empty and is dropped.
            _values.Remove("oauth_token");
            _values.Remove("oauth_token_secret");
            // Signed with no token secret, so the HMAC key is the encoded consumer secret followed
            // by '&'.
            NameValueCollection reply = UrlUtility.ParseQueryString(Owner.Get(SignedUrl(RequestTokensUrl, OAuthRequestSteps.GetTokens, null), new HttpRequestInfo { DontSendAuthorization = true }));
            // If the reply lacks oauth_token, null is stored and the authorization URL carries no
            // token.
            _values["oauth_token"] = reply["oauth_token"];
            _requestTokenSecret = reply["oauth_token_secret"];
        }

        // OAuth 1: url with the step's parameters and their signature for a GET.
        private string SignedUrl(string url, OAuthRequestSteps step, string tokenSecret)
        {
            // Rendering comes first, because Signature clears the nonce and time stamp and the URL
            // must carry the same values that were signed.
            RequestParameters parameters = RenderParameters(step);
            var signed = new NameValueCollection(StringComparer.Ordinal);
            AddNew(signed, parameters);
            parameters.AddString("oauth_signature", Signature("GET", url, signed, tokenSecret));
            return parameters.SignUrl(url);
        }

        /// <summary>
        /// Fills only keys that are not yet present, so the source added first wins, and keeps one
        /// value per key; a null source adds nothing.
        /// </summary>
        private static void AddNew(NameValueCollection to, RequestParameters from)
        {
            if (from == null)
                return;
            foreach (var parameter in from)
            {
                if (to[parameter.Key] == null)
                    to[parameter.Key] = parameter.Value.Text;
            }
        }

        /// <summary>
        /// OAuth 1 HMAC-SHA1 signature: the key is the encoded consumer secret and token secret
        /// joined by '&amp;'; the base string is the method, the encoded URL without its query and the
        /// encoded parameters (each name and value RFC 3986-encoded, sorted, joined by '&amp;'),
        /// joined by '&amp;'. The nonce and time stamp are used up.
        /// </summary>
        private string Signature(string method, string url, NameValueCollection parameters, string tokenSecret)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            foreach (string key in parameters)
            {
                if (key == null || key == "oauth_signature")
                    continue;
                foreach (string value in parameters.GetValues(key))
                    pairs.Add(new KeyValuePair<string, string>(Tools.UrlEncode(key), Tools.UrlEncode(value ?? "")));
            }
            // Sorting is ordinal on the encoded names, then on the values: b=2, a=2, a=10 becomes
            // a=10&a=2&b=2, since '1' sorts before '2'.
            pairs.Sort((x, y) => x.Key == y.Key ? string.CompareOrdinal(x.Value, y.Value) : string.CompareOrdinal(x.Key, y.Key));
            var normalized = new StringBuilder();
            foreach (var pair in pairs)
                normalized.Append(normalized.Length == 0 ? "" : "&").Append(pair.Key).Append('=').Append(pair.Value);
            // GetLeftPart(Path) drops the query and fragment, so query values enter only through
            // parameters. url must be absolute or new Uri throws, and "get" becomes "GET".
            string baseString = method.ToUpperInvariant() + "&" + Tools.UrlEncode(new Uri(url).GetLeftPart(UriPartial.Path)) + "&" + Tools.UrlEncode(normalized.ToString());
            _nonce = null;
            _timeStamp = null;
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Tools.UrlEncode(OAuthApplication.Secret ?? "") + "&" + Tools.UrlEncode(tokenSecret ?? ""))))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
        }

        private static bool IsInStep(OAuthInitParam param, OAuthRequestSteps step)
        {
            // Example: a parameter with Step GetTokens | GetAuthTokens (3) joins both of those
            // steps but not Authentication (4).
            return param.Step == OAuthRequestSteps.All || (param.Step & step) != 0;
        }

        private RequestParameters RenderParameters(OAuthRequestSteps step)
        {
            // The first parameter with a given key wins, later ones with that key are skipped, and
            // values that render empty are left out. Location plays no part here. Values built
            // from {SCOPETEXT} are added with NoEncode when the scopes' EncodeScopes is set.
            var result = new RequestParameters();
            foreach (var param in _initParams)
            {
                if (!IsInStep(param, step) || result.ContainsKey(param.Key))
                    continue;
                string value = RenderValue(param.Value);
                if (!string.IsNullOrEmpty(value))
                    result.AddString(param.Key, value, _scopes.EncodeScopes && param.Value.Contains("{SCOPETEXT}") ? UrlEncodingType.NoEncode : param.Encoding);
            }
            return result;
        }

        private string RenderValue(string template)
        {
            if (string.IsNullOrEmpty(template))
                return template;
            // Matches {NAME} and {VALUE:NAME}; the VALUE: prefix makes no difference to the
            // lookup, and text outside braces is kept. For example, "Bearer {ACCESS_TOKEN}"
            // renders "Bearer " plus the held access_token, while a template made only of an
            // unheld name renders empty.
            return Regex.Replace(template, @"\{(VALUE:)?([^{}]+)\}", match =>
            {
                switch (match.Groups[2].Value)
                {
                    case "APPLICATION_KEY":
                        return OAuthApplication.Key;
                    case "APPLICATION_SECRET":
                        return OAuthApplication.Secret;
                    case "CALLBACKURL":
                        return CallBackUrl;
                    case "SCOPETEXT":
                        return _scopes.ScopeText;
                    case "OAUTH_NONCE":
                        return Nonce;
                    case "OAUTH_TIMESTAMP":
                        return OAuthTimeStamp;
                    case "OAUTH_SIGNATURE_METHOD":
                        return "HMAC-SHA1";
                    case "OAUTH_VERSION":
                        return "1.0";
                    case "OAUTH_SIGNATURE":
                        // Added once the other parameters are rendered (SignedUrl, RequestAuthentication).
                        return null;
                    default:
                        // Also {OAUTH_TOKEN}, {OAUTH_VERIFIER} and {ACCESS_TOKEN}: the held value (keys ignore case).
                        return GetValues(match.Groups[2].Value);
                }
            });
        }
    }
}
