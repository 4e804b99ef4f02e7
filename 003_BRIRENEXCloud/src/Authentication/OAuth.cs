using System;
using System.Collections;
using System.Collections.Specialized;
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
        All = 0,
        GetTokens = 1,
        GetAuthTokens = 2,
        Authentication = 4,
        AuthenticationHeaderRequest = 8
    }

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
        private readonly StringDictionary _values = new StringDictionary();
        private readonly OAuthApplication _oAuthApplication = new OAuthApplication();

        public OAuth(CloudBase owner, OAuthVersion version, OAuthInitParamCollection initParams)
            : this(owner, version, initParams, null)
        {
        }

        public OAuth(CloudBase owner, OAuthVersion version, OAuthInitParamCollection initParams, ScopeCollection scopes)
            : base(owner)
        {
            Version = version;
            _initParams = initParams ?? new OAuthInitParamCollection();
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
            get { return !string.IsNullOrEmpty(GetValues("access_token")); }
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
            if (OAuthPanel == null)
                return false;
            Opening = true;
            try
            {
                OAuthPanel.RequestForPanel(RenderParameters(OAuthRequestSteps.Authentication).SignUrl(AuthorizationUrl), this);
            }
            finally
            {
                Opening = false;
            }
            return SignedIn;
        }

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
            OnBeforeGetAuthTokens(AccessTokenUrl + "?" + RenderParameters(OAuthRequestSteps.GetAuthTokens).Text);
        }

        public override void Cleanup()
        {
            _values.Clear();
        }

        public override void RequestAuthentication(String method, ref String url, ref Stream requestStream, Stream responseContent, HttpRequestInfo requestInfo)
        {
            var query = new RequestParameters();
            var content = requestInfo.ContentRequestParameters;
            foreach (var param in _initParams)
            {
                if (!IsInStep(param, OAuthRequestSteps.AuthenticationHeaderRequest))
                    continue;
                string value = RenderValue(param.Value);
                if (string.IsNullOrEmpty(value))
                    continue;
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
            if (query.Count > 0)
                url = query.SignUrl(url);
            if (content != null)
            {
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
            var tokens = new RequestParameters();
            foreach (DictionaryEntry entry in _values)
                tokens.AddString((string)entry.Key, (string)entry.Value);
            return Crypt(tokens.Text, true);
        }

        public void SetTokens(string tokens)
        {
            _values.Clear();
            if (!string.IsNullOrEmpty(tokens))
                ReadResultQuery(UrlUtility.ParseQueryString(Crypt(tokens, false)));
        }

        private string Crypt(string text, bool encrypt)
        {
            if (string.IsNullOrEmpty(EncryptionKey))
                return text;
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

        private static bool IsInStep(OAuthInitParam param, OAuthRequestSteps step)
        {
            return param.Step == OAuthRequestSteps.All || (param.Step & step) != 0;
        }

        private RequestParameters RenderParameters(OAuthRequestSteps step)
        {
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
                    default:
                        return GetValues(match.Groups[2].Value);
                }
            });
        }
    }
}
