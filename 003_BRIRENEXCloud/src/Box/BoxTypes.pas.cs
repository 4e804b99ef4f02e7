/*
 * Maps JSON payloads from Box, Facebook and Instagram onto data-contract types, and exposes an
 * Instagram component that configures OAuth 2 and calls the Instagram REST endpoints. Each
 * Instagram query builds a URL from _baseUrl, fetches it with the inherited Get, deserializes it
 * with JsonComponentUtil into a wrapper type, and links that wrapper back to the component through
 * SetParent. The unwrapped lists or profile are cached in fields that later reads see until
 * ReloadAll, Refresh or Close clears them. Several contract types use lazily created defaults, so
 * their getters hand back empty objects instead of null.
 */
namespace BRIRENEX.Cloud.Box
{
	using System;
	using System.Runtime.Serialization;
	[Serializable]
	[DataContract]
	internal sealed class BoxSharedItem
	{
		private BoxSharedLink _sharedLink;
		[DataMember(Name="shared_link")]
		public BoxSharedLink SharedLink
		{
			get
			{
				// If the payload had no shared_link, or it was set to null, the getter creates an
				// empty link and stores it, so chained reads such as
				// SharedLink.Permissions.CanDownload never see null here.
				_sharedLink = _sharedLink??new BoxSharedLink();
				return _sharedLink;
			}
			set
			{
				_sharedLink = value;
			}
		}
	}
	[Serializable]
	[DataContract]
	internal sealed class BoxSharedLink
	{
		private BoxPermissions _permissions;
		[DataMember(Name="access")]
		public string Access
		{
			get;
			set;
		}
		[DataMember(Name="unshared_at")]
		public string UnsharedAt
		{
			get;
			set;
		}
		[DataMember(Name="permissions")]
		public BoxPermissions Permissions
		{
			get
			{
				// Same lazy default as SharedLink: a missing "permissions" object reads as a
				// BoxPermissions whose flags are both null.
				_permissions = _permissions??new BoxPermissions();
				return _permissions;
			}
			set
			{
				_permissions = value;
			}
		}
	}
	[Serializable]
	[DataContract]
	internal sealed class BoxPermissions
	{
		/// <summary>
		/// Nullable so that a flag absent from the JSON stays null rather than reading as false.
		/// </summary>
		[DataMember(Name="can_download")]
		public bool?CanDownload
		{
			get;
			set;
		}
		[DataMember(Name="can_preview")]
		public bool?CanPreview
		{
			get;
			set;
		}
	}
}
namespace BRIRENEX.Cloud.Facebook
{
	using System;
	using System.Runtime.Serialization;
	[Serializable]
	[DataContract]
	internal class FacebookObject
	{
		[DataMember(Name="id")]
		public string Id
		{
			get;
			set;
		}
	}
}
namespace BRIRENEX.Cloud
{
	using System;
	using System.Globalization;
	class CultureHelper
	{
		public static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
	}
}
namespace BRIRENEX.Cloud.Instagram
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using BRIRENEX.Common;
	[Serializable]
	[DataContract]
	public class Caption
	{
		protected string _text;
		protected Profile _from;
		[DataMember(Name="text")]
		public string Text
		{
			get
			{
				// A missing or null caption text reads as an empty string, and that empty string
				// is stored back.
				_text = _text??string.Empty;
				return _text;
			}
			set
			{
				_text = value;
			}
		}
		[DataMember(Name="from")]
		public Profile From
		{
			get
			{
				// A missing "from" yields an empty Profile with all fields null, and that Profile
				// is kept for later reads.
				_from = _from??new Profile();
				return _from;
			}
			set
			{
				_from = value;
			}
		}
	}
	[Serializable]
	[DataContract]
	public class Comment
	{
		protected string _text;
		protected Profile _from;
		[DataMember(Name="id")]
		public string Id
		{
			get;
			set;
		}
		/// <summary>
		/// Receives the raw created_time string from the JSON; it is protected so callers use
		/// Created instead.
		/// </summary>
		[DataMember(Name="created_time")]
		protected string _created
		{
			get;
			set;
		}
		/// <summary>
		/// Converted through BRIRENEXBase.UnixToDateTime on every read; nothing is cached.
		/// </summary>
		public DateTime Created
		{
			get
			{
				return BRIRENEXBase.UnixToDateTime(this._created);
			}
		}
		[DataMember(Name="text")]
		public string Text
		{
			get
			{
				_text = _text??string.Empty;
				return _text;
			}
			set
			{
				_text = value;
			}
		}
		[DataMember(Name="from")]
		public Profile From
		{
			get
			{
				_from = _from??new Profile();
				return _from;
			}
			set
			{
				_from = value;
			}
		}
	}
	[Serializable]
	[DataContract]
	public class Comments
	{
		[DataMember(Name="count")]
		public int Count
		{
			get;
			set;
		}
		[DataMember(Name="data")]
		public List<Comment> Items
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class Counts
	{
		[DataMember(Name="media")]
		public int Media
		{
			get;
			set;
		}
		[DataMember(Name="follows")]
		public int Following
		{
			get;
			set;
		}
		[DataMember(Name="followed_by")]
		public int Followers
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class Image
	{
		[DataMember(Name="url")]
		public string Url
		{
			get;
			set;
		}
		[DataMember(Name="height")]
		public int Height
		{
			get;
			set;
		}
		[DataMember(Name="width")]
		public int Width
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class Images
	{
		[DataMember(Name="thumbnail")]
		public Image Thumbnail
		{
			get;
			set;
		}
		[DataMember(Name="low_resolution")]
		public Image LowRes
		{
			get;
			set;
		}
		[DataMember(Name="standard_resolution")]
		public Image StandardRes
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public abstract class InstagramItemBase : IInstagramComponent
	{
		protected object Parent
		{
			get;
			set;
		}
		/// <summary>
		/// The interface view reads and writes the same protected Parent, so setting it through the
		/// interface is what SetParent relies on.
		/// </summary>
		object IInstagramComponent.Parent
		{
			get
			{
				return Parent;
			}
			set
			{
				Parent = value;
			}
		}
		protected Instagram Instagram
		{
			get
			{
				object po;
				po = this.Parent;
				// Walks up the Parent chain and returns the first Instagram found, or null when
				// the chain ends without one, for example when SetParent was never called.
				while(po != null)
				{
					if(po is Instagram)
						return (Instagram)po;
					// Every object in the chain that is not an Instagram must implement
					// IInstagramComponent; otherwise this cast throws InvalidCastException.
					po = ((IInstagramComponent) po).Parent;
				}
				return null;
			}
		}
		Instagram IInstagramComponent.Instagram
		{
			get
			{
				return this.Instagram;
			}
		}
	}
	[Serializable]
	[DataContract]
	public class InstagramMedia : InstagramItemBase
	{
		[DataMember(Name="data")]
		public List<Media> Media
		{
			get;
			set;
		}
		/// <summary>
		/// Carries next_max_id, which GetFeed checks to report whether more items are available.
		/// </summary>
		[DataMember(Name="pagination")]
		public Pagination Pagination
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class InstagramTags : InstagramItemBase
	{
		[DataMember(Name="data")]
		public List<Tag> Tags
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class InstagramUsers : InstagramItemBase
	{
		[DataMember(Name="data")]
		public List<Profile> Profiles
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class Likes
	{
		[DataMember(Name="count")]
		public int Count
		{
			get;
			set;
		}
		[DataMember(Name="data")]
		public List<Profile> Items
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class Location
	{
		[DataMember(Name="id")]
		public string Id
		{
			get;
			set;
		}
		[DataMember(Name="name")]
		public string Name
		{
			get;
			set;
		}
		[DataMember(Name="latitude")]
		public float Latitude
		{
			get;
			set;
		}
		[DataMember(Name="longitude")]
		public float Longitude
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class Media
	{
		protected Location _location;
		protected Caption _caption;
		[DataMember(Name="id")]
		public string Id
		{
			get;
			set;
		}
		[DataMember(Name="link")]
		public string Link
		{
			get;
			set;
		}
		[DataMember(Name="images")]
		public Images Images
		{
			get;
			set;
		}
		[DataMember(Name="created_time")]
		protected string _created
		{
			get;
			set;
		}
		public DateTime Created
		{
			get
			{
				return BRIRENEXBase.UnixToDateTime(this._created);
			}
		}
		[DataMember(Name="user_has_liked")]
		public bool UserLikes
		{
			get;
			set;
		}
		[DataMember(Name="tags")]
		public List<string> Tags
		{
			get;
			set;
		}
		[DataMember(Name="comments")]
		public Comments Comments
		{
			get;
			set;
		}
		[DataMember(Name="likes")]
		public Likes Likes
		{
			get;
			set;
		}
		[DataMember(Name="location")]
		public Location Location
		{
			get
			{
				// Lazily replaced with an empty Location, whose coordinates read as 0 when the
				// JSON has no location.
				_location = _location??new Location();
				return _location;
			}
			set
			{
				_location = value;
			}
		}
		[DataMember(Name="filter")]
		public string Filter
		{
			get;
			set;
		}
		[DataMember(Name="caption")]
		public Caption Caption
		{
			get
			{
				_caption = _caption??new Caption();
				return _caption;
			}
			set
			{
				_caption = value;
			}
		}
	}
	[Serializable]
	[DataContract]
	public sealed class OAuthToken
	{
		[DataMember(Name="access_token")]
		public string AccessToken
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class Pagination
	{
		[DataMember(Name="next_max_id")]
		public string NextMaxId
		{
			get;
			set;
		}
	}
	[Serializable]
	[DataContract]
	public class Profile
	{
		[DataMember(Name="id")]
		public string ID
		{
			get;
			set;
		}
		[DataMember(Name="username")]
		public string UserName
		{
			get;
			set;
		}
		[DataMember(Name="full_name")]
		public string FullName
		{
			get;
			set;
		}
		[DataMember(Name="profile_picture")]
		public string ProfilePicture
		{
			get;
			set;
		}
		[DataMember(Name="bio")]
		public string Bio
		{
			get;
			set;
		}
		[DataMember(Name="website")]
		public string Website
		{
			get;
			set;
		}
		/// <summary>
		/// Backing store for Counts; this property has no DataMember, so the "counts" JSON reaches
		/// it only through the Counts setter.
		/// </summary>
		protected Counts _counts
		{
			get;
			set;
		}
		[DataMember(Name="counts")]
		public Counts Counts
		{
			get
			{
				// A profile without counts reads as a Counts object whose three totals are 0.
				_counts = _counts??new Counts();
				return _counts;
			}
			set
			{
				_counts = value;
			}
		}
	}
}
namespace BRIRENEX.Cloud.LiveCalendar
{
	using System;
	using System.Runtime.Serialization;
	using BRIRENEX.Cloud.Instagram;
	[Serializable]
	[DataContract]
	public class InstagramProfileBase : InstagramItemBase
	{
		[DataMember(Name="id")]
		public string Id
		{
			get;
			set;
		}
	}
}
namespace BRIRENEX.Cloud.Instagram
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Net;
	using System.Runtime.Serialization;
	using BRIRENEX.Cloud.Authentication;
	using BRIRENEX.Cloud.Base;
	[Serializable]
	[DataContract]
	public class Tag
	{
		protected string _name;
		protected int?_mediaCount;
		[DataMember(Name="name")]
		public string Name
		{
			get
			{
				_name = _name??string.Empty;
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		[DataMember(Name="media_count")]
		public int?MediaCount
		{
			get
			{
				// When media_count is absent, the getter stores and returns int.MinValue, so the
				// nullable result is never null once read.
				_mediaCount = _mediaCount??int.MinValue;
				return _mediaCount;
			}
			set
			{
				_mediaCount = value;
			}
		}
	}
	[Serializable]
	[DataContract]
	public class InstagramProfile : InstagramItemBase
	{
		[DataMember(Name="data")]
		public Profile Profile
		{
			get;
			set;
		}
	}
	[ToolboxBitmap(typeof(Instagram))]
	[DesignTimeVisible(true)]
	public class Instagram : CloudOAuthBase
	{
		private Profile _profile;
		private List<Media> _media;
		private List<Profile> _users;
		private List<Tag> _tags;
		/// <summary>
		/// Every endpoint URL below is this prefix plus a relative path.
		/// </summary>
		private string _baseUrl = "https://api.instagram.com/v1/";
		public Instagram()
		{
			// The scopes are joined with "+" because of ScopeSeparator, giving
			// likes+comments+relationships.
			ScopeCollection scopes = new ScopeCollection();
			scopes.Add("likes");
			scopes.Add("comments");
			scopes.Add("relationships");
			scopes.ScopeSeparator = "+";
			OAuthInitParamCollection initParams = new OAuthInitParamCollection();
			// Each parameter is tied to one OAuth step; the Authentication step sends client_id,
			// redirect_uri, response_type=code and scope, with brace templates as values.
			initParams.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			initParams.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			initParams.Add("response_type", new OAuthInitParam("", "code", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			initParams.Add("scope", new OAuthInitParam("", "{SCOPETEXT}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			// The GetAuthTokens step gets its own entries, so client_id and redirect_uri appear
			// twice, once per step.
			initParams.Add("code", new OAuthInitParam("", "{VALUE:code}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			initParams.Add("client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			initParams.Add("client_secret", new OAuthInitParam("", "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			initParams.Add("redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			initParams.Add("grant_type", new OAuthInitParam("", "authorization_code", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			// After authorization, the access_token value is sent with each authenticated request,
			// in the query string or the body.
			initParams.Add("access_token", new OAuthInitParam("", "{access_token}", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content, UrlEncodingType.Auto));
			_authenticator = new OAuth(this, OAuthVersion.V2, initParams, scopes);
			Authenticator.CallBackUrl = "http://127.0.0.1";
			Authenticator.AuthorizationUrl = "https://api.instagram.com/oauth/authorize";
			// Token exchange is taken over by InternalBeforeGetOAuth instead of the
			// authenticator's default request.
			Authenticator.BeforeGetAuthTokens += new OAuthHandlerEvent(InternalBeforeGetOAuth);
		}
		protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
		{
			// Drops the first character of url and posts the rest as a form body;
			// DontSendAuthorization keeps any existing credentials off this request.
			string jsonStr = Post("https://api.instagram.com/oauth/access_token", url.Substring(1), new HttpRequestInfo {DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded"});
			// The deserialized access_token is stored in the sender's Values, which
			// GetMyRequestInfo reads back later.
			OAuthToken token = JsonComponentUtil.LoadFromJson<OAuthToken>(jsonStr, this);
			((OAuth) sender).Values["access_token"] = token.AccessToken;
			// Setting handled tells the authenticator that the token exchange has already been
			// done here.
			handled = true;
		}
		[Browsable(false)]
		public Profile Profile
		{
			get
			{
				return _profile;
			}
		}
		[Browsable(false)]
		public List<Media> Media
		{
			get
			{
				return _media;
			}
		}
		[Browsable(false)]
		public List<Profile> Users
		{
			get
			{
				return _users;
			}
		}
		[Browsable(false)]
		public List<Tag> Tags
		{
			get
			{
				// Unlike Profile, Media and Users, Tags never returns null, because it lazily
				// creates an empty list.
				_tags = _tags??new List<Tag>();
				return _tags;
			}
		}
		public Profile GetProfile(string userId)
		{
			// Only an empty string maps to "self"; a null userId is concatenated into the URL as
			// an empty segment.
			if(userId == "")
			{
				userId = "self";
			}
			string jsonStr = this.Get(_baseUrl + "users/" + userId);
			this.RequiredActiveState();
			// The result is parsed with a null owner, and SetParent then links the wrapper to this
			// component.
			InstagramProfile res = JsonComponentUtil.LoadFromJson<InstagramProfile>(jsonStr, null);
			SetParent(res, this);
			_profile = res.Profile;
			return _profile;
		}
		public Profile GetProfile()
		{
			_profile = GetProfile("self");
			return _profile;
		}
		/// <summary>
		/// Builds the query string, using "?" before the first parameter and "&amp;" after it; for
		/// example count 20, maxId "abc" and minId "" give "?count=20&amp;max_id=abc", and count 0
		/// with both ids empty gives "".
		/// </summary>
		protected string GetUrl(int count, string maxId, string minId)
		{
			string retVal = string.Empty;
			// A count of zero or less leaves the count parameter out.
			if(count > 0)
			{
				if(retVal == string.Empty)
				{
					retVal += "?";
				}
				else
				{
					retVal += "&";
				}
				retVal += "count=" + count;
			}
			if(maxId != string.Empty)
			{
				if(retVal == string.Empty)
				{
					retVal += "?";
				}
				else
				{
					retVal += "&";
				}
				retVal += "max_id=" + maxId;
			}
			if(minId != string.Empty)
			{
				if(retVal == string.Empty)
				{
					retVal += "?";
				}
				else
				{
					retVal += "&";
				}
				retVal += "min_id=" + minId;
			}
			return retVal;
		}
		public bool GetFeed(int count, string maxId, string minId)
		{
			string jsonStr = Get(_baseUrl + "users/self/feed/" + GetUrl(count, maxId, minId));
			InstagramMedia res = JsonComponentUtil.LoadFromJson<InstagramMedia>(jsonStr, null);
			SetParent(res, this);
			_media = res.Media;
			// Returns true only when the response carried a non-empty next_max_id; the fetched
			// items are left in Media.
			if(!string.IsNullOrEmpty(res.Pagination.NextMaxId))
				return true;
			return false;
		}
		public List<Media> GetMediaByUser(string userId)
		{
			return GetMediaByUser(userId, 0, "", "");
		}
		public List<Media> GetMediaByUser(string userId, int count, string maxId, string minId)
		{
			if(userId == "")
				userId = "self";
			string jsonStr = Get(_baseUrl + "users/" + userId + "/media/recent/" + GetUrl(count, maxId, minId));
			InstagramMedia res = JsonComponentUtil.LoadFromJson<InstagramMedia>(jsonStr, null);
			SetParent(res, this);
			_media = res.Media;
			return _media;
		}
		public List<Media> GetMediaByTag(string hashTag, int count, string maxId, string minId)
		{
			// An empty tag returns null without making a request, and the cached Media keeps its
			// previous value.
			if(hashTag == "")
				return null;
			string jsonStr = Get(_baseUrl + "tags/" + Uri.EscapeDataString(hashTag) + "/media/recent/" + GetUrl(count, maxId, minId));
			InstagramMedia res = JsonComponentUtil.LoadFromJson<InstagramMedia>(jsonStr, null);
			SetParent(res, this);
			_media = res.Media;
			return _media;
		}
		public List<Media> GetMediaByLocation(float latitude, float longitude)
		{
			// ToString uses the current culture, so a value written with a comma decimal
			// separator, such as 52,5, becomes 52.5 after the Replace.
			string jsonStr = Get(_baseUrl + "media/search/?lat=" + latitude.ToString().Replace(',', '.') + "&lng=" + longitude.ToString().Replace(',', '.'));
			InstagramMedia res = JsonComponentUtil.LoadFromJson<InstagramMedia>(jsonStr, null);
			SetParent(res, this);
			_media = res.Media;
			return _media;
		}
		public List<Profile> GetFollowers(string userId)
		{
			if(userId == "")
				userId = "self";
			string jsonStr = Get(_baseUrl + "users/" + userId + "/followed-by/");
			InstagramUsers res = JsonComponentUtil.LoadFromJson<InstagramUsers>(jsonStr, null);
			SetParent(res, this);
			// GetFollowers, GetFollowing and SearchUsers all overwrite the same Users cache, so
			// the last call wins.
			_users = res.Profiles;
			return _users;
		}
		public List<Profile> GetFollowing(string userId)
		{
			if(userId == "")
				userId = "self";
			string jsonStr = Get(_baseUrl + "users/" + userId + "/follows/");
			InstagramUsers res = JsonComponentUtil.LoadFromJson<InstagramUsers>(jsonStr, null);
			SetParent(res, this);
			_users = res.Profiles;
			return _users;
		}
		public List<Profile> SearchUsers(string keyword)
		{
			string jsonStr = Get(_baseUrl + "users/search/?q=" + Uri.EscapeDataString(keyword));
			InstagramUsers res = JsonComponentUtil.LoadFromJson<InstagramUsers>(jsonStr, null);
			SetParent(res, this);
			_users = res.Profiles;
			return _users;
		}
		public List<Tag> SearchTags(string keyword)
		{
			string jsonStr = Get(_baseUrl + "tags/search/?q=" + Uri.EscapeDataString(keyword));
			InstagramTags res = JsonComponentUtil.LoadFromJson<InstagramTags>(jsonStr, null);
			SetParent(res, this);
			_tags = res.Tags;
			return _tags;
		}
		public void Like(string mediaId)
		{
			string url = _baseUrl + "media/" + mediaId + "/likes";
			// Like, UnLike and DeleteComment send an empty body with the default request info,
			// unlike the relationship and comment posts.
			Post(url, "");
		}
		public void UnLike(string mediaId)
		{
			string url = _baseUrl + "media/" + mediaId + "/likes";
			Delete(url, "");
		}
		protected void RelationshipStatus(string userId, string action)
		{
			string url = _baseUrl + "users/" + userId + "/relationship/";
			// The action is sent as a form field, with the access token placed in the
			// Authorization header by GetMyRequestInfo.
			Post(url, "action=" + action, GetMyRequestInfo());
		}
		public void Follow(string userId)
		{
			RelationshipStatus(userId, "follow");
		}
		public void UnFollow(string userId)
		{
			RelationshipStatus(userId, "unfollow");
		}
		public void PostComment(string mediaId, string text)
		{
			string url = _baseUrl + "media/" + mediaId + "/comments/";
			// The comment text is URL-escaped because it goes into an
			// application/x-www-form-urlencoded body.
			Post(url, "text=" + Uri.EscapeDataString(text), GetMyRequestInfo());
		}
		public void DeleteComment(string mediaId, string commentId)
		{
			string url = _baseUrl + "media/" + mediaId + "/comments/" + commentId;
			Delete(url, "");
		}
		protected HttpRequestInfo GetMyRequestInfo()
		{
			HttpRequestInfo requestInfo = new HttpRequestInfo();
			// Reads the token saved by InternalBeforeGetOAuth and puts it in the Authorization
			// header.
			requestInfo.Headers["Authorization"] = Authenticator.GetValues("access_token");
			requestInfo.ContentType = "application/x-www-form-urlencoded";
			return requestInfo;
		}
		public override void Close()
		{
			// Cached results are cleared before the base close.
			ReloadAll();
			base.Close();
		}
		public void ReloadAll()
		{
			// Tags becomes an empty list on its next read, while Profile, Media and Users read as
			// null until fetched again.
			_profile = null;
			_media = null;
			_tags = null;
			_users = null;
		}
		public override void Sync()
		{
		}
		public override void Refresh()
		{
			ReloadAll();
		}
		protected override bool OpenInit()
		{
			// When OnBeforeOpen returns true, this reports success without calling base.OpenInit
			// or setting _active.
			if(OnBeforeOpen())
				return true;
			if(base.OpenInit())
			{
				_active = true;
				OnAfterOpen();
				return true;
			}
			return false;
		}
		public override void Open()
		{
			try
			{
				// The early return still reaches the finally block, so EndOpen runs even when
				// BeginOpen was never called.
				if(CantOpen)
				{
					return;
				}
				BeginOpen();
				if(Active)
				{
					return;
				}
				if(OpenInit())
				{
					_active = true;
				}
			}
			finally
			{
				// Runs on every path, including the early returns and exceptions, so it always
				// ends the open sequence.
				EndOpen();
			}
		}
		/// <summary>
		/// Only objects that implement IInstagramComponent get a Parent; any other object is left
		/// unchanged.
		/// </summary>
		internal void SetParent(object item, object parent)
		{
			if(item is IInstagramComponent)
				((IInstagramComponent) item).Parent = parent;
		}
		public void DownloadFile(string url, string fileName)
		{
			// Fetches the URL without the OAuth token and writes it to fileName; the using block
			// disposes the client even if the download throws.
			using (WebClient client = new WebClient())
			{
				client.DownloadFile(url, fileName);
			}
		}
	}
}
namespace BRIRENEX.vFormats
{
	internal class TextMemoCollection : vTypeCollection<vTextMemo>
	{
		public override vTextMemo Add()
		{
			// Returns the item created by the base collection unchanged, typed as vTextMemo.
			vTextMemo Result = base.Add();
			return Result;
		}
	}
}
