/*
 * Wraps a REST calendar API behind an OAuth 2.0 component. The constructor sets up the
 * authorization and token parameters. The token exchange and refresh post form data to the token
 * endpoint and store the returned tokens in the authenticator's Values. The read methods fetch
 * JSON, deserialize it, attach this component as Parent and cache the result in FCalendars or
 * FCalendar until ReloadAll, Refresh or Close clears them. The write methods hand-build a JSON
 * body from an Event and send it with the stored access token. LiveCalendarItemBase lets
 * deserialized items walk their Parent chain back to the owning LiveCalendar.
 */
using System;
using System.Net;
using System.ComponentModel;

using BRIRENEX.Cloud.Base;
using BRIRENEX.Common;
using BRIRENEX.Cloud.Authentication;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;

namespace BRIRENEX.Cloud.LiveCalendar
{
  /// <summary>
  /// LiveCalendar HTTP client. Access the LiveCalendar REST API through this component.
  /// Component Features
  /// Create, update and delete events.
  /// List calendars and the events of a calendar within a date range.
  /// </summary>	
	[ToolboxBitmap(typeof(LiveCalendar))]
	[DesignTimeVisible(true)]
  public class LiveCalendar : CloudOAuthBase
	{		
        string BaseURL = "https://apis.live.net/v5.0/";
		
