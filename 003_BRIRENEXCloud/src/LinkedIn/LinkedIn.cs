/*
 * Connects to the network's v1 REST API over OAuth 2 and turns its JSON replies into typed objects
 * such as Person, PostCollection and CompanySearchResult. The constructor declares the scopes and
 * the parameters of each OAuth step, and hooks the token exchange so that InternalBeforeGetOAuth
 * performs it and stores the tokens. Opening the component authenticates and then loads the
 * signed-in profile into UserProfile, which GetUpdateList later needs to resolve "~". Read methods
 * build a URL from ApiBase, a field selector and query parameters. Paged results record that URL
 * with their start, count and total so that further pages can be requested. Failed calls end in
 * ProcessErrors, which always throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;

using BRIRENEX.Cloud;
using BRIRENEX.Cloud.LinkedIn;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Designer-visible component. The HTTP verbs, RequestInfo and _authenticator it uses are
    /// inherited, so the members here only shape URLs, request bodies and results.
    /// </summary>
    [DesignTimeVisible(true)]
    [ToolboxBitmap(typeof(LinkedIn))]
    public class LinkedIn : CloudOAuthBase
    {
        /// <defaultValue>20</defaultValue>
        private int _iDefaultPageCount = 20;
        /// <summary>
        /// Load mode for paged cursors. The LoadType setter refuses CursorLoadType.None, so this
        /// field is never set to None.
        /// </summary>
        private CursorLoadType _loadType = CursorLoadType.Tracable;        

        /// <summary>
        /// Root of every request URL built here. Paths are appended with a leading slash, as in
        /// ApiBase + "/posts/" + postId.
        /// </summary>
        public const String
            ApiBase = "https://api.linkedin.com/v1";
        /// <summary>
        /// Language last assigned through DefaultLanguage. The same assignment writes the
        /// Accept-Language header, so the two stay in step.
        /// </summary>
        private SupportedLanguage _culture;
        /// <summary>
        /// Profile of the signed-in member. GetAccountInfo fills it, Close clears it, and
        /// GetUpdateList reads it to replace "~" with a real member id.
        /// </summary>
        private Person _userProfile;
        /// <summary>
        /// Cache of field selectors keyed by a type's full name. GetFieldSelector fills it lazily,
        /// so each selector is built once per component unless the dictionary is replaced.
        /// </summary>
        private Dictionary<String, string> _fieldsList = new Dictionary<string, string>();
        private FieldSelector fieldSelection = new FieldSelector();
        
        /// <summary>
        /// Sets up OAuth 2: the three scopes requested, the parameters each request step sends, the
        /// authorization and token endpoints, and the hook that lets this class perform the token
        /// exchange itself.
        /// </summary>
        public LinkedIn()
        {
            ScopeCollection scopes =  new ScopeCollection();
            scopes.Add("r_basicprofile");
            scopes.Add("r_emailaddress");
            scopes.Add("w_share");

            OAuthInitParamCollection authInitParams = new OAuthInitParamCollection();

            // Each OAuthInitParam names the step or steps it belongs to. grant_type and code go
            // with the token request; response_type, scope and state go with the authorization
            // request; redirect_uri goes with both. Braced values such as {VALUE:code} and
            // {CALLBACKURL} are not literal text but names handed to the authenticator to fill.
            authInitParams.Add("grant_type", new OAuthInitParam("", "authorization_code", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            authInitParams.Add("code", new OAuthInitParam("", "{VALUE:code}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            authInitParams.Add("response_type", new OAuthInitParam("", "code", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            authInitParams.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            authInitParams.Add("scope", new OAuthInitParam("", "{SCOPETEXT}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            authInitParams.Add("state", new OAuthInitParam("", "STATE", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            authInitParams.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            authInitParams.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            // Once a token exists, oauth2_access_token carries the braced access_token value. It
            // belongs to the AuthenticationHeaderRequest step and may render in the query string
            // or the content.
            authInitParams.Add("oauth2_access_token", new OAuthInitParam("", "{access_token}", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            authInitParams.Add("client_secret", new OAuthInitParam("", "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            
            // Rendered only as a header, in the same step as the access token. It asks for JSON
            // replies, which every method in this class parses.
            authInitParams.Add("x-li-format", new OAuthInitParam("", "json", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.Header, UrlEncodingType.Auto));
            
            // The authenticator is created with this component as its owner. The authorization and
            // token URLs are then set on the OAuth object, before any Open, so the first
            // authorization request already uses them.
            _authenticator = new OAuth(this, OAuthVersion.V2, authInitParams, scopes);
            ((OAuth)_authenticator).AuthorizationUrl = "https://www.linkedin.com/uas/oauth2/authorization";
            ((OAuth)_authenticator).AccessTokenUrl = "https://www.linkedin.com/uas/oauth2/accessToken";
            ((OAuth)_authenticator).CallBackUrl = "https://127.0.0.1";
            
            // Hooking BeforeGetAuthTokens routes the exchange of code for token through
            // InternalBeforeGetOAuth, which posts the request and fills the authenticator's
            // values.
            _authenticator.BeforeGetAuthTokens += new OAuthHandlerEvent(InternalBeforeGetOAuth);
            // Default content type for requests that use the shared RequestInfo. SearchForCompany
            // sets the same value on its own request info.
            RequestInfo.ContentType = "json/text";
        }


        public override void Close()
        {
            // The base close runs first. The cached profile is then dropped, so UserProfile reads
            // null until a later Open loads it afresh.
            base.Close();
            _userProfile = null;
        }
  
        /// <summary>
        /// DefaultLanguage is the default language used by LinkedIn to return localized value.
        /// </summary>
        public SupportedLanguage DefaultLanguage
        {
            get {  return _culture; }
            set 
            { 
                // The header value is computed before _culture is assigned. An unmapped language
                // therefore throws ArgumentOutOfRangeException and leaves both the header and the
                // stored value unchanged.
                RequestInfo.Headers["Accept-Language"] = SupportedLanguageToHeaderValue(value);                
                _culture = value;
            }
        }

        /// <summary>
        /// ProfileFields determine the default fields returned from LinkedIn services.
        /// </summary>
        protected FieldSelector ProfileFields
        {
            get { return fieldSelection; }
            set { fieldSelection = value; }
        }

        #region Properties

        /// <summary>
        /// Null until GetAccountInfo has run, which OpenInit does after a successful
        /// authentication, and null again after Close.
        /// </summary>
        public Person UserProfile
        {
            get { return _userProfile; }
        }

        /// <summary>
        /// FieldList fields selection for each type.
        /// </summary> 
        protected Dictionary<string, string> FieldsList
        {
            // Replacing the dictionary drops every cached selector; GetFieldSelector rebuilds each
            // one on its next use.
            set { _fieldsList = value; }
            get { return _fieldsList; }
        }
        #endregion Properties

	    #region Methods

        /// <summary>
        /// <para>Requests the OAuth tokens and stores them in the authenticator values.</para>
        /// </summary>
        /// <param name="url">Url for obtaining the OAuth token.</param>
        protected void InternalBeforeGetOAuth(object sender, String url, ref bool handled)
        {
            // A fresh request info with DontSendAuthorization keeps the token request from
            // carrying an authorization, since no token exists yet. The body is null, and the
            // reply is read as JSON into OAuthToken.
            HttpRequestInfo getHeader = new HttpRequestInfo();
            getHeader.DontSendAuthorization = true;
            OAuthToken oAuthToken = JsonComponentUtil.LoadFromJson<OAuthToken>(Post(url, (string)null, getHeader), this);
            ((OAuth)sender).Values["access_token"] = oAuthToken.AccessToken;
            ((OAuth)sender).Values["expires_in"] = oAuthToken.ExpiresIn;
            ((OAuth)sender).Values["refresh_token"] = oAuthToken.RefreshToken;            
            // Setting handled tells whoever raised BeforeGetAuthTokens that the exchange already
            // happened here and that access_token, expires_in and refresh_token are stored on the
            // sender.
            handled = true;
        }

        /// <summary>
        /// Create and submit a new discussion in a group. Discussions are the long-form version of an update, 
        /// with title, summary, full description and, optionally, a link to external content. An group can only
        /// contain one discussion with a given title and discussions with and without external links are
        /// considered to be the same post - if you POST a discussion with an external link to a discussion
        /// without that link you will get an error.In addition, there are length limitations for title 
        /// (no more than 200 characters) and summary (no more than 1250 characters).
        /// </summary>
        /// <param name="title"></param>
        /// <param name="summary"></param>
        public LinkedInPost CreateGroupPost(string groupId,string title, string summary, string contentTitle="", string contentDescription="", string contentSubmittedUrl="", string submittedImageUrl="")
        {
            // title and summary are required. Empty strings are rejected like null, and both cases
            // throw ArgumentNullException.
            if (string.IsNullOrEmpty(title))
                throw new ArgumentNullException("title");
            if (string.IsNullOrEmpty(summary))
                throw new ArgumentNullException("summary");
            RequiredActiveState();

            GroupPostRequest request = new GroupPostRequest();
            request.Title = title;
            request.Summary = summary;
            // Attached content is all or nothing. If any of the four content arguments is
            // non-empty, the title, description and submitted URL become mandatory, while the
            // image URL stays optional. Example: passing only submittedImageUrl throws
            // ArgumentNullException for contentTitle. Leaving all four empty sends a post with no
            // RequestContent.
            if (!(string.IsNullOrEmpty(contentTitle) && string.IsNullOrEmpty(contentDescription) && string.IsNullOrEmpty(contentSubmittedUrl) && string.IsNullOrEmpty(submittedImageUrl)))
            {
                if (string.IsNullOrEmpty(contentTitle))
                    throw new ArgumentNullException("contentTitle");
                if (string.IsNullOrEmpty(contentDescription))
                    throw new ArgumentNullException("contentDescription");
                if (string.IsNullOrEmpty(contentSubmittedUrl))
                    throw new ArgumentNullException("contentSubmittedUrl");


                request.RequestContent = new PostRequestContent();
                request.RequestContent.Title = contentTitle;
                request.RequestContent.Description = contentDescription;
                request.RequestContent.ContentUrl = contentSubmittedUrl;
                request.RequestContent.ImageUrl = submittedImageUrl;
            }

            // Serializes the request as JSON and posts it to the group's posts path; the reply is
            // parsed as LinkedInPost with this component as parent. groupId goes into the path
            // without a check.
            return JsonComponentUtil.LoadFromJson<LinkedInPost>(Post(ApiBase + "/groups/" + groupId + "/posts", JsonComponentUtil.GetJsonFrom<GroupPostRequest>(request,true)), this);
            
        }

        /// <summary>
        /// Both arguments must be non-empty, or ArgumentNullException is thrown. The comment is
        /// serialized as JSON, and the body of the reply is discarded.
        /// </summary>
        public void AddComment(string postId, string comment)
        {
            if (string.IsNullOrEmpty(postId))
                throw new ArgumentNullException("postId");
            if (string.IsNullOrEmpty(comment))
                throw new ArgumentNullException("comment");
            RequiredActiveState();

            CommentPostRequest request = new CommentPostRequest();
            request.Text = comment;

            Post(ApiBase + "/posts/" + postId + "/comments", JsonComponentUtil.GetJsonFrom<CommentPostRequest>(request,true));
        }

        /// <summary>
        /// Remove a comment
        /// </summary>
        /// <param name="commentId">Identifier of the comment to be removed</param>
        public bool DeleteComment(string commentId)
        {
            // Sends a DELETE with an empty body. The method returns true whenever Delete returns
            // and has no path that yields false.
            Delete(ApiBase + "/comments/" + commentId, "");
            return true;
        }

        /// <summary>
        /// Loads the values wrapped in a LinkedIn response.
        /// </summary>
        /// <param name="json">json received from the service</param>
        protected T LoadFromJson<T>(string json) where T : class, new()
        {
           // Unwraps the values envelope: the reply is parsed as LinkedinValues<T> with this
           // component as parent, and only Values is returned, so any paging totals in the
           // envelope are dropped. MembershipOfGroups reads its GroupMembershipCollection this
           // way.
           return JsonComponentUtil.LoadFromJson<LinkedinValues<T>>(json, this).Values;
        }

        /// <summary>
        ///  Returns a list of group suggestions to the 
        /// user. 'memberid' param is optional. default value ~
        /// </summary>
          public GroupBaseCollection GetGroupSuggestions(string memberId = "~")
        {
            RequiredActiveState();

           // The cached GroupBaseCollection selector is appended after "groups:" before
           // string.Format fills in ApiBase and memberId. The reply is unwrapped from its values
           // envelope with this component as parent.
           return JsonComponentUtil.LoadFromJson<LinkedinValues<GroupBaseCollection>>(Get(string.Format("{0}/people/{1}/suggestions/groups:" + GetFieldSelector(typeof(GroupBaseCollection)), ApiBase, memberId)), this).Values;
        }

        public static string SupportedLanguageToHeaderValue(SupportedLanguage value)
        {
            // Maps each supported language to a culture tag for the Accept-Language header;
            // Portuguese maps to the Brazilian tag. Any value not listed throws
            // ArgumentOutOfRangeException.
            switch (value)
            {
                case SupportedLanguage.EnglishAmerican: return "en-US";
                case SupportedLanguage.French: return "fr-FR";
                case SupportedLanguage.German: return "de-DE";
                case SupportedLanguage.Italian: return "it-IT";
                case SupportedLanguage.Portuguese: return "pt-BR";
                case SupportedLanguage.Spanish: return "es-ES";
                default: throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Share an update on the authenticated user's profile.
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="userId">Call is limited to current user but can specify "~" as the user profile identifier</param>
        public bool PostActivity(string activity, string userId = "~")
        {
            RequiredActiveState();

            Activity activityCls = new Activity();
            // The activity text is sent as its body with content type linkedin-html. The reply is
            // ignored, and true is returned whenever Post returns.
            activityCls.ContentType = "linkedin-html";
            activityCls.Body = activity;
            Post(ApiBase + "/people/" + userId + "/person-activities", JsonComponentUtil.GetJsonFrom<Activity>(activityCls,true));
            return true;
        }     

        /// <summary>
        /// Get a list of updates of the authenticated user's network, its connections and those connections'
        /// activities. These updates are like those LinkedIn displays in the middle column on your LinkedIn
        /// network homepage. If there are no filters then the call by default returns updates from the
        /// authenticated user's connections, but not updates by the authenticated user.
        /// </summary>
        /// <param name="updateType">
        ///     <para>CMPY = Company Update</para>
        ///     <para>CONN = New Connection</para>
        ///     <para>JGRP = Joined a group</para>
        ///     <para>JOBS = Job Posting</para>
        ///     <para>PFOL = People Follow Update</para>
        ///     <para>PICT = New Profile Picture</para>
        ///     <para>PRFU = Profile Update</para>
        ///     <para>PRFX = Extended Profile Update</para>
        ///     <para>RECU = New Recommendation</para>
        ///     <para>SHAR = Shared Item</para>
        /// </param>
        public UpdateContentCollection GetUpdateList(string userId = "~", 
                                                     string scope = null, 
                                                     NetworkUpdateType? updateType = null, 
                                                     uint? count = null, 
                                                     uint? start = null,
                                                     string after = null, 
                                                     string before = null, 
                                                     bool? showHiddenMembers = true)
        {
            // Missing paging arguments fall back to start 0 and DefaultPageCount. Example: with
            // count and start null and the default of 20, the query gets count=20 and start=0.
            start = start ?? 0;
            count = count ?? (uint)DefaultPageCount;
            // A "~" userId is replaced by UserProfile.Id, so the profile must already be loaded,
            // as opening does through GetAccountInfo. If UserProfile is null, this line throws
            // NullReferenceException.
            userId = userId == "~" ? UserProfile.Id : userId;            
            RequestParameters requestParameters = new RequestParameters();

            // Only supplied filters are added. The update type is turned into its four-letter code
            // by NetworkUpdateTypeToString; for example, Company becomes CMPY.
            if (updateType != null)
                requestParameters["type"] = NetworkUpdateTypeToString((NetworkUpdateType)updateType);

            if (!string.IsNullOrEmpty(scope))
                requestParameters["scope"] = scope;

            requestParameters["count"] = count.ToString();
            requestParameters["start"] = start.ToString();

            if (!string.IsNullOrEmpty(after))
                requestParameters["after"] = after;

            if (!string.IsNullOrEmpty(before))
                requestParameters["before"] = before;

            // A nullable bool prints as True or False, and ToLower gives the lower-case form. The
            // default of true therefore sends show-hidden-members=true.
            if (showHiddenMembers != null)
                requestParameters["show-hidden-members"] = showHiddenMembers.ToString().ToLower();

            // The reply is unwrapped without a parent; the collection then receives this component
            // as Parent.
            LinkedinValues<UpdateContentCollection> updateListLinkedInCursrored =
                JsonComponentUtil.LoadFromJson<LinkedinValues<UpdateContentCollection>>(Get(ApiBase + "/people/" + userId + "/network/updates?" + requestParameters.Text), null);

            if (updateListLinkedInCursrored.Values != null)
                ((ICloudComponent)updateListLinkedInCursrored.Values).Parent = this;
            // The URL is rebuilt from the same requestParameters used for the request, so the
            // collection remembers the exact query that produced it, together with the start,
            // count and total of this page.
            AppendPaging(updateListLinkedInCursrored.Values, ApiBase + "/people/" + userId + "/network/updates?" + requestParameters.Text, start, count, updateListLinkedInCursrored.Total);
            return updateListLinkedInCursrored.Values;
        }
        
        /// <summary>
        /// Turns an update code from a reply into its enum value. This switch and
        /// NetworkUpdateTypeToString are inverses, so a new code must be added to both; an unknown
        /// code throws ArgumentOutOfRangeException.
        /// </summary>
        internal static NetworkUpdateType NetworkUpdateTypeFromString(string value)
        {
            switch(value)
            {
                case "APPS": return NetworkUpdateType.ApplicationUpdates;
                case "CMPY": return NetworkUpdateType.Company;
                case "CONN": return NetworkUpdateType.Conenctions;
                case "JOBS": return NetworkUpdateType.Jobs;
                case "JGRP": return NetworkUpdateType.JoinedAGroup;
                case "PICT": return NetworkUpdateType.ChangedAPicture;
                case "PFOL": return NetworkUpdateType.PeopleFollowUpdates;
                case "PRFX": return NetworkUpdateType.ExtendedProfileUpdate;
                case "RECU": return NetworkUpdateType.Recommendations;
                case "PRFU": return NetworkUpdateType.ChangedProfile;
                case "SHAR": return NetworkUpdateType.SharedItem;
                case "IRL": return NetworkUpdateType.ViralUpdate;
                default: throw new ArgumentOutOfRangeException("value");
            }
        }
        /// <summary>
        /// Gives the query-string code for an update type; for example, SharedItem becomes SHAR.
        /// Any value outside the twelve listed throws ArgumentOutOfRangeException.
        /// </summary>
        internal static string NetworkUpdateTypeToString(NetworkUpdateType value)
        {
            switch (value)
            {
                case NetworkUpdateType.ApplicationUpdates: return "APPS";
                case NetworkUpdateType.Company: return "CMPY";
                case NetworkUpdateType.Conenctions: return "CONN";
                case NetworkUpdateType.Jobs: return "JOBS";
                case NetworkUpdateType.JoinedAGroup: return "JGRP";
                case NetworkUpdateType.ChangedAPicture: return "PICT";
                case NetworkUpdateType.PeopleFollowUpdates: return "PFOL";
                case NetworkUpdateType.ExtendedProfileUpdate: return "PRFX";
                case NetworkUpdateType.Recommendations: return "RECU";
                case NetworkUpdateType.ChangedProfile: return "PRFU";
                case NetworkUpdateType.SharedItem: return "SHAR";
                case NetworkUpdateType.ViralUpdate: return "IRL";
                default: throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// <para>
        /// Returns people matching the search parameters. All search parameters are optional, 
        /// but at least one is required in addition to count and start.
        /// </para>
        /// </summary>
        /// <param name="facetCode"><para>The name of the Facet value to query, currently only accepts the value "location".</para>
        /// Requires you to also specify parameter "values" with the correct countryCode value.</param>
        /// <param name="postalCode"><para>Optional, but "countryCode", "distance" and "facetCode" is required when a "postalCode" is set</para></param>
        /// <param name="values">The available country codes can be found at http://developer.linkedin.com/reference/country-codes</param>
        /// <param name="countryCode">Using this parameter to specify a country code is required if using facetCode and values. 
        /// Please visit http://developer.linkedin.com/documents/country-codes for a list of available country codes.
        /// LinkedIn recommends using the facetCode and values parameters instead of countryCode as this will likely be deprecated in future API releases.
        /// </param>
        /// <param name="companyName">You may also filter the results by a specific current or past company
        /// together with the "currentCompany" parameter, e.g. usage: company-name=Apple&amp;current-company=true</param>
        /// <param name="currentCompany">False by default</param>
        /// <param name="schoolName">Name of the school</param>
        /// <param name="currentSchool">Filter the results to people who are currently in school, or were in the past.
        ///  e.g. usage: school=Michigan%20State%20University&amp;current-school=false</param>
        /// <param name="title">You may filter results by a specific job title combined with the optional "currentTitle" parameter.
        /// Any empty titles will not be matched in the search results. Firstname is required when using the Title filter.
        /// e.g. first-name=Joe&amp;title=CEO&amp;current-title=true</param>
        /// <param name="currentTitle">If set to true any job titles currently held are returned. If set to false the context of the results is on past job titles of the specified job title. 
        /// The default value is true if you specify a job title and false if you specifiy a company name.</param>
        /// <param name="keywords">If you specify several keywords separated by "+" or space,
        /// the search results are the combinations of the separate results for each word entered.
        /// As such, the search for,"developer manager" does not search for "developer" AND "manager"
        /// as it would serially as "developer AND manager". The results are individually developer,
        /// then manager; "developer manager" is not searched as a phrase. A search on "president new york"
        /// will return Presidents who live in New York, New Yorkers, Presidents of any company in New York,
        /// and so on.</param>
        /// <param name="firstName">You may specify a first name to search for, e.g. first-name=Joe.
        /// Specifying a lastName without a firstname will return a lot of irrelevant results,
        /// so firstName is required when using the lastName parameter.</param>
        /// <param name="lastName">You may specify a last name to search for, e.g.
        /// last-name=Schmoe Firstname is required when using the lastName parameter.</param>
        /// <param name="distance">Integer between 1 -100 to specify a radius around the specified postcode. Only used in conjunction with post code.</param>
        /// <param name="start">Start position in the results</param>
        /// <param name="count">Number of results in the query.</param>
        public PeopleSearchResult SearchForPeople(string keywords = null,
                                                  string firstName = null,
                                                  string lastName = null,
                                                  string companyName = null,
                                                  bool? currentCompany = null,
                                                  string title = null,
                                                  bool? currentTitle = false,
                                                  string schoolName = null,
                                                  bool? currentSchool = null,
                                                  string countryCode = null,
                                                  string postalCode = null,
                                                  int? distance = null,
                                                  uint? start = null,
                                                  uint? count = null,
                                                  string facetCode = null,
                                                  Facet values = null,                                                  
                                                  string sort = "connections")
        {
            RequiredActiveState();

            // Only non-empty strings and non-null values become query parameters. currentTitle
            // defaults to false, so current-title=false is sent unless null is passed.
            RequestParameters requestParameters = new RequestParameters();

            if (!string.IsNullOrEmpty(keywords))
                requestParameters["keywords"] = keywords;
            if (!string.IsNullOrEmpty(firstName))
                requestParameters["first-name"] = firstName;
            if (!string.IsNullOrEmpty(lastName))
                requestParameters["last-name"] = lastName;
            if (!string.IsNullOrEmpty(title))
                requestParameters["title"] = title;
            // Nullable bools are lower-cased after ToString, so true goes out as "true".
            if (currentTitle != null)
                requestParameters["current-title"] = currentTitle.ToString().ToLower();
            if (!string.IsNullOrEmpty(companyName))
                requestParameters["company-name"] = companyName;
            if (currentCompany != null)
                requestParameters["current-company"] = currentCompany.ToString().ToLower();
            if (!string.IsNullOrEmpty(schoolName))
                requestParameters["school-name"] = schoolName;
            if (currentSchool != null)
                requestParameters["current-school"] = currentSchool.ToString().ToLower();
            if (!string.IsNullOrEmpty(countryCode))
                requestParameters["country-code"] = countryCode;
            if (!string.IsNullOrEmpty(postalCode))
                requestParameters["postal-code"] = postalCode;
            if (distance != null)
                requestParameters["distance"] = distance.ToString();
            if (start != null)
                requestParameters["start"] = start.ToString();
            if (count != null)
                requestParameters["count"] = count.ToString();
            

            // The reply is parsed with this component as parent. The request URL is then stored
            // under CursorObjects "url", so later pages are built from the same query.
            PeopleSearchResult peopleSearchResult = JsonComponentUtil.LoadFromJson<PeopleSearchResult>(Get(ApiBase + "/people-search?" + requestParameters.Text), this);
            peopleSearchResult.CursorObjects["url"] = ApiBase + "/people-search?" + requestParameters.Text;
            // ResultStart records start, or 0 when it is null, and ResultCount records count, or
            // DefaultPageCount when it is null.
            peopleSearchResult.ResultStart = start ?? 0;
            peopleSearchResult.ResultCount = count ?? (uint)DefaultPageCount;
            return peopleSearchResult;
        }

        /// <summary>
        /// Returns all companies, private and public, that match the input, or suggestions for company names based on a partial string.
        /// </summary>
        /// <param name="hqOnly">Filter results to companies with an HQ location. Companies without an HQ location will be excluded.
        /// Defaults to false</param>
        /// <param name="countryCode">Filter results to companies located in specified country.
        /// Scope: r_company_search Please visit http://developer.linkedin.com/reference/country-codes for the list of country codes.</param>
        /// <param name="industryCode">Integer. Filters results to companies in the specified industry. Scope: r_company_search</param>
        /// <param name="sort">Sort order of the results.</param>
        /// <param name="start">Start position in the search results.</param>
        /// <param name="count">Number of search results in the query.</param>
        public CompanySearchResult SearchForCompany(string keyWords,
                                                    bool? hqOnly = false,
                                                    string countryCode = "",
                                                    int? industryCode = null,
                                                    string sort = null,                                                    
                                                    uint? start = null,
                                                    uint? count = null)
        {
            RequestParameters requestParameters = new RequestParameters();
            // Facets are collected as raw text instead of keyed parameters, because the facet name
            // can appear twice. Each piece starts with '&' and is appended after
            // requestParameters.Text. Example: countryCode "US" and industryCode 4 give
            // "&facet=location,us&facet=industry,4".
            StringBuilder facet = new StringBuilder();
            requestParameters["keywords"] = keyWords;

             // hqOnly defaults to false, so hq-only=false is sent unless null is passed.
             if (hqOnly != null)
                 requestParameters["hq-only"] = hqOnly.ToString().ToLower();

            if (!string.IsNullOrEmpty(countryCode))
                facet.Append("&facet=location," + countryCode.ToLower());
            if (industryCode != null)
                facet.Append("&facet=industry," + industryCode.ToString());

            if (start != null)
                requestParameters["start"] = start.ToString();

            if (count != null)
                requestParameters["count"] = count.ToString();

            if (!string.IsNullOrEmpty(sort))
                requestParameters["sort"] = sort;

            // This request carries the access token as the oauth2_access_token query parameter,
            // read from the authenticator. Its own request info sets DontSendAuthorization and the
            // x-li-format header with value json.
            requestParameters["oauth2_access_token"] = Authenticator.GetValues("access_token");


            HttpRequestInfo getHeaders = new HttpRequestInfo();
            getHeaders.DontSendAuthorization = true;
            getHeaders.ContentType = "json/text";
            getHeaders.Headers["x-li-format"] = "json";
           
            getHeaders.ContentType = "json/text";

                      // The company field list is written out inline, both in the request URL and
                      // in the stored cursor URL. Changing one without the other would make later
                      // pages return different fields from the first one.
                      CompanySearchResult companySearchResult =  JsonComponentUtil.LoadFromJson<CompanySearchResult>(Get(ApiBase + "/company-search:"+
                    "(companies:(id,name,universal-name,website-url,industries,status," +
                    "logo-url,blog-rss-url,twitter-id,employee-count-range,specialties," +
                    "locations,description,stock-exchange,founded-year,end-year,num-followers))?" + requestParameters.Text + facet.ToString(), getHeaders), this);
                        companySearchResult.CursorObjects["url"] = ApiBase + "/company-search:(companies:(id,name,universal-name,website-url,industries,status,logo-url,blog-rss-url,twitter-id,employee-count-range,specialties,locations,description,stock-exchange,founded-year,end-year,num-followers))?" + requestParameters.Text + facet.ToString();
                        companySearchResult.ResultStart = start ?? 0;
            // Like SearchForPeople, the result records start, or 0, and count, or
            // DefaultPageCount, when the arguments are null.
            companySearchResult.ResultCount = count ?? (uint)DefaultPageCount;
            return companySearchResult;

        }

        /// <summary>
        /// Used to set the paging values as according to the Collections spec
        /// </summary>
        /// <param name="url">original url we will modify to set the paging values</param>
        /// <param name="start">optional start</param>
        /// <param name="count">optional count. Use the recommended value 20 for best performance</param>
        protected void AppendPaging<T>(LinkedInCursroredCollection<T> list,string url,  uint? start, uint? count, uint? total) where T : LinkedinItemBase
        {
            // Copies the paging state onto a cursored collection and stores the URL under
            // CursorObjects "url". list must not be null, because its members are set directly.
            list.Total = total;
            list.ResultCount = count;
            list.ResultStart = start;
            list.CursorObjects["url"] = url;
        }

         /// <summary>
         /// Rebuilds a stored cursor URL for another page. The part before the first '?' is kept,
         /// every existing query pair is copied, and start and count are assigned afterwards when
         /// given. Example: a stored connections URL with start=0&amp;count=20, called with start
         /// 20, keeps the same base path and other pairs and now carries start=20.
         /// </summary>
         protected internal string GetPagingUrl(string url, uint? count, uint? start, uint? total)
         {
             string baseUrl = url.IndexOf('?') == -1 ? url : url.Substring(0, url.IndexOf('?'));
             // With no '?' in the URL the query string is empty, so the result holds only start
             // and count, if they were given.
             NameValueCollection query = UrlUtility.ParseQueryString(url.IndexOf('?') == -1 ? "" : url.Substring(url.IndexOf('?') + 1, url.Length - url.IndexOf('?') - 1));
             RequestParameters requestParameters = new RequestParameters();
             for (int ix = 0; ix < query.Count; ix++)
             {
                 // Pairs are copied one by one by key and value. start and count are then assigned
                 // under the same keys.
                 requestParameters[query.GetKey(ix)] = query[ix];
             }
             if (start != null)
                 requestParameters["start"] = start.ToString();

             if (count != null)
                 requestParameters["count"] = count.ToString();

             
             // The result always contains a '?', even when no parameters remain.
             return baseUrl + "?" + requestParameters.Text;
         }


        /// <summary>
        /// Return a single group profile
        /// Scopes: r_fullprofile
        /// </summary>
        public Group GetGroupProfileDetails(string groupId)
        {
            RequiredActiveState();
            // The group's fields are written out inline instead of coming from GetFieldSelector,
            // including nested selectors for relation-to-viewer and location. The reply is parsed
            // as Group with this component as parent.
            return JsonComponentUtil.LoadFromJson<Group>(
                Get(ApiBase + "/groups/" + groupId + ":("
                + "id,name,short-description,"
                + "description,"
                + "relation-to-viewer:("
                + "membership-state,"
                + "available-actions),"
                + "posts,counts-by-category,"
                + "is-open-to-non-members,category,"
                + "website-url,locale,"
                + "location:(country,postal-code),"
                + "allow-member-invites,"
                + "site-group-url,"
                + "small-logo-url,"
                + "large-logo-url)"), this);
        }

        /// <summary>
        /// Find public jobs on LinkedIn based on a list of keywords, job title, 
        /// company and country.
        /// </summary>
        /// <param name="jobTitle"></param>
        /// <param name="companyName"></param>
        /// <param name="countryCode"></param>
        /// <param name="count">The maximum number of results to return per resource.</param>
        /// <param name="start">Start position in the search results.</param>
        public JobSearchResult SearchForJobs(
            string keyWords = "",
            string jobTitle = "",
            string companyName = "",                       
            string countryCode = "",
            uint? count = null,
            uint? start = null)
        {
            RequestParameters requestParameters = new RequestParameters();
            // Only non-empty text arguments become query parameters.
            if (!string.IsNullOrEmpty(keyWords))
                requestParameters["keywords"] = keyWords;
            if (!string.IsNullOrEmpty(jobTitle))
                requestParameters["job-title"] = jobTitle;
            if (!string.IsNullOrEmpty(companyName))
                requestParameters["company-name"] = companyName;
            if (!string.IsNullOrEmpty(countryCode))
                requestParameters["country-code"] = countryCode;
            if (start != null)
                requestParameters["start"] = start.ToString();
            if (count != null)
                requestParameters["count"] = count.ToString();
            // Job fields are written with underscores, unlike the hyphenated selectors elsewhere.
            // The string is placed inside jobs:(...) in the request URL.
            string fields = "id,customer_job_code,active,posting_date,expiration_date,posting_timestamp,expiration_timestamp,company,position,skills_and_experience,description_snippet,description,salary,job_poster,referral_bonus,site_job_url,location_description";
            JobSearchResult jobResult = JsonComponentUtil.LoadFromJson<JobSearchResult>(Get(ApiBase + "/job-search:(jobs:("+fields+"))?" + requestParameters.Text), this);
            jobResult.CursorObjects["url"] = ApiBase + "/job-search:(jobs:("+fields+"))?" + requestParameters.Text;
            // ResultStart records start, or 0 when it is null.
            jobResult.ResultStart = start ?? 0;
            return jobResult;
        }
        /// <summary>
        /// Request membership to an existing group.
        /// </summary>
        public bool RequestMembership(string groupId)
        {
            RequiredActiveState();
            // Membership is requested with an XML body whose membership-state code is member, sent
            // by PUT to the caller's own membership for the group id.
            StringBuilder xmlPost = new StringBuilder();
            xmlPost.Append("<group-membership>");
            xmlPost.Append("<membership-state>");
            xmlPost.Append("<code>member</code>");
            xmlPost.Append("</membership-state>");
            xmlPost.Append("</group-membership>");

            Put(ApiBase + "/people/~/group-memberships/" + groupId, xmlPost.ToString());
            return true;
        }
        /// <summary>
        /// Returns a collection of a user's membership with groups if any.        
        /// </summary>        
        public GroupMembershipCollection MembershipOfGroups(string memberId = "~", GroupMembershipState membershipState = GroupMembershipState.None)
        {
            RequiredActiveState();
            // GroupMembershipState.None means no filter and adds no query. Any other state is
            // written by its enum name, passed through CloudBase.ComputeStart, after
            // membership-state=.
            string groupMembership = Get(string.Format(
                "{0}/people/{1}/group-memberships:" + GetFieldSelector(typeof(GroupMembershipCollection)) + 
                "{2}", ApiBase,
                memberId,
                ((membershipState == GroupMembershipState.None) ? "" : "?membership-state=" + CloudBase.ComputeStart(membershipState.ToString()))
            ));
            
           // The reply is unwrapped from its values envelope by the protected LoadFromJson.
           return LoadFromJson<GroupMembershipCollection>(groupMembership);
        }

        /// <summary>
        /// Return information about the signed in user and stores it in UserProfile.
        /// Scopes: r_basicprofile, r_emailaddress
        /// </summary>
        public Person GetAccountInfo()
        {
            // The profile of "~", the signed-in member, is kept in _userProfile; later "~" lookups
            // in GetUpdateList depend on it.
            _userProfile = GetProfileById("~");
            return _userProfile;
        }

        /// <summary>
        ///  Return information about a member based on the unique LinkedIn member identifier.         
        /// </summary>
        /// <param name="memberId">Unique member identifier. Can also be "~" to indicate a self-referential identifier (eg. your member ID)
        /// Scopes: r_basicprofile, r_emailaddress
        /// </param>
        /// <param name="returnSecureUrl">Return secure 'https' URLs in addection to insecure 'http' URLs.</param>
        public Person GetProfileById(string memberId, bool returnSecureUrl = true)
        {
            RequiredActiveState();

            RequestParameters formattedMemberId = new RequestParameters();
            // memberId goes into the path through a RequestParameters entry added with
            // UrlEncodingType.NoEncode, so a value such as "~" is not URL-encoded.
            formattedMemberId.AddString("id", memberId, UrlEncodingType.NoEncode);
            RequestParameters parameters = new RequestParameters();
            parameters["secure-urls"] = returnSecureUrl.ToString().ToLower();
            // The Person selector follows a ':' in the path, and secure-urls is sent as "true" or
            // "false".
            return JsonComponentUtil.LoadFromJson<Person>(Get(ApiBase + "/people/" + formattedMemberId.Text + ":" + GetFieldSelector(typeof(Person)) + "?" + parameters.Text), this);

        }

        /// <summary>
        /// Returns the profile of a member identified by its public profile URL.
        /// </summary>
        /// <param name="url">The public profile url of the member.</param>
        /// <param name="returnSecureUrl"> Return secure 'https' URLs in addection to insecure 'http' URLs.</param>
        /// <returns name="Person"></returns>
        public Person GetProfileByUrl(string url, bool returnSecureUrl = true)
        {
            RequiredActiveState();

            RequestParameters parameters = new RequestParameters();
            // The profile URL is carried as the url entry of a RequestParameters object placed in
            // the path. No field selector is added, unlike GetProfileById.
            parameters["url"] = url;
            RequestParameters properties = new RequestParameters();
            properties["secure-urls"] = returnSecureUrl.ToString().ToLower();
            return JsonComponentUtil.LoadFromJson<Person>(Get(ApiBase + "/people/" + parameters.Text + "?" + properties.Text), this);
        }
        
        /// <summary>
        /// Returns the group membership settings of the authenticated user.
        /// </summary>
        public GroupMembership ShowMyGroupSettings(string groupId)
        {
            RequiredActiveState();
            // Reads the caller's membership in the group with an inline selector naming the group's
            // id and name, the membership state and each email and message setting.
            return JsonComponentUtil.LoadFromJson<GroupMembership>(Get(ApiBase + "/people/~/group-memberships/" + groupId + ":(group:(id,name),membership-state,show-group-logo-in-profile,allow-messages-from-members,email-digest-frequency,email-announcements-from-managers,email-for-every-new-post)"), this);
        }

      
        /// <summary>
        /// Changes the settings of the authenticated user's membership in a group.
        /// </summary>      
        /// <param name="groupId">Identifier of an existing group you are already a member of.</param>
        public bool ChangeMyGroupSettings(string groupId, bool showGroupLogoInProfile, EmailFrequency emailDigestFrequency, bool emailAnnouncementFromManangers, bool allowMessagesFromMembers, bool emailForEveryNewPost)
        {
            RequiredActiveState();

            // GroupMembership's constructor must create Group and EmailDigestFrequency, because
            // their members are set directly. The digest code is the enum name of
            // emailDigestFrequency.
            GroupMembership groupMembership = new GroupMembership();
            groupMembership.Group.Id = groupId;
            groupMembership.ShowGroupLogoInProfile = showGroupLogoInProfile;
            groupMembership.EmailDigestFrequency.Code = emailDigestFrequency.ToString();
            groupMembership.EmailAnnouncementsFromManagers = emailAnnouncementFromManangers;
            groupMembership.AllowMessagesFromMembers = allowMessagesFromMembers;
            groupMembership.EmailForEveryNewPost = emailForEveryNewPost;

            Put(ApiBase + "/people/~/group-memberships/" + groupId, JsonComponentUtil.GetJsonFrom<GroupMembership>(groupMembership, true));
            return true;
        }
        
        /// <summary>
        /// Get user job bookmarks and the details for each bookmarked job.
        /// userId = "~" for current user.
        /// Scopes:r_basicprofile or r_fullprofile
        /// </summary>       
        public JobBookmarkCollection GetJobBookmarks(string userId = "~", int? start = null, int? count = null)
        {
            // start and count are added only when given, and the '?' only when the query text is
            // non-empty, so a call without paging asks for the bare bookmarks path.
            RequestParameters requestParameters = new RequestParameters();
            if (start != null)
                requestParameters["start"] = start.ToString();
            if (count != null)
                requestParameters["count"] = count.ToString();
            string url = ApiBase + "/people/" + userId + "/job-bookmarks" + (!string.IsNullOrEmpty(requestParameters.Text) ? "?" + requestParameters.Text : "");
            LinkedinValues<JobBookmarkCollection> companies = JsonComponentUtil.LoadFromJson<LinkedinValues<JobBookmarkCollection>>(Get(url), this);
            // The paging values recorded on the collection come from the reply's envelope, not
            // from the arguments.
            this.AppendPaging(companies.Values, url, companies.ResultStart, companies.ResultCount, companies.Total);
            return companies.Values;
        }
    
        
        
		    /// <summary>
        /// Join a group for which user already has been granted membership.
        /// Scopes:r_basicprofile or r_fullprofile
        /// </summary>        
        public bool SimpleGroupMembership(string groupId, string memberId = "~")
        {
            RequiredActiveState();

            GroupMembershipSimpleRequest requestCls = new GroupMembershipSimpleRequest();
             
            // The request's membership state code is set to member. The request is then serialized
            // as JSON and sent by PUT to the member's membership for the group.
            requestCls.MembershipState.Code = "member";

            Put(ApiBase + "/people/" + memberId + "/group-memberships/" + groupId, JsonComponentUtil.GetJsonFrom<GroupMembershipSimpleRequest>(requestCls, true));
            return true;
        }

        /// <summary>
        /// Maps a membership state string from a reply to the enum and pairs with
        /// MembershipStateToString. An unknown string throws ArgumentOutOfRangeException.
        /// </summary>
        protected internal GroupMembershipState MembershipStateToEnum(string value)
        {
            switch (value)
            {
                case "non-member": return GroupMembershipState.NonMember;
                case "awaiting-confirmation": return GroupMembershipState.AwaitingConfirmation;
                case "awaiting-parent-group-confirmation": return GroupMembershipState.AwaitingParentGroupConfirmation;
                case "member": return GroupMembershipState.Member;
                case "moderator": return GroupMembershipState.Moderator;
                case "manager": return GroupMembershipState.Manager;
                case "owner": return GroupMembershipState.Owner;
                default: throw new ArgumentOutOfRangeException("value");
            }
        }
        /// <summary>
        /// Reverse of MembershipStateToEnum. GroupMembershipState.None has no string and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected internal string MembershipStateToString(GroupMembershipState value)
        {
            switch (value)
            {
                case GroupMembershipState.NonMember: return "non-member";
                case GroupMembershipState.AwaitingConfirmation: return "awaiting-confirmation";
                case GroupMembershipState.AwaitingParentGroupConfirmation: return "awaiting-parent-group-confirmation";
                case GroupMembershipState.Member: return "member";
                case GroupMembershipState.Moderator: return "moderator";
                case GroupMembershipState.Manager: return "manager";
                case GroupMembershipState.Owner: return "owner";
                default: throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Set membership and settings simultaneously through a single group join call.
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="groupId"></param>
        /// <param name="showGroupLogoInProfile"><para>Show or hide the group logo.</para>
        ///    <para>Possible values: true | false</para>
        /// </param>
        /// <param name="emailDigestFrequency">How frequently to receive email digests from the group.
        /// Possible values: daily | weekly | none</param>
        /// <param name="emailAnnouncementFromManangers">
        ///    <para>Allow emails from group owner and managers.</para>
        ///    <para>Possible values: true | false</para>
        /// </param>
        /// <param name="allowMessagesFromMembers">
        ///    <para>Allow group members to send you messages through LinkedIn.</para>
        ///    <para>Possible values: true | false</para>
        /// </param>
        /// <param name="emailForEveryNewPost">
        ///    <para>Determines if you receive email for immediately for each new post [as well as daily or weekly which is specified with email_digest_frequency .</para>
        ///    <para>Possible values: true | false</para>
        /// </param>
        public bool SetMembershipWithSettings(string groupId, bool showGroupLogoInProfile, EmailFrequency emailDigestFrequency, bool emailAnnouncementFromManangers, bool allowMessagesFromMembers, bool emailForEveryNewPost, string memberId = "~")
        {
            RequiredActiveState();
            // Builds the membership with state member and the chosen settings, then POSTs it as
            // JSON to the member's group-memberships collection. Joining and configuring therefore
            // happen in one request, whereas ChangeMyGroupSettings sends a PUT for an existing
            // membership.
            GroupMembership groupMembership = new GroupMembership();
            groupMembership.Group.Id = groupId;
            groupMembership.ShowGroupLogoInProfile = showGroupLogoInProfile;
            groupMembership.EmailDigestFrequency.Code = emailDigestFrequency.ToString();
            groupMembership.EmailAnnouncementsFromManagers = emailAnnouncementFromManangers;
            groupMembership.AllowMessagesFromMembers = allowMessagesFromMembers;
            groupMembership.EmailForEveryNewPost = emailForEveryNewPost;
            groupMembership.MembershipState.Code = "member";

            Post(ApiBase + "/people/" + memberId + "/group-memberships", JsonComponentUtil.GetJsonFrom<GroupMembership>(groupMembership, true));
            return true;
        }
        /// <summary>
        /// Set membership and settings simultaneously through a single group join call.
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="groupMembership"></param>
        public bool SetMembershipWithSettings(GroupMembership groupMembership, string memberId = "~")
        {
            RequiredActiveState();            
            // The caller's object is serialized as it is; nothing is filled in here, not even the
            // membership state.
            Post(ApiBase + "/people/" + memberId + "/group-memberships", JsonComponentUtil.GetJsonFrom<GroupMembership>(groupMembership, true));
            return true;
        }

        /// <summary>
        /// Allows the authenticated user to leave the group identified with the groupId parameter.
        /// </summary>
        public bool LeaveGroup(string groupId)
        {
            RequiredActiveState();
            // Removes the caller's membership with a DELETE and an empty body, then returns true
            // whenever Delete returns.
            Delete(ApiBase + "/people/~/group-memberships/" + groupId,"");
            return true;          
        }
        /// <summary>
        /// Obtain a list of all group posts for, and with details specific to, this group.
        /// Obtain a list of all group posts for this group and the members in it that a
        /// user is allowed to see.
        /// Group members can view and search posts based on:
        /// post details - get all posts or search based on Title and body content.
        /// by the person who started the discussion: By Person detail - get all posts
        /// or search by a person that started the discussion in the group.
        /// Group memberships - refine search or get any posts that have been tagged
        /// in this membership as Promo, Job, Suggestion, or Discussion. You may also filter
        /// by posts created by members and posts you've commented on.
        /// </summary>
        /// <param name="groupId">Identifier assigned by LinkedIn to the group being returned.</param>
        /// <param name="start">Starting location within the result set for manually paginated returns (where '0' is the first returned item).</param>
        /// <param name="count">Number of records to be returned with this call (e.g., count='2' will return 2 records).</param>
        /// <param name="order">
        ///         <para>Posts can be ordered in several ways, and each separate ordering begins 
        ///             all over from the top of its sorting process.
        ///         </para>        
        ///         <para>PostOrderType.Recency = Most recent items will appear first in the results.</para>
        ///         <para>PostOrderType.Popularity = Most popular items will appear first in the results.</para>
        /// </param>
        /// <param name="category">
        ///  <para>Use this parameter to display particular post types if you want to present them in different manners. 
        ///         For example, you may want to have the option to show “Job Related posts only” in the results. 
        ///  </para>
        /// </param>
        ///
        /// <param name="modifiedSince">
        ///     Restrict updates to those posted on or after the specified timestamp. 
        /// </param>
        public PostCollection GetGroupPosts(string groupId, uint? start = null, uint? count = null, PostOrderType? order = null, PostRole? role = null, PostCategory? category = PostCategory.Discussion, string modifiedSince = "")
        {
            // The cached PostCollection selector is appended after "posts:", and the query is
            // built in InternalGetGroupPosts.
            return InternalGetGroupPosts(ApiBase + "/groups/" + groupId + "/posts:" + GetFieldSelector(typeof(PostCollection)), start, count, order, role, category, modifiedSince);
        }

        protected PostCollection InternalGetGroupPosts(string url, uint? start = null, uint? count = null, PostOrderType? order = null, PostRole? role = null, PostCategory? category = PostCategory.Discussion, string modifiedSince = "")
        {
            RequiredActiveState();
            // Each non-null filter becomes a lower-cased query value. For example,
            // PostOrderType.Recency gives order=recency and PostCategory.Discussion gives
            // category=discussion. Because of the Discussion default, a category is sent unless
            // null is passed.
            RequestParameters requestParameters = new RequestParameters();
            if (start != null)
                requestParameters["start"] = start.ToString();
            if (count != null)
                requestParameters["count"] = count.ToString();

            if (order != null)
                requestParameters["order"] = order.ToString().ToLower();
            if (role != null)
                requestParameters["role"] = role.ToString().ToLower();
            if (category != null)
                requestParameters["category"] = category.ToString().ToLower();
            // A non-empty modifiedSince is passed through as given under the modifiedSince key.
            if (!string.IsNullOrEmpty(modifiedSince))
                requestParameters["modifiedSince"] = modifiedSince;

            // The reply is unwrapped with this component as parent. AppendPaging then stores the
            // request URL and the envelope's start, count and total on the collection.
            LinkedinValues<PostCollection> linkedinValues =
                JsonComponentUtil.LoadFromJson<LinkedinValues<PostCollection>>(
                    Get(url + "?" +
                        requestParameters.Text),this);
            AppendPaging(linkedinValues.Values, url + "?" + requestParameters.Text, linkedinValues.ResultStart, linkedinValues.ResultCount, linkedinValues.Total);
            return linkedinValues.Values;
        }


        /// <summary>
        /// Returns the posts the user started for the group identified by #{groupId}.
        /// Scopes:r_basicprofile or r_fullprofile
        /// memberId can be reached by the followign call GetAccountInfo() or GetProfileById();
        /// </summary>
        public PostCollection ShowPostsAUserStartedForAGroup(string groupId, string memberId = "~", 
            uint? start = null, 
            uint? count = null,
            PostOrderType? order = null,
            PostCategory? category = PostCategory.Discussion,
            string modifiedSince = "")
        {
            RequiredActiveState();
            // The three Show methods share the posts path under the member's membership for the
            // group. They differ only in the role filter, Creator, Commenter or Follower, which is
            // sent lower-cased as role=.
            return  InternalGetGroupPosts(ApiBase + "/people/" + memberId + "/group-memberships/" + groupId + "/posts", start, count, order, PostRole.Creator, category, modifiedSince);
        }

        /// <summary>
        /// Returns the posts the user commented to for the group identified by #{groupId}.
        /// Scopes:r_basicprofile or r_fullprofile
        /// </summary>        
        public PostCollection ShowPostAUserParticipatedIn(string groupId, string memberId = "~",
            uint? start = null,
            uint? count = null,
            PostOrderType? order = null,
            PostCategory? category = PostCategory.Discussion,
            string modifiedSince = "")
        {
            RequiredActiveState();
            return InternalGetGroupPosts(ApiBase + "/people/" + memberId + "/group-memberships/" + groupId + "/posts", start, count, order, PostRole.Commenter, category, modifiedSince);
        }

        /// <summary>
        /// Returns the posts the user followed for the group identified by #{groupId}.
        /// Scopes:r_basicprofile or r_fullprofile
        /// </summary>        
        public PostCollection ShowPostAUserFollowing(string groupId, string memberId = "~",
            uint? start = null,
            uint? count = null,
            PostOrderType? order = null,
            PostCategory? category = PostCategory.Discussion,
            string modifiedSince = "")
        {
            RequiredActiveState();
            return InternalGetGroupPosts(ApiBase + "/people/" + memberId + "/group-memberships/" + groupId + "/posts", start, count, order, PostRole.Follower, category, modifiedSince);
        }

        /// <summary>
        /// Get a group post by its id.
        /// Scopes:r_basicprofile or r_fullprofile
        /// </summary>
        public LinkedInPost GetGroupPost(string postId)
        {
            RequiredActiveState();
            // The post id goes into the path as given, and the reply is parsed as LinkedInPost
            // with this component as parent.
            return JsonComponentUtil.LoadFromJson<LinkedInPost>(Get(ApiBase + "/posts/" + postId), this);
        }        

        /// <summary>
        /// Scopes:r_basicprofile or r_fullprofile
        /// </summary>
        public bool LikeAPost(string postId)
        {
            RequiredActiveState();
            // Liking sends a small XML body to the post's is-liked relation. The call returns true
            // whenever Post returns.
            Post(ApiBase + "/posts/" + postId + "/relation-to-viewer/is-liked", "<is-liked>true</is-liked>");
            return true;
        }

        /// <summary>
        /// Start Following a post.
        /// </summary>               
        public bool FollowAPost(string postId)
        {
            RequiredActiveState();
            // Following sends true to the post's is-following relation; UnFollowAPost sends false
            // to the same path.
            Post(ApiBase + "/posts/" + postId + "/relation-to-viewer/is-following", "<is-following>true</is-following>");
            return true;
        }

        /// <summary>
        /// Stop following a post.
        /// </summary>   
        public bool UnFollowAPost(string postId)
        {
            RequiredActiveState();
            Post(ApiBase + "/posts/" + postId + "/relation-to-viewer/is-following", "<is-following>false</is-following>");
            return true;
        }

        /// <summary>
        /// Stop "liking" a post.
        /// </summary>        
        public bool UnLikeAPost(string postId)
        {
            RequiredActiveState();
            Post(ApiBase + "/posts/" + postId + "/relation-to-viewer/is-liked", "{\"isLiked\":false}");
            return true;
        }

        /// <summary>
        /// Flag a post as inappropriate, misplaced, etc.
        /// </summary>      
        /// <param name="postFlagType">SHARE , DISCUSSION , PROMOTION , JOB</param>
        public bool FlagAPost(string postId, PostFlagType postFlagType)
        {
            RequiredActiveState();
            Post(ApiBase + "/posts/" + postId + "/category/code", "{\"code\":\"" + postFlagType.ToString().ToLower() + "\"}");
            return true;
        }

        /// <summary>
        /// Returns a single comment by its id.
        /// </summary>   
        public Comment ReadComment(string commentId)
        {
            RequiredActiveState();
            // The comment id goes into the path as given, and the reply is parsed as Comment with
            // this component as parent.
            return JsonComponentUtil.LoadFromJson<Comment>(Get(ApiBase + "/comments/" + commentId), this);
        }

        /// <summary>
        /// Returns all comments for post identified by #{postId}.
        /// </summary>
        public CommentCollection ReadComments(string postId, uint? start = null, uint? count = null, string modifiedSince = "")
        {                      
            RequestParameters requestParameters = new RequestParameters();
            if (start != null)
                requestParameters["start"] = start.ToString();
            if (count != null)
                requestParameters["count"] = count.ToString();
            if (!string.IsNullOrEmpty(modifiedSince))
                requestParameters["modifiedSince"] = modifiedSince;
            // Comments are read with an inline selector for the creator's name and picture, the
            // timestamp, the text, the relation to the viewer and the id. The same URL is then
            // stored by AppendPaging for later pages.
            LinkedinValues<CommentCollection> linkedinValues =
                JsonComponentUtil.LoadFromJson<LinkedinValues<CommentCollection>>(Get(ApiBase +
                                  "/posts/" + postId + "/comments:(creator:(first-name,last-name,picture-url),creation-timestamp,text,relation-to-viewer,id)?" + 
                        requestParameters.Text), this);
            AppendPaging(linkedinValues.Values, ApiBase + "/posts/" + postId + "/comments:(creator:(first-name,last-name,picture-url),creation-timestamp,text,relation-to-viewer,id)?" + requestParameters.Text, linkedinValues.ResultStart, linkedinValues.ResultCount, linkedinValues.Total);
            return linkedinValues.Values;
        }
        /// <summary></summary>
        public GroupBaseCollection ReadGroupSuggestions(string memberId = "~")
        {
            RequiredActiveState();
            // Uses a fixed selector of id, name and is-open-to-non-members for the member's group
            // suggestions, and unwraps the reply's values envelope.
            return JsonComponentUtil.LoadFromJson<LinkedinValues<GroupBaseCollection>>(Get(ApiBase + "/people/" + memberId + "/suggestions/groups:(id,name,is-open-to-non-members)"), this).Values;
        }        
        
        /// <summary>
        /// Removes a group from the group suggestions of a member.
        /// </summary>        
        public bool RemoveGroupSuggestion(string groupId, string memberId = "~")
        {
            RequiredActiveState();
            // Removes one suggestion with a DELETE under the member's suggestions, then returns
            // true whenever Delete returns.
            Delete(ApiBase + "/people/" + memberId + "/suggestions/groups/" + groupId,"");
            return true;
        }
       
		///<summary></summary>
        public PersonCollection GetConnections(string memberId, int? start, int? count, ConnectionModifyType? modified, string modifiedSince)
        {
            RequiredActiveState();

            RequestParameters requestParameters = new RequestParameters();
            if (start != null)
                requestParameters["start"] = start.ToString();
            if (count != null)
                requestParameters["count"] = count.ToString();
            // modified is sent as its enum name with its case unchanged, and a non-empty
            // modifiedSince goes out as modified-since.
            if (modified != null)
                requestParameters["modified"] = modified.ToString();
            if (!string.IsNullOrEmpty(modifiedSince))
                requestParameters["modified-since"] = modifiedSince;

            LinkedinValues<PersonCollection> connectionCollection =
                JsonComponentUtil.LoadFromJson<LinkedinValues<PersonCollection>>(Get(ApiBase + "/people/" + memberId + "/connections?" + requestParameters.Text), this);
            // AppendPaging runs before Parent is set. Both use connectionCollection.Values.
            AppendPaging(connectionCollection.Values, ApiBase + "/people/" + memberId + "/connections?" + requestParameters.Text, connectionCollection.ResultStart, connectionCollection.ResultCount, connectionCollection.Total);            
            ((ICloudComponent)connectionCollection.Values).Parent = this;
            return connectionCollection.Values;
        }

        public override void Sync()
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        protected override bool OpenInit()
        {
            // When OnBeforeOpen returns true, opening counts as successful without base
            // initialization or loading the profile, so UserProfile keeps its previous value.
            if (OnBeforeOpen())
                return true;
            // After base.OpenInit succeeds, the component is marked active before GetAccountInfo
            // runs. OnAfterOpen runs last.
            if (base.OpenInit())
            {
                _active = true;
                GetAccountInfo();
                OnAfterOpen();
                return true;
            }
            return false;
        }

        public override void Open()
        {
            try
            {
                // CantOpen and an already active component both return early. EndOpen runs in the
                // finally block on every exit, including exceptions.
                if (CantOpen)
                    return;
                BeginOpen();
                if (Active)
                    return;
                // When OpenInit succeeds, the component is marked active; OpenInit has loaded the
                // signed-in profile into UserProfile.
                if (OpenInit())
                {
                    _active = true;
                }
            }
            finally
            {
                EndOpen();
            }
        }

        /// <summary>
        /// Returns the field selector for a type, building and caching it on first use.
        /// </summary>
        public string GetFieldSelector(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            // Selectors are cached by type.FullName. Example: the first
            // GetFieldSelector(typeof(Person)) builds the selector with level 1, and later calls
            // return the stored string.
            if (FieldsList.ContainsKey(type.FullName))
                return FieldsList[type.FullName];
            FieldsList[type.FullName] = GetTypeFieldSelector(type, 1);
            return FieldsList[type.FullName];
        }

        protected override void ProcessErrors(CloudResponse response, Stream content, Exception originalException)
        {
            // The error body is first copied into a string stream, so it can be parsed and, if
            // parsing fails, quoted in the exception message.
            CloudStringStream errorStream = new CloudStringStream();
            content.CopyTo(errorStream);
            OAuthError error;
            try
            {
                error = JsonComponentUtil.LoadFromJson<OAuthError>(errorStream.StringData, null);
            }
            catch
            {
                // If the body does not parse as an OAuthError, a plain Exception carrying the HTTP
                // status and the raw body replaces the parse failure.
                throw new Exception(response.StatusCode + " : " + errorStream.StringData);
            }
            // Otherwise an OAuthException carries the error code and error, the message with its
            // description, and the request id, status and timestamp. Every path through this
            // method throws.
            throw new OAuthException(error.ErrorCode + "\n" + error.Error, error.Message + "\nDescription:" + error.ErrorDescription, error.RequestId, error.Status, error.TimeStamp);
        }

        /// <summary>
        /// Turns a tree of data-contract member names into a parenthesized selector, recursing into
        /// nested lists. Example: members id, _raw and location, where location has the child
        /// country, give "(id,location:(country))" with each name passed through
        /// CloudBase.ComputeStart; _raw is skipped.
        /// </summary>
        internal static string FieldSelectorFromMembers(DataContractList value)
        {
            StringBuilder returnValue = new StringBuilder();
            returnValue.Append("(");
            foreach (KeyValuePair<string, object> dataContractList in value)
            {
                // Names starting with '_' are left out. Key[0] requires a non-empty key, so an
                // empty name throws IndexOutOfRangeException.
                if (dataContractList.Key[0] != '_')
                {
                    // A length above 1 means a field already follows the opening parenthesis, so a
                    // comma is needed; the first field gets none.
                    if (returnValue.Length > 1)
                        returnValue.Append(",");
                    if (dataContractList.Value is DataContractList)
                    {
                        returnValue.Append(CloudBase.ComputeStart(dataContractList.Key) + ":");
                        returnValue.Append(FieldSelectorFromMembers((DataContractList)dataContractList.Value));
                    }
                    else
                        returnValue.Append(CloudBase.ComputeStart(dataContractList.Key));
                }
            }
            returnValue.Append(")");
            return returnValue.ToString();
        }

        /// <summary>
        /// <para>Employers can post a job to their LinkedIn careers pages and
        /// the LinkedIn job site.</para>
        /// Scope: rw_jobs
        /// </summary>        
        public void PostAJob(PostAJobRequest request)
        {
            // A null request throws ArgumentNullException. Otherwise the request is serialized as
            // JSON and posted to the jobs path, and the reply is ignored.
            if (request == null)
                throw new ArgumentNullException("request");
            Post(ApiBase + "/jobs", JsonComponentUtil.GetJsonFrom<PostAJobRequest>(request, true));
        }

        /// <summary>
        /// Returns the field selector for a particular type
        /// </summary>        
        internal static string GetTypeFieldSelector(Type type, int level)
        {
            // level is passed through to GetDataContractMembersLists; GetFieldSelector always uses
            // 1.
            return FieldSelectorFromMembers(JsonComponentUtil.GetDataContractMembersLists(type, level));
        }

        /// <summary>
        /// Returns or sets the amount of records any returned method from a search or collection action can return.
        /// Default value is 20.
        /// </summary>
        public int DefaultPageCount
        {
            // GetUpdateList, SearchForPeople and SearchForCompany read this as the fallback count
            // after a cast to uint, so a negative value wraps: -1 becomes 4294967295.
            get { return _iDefaultPageCount; }
            set { _iDefaultPageCount = value; }
        }
        public CursorLoadType LoadType
        {
            get { return _loadType; }
            set
            {
                // None is rejected with NotSupportedException, which leaves the previous load type
                // in place.
                if (value == CursorLoadType.None)
                    throw new NotSupportedException();
                _loadType = value;
            }
        }

        /// <summary>
        /// The Company method returns details about companies as they are represented on LinkedIn. 
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public Company GetCompanyById(string companyId)
        {
            // companyId must be non-empty. The Company selector from GetFieldSelector follows a
            // ':' in the path.
            if (string.IsNullOrEmpty(companyId))
                throw new ArgumentNullException("companyId");
            return JsonComponentUtil.LoadFromJson<Company>(
                Get(ApiBase + "/companies/" + companyId + ":" + GetFieldSelector(typeof(Company))), this);
        }

        /// <summary>
        /// Share an update on the authenticated user's profile.
        /// </summary>
        /// <param name="comment"></param>
        /// <param name="title"></param>
        /// <param name="submittedUrl"></param>
        /// <param name="submittedImageUrl"></param>
        /// <param name="description"></param>
        /// <param name="visibility"></param>
        public ShareResponse Share(string comment, string title, string submittedUrl, string submittedImageUrl = null, string description = null, ShareVisibility visibility = ShareVisibility.Anyone)
        {
          
            // ShareRequest's constructor must create Content and Visibility, because their members
            // are set directly.
            ShareRequest request = new ShareRequest();
            request.Comment = comment;
            request.Content.Title = title;
            request.Content.SubmittedImageUrl = submittedImageUrl;
            request.Content.SubmittedUrl = submittedUrl;
            request.Content.Description = description;
            // Any visibility other than Anyone is sent as connections-only.
            request.Visibility.Code = visibility == ShareVisibility.Anyone ? "anyone" : "connections-only";

            // The share is posted as JSON to the caller's shares path, and the reply is parsed as
            // ShareResponse with this component as parent.
            return JsonComponentUtil.LoadFromJson<ShareResponse>
                (Post(ApiBase + "/people/~/shares", JsonComponentUtil.GetJsonFrom<ShareRequest>(request, true)),
                this);
        }
        #endregion Methods
    }
}
