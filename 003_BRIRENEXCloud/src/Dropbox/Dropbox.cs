/*
 * Adapts the Dropbox version 1 HTTP API to the generic CloudStorageBase contract. The constructor
 * sets up an OAuth 2 authenticator, and InternalBeforeGetOAuth takes over its token exchange.
 * Opening the component authenticates it and then loads the Account into userProfile, which
 * UserProfile and Folders read from. The path-based and item-based overrides split a combined
 * "root/path" string with ExtractRoot and ExtractPath and pass the parts to the typed methods in
 * the Api Implementation region. Those methods build RequestParameters, call Get, Post or Put
 * against ApiBase or ApiContentBase, and deserialize the JSON reply, while ProcessErrors turns
 * error bodies into exceptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Dropbox {
	/// <summary>
	/// Dropbox Api (dropbox.com/developers/reference/api) client.
	/// </summary>
	[ToolboxBitmap(typeof(Dropbox))]
	[DesignTimeVisible(true)]
	public class Dropbox : CloudStorageBase<DropboxItem, DropboxFolder> {

		#region userProfile
		/// <summary>
		/// Cached account from the most recent GetAccountInfo call. It is filled while opening and
		/// again by CreateRootDir, and cleared by Close. It also owns the folder collection that
		/// Folders exposes.
		/// </summary>
		private Account userProfile;
		#endregion

		#region Api Path
		/// <summary>
		/// Host for metadata, search, sharing, file operations, thumbnails and chunk uploads.
		/// </summary>
		public const string ApiBase = "https://api.dropbox.com/1";

		/// <summary>
		/// Host for file body transfers, used by GetFile, PutFile, PostFile and
		/// CommitedChunkUpload.
		/// </summary>
		public const string ApiContentBase = "https://api-content.dropbox.com/1";
		#endregion

		/// <summary>
		/// Dropbox(Root string to root type)
		/// </summary>
		/// <param name="value">Root string</param>
		/// <returns>DropboxRootType</returns>
		public static DropboxRootType StringToRootType(string value) {
			// Parsing ignores case. An unknown string does not throw; result keeps the enum's
			// default value, and the TryParse return value is discarded.
			Enum.TryParse(value, true, out DropboxRootType result);
			return result;
		}

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override CloudStorageFolderCollection<DropboxFolder> Folders {
			// Reads through UserProfile, so this property also passes the RequiredActiveState
			// check and depends on the account having been loaded.
			get { return UserProfile.Folders; }
		}

		/// <summary>
		/// Gets the current user account information.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Account UserProfile {
			get {
				// Checked before reading, because the field is only filled once GetAccountInfo has
				// run during opening.
				RequiredActiveState();
				return userProfile;
			}
		}

		#endregion


		/// <summary>
		/// Dropbox ctor
		/// </summary>
		public Dropbox() {
			// Each entry pairs a parameter name with a value and two sets of flags. The step flags
			// say which requests it joins: Authentication for the authorize request, GetAuthTokens
			// for the code-for-token exchange, and AuthenticationHeaderRequest for API calls. The
			// location flags say where it is rendered.
			OAuthInitParamCollection col = new OAuthInitParamCollection {
				{ "grant_type", new OAuthInitParam("", "authorization_code", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },

				{ "response_type", new OAuthInitParam("", "code", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },

				{ "client_id", new OAuthInitParam("", "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens | OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },
				{ "redirect_uri", new OAuthInitParam("", "{CALLBACKURL}", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },
				{ "state", new OAuthInitParam("", "STATE", OAuthRequestSteps.Authentication, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },

				{ "code", new OAuthInitParam("", "{VALUE:code}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },
				{ "grant_type", new OAuthInitParam("", "authorization_code", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },
				{ "client_secret", new OAuthInitParam("", "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },
				{ "redirect_uri", new OAuthInitParam("", "{CALLBACKURL}",OAuthRequestSteps.GetAuthTokens, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content) },
				{ "access_token", new OAuthInitParam("", "{VALUE:access_token}", OAuthRequestSteps.AuthenticationHeaderRequest, OAuthRenderLocation.QueryString | OAuthRenderLocation.Content)}
			};

			// Configures the OAuth 2 authorization-code flow; the authorize page sends its result
			// back to the loopback callback URL.
			_authenticator = new OAuth(this, OAuthVersion.V2, col) {
				CallBackUrl = "https://127.0.0.1",
				AuthorizationUrl = "https://www.dropbox.com/1/oauth2/authorize",
				AccessTokenUrl = "https://api.dropbox.com/1/oauth2/token"
			};

			// Lets InternalBeforeGetOAuth perform the token request itself before the
			// authenticator would.
			Authenticator.BeforeGetAuthTokens += InternalBeforeGetOAuth;
		}

		/// <summary>
		/// Posts to the prepared token URL with DontSendAuthorization set, because no access token
		/// exists yet at this point. The reply's access_token and expires_in are stored in the
		/// authenticator's Values, where the access_token parameter for later API calls is taken
		/// from. Setting handled reports the exchange as done.
		/// </summary>
		protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled) {
			var resp = JsonComponentUtil.LoadFromJson<OAuthToken>(Post(url, null, new HttpRequestInfo { DontSendAuthorization = true }), this);
			((OAuth)sender).Values["access_token"] = resp.AccessToken;
			((OAuth)sender).Values["expires_in"] = resp.ExpiresIn;
			handled = true;
		}

		/// <summary>
		/// Runs the base shutdown first and then drops the cached account, so the next Open has to
		/// load it again.
		/// </summary>
		public override void Close() {
			base.Close();
			userProfile = null;
		}

		/// <summary>
		/// Returns true without authenticating when OnBeforeOpen reports the open as handled.
		/// Otherwise, when base authentication succeeds, it marks the component active, loads the
		/// account, raises OnAfterOpen and returns true. If authentication fails it returns false
		/// and the account is not loaded.
		/// </summary>
		protected override bool OpenInit() {
			if (OnBeforeOpen()) {
				return true;
			}

			if (base.OpenInit()) {
				// Set before GetAccountInfo so the account request is issued by a component that
				// is already active.
				_active = true;

				GetAccountInfo();

				OnAfterOpen();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Brackets the open between BeginOpen and EndOpen. The finally block runs EndOpen even
		/// when authentication or the account request throws, including the early returns for
		/// CantOpen and an already Active component.
		/// </summary>
		public override void Open() {
			try {
				if (CantOpen) {
					return;
				}

				BeginOpen();

				if (Active) {
					return;
				}

				if (OpenInit()) {
					_active = true;

					GetAccountInfo();
				}
			} finally {
				EndOpen();
			}
		}


		/// <summary>
		/// Lists only the direct children of a folder. GetMetaData's default list=true asks for the
		/// folder contents with a limit of 10000 entries, and md.Contents then fills a new
		/// DropboxItemCollection, joined to this component under one folder item per path segment so
		/// that its items' FullPath is their server path and their own calls reach this component.
		/// </summary>
		public override CloudStorageItemCollectionBase<DropboxItem> GetList(string path) {
			MetaData md = GetMetaData(ExtractRoot(path), ExtractPath(path), 10000);
			var result = new DropboxItemCollection();
			result.LoadFromMetaData(md.Contents);
			object parent = this;
			foreach (string name in ExtractPath(path).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				parent = new DropboxItem(parent) { Name = name, ItemType = ItemType.Folder, Root = md.Root };
			result.Parent = parent;
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		/// <returns></returns>
		public override bool CopyTo(string source, string target) {
			// The root prefix is stripped from target and the copy stays in the source's root,
			// because CopyFile takes a single root for both paths. Returns true whenever CopyFile
			// returns.
			CopyFile(ExtractRoot(source), ExtractPath(source), ExtractPath(target));
			return true;
		}

		/// <summary>
		/// Tries the text before each '/' as a root name, ignoring case, and returns the first one
		/// that parses. For example, "dropbox/docs/a.txt" gives Dropbox at the first slash. With no
		/// slash, or no parsable prefix, the result is Dropbox; a null path throws on path.Length.
		/// </summary>
		protected internal DropboxRootType ExtractRoot(string path) {
			for (int i = 0; i < path.Length; i++) {
				if (path[i] == '/' && Enum.TryParse(path.Substring(0, i), true, out DropboxRootType result)) {
					return result;
				}
			}
			//default value dropbox
			return DropboxRootType.Dropbox;
		}

		/// <summary>
		/// Returns everything after the first '/', whether or not the text before it is a valid
		/// root, and an empty string when there is no slash. For example, "dropbox/docs/a.txt"
		/// gives "docs/a.txt" and "a.txt" gives "". "docs/a.txt" gives "a.txt" while ExtractRoot
		/// falls back to Dropbox.
		/// </summary>
		protected internal string ExtractPath(string path) {
			for (int i = 0; i < path.Length; i++) {
				if (path[i] == '/') {
					return path.Substring(i + 1, path.Length - i - 1);
				}
			}
			return "";
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		/// <returns></returns>
		public override bool MoveTo(string source, string target) {
			// True when the move reply deserializes to non-null metadata.
			MetaData r = Move(ExtractRoot(source), ExtractPath(source), ExtractPath(target));
			return r != null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="stream"></param>
		/// <returns></returns>
		public override bool DownloadFrom(string path, Stream stream) {
			// The file body is written into the caller's stream; true when the metadata header
			// deserializes to a non-null object.
			MetaData r = GetFile(ExtractRoot(path), ExtractPath(path), stream);
			return r != null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public override bool DownloadFrom(string path, string fileName) {
			// FileMode.Create creates the local file or truncates it before the download starts.
			// The using block disposes the file whether the stream overload returns or throws.
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None)) {
				return DownloadFrom(path, fs);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="stream"></param>
		/// <returns></returns>
		public override bool UploadTo(string path, Stream stream) {
			// Goes through PostFile with its default of overwrite=true, so an existing remote file
			// is replaced.
			MetaData r = PostFile(ExtractRoot(path), ExtractPath(path), stream);
			return r != null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public override bool UploadTo(string path, string fileName) {
			// The local file is opened read-only with FileShare.Read, so other readers can keep it
			// open during the upload.
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				return UploadTo(path, fs);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="stream"></param>
		/// <returns></returns>
		public override bool Edit(string path, Stream stream) {
			// Uses PutFile, an HTTP PUT to files_put, rather than PostFile; it also defaults to
			// overwrite=true.
			MetaData r = PutFile(ExtractRoot(path), ExtractPath(path), stream);
			return r != null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <param name="filename"></param>
		/// <returns></returns>
		public override bool Edit(string path, string filename) {
			using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				return Edit(path, fs);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public override bool DeleteFile(string path) {
			// Returns true whenever Delete returns; the reply metadata is ignored.
			Delete(ExtractRoot(path), ExtractPath(path));
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public override bool CreateDir(string path) {
			MetaData r = CreateFolder(ExtractRoot(path), ExtractPath(path));
			return r != null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public override bool RemoveDir(string path) {
			// Sends the same delete request as DeleteFile, because the service call removes files
			// and folders alike. Here the result reflects whether metadata came back.
			var r = Delete(ExtractRoot(path), ExtractPath(path));
			return r != null;
		}


		/// <summary>
		/// Copy file or folder 
		/// </summary>
		/// <param name="itemSource">Source item</param>
		/// <param name="target">Target Path</param>
		/// <returns>New Item</returns>
		public override DropboxItem Copy(DropboxItem itemSource, string target) {
			// target is passed as to_path unchanged, whereas CopyTo strips a root prefix from it.
			// The result is a new DropboxItem, constructed with null and loaded from the copy's
			// metadata.
			if (itemSource is null) {
				throw new ArgumentNullException("itemSource");
			}

			MetaData md = CopyFile(ExtractRoot(itemSource.FullPath), ExtractPath(itemSource.FullPath), target);
			var ret = new DropboxItem(null);
			ret.LoadFromMetaData(md);
			return ret;
		}

		/// <summary>
		/// Move file or folder
		/// </summary>
		/// <param name="itemSource">Source item</param>
		/// <param name="target">Target Path</param>
		/// <returns>New Item</returns>
		public override DropboxItem Move(DropboxItem itemSource, string target) {
			if (itemSource is null) {
				throw new ArgumentNullException("itemSource");
			}
			// An empty target is rejected before any request, which Copy does not do.
			if (string.IsNullOrEmpty(target)) {
				throw new ArgumentNullException("target");
			}

			MetaData md = Move(ExtractRoot(itemSource.FullPath), ExtractPath(itemSource.FullPath), target);
			var ret = new DropboxItem(null);
			ret.LoadFromMetaData(md);
			return ret;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public override DropboxItem Download(DropboxItem item) {
			if (item is null) {
				throw new ArgumentNullException(nameof(item));
			}

			// GetFile rejects a null item.LoadStream with ArgumentNullException. The passed item
			// is not updated; a new item carries the returned metadata.
			RequiredActiveState();

			var response = GetFile(ExtractRoot(item.FullPath),
									   ExtractPath(item.FullPath),
									   item.LoadStream);
			var ret = new DropboxItem(null);
			ret.LoadFromMetaData(response);
			return ret;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public override DropboxItem Upload(DropboxItem item) {
			if (item is null) {
				throw new ArgumentNullException(nameof(item));
			}

			RequiredActiveState();

			// Folder items are created rather than uploaded, and in that branch the passed item
			// itself is loaded with the reply and returned.
			if (item.ItemType == ItemType.Folder) {
				MetaData resp = CreateFolder(
					ExtractRoot(item.FullPath),
					ExtractPath(item.FullPath));
				item.LoadFromMetaData(resp);
				return item;
			}

			// Uses LoadStream, falling back to ContentStream when it is null, and passes
			// overwrite=false, whereas UploadTo keeps PostFile's default of true.
			MetaData response = PostFile(ExtractRoot(item.FullPath),
										 ExtractPath(item.FullPath),
										 item.LoadStream ?? item.ContentStream,
										 false);
			var ret = new DropboxItem(null);
			ret.LoadFromMetaData(response);
			return ret;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public override DropboxItem Edit(DropboxItem item) {
			if (item is null) {
				throw new ArgumentNullException(nameof(item));
			}
			// Folder items are handed to CreateDir before the active check, which CreateDir runs
			// itself.
			if (item.ItemType == ItemType.Folder) {
				return CreateDir(item);
			}

			RequiredActiveState();

			// Sends LoadStream (ContentStream when it is null) through PostFile with its default
			// of overwrite=true, so the remote file is replaced.
			MetaData response = PostFile(ExtractRoot(item.FullPath),
										 ExtractPath(item.FullPath),
										 item.LoadStream ?? item.ContentStream);
			var ret = new DropboxItem(null);
			ret.LoadFromMetaData(response);
			return ret;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public override DropboxItem CreateDir(DropboxItem item) {
			if (item is null) {
				throw new ArgumentNullException(nameof(item));
			}

			RequiredActiveState();

			MetaData response = CreateFolder(ExtractRoot(item.FullPath),
											 ExtractPath(item.FullPath));
			var ret = new DropboxItem(null);
			ret.LoadFromMetaData(response);
			return ret;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="folderName"></param>
		/// <returns></returns>
		public override DropboxItem CreateRootDir(string folderName) {
			// Null, empty and whitespace-only names are all rejected.
			if (string.IsNullOrWhiteSpace(folderName)) {
				throw new ArgumentNullException(nameof(folderName));
			}

			RequiredActiveState();

			// Always creates the folder under the Dropbox root, using the bare name as its path.
			var response = CreateFolder(DropboxRootType.Dropbox, folderName);
			var ret = new DropboxItem(null);
			ret.LoadFromMetaData(response);
			// Reloads the account after creating the folder. Folders is built lazily on the
			// Account, so the new Account also starts a new folder collection.
			GetAccountInfo();
			return ret;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public override DropboxItem RemoveDir(DropboxItem item) {
			// Returns a new item loaded from the delete reply.
			MetaData response = Delete(ExtractRoot(item.FullPath), ExtractPath(item.FullPath));
			var ret = new DropboxItem(null);
			ret.LoadFromMetaData(response);
			return ret;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public override DropboxItem DeleteFile(DropboxItem item) {
			// Unlike RemoveDir, this loads the delete reply into the passed item and returns that
			// same object.
			MetaData response = Delete(ExtractRoot(item.FullPath), ExtractPath(item.FullPath));
			item.LoadFromMetaData(response);
			return item;
		}


		#region Api Implementation

		/// <summary>
		/// Searches a path for items matching the query.
		/// </summary>
		/// <param name="root">Root types</param>
		/// <param name="path">Path to search</param>
		/// <param name="query">Search.i.e: ".txt"</param>
		/// <param name="fileLimit">Default 1000</param>
		/// <param name="includeDeleted">Whether to search stuff that was deleted (default is false)</param>
		/// <param name="locale"></param>
		/// <returns>List of search result</returns>
		public DropboxOriginalItemCollection Search(DropboxRootType root, string path, string query, int fileLimit = 1000, bool includeDeleted = false, string locale = null) {
			// Booleans are lowercased because bool.ToString gives "True" or "False". locale is
			// only sent when it is given.
			RequestParameters param = new RequestParameters();
			param["query"] = query;
			param["file_limit"] = fileLimit.ToString();
			param["include_deleted"] = includeDeleted.ToString().ToLower();
			if (!string.IsNullOrEmpty(locale)) {
				param["locale"] = locale;
			}

			// The path goes into the URL as given, after the lowercased root; for example, root
			// Dropbox with path "docs" posts to /search/dropbox/docs.
			var response = Post(ApiBase + $"/search/{root.ToString().ToLower()}/{path}", param.Text);
			return JsonComponentUtil.LoadFromJson<DropboxOriginalItemCollection>(response, this);
		}


		/// <summary>
		/// Restores a file path to a previous revision.
		/// </summary>
		/// <param name="root"></param>
		/// <param name="path">Path to search</param>
		/// <param name="revision">File revision</param>
		/// <returns></returns>
		public MetaData Restore(DropboxRootType root, string path, string revision) {
			RequestParameters param = new RequestParameters();
			// The revision is sent as rev in the posted body, and the reply is read as the file's
			// metadata.
			param["rev"] = revision;
			var response = Post(ApiBase + $"/restore/{root.ToString().ToLower()}/{path}", param.Text);
			return JsonComponentUtil.LoadFromJson<MetaData>(response, this);
		}

		/// <summary>
		/// Get revision(version) list of the file.
		/// </summary>
		/// <param name="root"></param>
		/// <param name="path">Path to search</param>
		/// <returns></returns>
		public DropboxOriginalItemCollection GetRevisions(DropboxRootType root, string path) {
			var response = Get(ApiBase + $"/revisions/{root.ToString().ToLower()}/{path}");
			return JsonComponentUtil.LoadFromJson<DropboxOriginalItemCollection>(response, this);
		}

		/// <summary>
		/// Creates and returns a URL to share with anyone.
		/// </summary>
		/// <param name="root">Root types</param>
		/// <param name="path">Item/Folder path</param>
		/// <param name="shortUrl">Whether to return a shorten URL</param>
		/// <param name="locale">used to produce the url to direct the end user to become a Dropbox user.</param>
		/// <returns>Server response</returns>
		public DropboxShare Share(DropboxRootType root, string path, bool shortUrl = true, string locale = "") {
			RequestParameters param = new RequestParameters();
			// short_url defaults to true. The Url from the reply is what both GetShare overloads
			// return.
			param["short_url"] = shortUrl.ToString().ToLower();
			if (!string.IsNullOrEmpty(locale)) {
				param["locale"] = locale;
			}

			var response = Post(ApiBase + $"/shares/{root.ToString().ToLower()}/{path}", param.Text);
			return JsonComponentUtil.LoadFromJson<DropboxShare>(response, this);
		}

		/// <summary>
		/// Get a temporary unauthenticated URL for a file hosted on Dropbox.
		/// </summary>
		/// <param name="root">Root types</param>
		/// <param name="path">Item/Folder path</param>
		/// <param name="locale">used to produce the url to direct the end user to become a Dropbox user.</param>
		/// <returns></returns>
		public DropboxShare Media(DropboxRootType root, string path, string locale = "") {
			RequestParameters param = new RequestParameters();
			if (!string.IsNullOrEmpty(locale)) {
				param["locale"] = locale;
			}

			// The reply is read as a DropboxShare, whose Url and Expires fields carry the
			// temporary link.
			var response = Post(ApiBase + $"/media/{root.ToString().ToLower()}/{path}", param.Text);
			return JsonComponentUtil.LoadFromJson<DropboxShare>(response, this);
		}

		/// <summary>
		/// Create and return a copy_ref to a file. This reference string can be used
		/// to copy that file to another user’s Dropbox by passing it in as the from_copy_ref
		/// parameter on /fileops/copy.
		/// </summary>
		/// <param name="root">Root types</param>
		/// <param name="path">Item/Folder path</param>
		/// <returns>Server response</returns>
		public DropboxShare CopyRef(DropboxRootType root, string path) {
			// The reference string comes back in the CopyRef field of DropboxShare.
			var response = Get(ApiBase + $"/copy_ref/{root.ToString().ToLower()}/{path}");
			return JsonComponentUtil.LoadFromJson<DropboxShare>(response, this);
		}

		/// <summary>
		/// Gets a thumbnail for an image.
		/// </summary>
		/// <param name="root">Root types</param>
		/// <param name="path">Item/Folder path</param>
		/// <param name="stream">Image Stream. If thumnail stream is empty then it sets to a memory stream</param>
		/// <param name="format">jpeg or png</param>
		/// <param name="size">32x32, 64x64, 128x128, 640x480 or 1024x768</param>
		/// <param name="returnAnImage">Whether to create a .Net Image</param>
		/// <returns>Image of the thumbnail. If the returnAnImage is not true, then it returns a null value.</returns>
		public Image Thumbnails(DropboxRootType root, string path, Stream stream = null, bool returnAnImage = false, ThumbnailFormat format = ThumbnailFormat.Jpeg, ThumbnailSize size = ThumbnailSize.S64x64) {
			// A MemoryStream is supplied when the caller gives none, so an Image can still be
			// built from the downloaded bytes.
			stream = stream ?? new MemoryStream();
			string dbSizeFormat = "";
			// Maps the size enum to the service's size codes: S32x32 to "xs", S64x64 to "s",
			// S128x128 to "m", S640x480 to "l" and S1024x768 to "xl". Any other value throws
			// before a request is made.
			switch (size) {
				case ThumbnailSize.S32x32:
					dbSizeFormat = "xs";
					break;
				case ThumbnailSize.S64x64:
					dbSizeFormat = "s";
					break;
				case ThumbnailSize.S128x128:
					dbSizeFormat = "m";
					break;
				case ThumbnailSize.S640x480:
					dbSizeFormat = "l";
					break;
				case ThumbnailSize.S1024x768:
					dbSizeFormat = "xl";
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(size));
			}

			RequestParameters param = new RequestParameters();
			param["format"] = format.ToString().ToLower();
			param["size"] = dbSizeFormat;
			Get(ApiBase + $"/thumbnails/{root.ToString().ToLower()}/{path}?{param.Text}", stream);
			// When no Image is asked for, the thumbnail bytes are only available in the stream the
			// caller passed in.
			if (!returnAnImage) {
				return null;
			}
			return Image.FromStream(stream);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="stream">Data stream to upload</param>
		/// <param name="uploadId"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public ChunkUploadResult ChunkedUpload(Stream stream, string uploadId = "", long? offset = null) {
			RequestParameters p = new RequestParameters();
			p["upload_id"] = uploadId;
			p["offset"] = offset.ToString();
			CloudStringStream ms = new CloudStringStream();
			// The JSON reply is captured in a CloudStringStream and deserialized from its
			// StringData. The UploadId and Offset it returns describe the upload state after this
			// chunk.
			Put(ApiBase + $"/chunked_upload?{p.Text}", stream, ms, new HttpRequestInfo { ContentType = "application/octet-stream" });
			return JsonComponentUtil.LoadFromJson<ChunkUploadResult>(ms.StringData, this);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="root"></param>
		/// <param name="path"></param>
		/// <param name="stream">Data stream to upload</param>
		/// <param name="overWrite"></param>
		/// <param name="parentRev"></param>
		/// <param name="uploadId"></param>
		/// <param name="offset"></param>
		/// <param name="locale"></param>
		/// <returns></returns>
		public MetaData CommitedChunkUpload(DropboxRootType root, string path, Stream stream, bool overWrite = true, string parentRev = "", string uploadId = "", long? offset = null, string locale = "") {
			// path and stream are required. parent_rev and locale are only added when they are
			// non-empty.
			if (string.IsNullOrEmpty(path)) {
				throw new ArgumentNullException(nameof(path));
			}
			if (stream is null) {
				throw new ArgumentNullException(nameof(stream));
			}

			RequestParameters p = new RequestParameters();
			p["upload_id"] = uploadId;
			p["offset"] = offset.ToString();
			p["overwrite"] = overWrite.ToString().ToLower();
			if (!string.IsNullOrEmpty(parentRev)) {
				p["parent_rev"] = parentRev;
			}
			if (!string.IsNullOrEmpty(locale)) {
				p["locale"] = locale;
			}

			CloudStringStream ms = new CloudStringStream();
			Post(ApiContentBase + $"/commit_chunked_upload/{root.ToString().ToLower()}/{path}?{p.Text}", stream, ms, new HttpRequestInfo { ContentType = "application/octet-stream" });
			return JsonComponentUtil.LoadFromJson<MetaData>(ms.StringData, this);
		}

		/// <summary>
		/// Copies a file or folder to a new location.
		/// </summary>
		/// <param name="root">Root types</param>
		/// <param name="sourcePath"></param>
		/// <param name="targetPath"></param>
		/// <param name="fromCopyRef"></param>
		/// <param name="locale"></param>
		/// <returns></returns>
		public MetaData CopyFile(DropboxRootType root, string sourcePath, string targetPath, string fromCopyRef = "", string locale = "") {
			// Unlike the other fileops calls, locale and from_copy_ref are always set, as empty
			// strings by default.
			RequestParameters param = new RequestParameters();
			param["root"] = root.ToString().ToLower();
			param["from_path"] = sourcePath;
			param["to_path"] = targetPath;
			param["locale"] = locale;
			param["from_copy_ref"] = fromCopyRef;

			return JsonComponentUtil.LoadFromJson<MetaData>(Post(ApiBase + "/fileops/copy", param.Text), this);
		}

		/// <summary>
		/// Create a new folder
		/// </summary>
		/// <param name="root"></param>
		/// <param name="path">Destination Path</param>
		/// <param name="locale"></param>
		/// <returns></returns>
		public MetaData CreateFolder(DropboxRootType root, string path, string locale = "") {
			RequestParameters param = new RequestParameters();
			param["root"] = root.ToString().ToLower();
			param["path"] = path;

			if (!string.IsNullOrEmpty(locale)) {
				param["locale"] = locale;
			}

			// The parameters travel as ContentRequestParameters in the request info, whereas
			// Delete and Move post param.Text as the body.
			return JsonComponentUtil.LoadFromJson<MetaData>(Post(ApiBase + "/fileops/create_folder", null, new HttpRequestInfo { ContentRequestParameters = param }), this);
		}

		/// <summary>
		/// Delete file or folder to the trash
		/// </summary>
		/// <param name="root"></param>
		/// <param name="path">Source Path</param>
		/// <param name="locale"></param>
		/// <returns></returns>
		public MetaData Delete(DropboxRootType root, string path, string locale = "") {
			RequestParameters param = new RequestParameters();
			param["root"] = root.ToString().ToLower();
			param["path"] = path;
			if (!string.IsNullOrEmpty(locale)) {
				param["locale"] = locale;
			}

			return JsonComponentUtil.LoadFromJson<MetaData>(Post(ApiBase + "/fileops/delete", param.Text), this);
		}

		/// <summary>
		/// Moves a file or folder to a new location.
		/// </summary>
		/// <param name="root"></param>
		/// <param name="sourcePath"></param>
		/// <param name="targetPath"></param>
		/// <param name="locale"></param>
		/// <returns></returns>
		public MetaData Move(DropboxRootType root, string sourcePath, string targetPath, string locale = "") {
			RequestParameters param = new RequestParameters();
			param["root"] = root.ToString().ToLower();
			param["from_path"] = sourcePath;
			param["to_path"] = targetPath;

			if (!string.IsNullOrEmpty(locale)) {
				param["locale"] = locale;
			}

			return JsonComponentUtil.LoadFromJson<MetaData>(Post(ApiBase + "/fileops/move", param.Text), this);
		}

		/// <summary>
		/// Get a file
		/// </summary>
		/// <param name="root"></param>
		/// <param name="path">Target Path</param>
		/// <param name="stream">Data stream.</param>
		/// <param name="revision"></param>
		/// <returns>The metadata for the file of the requested rev. If Stream is null then throws an ArgumentNullException.</returns>
		public MetaData GetFile(DropboxRootType root, string path, Stream stream, string revision = "") {
			RequestParameters param = new RequestParameters();
			// path and stream are checked before any request. rev is only set when a revision is
			// given.
			if (string.IsNullOrEmpty(path)) {
				throw new ArgumentNullException(nameof(path));
			}
			if (stream is null) {
				throw new ArgumentNullException(nameof(stream));
			}
			if (!string.IsNullOrEmpty(revision)) {
				param["rev"] = revision;
			}
			// Get writes the file body into stream, and the metadata is read from the
			// x-dropbox-metadata response header, not from the body.
			return
		   JsonComponentUtil.LoadFromJson<MetaData>(
			   Get(ApiContentBase + $"/files/{root.ToString().ToLower()}/{path}?{param.Text}", stream)
			   .Headers["x-dropbox-metadata"], this);
		}

		/// <summary>
		/// Upload or modify a file.
		/// </summary>
		/// <param name="root"></param>
		/// <param name="path">Source path</param>
		/// <param name="stream">Data stream to upload</param>
		/// <param name="overWrite">Decsides to whether overwrite]</param>
		/// <param name="parentRevision"></param>
		/// <param name="locale"></param>
		/// <returns></returns>
		public MetaData PutFile(DropboxRootType root, string path, Stream stream, bool overWrite = true, string parentRevision = "", string locale = "") {
			// The query string is appended to the URL after the path. The raw stream is the body,
			// and the JSON reply is collected in a CloudStringStream.
			RequestParameters param = new RequestParameters();
			param["overwrite"] = overWrite.ToString().ToLower();
			if (!string.IsNullOrEmpty(parentRevision)) {
				param["parent_rev"] = parentRevision;
			}
			if (!string.IsNullOrEmpty(locale)) {
				param["locale"] = locale;
			}
			param["overwrite"] = overWrite.ToString().ToLower();
			CloudStringStream ms = new CloudStringStream();
			Put(ApiContentBase + $"/files_put/{root.ToString().ToLower()}/{path}?{param.Text}", stream, ms);
			return JsonComponentUtil.LoadFromJson<MetaData>(ms.StringData, this);
		}

		/// <summary>
		/// Upload a file
		/// </summary>
		/// <param name="root">Root types</param>
		/// <param name="path">Source path</param>
		/// <param name="stream">Data stream to upload</param>
		/// <param name="overWrite">Decsides to whether overwrite]</param>
		/// <param name="parentRevision"></param>
		/// <param name="locale"></param>
		/// <returns></returns>
		public MetaData PostFile(DropboxRootType root, string path, Stream stream, bool overWrite = true, string parentRevision = "", string locale = "") {
			// Same URL and parameters as PutFile, but sent with POST and an explicit
			// application/octet-stream content type.
			RequestParameters param = new RequestParameters();
			param["overwrite"] = overWrite.ToString().ToLower();
			if (!string.IsNullOrEmpty(parentRevision)) {
				param["parent_rev"] = parentRevision;
			}
			if (!string.IsNullOrEmpty(locale)) {
				param["locale"] = locale;
			}
			param["overwrite"] = overWrite.ToString().ToLower();
			CloudStringStream ms = new CloudStringStream();
			Post(ApiContentBase + $"/files_put/{root.ToString().ToLower()}/{path}?{param.Text}", stream, ms, new HttpRequestInfo { ContentType = "application/octet-stream" });
			return JsonComponentUtil.LoadFromJson<MetaData>(ms.StringData, this);
		}

		/// <summary>
		/// Given a path, return all direct metadata.
		/// </summary>
		/// <param name="root">Root types</param> 
		/// <param name="path">Item/Folder path</param>
		/// <param name="fileLimit"></param>
		/// <param name="hash"></param>
		/// <param name="list"></param>
		/// <param name="includeDeleted"></param>
		/// <param name="revision"></param>
		/// <param name="locale"></param>
		/// <returns></returns>
		public MetaData GetMetaData(DropboxRootType root, string path, int fileLimit = 10000, string hash = "", bool list = true, bool includeDeleted = false, string revision = "", string locale = "") {
			// hash and rev are only sent when non-empty. list defaults to true so that folder
			// contents come back, which GetList relies on.
			RequestParameters param = new RequestParameters();
			param["file_limit"] = fileLimit.ToString();
			if (!string.IsNullOrEmpty(hash)) {
				param["hash"] = hash;
			}
			param["list"] = list.ToString().ToLower();
			param["include_deleted"] = includeDeleted.ToString().ToLower();
			if (!string.IsNullOrEmpty(revision)) {
				param["rev"] = revision;
			}

			return JsonComponentUtil.
					LoadFromJson<MetaData>(Get(ApiBase + $"/metadata/{root.ToString().ToLower()}/{path}?{param.Text}"), this);
		}

		/// <summary>
		/// Dropbox account information.
		/// </summary>
		/// <returns></returns>
		public Account GetAccountInfo() {
			// Each call replaces the cached userProfile; opening and CreateRootDir call this
			// method.
			string response = Get(ApiBase + "/account/info");
			userProfile = JsonComponentUtil.LoadFromJson<Account>(response, this);
			return userProfile;
		}

		#endregion

		/// <summary>
		/// Copies the error body into a string and always throws. If the body parses as an
		/// OAuthError, it throws an OAuthException built from its error, state and description.
		/// Otherwise it throws a plain Exception whose message is the status code and the raw body
		/// joined by " : ".
		/// </summary>
		protected override void ProcessErrors(CloudResponse response, Stream content, Exception originalException) {
			CloudStringStream ms = new CloudStringStream();
			content.CopyTo(ms);
			OAuthError error;
			try {
				error = JsonComponentUtil.LoadFromJson<OAuthError>(ms.StringData, null);
			} catch {
				throw new Exception($"{response.StatusCode} : {ms.StringData}");
			}

			throw new OAuthException(error.Error, error.Error + "\n" + error.State + "\nDescription:" + error.ErrorDescription, "", response.StatusCode.ToString(), "") { StatusCode = response.StatusCode };
		}

		/// <summary>
		/// Splits the item's FullPath into root and path and returns the URL from Share with its
		/// defaults.
		/// </summary>
		public override ShareResult GetShare(CloudStorageItemBase item, ShareVisibility visibility = ShareVisibility.Public, int shareValidityInMinutes = 0) {
			var share = Share(ExtractRoot(item.FullPath), ExtractPath(item.FullPath));
			return new ShareResult {
				Link = share.Url
			};
		}


		/// <summary>
		/// The id is read as a root-prefixed path, the same way FullPath is.
		/// </summary>
		public override ShareResult GetShare(string id, ShareVisibility visibility = ShareVisibility.Public, int shareValidityInMinutes = 0) {
			var share = Share(ExtractRoot(id), ExtractPath(id));
			return new ShareResult {
				Link = share.Url
			};
		}
	}
}