		public LiveCalendar() : base()
		{
			// These scopes are handed to the OAuth object below along with the parameters.
			ScopeCollection Scopes = new ScopeCollection();
			Scopes.Add("wl.basic");
			Scopes.Add("wl.calendars");
			Scopes.Add("wl.calendars_update");
			Scopes.Add("wl.offline_access");

			// Every parameter is rendered both in the query string and in the content, because the
			// flags are combined with a bitwise OR.
			OAuthRenderLocation location = OAuthRenderLocation.QueryString | OAuthRenderLocation.Content;
			OAuthInitParamCollection Params = new OAuthInitParamCollection();
			// Each parameter is tagged with the step it belongs to, so client_id and redirect_uri
			// appear once for Authentication and once for GetAuthTokens. Brace values are passed
			// to OAuth unchanged.
			Params.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.Authentication, location, UrlEncodingType.Auto));
			Params.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.Authentication, location, UrlEncodingType.Auto));
			Params.Add("response_type", new OAuthInitParam("", "code", OAuthRequestSteps.Authentication, location, UrlEncodingType.Auto));
			Params.Add("display", new OAuthInitParam("", "touch", OAuthRequestSteps.Authentication, location, UrlEncodingType.Auto));
			Params.Add("locale", new OAuthInitParam("", "en", OAuthRequestSteps.Authentication, location, UrlEncodingType.Auto));
			Params.Add("scope", new OAuthInitParam("", "{SCOPETEXT}", OAuthRequestSteps.Authentication, location, UrlEncodingType.Auto));
			Params.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens, location, UrlEncodingType.Auto));
			Params.Add("client_secret", new OAuthInitParam("", "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens, location, UrlEncodingType.Auto));
			Params.Add("code", new OAuthInitParam("", "{VALUE:code}", OAuthRequestSteps.GetAuthTokens, location, UrlEncodingType.Auto));
			Params.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens, location, UrlEncodingType.Auto));
			Params.Add("grant_type", new OAuthInitParam("", "authorization_code", OAuthRequestSteps.GetAuthTokens, location, UrlEncodingType.Auto));
			Params.Add("access_token", new OAuthInitParam("", "{access_token}", OAuthRequestSteps.AuthenticationHeaderRequest, location, UrlEncodingType.Auto));
			
			_authenticator = new OAuth(this, OAuthVersion.V2, Params, Scopes);
			this.Authenticator.CallBackUrl = "https://login.live.com/oauth20_desktop.srf";
			this.Authenticator.AuthorizationUrl = "https://login.live.com/oauth20_authorize.srf";
			// This handler replaces the default token request; see InternalBeforeGetOAuth.
			Authenticator.BeforeGetAuthTokens += new OAuthHandlerEvent(InternalBeforeGetOAuth);
		}

    /// <summary>
    /// Cache filled by GetCalendars and reset to null by ReloadAll, so Calendars returns null until
    /// the first successful fetch.
    /// </summary>
    List<Calendar> FCalendars;
    /// <summary>
    /// List of calendars and their properties for authenticated user.
    /// </summary>
    [Browsable(false)]
    public List<Calendar> Calendars
    {
      get { return FCalendars; }
    }
		
    /// <summary>
    /// Events cached by the latest GetCalendar call; it is overwritten on each call and nulled by
    /// ReloadAll.
    /// </summary>
    List<Event> FCalendar;
    /// <summary>
    /// Calendar including the events in the given date range.
    /// </summary>
    [Browsable(false)]
    public List<Event> Calendar
    {
      get { return FCalendar; }
    }
		
		/// <summary>
		/// Does the authorization-code exchange itself and then sets handled to true. The
		/// authenticator sees that flag, so the tokens stored in Values here are the ones used.
		/// </summary>
		protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
		{
			// Substring(1) drops the first character of url, so an input like
			// "?code=x&grant_type=y" becomes the form body "code=x&grant_type=y".
			// DontSendAuthorization keeps any old token out of this request.
			BRIRENEX.Cloud.OneDrive.OAuthToken token = JsonComponentUtil.LoadFromJson<BRIRENEX.Cloud.OneDrive.OAuthToken>(
				Post("https://login.live.com/oauth20_token.srf", url.Substring(1),
				new HttpRequestInfo() { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" }), this);
			OAuth oauth = (OAuth)sender;
			oauth.Values["refresh_token"] = token.RefreshToken;
			oauth.Values["access_token"] = token.AccessToken;
			oauth.Values["expires_in"] = token.ExpiresIn;
			oauth.Values["authentication_token"] = token.AuthenticationToken;
			handled = true;
		}

        /// <summary>
        /// Runs a refresh_token grant against the same token endpoint and overwrites all four
        /// stored token values. Any exception, from the network or from JSON parsing, is swallowed
        /// and reported as false.
        /// </summary>
        protected override bool InternalRefreshAccess()
        {
            try
            {
                RequestParameters parameters = new RequestParameters();
                parameters["client_id"] = Authenticator.OAuthApplication.Key;
                parameters["client_secret"] = Authenticator.OAuthApplication.Secret;
                parameters["code"] = Authenticator.GetValues("code");
                parameters["redirect_uri"] = Authenticator.CallBackUrl;
                parameters["refresh_token"] = Authenticator.GetValues("refresh_token");
                parameters["grant_type"] = "refresh_token";
                BRIRENEX.Cloud.OneDrive.OAuthToken token = JsonComponentUtil.LoadFromJson<BRIRENEX.Cloud.OneDrive.OAuthToken>(
                    Post("https://login.live.com/oauth20_token.srf", parameters.Text,
                    new HttpRequestInfo() { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" }), this);
                Authenticator.Values["refresh_token"] = token.RefreshToken;
                Authenticator.Values["access_token"] = token.AccessToken;
                Authenticator.Values["expires_in"] = token.ExpiresIn;
                Authenticator.Values["authentication_token"] = token.AuthenticationToken;
                return true;
            }
            catch
            {
                return false;
            }
        }

    /// <summary>
    /// Get calendars of the user.
    /// </summary>
    /// <param name="userId">User id, or "me" for the authenticated user.</param>
    /// <returns>The calendars and their properties.</returns>
    public List<Calendar> GetCalendars(string userId)
		{
			// A fresh HttpRequestInfo is assigned to the shared RequestInfo property, and its
			// AcceptEncoding is cleared. The event methods instead build their own request info
			// with "json".
			RequestInfo = new HttpRequestInfo();
            RequestInfo.AcceptEncoding = "";
        string RawData = this.Get(BaseURL + userId + "/calendars/", RequestInfo);
			
			this.RequiredActiveState();
			LiveCalendars calendars = JsonComponentUtil.LoadFromJson<LiveCalendars>(RawData, null);
      // Setting Parent on the deserialized container lets items built on LiveCalendarItemBase find
      // this component through their Parent chain.
      Parenthesized(calendars, this);
            FCalendars = calendars.Calendars;
			 
            return FCalendars;
        }

    /// <summary>
    /// Get calendars of the authenticated user.
    /// </summary>
    /// <returns>The calendars and their properties.</returns>
    public List<Calendar> GetCalendars()
		{
      // Same as GetCalendars("me"); the assignment here repeats the one done inside that call.
      FCalendars = GetCalendars("me");

      return FCalendars;
		}
		
    /// <summary>
    /// Retrieve calendar by id within a certain date range.
    /// </summary>
    /// <param name="calendarId">The specified calendar id or "me" for the primary calendar</param>
    /// <param name="startDate">The starting date for the calendar</param>
    /// <param name="endDate">The ending date for the calendar</param>
    /// <returns>List of calendar events.</returns>
    public List<Event> GetCalendar(string calendarId, DateTime startDate, DateTime endDate)
    {
      // Only an empty string is mapped to "me"; a null calendarId is concatenated as nothing,
      // giving ".../v5.0//events".
      if (calendarId == String.Empty)
        calendarId = "me";

      string url = BaseURL + calendarId + "/events";
      // The range filter is added only when both dates are set. If either is DateTime.MinValue,
      // the URL carries no start_time or end_time at all.
      if ((startDate != DateTime.MinValue) && (endDate != DateTime.MinValue))
        url = url + "?start_time=" + BRIRENEXBase.DateToWL(startDate) + "&end_time=" + BRIRENEXBase.DateToWL(endDate);

      string rawData = this.Get(url, GetMyGetRequestInfo());

      RequiredActiveState();
        CalendarEvents calendar = JsonComponentUtil.LoadFromJson<CalendarEvents>(rawData, null);
      Parenthesized(calendar, this);
        FCalendar = calendar.Events;

      return FCalendar;
    }

    /// <summary>
    /// The stored access token is put into the Authorization header exactly as held in Values. GET
    /// and DELETE requests use this; POST and PUT use the variant below, which also sets a JSON
    /// content type.
    /// </summary>
    protected HttpRequestInfo GetMyGetRequestInfo()
    {
      var requestInfo = new HttpRequestInfo();
      requestInfo.Headers["Authorization"] = Authenticator.GetValues("access_token");
        requestInfo.AcceptEncoding = "json";
      return requestInfo;
    }

    protected HttpRequestInfo GetMyPostRequestInfo()
    {
      var requestInfo = new HttpRequestInfo();
      requestInfo.Headers["Authorization"] = Authenticator.GetValues("access_token");
      requestInfo.ContentType = "application/json";
        requestInfo.AcceptEncoding = "json";
        return requestInfo;
    }

    /// <summary>
    /// Add an event to the calendar.
    /// </summary>
    /// <param name="anEvent">The event to be added to the calendar.</param>
    /// <returns>The created event.</returns>
    public Event AddEvent(Event anEvent)
    {
      // New events are posted under their calendar's events path, while UpdateEvent and
      // DeleteEvent address the event by its Id directly under BaseURL.
      string url = BaseURL + anEvent.CalendarID + "/events";
      string data = GetCalendarData(anEvent);
      string rawData = this.Post(url, data, GetMyPostRequestInfo());
        // The returned event is not passed to Parenthesized, so its Parent stays unset and its
        // LiveCalendar property returns null.
        Event calEvent = JsonComponentUtil.LoadFromJson<Event>(rawData, null);
        
        return calEvent;
    }

    /// <summary>
    /// Updates an event in the calendar.
    /// </summary>
    /// <param name="anEvent">The event with updated details.</param>
    /// <returns>The updated event.</returns>
    public Event UpdateEvent(Event anEvent)
    {
      string url = BaseURL + anEvent.Id;
      string data = GetCalendarData(anEvent);
      // PUT sends the full set of fields built by GetCalendarData, so every listed field is
      // written, not just changed ones.
      string rawData = this.Put(url, data, GetMyPostRequestInfo());
      Event calEvent = JsonComponentUtil.LoadFromJson<Event>(rawData, null);

      return calEvent;
    }

    /// <summary>
    /// Deletes an event in the calendar.
    /// </summary>
    /// <param name="anEvent">The event to delete</param>
    public void DeleteEvent(Event anEvent)
    {
      string url = BaseURL + anEvent.Id;
      // The call has no body and gets the GET-style request info, since there is no content type
      // to declare.
      this.Delete(url, (string)null, GetMyGetRequestInfo());
    }
    
    /// <summary>
    /// Builds the request body by string concatenation rather than a serializer. Name, description
    /// and location go through EscapeJson, and a null one becomes "" because concatenating null
    /// yields an empty string.
    /// </summary>
    protected string GetCalendarData(Event Event)
    {      
      DateTime startTime = Event.StartTime;
      DateTime endTime = Event.EndTime;
      string name = EscapeJson(Event.Name);
      string description = EscapeJson(Event.Description);
      string location = EscapeJson(Event.Location);
      // bool.ToString gives "True" or "False"; lowercasing makes it the JSON literal true or
      // false, written without quotes below.
      string allDay = Event.IsAllDay.ToString().ToLower();
      string availability = Event.AvailabilityText;
      string visibility = Event.VisibilityText;

      string fulldata = @"{
    ""name"": """ + name + @""",
    ""description"": """ + description + @""",
    ""start_time"": """ + BRIRENEXBase.DateTimeToWL(startTime) + @""",
    ""end_time"": """ + BRIRENEXBase.DateTimeToWL(endTime) + @""",
    ""location"": """ + location + @""",
    ""is_all_day_event"": " + allDay + @",
    ""availability"": """ + availability + @""",
    ""visibility"": """ + visibility + @"""
}";

      return fulldata;
    }

    /// <summary>
    /// Backslashes are doubled first so the backslashes added by later replacements are not doubled
    /// again. For example, a"b\c becomes a\"b\\c.
    /// </summary>
    private static string EscapeJson(string value)
    {
      if (value == null)
        return null;
      return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
    }

    /// <summary>
    /// Closes the component and releases all internal resources
    /// </summary>
    public override void Close()
    {
      // Clearing the caches first means Calendars and Calendar read null once the component is
      // closed.
      ReloadAll();

      base.Close();
    }

    /// <summary>
    /// Clears the loaded calendars and events
    /// </summary>
        public void ReloadAll()
    {
          FCalendars = null;
          FCalendar = null;
    }

    /// <summary>
    /// Clears the loaded calendars and events.
    /// </summary>
        public override void Refresh()
    {
      ReloadAll();
    }

    /// <summary>
    /// Opens the component.
    /// </summary>
    override protected bool OpenInit()
	{
      // A true result from OnBeforeOpen short-circuits the open: it reports success without
      // calling base.OpenInit, setting _active or raising OnAfterOpen.
      if (OnBeforeOpen())
        return true;

      bool success = base.OpenInit();
      if (success)
		{
		  _active = true;
          OnAfterOpen();
        }
						
      return success;
    }

    /// <summary>
    /// Opens the component.
    /// </summary>
    public override void Open()
    {
      // The finally block makes EndOpen run on every exit, including the early returns for
      // CantOpen and an already active component.
      try
      {
        if (CantOpen)
          return;

        BeginOpen();

        if (Active)
          return;

        if (OpenInit())
          _active = true;
      }
      finally
      {
        EndOpen();
      }
    }    

    /// <summary>
    /// Only objects that implement ILiveCalendarComponent are linked; anything else is ignored
    /// silently.
    /// </summary>
    internal void Parenthesized(object item, object parent)
    {
      if (item is ILiveCalendarComponent)
        ((ILiveCalendarComponent)item).Parent = parent;
    }
  }

  /// <summary>
  /// Abstract component which all live calendar components inherit from.
  /// </summary>
  [Serializable]
  [DataContract]
  public abstract class LiveCalendarItemBase : ILiveCalendarComponent
  {
    protected object Parent { get; set; }

    object ILiveCalendarComponent.Parent
    {
      get { return Parent; }
      set { Parent = value; }
    }

    /// <summary>
    /// Walks up the Parent chain until a LiveCalendar is found. An item whose Parent is a container
    /// whose Parent is the component resolves in two steps, and a chain that ends in null yields
    /// null.
    /// </summary>
    protected LiveCalendar LiveCalendar
    {
      get
      {
        object FParent = Parent;
        while (FParent != null)
        {
          if (FParent is LiveCalendar) return (LiveCalendar)FParent;

          // The cast throws InvalidCastException if a parent in the chain is neither a
          // LiveCalendar nor an ILiveCalendarComponent.
          FParent = ((ILiveCalendarComponent)FParent).Parent;
        }
        return null;
      }
    }

    LiveCalendar ILiveCalendarComponent.LiveCalendar
    {
      get { return LiveCalendar; }
    }

    protected LiveCalendarItemBase()
    {
    }
  }
}
