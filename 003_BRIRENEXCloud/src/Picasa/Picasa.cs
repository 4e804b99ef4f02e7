/*
 * Wraps the Picasa Web Albums feed at picasaweb.google.com as a client component that signs in
 * with Google OAuth 2 and maps JSON replies onto data contract classes. Read calls send a GET,
 * check the active state, deserialize the feed with JsonComponentUtil and pass it to Forward1,
 * which links the feed's Parent back to this client so PicasaItemBase.Picasa can find it. Write
 * calls build Atom XML entries by string concatenation and send them with a Bearer header read
 * from the authenticator's access_token. InternalBeforeGetOAuth stores that token and the
 * refresh_token during the code exchange, and InternalRefreshAccess later reuses the
 * refresh_token, so the exchange must run first.
 */
namespace BRIRENEX.Cloud.Picasa
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Net;
	using System.Runtime.Serialization;

    using BRIRENEX.Cloud.Base;
    using BRIRENEX.Cloud.Authentication;
    using BRIRENEX.Cloud.GoogleDrive;
    using BRIRENEX.Common;

    /// <summary>
    /// Google提供的回复
    /// </summary>
	[DataContract, Serializable]
    public class Comment
	{
        /// <summary>
        /// 作者列表
        /// </summary>
		private List<Author> _authors;

        /// <summary>
        /// 唯一的回复ID
        /// </summary>
        [DataMember(Name = "gphoto$id")]
        public PropertyValue Id { get; set; }
        
        /// <summary>
        /// 标题
        /// </summary>
        [DataMember(Name = "title")]
        public PropertyValue Title { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember(Name = "summary")]
        public PropertyValue Summary { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [DataMember(Name = "published")]
        public PropertyDate Published { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        [DataMember(Name = "content")]
        public PropertyValue Content { get; set; }

        /// <summary>
        /// 作者信息
        /// </summary>
        [DataMember(Name = "author")]
        public List<Author> Author
        {
            get 
            {
                // The list is created on first read, so callers can add authors without a null
                // check. A null assigned through the setter, or left by deserialization when the
                // JSON has no author field, is replaced by a new empty list on the next read.
                _authors = _authors ?? new List<Author>();
                return _authors;
            }
            set { _authors = value; }
        }
	}

    /// <summary>
    /// 提供照片组
    /// </summary>
	[DataContract, Serializable]
    public class MediaGroup
    {
        /// <summary>
        /// 媒体图片组
        /// </summary>
        [DataMember(Name = "media$content")]
        public List<Image> Images { get; set; }
	}

    /// <summary>
    /// 照片列表数据
    /// </summary>
    [DataContract, Serializable]
    public class PicasaPhotos : PicasaItemBase
    {
        /// <summary>
        /// 获取或设置Feed
        /// </summary>
        [DataMember(Name = "feed")]
        public PicasaPhotoFeed Feed { get; set; }
    }

    /// <summary>
    /// 照片Feed
    /// </summary>
    [DataContract, Serializable]
    public class PicasaPhotoFeed
    {
        /// <summary>
        /// 获取或设置照片
        /// </summary>
        [DataMember(Name = "entry")]
        public List<Photo> Photos { get; set; }

        /// <summary>
        /// 分页使用
        /// </summary>
        [DataMember(Name = "rel")]
        public string Next { get; set; }
    }

    /// <summary>
    /// Google Picasa客户端支持
    /// </summary>
	[DesignTimeVisible(true), ToolboxBitmap(typeof(Picasa))]
    public class Picasa : CloudOAuthBase
    {
        /// <summary>
        /// 本地使用
        /// </summary>
        private List<Photo> _photos;

        /// <summary>
        /// 实例构造
        /// </summary>
        public Picasa()
        {
            // Only one scope is requested. The "+" separator matters only if more scopes are
            // added, because it is what joins them into a single scope string.
            var scopes = new ScopeCollection { "https://picasaweb.google.com/data/" };
            scopes.ScopeSeparator = "+";

            // Parameters are grouped by OAuth step: the browser authorization request, the
            // code-for-token exchange (GetAuthTokens) and the per-request authentication. Each is
            // marked for rendering in both the query string and the content. Values in braces,
            // such as {APPLICATION_KEY}, {CALLBACKURL} or {VALUE:code}, are handed to the OAuth
            // object as-is rather than filled in here. "approval_prompt=force" together with
            // "access_type=offline" asks Google to return a refresh_token on every consent, which
            // InternalRefreshAccess depends on.
            var parameters = new OAuthInitParamCollection
                                 {
                                     {
                                         "client_id",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{APPLICATION_KEY}",
                                         OAuthRequestSteps.Authentication,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "redirect_uri",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{CALLBACKURL}",
                                         OAuthRequestSteps.Authentication,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "response_type",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "code",
                                         OAuthRequestSteps.Authentication,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "state",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "profile",
                                         OAuthRequestSteps.Authentication,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "approval_prompt",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "force",
                                         OAuthRequestSteps.Authentication,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "access_type",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "offline",
                                         OAuthRequestSteps.Authentication,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "hl",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "en",
                                         OAuthRequestSteps.Authentication,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "scope",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{SCOPETEXT}",
                                         OAuthRequestSteps.Authentication,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     // ---------- Get OAuth Tokens Parameter
                                     {
                                         "code",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{VALUE:code}",
                                         OAuthRequestSteps.GetAuthTokens,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "client_id",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{APPLICATION_KEY}",
                                         OAuthRequestSteps.GetAuthTokens,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "client_secret",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{APPLICATION_SECRET}",
                                         OAuthRequestSteps.GetAuthTokens,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "redirect_uri",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{CALLBACKURL}",
                                         OAuthRequestSteps.GetAuthTokens,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "grant_type",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "authorization_code",
                                         OAuthRequestSteps.GetAuthTokens,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     // ---------- AuthenticationHeaderRequest
                                     {
                                         "access_token",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{VALUE:access_token}",
                                         OAuthRequestSteps.AuthenticationHeaderRequest,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "key",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{APPLICATION_KEY}",
                                         OAuthRequestSteps.AuthenticationHeaderRequest,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                     {
                                         "access_token",
                                         new OAuthInitParam(
                                         string.Empty,
                                         "{access_token}",
                                         OAuthRequestSteps.AuthenticationHeaderRequest,
                                         OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)
                                         },
                                 };

            // The authenticator is built from the collections above and kept in the base class's
            // field. The properties set next configure it through the Authenticator accessor.
            _authenticator = new OAuth(this, OAuthVersion.V2, parameters, scopes);
            // This callback URL must match the redirect_uri that Google has registered for the
            // application key, because the authorization and token steps both send it as
            // {CALLBACKURL}.
            Authenticator.CallBackUrl = "http://127.0.0.1/";
            Authenticator.AuthorizationUrl = "https://accounts.google.com/o/oauth2/auth";
            // Hooking this event lets InternalBeforeGetOAuth do the token exchange itself. That
            // handler sets handled to true so the authenticator's own exchange is skipped.
            Authenticator.BeforeGetAuthTokens += InternalBeforeGetOAuth;
        }
		
        /// <summary>
        /// 获取或设置Albums
        /// </summary>
        [Browsable(false)]
        public List<Album> Albums { get; private set; }

        /// <summary>
        /// 获取或设置全部照片
        /// </summary>
        [Browsable(false)]
        public List<Photo> Photos 
        {
            // As with Comment.Author, the list is created on first read. After ReloadAll sets it
            // to null, the next read returns a fresh empty list rather than null.
            get { return _photos ?? (_photos=new List<Photo>()); }
            private set { _photos = value; }
        }

        /// <summary>
        /// 获取或设置评论
        /// </summary>
        [Browsable(false)]
        public List<Comment> Comments { get; private set; }

        /// <summary>
        /// 刷新访问
        /// </summary>
        /// <returns>布尔值</returns>
        protected override bool InternalRefreshAccess()
        {
            // Any exception (network error, HTTP error or bad JSON) is swallowed and reported as
            // false, so the caller sees only success or failure. Values are written only after
            // parsing succeeds, so a failed refresh leaves the old tokens in place.
            try
            {
                var request = new RequestParameters();
                // The refresh request is a form-encoded body built from the application's key and
                // secret plus the refresh_token saved by InternalBeforeGetOAuth. If no
                // refresh_token was ever stored, the request is sent without a usable one.
                request["client_id"] = Authenticator.OAuthApplication.Key;
                request["client_secret"] = Authenticator.OAuthApplication.Secret;
                request["refresh_token"] = Authenticator.GetValues("refresh_token");
                request["grant_type"] = "refresh_token";
                // DontSendAuthorization keeps a Bearer header off the token endpoint call, which
                // authenticates with the client secret in the body instead.
                var response = Post("https://accounts.google.com/o/oauth2/token", request.Text,
                    new HttpRequestInfo { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" });
                var token = JsonComponentUtil.LoadFromJson<OAuthToken>(response, this);

                // refresh_token is not overwritten here, so the one from the first exchange keeps
                // being reused for later refreshes. expires_in is stored as text, for example
                // "3600".
                Authenticator.Values["access_token"] = token.AccessToken;
                Authenticator.Values["token_Type"] = token.TokenType;
                Authenticator.Values["id_token"] = token.IdToken;
                Authenticator.Values["expires_in"] = token.ExpiresIn.ToString();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 准备获得OAuth
        /// </summary>
        protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
        {
            // The first character of url is dropped and the rest is posted as the form body to the
            // token endpoint. The body therefore carries the GetAuthTokens parameters configured
            // in the constructor.
            var response = Post("https://accounts.google.com/o/oauth2/token", url.Substring(1),
                new HttpRequestInfo { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded" });
            // Every token field is copied into the sender's Values. This is the only place
            // refresh_token is stored, and every later Bearer header reads access_token from the
            // same store.
            var token = JsonComponentUtil.LoadFromJson<OAuthToken>(response, this);
            ((OAuth)sender).Values["access_token"] = token.AccessToken;
            ((OAuth)sender).Values["refresh_token"] = token.RefreshToken;
            ((OAuth)sender).Values["token_Type"] = token.TokenType;
            ((OAuth)sender).Values["id_token"] = token.IdToken;
            ((OAuth)sender).Values["expires_in"] = token.ExpiresIn.ToString();
            // Setting handled tells the raising OAuth object that the exchange is done and it must
            // not repeat it.
            handled = true;
        }

        /// <summary>
        /// 获取专辑
        /// </summary>
        /// <param name="userId">参数键值</param>
        /// <returns>专辑集合</returns>
		public List<Album> GetAlbums(string userId)
		{
            // Only the empty string is mapped to "default", meaning the signed-in user. A null
            // userId is formatted as empty text, which leaves an empty user segment in the path.
            if (userId == "") userId = "default";
            var data = Get(string.Format("{0}/data/feed/api/user/{1}?alt=json", PicasaBaseUrl, userId));
            RequiredActiveState();
			// The JSON is parsed into the PicasaAlbums wrapper, whose feed.entry array becomes the
			// Album list. Forward1 then links the wrapper to this client.
			var metadata = JsonComponentUtil.LoadFromJson<PicasaAlbums>(data);
            Forward1(metadata, this);
			// The albums of a user passed in here are returned but not cached. Only the
			// parameterless overload stores its result in Albums.
			return metadata.Feed.Albums;
		}

        /// <summary>
        /// 获取专辑
        /// </summary>
        /// <returns>专辑集合</returns>
		public List<Album> GetAlbums()
		{
		    // This result is cached in Albums, which OpenInit and Open fill when the client opens
		    // and which ReloadAll clears.
		    Albums = GetAlbums("default");
		    return Albums;
		}

        /// <summary>
        /// 获取照片
        /// </summary>
        /// <param name="userId">参数键值</param>
        /// <param name="albumId">参数键值</param>
        /// <param name="maxPhotoSize">参数键值</param>
        /// <returns>照片集合</returns>
        public List<Photo> GetPhotos(string userId, string albumId, PicasaPhotoSize maxPhotoSize)
        {
            if (userId == "") userId = "default";

            // PsOriginal maps to "d". Any other member's name is lower-cased, every "ps" is
            // removed and "u" is appended, so a name of the form PsN becomes "Nu". The result is
            // sent as imgmax.
            var maxSize = maxPhotoSize == PicasaPhotoSize.PsOriginal ? "d" : maxPhotoSize.ToString().ToLower().Replace("ps", "")+"u";
			var data = Get(string.Format("{0}/data/feed/api/user/{1}/albumid/{2}?alt=json&imgmax={3}", PicasaBaseUrl, userId, albumId, maxSize));
            RequiredActiveState();
            // The feed is parsed into PicasaPhotos. The entry array becomes Photos, and feed.rel
            // is kept as Next for paging.
            var photos = JsonComponentUtil.LoadFromJson<PicasaPhotos>(data);
			Forward1(photos, this);
			return photos.Feed.Photos;
		}

        /// <summary>
        /// 获取照片
        /// </summary>
        /// <param name="albumId">相册ID</param>
        /// <param name="maxPhotoSize">最大尺寸</param>
        /// <returns>照片集合</returns>
        public List<Photo> GetPhotos(string albumId, PicasaPhotoSize maxPhotoSize = PicasaPhotoSize.PsOriginal)
        {
            // Only this overload caches its result in Photos, replacing any earlier album's list.
            // It always reads the signed-in user's album.
            Photos = GetPhotos("default", albumId, maxPhotoSize);
            return Photos;
        } 

        /// <summary>
        /// 获取评论
        /// </summary>
        /// <param name="photo">参数键值</param>
        /// <returns>评论集合</returns>
		public List<Comment> GetComments(Photo photo)
		{
	        // The user segment comes from the photo's own author id, with empty or null falling
	        // back to "default". A photo with no Author or Id object fails here before any request
	        // is made.
	        var user = photo.Author.Id.Value;
            if (string.IsNullOrEmpty(user)) user = "default";

			// kind=comment makes the photo entry URL return the comment feed for that photo rather
			// than the photo itself.
			var data = Get(string.Format("{0}/data/feed/api/user/{1}/albumid/{2}/photoid/{3}?alt=json&kind=comment", PicasaBaseUrl, user, photo.AlbumId.Value, photo.Id.Value));
            RequiredActiveState();
            var comments = JsonComponentUtil.LoadFromJson<PicasaComments>(data);
            Forward1(comments, this);
            // The latest result is cached in Comments, overwriting comments fetched earlier for
            // another photo. ReloadAll does not clear it.
            Comments = comments.Feed.Comments;
            return Comments;
		}

        /// <summary>
        /// 搜索照片
        /// </summary>
        /// <param name="keywords">参数键值</param>
        /// <param name="page">参数键值</param>
        /// <param name="pageSize">参数键值</param>
        /// <returns>照片集合</returns>
        public List<Photo> SearchPhotos(string keywords, int page = 0, int pageSize = 0)
        {
            // Zero or negative values fall back to page 1 and 10 results per page.
            if (page <= 0) page = 1;
            if (pageSize <= 0) pageSize = 10;
            // The search covers the public "all" feed rather than one user's albums. Keywords are
            // URL-encoded so spaces and symbols stay within the q parameter.
            var query = PicasaBaseUrl + "/data/feed/api/all?alt=json&kind=photo&q=" + Tools.UrlEncode(keywords);
            query += "&max-results=" + pageSize;
            // The feed's start-index is 1-based, so pages are converted to item offsets. Example:
            // page 3 with pageSize 10 gives (3-1)*10+1 = 21, so items 21 to 30 are returned.
            query += "&start-index=" + ((page - 1) * pageSize + 1);
            var data = Get(query);
            RequiredActiveState();
            var photo = JsonComponentUtil.LoadFromJson<PicasaPhotos>(data);
            Forward1(photo, this);
            return photo.Feed.Photos;
        }

        /// <summary>
        /// 删除照片
        /// </summary>
        /// <param name="photo">照片数据</param>
        public void DeletePhoto(Photo photo)
        {
            if (photo == null) throw new ArgumentNullException("photo");
            // The path always uses the "default" user, so only photos reachable by the signed-in
            // account can be deleted. GetMyMatchRequestInfo adds If-Match "*", so the delete goes
            // ahead whatever the entry's current version.
            Delete(PicasaBaseUrl + "/data/entry/api/user/default/albumid/" + photo.AlbumId.Value + "/photoid/" + photo.Id.Value, string.Empty, GetMyMatchRequestInfo());
        }
        /// <summary>
        /// 更新照片信息
        /// </summary>
        /// <param name="photoId">照片ID</param>
        /// <param name="albumId">专辑ID</param>
        /// <param name="title">标题</param>
        /// <param name="summary">描述</param>
        /// <param name="tags">标签</param>
        /// <param name="latitude">纬度</param>
        /// <param name="longitude">经度</param>
        public void UpdatePhoto(string photoId, string albumId, string title, string summary, string tags, double latitude, double longitude)
        {
            // The whole entry is replaced with new title, summary, tags and optional position
            // built by GetPhotoEntryData. Passing -1 for latitude or longitude omits the position.
            // If-Match "*" applies the update regardless of version.
            Put(
                $"{PicasaBaseUrl}/data/entry/api/user/default/albumid/{albumId}/photoid/{photoId}?v=2",
                GetPhotoEntryData(title, summary, tags, latitude, longitude),
                GetMyMatchRequestInfo());
        }

        /// <summary>
        /// 上传照片
        /// </summary>
        /// <param name="albumId">参数键值</param>
		/// <param name="fileName">文件相对路径，绝对路径名称</param>
        /// <param name="title">显示标题</param>
        /// <param name="summary">显示描述</param>
        /// <param name="tags">标签列表</param>
        /// <param name="latitude">纬度</param>
        /// <param name="longitude">经度</param>
        public void UploadPhoto(string albumId, string fileName, string title, string summary, string tags, double latitude, double longitude)
        {
            // The file is opened read-only and shared for reading, and it is disposed after the
            // stream overload returns, even if the upload throws. fileName is also passed on so
            // its extension can choose the MIME type.
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The caller of the stream overload keeps ownership of the stream. This overload
                // only reads it and never disposes it.
                UploadPhoto(albumId, fileName, stream, title, summary, tags, latitude, longitude);
            }
        }

        /// <summary>
        /// 上传照片
        /// </summary>
        /// <param name="albumId">参数键值</param>
		/// <param name="fileName">文件相对路径</param>
		/// <param name="stream">数据流</param>
        /// <param name="title">显示标题</param>
        /// <param name="summary">显示描述</param>
        /// <param name="tags">标签列表</param>
        /// <param name="latitude">纬度</param>
        /// <param name="longitude">经度</param>
        public void UploadPhoto(string albumId, string fileName, Stream stream, string title, string summary, string tags, double latitude, double longitude)
        {
            // Empty and null are both rejected, because albumId forms part of the upload path and
            // fileName's extension selects the media Content-Type.
            if (string.IsNullOrEmpty(albumId)) throw new ArgumentNullException("albumId");
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
            if (stream == null) throw new ArgumentNullException("stream");

            // The server's reply is written into this stream and then dropped, so the method
            // returns nothing about the created photo.
            CloudStringStream strTargetStream = new CloudStringStream();
            var request = new RequestParameters();
            var requestInformation = new CloudStringStream();
            // The first multipart part is the Atom metadata entry, followed by the "\n\r"
            // characters before the next boundary.
            requestInformation.StringData = GetPhotoEntryData(title, summary, tags, latitude, longitude)+ "\n\r";
            request.AddStream("1", "", requestInformation, string.Empty, "Media multipart posting\r\n", "Content-Type: application/atom+xml", false);
            // The second part is the raw media. Its Content-Type comes from the file extension
            // through MimeType, for example ".jpg" gives the type registered for jpg there.
            request.AddStream("2", string.Empty, stream, string.Empty, null, "Content-Type: " + MimeType.GetMimeType(Path.GetExtension(fileName)), false);
            var upstream = request.Stream;
            var requestInfo = GetMyUploadRequestInfo();
            // The content type is replaced with multipart/related and carries the same boundary
            // the RequestParameters object used between the two parts, so the server can split
            // them.
            requestInfo.ContentType = "multipart/related; boundary=\"" + request.Boundary + "\"";
            Post(PicasaBaseUrl + "/data/feed/api/user/default/albumid/" + albumId + "?v=2", upstream, strTargetStream, requestInfo);
        }

        /// <summary>
        /// 请注意，position 位置值为可选值
        /// </summary>
        private string GetPhotoEntryData(string title, string summary, string tags, double latitude, double longitude)
        {
            // Title, summary and tags are passed through SecurityElement.Escape, so characters
            // such as < and & are turned into XML entities and do not break the entry.
            var entry = @"<entry xmlns=""http://www.w3.org/2005/Atom"" xmlns:media=""http://search.yahoo.com/mrss/"" xmlns:gml=""http://www.opengis.net/gml"" xmlns:georss=""http://www.georss.org/georss""><title>" + System.Security.SecurityElement.Escape(title) + "</title><summary>" + System.Security.SecurityElement.Escape(summary) + "</summary><media:group>" +
            "  <media:keywords>" + System.Security.SecurityElement.Escape(tags) + "</media:keywords></media:group>";

            // -1 for either coordinate means "no position", so a real coordinate of exactly -1
            // cannot be sent.
            if (latitude != -1 && longitude != -1)
            {
                entry += @"<georss:where>" +
                          "  <gml:Point>" +
                          "    <gml:pos>" + latitude.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".") + " " +
                                        longitude.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".") +
                                        "</gml:pos>" +
                                        "  </gml:Point></georss:where>";
            }

            // The category marks the entry as a photo kind. The entry is closed here whether or
            // not a position was added.
            entry += @"<category scheme=""http://schemas.google.com/g/2005#kind"" term=""http://schemas.google.com/photos/2007#photo""/></entry>";
            return entry;
        }

        /// <summary>
        /// 关闭客户端工作
        /// </summary>
		public override void Close()
		{
		    // The cached Albums and Photos are dropped before the base class closes the
		    // connection, so a later Open reloads Albums from the server.
		    ReloadAll();
		    base.Close();
		}

        /// <summary>
        /// 重新加载
        /// </summary>
		public void ReloadAll()
		{
		    // Albums becomes null until GetAlbums() runs again, while Photos reads back as a new
		    // empty list because of its lazy getter.
		    Albums = null;
		    Photos = null;
		}

        /// <summary>
        /// 刷新客户端数据
        /// </summary>
		public override void Refresh()
		{
			ReloadAll();
		}

        #region BRIRENEXBase
        /// <summary>
        /// 打开
        /// </summary>
        /// <returns>是否成功</returns>
        protected override bool OpenInit()
        {
            // When OnBeforeOpen reports true, opening counts as successful without running base
            // initialization or loading albums.
            if (OnBeforeOpen()) return true;
            if (base.OpenInit())
            {
                // The client is marked active before GetAlbums so that the RequiredActiveState
                // check after its GET passes.
                _active = true;
                GetAlbums();
                OnAfterOpen();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 打开来链接
        /// </summary>
        public override void Open()
        {
			try
			{
                // The finally block still calls EndOpen when returning early for CantOpen or an
                // already active client, so every BeginOpen is paired with EndOpen.
                if (CantOpen) return;
                BeginOpen();
                if (Active) return;
                if (OpenInit())
                {
                    _active = true;
                    GetAlbums();
                }
			}finally
			{
			    EndOpen();
			}
        }
        #endregion

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <returns>请求信息</returns>
        protected HttpRequestInfo GetMyUploadRequestInfo()
        {
            var requestInformation = new HttpRequestInfo();
            // The access token is read when the request info is built, so one made before a
            // refresh keeps the old token.
            requestInformation.Headers["Authorization"] = "Bearer " + Authenticator.GetValues("access_token");
            // ContentType here is only a default. UploadPhoto replaces it with the
            // multipart/related type that includes the boundary.
            requestInformation.Headers["MIME-version"] = "1.0";
            requestInformation.ContentType = "application/atom+xml";
            return requestInformation;
        }

        /// <summary>
        /// 上传文件——附带验证文件头
        /// </summary>
        protected HttpRequestInfo GetMyMatchRequestInfo()
        {
            HttpRequestInfo requestInformation = new HttpRequestInfo();
            requestInformation.Headers["Authorization"] = "Bearer "+Authenticator.GetValues("access_token");
            // In HTTP, If-Match "*" matches any existing version of the entry, so updates and
            // deletes are not rejected for an outdated ETag.
            requestInformation.Headers["If-Match"] = "*";
            requestInformation.ContentType = "application/atom+xml";
            return requestInformation;
        }

        /// <summary>
        /// 获取header信息
        /// </summary>
        protected HttpRequestInfo GetMyRequestInfo()
        {
            var requestInformation = new HttpRequestInfo();
            requestInformation.Headers["Authorization"] = "Bearer " + Authenticator.GetValues("access_token");
            requestInformation.ContentType = "application/atom+xml";
            return requestInformation;
        }

        /// <summary>
        /// 创建专辑
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="description">描述</param>
        /// <returns>新建的专辑</returns>
        public Album CreateAlbum(string title, string description)
        {
            // alt=json makes the server answer in JSON, which is deserialized straight into an
            // Album. The request body is still Atom XML from GetAlbumData.
            string createPath = PicasaBaseUrl + "/data/feed/api/user/default?alt=json";
            var requestInformation = GetMyRequestInfo();
            return JsonComponentUtil.LoadFromJson<Album>(Post(createPath, GetAlbumData(title, description), requestInformation));
        }

        /// <summary>
        /// 删除专辑
        /// </summary>
        public void DeleteAlbum(Album album)
        {
            // Albums are always deleted under the "default" user. album must be non-null with an
            // Id, because its value is read directly to build the path.
            string deletePath = PicasaBaseUrl + "/data/entry/api/user/default/albumid/" + album.Id.Value + "?alt=json";
            Delete(deletePath, string.Empty, GetMyMatchRequestInfo());
        }

        /// <summary>
        /// 创建专辑数据
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="description">描述</param>
        /// <returns>string 类型数据</returns>
        protected string GetAlbumData(string title, string description)
        {
            // Title and description are XML-escaped. The category term marks the entry as an album
            // kind, which distinguishes album creation from a photo entry.
            return "<entry xmlns=\"http://www.w3.org/2005/Atom\" xmlns:media=\"http://search.yahoo.com/mrss/\" xmlns:gphoto=\"http://schemas.google.com/photos/2007\">" +
                "<title type=\"text\">" + System.Security.SecurityElement.Escape(title) + "</title><summary type=\"text\">" + System.Security.SecurityElement.Escape(description) + "</summary>" +
                "<category scheme=\"http://schemas.google.com/g/2005#kind\" term=\"http://schemas.google.com/photos/2007#album\"></category></entry>";
        }

        /// <summary>
        /// 子元素关联
        /// </summary>
        internal void Forward1(object component, object parent)
        {
            // Objects that do not implement IPicasaComponent are left unchanged. For the feed
            // wrappers deriving from PicasaItemBase, this makes their Parent the client itself.
            if (component is IPicasaComponent)
                ((IPicasaComponent)component).Parent = parent;
        }

        /// <summary>
        /// 下载指定的文件数据
        /// </summary>
        /// <param name="url">URL地址</param>
        /// <param name="fileName">保存的文件名_包括路径</param>
        public void DownloadFile(string url, string fileName)
        {
            // A separate WebClient is used, so no Bearer header or other client state goes with
            // the download. An existing file at fileName is overwritten.
            using (WebClient webClient = new WebClient())
            {
                webClient.DownloadFile(url, fileName);
            }
        }

        #region Picasa API
        /// <summary>
        /// Root for every request path in this class. Each method appends the /data/feed or
        /// /data/entry API path to it.
        /// </summary>
        private readonly string PicasaBaseUrl = "https://picasaweb.google.com";
        #endregion
    }

    /// <summary>
    /// 专辑列表数据
    /// </summary>
    [DataContract, Serializable]
    public class PicasaAlbums : PicasaItemBase
    {
        /// <summary>
        /// 获取或设置Feed
        /// </summary>
        [DataMember(Name = "feed")]
        public PicasaFeed Feed { get; set; }
    }

    /// <summary>
    /// 专辑Feed
    /// </summary>
    [DataContract, Serializable]
    public class PicasaFeed
    {
        /// <summary>
        /// 获取或设置专辑
        /// </summary>
        [DataMember(Name = "entry")]
        public List<Album> Albums { get; set; }
    }

    /// <summary>
    /// 基类
    /// </summary>
    [DataContract, Serializable]
    public abstract class PicasaItemBase : IPicasaComponent
    {
        /// <summary>
        /// 转发关联
        /// </summary>
        object IPicasaComponent.Parent
        {
            // The explicit interface property forwards to the protected Parent, so Forward1 can
            // set it through the interface while subclasses read it directly.
            get { return Parent; }
            set { Parent = value; }
        }
        /// <summary>
        /// 父元素关联
        /// </summary>
        protected object Parent { get; set; }
        /// <summary>
        /// 父元素关联到主对象
        /// </summary>
        Picasa IPicasaComponent.Picasa 
        {
            get { return Picasa; }
        }
        /// <summary>
        /// 获取完全父主对象
        /// </summary>
        protected Picasa Picasa
        {
            get
            {
                // Walks up the Parent chain until a Picasa instance is found and returns null when
                // the chain ends first. Every link that is not a Picasa must implement
                // IPicasaComponent, or the cast throws InvalidCastException.
                var root = Parent;
                while (root != null)
                {
                    if (root is Picasa)
                        return (Picasa)root;
                    root = ((IPicasaComponent)root).Parent;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// 资料数据
    /// </summary>
    [DataContract, Serializable]
    public class ProfileBase : PicasaItemBase
	{
        /// <summary>
        /// 标识
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// 属性——日期
    /// </summary>
    [DataContract, Serializable]
    public class PropertyDate
    {
        /// <summary>
        /// 原始日期文本
        /// </summary>
        [DataMember(Name = "$t")]
        private string RawValue { get; set; }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime Date
        {
            get
            {
                // A missing "$t" value is treated as empty and yields 1 January 1753 instead of
                // failing to parse. Other text goes through BRIRENEXBase.WLToDateTime.
                this.RawValue = this.RawValue ?? string.Empty;
                if (RawValue == string.Empty)
                    return new DateTime(1753, 1, 1);
                return BRIRENEXBase.WLToDateTime(RawValue);
            }
            // Setting Date stores the text produced by BRIRENEXBase.DateTimeToWL, so reading it
            // back goes through the matching WLToDateTime conversion.
            set { RawValue = BRIRENEXBase.DateTimeToWL(value); }
        }
    }

    /// <summary>
    /// 属性地址
    /// </summary>
    [DataContract, Serializable]
    public class PropertyUrl
    {
        /// <summary>
        /// 地址
        /// </summary>
        [DataMember(Name = "src")]
        public string Url { get; set; }
    }

    /// <summary>
    /// 属性值
    /// </summary>
    [DataContract, Serializable]
    public class PropertyValue
    {
        /// <summary>
        /// 值
        /// </summary>
        [DataMember(Name = "$t")]
        public string Value { get; set; }
    }
}
