/*
 * Stands in for the providers' OAuth 2 sign-in: the authorization page (no login form: it sends the
 * browser straight back to the redirect_uri with a fresh code and the state) and the token address
 * (exchanges the code, any client id and secret, for an access token and a refresh token, or a
 * refresh token for a new access token). The account signed in is named by the client_id given to
 * the authorization page, so one application key always reaches the same stored data. The services'
 * stand-ins ask AccountOf whether a request carries a token issued here.
 * Also the OAuth 1.0a sign-in (Flickr): the request-token address (signed; a request token and its
 * secret for the oauth_consumer_key's account), the authorization page (back to the callback with
 * the token and a verifier) and the access-token address (signed; exchanges the authorized request
 * token and its verifier for an access token and secret), answering in form encoding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace StandIns
{
    public static class SignIn
    {
        private static readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> accessTokens = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> refreshTokens = new Dictionary<string, string>();
        // OAuth 1 request token -> [account, callback, verifier once authorized]
        private static readonly Dictionary<string, string[]> requestTokens = new Dictionary<string, string[]>();

        /// <summary>
        /// An access token for the account, as a sign-in with that client id would give; for a test
        /// that hands saved tokens to a component instead of signing in.
        /// </summary>
        public static string IssueToken(string account)
        {
            lock (StandInServer.Sync)
            {
                return NewToken(accessTokens, account);
            }
        }

        /// <summary>
        /// The account whose access token the request carries (access_token, LinkedIn's
        /// oauth2_access_token or oauth_token, in the query or form body, or the Authorization header,
        /// with or without "Bearer "), or null when it carries none issued here.
        /// </summary>
        internal static string AccountOf(StandInRequest request)
        {
            string token = request.Param("access_token") ?? request.Param("oauth2_access_token") ?? request.Param("oauth_token");
            string header = request.Headers["Authorization"];
            if (token == null && header != null)
            {
                token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7) : header;
            }
            string account;
            return token != null && accessTokens.TryGetValue(token, out account) ? account : null;
        }

        /// <summary>
        /// The authorization page: a 302 to the redirect_uri it was given (else to the component's
        /// callback) carrying a new code and the state.
        /// </summary>
        internal static Action<StandInRequest> Authorize(string callback)
        {
            return request =>
            {
                string redirect = request.Param("redirect_uri") ?? callback;
                string code = NewToken(codes, request.Param("client_id") ?? "");
                string state = request.Param("state");
                request.Redirect(redirect + (redirect.Contains("?") ? "&" : "?") + "code=" + code +
                                 (state == null ? "" : "&state=" + HttpUtility.UrlEncode(state)));
            };
        }

        /// <summary>
        /// A callback page that lies on the provider's own host: an empty page for the browser to show.
        /// </summary>
        internal static void Landing(StandInRequest request)
        {
            request.Send(200, "text/html", Encoding.UTF8.GetBytes("<html><body></body></html>"));
        }

        /// <summary>
        /// Token address answering JSON: {"access_token", "token_type", "expires_in", "refresh_token"}.
        /// </summary>
        internal static void Token(StandInRequest request)
        {
            string account = Grant(request);
            if (account == null)
            {
                request.SendJson(400, Json.Object("error", "invalid_grant", "error_description", "The code or refresh token is unknown or used."));
                return;
            }
            request.SendJson(200, Json.Object("access_token", NewToken(accessTokens, account), "token_type", "bearer",
                                              "expires_in", 3600, "refresh_token", NewToken(refreshTokens, account)));
        }

        /// <summary>
        /// Token address answering a form: access_token=...&amp;expires=... (Facebook).
        /// </summary>
        internal static void FormToken(StandInRequest request)
        {
            string account = Grant(request);
            if (account == null)
            {
                request.SendJson(400, Json.Object("error", new Json.Raw(Json.Object("message", "The code is unknown or used.", "type", "OAuthException"))));
                return;
            }
            request.Send(200, "text/plain", Encoding.UTF8.GetBytes("access_token=" + NewToken(accessTokens, account) + "&expires=3600"));
        }

        /// <summary>
        /// OAuth 1 request-token address: oauth_token, oauth_token_secret and oauth_callback_confirmed.
        /// </summary>
        internal static void RequestToken(StandInRequest request)
        {
            if (Unsigned(request))
            {
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            requestTokens[token] = new[] { request.Param("oauth_consumer_key"), request.Param("oauth_callback"), null };
            SendForm(request, "oauth_callback_confirmed=true&oauth_token=" + token + "&oauth_token_secret=" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// OAuth 1 authorization page: a 302 to the callback given with the request token, carrying
        /// the token and a new verifier.
        /// </summary>
        internal static void AuthorizeToken(StandInRequest request)
        {
            string[] pending;
            string token = request.Param("oauth_token") ?? "";
            if (!requestTokens.TryGetValue(token, out pending))
            {
                SendForm(request, "oauth_problem=token_rejected", 401);
                return;
            }
            pending[2] = Guid.NewGuid().ToString("N");
            string callback = pending[1] ?? request.Param("oauth_callback");
            request.Redirect(callback + (callback.Contains("?") ? "&" : "?") + "oauth_token=" + token + "&oauth_verifier=" + pending[2]);
        }

        /// <summary>
        /// OAuth 1 access-token address: oauth_token and oauth_token_secret.
        /// </summary>
        internal static void AccessToken(StandInRequest request)
        {
            string[] pending;
            string token = request.Param("oauth_token") ?? "";
            if (Unsigned(request))
            {
                return;
            }
            if (!requestTokens.TryGetValue(token, out pending) || pending[2] == null || pending[2] != request.Param("oauth_verifier"))
            {
                SendForm(request, "oauth_problem=token_rejected", 401);
                return;
            }
            requestTokens.Remove(token);
            SendForm(request, "oauth_token=" + NewToken(accessTokens, pending[0]) + "&oauth_token_secret=" + Guid.NewGuid().ToString("N"));
        }

        // Refuses (401) an OAuth 1 request without a consumer key or a signature.
        private static bool Unsigned(StandInRequest request)
        {
            if (string.IsNullOrEmpty(request.Param("oauth_consumer_key")) || string.IsNullOrEmpty(request.Param("oauth_signature")))
            {
                SendForm(request, "oauth_problem=signature_invalid", 401);
                return true;
            }
            return false;
        }

        private static void SendForm(StandInRequest request, string form, int status = 200)
        {
            request.Send(status, "text/plain", Encoding.UTF8.GetBytes(form));
        }

        // The account that the request's code (used up here) or refresh token stands for, or null.
        private static string Grant(StandInRequest request)
        {
            bool refresh = request.Param("grant_type") == "refresh_token";
            Dictionary<string, string> issued = refresh ? refreshTokens : codes;
            string key = request.Param(refresh ? "refresh_token" : "code");
            string account;
            if (key == null || !issued.TryGetValue(key, out account))
            {
                return null;
            }
            if (!refresh)
            {
                codes.Remove(key);
            }
            return account;
        }

        private static string NewToken(Dictionary<string, string> issued, string account)
        {
            string token = Guid.NewGuid().ToString("N");
            issued[token] = account;
            return token;
        }
    }
}
