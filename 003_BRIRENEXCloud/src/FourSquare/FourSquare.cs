/*
 * Wraps the Foursquare v2 REST API as a component that signs in with OAuth 2 and fetches users,
 * venues, tips, categories, check-ins and photos. The constructor registers the parameters for
 * each OAuth step, and InternalBeforeGetOAuth performs the token exchange itself and stores the
 * access token on the authenticator. Each API method builds a URL from _apiUrl, calls the
 * inherited Get or Post, checks the active state, parses the JSON and, in most methods, passes the
 * result to SetParent. Several methods also cache their result in a field that a matching property
 * reads. Open loads the current user's profile, while Close, Refresh and ReloadAll clear all the
 * caches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Authentication;

namespace BRIRENEX.Cloud.FourSquare
{
    [ToolboxBitmap(typeof(FourSquare))]
    [DesignTimeVisible(true)]
    public class FourSquare : CloudOAuthBase
    {
        /// <summary>
        /// Each parameter is bound to one request step, so the authorize request, the token
        /// exchange and later API calls each carry their own set. Names such as client_id and
        /// redirect_uri recur because two steps need them. No scopes are requested.
        /// </summary>
        public FourSquare()
        {
            ScopeCollection _scopes = new ScopeCollection();
          

          OAuthInitParamCollection _initParams = new OAuthInitParamCollection();
          _initParams.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
          _initParams.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
          _initParams.Add("response_type", new OAuthInitParam("", "code", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
         

          _initParams.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
          _initParams.Add("client_secret", new OAuthInitParam("", "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
          _initParams.Add("grant_type", new OAuthInitParam("", "authorization_code", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
          _initParams.Add("code", new OAuthInitParam("", "{VALUE:code}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
          _initParams.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

          _initParams.Add("oauth_token", new OAuthInitParam("", "{access_token}", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
          // Field initializers run before this body, so _apiVersion already holds its value here;
          // it is sent as v in the AuthenticationHeaderRequest step.
          _initParams.Add("v", new OAuthInitParam("", _apiVersion, OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

          _authenticator = new OAuth(this, OAuthVersion.V2, _initParams, _scopes);

          this.Authenticator.CallBackUrl = "http://127.0.0.1/";
          this.Authenticator.AuthorizationUrl = "https://foursquare.com/oauth2/authorize";

          // The handler below runs before the token request and posts the exchange itself.
          this.Authenticator.BeforeGetAuthTokens += InternalBeforeGetOAuth;
        }

        /// <summary>
        /// Posts the form-encoded token request with the first character of url dropped as the
        /// body, and sends it without an Authorization header. The parsed access token is written
        /// into the sender's Values, so sender must be an OAuth instance. handled is set to report
        /// that the exchange was done here.
        /// </summary>
        protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
        {
            OAuthToken oauthToken = JsonComponentUtil.LoadFromJson<OAuthToken>

                (Post("https://foursquare.com/oauth2/access_token",  url.Substring(1),  new HttpRequestInfo { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" }), this);

            ((OAuth)sender).Values["access_token"] = oauthToken.AccessToken;

            handled = true;
        }

        #region Foursquare Properties
        /// <summary>
        /// Set by the parameterless GetProfile during Open; it is null before that and after
        /// ReloadAll.
        /// </summary>
        [Browsable(false)]
        public User UserProfile
        {
            get { return _userProfile; }
        }

        /// <summary>
        /// These properties read caches filled by GetNearbyVenues, GetSimilarVenues, GetCategories
        /// and GetCheckIns. Until the matching call has run, or after ReloadAll, the field is null
        /// and reading the property throws NullReferenceException.
        /// </summary>
        [Browsable(false)]
        public List<Venue> Venues
        {
            get { return _venues.Response.Venues; }
        }

        [Browsable(false)]
        public GeoLocation Location
        {
            // Null when the last search response had no geocode element.
            get { return _venues.Location; }
        }

        [Browsable(false)]
        public List<Venue> SimilarVenues
        {
            get { return _similarVenues.Response.SimilarVenues.Venues; }
        }

        [Browsable(false)]
        public List<Category> Categories
        {
            get { return _categories.Response.Categories; }
        }

        [Browsable(false)]
        public List<CheckIn> CheckIns
        {
            get { return _checkIns.Response.CheckIns.Items; }
        }
        #endregion

        #region Foursquare Methods

        /// <summary>
        /// A null or empty userId falls back to self. The result is not cached here; only the
        /// parameterless overload stores it.
        /// </summary>
        public  User GetProfile(string  userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                userId = "self";
            }

            string res = Get(this._apiUrl + "users/" + userId);

            RequiredActiveState();
            var userProfile = JsonComponentUtil.LoadFromJson<UserProfile>(res);

            SetParent( userProfile, this);
            return userProfile.Response.User;
        }
        public User GetProfile()
        {
            this._userProfile = GetProfile("self");
            return this.UserProfile;
           
        }
        /// <summary>
        /// Returns a list of nearby venues
        /// For use with autenticated user
        /// </summary>
        public Venues GetNearbyVenues(string location)
        {
            // The 0,0 coordinates are not sent because a non-empty location selects the near
            // parameter; an empty location would search around 0,0.
            return this.GetNearbyVenues(0, 0, location, string.Empty, string.Empty, 10);
        }

        public Venues GetNearbyVenues(string location, string keyword)
        {
            return GetNearbyVenues(0, 0, location, keyword, string.Empty, 10);
        }

        public Venues GetNearbyVenues(string location, string keyword, string categoryId)
        {
            return GetNearbyVenues(0, 0, location, keyword, categoryId, 10);
        }

        /// <summary>
        /// Returns a list of nearby venues
        /// For use with autenticated user
        /// </summary>
        /// <param name="latitude">Latitude for location</param>
        /// <param name="longitude">Longitude for location</param>
        /// <param name="location">City, Zip, or adress</param>
        /// <param name="resultCount">The Number of results</param>
        public Venues GetNearbyVenues(double latitude, double longitude, string location = "", string keyword = "", string categoryId = "", int resultCount = 10)
        {
            // Clamps the count: a negative value becomes 10 and anything above 50 becomes 50. So
            // 80 gives limit=50 and -3 gives limit=10, while 0 passes through as limit=0.
            if (resultCount < 0)
            {
                resultCount = 10;
            }
            else if (resultCount > 50)
            {
                resultCount = 50;
            }
            // This part opens the query string, so every later parameter is appended with an
            // ampersand.
            string RequestUrl = this._apiUrl + "venues/search?limit=" + resultCount + "&intent=browse";

            // A non-empty location wins over the coordinates, which are then not sent.
            if (location != "")
            {
                RequestUrl = RequestUrl + "&near=" + Tools.UrlEncode(location);
            }
            else
            {
                // The invariant culture keeps the decimal point, so 51.5 and -0.12 give
                // ll=51.5,-0.12 even under a culture that writes decimal commas.
                RequestUrl = RequestUrl + "&ll=" + latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            if (keyword != "")
            {
                RequestUrl = RequestUrl + "&query=" + Tools.UrlEncode(keyword);
            }

            if (categoryId != "")
            {
                // The category id is appended without URL encoding, so it must already be
                // URL-safe.
                RequestUrl = RequestUrl + "&categoryId=" + categoryId;
            }

            string res = Get(RequestUrl);

            RequiredActiveState();

            var venues = JsonComponentUtil.LoadFromJson<Venues>(res);

            SetParent( venues, this);
            // Each search replaces the result cached for the Venues and Location properties.
            _venues = venues;
            return venues;
        }

        public SimilarVenues GetSimilarVenues(string VenueID)
        {
            string RequestUrl = _apiUrl + "venues/" + VenueID + "/similar";

            string res = Get(RequestUrl);

            RequiredActiveState();
            var venues = JsonComponentUtil.LoadFromJson<SimilarVenues>(res);

            SetParent( venues, this);
            // Cached for SimilarVenues, replacing any earlier result.
            _similarVenues = venues;
            return venues;

        }

        /// <summary>
        /// Only venue.ID is read. The venue from the response is returned as a new object, the
        /// argument is left as it was, and nothing is cached.
        /// </summary>
        public Venue GetVenue(Venue venue)
        {
            string RequestUrl = this._apiUrl + "venues/" + venue.ID;

            string res = this.Get(RequestUrl);

            RequiredActiveState();
            var venues = JsonComponentUtil.LoadFromJson< Venues>(res);

            SetParent( venues, this);
            venue = venues.Response.Venue;

            return venue;
        }

        /// <summary>
        /// Cannot exceed 500
        /// </summary>
        public List<Tip> GetTips(Venue venue, FourSquareSort sort = FourSquareSort.Recent, int resultCount = 10, int resultOffset = 0)
        {
            string RequestUrl = _apiUrl + "venues/" + venue.ID + "/tips";

            // A limit outside 1 to 500 is left out, as is an offset of 0 or less.
            if (resultCount > 0 && resultCount <= 500) { RequestUrl = RequestUrl + "?limit=" + resultCount; }
            if (resultOffset > 0) { RequestUrl = RequestUrl + "&offset=" + resultOffset; }

            // Any value other than Popular or Friends, including Recent, sends sort=recent.
            switch (sort)
            {
                case FourSquareSort.Popular:
                    RequestUrl += "&sort=popular";
                    break;
                case FourSquareSort.Friends:
                    RequestUrl += "&sort=friends";
                    break;
                default:
                    RequestUrl += "&sort=recent";
                    break;
            }
            // Without a limit, the first parameter (offset or sort) still needs the '?'.
            RequestUrl = RequestUrl.Replace("/tips&", "/tips?");

            // For example, count 0, offset 0 and Popular build tips&sort=popular, which the
            // replace turns into tips?sort=popular. Count 20 and offset 40 give
            // tips?limit=20&offset=40&sort=recent unchanged.
            string res = Get(RequestUrl);
            RequiredActiveState();

            var tips = JsonComponentUtil.LoadFromJson<FourSquareTips>(res);

            SetParent( tips, this);

            return tips.Response.Tips.Items;
        }

        public List<Category> GetCategories()
        {
            string RequestUrl = _apiUrl + "venues/categories";

            string res = Get( RequestUrl);
            RequiredActiveState();

            var cats = JsonComponentUtil.LoadFromJson<  FourSquareCategories>(res);
            SetParent( cats, this);
            // Cached for the Categories property.
            this._categories = cats;
            return cats.Response.Categories;

        }

        public List<CheckIn> GetCheckIns()
        {
            // Always the signed-in user's check-ins, newest first, with no paging parameters; the
            // result is cached for CheckIns.
            string RequestUrl =_apiUrl + "users/self/checkins?sort=newestfirst";

            string res = Get( RequestUrl);
            RequiredActiveState();

            var checkins = JsonComponentUtil.LoadFromJson<  FourSquareCheckIns>(res);

            SetParent( checkins, this);

            this._checkIns = checkins;
            return checkins.Response.CheckIns.Items;
        }

        public List<Photo> GetPhotos(Venue venue, int resultCount, int resultOffset)
        {
            // group=venue already opens the query string, so limit and offset are joined with an
            // ampersand. A limit outside 1 to 200 and an offset of 0 or less are left out. Nothing
            // is cached.
            string RequestUrl = _apiUrl + "venues/" + venue.ID + "/photos?group=venue";

            if (resultCount > 0 && resultCount <= 200)
            {
                RequestUrl = RequestUrl + "&limit=" + resultCount;
            }

            if (resultOffset > 0) { RequestUrl = RequestUrl + "&offset=" + resultOffset; }

            string res = Get( RequestUrl);

            RequiredActiveState();

            var photosResult = JsonComponentUtil.LoadFromJson<  FourSquarePhotos>(res);
            SetParent( photosResult, this);

            return photosResult.Response.Photos.Items;

        }
        
        public CheckIn CheckIn(string venueId, string comment)
        {
            // An empty venueId returns null without any request.
            if (venueId!=string.Empty)
            {
                // The parameters travel in the query string and the POST body is empty; shout is
                // URL-encoded but venueId is not.
                string RequestUrl = _apiUrl + "checkins/add?venueId=" + venueId + "&shout=" + Tools.UrlEncode(comment);

                string res = Post( RequestUrl, "");

                RequiredActiveState();

                return JsonComponentUtil.LoadFromJson<FourSquareCheckIn>(res).Response.CheckIn;
            }

            return null;
        }
        #endregion
        /// <summary>
        /// Clears the cached results before the base class closes the component.
        /// </summary>
        public override void Close()
        {
            ReloadAll();
            base.Close();
        }
        public void ReloadAll()
        {
            _userProfile = null;
            _venues = null;
            _similarVenues = null;
            _checkIns = null;
            _categories = null;
        }
        public override void Sync()
        {
            // Calling Sync on this component always throws.
            throw new NotSupportedException();
        }
        public override void Refresh()
        {
            // Refresh only clears the caches; nothing is fetched again until the methods are
            // called.
            ReloadAll();
        }

        /// <summary>
        /// If OnBeforeOpen returns true, the open counts as done without base initialization,
        /// activation or a profile load. Otherwise, a successful base OpenInit marks the component
        /// active, loads the profile and then calls OnAfterOpen.
        /// </summary>
        protected override bool OpenInit()
        {
            
            
            if (OnBeforeOpen())
            {
                return true;
            }
            if (base.OpenInit())
            {
                this._active = true;
                GetProfile();
                OnAfterOpen();
                return  true;
            }

            return false;

        }

        public override void Open()
        {
            // EndOpen in the finally block runs on every path, including the early returns and
            // exceptions thrown by the requests.
            try
            {
                if (CantOpen)
                {
                    return;
                }

                BeginOpen();

                if (this.Active == true) { return; }

                // After OpenInit succeeds, the component is set active and the profile is
                // requested here as well, which also covers the case where OnBeforeOpen handled
                // the open.
                if (OpenInit())
                {
                    this._active = true;                    
                    this.GetProfile();
                }

            }
            finally
            {
                EndOpen();
            }

        }

        /// <summary>
        /// Objects that do not implement IFourSquareComponent are left untouched, so they get no
        /// parent.
        /// </summary>
        internal void SetParent( object component, object parent)
        {
            if (component is IFourSquareComponent)
            {
                ((IFourSquareComponent)component).Parent = parent;
            }
        }

        string _apiVersion = "20130625";

        /// <summary>
        /// Ends with a slash so each method appends its relative path directly.
        /// </summary>
        string _apiUrl = "https://api.foursquare.com/v2/";

        /// <summary>
        /// Result caches behind the public properties; ReloadAll resets all five to null.
        /// </summary>
        User _userProfile;
        Venues _venues;
        SimilarVenues _similarVenues;
        FourSquareCategories _categories;
        FourSquareCheckIns _checkIns;

    }
}
