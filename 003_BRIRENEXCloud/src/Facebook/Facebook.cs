/*
 * Wraps the Facebook Graph API as a designer component on top of an OAuth 2 base class. The
 * constructor sets up scopes, OAuth parameters and endpoint URLs, and hooks the token exchange.
 * Open calls OpenInit, which marks the component active and caches the signed-in user's profile;
 * Close and ReloadAll drop that cache. Reads go through GetDataObject, which adds a page size and
 * optional per-call credentials to the URL and unwraps the data and paging envelope. Writes build
 * RequestParameters and post them through CreateRequestAndGetId, CreateRequest or
 * CreateRequestWithSuccess, deletes go through DeleteRequest, and error bodies become exceptions
 * in ProcessErrors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Authentication;
using System.Text;
using System.Collections.Specialized;
using System.Drawing;
using System.ComponentModel;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.Facebook
{
    [ToolboxBitmap(typeof(Facebook))]
    [DesignTimeVisible(true)]
    public partial class Facebook : CloudOAuthBase
    {

        public const string ApiBase = "https://graph.facebook.com/v2.8";

        #region Constructors

        /// <summary>
        /// Every instance is built with a fixed scope list, a fixed set of OAuth parameters, the
        /// authorization and token URLs, and a handler that performs the token exchange itself.
        /// </summary>
        public Facebook()
            : base()
        {
            //<Uri>https://graph.facebook.com/oauth/authorize?
            //client_id={YOUR_APP_ID}&
            //redirect_uri={YOUR_URL}&
            //scope={COMMA_SEPARATED_PERMISIONS}

            //<Uri>https://graph.facebook.com/oauth/access_token?
            //client_id={YOUR_APP_ID}&
            //redirect_uri={YOUR_URL}&
            //client_secret={YOUR_APP_SECRET}&
            //code={THE_CODE_FROM_ABOVE}



            ScopeCollection scopes = new ScopeCollection() { 
                            //Common Discrete
                            "publish_actions",
                            
                            //Relationships              
                            "user_friends",

                            //User Content
                            "user_posts",
                            "user_photos",

                            //User Data Permissions
                            //https://developers.facebook.com/docs/facebook-login/permissions/
                            "user_about_me",
                            "user_hometown",
                            "user_location",
                            "user_likes",
                            "user_website",
                            "user_relationships",

                            
                            "user_birthday",

                            //Groups API - https://developers.facebook.com/docs/reference/login/extended-permissions/
                            "user_managed_groups",

                            "manage_pages",
                            
                            "read_insights"                            
            };

            // Each parameter is tied to one OAuth step and may be rendered in the query string or
            // the content. client_id and redirect_uri are added once for the token step and again
            // for the authentication step, so each step renders its own copy. Only response_type
            // carries a literal value; the others use brace templates such as {APPLICATION_KEY}.
            OAuthInitParamCollection oAuthInitParams = new OAuthInitParamCollection();
            // The four entries from here to the code entry belong to the GetAuthTokens step, the
            // request that trades the returned code for an access token.
            oAuthInitParams.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            oAuthInitParams.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            oAuthInitParams.Add("client_secret", new OAuthInitParam("", "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            oAuthInitParams.Add("code", new OAuthInitParam("", "{VALUE:code}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

            // These entries, together with response_type and scope below, belong to the
            // Authentication step, the URL the user is sent to for login and consent.
            oAuthInitParams.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            oAuthInitParams.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

            //For Facebook we always use 'code' 
            oAuthInitParams.Add("response_type", new OAuthInitParam("", "code", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

            // {SCOPETEXT} stands for the scope collection built above, which is handed to the
            // OAuth object on the next constructor step.
            oAuthInitParams.Add("scope", new OAuthInitParam("", "{SCOPETEXT}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            // The AuthenticationHeaderRequest step attaches the stored token as an access_token
            // parameter on ordinary API calls, in the query string or the content.
            oAuthInitParams.Add("access_token", new OAuthInitParam("", "{access_token}", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

            // Creates the OAuth 2 helper with the parameter set and scopes. The lines below
            // configure the helper through Authenticator, so this assignment has to come first.
            _authenticator = new OAuth(this, OAuthVersion.V2, oAuthInitParams, scopes);

            //Callback URL often used in OAuth Explorer.
            Authenticator.CallBackUrl = @"https://www.facebook.com/connect/login_success.html";
            Authenticator.AuthorizationUrl = @"https://www.facebook.com/dialog/oauth";
            Authenticator.AccessTokenUrl = @"https://graph.facebook.com/oauth/access_token";
            // With this handler attached, the token request is made by InternalBeforeGetOAuth
            // instead of by the OAuth class's own code.
            Authenticator.BeforeGetAuthTokens += new OAuthHandlerEvent(InternalBeforeGetOAuth);
            // GetDataObject appends limit=20 to each read URL unless the URL already carries a
            // limit, so each read returns one page of at most this many items.
            this.DefaultPageCount = 20;

        }

        #endregion


        #region properties

        /// <summary>
        /// Gets the profile of the signed-in user.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserProfile UserProfile
        {
            // Returns the profile cached by GetProfile(), after an active-state check. ReloadAll
            // and Close set the cache to null, so it stays null until GetProfile() runs again, for
            // example through OpenInit.
            get
            {
                RequiredActiveState();
                return _userProfile;
            }
        }

        /// <summary>
        /// How many nodes are being imported per requests. Generally the default is what you want.
        /// </summary>
        public int DefaultPageCount
        {
            // Read by GetDataObject when it adds the limit parameter; the constructor sets it to
            // 20.
            get;
            set;
        }



        /// <summary>
        /// The default is Tracable; the setter below rejects Preview.
        /// </summary>
        private CursorLoadType _loadType = CursorLoadType.Tracable;

        /// <summary>
        /// Load cursor results fully. This loads all records then sets the cursor to the end. If RetrieveTracable is chosen then the cursor is set to the first record and the developer can navigate the cursor.
        /// </summary>
        public CursorLoadType LoadType
        {
            get
            {
                return _loadType;
            }
            set
            {
                // Preview is refused with NotSupportedException, and every other CursorLoadType
                // value is stored unchanged.
                if (value == CursorLoadType.Preview)
                {
                    throw new NotSupportedException();
                }
                _loadType = value;
            }
        }

        #endregion

        #region OAuth

        /// <summary>
        /// Runs in place of the OAuth class's token request. sender is the OAuth object that raised
        /// BeforeGetAuthTokens, and url is the fully built token URL. The method performs the GET,
        /// copies the token and its lifetime into the sender's Values, and reports the work as done
        /// through handled.
        /// </summary>
        protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
        {
            HttpRequestInfo request = new HttpRequestInfo();
            // No token exists yet at this point, so the request must go out without an
            // Authorization header.
            request.DontSendAuthorization = true;

            string content;

            content = Get(url, request); 

            // The body is parsed as form-encoded pairs. For example,
            // "access_token=abc&expires=3600" gives results["access_token"] = "abc" and
            // results["expires"] = "3600". A key that is not in the body comes back as null.
            NameValueCollection results = UrlUtility.ParseQueryString(content);

            ((OAuth)sender).Values["access_token"] = results["access_token"];
            ((OAuth)sender).Values["expires_in"] = results["expires"];
            // Setting handled tells the raising code that the tokens were already fetched here.
            handled = true;
        }



        #endregion


        #region Profile functions


        /// <summary>
        /// Low-level function that gets a users profile specifying the userId.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>UserProfile properties and subordinate objects.</returns>
        public UserProfile GetProfile(string userId)
        {
            string content;

            // The URL literal equals ApiBase + "/", so passing "me" asks for the signed-in user.
            content = Get("https://graph.facebook.com/v2.8/" + userId);

            RequiredActiveState();
            // The JSON body is mapped onto UserProfile; nested objects are filled by the same
            // call.
            UserProfile profile = JsonComponentUtil.LoadFromJson<UserProfile>(content);



            // Gives the profile a back-reference to this component when the profile type
            // implements IFacebookComponent.
            GetProcessID(profile, this);

            return profile;
        }

        public UserProfile GetProfile()
        {

            // Stores the result in _userProfile before returning it through the UserProfile
            // property, so this call both refreshes the cache and applies the property's
            // active-state check.
            _userProfile = GetProfile("me");
            return this.UserProfile;
        }








        #endregion

        /// <summary>
        /// Cache for the signed-in user's profile. It is filled by GetProfile() and cleared by
        /// ReloadAll and Close.
        /// </summary>
        private UserProfile _userProfile;

        /// <summary>
        /// Only drops the cached profile; no request is made. The next read of UserProfile returns
        /// null until GetProfile() runs again.
        /// </summary>
        public void ReloadAll()
        {
            _userProfile = null;
        }


        /// <summary>
        /// Refresh performs the same cache clear as ReloadAll and fetches nothing.
        /// </summary>
        public override void Refresh()
        {
            ReloadAll();
        }

        /// <summary>
        /// Open sequence: skip everything when CantOpen is set, call BeginOpen, let OnBeforeOpen
        /// cancel by returning true, then run OpenInit and mark the component active if it
        /// succeeds. EndOpen sits in finally, so it runs whether the open is skipped, cancelled,
        /// fails or throws.
        /// </summary>
        public override void Open()
        {

            try
            {
                if (!CantOpen)
                {
                    // BeginOpen is always paired with the EndOpen in the finally block.
                    BeginOpen();

                    // A true result from OnBeforeOpen stops the open, and OpenInit is not called.
                    if (!OnBeforeOpen())
                    {
                        if (OpenInit())
                        {
                            _active = true;
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path out of the try block, including exceptions thrown by
                // GetProfile inside OpenInit.
                EndOpen();
            }
        }


        public override void Close()
        {
            // Base close runs first, then the profile cache is cleared, so a later UserProfile
            // read cannot return the previous user's data.
            base.Close();
            _userProfile = null;
        }

        /// <summary>
        /// After the base initialisation succeeds, the component is marked active, the signed-in
        /// user's profile is loaded, and OnAfterOpen is raised. A failed base initialisation
        /// returns false and none of these steps run.
        /// </summary>
        protected override bool OpenInit()
        {
            if (base.OpenInit())
            {
                // Set before GetProfile so that GetProfile, which calls RequiredActiveState, runs
                // on a component already marked active.
                _active = true;
                // Fetches "me" and fills _userProfile; any request or parse exception propagates
                // to Open.
                GetProfile();
                OnAfterOpen();
                return true;
            }
            return false;
            
        }



        #region Albums

        /// <summary>
        /// Posts to /{profileId}/albums. name is always sent, message only when non-empty, and
        /// privacy only when non-null, as a JSON string. An empty profileId is rejected before any
        /// state check.
        /// </summary>
        public string CreateAlbum(string profileId, string name, string message, PrivacyParameters privacy)
        {

            if (string.IsNullOrEmpty(profileId))
            {
                throw new ArgumentNullException("profileId");
            }
            RequiredActiveState();
            RequestParameters requestParameters = new RequestParameters();
            requestParameters["name"] = name;
            if (!string.IsNullOrEmpty(message))
            {
                requestParameters["message"] = message;
            }
            if (privacy != null)
            {
                // The privacy object is turned into JSON text and sent as the value of the single
                // privacy field.
                requestParameters["privacy"] = JsonComponentUtil.GetJsonFrom<PrivacyParameters>(privacy, true);
            }

            // The body is passed as the parameters' Text. The result is the ExternalHttpIp member
            // of the parsed VariableSlot, the same member CreateRequestAndGetId returns.
            return JsonComponentUtil.LoadFromJson<VariableSlot>(Post(Facebook.ApiBase + "/" + profileId + @"/albums", requestParameters.Text)).ExternalHttpIp;
        }


        #endregion

        #region Application Requests

        /// <summary>
        /// Posts message, and data when non-empty, to /{userId}/apprequests, and maps the whole
        /// response onto AppRequestResult instead of a single id.
        /// </summary>
        public AppRequestResult CreateAppRequest(string userId, string message, string data)
        {
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("profileId");
            }
            RequiredActiveState();
            RequestParameters requestParameters = new RequestParameters();
            requestParameters["message"] = message;
            if (!string.IsNullOrEmpty(data))
            {
                requestParameters["data"] = data;
            }

            return JsonComponentUtil.LoadFromJson<AppRequestResult>(Post(Facebook.ApiBase + "/" + userId + @"/apprequests", requestParameters.Text));
        }

        /// <summary>
        /// Deletes any object addressed directly by its id under ApiBase.
        /// </summary>
        public virtual bool DeletePost(string postId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + postId);

        }
        /// <summary>
        /// Issues an HTTP DELETE with no body and returns true unconditionally. A failed delete can
        /// only show up as an exception raised from Delete, so callers never see false from this
        /// base version. The method is virtual so subclasses can change this.
        /// </summary>
        protected virtual bool DeleteRequest(string url)
        {
            Delete(url, (string)null);
            return true;
        }

        public bool DeleteAppRequest(string requestId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + requestId);
        }
        #endregion

        #region Events

        /// <summary>
        /// Creates an event under /{userId}/events. name and start_time are always sent; end time,
        /// description, location, location id and privacy are added only when given. The new id
        /// comes back through CreateRequestAndGetId using the component's own credentials.
        /// </summary>
        public string UserCreateEvent(string userId, string name, DateTime startTime, DateTime? endTime, string description, string location, string locationId, EventPrivacy? privacy)
        {
            RequestParameters parameters = new RequestParameters();
            RequiredActiveState();
            parameters["name"] = name;


            // Times are sent in ISO 8601 form produced by DateToIso8601.
            parameters["start_time"] = BRIRENEX.Common.Utility.DateToIso8601(startTime); ;

            if (endTime != null)
            {
                parameters["end_time"] = BRIRENEX.Common.Utility.DateToIso8601(endTime.Value);
            }

            if (!string.IsNullOrEmpty(description))
            {
                parameters["description"] = description;
            }

            if (!string.IsNullOrEmpty(location))
            {
                parameters["location"] = location;
            }


            if (!string.IsNullOrEmpty(locationId))
            {
                parameters["location_id"] = locationId;
            }
            if (privacy != null)
            {
                // The enum value's member name, as produced by ToString, is sent as the privacy
                // text.
                parameters["privacy"] = privacy.ToString();
            }

            // Passing null local values makes CreateRequestAndGetId send the component's own
            // authorization.
            return CreateRequestAndGetId(Facebook.ApiBase + "/" + userId + @"/events", parameters, null);
        }

        /// <summary>
        /// Posts with an empty string body and the parameters carried in ContentRequestParameters,
        /// then parses the response as a bare JSON boolean. A response such as {"id":"..."} would
        /// not map onto bool. requestParamters may be null, as Like passes it.
        /// </summary>
        protected virtual bool CreateRequest(string url, RequestParameters requestParamters)
        {
            return JsonComponentUtil.LoadFromJson<bool>(Post(url, "", new HttpRequestInfo() { ContentRequestParameters = requestParamters }));
        }

        /// <summary>
        /// Posts the parameters to a call that answers {"success":true}; returns that flag.
        /// </summary>
        protected virtual bool CreateRequestWithSuccess(string url, RequestParameters requestParameters)
        {
            // For a body of {"success":true} the Success string is compared with "true"; any other
            // value, including null, yields false.
            return JsonComponentUtil.LoadFromJson<SucccessObject>(Post(url, "", new HttpRequestInfo() { ContentRequestParameters = requestParameters })).Success == "true";
        }

        /// <summary>
        /// called for abstract implementations of create and or update where an id is required to send back. returns a success flag.
        /// </summary>
        protected virtual bool EditRequest<T>(string url, RequestParameters requestParameters)
        {
            // The type argument T is not used; the call is the same POST and boolean parse as
            // CreateRequest. Being virtual, it lets a subclass treat edits differently from
            // creates.
            return CreateRequest(url, requestParameters);
        }

        /// <summary>
        /// Builds the same fields as UserCreateEvent but posts to /{userId}/events/{eventId} and
        /// returns a boolean. userId is only checked for null, so an empty string passes, while
        /// eventId must be non-empty.
        /// </summary>
        public bool EditEvent(string userId, string eventId, string name, DateTime startTime, DateTime? endTime, string description, string location, string locationId, EventPrivacy? privacy)
        {
            if (userId == null)
            {
                throw new ArgumentNullException("userId");
            }
            if (string.IsNullOrEmpty(eventId))
            {
                throw new ArgumentNullException("eventId");
            }

            RequiredActiveState();

            RequestParameters parameters = new RequestParameters();
            parameters["name"] = name;

            parameters["start_time"] = BRIRENEX.Common.Utility.DateToIso8601(startTime);

            if (endTime != null)
            {
                parameters["end_time"] = BRIRENEX.Common.Utility.DateToIso8601(endTime.Value);
            }

            if (!string.IsNullOrEmpty(description))
            {
                parameters["description"] = description;
            }

            if (!string.IsNullOrEmpty(location))
            {
                parameters["location"] = location;
            }


            if (!string.IsNullOrEmpty(locationId))
            {
                parameters["location_id"] = locationId;
            }
            if (privacy != null)
            {
                parameters["privacy"] = privacy.ToString();
            }

            return this.EditRequest<bool>(Facebook.ApiBase + "/" + userId + @"/events/" + eventId, parameters);
        }

        /// <summary>
        /// The DELETE goes to the event under the user path, not to the bare event id.
        /// </summary>
        public bool DeleteEvent(string userId, string eventId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + userId + @"/events/" + eventId);
        }

        #endregion


        #region Friends

        /// <summary>
        /// Checks whether the given friend belongs to the friends of the user.
        /// </summary>
        public ResultObjectCollection FriendsBelongTo(string userId, string friendId, Dictionary<string, string> localAuthenticationValues = null)
        {
            // Reads /{userId}/friends/{friendId} as a collection. Like every GetDataObject call,
            // it gets a limit parameter and honours localAuthenticationValues.
            return GetDataObject<ResultObjectCollection>(Facebook.ApiBase + "/" + userId + @"/friends/" + friendId,localAuthenticationValues);
        }

        /// <summary>
        /// Creates a friend list with the give name for the friend of the current user.
        /// </summary>
        public string UserCreateFriendList(string objectId, string name)
        {
            // Both the owner id and the list name must be non-empty; the name is the only field
            // posted to /{objectId}/friendlists.
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentNullException("objectId");
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            RequiredActiveState();
            RequestParameters requestParameters = new RequestParameters();
            requestParameters["name"] = name;
            return CreateRequestAndGetId(Facebook.ApiBase + "/" + objectId + @"/friendlists", requestParameters, null);
        }
        #endregion
        #region following

        /// <summary>
        /// Reads /{userId}/likes/{pageId} after checking that both ids are non-empty.
        /// </summary>
        public PageBelongResultCollection LikesBelongs(string userId, string pageId, Dictionary<string, string> localAuthenticationValues = null)
        {
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }
            if (string.IsNullOrEmpty(pageId))
            {
                throw new ArgumentNullException("pageId");
            }

            return GetDataObject<PageBelongResultCollection>(Facebook.ApiBase + "/" + userId + @"/likes/" + pageId, localAuthenticationValues);
        }

        /// <summary>
        /// Posts to the user's feed with link required and message optional. userId is not checked
        /// here.
        /// </summary>
        public string UserCreateLink(string userId, string link, string message)
        {
            if (string.IsNullOrEmpty(link))
            {
                throw new ArgumentNullException("link");
            }

            RequiredActiveState();

            RequestParameters requestParameters = new RequestParameters();
            requestParameters["link"] = link;
            if (!string.IsNullOrEmpty(message))
            {
                requestParameters["message"] = message;
            }

            return CreateRequestAndGetId(Facebook.ApiBase + "/" + userId + @"/feed", requestParameters, null);
        }

        /// <summary>
        /// Posts subject and message, both required, to /{objectId}/notes and returns the new id.
        /// </summary>
        public string UserCreateNote(string objectId, string subject, string message)
        {
            if (string.IsNullOrEmpty(subject))
            {
                throw new ArgumentNullException("subject");
            }
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }
            RequestParameters requestParameters = new RequestParameters();
            requestParameters["subject"] = subject;
            requestParameters["message"] = message;

            return CreateRequestAndGetId(Facebook.ApiBase + "/" + objectId + @"/notes", requestParameters, null);
        }

        /// <summary>
        /// The notification endpoint answers with a success object, so this call uses
        /// CreateRequestWithSuccess and returns its flag rather than an id.
        /// </summary>
        public bool CreateNotification(string userId, string template, string href)
        {
            if (string.IsNullOrEmpty(template))
            {
                throw new ArgumentNullException("template");
            }
            if (string.IsNullOrEmpty(href))
            {
                throw new ArgumentNullException("href");
            }

            RequiredActiveState();

            RequestParameters requestParameters = new RequestParameters();
            requestParameters["template"] = template;
            requestParameters["href"] = href;
            return CreateRequestWithSuccess(Facebook.ApiBase + "/" + userId + @"/notifications", requestParameters);
        }

        #endregion

        #region Photos

        /// <summary>
        /// Uploads a photo as a stream part named source under /{parentId}/photos. parentId must be
        /// non-null (an empty string passes), the file name non-empty and the stream non-null.
        /// message and place are optional, and no_story is added only when noStory is true.
        /// </summary>
        public string CreatePhoto(string parentId, string sourceFileName, Stream sourceStream, string message = null, string place = null, bool noStory = false)
        {
            if (parentId == null)
            {
                throw new ArgumentNullException("parentId");
            }
            if (string.IsNullOrEmpty(sourceFileName))
            {
                throw new ArgumentNullException("sourceFileName");
            }
            if (sourceStream == null)
            {
                throw new ArgumentNullException("sourceStream");
            }
            RequiredActiveState();
            //Name of the file.
            RequestParameters requestParameters = new RequestParameters();

            // The file name and the caller's stream go into the parameters; this method does not
            // close or dispose the stream.
            requestParameters.AddStream("source", sourceFileName, sourceStream);

            if (!string.IsNullOrEmpty(message))
            {
                requestParameters.AddString("message", message);
            }
            if (!string.IsNullOrEmpty(place))
            {
                requestParameters.AddString("place", place);
            }
            // no_story is sent as "1" only for true; false omits the field entirely rather than
            // sending "0".
            if (noStory == true)
            {
                requestParameters.AddString("no_story", "1");
            }

            // With null local values the parameters travel in ContentRequestParameters and the
            // component's own authorization is sent.
            return CreateRequestAndGetId(Facebook.ApiBase + "/" + parentId + @"/photos", requestParameters, null);
        }

        /// <summary>
        /// Fetches one photo by id. Passing this to LoadFromJson lets the parsed Photo refer back
        /// to this component. No active-state check is made before the request.
        /// </summary>
        public Photo GetPhotoInfo(string photoId)
        {
            string content;

            content = Get(Facebook.ApiBase + "/" + photoId);

            Photo photo = JsonComponentUtil.LoadFromJson<Photo>(content, this);

            return photo;
        }

        /// <summary>
        /// Tags a user on a photo. The target id appears both in the URL path /{photoId}/tags/{to}
        /// and in the to field. x and y are sent as plain integers, for example 40 and 60 become
        /// "40" and "60".
        /// </summary>
        public bool CreatePhotoTag(string photoId, string to, string tagText, int x, int y)
        {
            if (string.IsNullOrEmpty(to))
            {
                throw new ArgumentNullException("to");
            }
            if (string.IsNullOrEmpty(tagText))
            {
                throw new ArgumentNullException("tagText");
            }
            RequiredActiveState();
            RequestParameters requestParameters = new RequestParameters();
            requestParameters["to"] = to;
            requestParameters["tag_text"] = tagText;
            requestParameters["x"] = x.ToString();
            requestParameters["y"] = y.ToString();
            return CreateRequest(Facebook.ApiBase + "/" + photoId + @"/tags/" + to, requestParameters);
        }

        /// <summary>
        /// Removes the tag for one user by deleting /{photoId}/tags/{to}.
        /// </summary>
        public bool DeleteTag(string photoId, string to)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + photoId + @"/tags/" + to);
        }

        /// <summary>
        /// Reads the photos edge of any object, paged by DefaultPageCount.
        /// </summary>
        public PhotoCollection ReadPhotos(string objectId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return GetDataObject<PhotoCollection>(Facebook.ApiBase + "/" + objectId + @"/photos", localAuthenticationValues);
        }

        /// <summary>
        /// The DELETE targets the photo under the user path rather than the bare photo id.
        /// </summary>
        public bool DeletePhoto(string userId, string photoId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + userId + @"/photos/" + photoId);
        }

        #endregion

        #region Posts

        /// <summary>
        /// Posts to /{userId}/feed. Privacy is mapped first, then userId and content are validated,
        /// and only non-empty optional fields are sent. At least one of message or link must be
        /// non-empty. privacy defaults to Everyone; passing null leaves the privacy field out.
        /// </summary>
        public string UserCreatePost(
            string userId,
            string message,
            string link,
            string picture = null,
            string name = null,
            string caption = null,
            string description = null,
            LinkBaseCollection actions = null,
            string place = null,
            NameTagCollection tags = null,
            FeedPrivacy? privacy = FeedPrivacy.Everyone,
            string feedPrivacyList = null,
            string objectAttachment = null)
        {


            // Stays empty when privacy is null, which later keeps the privacy field out of the
            // request.
            String tvalue = "";
            if (privacy != null)
            {
                string val = "";
                // Maps each FeedPrivacy member to its wire text; an unlisted value throws
                // ArgumentOutOfRangeException.
                switch (privacy.Value)
                {

                    case FeedPrivacy.Everyone:
                        val = "EVERYONE";
                        break;
                    case FeedPrivacy.AllFriends:
                        val = "ALL_FRIENDS";
                        break;
                    case FeedPrivacy.FriendsOfFriends:
                        val = "FRIENDS_OF_FRIENDS";
                        break;
                    case FeedPrivacy.Custom:
                        val = "CUSTOM";
                        break;
                    case FeedPrivacy.Self:
                        val = "SELF";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Doubled braces are literal braces in string.Format, so AllFriends yields
                // {"value":"ALL_FRIENDS"}.
                tvalue = string.Format("{{\"value\":\"{0}\"}}", val);
            }


            // These checks run after the privacy mapping, so an out-of-range privacy value throws
            // before an empty userId is reported.
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }
            // Only fails when both are empty; a post with just a link or just a message passes.
            if (string.IsNullOrEmpty(message) && string.IsNullOrEmpty(link))
            {
                throw new ArgumentNullException("message and link");
            }
            RequiredActiveState();
            RequestParameters requestParameters = new RequestParameters();

            if (!string.IsNullOrEmpty(message))
            {
                requestParameters["message"] = message;
            }
            if (!string.IsNullOrEmpty(link))
            {
                requestParameters["link"] = link;
            }
            if (!string.IsNullOrEmpty(picture))
            {
                requestParameters["picture"] = picture;
            }
            if (!string.IsNullOrEmpty(name))
            {
                requestParameters["name"] = name;
            }
            if (!string.IsNullOrEmpty(caption))
            {
                requestParameters["caption"] = caption;
            }
            if (!string.IsNullOrEmpty(description))
            {
                requestParameters["description"] = description;
            }
            if (!string.IsNullOrEmpty(place))
            {
                requestParameters["place"] = place;
            }
            if (actions != null)
            {
                // Actions and tags are each serialised to a JSON string and sent as a single
                // field.
                requestParameters["actions"] = JsonComponentUtil.GetJsonFrom<LinkBaseCollection>(actions, true);
            }

            if (tags != null)
            {
                requestParameters["tags"] = JsonComponentUtil.GetJsonFrom<NameTagCollection>(tags, true);
            }
            if (!string.IsNullOrEmpty(tvalue))
            {
                // Added with NoEncode so the JSON object text is written into the request as built
                // above.
                requestParameters.AddString("privacy", tvalue, UrlEncodingType.NoEncode);
            }

            return CreateRequestAndGetId(Facebook.ApiBase + "/" + userId + @"/feed", requestParameters, null);
        }


        /// <summary>
        /// Posts parameters and returns the ExternalHttpIp member of the response as a string.
        /// Without local values, the parameters travel in ContentRequestParameters, the body
        /// argument is null, and the component's own authorization is sent. With local values, each
        /// pair is written into requestParameters, overwriting a field of the same name. The
        /// parameters' Text then also goes as the body, and the component's authorization is left
        /// off.
        /// </summary>
        protected virtual string CreateRequestAndGetId(string url, RequestParameters requestParameters, Dictionary<string, string> localAuthenticationValues, string contentType = null)
        {

            HttpRequestInfo requestInfo = new HttpRequestInfo();
            requestInfo.ContentRequestParameters = requestParameters;
            requestInfo.ContentType = contentType;
            // Local authentication values (e.g. a page's access token) go in place of the component's.
            if (localAuthenticationValues != null)
                foreach (var pair in localAuthenticationValues)
                    requestParameters[pair.Key] = pair.Value;
            // A non-null dictionary switches off the component's authorization, even an empty
            // dictionary that adds no fields.
            requestInfo.DontSendAuthorization = localAuthenticationValues != null;
            if (requestInfo.DontSendAuthorization)
                requestInfo.ContentType = contentType ?? requestParameters.ContentType;
            // For example, CreateComment with {"access_token":"T"} posts message and access_token
            // as the body with no Authorization header, so the page token in T alone authorises
            // the call.
            VariableSlot id = JsonComponentUtil.LoadFromJson<VariableSlot>(Post(url, requestInfo.DontSendAuthorization ? requestParameters.Text : null, requestInfo));
            return id.ExternalHttpIp;
        }

        /// <summary>
        /// Shortcut that posts only a message to the feed with Everyone privacy.
        /// </summary>
        public string UserCreatePost(string objectId, string message)
        {
            return UserCreatePost(objectId, message, null, null, null, null, null, null, null, null, FeedPrivacy.Everyone);
        }

        #endregion

        #region Comments

        /// <summary>
        /// Posts a required message to /{objectId}/comments. A localAuthenticationValues dictionary
        /// replaces the component's authorization, as described at CreateRequestAndGetId.
        /// </summary>
        public string CreateComment(string objectId, string message, Dictionary<string, string> localAuthenticationValues = null)
        {
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentNullException("objectId");
            }
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }

            RequestParameters requestParameters = new RequestParameters();
            requestParameters["message"] = message;
            return CreateRequestAndGetId(Facebook.ApiBase + "/" + objectId + @"/comments", requestParameters,localAuthenticationValues);
        }

        /// <summary>
        /// Reads the comments edge of any object, paged by DefaultPageCount.
        /// </summary>
        public CommentCollection ReadComments(string objectId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return GetDataObject<CommentCollection>(Facebook.ApiBase + "/" + objectId + @"/comments", localAuthenticationValues);
        }



        /// <summary>
        /// Deletes a comment by its own id.
        /// </summary>
        public bool DeleteComment(string commentId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + commentId);
        }

        #endregion

        #region Likes

        /// <summary>
        /// Posts with no parameters to /{objectId}/likes and returns the boolean the endpoint
        /// answers with.
        /// </summary>
        public bool Like(string objectId)
        {
            return CreateRequest(Facebook.ApiBase + "/" + objectId + @"/likes", null);
        }

        /// <summary>
        /// Deletes the likes edge of the object, which undoes Like.
        /// </summary>
        public bool Unlike(string objectId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + objectId + @"/likes");
        }
        #endregion

        #region Status

        /// <summary>
        /// Posts a required message to the user's feed after requiring both values to be non-empty.
        /// </summary>
        public string UserCreateStatus(string userId, string message)
        {
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }

            RequiredActiveState();

            RequestParameters requestParameters = new RequestParameters();
            requestParameters["message"] = message;
            return CreateRequestAndGetId(Facebook.ApiBase + "/" + userId + @"/feed", requestParameters, null);
        }

        #endregion

        #region Videos

        /// <summary>
        /// Uploads a video as a stream part named source under /{userId}/videos; title and
        /// description are optional. The stream check runs before the id and file name checks.
        /// </summary>
        public string UserCreateVideo(string userId, string sourceFilename, Stream sourceStream, string title, string description)
        {
            if (sourceStream == null)
            {
                throw new ArgumentNullException("soruceStream");
            }

            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }
            if (string.IsNullOrEmpty(sourceFilename))
            {
                throw new ArgumentNullException("sourceFilename");
            }
            RequiredActiveState();
            // sourceFilename is the name of the file

            RequestParameters requestParameters = new RequestParameters();

            requestParameters.AddStream("source", sourceFilename, sourceStream);
            if (!string.IsNullOrEmpty(title))
            {
                requestParameters.AddString("title", title);
            }
            if (!string.IsNullOrEmpty(description))
            {
                requestParameters.AddString("description", description);
            }
            CloudStringStream response = new CloudStringStream();


            // The id of the new video comes back through CreateRequestAndGetId with the
            // component's own credentials.
            return CreateRequestAndGetId(Facebook.ApiBase + "/" + userId + @"/videos", requestParameters, null);
        }

        #endregion

        #region Games & Scores

        /// <summary>
        /// Posts a score as its decimal text, for example 1500 becomes "1500", and parses the
        /// boolean response.
        /// </summary>
        public bool CreateScore(string userId, int score)
        {
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }

            RequestParameters requestParameters = new RequestParameters();

            requestParameters["score"] = score.ToString();

            return CreateRequest(Facebook.ApiBase + "/" + userId + @"/scores", requestParameters);
        }

        /// <summary>
        /// Posts the achievement value to /{userId}/achievements and returns the id from the
        /// response.
        /// </summary>
        public string UserCreateAchievement(string userId, string achievement)
        {
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }
            if (string.IsNullOrEmpty(achievement))
            {
                throw new ArgumentNullException("achievement");
            }
            RequiredActiveState();
            RequestParameters requestParameters = new RequestParameters();
            requestParameters["achievement"] = achievement;
            return CreateRequestAndGetId(Facebook.ApiBase + "/" + userId + @"/achievements", requestParameters, null);
        }

        /// <summary>
        /// Both ids must be non-empty; the DELETE goes to /{userId}/achievements/{achievementId}.
        /// </summary>
        public bool DeleteAchievement(string userId, string achievementId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }
            if (string.IsNullOrEmpty(achievementId))
            {
                throw new ArgumentNullException("achievementId");
            }
            return DeleteRequest(Facebook.ApiBase + "/" + userId + @"/achievements/" + achievementId);
        }
        #endregion

        #region ReadONLY Collection functions

        /// <summary>
        /// The reads from here on follow one pattern: GetDataObject on /{userId}/{edge}. Each
        /// therefore returns at most DefaultPageCount items with next and prior cursor links, and
        /// can use a page or other token passed as localAuthenticationValues.
        /// </summary>
        public ApplicationRequestCollection ReadApplicationRequests(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<ApplicationRequestCollection>(Facebook.ApiBase + "/" + userId + "/apprequests", localAuthenticationValues);
        }

        public VideoCollection ReadVideos(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<VideoCollection>(Facebook.ApiBase + "/" + userId + "/videos", localAuthenticationValues);
        }

        public MessageCollection ReadUpdates(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<MessageCollection>(Facebook.ApiBase + "/" + userId + "/updates", localAuthenticationValues);
        }

        public UserActivityCollection ReadTelevision(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<UserActivityCollection>(Facebook.ApiBase + "/" + userId + "/television", localAuthenticationValues);
        }


        public PostCollection ReadTagged(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<PostCollection>(Facebook.ApiBase + "/" + userId + "/tagged", localAuthenticationValues);
        }


        public ResultObjectCollection ReadSubscribers(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<ResultObjectCollection>(Facebook.ApiBase + "/" + userId + "/subscribers", localAuthenticationValues);
        }

        /// <summary>
        /// Reads the subscribedto edge, the opposite direction of ReadSubscribers.
        /// </summary>
        public ResultObjectCollection ReadSubscribedo(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<ResultObjectCollection>(Facebook.ApiBase + "/" + userId + "/subscribedto", localAuthenticationValues);
        }

        public StatusMessageCollection ReadStatuses(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<StatusMessageCollection>(Facebook.ApiBase + "/" + userId + "/statuses", localAuthenticationValues);
        }

        public PostCollection ReadSharedPosts(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<PostCollection>(Facebook.ApiBase + "/" + userId + "/sharedposts", localAuthenticationValues);
        }

        public ScoreCollection ReadScores(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<ScoreCollection>(Facebook.ApiBase + "/" + userId + "/scores", localAuthenticationValues);
        }

        public QuestionCollection ReadQuestions(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<QuestionCollection>(Facebook.ApiBase + "/" + userId + "/questions", localAuthenticationValues);
        }

        public PostCollection ReadPosts(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<PostCollection>(Facebook.ApiBase + "/" + userId + "/posts", localAuthenticationValues);
        }

        public UserActivityCollection ReadPokes(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<UserActivityCollection>(Facebook.ApiBase + "/" + userId + "/pokes", localAuthenticationValues);
        }


        public OrderCollection ReadPayments(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<OrderCollection>(Facebook.ApiBase + "/" + userId + "/payments", localAuthenticationValues);
        }

        public MessageCollection ReadOutbox(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<MessageCollection>(Facebook.ApiBase + "/" + userId + "/outbox", localAuthenticationValues);
        }

        public NotificationCollection ReadNotifications(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<NotificationCollection>(Facebook.ApiBase + "/" + userId + "/notifications", localAuthenticationValues);
        }

        public NoteCollection ReadNotes(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<NoteCollection>(Facebook.ApiBase + "/" + userId + "/notes", localAuthenticationValues);
        }

        public ResultObjectCollection ReadMutualFriends(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<ResultObjectCollection>(Facebook.ApiBase + "/" + userId + "/mutualfriends", localAuthenticationValues);
        }

        /// <summary>
        /// The edge name payment_transactions keeps its underscore in the URL.
        /// </summary>
        public PaymentCollection ReadPaymentTransactions(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<PaymentCollection>(Facebook.ApiBase + "/" + userId + "/payment_transactions", localAuthenticationValues);
        }

        public UserActivityCollection ReadMusic(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<UserActivityCollection>(Facebook.ApiBase + "/" + userId + "/music", localAuthenticationValues);
        }


        public UserActivityCollection ReadMovies(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<UserActivityCollection>(Facebook.ApiBase + "/" + userId + "/movies", localAuthenticationValues);
        }

        public LocationCollection ReadLocations(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<LocationCollection>(Facebook.ApiBase + "/" + userId + "/locations", localAuthenticationValues);
        }

        public LinkCollection ReadLinks(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<LinkCollection>(Facebook.ApiBase + "/" + userId + "/links", localAuthenticationValues);
        }

        public UserActivityCollection ReadInterests(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<UserActivityCollection>(Facebook.ApiBase + "/" + userId + "/interests", localAuthenticationValues);
        }

        public UserActivityCollection ReadLikes(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<UserActivityCollection>(Facebook.ApiBase + "/" + userId + "/likes", localAuthenticationValues);
        }

        public ThreadCollection ReadInbox(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<ThreadCollection>(Facebook.ApiBase + "/" + userId + "/inbox", localAuthenticationValues);
        }

        public PostCollection ReadHome(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<PostCollection>(Facebook.ApiBase + "/" + userId + "/home", localAuthenticationValues);
        }

        public GroupBaseCollection ReadGroups(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<GroupBaseCollection>(Facebook.ApiBase + "/" + userId + "/groups", localAuthenticationValues);
        }

        public ResultObjectCollection ReadFriendLists(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<ResultObjectCollection>(Facebook.ApiBase + "/" + userId + "/friendlists", localAuthenticationValues);
        }

        public UserActivityCollection ReadBooks(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<UserActivityCollection>(Facebook.ApiBase + "/" + userId + "/books", localAuthenticationValues);
        }

        public UserActivityCollection ReadActivities(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<UserActivityCollection>(Facebook.ApiBase + "/" + userId + "/activities", localAuthenticationValues);
        }

        public AchievementCollection ReadAchievements(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<AchievementCollection>(Facebook.ApiBase + "/" + userId + "/achievements", localAuthenticationValues);
        }


        public AlbumCollection ReadAlbums(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<AlbumCollection>(Facebook.ApiBase + "/" + userId + "/albums", localAuthenticationValues);
        }


        /// <summary>
        /// Processes errors from the standard JSON returned from calls in the Facebook API.
        /// </summary>
        protected override void ProcessErrors(CloudResponse response, Stream content, Exception originalException)
        {
            // Turns an error response into an exception. The raw body is copied into a string
            // stream and parsed as a Graph error. Every path through this method ends in a throw.
            CloudStringStream c = new CloudStringStream();
            // The stream may already have been read, and CopyTo starts at the current position, so
            // without this reset the copy could be empty.
            content.Position = 0;
            content.CopyTo(c);
            OAuthError error;
            try
            {
                // A body that does not parse as the error JSON falls through to the catch below.
                error = JsonComponentUtil.LoadFromJson<OAuthError>(c.StringData);

            }
            catch
            {
                //we failed to get a good JSON error processed, so we must not have the initial value
                
                throw new Exception(response.StatusCode + " : " + c.StringData);
            }
            // Code and subcode go in the first text, for example "Code:100\nSubcode:33", and the
            // message and type go in the second. The response status code is carried on the
            // exception.
            throw new OAuthException("Code:" + error.Error.Code + "\nSubcode:" + error.Error.ErrorSubCode,
                error.Error.Message + "\n" + error.Error.Type, "", "", "") { StatusCode = response.StatusCode };
        }

        #endregion




        #region TimeLine it

        /// <summary>
        /// Events the user is hosting or commented as host.
        /// </summary>
        public EventCollection ReadEvents(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            // Reads the events edge of a user, paged like the other reads.
            return this.GetDataObject<EventCollection>(Facebook.ApiBase + "/" + userId + "/events", localAuthenticationValues);
        }

        protected void CheckForError<T>(FacebookDataObject<T> dataObject) where T : class
        {
        }


        /// <summary>
        /// Core read path. It adds a limit when the URL lacks one, appends any local credentials as
        /// escaped query pairs, and fetches without the component's authorization when such
        /// credentials are given. It then parses a data and paging envelope, attaches this
        /// component as Parent, and records the next and previous page URLs on cursor-aware
        /// results. For example, ".../me/feed" with DefaultPageCount 20 and {"access_token":"T"}
        /// becomes ".../me/feed?limit=20&amp;access_token=T".
        /// </summary>
        protected internal T GetDataObject<T>(string url, Dictionary<string, string> localAuthenticationValues) where T : class

        {

            RequiredActiveState();
            
            // Only a limit written as "?limit=" or "&limit=" counts as present. Since this step
            // always leaves a "?" in the URL, appending the credential pairs with "&" is correct.
            if (!url.Contains("?limit=") && !url.Contains("&limit="))
                url += (url.Contains("?") ? "&" : "?") + "limit=" + DefaultPageCount;
            // Local authentication values (e.g. a page's access token) go in place of the component's.
            if (localAuthenticationValues != null)
                foreach (var pair in localAuthenticationValues)
                    url += "&" + pair.Key + "=" + Uri.EscapeDataString(pair.Value);
            // A non-null dictionary, even an empty one, suppresses the component's own
            // authorization on this GET.
            FacebookDataObject<T> response = JsonComponentUtil.LoadFromJson<FacebookDataObject<T>>(Get(url, new HttpRequestInfo { DontSendAuthorization = localAuthenticationValues != null }));

            CheckForError<T>(response);

            
            // Only the data part of the envelope is returned; the paging part is kept solely as
            // cursor links below.
            T value = response.Data;
          
            // A null or non-component result is simply left without a parent.
            GetProcessID(value, this);

            if (value is ICursorSupport)
            {
                // Cursor links are set only when the response includes paging, so the last page or
                // a single object leaves CursorObjects unchanged.
                if (response.Paging != null)
                {
                    ((ICursorSupport)value).CursorObjects["next"] = response.Paging.Next;
                    ((ICursorSupport)value).CursorObjects["prior"] = response.Paging.Previous;
                }
            }

            return value;
        }

        #endregion /TIMELINE


        #region Photos

        /// <summary>
        /// This is really just the collection facebook.com/photos
        /// </summary>
        public PhotoCollection ReadProfilePhotos(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return GetDataObject<PhotoCollection>(Facebook.ApiBase + "/" + userId + "/photos",localAuthenticationValues);
        }


        #endregion
        #region Friends

        public ResultObjectCollection ReadFriends(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return GetDataObject<ResultObjectCollection>(Facebook.ApiBase + "/" + userId + "/friends", localAuthenticationValues);
        }


        #endregion

        /// <summary>
        /// (photos uploaded by user)
        /// </summary>
        public PhotoCollection ReadProfileUploadedPhotos(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return GetDataObject<PhotoCollection>(Facebook.ApiBase + "/" + userId + "/photos/uploaded", localAuthenticationValues);
        }

        public PostCollection ReadFeeds(string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return GetDataObject<PostCollection>(Facebook.ApiBase + "/" + userId + "/feed", localAuthenticationValues);
        }


        #region Facebook Api Internal Functions


        /// <summary>
        /// Sets Parent only on objects that implement IFacebookComponent; anything else, including
        /// null, is left as it is.
        /// </summary>
        internal void GetProcessID(object target, object parent)
        {
            if (target is IFacebookComponent)
            {
                ((IFacebookComponent)target).Parent = parent;
            }
        }
        #endregion


        public bool DeleteLink(string linkId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + linkId);
        }

        /// <summary>
        /// The id is appended directly to ApiBase, the same as the other single-id deletes.
        /// </summary>
        public bool DeleteVideo(string linkId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + linkId);
        }


        public bool DeleteNote(string noteId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + noteId);
        }

        public bool DeleteAlbum(string albumId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + albumId);
        }

        #region Pages

        /// <summary>
        /// localAuthenticationValues has no default here but may still be null, in which case the
        /// component's own credentials are used.
        /// </summary>
        public ProfileBaseCollection PageReadAdmins(string pageId, Dictionary<string, string> localAuthenticationValues)
        {

            return GetDataObject<ProfileBaseCollection>(Facebook.ApiBase + "/" + pageId + "/admins", localAuthenticationValues);

        }

        public StatusMessageCollection PageReadStatuses(string pageId, Dictionary<string, string> localAuthenticationValues)
        {

            return GetDataObject<StatusMessageCollection>(Facebook.ApiBase + "/" + pageId + "/statuses", localAuthenticationValues);
        }

        /// <summary>
        /// Posts to the page object only the attributes given as non-empty strings. The response is
        /// discarded and there is no state check, so any failure can only surface as an exception
        /// from Post.
        /// </summary>
        public void UpdatePageAttributes(string pageId, string about, string description, string generalInfo, string webSite, string phoneNumber)
        {
            RequestParameters requestParameters = new RequestParameters();
            if (!string.IsNullOrEmpty(about))
            {
                requestParameters["about"] = about;
            }
            if (!string.IsNullOrEmpty(description))
            {
                requestParameters["description"] = description;
            }
            if (!string.IsNullOrEmpty(generalInfo))
            {
                requestParameters["general_info"] = generalInfo;
            }
            if (!string.IsNullOrEmpty(webSite))
            {
                requestParameters["website"] = webSite;
            }
            if (!string.IsNullOrEmpty(phoneNumber))
            {
                requestParameters["phone"] = phoneNumber;
            }
            Post(Facebook.ApiBase + "/" + pageId, requestParameters.Text);
        }

        /// <summary>
        /// Sets the page picture from a stream part, a URL, or both. The raw multipart stream is
        /// posted with the parameters' content type, and the reply is read into a local stream and
        /// not returned.
        /// </summary>
        public void SetPagePhoto(string pageId, string url, string sourceFileName, Stream sourceStream)
        {
            RequestParameters requestParameters = new RequestParameters();
            if (sourceStream != null)
            {
                requestParameters.AddStream("source", sourceFileName, sourceStream);
            }
            if (!string.IsNullOrEmpty(url))
            {
                requestParameters.AddString("url", url);
            }

            CloudStringStream response = new CloudStringStream();

            Post(Facebook.ApiBase + "/" + pageId + "/photo", requestParameters.Stream, response, new HttpRequestInfo() { ContentType = requestParameters.ContentType });

        }

        /// <summary>
        /// Posts the cover object id and, when given, the vertical offset and the feed-story flag
        /// to the page itself. pageId must be non-empty.
        /// </summary>
        public void SetPageCover(string pageId, long coverId, int? offsetY, bool? noFeedStory)
        {
            if (string.IsNullOrEmpty(pageId))
            {
                throw new ArgumentNullException("pageId");
            }
            RequestParameters requestParameters = new RequestParameters();
            requestParameters["cover"] = coverId.ToString();

            if (offsetY != null)
            {
                // A nullable int formats as its number, for example 25 becomes "25".
                requestParameters["offset_y"] = offsetY.ToString();
            }

            if (noFeedStory != null)
            {
                // bool.ToString gives "True" or "False", so lowering it yields the JSON-style
                // "true" or "false".
                requestParameters["no_feed_story"] = noFeedStory.ToString().ToLower();
            }

            Post(Facebook.ApiBase + "/" + pageId, requestParameters.Text);

        }

        /// <summary>
        /// Posts is_hidden as "true" or "false" to the post object; the response is not returned.
        /// </summary>
        public void SetPagePostHidden(string postId, bool isHidden)
        {

            RequestParameters requestParameters = new RequestParameters();
            requestParameters["is_hidden"] = isHidden.ToString().ToLower();
            Post(Facebook.ApiBase + "/" + postId, requestParameters.Text);
        }

        public MileStoneCollection ReadMileStones(string pageId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return GetDataObject<MileStoneCollection>(Facebook.ApiBase + "/" + pageId + "/milestones", localAuthenticationValues);
        }

        /// <summary>
        /// title, description and start_time are always sent, even when title or description is
        /// null. Local values may replace the component's credentials.
        /// </summary>
        public string PageCreateMileStone(string pageId, string title, string description, DateTime startTime, Dictionary<string, string> localAuthenticationValues)
        {

            RequestParameters requestParameters = new RequestParameters();
            requestParameters["title"] = title;
            requestParameters["description"] = description;
            requestParameters["start_time"] = BRIRENEX.Common.Utility.DateToIso8601(startTime);


            return CreateRequestAndGetId(Facebook.ApiBase + "/" + pageId + @"/milestones", requestParameters, localAuthenticationValues);
        }

        public bool DeleteMileStone(string mileStoneId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + mileStoneId);
        }

        public OfferCollection ReadOffers(string pageId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<OfferCollection>(Facebook.ApiBase + "/" + pageId + "/offers", localAuthenticationValues);
        }

        /// <summary>
        /// Creates a page offer. title and expiration_time are always sent; every other field is
        /// added only when given. Coupon types map to lower-case wire names, and the result is the
        /// new offer's id.
        /// </summary>
        public string PageCreateOffer(string pageId, string title, DateTime expirationTime, string terms, string imageUrl,
            string image, int? claimLimit, CouponType? couponType, string qrCode, string barCode, string redemptionLink,
            string redemptionCode, bool? published, TimeSpan? scheduledPublishTime, DateTime? reminderTime, Dictionary<string, string> localAuthenticationValues)
        {
            RequestParameters parameters = new RequestParameters();
            parameters["title"] = title;

            parameters["expiration_time"] = BRIRENEX.Common.Utility.DateToIso8601(expirationTime);

            if (!string.IsNullOrEmpty(terms))
            {
                parameters["terms"] = terms;
            }
            if (!string.IsNullOrEmpty(imageUrl))
            {
                parameters["image_url"] = imageUrl;
            }
            if (!string.IsNullOrEmpty(image))
            {
                parameters["image"] = image;
            }
            if (claimLimit != null)
            {
                parameters["claim_limit"] = claimLimit.Value.ToString();
            }
            if (couponType != null)
            {
                string val = "";
                // Any CouponType value outside the three listed throws
                // ArgumentOutOfRangeException.
                switch (couponType.Value)
                {

                    case CouponType.InStoryOnly:
                        val = "in_store_only";
                        break;
                    case CouponType.InStoryAndOnline:
                        val = "in_store_and_online";
                        break;
                    case CouponType.OnlineOnly:
                        val = "online_only";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                parameters["coupon_type"] = val;
            }
            if (!string.IsNullOrEmpty(qrCode))
            {
                parameters["qrcode"] = qrCode;
            }
            if (!string.IsNullOrEmpty(barCode))
            {
                parameters["barcode"] = barCode;
            }
            if (!string.IsNullOrEmpty(redemptionLink))
            {
                parameters["redemption_link"] = redemptionLink;
            }
            if (!string.IsNullOrEmpty(redemptionCode))
            {
                parameters["redemption_code"] = redemptionCode;
            }
            if (published != null)
            {
                parameters["published"] = published.ToString().ToLower();
            }
            if (scheduledPublishTime != null)
            {
                // Whole seconds of the TimeSpan, truncated by the long cast. For example, 1 day 30
                // minutes becomes "88200" and 90.9 seconds becomes "90".
                parameters["scheduled_publish_time"] = ((long)scheduledPublishTime.Value.TotalSeconds).ToString();
            }
            if (reminderTime != null)
            {

                // Uses DateTimeToIso, a different helper from the DateToIso8601 used for
                // expiration_time.
                parameters["reminder_time"] = BRIRENEX.Common.Utility.DateTimeToIso(reminderTime.Value);
            }
            return CreateRequestAndGetId(Facebook.ApiBase + "/" + pageId + @"/offers", parameters, localAuthenticationValues);
        }


        public bool DeleteOffer(string offerId)
        {
            return DeleteRequest(Facebook.ApiBase + "/" + offerId);
        }

        /// <summary>
        /// Maps one writing setting to its upper-case name and posts setting and value to the page,
        /// parsing a boolean reply. Note that the member UsersCanRTagPhotos maps to
        /// USERS_CAN_TAG_PHOTOS.
        /// </summary>
        public bool UpdatePageSettings(string pageId, PageSettingType settingType, bool value)
        {
            string val = "";
            switch (settingType)
            {
                //Writing
                case PageSettingType.UsersCanPost:
                    val = "USERS_CAN_POST";
                    break;
                case PageSettingType.UsersCanPostPhotos:
                    val = "USERS_CAN_POST_PHOTOS";
                    break;
                case PageSettingType.UsersCanRTagPhotos:
                    val = "USERS_CAN_TAG_PHOTOS";
                    break;
                case PageSettingType.UsersCanPostVideos:
                    val = "USERS_CAN_POST_VIDEOS";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("settingType");
            }

            RequestParameters parameters = new RequestParameters();
            parameters["setting"] = val;
            parameters["value"] = value.ToString().ToLower();
            return CreateRequest(Facebook.ApiBase + "/" + pageId, parameters);
        }


        public PageTabCollection ReadPageTabs(string pageId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<PageTabCollection>(Facebook.ApiBase + "/" + pageId + "/tabs", localAuthenticationValues);
        }

        /// <summary>
        /// Reads /{pageId}/tabs/{applicationId}; the result is a collection, so a caller checks its
        /// contents rather than a flag.
        /// </summary>
        public PageApplicationTestCollection TestAppInstalled(string pageId, string applicationId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<PageApplicationTestCollection>(Facebook.ApiBase + "/" + pageId + "/tabs/" + applicationId, localAuthenticationValues);
        }

        /// <summary>
        /// Posts only app_id to the page's tabs edge and parses the boolean reply.
        /// </summary>
        public bool CreateProfileTab(string pageId, string applicationId)
        {
            RequestParameters requestParameters = new RequestParameters();
            requestParameters["app_id"] = applicationId;
            //      https://graph.facebook.com/PAGE_ID/tabs
            return CreateRequest(Facebook.ApiBase + "/" + pageId + @"/tabs", requestParameters);
        }


        /// <summary>
        /// Only non-null arguments are sent. An empty custom name is still sent, because the checks
        /// compare with null rather than using IsNullOrEmpty. A custom image can be given as a URL,
        /// a stream part, or both.
        /// </summary>
        public bool UpdateProfileTab(string pageId, string tabId, int? position, string customName, bool? nonConnectionLandingTab, string customImageUrl,
            string customImageFileName, Stream customImageStream)
        {
            RequestParameters requestParameters = new RequestParameters();
            if (position != null)
            {
                requestParameters["position"] = position.ToString();
            }
            if (customName != null)
            {
                requestParameters["custom_name"] = customName;
            }

            if (nonConnectionLandingTab != null)
            {
                requestParameters["is_non_connection_landing_tab"] = nonConnectionLandingTab.ToString().ToLower();
            }

            if (customImageUrl != null)
            {
                requestParameters["custom_image_url"] = customImageUrl;
            }
            if (customImageStream != null)
            {
                requestParameters.AddStream("custom_image", customImageFileName, customImageStream);
            }

            //      https://graph.facebook.com/PAGE_ID/tabs
            return CreateRequest(Facebook.ApiBase + "/" + pageId + @"/tabs/" + tabId, requestParameters);
        }
        /// <summary>
        /// Deletes one tab addressed by page and tab id.
        /// </summary>
        public bool DeleteProfileTab(string pageId, string tabId)
        {
            //      https://graph.facebook.com/PAGE_ID/tabs
            return DeleteRequest(Facebook.ApiBase + "/" + pageId + @"/tabs/" + tabId);
        }

        public ResultObjectCollection PageAdminBelongs(string pageId, string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return GetDataObject<ResultObjectCollection>(Facebook.ApiBase + "/" + pageId + @"/admins/" + userId, localAuthenticationValues);

        }

        public ResultObjectCollection PageReadBlocked(string pageId, Dictionary<string, string> localAuthenticationValues = null)
        {
            // The trailing slash stays in the path, so the URL becomes
            // ".../{pageId}/blocked/?limit=20" with the default page size.
            return GetDataObject<ResultObjectCollection>(Facebook.ApiBase + "/" + pageId + @"/blocked/", localAuthenticationValues);
        }

        /// <summary>
        /// Reads one blocked entry as a single ResultObject rather than a collection, after
        /// checking that both ids are non-empty.
        /// </summary>
        public ResultObject PageBlockedBelongs(string pageId, string userId, Dictionary<string, string> localAuthenticationValues = null)
        {
            if (string.IsNullOrEmpty(pageId))
            {
                throw new ArgumentNullException("pageId");
            }
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }
            return GetDataObject<ResultObject>(Facebook.ApiBase + "/" + pageId + @"/blocked/" + userId, localAuthenticationValues);
        }


        /// <summary>
        /// Sends the whole list's CommaText as the single uid field and returns the boolean reply.
        /// </summary>
        public bool PageCreateBlocked(string pageId, StringList userIds)
        {
            if (string.IsNullOrEmpty(pageId))
            {
                throw new ArgumentNullException("pageId");
            }
            if (userIds == null)
            {
                throw new ArgumentNullException("userIds");
            }

            RequestParameters requestParameters = new RequestParameters();

            requestParameters["uid"] = userIds.CommaText;


            return CreateRequest(Facebook.ApiBase + "/" + pageId + @"/blocked", requestParameters);
        }


        public bool PageDeleteBlocked(string pageId, string userId)
        {
            // The user id travels in the query string of the DELETE, not in the path.
            return DeleteRequest(Facebook.ApiBase + "/" + pageId + @"/blocked?uid=" + userId);
        }


        public LocationCollection PageReadLocations(string pageId, Dictionary<string, string> localAuthenticationValues = null)
        {
            return this.GetDataObject<LocationCollection>(Facebook.ApiBase + "/" + pageId + "/locations", localAuthenticationValues);

        }
        /// <summary>
        /// Sends the three numeric ids as decimal strings to the page's locations edge and returns
        /// the new id.
        /// </summary>
        public string PageAddLocation(string pageId, long mainPageId, long storeNumber, long locationPageId, Dictionary<string, string> localAuthenticationValues)
        {

            RequestParameters requestParameters = new RequestParameters();

            requestParameters["main_page_id"] = mainPageId.ToString();
            requestParameters["store_number"] = storeNumber.ToString();
            requestParameters["location_page_id"] = locationPageId.ToString();


            return CreateRequestAndGetId(Facebook.ApiBase + "/" + pageId + @"/locations", requestParameters, localAuthenticationValues);
        }
        /// <summary>
        /// Posts location data for a page. The numeric ids and phone are always set. location and
        /// hours are written out as JSON objects and place topics as a JSON array, and the two
        /// flags are sent only when given. The response is not returned.
        /// </summary>
        public void PageUpdateLocation(string pageId, long mainPageId, long locationPageId, long storeNumber, int oldStoreNumber, Dictionary<string, string> location, List<int> placeTopics, string phone, Dictionary<string, string> hours = null, string pageUserName = null, bool? permanentlyClosed = null, bool? isFranchise = null)
        {

            RequestParameters requestParameters = new RequestParameters();
            requestParameters["main_page_id"] = mainPageId.ToString();
            requestParameters["location_page_id"] = locationPageId.ToString();
            requestParameters["store_number"] = storeNumber.ToString();

            requestParameters["old_store_number"] = oldStoreNumber.ToString();
            if (location != null)
            {
                // Builds the object text pair by pair. For example, {"city":"X","zip":"1"} becomes
                // {"city":"X","zip":"1"}, with a comma only between pairs.
                StringBuilder str = new StringBuilder();
                foreach (var kvp in location)
                {
                    if (str.Length > 0)
                    {
                        str.Append(",");
                    }
                    str.Append("\"" + kvp.Key + "\":\"" + kvp.Value + "\"");
                }
                requestParameters["location"] = "{" + str + "}";

            }

            if (placeTopics != null)
            {
                // Topic ids are joined with commas inside brackets, so 1, 2 and 3 become [1,2,3].
                StringBuilder str = new StringBuilder();
                foreach (int val in placeTopics)
                {
                    if (str.Length > 0)
                    {
                        str.Append(",");
                    }
                    str.Append(val.ToString());
                }
                requestParameters["place_topics"] = "[" + str + "]";

            }
            // Set even when null, as is page_username below.
            requestParameters["phone"] = phone;
            if (hours != null)
            {
                StringBuilder str = new StringBuilder();
                foreach (var kvp in hours)
                {
                    if (str.Length > 0)
                    {
                        str.Append(",");
                    }
                    str.Append("\"" + kvp.Key + "\":\"" + kvp.Value + "\"");
                }
                requestParameters["hours"] = "{" + str + "}";
            }
            requestParameters["page_username"] = pageUserName;

            if (permanentlyClosed != null)
            {
                requestParameters["permanently_closed"] = permanentlyClosed.ToString().ToLower();
            }

            if (isFranchise != null)
            {
                requestParameters["is_franchise"] = isFranchise.ToString().ToLower();
            }

            // The body argument is null and the fields travel in ContentRequestParameters with the
            // component's own authorization.
            Post(Facebook.ApiBase + "/" + pageId + "/locations", null, new HttpRequestInfo() { ContentRequestParameters = requestParameters });
        }

        /// <summary>
        /// Copies the items of an already parsed envelope into an existing collection, sets its
        /// cursor links, and marks it as loaded and owned by parent. A null target does nothing. A
        /// null source still sets Parent and LoadedFromServer. target must support IList,
        /// IFacebookComponent and ICloudLoadInfo, or the casts throw.
        /// </summary>
        protected internal void LoadCollectionData<T>(FacebookDataObject<T> source, T target, object parent) where T : class
        {
            if (target == null)
            {
                return;
            }
            if (source != null)
            {
                foreach (object data in (System.Collections.IList)source.Data)
                {
                    ((System.Collections.IList)target).Add(data);
                }



                // The cursor check tests the source's data, but the links are written onto target.
                if (source.Data is ICursorSupport)
                {
                    if (source.Paging != null)
                    {
                        ((ICursorSupport)target).CursorObjects["next"] = source.Paging.Next;
                        ((ICursorSupport)target).CursorObjects["prior"] = source.Paging.Previous;
                    }
                }
            }
            ((IFacebookComponent)target).Parent = parent;

            ((ICloudLoadInfo)target).LoadedFromServer = true;
        }


        /// <summary>
        /// Reads the promotable_posts edge of a page; local values may carry a page token.
        /// </summary>
        public PostCollection PageReadPromotablePosts(string pageId, Dictionary<string, string> localAuthenticationValues)
        {

            return GetDataObject<PostCollection>(Facebook.ApiBase + "/" + pageId + "/promotable_posts", localAuthenticationValues);

        }

        public ConversationCollection PageReadConversations(string pageId, Dictionary<string, string> localAuthenticationValues)
        {

            return GetDataObject<ConversationCollection>(Facebook.ApiBase + "/" + pageId + "/conversations", localAuthenticationValues);
        }

        public CheckinCollection PageReadCheckins(string pageId, Dictionary<string, string> localAuthenticationValues)
        {
            return GetDataObject<CheckinCollection>(Facebook.ApiBase + "/" + pageId + "/checkins", localAuthenticationValues);
        }
        /// <summary>
        /// Reads the page's settings edge, paged like the other reads.
        /// </summary>
        public SettingBaseCollection PageReadSettings(string pageId, Dictionary<string, string> localAuthenticationValues)
        {

            return GetDataObject<SettingBaseCollection>(Facebook.ApiBase + "/" + pageId + "/settings", localAuthenticationValues);
        }



        #endregion // page api stuff

    }
}
