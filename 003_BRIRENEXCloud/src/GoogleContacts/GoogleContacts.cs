/*
 * Connects to the Google Contacts feed API over OAuth 2.0 and reads and writes contact groups and
 * contacts. The constructor gives an OAuth authenticator its step-tagged parameters and hooks
 * BeforeGetAuthTokens, so InternalBeforeGetOAuth performs the code-for-token exchange and stores
 * the tokens in the authenticator's Values; InternalRefreshAccess later trades the stored refresh
 * token for a new access token. Reads fetch JSON feeds, deserialize them into the data-contract
 * classes at the bottom, attach this object as their parent and cache the lists in Groups and
 * Contacts until ReloadAll clears them. Writes send Atom XML entries built by hand in GetGroupData
 * and GetContactData, with headers chosen by the GetMy...RequestInfo helpers. Every remote call
 * turns a CloudWebException into a new one carrying the message parsed from the service's JSON
 * error body.
 */
using System;
using System.Collections.Generic;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Base;
using System.Net;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security;
using BRIRENEX.Cloud.GoogleDrive;
using BRIRENEX.Cloud.GoogleCalendar;

namespace BRIRENEX.Cloud.GoogleContacts
{
    /// <summary>
    /// The main gateway class in order to connect to Google Contacts resources.
    /// It lets the users to communicate with Google Contacts API
    /// </summary>
    [DesignTimeVisible(true)]// Required if you want to put the class in Toolbox
    [ToolboxBitmap(typeof(GoogleContacts))]
    public class GoogleContacts : CloudOAuthBase
    {
        /// <summary>
        /// Base of every feed URL; each request appends "groups/..." or "contacts/..." plus query
        /// options such as alt=json and v=3.0, so responses come back as JSON even though request
        /// bodies are Atom XML.
        /// </summary>
        private readonly string Command = @"https://www.google.com/m8/feeds/";

