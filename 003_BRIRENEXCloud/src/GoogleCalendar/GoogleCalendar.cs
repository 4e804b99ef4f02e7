/*
 * A designer-visible component that signs in to Google with OAuth 2 and reads and writes Google
 * Calendar data over REST. The constructor sets up scopes, per-step OAuth parameters and the
 * authenticator. The token exchange runs in InternalBeforeGetOAuth, and InternalRefreshAccess
 * later reuses the refresh_token that exchange stores. Open and OpenInit mark the component
 * active, then load the calendar list into Calendars. GetCalendar loads the events of one calendar
 * into Calendar, and ReloadAll, used by Close and Refresh, clears both caches. Add and Update send
 * event JSON built by GetCalendarData, and failures from the API are rethrown with Google's own
 * error message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.GoogleDrive;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    [ToolboxBitmap(typeof(GoogleCalendar))]
    [DesignTimeVisible(true)]
    public class GoogleCalendar : CloudOAuthBase
    {
        /// <summary>
        /// Root for every calendar API URL built below; the token endpoint is on a different host
        /// and is written out in full.
        /// </summary>
        private readonly string baseUrl = "https://www.googleapis.com";

        /// <summary>
        /// Builds the scope list and the per-step OAuth 2 parameter set, then creates the
        /// authenticator and routes its token step to InternalBeforeGetOAuth.
        /// </summary>
        public GoogleCalendar()
            : base()
        {
            ScopeCollection aScopes = new ScopeCollection();
            aScopes.Add(@"https://www.googleapis.com/auth/userinfo.email");
            aScopes.Add(@"https://www.googleapis.com/auth/userinfo.profile");
            aScopes.Add(@"https://www.googleapis.com/auth/plus.me");
            aScopes.Add(@"https://www.googleapis.com/auth/calendar");
            aScopes.ScopeSeparator = "+"; // scope parameters are separated by '+' instead of ' '

            OAuthInitParamCollection aParams = new OAuthInitParamCollection();
            // Each entry is tagged with the OAuthRequestSteps step it belongs to. That is why
            // client_id and redirect_uri are added once for Authentication and again for
            // GetAuthTokens.
            aParams.Add("client_id", new OAuthInitParam(String.Empty, "{APPLICATION_KEY}", OAuthRequestSteps.Authentication));
            aParams.Add("redirect_uri", new OAuthInitParam(String.Empty, "{CALLBACKURL}", OAuthRequestSteps.Authentication));
            aParams.Add("response_type", new OAuthInitParam(String.Empty, "code", OAuthRequestSteps.Authentication));
            aParams.Add("state", new OAuthInitParam(String.Empty, "profile", OAuthRequestSteps.Authentication));
            aParams.Add("approval_prompt", new OAuthInitParam(String.Empty, "force", OAuthRequestSteps.Authentication));
            // Offline access makes the token reply include a refresh_token, which
            // InternalRefreshAccess needs later.
            aParams.Add("access_type", new OAuthInitParam(String.Empty, "offline", OAuthRequestSteps.Authentication));
            aParams.Add("hl", new OAuthInitParam(String.Empty, "en", OAuthRequestSteps.Authentication));
            aParams.Add("scope", new OAuthInitParam(String.Empty, "{SCOPETEXT}", OAuthRequestSteps.Authentication));
            aParams.Add("code", new OAuthInitParam(String.Empty, "{VALUE:code}", OAuthRequestSteps.GetAuthTokens));
            aParams.Add("client_id", new OAuthInitParam(String.Empty, "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens));
            aParams.Add("client_secret", new OAuthInitParam(String.Empty, "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens));
            aParams.Add("redirect_uri", new OAuthInitParam(String.Empty, "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens));
            aParams.Add("grant_type", new OAuthInitParam(String.Empty, "authorization_code", OAuthRequestSteps.GetAuthTokens));
            aParams.Add("access_token", new OAuthInitParam(String.Empty, "{VALUE:access_token}", OAuthRequestSteps.AuthenticationHeaderRequest));
            aParams.Add("key", new OAuthInitParam(String.Empty, "{APPLICATION_KEY}", OAuthRequestSteps.AuthenticationHeaderRequest));
            aParams.Add("access_token", new OAuthInitParam(string.Empty, "{access_token}", OAuthRequestSteps.AuthenticationHeaderRequest));

            _authenticator = new OAuth(this, OAuthVersion.V2, aParams, aScopes);
            Authenticator.CallBackUrl = "http://127.0.0.1/";
            Authenticator.AuthorizationUrl = "https://accounts.google.com/o/oauth2/auth";
            // The handler posts the code exchange itself and sets handled, so the tokens come from
            // InternalBeforeGetOAuth.
            Authenticator.BeforeGetAuthTokens += InternalBeforeGetOAuth;
        }

        /// <summary>
        /// Cached result of the parameterless GetCalendars; ReloadAll clears it.
        /// </summary>
        [Browsable(false)]
        public List<Item> Calendars { get; private set; }

        /// <summary>
        /// Last calendar loaded by the five-argument GetCalendar; ReloadAll clears it.
        /// </summary>
        [Browsable(false)]
        public Calendar Calendar { get; private set; }

        /// <summary>
        /// Trades the stored refresh_token for a new access token with a form-encoded refresh_token
        /// grant, then writes the new values into Authenticator.Values. refresh_token itself is not
        /// rewritten, so the one saved by InternalBeforeGetOAuth keeps being used.
        /// </summary>
        protected override bool InternalRefreshAccess()
        {
            try
            {
                RequestParameters aDic = new RequestParameters();
                aDic["client_id"] = Authenticator.OAuthApplication.Key;
                aDic["client_secret"] = Authenticator.OAuthApplication.Secret;
                aDic["refresh_token"] = Authenticator.GetValues("refresh_token");
                aDic["grant_type"] = "refresh_token";
                string aResponse = Post("https://accounts.google.com/o/oauth2/token", aDic.Text,
                    new HttpRequestInfo() { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" });
                OAuthToken aToken = JsonComponentUtil.LoadFromJson<OAuthToken>(aResponse, this);
                Authenticator.Values["access_token"] = aToken.AccessToken;
                Authenticator.Values["token_Type"] = aToken.TokenType;
                Authenticator.Values["id_token"] = aToken.IdToken;
                Authenticator.Values["expires_in"] = aToken.ExpiresIn.ToString();

                return true;
            }
            catch
            {
                // Any failure here, whether network, HTTP or parsing, is swallowed and reported as
                // false.
                return false;
            }
        }

        /// <summary>
        /// Posts the GetAuthTokens parameters to the token endpoint and stores every token field on
        /// the sending OAuth object. url.Substring(1) drops the first character of the parameter
        /// string before it becomes the form body.
        /// </summary>
        protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
        {
            string aResponse = Post("https://accounts.google.com/o/oauth2/token",
                url.Substring(1),
                new HttpRequestInfo() { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" });
            OAuthToken aToken = JsonComponentUtil.LoadFromJson<OAuthToken>(aResponse, this);
            ((OAuth)sender).Values["access_token"] = aToken.AccessToken;
            ((OAuth)sender).Values["refresh_token"] = aToken.RefreshToken;
            ((OAuth)sender).Values["token_Type"] = aToken.TokenType;
            ((OAuth)sender).Values["id_token"] = aToken.IdToken;
            ((OAuth)sender).Values["expires_in"] = aToken.ExpiresIn.ToString();

            // Reports through the ref flag that the exchange was done here.
            handled = true;
        }

        /// <summary>
        /// A null or empty userId falls back to "me". The parsed list gets this object as Parent
        /// through AddToSet. This overload returns the list without updating the Calendars
        /// property.
        /// </summary>
        public List<Item> GetCalendars(string userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                userId = "me";
            }
            string aResponse = Get(baseUrl + "/calendar/v3/users/" + userId + "/calendarList");
            RequiredActiveState();
            GoogleCalendars aCalendars = JsonComponentUtil.LoadFromJson<GoogleCalendars>(aResponse, null);
            AddToSet(aCalendars, this);
            return aCalendars.Calendars;
        }

        /// <summary>
        /// Loads the signed-in user's calendar list and caches it in Calendars.
        /// </summary>
        public List<Item> GetCalendars()
        {
            Calendars = GetCalendars("me");
            return Calendars;
        }

        /// <summary>
        /// CalendarID and Id go into the URL as they are; events loaded through GetCalendar already
        /// carry the encoded calendar id.
        /// </summary>
        public void DeleteEvent(Event calendarEvent)
        {
            Delete(baseUrl + "/calendar/v3/calendars/" + calendarEvent.CalendarID + "/events/" + calendarEvent.Id, string.Empty);
        }

        /// <summary>
        /// The shorter overloads pass DateTime.MinValue for each date they don't take, and the full
        /// overload treats that value as not set.
        /// </summary>
        public Calendar GetCalendar(string calendarId, int maxResults)
        {
            return GetCalendar(calendarId, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, maxResults);
        }

        public Calendar GetCalendar(string calendarId, DateTime changedSince, int maxResults)
        {
            return GetCalendar(calendarId, DateTime.MinValue, DateTime.MinValue, changedSince, maxResults);
        }

        public Calendar GetCalendar(string calendarId, DateTime startDate, DateTime endDate, int maxResults)
        {
            return GetCalendar(calendarId, startDate, endDate, DateTime.MinValue, maxResults);
        }

        public Calendar GetCalendar(string calendarId, DateTime startDate, DateTime endDate, DateTime changedSince, int maxResults)
        {
            // The id is encoded once here, and this encoded value is what gets copied into every
            // event's CalendarID below.
            calendarId = Tools.UrlEncode(calendarId);
            string aUrl = baseUrl + "/calendar/v3/calendars/" + calendarId + "/events";
            // For example, calendarId "primary" and maxResults 10 give
            // /calendar/v3/calendars/primary/events?singleEvents=True&orderBy=startTime&maxResults=10.
            aUrl += "?singleEvents=True&orderBy=startTime&maxResults=" + maxResults;

            if (changedSince != DateTime.MinValue)
            {
                aUrl += "&updatedMin=" + Tools.UrlEncode(BRIRENEX.Common.BRIRENEXBase.DateTimeToWL(changedSince));
            }

            // The range is sent only when both ends are set; if only startDate or only endDate is
            // given, neither timeMin nor timeMax is added.
            if (startDate != DateTime.MinValue && endDate != DateTime.MinValue)
            {
                aUrl += "&timeMin=" + Tools.UrlEncode(BRIRENEX.Common.BRIRENEXBase.DateTimeToWL(startDate)) + "&timeMax=" + Tools.UrlEncode(BRIRENEX.Common.BRIRENEXBase.DateTimeToWL(endDate));
            }

            try
            {
                string aResponse = Get(aUrl);
                RequiredActiveState();
                Calendar aCal = JsonComponentUtil.LoadFromJson<Calendar>(aResponse, null);
                AddToSet(aCal, this);
                Calendar = aCal;

                // Calendar and aCal are the same object at this point, so the tagged events are
                // the ones returned.
                foreach (Event aEvent in Calendar.Events)
                {
                    aEvent.CalendarID = calendarId;
                }
                return aCal;
            }
            catch (CloudWebException exc)
            {
                // Replaces the transport error with the message from Google's JSON error body.
                throw new CloudWebException(JsonComponentUtil.LoadFromJson<GoogleApiErrorResponse>(exc.Response, null).Error.Message);
            }
        }

        public override void Close()
        {
            ReloadAll();
            base.Close();
        }

        public void ReloadAll()
        {
            Calendars = null;
            Calendar = null;
        }


        public override void Sync()
        {
        }

        /// <summary>
        /// Only drops the cached results; nothing is fetched again until a Get method is called.
        /// </summary>
        public override void Refresh()
        {
            ReloadAll();
        }

        /// <summary>
        /// If OnBeforeOpen returns true, this reports success at once, without base.OpenInit or
        /// loading calendars. Otherwise, once base.OpenInit succeeds, _active is set before
        /// GetCalendars, which calls RequiredActiveState, and OnAfterOpen runs last.
        /// </summary>
        protected override bool OpenInit()
        {
            if (OnBeforeOpen())
            {
                return true;
            }
            if (base.OpenInit())
            {
                _active = true;
                GetCalendars();
                OnAfterOpen();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns early when CantOpen is set or when the component is already Active after
        /// BeginOpen. The finally block runs EndOpen on every path through the try, including those
        /// early returns and any exception.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (CantOpen)
                {
                    return;
                }
                BeginOpen();
                if (Active)
                    return;
                if (OpenInit())
                {
                    _active = true; //allow checks for Active
                    GetCalendars();
                }
            }
            finally
            {
                EndOpen();
            }
        }

        /// <summary>
        /// JSON request settings for Add and Update; the Authorization header carries the stored
        /// access_token value as it is.
        /// </summary>
        protected HttpRequestInfo GetAuthenticatedRequestInfo()
        {
            return new HttpRequestInfo()
            {
                ContentType = "application/json",
                Headers =
                {
                    {"Authorization", Authenticator.GetValues("access_token")}
                }
            };
        }

        /// <summary>
        /// Posts the event body to the calendar's events collection and returns the event parsed
        /// from the reply. Errors are rethrown with Google's message, as in GetCalendar.
        /// </summary>
        public Event Add(Event anEvent)
        {
            string aUrl = baseUrl + "/calendar/v3/calendars/" + anEvent.CalendarID + "/events";
            HttpRequestInfo aInfo = GetAuthenticatedRequestInfo();
            try
            {
                return JsonComponentUtil.LoadFromJson<Event>(Post(aUrl, GetCalendarData(anEvent), aInfo), null);
            }
            catch (CloudWebException exc)
            {
                throw new CloudWebException(JsonComponentUtil.LoadFromJson<GoogleApiErrorResponse>(exc.Response, null).Error.Message);
            }
        }

        /// <summary>
        /// Works like Add, but with PUT to the event's own URL, so Id must be set.
        /// </summary>
        public Event Update(Event anEvent)
        {
            string aUrl = baseUrl + "/calendar/v3/calendars/" + anEvent.CalendarID + "/events/" + anEvent.Id;
            HttpRequestInfo aInfo = GetAuthenticatedRequestInfo();
            try
            {
                return JsonComponentUtil.LoadFromJson<Event>(Put(aUrl, GetCalendarData(anEvent), aInfo), null);
            }
            catch (CloudWebException exc)
            {
                throw new CloudWebException(JsonComponentUtil.LoadFromJson<GoogleApiErrorResponse>(exc.Response, null).Error.Message);
            }
        }

        /// <summary>
        /// Backslashes are doubled first, so the backslashes added later for quotes and control
        /// characters are not doubled again. For example, a"b becomes a\"b. Null or empty input is
        /// returned as is.
        /// </summary>
        private static string JsonEscape(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        /// <summary>
        /// Builds the request JSON by string concatenation. A null text field ends up as an empty
        /// JSON string, because concatenating null yields "".
        /// </summary>
        protected string GetCalendarData(Event anEvent)
        {
            DateTime start = anEvent.Start.DateTime;
            DateTime end = anEvent.End.DateTime;

            string recur = string.Empty;
            string timeZone = string.Empty;
            string aDate = string.Empty;
            string anEndDate = string.Empty;
            string attendees = string.Empty;
            string visibility = string.Empty;

            switch (anEvent.Visibility)
            {
                case Visibility.Public:
                    visibility = "public";
                    break;
                case Visibility.Private:
                    visibility = "private";
                    break;
                default:
                    visibility = "default";
                    break;
            }

            if (!string.IsNullOrEmpty(anEvent.Recurrence))
            {
                // Recurrence lines are split on '\n' and each is escaped, so "A\nB" becomes
                // "recurrence": ["A", "B"]. timeZone is only filled here, so a time zone is sent
                // only for recurring events.
                recur = "    , \"recurrence\": [\"" + string.Join("\", \"", Array.ConvertAll(anEvent.Recurrence.Split('\n'), JsonEscape)) + "\"]";
                timeZone = ", \"timeZone\": \"" + anEvent.TimeZone + "\"";
            }

            // All-day events send date values and never timeZone. Timed events send dateTime, plus
            // timeZone when it was set above.
            if (anEvent.IsAllDayEvent)
            {
                aDate = "\"date\": \"" + start.ToString("yyyy-MM-dd") + "\"";
                anEndDate = "\"date\": \"" + end.ToString("yyyy-MM-dd") + "\"";
            }
            else
            {
                aDate = "\"dateTime\": \"" + BRIRENEX.Common.BRIRENEXBase.DateTimeToWL(start) + "\"" + timeZone;
                anEndDate = "\"dateTime\": \"" + BRIRENEX.Common.BRIRENEXBase.DateTimeToWL(end) + "\"" + timeZone;
            }
            
            if (anEvent.Attendees != null && anEvent.Attendees.Count > 0)
            {
                attendees = ", \"attendees\":[";
                // A comma goes before every attendee except the first, so two attendees give
                // [{...},{...}].
                for (int i = 0; i < anEvent.Attendees.Count; i++)
                {
                    if (i > 0)
                    {
                        attendees += ",";
                    }
                    attendees += "{\"email\":\"" + JsonEscape(anEvent.Attendees[i].Email) + "\",\"displayName\":\"" + JsonEscape(anEvent.Attendees[i].Name) + "\"}";
                }
                attendees += "]";
            }
            // sequence is sent as a quoted number one above the stored value, so Sequence 2 goes
            // out as "3". recur and attendees each begin with a comma, which lets them follow
            // visibility directly.
            return
            "{" +
            "    \"summary\": \"" + JsonEscape(anEvent.Summary) + "\", " +
            "    \"description\": \"" + JsonEscape(anEvent.Description) + "\", " +
            "    \"start\": { " + aDate + " }," +
            "    \"end\": { " + anEndDate + " }," +
            "    \"location\": \"" + JsonEscape(anEvent.Location) + "\"," +
            "    \"sequence\": \"" + (anEvent.Sequence + 1) + "\"," +
            "    \"visibility\": \"" + visibility + "\"" +
                 recur + attendees +
            "}";
        }

        /// <summary>
        /// Sets Parent only on values that implement IGoogleCalendarComponent; any other value is
        /// left untouched.
        /// </summary>
        internal void AddToSet(object aValue, object anObj)
        {
            if (aValue is IGoogleCalendarComponent)
            {
                ((IGoogleCalendarComponent)aValue).Parent = anObj;
            }
        }
    }
}