        public GoogleContacts()
        {
            // Scopes are joined with "+" when rendered; with only one scope the separator matters
            // only if more are added.
            ScopeCollection Scopes = new ScopeCollection();
            Scopes.Add("https://www.google.com/m8/feeds");
            Scopes.ScopeSeparator = "+";

            // Each parameter is tagged with the request step it belongs to, which is why names
            // such as client_id and redirect_uri appear once per step. Brace-wrapped values like
            // {APPLICATION_KEY} or {VALUE:code} are placeholders left to the OAuth class to
            // substitute.
            OAuthInitParamCollection Params = new OAuthInitParamCollection();
            // Authentication-step parameters make up the authorization request sent to
            // AuthorizationUrl: response_type=code asks for an authorization code, and
            // access_type=offline with approval_prompt=force make the service return a refresh
            // token, which InternalRefreshAccess depends on.
            Params.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("response_type", new OAuthInitParam("", "code", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("state", new OAuthInitParam("", "profile", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("approval_prompt", new OAuthInitParam("", "force", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("access_type", new OAuthInitParam("", "offline", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("hl", new OAuthInitParam("", "en", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("scope", new OAuthInitParam("", "{SCOPETEXT}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            // GetAuthTokens-step parameters make up the form body of the code exchange; because of
            // the handler hooked below, that body reaches InternalBeforeGetOAuth as its url
            // argument.
            Params.Add("code", new OAuthInitParam("", "{VALUE:code}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("client_secret", new OAuthInitParam("", "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("grant_type", new OAuthInitParam("", "authorization_code", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            // Parameters for the AuthenticationHeaderRequest step, filled from stored values and
            // the application key.
            Params.Add("access_token", new OAuthInitParam("", "{VALUE:access_token}", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("key", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
            Params.Add("access_token", new OAuthInitParam("", "{access_token}", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));

            // The authenticator is built from the parameter and scope sets above; the properties
            // set on the following lines configure it afterwards.
            _authenticator = new OAuth(this, OAuthVersion.V2, Params, Scopes);
            this.Authenticator.CallBackUrl = "http://127.0.0.1/";
            this.Authenticator.AuthorizationUrl = "https://accounts.google.com/o/oauth2/auth";
            // With this hook the token exchange is performed by InternalBeforeGetOAuth, which sets
            // handled to true once the tokens are stored.
            this.Authenticator.BeforeGetAuthTokens += InternalBeforeGetOAuth;
        } 

        /// <summary>
        /// List of last acquired Google Contacts groups.
        /// </summary>
        [Browsable(false)]
        public List<Group> Groups 
        {
            // Written only by GetGroups and cleared by ReloadAll, so it is null before the first
            // GetGroups call and after Close or Refresh.
            get;
            private set;
        }

        /// <summary>
        /// List of last acquired Google Contacts contacts.
        /// </summary>
        [Browsable(false)]
        public List<Contact> Contacts
        {
            // Written only by GetContacts and cleared by ReloadAll, so it is null before the first
            // GetContacts call and after Close or Refresh.
            get;
            private set;
        }

        /// <summary>
        /// Posts a refresh_token grant to the token endpoint using the application key and secret
        /// plus the stored refresh token, then overwrites the access token, token type, id token
        /// and lifetime in Values. The refresh token itself is not rewritten, so the same one is
        /// reused on later refreshes. Any exception, from the request or from parsing, yields false
        /// instead of propagating.
        /// </summary>
        protected override bool InternalRefreshAccess()
        {
            try
            {
                RequestParameters Parameters = new RequestParameters();
                Parameters["client_id"] = this.Authenticator.OAuthApplication.Key;
                Parameters["client_secret"] = this.Authenticator.OAuthApplication.Secret;
                Parameters["refresh_token"] = this.Authenticator.GetValues("refresh_token");
                Parameters["grant_type"] = "refresh_token";

                // DontSendAuthorization keeps the current, possibly expired, access token off this
                // request; the body is the form-encoded text of the parameters above.
                string tokenResp = this.Post(@"https://accounts.google.com/o/oauth2/token", Parameters.Text, new HttpRequestInfo() { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" });
                OAuthToken ResponseToken = tokenResp.LoadFromJson<OAuthToken>(this);

                // These keys mirror the ones InternalBeforeGetOAuth writes; the request-info
                // helpers read "access_token" from here for the Authorization header.
                this.Authenticator.Values["access_token"] = ResponseToken.AccessToken;
                this.Authenticator.Values["token_Type"] = ResponseToken.TokenType;
                this.Authenticator.Values["id_token"] = ResponseToken.IdToken;
                this.Authenticator.Values["expires_in"] = ResponseToken.ExpiresIn.ToString();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Handles the authenticator's token-exchange step: the prepared parameter string, minus
        /// its first character, is posted as a form body to the token endpoint, and the JSON reply
        /// is parsed into an OAuthToken whose fields are stored in the sender's Values. Unlike
        /// InternalRefreshAccess, failures are not caught here and propagate to the authenticator.
        /// </summary>
        protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
        {
            string tokenResp = this.Post(@"https://accounts.google.com/o/oauth2/token", url.Substring(1), new HttpRequestInfo() { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" });
            OAuthToken ResponseToken = tokenResp.LoadFromJson<OAuthToken>(this);

            ((OAuth)sender).Values["access_token"] = ResponseToken.AccessToken;
            ((OAuth)sender).Values["refresh_token"] = ResponseToken.RefreshToken;
            ((OAuth)sender).Values["token_Type"] = ResponseToken.TokenType;
            ((OAuth)sender).Values["id_token"] = ResponseToken.IdToken;
            ((OAuth)sender).Values["expires_in"] = ResponseToken.ExpiresIn.ToString();

            // Signals to the authenticator that the tokens are already stored and its own exchange
            // must not run.
            handled = true;
        }

        /// <summary>
        /// Obtains a list of all acquired Google Contacts groups.
        /// </summary>
        public List<Group> GetGroups()
        {
            // Fetches the whole group feed in a single request with max-results=5000; no further
            // pages are read.
            try
            {
                String FeedXML = Get(Command + "groups/default/full?alt=json&max-results=5000&v=3.0");
                RequiredActiveState();

                // The feed is deserialized without a parent, then GetClient attaches this object;
                // the group list sits under the feed's Items.
                GoogleGroups groups = FeedXML.LoadFromJson<GoogleGroups>(null);
                GetClient(groups, this);
                Groups = groups.Groups.Items;
                return Groups;
            }
            catch (CloudWebException ex)
            {
                // Only the message from the service's JSON error body is carried into the new
                // exception; if that body cannot be parsed, the parse error surfaces instead.
                throw new CloudWebException(ex.Response.LoadFromJson<GoogleApiErrorResponse>(null).Error.Message);
            }
        }

        /// <summary>
        /// Obtains a list of all acquired Google Contacts contacts.
        /// </summary>
        public List<Contact> GetContacts()
        {
            try
            {
                // Same flow as GetGroups: one request for up to 5000 contacts, deserialize, attach
                // this object as parent, cache and return the list.
                String FeedXML = Get(Command + "contacts/default/full?alt=json&max-results=5000&v=3.0");
                RequiredActiveState();

                Contacts contacts = FeedXML.LoadFromJson<Contacts>(null);
                GetClient(contacts, this);
                Contacts = contacts.Items.ContactItems;
                return Contacts;
            }
            catch (CloudWebException ex)
            {
                throw new CloudWebException(ex.Response.LoadFromJson<GoogleApiErrorResponse>(null).Error.Message);
            }
        }

        /// <summary>
        /// Closes an established connection with cloud files service and releases all allocated 
        /// system resources. 
        /// </summary>
        public override void Close()
        {
            // Cached lists are cleared before the base class closes the connection.
            ReloadAll();
            base.Close();
        }

        /// <summary>
        /// Drops both cached lists; the next use needs GetGroups or GetContacts to load them again.
        /// </summary>
        public void ReloadAll()
        {
            Groups = null;
            Contacts = null;
        }

        /// <summary>
        /// Refresh only clears the caches and does not fetch anything; callers must request the
        /// lists again.
        /// </summary>
        public override void Refresh()
        {
            ReloadAll();
        }

        /// <summary>
        /// When OnBeforeOpen returns true, opening counts as successful without running the base
        /// initialisation or setting _active. Otherwise the base initialisation runs and, on
        /// success, the component is marked active and the after-open notification raised.
        /// </summary>
        protected override bool OpenInit()
        {
            if (OnBeforeOpen())
                return true;

            if (base.OpenInit())
            {
                _active = true;
                OnAfterOpen();
                _active = true;
                return true;
            } 
            else
                return false;
        }
      
        /// <summary>
        /// EndOpen sits in finally, so it runs on every exit path, including the early returns and
        /// any exception from OpenInit.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (CantOpen) return;
                BeginOpen();

                if (Active) return;

                if (OpenInit())
                    _active = true;
            } 
            finally
            {
                EndOpen();
            }
        }

        /// <summary>
        /// Headers for plain authorised requests such as AddGroup and AddContact: the stored access
        /// token goes into Authorization as is, and the Atom content type matches the XML bodies
        /// built by GetGroupData and GetContactData.
        /// </summary>
        protected HttpRequestInfo GetMyRequestInfo()
        {
            return new HttpRequestInfo()
            {
                Headers = { { "Authorization", this.Authenticator.GetValues("access_token") } },
                ContentType = "application/atom+xml"
            };
        }

        /// <summary>
        /// Deletes go out as POST with X-HTTP-Method-Override set to DELETE; If-Match "*" makes the
        /// request apply whatever the entry's current version is.
        /// </summary>
        protected HttpRequestInfo GetMyDeleteRequestInfo()
        {
            return new HttpRequestInfo()
            {
                ContentType = "application/atom+xml",
                Headers = {
                    { "Authorization", this.Authenticator.GetValues("access_token") },
                    { "If-Match", @"*" },
                    { "X-HTTP-Method-Override", @"DELETE" }
                }
            };
        }

        /// <summary>
        /// Headers for updates; If-Match "*" lets the PUT overwrite the entry regardless of its
        /// current version.
        /// </summary>
        protected HttpRequestInfo GetMyPutRequestInfo()
        {
            return new HttpRequestInfo()
            {
                ContentType = "application/atom+xml",
                Headers = {
                    { "Authorization", this.Authenticator.GetValues("access_token") },
                    { "If-Match", @"*" },
                }
            };
        }

        /// <summary>
        /// Same authorisation and If-Match headers as updates, but with an image content type for
        /// binary bodies.
        /// </summary>
        protected HttpRequestInfo GetMyUploadRequestInfo()
        {
            return new HttpRequestInfo()
            {
                ContentType = "image/*",
                Headers =
                {
                    { "Authorization", this.Authenticator.GetValues("access_token") },
                    { "If-Match", @"*" },
                }
            };
        }

        /// <summary>
        /// Adds a new group to the Google Contacts.
        /// </summary>
        /// <param name="group">New group item to be added to Google Contacts.</param>
        /// <returns>Returns a new created group item for this cloud.</returns>
        public Group AddGroup(Group group)
        {
            // The created group is returned parsed from the JSON reply; it is not added to the
            // cached Groups list.
            String Url = Command + "groups/default/full?alt=json&v=3.0";
            try
            {
                return Post(Url, GetGroupData(group), GetMyRequestInfo()).LoadFromJson<Group>(null);
            }
            catch (CloudWebException ex)
            {
                throw new CloudWebException(ex.Response.LoadFromJson<GoogleApiErrorResponse>(null).Error.Message);
            }
        }

        /// <summary>
        /// Updates the specified group and applies changes to the Google Contacts.
        /// </summary>
        /// <param name="group">Changed group item to be uploaded to Google Contacts.</param>
        /// <returns>Returns a new updated group item for this cloud.</returns>
        public Group UpdateGroup(Group group)
        {
            // The entry key is the part of the group ID after its last '/'; for an ID "a/b/6f" the
            // URL uses "6f". An ID with no '/' gives LastIndexOf -1, so the whole ID is used; a
            // null ID throws before the try block.
            String Url = Command + "groups/default/full/" + Tools.UrlEncode(group.ID.Value.Substring(group.ID.Value.LastIndexOf('/') + 1)) + "?alt=json&v=3.0";

            try
            {
                // Sent as PUT with If-Match "*"; the updated group comes back as JSON. The cached
                // Groups list is left unchanged.
                return Put(Url, GetGroupData(group), GetMyPutRequestInfo()).LoadFromJson<Group>(null);
            }
            catch (CloudWebException ex)
            {
                throw new CloudWebException(ex.Response.LoadFromJson<GoogleApiErrorResponse>(null).Error.Message);
            }
        }

        /// <summary>
        /// Deletes the specified group item from this cloud.
        /// </summary>
        /// <param name="group">Group item to be deleted from Google Contacts.</param>
        public void DeleteGroup(Group group)
        {
            try
            {
                // The URL uses the same last-segment rule as UpdateGroup; the request body is the
                // group entry even though the method override turns the POST into a delete.
                String Url = Command + "groups/default/full/" + Tools.UrlEncode(group.ID.Value.Substring(group.ID.Value.LastIndexOf('/') + 1)) + "?alt=json&v=3.0";
                Post(Url, GetGroupData(group), GetMyDeleteRequestInfo());
            }
            catch (CloudWebException ex)
            {
                throw new CloudWebException(ex.Response.LoadFromJson<GoogleApiErrorResponse>(null).Error.Message);
            }
        }

        /// <summary>
        /// Adds the specified contact to the Google Contacts.
        /// </summary>
        /// <param name="contact">Contact to be added to the Google Contacts.</param>
        /// <returns>Returns a new created contact item for this cloud.</returns>
        public Contact AddContact(Contact contact)
        {
            try
            {
                // The new contact's Atom entry is posted to the contacts feed and the created
                // contact returned from the JSON reply; the cached Contacts list is not updated.
                String Url = Command + "contacts/default/full?alt=json&v=3.0";
                return Post(Url, GetContactData(contact), this.GetMyRequestInfo()).LoadFromJson<Contact>(null);
            }
            catch (CloudWebException ex)
            {
                throw new CloudWebException(ex.Response.LoadFromJson<GoogleApiErrorResponse>(null).Error.Message);
            }
        }

        /// <summary>
        /// Updates the specified contact and applies changes to the Google Contacts.
        /// </summary>
        /// <param name="contact">Changed contact item to be uploaded to Google Contacts.</param>
        /// <returns>Returns a new updated contact item for this cloud.</returns>
        public Contact UpdateContact(Contact contact)
        {
            // Contacts expose their identifier as Id, not ID; the key is again the text after the
            // last '/', and a null Id throws before the try block.
            String Url = Command + "contacts/default/full/" + Tools.UrlEncode(contact.Id.Value.Substring(contact.Id.Value.LastIndexOf('/') + 1)) + "?alt=json&v=3.0";

            try
            {
                return Put(Url, GetContactData(contact), GetMyPutRequestInfo()).LoadFromJson<Contact>(null);
            }
            catch (CloudWebException ex)
            {
                throw new CloudWebException(ex.Response.LoadFromJson<GoogleApiErrorResponse>(null).Error.Message);
            }
        }

        /// <summary>
        /// Deletes the specified contact from this cloud. The contact entry parameter must 
        /// be populated with the URI of the entry to delete.
        /// </summary>
        /// <param name="contact">Contact to be deleted from Google Contacts.</param>
        public void DeleteContact(Contact contact)
        {
            // Built outside the try, so a missing Id surfaces as its own exception rather than a
            // CloudWebException.
            String Url = Command + "contacts/default/full/" + Tools.UrlEncode(contact.Id.Value.Substring(contact.Id.Value.LastIndexOf('/') + 1)) + "?alt=json&v=3.0";

            try
            {
                Post(Url, GetContactData(contact), GetMyDeleteRequestInfo());
            }
            catch (CloudWebException ex)
            {
                throw new CloudWebException(ex.Response.LoadFromJson<GoogleApiErrorResponse>(null).Error.Message);
            }
        }

        /// <summary>
        /// Only the group's title is sent, taken from Summary; because that getter always yields an
        /// object, an unset title becomes an empty title element.
        /// </summary>
        protected string GetGroupData(Group Item)
        {
            return String.Format(@"<?xml version=""1.0"" encoding=""UTF-8""?><entry xmlns=""http://www.w3.org/2005/Atom"" xmlns:gContact=""http://schemas.google.com/contact/2008#group"" xmlns:batch=""http://schemas.google.com/gdata/batch"" xmlns:gd=""http://schemas.google.com/g/2005""><category scheme=""http://schemas.google.com/g/2005#kind"" term=""http://schemas.google.com/contact/2008#group""/><title type=""text"">{0}</title></entry>", EscapeXml(Item.Summary.Value));
        }

        protected string GetContactData(Contact item)
        {
            // Builds the contact entry by string concatenation, passing every user value through
            // EscapeXml. The id element carries the last segment of the contact's Id, or nothing
            // when Id is null, as for a new contact. Notes, name parts, nickname, organization and
            // address parts are dereferenced without null checks, so those objects must exist on
            // the contact.
            string s = String.Format(@"<?xml version=""1.0"" encoding=""UTF-8""?><entry xmlns=""http://www.w3.org/2005/Atom"" xmlns:gContact=""http://schemas.google.com/contact/2008"" xmlns:batch=""http://schemas.google.com/gdata/batch"" xmlns:gd=""http://schemas.google.com/g/2005""><id>http://www.google.com/m8/feeds/contacts/default/base/{0}</id>", EscapeXml(item.Id == null ? "" : item.Id.Value.Substring(item.Id.Value.LastIndexOf('/') + 1)));

            // Notes are written into the Atom content element only when non-empty.
            if (item.Notes.Value != "")
                s += @"<content>" + EscapeXml(item.Notes.Value) + @"</content>";

            // The name element is written only when at least one part is non-empty, and then each
            // part only if it is non-empty; MiddleName maps to additionalName.
            if (item.Name.GivenName.Value != "" || item.Name.NamePrefix.Value != "" ||
                item.Name.FullName.Value != "" || item.Name.MiddleName.Value != "" ||
                item.Name.FamilyName.Value != "" || item.Name.NameSuffix.Value != "")
            {
                s += @"<gd:name>";
                if (item.Name.FullName.Value != "")
                    s += @"<gd:fullName>" + EscapeXml(item.Name.FullName.Value) + @"</gd:fullName>";

                if (item.Name.NamePrefix != null && item.Name.NamePrefix.Value != "")
                    s += @"<gd:namePrefix>" + EscapeXml(item.Name.NamePrefix.Value) + @"</gd:namePrefix>";

                if (item.Name.GivenName != null && item.Name.GivenName.Value != "")
                    s += @"<gd:givenName>" + EscapeXml(item.Name.GivenName.Value) + @"</gd:givenName>";

                if (item.Name.MiddleName != null && item.Name.MiddleName.Value != "")
                    s += @"<gd:additionalName>" + EscapeXml(item.Name.MiddleName.Value) + @"</gd:additionalName>";

                if (item.Name.FamilyName != null && item.Name.FamilyName.Value != "")
                    s += @"<gd:familyName>" + EscapeXml(item.Name.FamilyName.Value) + @"</gd:familyName>";

                if (item.Name.NameSuffix != null && item.Name.NameSuffix.Value != "")
                    s += @"<gd:nameSuffix>" + EscapeXml(item.Name.NameSuffix.Value) + @"</gd:nameSuffix>";

                s += "</gd:name>";
            }

            if (item.NickName.Value != "")
                s += @"<gContact:nickname>" + EscapeXml(item.NickName.Value) + @"</gContact:nickname>";

            // Dates on or before 1 January 1753, including the DateTime default, are treated as no
            // birthday; otherwise the date is written as yyyy-MM-dd, for example 7 May 1990
            // becomes 1990-05-07.
            if (item.Birthday.Date > new DateTime(1753, 1, 1))
                s = s + @"<gContact:birthday when=""" + item.Birthday.Date.ToString(@"yyyy-MM-dd") + @"""/>";

            // Only the first organization is sent, always with the "other" rel, and it is omitted
            // when both company name and job title are empty.
            if (item.Organization.Count > 0)
            {
                Organization org = (Organization)item.Organization[0];

                if (org.CompanyName.Value != "" || org.JobTitle.Value != "")
                {
                    s += @"<gd:organization rel=""http://schemas.google.com/g/2005#other"">";
                    if (org.CompanyName.Value != "")
                        s += @"<gd:orgName>" + EscapeXml(org.CompanyName.Value) + @"</gd:orgName>";
                    if (org.JobTitle.Value != "")
                        s += @"<gd:orgTitle>" + EscapeXml(org.JobTitle.Value) + @"</gd:orgTitle>";
                    s += @"</gd:organization>";
                }
            }   

            // The flag lets at most one email carry primary="true": with emails A and B both
            // marked primary, only A is flagged. Type and strPrimary are reused by every loop
            // below.
            bool bPrimaryEmailAssigned = false;
            string type, strPrimary;

            for (int i = 0; i < item.Email.Count; i++)
            {
                // Work maps to the work rel, Custom to a label holding CustomType, and every other
                // type to the home rel.
                switch (item.Email[i].Type)
                {
                    case GFieldType.Work:
                        type = @"rel=""http://schemas.google.com/g/2005#work""";
                        break;
                    case GFieldType.Custom:
                        type = @"label=""" + EscapeXml(item.Email[i].CustomType) + @"""";
                        break;
                    default:
                        type = @"rel=""http://schemas.google.com/g/2005#home""";
                        break;
                };
                if (item.Email[i].Primary == true && bPrimaryEmailAssigned == false)
                {
                    strPrimary = @"primary=""true""";
                    bPrimaryEmailAssigned = true;
                }
                else
                    strPrimary = "";

                s = s + @"<gd:email " + type + @" address=""" + EscapeXml(item.Email[i].Address) + @""" " + strPrimary + @"/>";
            }

            // Instant-messenger entries have no primary handling; the protocol comes from the
            // type, a Custom type uses CustomType as the protocol value, and the rel is always
            // "other".
            for (int i = 0; i < item.InstantMessenger.Count; i++)
            {
                switch (item.InstantMessenger[i].Type)
                {
                    case GIMType.AIM:
                        type = @"protocol=""http://schemas.google.com/g/2005#AIM""";
                        break;
                    case GIMType.Yahoo:
                        type = @"protocol=""http://schemas.google.com/g/2005#YAHOO""";
                        break;
                    case GIMType.Skype:
                        type = @"protocol=""http://schemas.google.com/g/2005#SKYPE""";
                        break;
                    case GIMType.GQ:
                        type = @"protocol=""http://schemas.google.com/g/2005#GQ""";
                        break;
                    case GIMType.MSN:
                        type = @"protocol=""http://schemas.google.com/g/2005#MSN""";
                        break;
                    case GIMType.ICQ:
                        type = @"protocol=""http://schemas.google.com/g/2005#ICQ""";
                        break;
                    case GIMType.Jabber:
                        type = @"protocol=""http://schemas.google.com/g/2005#JABBER""";
                        break;
                    case GIMType.Custom:
                        type = @"protocol=""" + EscapeXml(item.InstantMessenger[i].CustomType) + @"""";
                        break;
                    default:
                        type = @"protocol=""http://schemas.google.com/g/2005#GOOGLE_TALK""";
                        break;
                };

                s = s + @"<gd:im address=""" + EscapeXml(item.InstantMessenger[i].ID) + @""" " + type + @" rel=""http://schemas.google.com/g/2005#other""/>";
            }

            // Resetting the flag gives phones their own single primary, independent of the emails.
            bPrimaryEmailAssigned = false;

            for (int i = 0; i < item.Phone.Count; i++)
            {
                // Work, Home and Main have their own rels, Custom becomes a label, and any other
                // type is written as mobile.
                switch (item.Phone[i].Type)
                {
                    case GPhoneType.Work:
                        type = @"rel=""http://schemas.google.com/g/2005#work""";
                        break;
                    case GPhoneType.Home:
                        type = @"rel=""http://schemas.google.com/g/2005#home""";
                        break;
                    case GPhoneType.Main:
                        type = @"rel=""http://schemas.google.com/g/2005#main""";
                        break;
                    case GPhoneType.Custom:
                        type = @"label=""" + EscapeXml(item.Phone[i].CustomType) + @"""";
                        break;
                    default:
                        type = @"rel=""http://schemas.google.com/g/2005#mobile""";
                        break;
                };

                if (item.Phone[i].Primary == true && bPrimaryEmailAssigned == false)
                {
                    strPrimary = @"primary=""true""";
                    bPrimaryEmailAssigned = true;
                }
                else
                    strPrimary = "";

                s = s + @"<gd:phoneNumber " + type + " " + strPrimary + ">" + EscapeXml(item.Phone[i].Number) + @"</gd:phoneNumber>";
            }

            // Reset again so postal addresses get their own single primary.
            bPrimaryEmailAssigned = false;
            for (int i = 0; i < item.PostalAddress.Count; i++)
            {
                switch (item.PostalAddress[i].Type)
                {
                    case GFieldType.Work:
                        type = @"rel=""http://schemas.google.com/g/2005#work""";
                        break;
                    case GFieldType.Custom:
                        type = @"label=""" + EscapeXml(item.PostalAddress[i].CustomType) + @"""";
                        break;
                    default:
                        type = @"rel=""http://schemas.google.com/g/2005#home""";
                        break;
                };

                if (item.PostalAddress[i].Primary == true && bPrimaryEmailAssigned == false)
                {
                    strPrimary = @"primary=""true""";
                    bPrimaryEmailAssigned = true;
                }
                else
                    strPrimary = "";

                // Each address part is written only if non-empty, in the order street,
                // neighborhood, pobox, postcode, city, region, country; an address with all parts
                // empty still produces an empty element.
                s = s + @"<gd:structuredPostalAddress " + type + " " + strPrimary + ">";
                if (item.PostalAddress[i].Street.Value != "")
                    s = s + @"<gd:street>" + EscapeXml(item.PostalAddress[i].Street.Value) + @"</gd:street>";
                if (item.PostalAddress[i].Neighborhood.Value != "")
                    s = s + @"<gd:neighborhood>" + EscapeXml(item.PostalAddress[i].Neighborhood.Value) + @"</gd:neighborhood>";
                if (item.PostalAddress[i].POBox.Value != "")
                    s = s + @"<gd:pobox>" + EscapeXml(item.PostalAddress[i].POBox.Value) + @"</gd:pobox>";
                if (item.PostalAddress[i].PostCode.Value != "")
                    s = s + @"<gd:postcode>" + EscapeXml(item.PostalAddress[i].PostCode.Value) + @"</gd:postcode>";
                if (item.PostalAddress[i].City.Value != "")
                    s = s + @"<gd:city>" + EscapeXml(item.PostalAddress[i].City.Value) + @"</gd:city>";
                if (item.PostalAddress[i].Region.Value != "")
                    s = s + @"<gd:region>" + EscapeXml(item.PostalAddress[i].Region.Value) + @"</gd:region>";
                if (item.PostalAddress[i].Country.Value != "")
                    s = s + @"<gd:country>" + EscapeXml(item.PostalAddress[i].Country.Value) + @"</gd:country>";
                s = s + @"</gd:structuredPostalAddress>";
            }

            for (int i = 0; i < item.Relation.Count; i++)
            {
                // Named relation types map to lowercase rels, Custom becomes a label, and anything
                // else is written as partner.
                switch (item.Relation[i].Type)
                {
                    case GRelationType.Spouse:
                        type = @"rel=""spouse""";
                        break;
                    case GRelationType.Child:
                        type = @"rel=""child""";
                        break;
                    case GRelationType.Mother:
                        type = @"rel=""mother""";
                        break;
                    case GRelationType.Father:
                        type = @"rel=""father""";
                        break;
                    case GRelationType.Parent:
                        type = @"rel=""parent""";
                        break;
                    case GRelationType.Brother:
                        type = @"rel=""brother""";
                        break;
                    case GRelationType.Sister:
                        type = @"rel=""sister""";
                        break;
                    case GRelationType.Custom:
                        type = @"label=""" + EscapeXml(item.Relation[i].CustomType) + @"""";
                        break;
                    default:
                        type = @"rel=""partner""";
                        break;
                };

                s = s + @"<gContact:relation " + type + ">" + EscapeXml(item.Relation[i].Name) + @"</gContact:relation>";
            }

            // Each user-defined field becomes one element whose key and value are escaped into
            // attributes.
            for (int i = 0; i < item.UserDefinedField.Count; i++)
                s = s + @"<gContact:userDefinedField key=""" + EscapeXml(item.UserDefinedField[i].Key) + @""" value=""" + EscapeXml(item.UserDefinedField[i].Value) + @"""/>";

            for (int i = 0; i < item.Website.Count; i++)
            {
                // Profile, Blog and Work map to their rels, Custom becomes a label, and any other
                // type falls back to home-page.
                switch (item.Website[i].Type)
                {
                    case GWebsiteType.Profile:
                        type = @"rel=""profile""";
                        break;
                    case GWebsiteType.Blog:
                        type = @"rel=""blog""";
                        break;
                    case GWebsiteType.Work:
                        type = @"rel=""work""";
                        break;
                    case GWebsiteType.Custom:
                        type = @"label=""" + EscapeXml(item.Website[i].CustomType) + @"""";
                        break;
                    default:
                        type = @"rel=""home-page""";
                        break;
                };

                s = s + @"<gContact:website href=""" + EscapeXml(item.Website[i].URL) + @""" " + type + @"/>";
            }

            // Group memberships are written by reference, using each GroupInfo ID as the href.
            for (int i = 0; i < item.GroupInfo.Count; i++)
                s = s + @"<gContact:groupMembershipInfo href=""" + EscapeXml(item.GroupInfo[i].ID) + @"""/>";

            s = s + @"</entry>";

            return s;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, and SecurityElement.Escape replaces
        /// &lt;, &gt;, &amp;, double and single quotes with entities, so values are safe in both
        /// element text and quoted attributes.
        /// </summary>
        private static string EscapeXml(object value)
        {
            return SecurityElement.Escape(Convert.ToString(value));
        }
     
        /// <summary>
        /// Assigns the parent only when the component implements IGoogleContactsComponent; other
        /// objects are left untouched.
        /// </summary>
        internal void GetClient(Object component, Object parent)
        {
            if (component is IGoogleContactsComponent)
                ((IGoogleContactsComponent)component).Parent = parent;
        }
    }

    /// <summary>
    /// Represents a Feed item for Google Contacts Groups communication.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GoogleGroups : GoogleContactsItemBase
    {
        /// <summary>
        /// Maps the JSON "feed" object; GetGroups reads the group list from its Items.
        /// </summary>
        [DataMember(Name = "feed", IsRequired = false)]
        public Feed Groups { get; set; }
    }

    /// <summary>
    /// Represents a Group item for Google Contacts Groups communication.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Group
    {
        /// <summary>
        /// Backing field for Summary, created on first read.
        /// </summary>
        protected PropertyValue _summary;

        [DataMember(Name = "id", IsRequired = false)]
        public PropertyValue ID { get; set; }

        [DataMember(Name = "title", IsRequired = false)]
        public PropertyValue Summary { 
            get
            {
                // Lazily creating the value means Summary never returns null, which GetGroupData
                // relies on.
                _summary = _summary ?? new PropertyValue();
                return _summary;
            }
            set
            {
                _summary = value;
            }
        }
    }

    /// <summary>
    /// Represents a Items item for Google Contacts Groups communication.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Items
    {
        /// <summary>
        /// Holds the feed's id and its "entry" array; GetContacts reads the contact list from
        /// ContactItems.
        /// </summary>
        [DataMember(Name = "id", IsRequired = false)]
        public PropertyValue ID { get; set; }

        [DataMember(Name = "entry", IsRequired = false)]
        public List<Contact> ContactItems { get; set; }
    }

    /// <summary>
    /// Represents a Link item for Google Contacts Groups communication.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Link
    {
        /// <summary>
        /// Maps a feed link's rel and href attributes.
        /// </summary>
        [DataMember(Name = "rel", IsRequired = false)]
        public string Type { get; set; }

        [DataMember(Name = "href", IsRequired = false)]
        public string ID { get; set; }
    }

    /// <summary>
    /// Represents a InstantMessenger item for Google Contacts Groups communication.
    /// </summary>
    [Serializable]
    [DataContract]
    public class InstantMessenger
    {
       /// <summary>
       /// Returns the stored protocol with the shared schema prefix removed, so a full protocol URI
       /// ending in "#SKYPE" reads as "SKYPE"; a null value reads as an empty string.
       /// </summary>
       [DataMember(Name = "protocol", IsRequired = false)]
       public string TypeString
       {
            get
            {
                _rel = _rel ?? string.Empty;
                return _rel.Replace(@"http://schemas.google.com/g/2005#", "");
            }

            set
            {
                _rel = value;
            }
        }

        string _rel;

        /// <summary>
        /// Parses TypeString ignoring case, so both "SKYPE" from the service and "Skype" stored by
        /// the setter give Skype. When parsing fails, for example for a custom protocol, imType
        /// keeps the enum's zero value.
        /// </summary>
        public GIMType Type
        {
            get
            {
                GIMType imType;
                Enum.TryParse(TypeString, true, out imType);
                return imType;
            }

            set
            {
                // Stores only the enum name without the schema prefix; GetContactData rebuilds the
                // full protocol from the enum value, not from this string.
                _rel = value.ToString();
            }
        }

        [DataMember(Name = "label", IsRequired = false)]
        public string CustomType { get; set; }

        [DataMember(Name = "address", IsRequired = false)]
        public string ID { get; set; }
    }

    /// <summary>
    /// Represents a key value pair item for Google Contacts Groups communication.
    /// </summary>
    [Serializable]
    [DataContract]
    public class KeyValuePair
    {
        /// <summary>
        /// Maps JSON "key" and "value" into plain strings.
        /// </summary>
        [DataMember(Name = "key", IsRequired = false)]
        public string Key { get; set; }

        [DataMember(Name = "value", IsRequired = false)]
        public string Value { get; set; }
    }

    /// <summary>
    /// Represents a GroupInfo item for Google Contacts Groups communication.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GroupInfo
    {
        /// <summary>
        /// Maps the href of a group membership; GetContactData writes it back unchanged as the
        /// membership href.
        /// </summary>
        [DataMember(Name = "href", IsRequired = false)]
        public string ID { get; set; }
    }
}
