using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Common;
using FileMetaDataCollection = BRIRENEX.Cloud.GoogleDrive.FilesMetaDataCollection;

namespace BRIRENEX.Cloud.GoogleDrive
{
    /// <summary>
    ///     The GoogleDrive component is used to connect to GoogleDrive services.
    /// </summary>
    [DesignTimeVisible(true), ToolboxBitmap(typeof (GoogleDrive))]
    public class GoogleDrive : CloudStorageBase<GoogleDriveItem, GoogleDriveFolder>
    {
        //Static Path
        public const string ApiBase = "https://www.googleapis.com/drive/v2/files";
        public const string ApiUploadBase = "https://www.googleapis.com/upload/drive/v2/files";

        /// <summary>
        ///     Refreshes generic access
        /// </summary>
        /// <returns></returns>
        protected override bool InternalRefreshAccess()
        {
            try
            {
                //Request Preparing
                var request = new RequestParameters();
                request["client_id"] = Authenticator.OAuthApplication.Key;
                request["client_secret"] = Authenticator.OAuthApplication.Secret;
                request["refresh_token"] = Authenticator.GetValues("refresh_token");
                request["grant_type"] = "refresh_token";

                //Request posting
                var response = Post("https://accounts.google.com/o/oauth2/token", request.Text,
                    new HttpRequestInfo {DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded"});
                //Loads the token from the response
                var tokens = JsonComponentUtil.LoadFromJson<OAuthToken>(response, this);

                //Sets variables
                Authenticator.Values["access_token"] = tokens.AccessToken;
                Authenticator.Values["token_Type"] = tokens.TokenType;
                Authenticator.Values["id_token"] = tokens.IdToken;
                Authenticator.Values["expires_in"] = tokens.ExpiresIn.ToString();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///     The folders for the current google account. This folder object contains sub-folders accessable to
        ///     the current account.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override CloudStorageFolderCollection<GoogleDriveFolder> Folders
        {
            get
            {
                _folders = HostHeader.Folders;
                return HostHeader.Folders;
            }
        }

        /// <summary>
        ///     Host header containing the basic information related to the current user and his google account.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GoogleDriveAbout UserProfile
        {
            get { return HostHeader; }
        }

        private GoogleDriveAbout HostHeader;
        private Locale Tvals;

        /// <summary>
        ///     The locale used to for GoogleDrive general operations.
        ///     Locale can be accessed only after the Open is called.
        /// </summary>
        public Locale Locale
        {
            get { return Tvals; }
            set
            {
                Authenticator.Values["googlelocale"] = LocaleToString(value);
                Tvals = value;
            }
        }

        protected string LocaleToString(Locale value)
        {
            switch (value)
            {
                case Locale.Default:
                    return "";
                case Locale.English:
                    return "en";
                case Locale.Dutch:
                    return "nl";
                case Locale.German:
                    return "de";
                case Locale.French:
                    return "fr";
                case Locale.Spanish:
                    return "es";
                case Locale.Italian:
                    return "it";
                case Locale.Portuguese:
                    return "pt";
                case Locale.Greek:
                    return "el";
                case Locale.Danish:
                    return "da";
                case Locale.Russian:
                    return "ru";
                case Locale.Romanian:
                    return "ro";
                case Locale.Swedish:
                    return "sv";
                case Locale.Finnish:
                    return "fi";
                case Locale.Turkish:
                    return "tr";
                case Locale.Japanese:
                    return "ja";
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        ///     Creates a new instance of the GoogleDrive Component
        /// </summary>
        public GoogleDrive()
        {
            //Prepares the oAuth scope collection
            //https://developers.google.com/drive/web/scopes
            var scope = new ScopeCollection("+", true);
            /* ACCESS TO ALL THE OPERATIONS ON THE DRIVE */
            scope.Add("https://www.googleapis.com/auth/drive");
            /* ACCESS ONLY TO THE FILES AND FOLDERS UPLOADED/OPENED FROM WITHIN THIS APPLICATION */
            scope.Add("https://www.googleapis.com/auth/drive.file");
            /* ACCESS TO DOWOLOAD ANY FILE */
            scope.Add("https://www.googleapis.com/auth/drive.readonly");
            /* ACCESS TO THE FILE METADATA THROUGH QUERIES */
            scope.Add("https://www.googleapis.com/auth/drive.metadata.readonly");
            /* ACCESS TO OPERATE WITHIN THE PER USER APPLICATION SPACE INSIDE THE USERS' DRIVE. USED TO STORE THE CONFIGURATION FILES */
            scope.Add("https://www.googleapis.com/auth/drive.appdata");
            /* OPERATIONS WITH DRIVE SCRIPTS */
            scope.Add("https://www.googleapis.com/auth/drive.scripts");
            /* READ ONLY ACCESS TO THE GOOGLE API APPS ONLY */
            scope.Add("https://www.googleapis.com/auth/drive.apps.readonly");
            /* User Profile */
            scope.Add("https://www.googleapis.com/auth/userinfo.profile");
            /* Email address */
            scope.Add("https://www.googleapis.com/auth/userinfo.email");
            /* Read access to all the user names and primary email addresses in the domain */
            scope.Add("https://www.googleapis.com/auth/admin.directory.user.readonly");

            //Prepares initial parameters
            var encoded = new OAuthInitParamCollection();
            encoded.Add("scope", new OAuthInitParam(String.Empty, "{SCOPETEXT}", OAuthRequestSteps.Authentication,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content));
            encoded.Add("state", new OAuthInitParam(String.Empty, "profile", OAuthRequestSteps.Authentication,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("redirect_uri", new OAuthInitParam(String.Empty, "{CALLBACKURL}", OAuthRequestSteps.Authentication,
                       OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("response_type", new OAuthInitParam(String.Empty, "code", OAuthRequestSteps.Authentication,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("client_id", new OAuthInitParam(String.Empty, "{APPLICATION_KEY}", OAuthRequestSteps.Authentication,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("approval_prompt", new OAuthInitParam(String.Empty, "force", OAuthRequestSteps.Authentication,
                       OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("hl", new OAuthInitParam(String.Empty, "{VALUE:googlelocale}", OAuthRequestSteps.Authentication,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("code", new OAuthInitParam(String.Empty, "{VALUE:code}", OAuthRequestSteps.GetAuthTokens,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("client_id", new OAuthInitParam(String.Empty, "{APPLICATION_KEY}", OAuthRequestSteps.GetAuthTokens,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("client_secret", new OAuthInitParam(String.Empty, "{APPLICATION_SECRET}", OAuthRequestSteps.GetAuthTokens,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content));
            encoded.Add("redirect_uri", new OAuthInitParam(String.Empty, "{CALLBACKURL}", OAuthRequestSteps.GetAuthTokens,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content));
            encoded.Add("grant_type", new OAuthInitParam(String.Empty, "authorization_code", OAuthRequestSteps.GetAuthTokens,
                       OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("access_token", new OAuthInitParam(String.Empty, "{VALUE:access_token}", OAuthRequestSteps.AuthenticationHeaderRequest,
                OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            encoded.Add("access_type", new OAuthInitParam(String.Empty, "offline", OAuthRequestSteps.Authentication,
                       OAuthRenderLocation.QueryString | OAuthRenderLocation.Content ));
            
            _authenticator = new OAuth(this, OAuthVersion.V2, encoded, scope);
            Authenticator.CallBackUrl = "http://127.0.0.1";
            Authenticator.AuthorizationUrl = "https://accounts.google.com/o/oauth2/auth";
            Authenticator.BeforeGetAuthTokens += new OAuthHandlerEvent(InternalBeforeGetOAuth);

            Locale = Locale.Default;
        }

        /// <summary>
        ///     Internal hook that exchanges the authorization code for the access tokens
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="url"></param>
        /// <param name="handled"></param>
        protected void InternalBeforeGetOAuth(object sender, string url, ref bool handled)
        {
            var response = Post("https://accounts.google.com/o/oauth2/token", url.Substring(1),
                new HttpRequestInfo { DontSendAuthorization = true, ContentType = "application/x-www-form-urlencoded"});

            var tokens = JsonComponentUtil.LoadFromJson<OAuthToken>(response, this);
            ((OAuth) sender).Values["access_token"] = tokens.AccessToken;
            ((OAuth) sender).Values["refresh_token"] = tokens.RefreshToken;
            ((OAuth) sender).Values["token_Type"] = tokens.TokenType;
            ((OAuth) sender).Values["id_token"] = tokens.IdToken;
            ((OAuth) sender).Values["expires_in"] = tokens.ExpiresIn.ToString();

            handled = true;
        }

        /// <summary>
        ///     Open the GoogleDrive Component
        /// </summary>
        public override void Open()
        {
            try
            {
                if (CantOpen)
                    return;

                BeginOpen();

                //Already open
                if (Active)
                    return;

                //Initialization
                if (OpenInit())
                {
                    _active = true; //Support if Open Suspend, then call the Open Method again for a new baseUrl
                    GetAccountInfo();
                }
            }
            finally
            {
                EndOpen();
            }
        }

        /// <summary>
        ///     Close the GoogleDrive Component
        /// </summary>
        public override void Close()
        {
            base.Close();
            HostHeader = null;
        }

        /// <summary>
        ///     Function that returns children as a collection of GoogleDriveItems
        /// </summary>
        /// <param name="path">A path to retrieve the children of</param>
        /// <returns>A collection of GoogleDriveItems</returns>
        public override CloudStorageItemCollectionBase<GoogleDriveItem> GetList(string path)
        {
            var metadatacollection = ListItemChilds(path, false);
            var itemcollection = new GoogleDriveItemCollection();
            itemcollection.LoadFromMetaData(metadatacollection);
            itemcollection.LoadedFromServer = true;
            itemcollection.Parent = this;
            return itemcollection;
        }

        /// <summary>
        ///     Function to download a given file and write to a stream
        /// </summary>
        /// <param name="path">The path to download</param>
        /// <param name="stream">The stream to write to</param>
        public override bool DownloadFrom(string path, Stream stream)
        {
            DownloadFile(GetMetaData(ExtractFileId(path)).DownloadUrl, stream);
            return true;
        }

        /// <summary>
        ///     Function to download a given file and save with a given name
        /// </summary>
        /// <param name="path">The path to download</param>
        /// <param name="fileName">The name to save with</param>
        public override bool DownloadFrom(string path, string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                return DownloadFrom(path, fs);
        }

        /// <summary>
        ///     Function that uploads a file to a path from a stream
        /// </summary>
        /// <param name="path">The path to upload to</param>
        /// <param name="stream">The stream to write from</param>
        public override bool UploadTo(string path, Stream stream)
        {
            ResumableUploadRequest id = null;
            var name = ExtractFileName(path);
            return InsertFile(name, stream, UploadType.MultiPart, ref id, ExtractFolderId(path), new FileMetaData { Title = name }) != null;
        }

        /// <summary>
        ///     Function that writes a file to a path from a FileName
        /// </summary>
        /// <param name="path">The path to write to</param>
        /// <param name="filename">The name of the file to upload from</param>
        public override bool UploadTo(string path, string filename)
        {
            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                return UploadTo(path, fs);
        }

        /// <summary>
        ///     Function that edits a file to a path from the existing file, if any</summary>
        /// <param name="path">The path to which the file is to be edited</param>
        /// <param name="stream">The stream from which is to be read</param>
        public override bool Edit(string path, Stream stream)
        {
            ResumableUploadRequest token = null;
            return UpdateFile(path, stream, UploadType.MultiPart, ref token, ExtractFileId(path),
                metaData: new FileMetaData { Id = ExtractFileId(path) }) != null;
        }

        /// <summary>
        ///     Function that edits a file to a path from the existing file, if any</summary>
        /// <param name="path">The path to which the file is to be edited</param>
        /// <param name="filename">The name of the file to read from</param>
        public override bool Edit(string path, string filename)
        {
            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                return Edit(path, fs);
        }

        /// <summary>
        ///     Function that deletes a file in a given path</summary>
        /// <param name="path">The path which is to be deleted</param>
        public override bool DeleteFile(string path)
        {
            return DeleteFileOrFolder(ExtractFileId(path), ExtractFolderId(path));
        }

        /// <summary>
        ///     Function that creates a folder in the given path</summary>
        /// <param name="path">The path which is to be created</param>
        public override bool CreateDir(string path)
        {
            return CreateFolder(ExtractFolderId(path), ExtractFileId(path)) != null;
        }

        /// <summary>
        ///     Function that removes a folder</summary>
        /// <param name="path">The path of the folder which is to be deleted</param>
        public override bool RemoveDir(string path)
        {
            DeleteFileOrFolder(ExtractFileId(path), ExtractFolderId(path));
            return true;
        }

        /// <summary>
        ///     Shares the item with the given id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="visibility"></param>
        /// <param name="shareValidityInMinutes"></param>
        /// <returns>The shared link of the item</returns>
        public override ShareResult GetShare(string id, ShareVisibility visibility = ShareVisibility.Public,
            int shareValidityInMinutes = 0)
        {
            GoogleAccountType accountType;
            switch (visibility)
            {
                case ShareVisibility.AnUser:
                    accountType = GoogleAccountType.User;
                    break;
                case ShareVisibility.Public:
                    accountType = GoogleAccountType.Anyone;
                    break;
                case ShareVisibility.Collaborators:
                    accountType = GoogleAccountType.Group;
                    break;
                case ShareVisibility.Company:
                    accountType = GoogleAccountType.Domain;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("visibility");
            }
            InsertPermission(id, GoogleDriveRole.Reader, accountType, "me");
            var metaData = GetfileInfo(id);
            return new ShareResult
            {
                Link = metaData.AlternateLink
            };
        }

        /// <summary>
        ///     Shares the given item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="visibility"></param>
        /// <param name="shareValidityInMinutes"></param>
        /// <returns>The shared link of the item</returns>
        public override ShareResult GetShare(CloudStorageItemBase item, ShareVisibility visibility = ShareVisibility.Public,
            int shareValidityInMinutes = 0)
        {
            GoogleAccountType accountType;
            switch (visibility)
            {
                case ShareVisibility.AnUser:
                    accountType = GoogleAccountType.User;
                    break;
                case ShareVisibility.Public:
                    accountType = GoogleAccountType.Anyone;
                    break;
                case ShareVisibility.Collaborators:
                    accountType = GoogleAccountType.Group;
                    break;
                case ShareVisibility.Company:
                    accountType = GoogleAccountType.Domain;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("visibility");
            }
            InsertPermission(((GoogleDriveItem)item).MetaData.Id, GoogleDriveRole.Reader, accountType, "me");
            var metaData = GetfileInfo(((GoogleDriveItem)item).MetaData.Id);
            ((GoogleDriveItem)item).LoadFromMetaData(metaData);
            return new ShareResult
            {
                Link = metaData.AlternateLink
            };
        }

        /// <summary>
        ///     Function to load current downloadable content in the item</summary>
        /// <param name="item">GoogleDriveItem</param>
        public override GoogleDriveItem Download(GoogleDriveItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            DownloadFile(item.MetaData.DownloadUrl, item.LoadStream);
            return item;
        }

        /// <summary>
        ///     Uploads the given item
        /// </summary>
        public override GoogleDriveItem Upload(GoogleDriveItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            FileMetaData metaData;
            if (item.ItemType == ItemType.Folder)
            {
                metaData = CreateFolder(item.ParentId, item.Name);
            }
            else
            {
                item.MetaData = new FileMetaData()
                {
                    Title = item.Name,
                    Description = item.DisplayText,
                    MimeType = MimeType.GetMimeType(Path.GetExtension(item.Name))
                };
                ResumableUploadRequest id = null;
                metaData = InsertFile(item.Name, item.LoadStream, UploadType.MultiPart
                    , ref id, item.ParentId, item.MetaData);
            }
            item.LoadFromMetaData(metaData);
            return item;
        }

        /// <summary>
        ///     Updates the given item
        /// </summary>
        public override GoogleDriveItem Edit(GoogleDriveItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            FileMetaData n;
            if (item.ItemType == ItemType.Folder)
            {
                item.MetaData = new FileMetaData
                {
                    Title = item.Name,
                    Description = item.DisplayText,
                    Id = item.MetaData.Id
                };
               n = PatchFile(item.MetaData.Id, item.MetaData);
            }
            else
            {
                item.MetaData = new FileMetaData
                {
                    Title = item.Name,
                    Description = item.DisplayText,
                    MimeType = MimeType.GetMimeType(Path.GetExtension(item.Name)),
                    Id = item.MetaData.Id,
                };
                ResumableUploadRequest id = null;
                n = UpdateFile(item.Name, item.LoadStream, UploadType.MultiPart, ref id, null, String.Empty,
                    metaData:item.MetaData); 
            }
            item.LoadFromMetaData(n);
            return item;
        }

        /// <summary>
        ///     Creates the given folder item
        /// </summary>
        public override GoogleDriveItem CreateDir(GoogleDriveItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            var folder = CreateFolder(item.ParentId, item.Name);
            item.LoadFromMetaData(folder);
            return item;
        }

        /// <summary>
        ///     Creates a root folder with the given name
        /// </summary>
        /// <param name="folderName">The name of the root folder to be created</param>
        /// <returns>A Google Drive item containing the data of the newly created folder</returns>
        public override GoogleDriveItem CreateRootDir(string folderName)
        {
            if (String.IsNullOrWhiteSpace(folderName))
                throw new ArgumentNullException("folderName");
            var fileMetaData = CreateFolder("", folderName);
            var item = new GoogleDriveItem(this);
            item.LoadFromMetaData(fileMetaData);
            GetAccountInfo();
            return item; 
        }

        /// <summary>
        ///     Removes the given folder item
        /// </summary>
        public override GoogleDriveItem RemoveDir(GoogleDriveItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            DeleteFileOrFolder(item.MetaData.Id, item.ParentId);
            return item;
        }

        /// <summary>
        ///     Deletes the given file item
        /// </summary>
        public override GoogleDriveItem DeleteFile(GoogleDriveItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            DeleteFileOrFolder(item.MetaData.Id, item.ParentId);
            return item;
        }

        /// <summary>
        ///     Copies the given file item into the folder with the given id
        /// </summary>
        /// <returns>A Google Drive item holding the copy</returns>
        public override GoogleDriveItem Copy(GoogleDriveItem itemSource, string target)
        {
            if (itemSource == null)
                throw new ArgumentNullException("itemSource");
            var copy = new GoogleDriveItem(this);
            copy.LoadFromMetaData(CopyFile(itemSource.MetaData.Id,
                new FileMetaDataBase { FileParents = new FileParentCollection { new FileParent { Id = target } } }, null));
            return copy;
        }

        /// <summary>
        ///     Moves the given item into the folder with the given id
        /// </summary>
        public override GoogleDriveItem Move(GoogleDriveItem itemSource, string target)
        {
            if (itemSource == null)
                throw new ArgumentNullException("itemSource");
            itemSource.LoadFromMetaData(PatchFile(itemSource.MetaData.Id,
                new FileMetaData { FileParents = new FileParentCollection { new FileParent { Id = target } } }));
            return itemSource;
        }

        /// <summary>
        ///     Function that returns the Metadata of a file
        /// </summary>
        /// <param name="fileId">The file id</param>
        /// <param name="updateViewedDate">Setting this parameter when retrieving the file's metadata will update the file's last viewed date. Optional</param>
        /// <returns>File Metadata object containing the metadata of a file</returns>
        public FileMetaData GetMetaData(string fileId, bool? updateViewedDate = null)
        {
            RequiredActiveState();
            var parameters = new RequestParameters();
            if (updateViewedDate.HasValue)
                parameters["updateViewedDate"] = updateViewedDate.ToString().ToLower();
            return
                JsonComponentUtil.LoadFromJson<FileMetaData>(
                    Get(ApiBase + "/" + fileId + (!string.IsNullOrEmpty(parameters.Text) ? "?" + parameters.Text : "")),
                    this);
        }

        /// <summary>
        ///     Abstract function that updates or inserts a file or folder
        /// </summary>
        /// <param name="fileName">Name of file</param>
        /// <param name="stream">Stream from which the file is to be edited from</param>
        /// <param name="uploadType"></param>
        /// <param name="resumableUploadRequest"></param>
        /// <param name="fileId">FileId for update mode</param>
        /// <param name="folderId">Folder Id</param>
        /// <param name="newRevision"></param>
        /// <param name="metaData"></param>
        /// <param name="contentTypeString"></param>
        /// <param name="googleSupportedContentType"></param>
        /// <param name="convert"></param>
        /// <param name="ocr"></param>
        /// <param name="ocrLangauge"></param>
        /// <param name="pinned"></param>
        /// <param name="timedTextLanguage"></param>
        /// <param name="timedTextTrackName"></param>
        /// <param name="useContentAsIndexableText"></param>
        /// <param name="visibility"></param>
        /// <returns>-/-</returns>
        public FileMetaData InsertOrUpdateItem(string fileName, Stream stream, UploadType uploadType,
            ref ResumableUploadRequest resumableUploadRequest, string fileId = null, string folderId = "",
            bool? newRevision = null, FileMetaDataBase metaData = null, string contentTypeString = null,
            SupportedMimeTypes googleSupportedContentType = SupportedMimeTypes.Unknown, bool? convert = null,
            bool? ocr = null, string ocrLangauge = null, bool? pinned = null, string timedTextLanguage = null,
            string timedTextTrackName = null, bool? useContentAsIndexableText = null, FileVisibility? visibility = null)
        {
            RequiredActiveState();
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (String.IsNullOrEmpty(contentTypeString))
                contentTypeString = "application/vnd.google-apps." + googleSupportedContentType.ToString().ToLower();
            var parameters = new RequestParameters();
            parameters["uploadType"] = uploadType.ToString().ToLower();
            if (ocr != null)
                parameters["ocr"] = ocr.ToString().ToLower();
            if (!String.IsNullOrEmpty(ocrLangauge))
                parameters["ocrLanguage"] = ocrLangauge;
            if (pinned != null)
                parameters["pinned"] = pinned.ToString().ToLower();
            if (!String.IsNullOrEmpty(timedTextLanguage))
                parameters["timedTextLanguage"] = timedTextLanguage;
            if (!String.IsNullOrEmpty(timedTextTrackName))
                parameters["timedTextTrackName"] = timedTextTrackName;
            if (useContentAsIndexableText != null)
                parameters["useContentAsIndexableText"] = useContentAsIndexableText.ToString().ToLower();
            if (visibility != null)
                parameters["visibility"] = visibility.ToString().ToUpper();
            var info = new HttpRequestInfo {ContentType = contentTypeString};
            var result = new CloudStringStream();
            switch (uploadType)
            {
                case UploadType.Media:
                    var mediaUrl = ApiUploadBase + (String.IsNullOrEmpty(fileId) ? "" : "/" + fileId) + "?" + parameters.Text;
                    if (String.IsNullOrEmpty(fileId))
                        Post(mediaUrl, stream, result, info);
                    else
                        Put(mediaUrl, stream, result, info);
                    // A media upload carries no metadata: the folder and the title are set after it.
                    if (!String.IsNullOrEmpty(folderId))
                        return PatchFile(JsonComponentUtil.LoadFromJson<FileMetaData>(result.StringData, this).Id, new FileMetaData
                            { Title = Path.GetFileName(fileName), FileParents = new FileParentCollection { new FileParent { Id = folderId } } });
                    break;
                case UploadType.MultiPart:
                    if (metaData == null)
                        throw new ArgumentNullException("metaData");
                    metaData = metaData ?? new FileMetaDataBase();
                    if (!String.IsNullOrEmpty(folderId))
                    {
                        metaData.FileParents = metaData.FileParents ?? new FileParentCollection();
                        metaData.FileParents.Add(new FileParent { Id = folderId });
                    }
                    ((FileMetaData)metaData).MimeType = ""; //Required by the Api.
                    var multipartRequest = new RequestParameters();
                    info.DontSendAuthorization = true;// For Handling BUG: Drive Sends Error Response For Wrong Alternate And + Auth
                    info.Headers["Authorization"] = "Bearer " + Authenticator.GetValues("access_token");
                    // This part contains the file metadata.
                    multipartRequest.AddStream(" ", "", new CloudStringStream { StringData = JsonComponentUtil.GetJsonFrom((FileMetaData)metaData) }, "",
                        headerString: "Content-Type: application/json\r\n");
                    // This part contains the media data.
                    multipartRequest.AddStream("  ", "", stream, contentTypeString.ToString().ToLower(),
                        headerString: "Content-Type: " + MimeType.GetMimeType(Path.GetExtension(fileName)));
                    info.ContainsMultipartRequest = true;
                    var content = multipartRequest.Stream;
                    info.ContentType = multipartRequest.ContentType;
                    // The HTTPRequest message that will be sent to the site 
                    if (!String.IsNullOrEmpty(metaData.Id))
                        Put(ApiUploadBase + "/" + metaData.Id + "?" + parameters.Text, content, result, info);
                    else
                        Post(ApiUploadBase + "?" + parameters.Text, content, result, info);
                    break;
                case UploadType.Resumable:
                    resumableUploadRequest = resumableUploadRequest ?? new ResumableUploadRequest();
                    if (String.IsNullOrEmpty(resumableUploadRequest.Location))
                    {
                        if (!String.IsNullOrEmpty(folderId))
                        {
                            metaData = metaData ?? new FileMetaData();
                            metaData.FileParents = metaData.FileParents ?? new FileParentCollection();
                            metaData.FileParents.Add(new FileParent { Id = folderId });
                        }
                        var start = new HttpRequestInfo { ContentType = "application/json" };
                        start.Headers["X-Upload-Content-Type"] = contentTypeString;
                        start.Headers["X-Upload-Content-Length"] = stream.Length.ToString();
                        var startUrl = ApiUploadBase + (String.IsNullOrEmpty(fileId) ? "" : "/" + fileId) + "?" + parameters.Text;
                        var startMetaData = new CloudStringStream { StringData = JsonComponentUtil.GetJsonFrom((FileMetaData)metaData) };
                        resumableUploadRequest.Location = (String.IsNullOrEmpty(fileId) ? Post(startUrl, startMetaData, result, start)
                            : Put(startUrl, startMetaData, result, start)).Headers["Location"];
                    }
                    info.IgnoreErrors = true;
                    if (resumableUploadRequest.StartRange != null)
                        info.Headers["Content-Range"] = "bytes " + resumableUploadRequest.StartRange.ToString() + "-" +
                                                         (stream.Length - 1) + "/" + stream.Length;
                    else
                        info.Headers["Content-Range"] = "bytes 0-" + (stream.Length - 1) + "/" + stream.Length;
                    var response = Put(resumableUploadRequest.Location, stream, result, info);
                    if (response.StatusCode == (System.Net.HttpStatusCode)308 ||
                        ((int) response.StatusCode > 500 && (int) response.StatusCode < 600))
                    {
                        var ranges = response.Headers["Range"].Replace("bytes=", "").Split('-');
                        resumableUploadRequest.StartRange = Convert.ToInt64(ranges[0].Trim());
                        resumableUploadRequest.EndRange = Convert.ToInt64(ranges[1].Trim());
                    }
                    else
                    {
                        resumableUploadRequest = null;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("uploadType");
            }
            return JsonComponentUtil.LoadFromJson<FileMetaData>(result.StringData, this);
        }

        /// <summary>
        ///     Inserts a new file or folder into Google Drive and Adds the revision to the file if requested
        /// </summary>
        /// <param name="fileName">Name of the file to be inserted</param></param>
        /// <param name="stream"></param>
        /// <param name="uploadType"></param>
        /// <param name="resumableUploadRequest"></param>
        /// <param name="contentTypeString">This property is used by the server to determine if the file is to be uploaded as a Google Docs file</param>
        /// <param name="googleSupportedContentType">This property is used by the server to determine if the file is to be uploaded as a Google Docs file</param>
        /// <param name="convert">This property is used by the server to determine if the file is to be uploaded as a Google Docs file</param>
        /// <param name="ocr">Whether to attempt OCR on .jpg, .png, .gif, or .pdf uploads</param>
        /// <param name="ocrLangauge">If ocr is set to true, the language hint to use while performing optical character recognition as a specific two-letter language code. eg: en, fr, it, etc.</param>
        /// <param name="pinned">Whether to pin the revision that will be created (if any)</param>
        /// <param name="timedTextLanguage">The language of the timed text</param>
        /// <param name="timedTextTrackName">The timed text track name</param>
        /// <param name="useContentAsIndexableText">Whether to use the content as indexable text</param>
        /// <param name="visibility">The visibility of the newly created file</param>
        /// <returns>The metadata of the new file</returns>
        /// <param name="folderId">The Id of the folder in which the file is to be inserted</param>
        public FileMetaData InsertFile(string fileName, Stream stream, UploadType uploadType,
            ref ResumableUploadRequest resumableUploadRequest, string folderId = "", FileMetaData metaData = null,
            string contentTypeString = null,
            SupportedMimeTypes googleSupportedContentType = SupportedMimeTypes.Unknown, bool? convert = null,
            bool? ocr = null, string ocrLangauge = null, bool? pinned = null, string timedTextLanguage = null,
            string timedTextTrackName = null, bool? useContentAsIndexableText = null,
            FileVisibility? visibility = null)
        {
            return InsertOrUpdateItem(fileName, stream, uploadType, ref resumableUploadRequest, folderId: folderId, 
                metaData: metaData, contentTypeString: contentTypeString, googleSupportedContentType: googleSupportedContentType,
                convert: convert, ocr: ocr, ocrLangauge: ocrLangauge, pinned: pinned,
                timedTextLanguage: timedTextLanguage, timedTextTrackName: timedTextTrackName,
                useContentAsIndexableText: useContentAsIndexableText, visibility: visibility);
        }

        /// <summary>
        ///     Inserts a file from a given file name
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="uploadType"></param>
        /// <param name="resumableUploadRequest"></param>
        /// See InsertFile for other properties (Same)
        /// <returns></returns>
        public FileMetaData InsertFile(string fileName, UploadType uploadType,
            ref ResumableUploadRequest resumableUploadRequest, string folderId = "", FileMetaData metaData = null,
            string contentTypeString = null,
            SupportedMimeTypes googleSupportedContentType = SupportedMimeTypes.Unknown, bool? convert = null,
            bool? ocr = null, string ocrLangauge = null, bool? pinned = null, string timedTextLanguage = null,
            string timedTextTrackName = null, bool? useContentAsIndexableText = null,
            FileVisibility? visibility = null)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return InsertOrUpdateItem(fileName, stream, uploadType, ref resumableUploadRequest, folderId: folderId,
                    metaData: metaData, contentTypeString: contentTypeString, googleSupportedContentType: googleSupportedContentType,
                    convert: convert, ocr: ocr, ocrLangauge: ocrLangauge, pinned: pinned,
                    timedTextLanguage: timedTextLanguage, timedTextTrackName: timedTextTrackName,
                    useContentAsIndexableText: useContentAsIndexableText, visibility: visibility);
            }
        }

        /// <summary>
        ///     Updates metadata of a file
        /// </summary>
        /// <param name="fileId">The id of the file</param>
        /// <param name="metaData">The new metadata</param>
        /// <param name="convert">This property is used by the server to determine if the file is to be uploaded as a Google Docs file</param>
        /// <param name="newRevision">Whether a new revision is needed</param>
        /// <param name="ocr">Whether to attempt OCR on .jpg, .png, .gif, or .pdf uploads </param>
        /// <param name="ocrLanguage">If ocr is set to true, the language hint to use while performing optical character recognition as a specific two-letter language code. eg: en, fr, it, etc.</param>
        /// <param name="pinned">Whether to pin the revision that will be created (if any)</param>
        /// <param name="setModifiedDate">Whether to set the modified date with the supplied modification date</param>
        /// <param name="timedTextLanguage">The language of the timed text</param>
        /// <param name="timedTextTrackName">The timed text track name</param>
        /// <param name="updateViewedDate">Whether to update the last viewed date to the current time</param>
        /// <param name="useContentAsIndexableText">Whether to use the content as indexable text</param>
        public FileMetaData PatchFile(string fileId, FileMetaData metaData, bool? convert = null,
            bool? newRevision = null, bool? ocr = null, string ocrLanguage = null, bool? pinned = null,
            bool? setModifiedDate = null, string timedTextLanguage = null, string timedTextTrackName = null,
            bool? updateViewedDate = null, bool? useContentAsIndexableText = null)
        {
            RequiredActiveState();
            if (String.IsNullOrEmpty(fileId))
                throw new ArgumentNullException("fileId");
            if (metaData == null)
                throw new ArgumentNullException("metaData");
            var parameters = new RequestParameters();
            if (convert != null)
                parameters["convert"] = convert.ToString().ToLower();
            if (newRevision != null)
                parameters["newRevision"] = newRevision.ToString().ToLower();
            if (ocr != null)
                parameters["ocr"] = ocr.ToString().ToLower();
            if (ocrLanguage != null)
                parameters["ocrLanguage"] =  ocrLanguage.ToString().ToLower();
            if (pinned != null)
                parameters["pinned"] = pinned.ToString().ToLower();
            if (setModifiedDate != null)
                parameters["setModifiedDate"] = setModifiedDate.ToString().ToLower();
            if (timedTextLanguage != null)
                parameters["timedTextLanguage"] = timedTextLanguage.ToString().ToLower();
            if (timedTextTrackName != null)
                parameters["timedTextTrackName"] = timedTextTrackName.ToString().ToLower();
            if (updateViewedDate != null)
                parameters["updateViewedDate"] = updateViewedDate.ToString().ToLower();
            if (useContentAsIndexableText != null)
                parameters["useContentAsIndexableText"] = useContentAsIndexableText.ToString().ToLower();
            var result = Patch(ApiBase + "/" + fileId + (parameters.Count > 0 ? "?" + parameters.Text : ""), JsonComponentUtil.GetJsonFrom(metaData),
                new HttpRequestInfo { ContentType = "application/json" });
            return JsonComponentUtil.LoadFromJson<FileMetaData>(result, this);
        }

        /// <summary>
        ///     Function that replaces an exiting file or folder (Updates it)
        /// </summary>
        /// <param name="fileId">FileId</param>
        /// <param name="fileName">Name of file</param>
        /// <param name="stream">Stream from which the file is to be edited from</param>
        /// <param name="uploadType">-/-</param>
        /// <param name="resumableUploadRequest">-/-</param>
        /// <param name="contentTypeString">-/-</param>
        /// <param name="googleSupportedContentType">-/-</param>
        /// <param name="convert">-/-</param>
        /// <param name="newRevision">-/-</param>
        /// <param name="ocr">-/-</param>
        /// <param name="ocrLangauge">-/-</param>
        /// <param name="pinned">-/-</param>
        /// <param name="timedTextLanguage">-/-</param>
        /// <param name="timedTextTrackName">-/-</param>
        /// <param name="useContentAsIndexableText">-/-</param>
        /// <param name="visibility">-/-</param>
        /// <returns>The metadata of the file/folder</returns>

        public FileMetaData UpdateFile(string fileName, Stream stream, UploadType uploadType,
            ref ResumableUploadRequest resumableUploadRequest, string fileId = null, string folderId = "", bool? newRevision = null,
            FileMetaData metaData = null, string contentTypeString = null, SupportedMimeTypes googleSupportedContentType = SupportedMimeTypes.Unknown, bool? convert = null, bool? ocr = null, string ocrLangauge = null,
            bool? pinned = null, string timedTextLanguage = null,
            string timedTextTrackName = null, bool? useContentAsIndexableText = null,
            FileVisibility? visibility = null)
        {
            //Delegate
            return
                InsertOrUpdateItem(fileName, stream, uploadType, ref resumableUploadRequest, fileId: fileId, folderId: folderId,
                    newRevision: newRevision,metaData: metaData, contentTypeString: contentTypeString,
                    googleSupportedContentType: googleSupportedContentType, convert: convert, ocr: ocr, ocrLangauge: ocrLangauge, pinned: pinned, 
                    timedTextLanguage: timedTextLanguage, timedTextTrackName: timedTextTrackName, 
                    useContentAsIndexableText: useContentAsIndexableText, visibility: visibility);
        }

        /// <summary>
        ///     Updates a File using the metadata of the file contained in the given file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="uploadType"></param>
        /// <param name="resumableUploadRequest"></param>
        /// <param name="folderId">-/-</param>
        /// <param name="contentTypeString">-/-</param>
        /// <param name="googleSupportedContentType">-/-</param>
        /// <param name="convert">-/-</param>
        /// <param name="newRevision">-/-</param>
        /// <param name="ocr">-/-</param>
        /// <param name="ocrLangauge">-/-</param>
        /// <param name="pinned">-/-</param>
        /// <param name="timedTextLanguage">-/-</param>
        /// <param name="timedTextTrackName">-/-</param>
        /// <param name="useContentAsIndexableText">-/-</param>
        /// <param name="visibility">-/-</param>
        /// <returns></returns>
        public FileMetaData UpdateFile(string fileName, UploadType uploadType,
            ref ResumableUploadRequest resumableUploadRequest, string fileId = null, string folderId = "", bool? newRevision = null,
            FileMetaData metaData = null, string contentTypeString = null, SupportedMimeTypes googleSupportedContentType = SupportedMimeTypes.Unknown, bool? convert = null, bool? ocr = null, string ocrLangauge = null,
            bool? pinned = null, string timedTextLanguage = null,
            string timedTextTrackName = null, bool? useContentAsIndexableText = null,
            FileVisibility? visibility = null)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return
                    InsertOrUpdateItem(fileName, stream, uploadType, ref resumableUploadRequest, fileId: fileId, folderId: folderId,
                        newRevision: newRevision, metaData: metaData, contentTypeString: contentTypeString,
                        googleSupportedContentType: googleSupportedContentType, convert: convert, ocr: ocr, ocrLangauge: ocrLangauge, pinned: pinned,
                        timedTextLanguage: timedTextLanguage, timedTextTrackName: timedTextTrackName,
                        useContentAsIndexableText: useContentAsIndexableText, visibility: visibility);
            }
        }

        /// <summary>
        ///     Downloads the contents of a file using the given download url
        /// </summary>
        /// <param name="url">The url to download the file using</param>
        /// <param name="stream">The stream to write to</param>
        public void DownloadFile(string url, Stream stream)
        {
            RequiredActiveState();
            Get(url, stream);
        }

        /// <summary>
        ///     Downloads the contents of a file using the given download url and saves it with the name that is passed
        /// </summary>
        /// <param name="url">The url to download the file using</param>
        /// <param name="fileName">The name to save the file with</param>
        public void DownloadFile(string url, string fileName)
        {
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                DownloadFile(url, fs);
        }

        /// <summary>
        ///     Copies an existing file into Google Drive and returns the ID of the copied file
        /// </summary>
        /// <param name="fileId">The id of the source file</param>
        /// <param name="target">The metadata of the new file to be created</param>
        /// <param name="convert">Boolean property controlling whether a conversion is supposed to be applied</param>
        /// <param name="ocrLanguage">If ocr is set to true, the language hint to use while performing optical character recognition as a specific two-letter language code. eg: en, fr, it, etc</param>
        /// <param name="pinned">Whether to pin the revision that will be created (if any)</param>
        /// <param name="timedTextLanguage">The language of the timed text</param>
        /// <param name="timedTextTrackName">The timed text track name</param>
        /// <param name="visibility">The visibility of the newly created file</param>
        /// <returns>The FileMetaData of the copied file</returns>
        public FileMetaData CopyFile(string fileId, FileMetaDataBase target, bool? convert,
            bool? ocr = false, string ocrLanguage = null, bool? pinned = null, string timedTextLanguage = null, string timedTextTrackName = null,
            FileVisibility? visibility = null)
        {
            RequiredActiveState();
            if(string.IsNullOrEmpty(fileId))
                throw new ArgumentNullException("fileId");
            if (target == null)
                throw new ArgumentNullException("target");
            var parameters = new RequestParameters();
            if (convert != null)
                parameters["convert"] = convert.ToString().ToLower();
            if (!String.IsNullOrWhiteSpace(ocrLanguage))
                parameters["ocrLanguage"] = ocrLanguage;
            if (pinned != null)
                parameters["pinned"] = pinned.ToString().ToLower();
            if (!String.IsNullOrWhiteSpace(timedTextLanguage))
                parameters["timedTextLanguage"] = timedTextLanguage;
            if (!String.IsNullOrWhiteSpace(timedTextTrackName))
                parameters["timedTextTrackName"] = timedTextTrackName;
            if (visibility != null)
                parameters["visibility"] = visibility.ToString().ToUpper();
            //Copy file and Deserialize into a JSON
            return
                JsonComponentUtil.LoadFromJson<FileMetaData>(
                    Post(ApiBase + "/" + fileId + "/copy" + (parameters.Count > 0 ? "?" + parameters.Text : ""), JsonComponentUtil.GetJsonFrom(target),
                    new HttpRequestInfo { ContentType = "application/json" }), this);
        }

        /// <summary>
        ///     Deletes an exiting file or Folder
        /// </summary>
        /// <param name="fileId">Id of the file</param>
        /// <param name="folderId">Optional: If folder, then give us the parent folderId</param>
        public bool DeleteFileOrFolder(string fileId, string folderId = "")
        {
            //If only file Id is given
            if (String.IsNullOrEmpty(folderId))
                //Delete without folderId
                Delete(ApiBase + "/" + fileId);
            //If both are present
            else
                //Find the folder and delete the file
                Delete(ApiBase + "/" + folderId + "/children/" + fileId);
            return true;
        }

        /// <summary>
        ///     Lists all the child items in a folder as a collection of FileMetaData.
        /// </summary>
        /// <param name="folderId">The folder to search for child (root '' by default)</param>
        /// <param name="trashed">To include the child items that are trashed or not (File or Folder). False by default</param>
        /// <param name="maxResults">Maximum number of batches to list</param>
        /// <param name="pageToken">Page token (Pagination)</param>
        /// <param name="searchQuery">Search Query</param>
        /// <returns></returns>
        public FilesMetaDataCollection ListItemChilds(string folderId = "", bool trashed = false, int? maxResults = null,
            string pageToken = null, string searchQuery = null)
        {
            RequiredActiveState();
            if (!string.IsNullOrEmpty(folderId) && string.IsNullOrEmpty(searchQuery))
                searchQuery = "'" + folderId + "' in parents and trashed=" + trashed.ToString().ToLower();
            var request = new RequestParameters();
            if (pageToken != null)
                request["pageToken"] = pageToken;
            if (maxResults != null)
                request["maxResults"] = maxResults.ToString();
            if (!String.IsNullOrEmpty(pageToken))
                request["pageToken"] = pageToken;
            if (searchQuery != null)
                request["q"] = searchQuery;
            return ReadResults<FileMetaDataCollection>(ApiBase + "?" + request.Text);
        }

        /// <summary>
        ///     Function that returns information about a file or folder
        /// </summary>
        /// <param name="fileOrFolderId">File or Folder Id</param>
        /// <returns>A metadata object filled with file information</returns>
        public FileMetaData GetfileInfo(string fileOrFolderId = "")
        {
            RequiredActiveState();
            return JsonComponentUtil.LoadFromJson<FileMetaData>(Get(ApiBase + "/" + fileOrFolderId), this);
        }

        /// <summary>
        ///     Changes the modified date to the time of when the request was made
        /// </summary>
        /// <param name="fileId">The id of the file</param>
        public bool Touch(string fileId)
        {
            RequiredActiveState();
            Post(ApiBase + "/" + fileId + "/touch", "");
            return true;
        }

        /// <summary>
        ///     Moves a file to the trash
        /// </summary>
        /// <param name="fileId">The Id of the file</param>
        public bool Trash(string fileId)
        {
            RequiredActiveState();
            Post(ApiBase + "/" + fileId + "/trash", "");
            return true;
        }

        /// <summary>
        ///     Restores a file from the trash
        /// </summary>
        /// <param name="fileId">The id of the file</param>
        public bool UnTrash(string fileId)
        {
            Post(ApiBase + "/" + fileId + "/untrash", "");
            return true;
        }

        /// <summary>
        ///     Subscribe to changes on a file
        /// </summary>
        /// <param name="fileId">The id of the file</param>
        /// <param name="id">A unique id for this channel</param>
        /// <param name="token">An arbitrary string delivered to the target address with each change notification delivery</param>
        /// <param name="type">The type of delivery mechanism used for this channel</param>
        /// <param name="address">The address where notifications are delivered</param>
        /// <param name="ttl">The time to live (in seconds) (Optional)</param>
        /// <returns></returns>
        public WatchRequestResponse Watch(string fileId, string id, string token, string type, string address,
            string ttl)
        {
            RequiredActiveState();
            var requestBody = new WatchRequest();
            requestBody.Address = address;
            requestBody.Token = token;
            requestBody.Id = id;
            requestBody.Type = type;
            requestBody.Params.Ttl = ttl;
            return
                JsonComponentUtil.LoadFromJson<WatchRequestResponse>(
                    Post(ApiBase + "/" + fileId + "/watch", JsonComponentUtil.GetJsonFrom(requestBody),
                    new HttpRequestInfo { ContentType = "application/json" }), this);
        }

        /// <summary>
        ///     Gets a change given its id
        /// </summary>
        /// <param name="changeId">the id of the change</param>
        /// <returns>A Change Metadata object</returns>
        public Change GetChangeId(string changeId)
        {
            RequiredActiveState();
            return JsonComponentUtil.LoadFromJson<Change>(Get("https://www.googleapis.com/drive/v2/changes/" + changeId), this);
        }

        /// <summary>
        ///     Reads the results as a list of T in the response 
        /// </summary>
        /// <typeparam name="T">The type to parse as a list</typeparam>
        /// <param name="requestUrl">The url from which the results are to be read</param>
        protected T ReadResults<T>(String requestUrl) where T : class 
        {
            RequiredActiveState();
            return
                JsonComponentUtil.LoadFromJson<ListResult<T>>(Get(requestUrl), this).Items;
        }

        /// <summary>
        ///     Gets a collection of changes starting with id changeId
        /// </summary>
        /// <param name="changeId">The changeId from which the changes are to be listed</param>
        /// <returns>A ChangeCollection</returns>
        public ChangeCollection GetChangeList(string changeId)
        {
            RequiredActiveState();
            return ReadResults<ChangeCollection>("https://www.googleapis.com/drive/v2/changes?startChangeId=" + changeId);
        }

        /// <summary>
        ///     Gets a change list as a collection
        /// </summary>
        /// <returns>Returns a change collection containing any changes</returns>
        public ChangeCollection WatchChanges()
        {
            RequiredActiveState();
            return ReadResults<ChangeCollection>("https://www.googleapis.com/drive/v2/changes");
        }

        /// <summary>
        ///     Deletes a permission for a file
        /// </summary>
        /// <param name="fileId">The file id</param>
        /// <param name="permissionId">The permission id</param>
        public bool DeletePermission(string fileId, string permissionId)
        {
            RequiredActiveState();
            if (String.IsNullOrEmpty(fileId))
                throw new ArgumentNullException("fileId");
            if (String.IsNullOrEmpty(permissionId))
                throw new ArgumentNullException("permissionId");
            Delete(ApiBase + "/" + fileId + "/permissions/" + permissionId);
            return true;
        }

        /// <summary>
        ///     Writes the permission object into a UserPermission Object
        /// </summary>
        /// <param name="fileId">The file id</param>
        /// <param name="permissionId">The permission id</param>
        /// <returns>The Permission's properties in a User Permission Object</returns>
        public UserPermission GetPermission(string fileId, string permissionId)
        {
            RequiredActiveState();
            return JsonComponentUtil.LoadFromJson<UserPermission>(Get(ApiBase + "/" + fileId + "/permissions/" + permissionId), this);
        }

        /// <summary>
        ///     Inserts a permission for a file. <a href="https://developers.google.com/drive/v2/reference/permissions/insert">See for documentation</a>
        /// </summary>
        /// <param name="fileId">The id of the file for which the permission is being added for</param>
        /// <param name="role"></param>
        /// <param name="accountType"></param>
        /// <param name="value"></param>
        /// <param name="additionalRoles"></param>
        /// <param name="emailMessage"></param>
        /// <param name="sendNotificationEmails"></param>
        /// <returns></returns>
        public UserPermission InsertPermission(string fileId, GoogleDriveRole role, GoogleAccountType accountType,
            string value, List<string> additionalRoles = null, string emailMessage = "",
            bool? sendNotificationEmails = null)
        {
            RequiredActiveState();
            var parameters = new RequestParameters();
            if (String.IsNullOrEmpty(fileId))
                throw new ArgumentNullException("fileId");
            if(!String.IsNullOrEmpty(emailMessage))
                parameters["emailMessage"] = emailMessage;
            if (sendNotificationEmails != null)
                parameters["sendNotificationEmails"] = sendNotificationEmails.ToString().ToLower();
            var userPermission = new UserPermission { Role = role, PermissionType = accountType, Value = value };
            userPermission.AdditionalRoles = new StringList();
            if (additionalRoles != null)
                foreach (var additionalRole in additionalRoles)
                    userPermission.AdditionalRoles.Add(additionalRole);

            return
                JsonComponentUtil.LoadFromJson<UserPermission>(
                    Post(ApiBase + "/" + fileId + "/permissions" + (parameters.Count > 0 ? "?" + parameters.Text : ""), JsonComponentUtil.GetJsonFrom(userPermission), 
                    new HttpRequestInfo { ContentType = "application/json"}), this);
        }
        /// <summary>
        ///     Lists a user's permissions in a file (This operation is granular to a page)
        /// </summary>
        /// <param name="fileId">The id of the file for which the permissions are to be listed for</param>
        /// <returns></returns>
        public UserPermissionCollection ListPermission(string fileId)
        {
            RequiredActiveState();
            if(string.IsNullOrEmpty(fileId))
                throw new ArgumentNullException("fileId");
            return ReadResults<UserPermissionCollection>(ApiBase + "/" + fileId + "/permissions");
        }

        protected override bool OpenInit()
        {
            //overriden to force active when doing base calls
            if (OnBeforeOpen()) return true;
            if (base.OpenInit())
            {
                _active = true;
                GetAccountInfo();
                OnAfterOpen();
                return true;
            }
            return false;
        }

        /// <summary>
        ///     Gets information about a google drive account
        /// </summary>
        public void GetAccountInfo()
        {
            HostHeader = GetDriveAbout();
        }

        protected override void ProcessErrors(CloudResponse response, Stream content, Exception originalException)
        {
            Exception aex;
            var reply = new CloudStringStream();
            content.CopyTo(reply);
            OAuthErrorNotSignedIn error1 = null;
            OAuthError error2 = null;
            // Check to see if login oAuth error or actual request error. OAuth returns a user facing error.
            try
            {
                if (!Authenticator.SignedIn)
                    error1 = JsonComponentUtil.LoadFromJson<OAuthErrorNotSignedIn>(reply.StringData, this);
                else
                    error2 = JsonComponentUtil.LoadFromJson<OAuthError>(reply.StringData, this);
            }
            catch
            {
                throw new Exception(response.StatusCode + " : " + reply.StringData);
            }

            //Process Error Data
            //this only happens when we haven't signed in.
            if (!Authenticator.SignedIn)
                throw new OAuthException(response.StatusCode.ToString(), error1.Error, "", "", "");

            // Otherwise, see if item specific error
            aex = new OAuthException(error2.Error.Code.ToString(), error2.Error.Message + "\n" + error2.Error.ErrorInfo, "", "", error2.Error.Code.ToString());
            throw aex;
        }

        /// <summary>
        ///     Updates a permission using patch. This method supports patch semantics
        /// </summary>
        /// <param name="fileId">The id of the file for which the permission is to be updated</param>
        /// <param name="permissionId">The id of the permission for which the permission is to be updated</param>
        /// <param name="permission">The new value of the permission in a User permission object</param>
        /// <param name="transferOwnership">Whether the transfer of ownership is required or not</param>
        public UserPermission PatchPermission(string fileId, string permissionId, UserPermission permission,
            bool? transferOwnership = false)
        {
            RequiredActiveState();
            if(string.IsNullOrEmpty(fileId))
                throw new ArgumentNullException("fileId");
            if(string.IsNullOrEmpty(permissionId))
                throw new ArgumentNullException("permissionId");
            if (permission == null)
                throw new ArgumentNullException("permission");
            var parameters = new RequestParameters();
            if(transferOwnership != null)
                parameters["transferOwnership"] = transferOwnership.ToString().ToLower();
            return
                JsonComponentUtil.LoadFromJson<UserPermission>(
                    Patch(
                        ApiBase + "/" + fileId + "/permissions/" + permissionId + (parameters.Count > 0 ? "?" + parameters.Text : ""),
                        JsonComponentUtil.GetJsonFrom(permission), new HttpRequestInfo { ContentType = "application/json" }), this);
        }

        /// <summary>
        ///     Updates a permission using update. This method supports patch semantics
        /// </summary>
        /// <param name="fileId">The id of the file for which the permission is to be updated</param>
        /// <param name="permissionId">The id of the permission for which the permission is to be updated</param>
        /// <param name="permission">The new permission object</param>
        /// <param name="transferOwnership">Whether to transfer ownership</param>
        public UserPermission UpdatePermission(string fileId, string permissionId, UserPermission permission,
            bool? transferOwnership = false)
        {
            RequiredActiveState();
            if (string.IsNullOrEmpty(fileId))
                throw new ArgumentNullException("fileId");
            if (string.IsNullOrEmpty(permissionId))
                throw new ArgumentNullException("permissionId");
            if (permission == null)
                throw new ArgumentNullException("permission");
            var parameters = new RequestParameters();
            if (transferOwnership != null)
                parameters["transferOwnership"] = transferOwnership.ToString().ToLower();
            return
                JsonComponentUtil.LoadFromJson<UserPermission>(
                    Put(
                        ApiBase + "/" + fileId + "/permissions/" + permissionId + (parameters.Count > 0 ? "?" + parameters.Text : ""),
                        JsonComponentUtil.GetJsonFrom(permission), new HttpRequestInfo { ContentType = "application/json" }), this);
        }

        /// <summary>
        ///     Returns the id for the given email for the current user.
        /// </summary>
        /// <param name="email">The email of the user</param>
        public UserPermissionBase GetIdForEmail(string email)
        {
            RequiredActiveState();
            return
                JsonComponentUtil.LoadFromJson<UserPermissionBase>(
                    Get("https://www.googleapis.com/drive/v2/permissionIds/" + email), this);
        }

        /// <summary>
        ///     A common operation meant to create a folder in the root folder or in a given id
        /// </summary>
        /// <param name="parentFolderId">That id of the parent folder, if any</param>
        /// <param name="folderName">The name of the folder to be created</param>
        /// <returns>An item that contains metadata of the folder</returns>
        public FileMetaData CreateFolder(string parentFolderId, string folderName)
        {
            RequiredActiveState();
            var fileMetadata = new FileMetaData();
            fileMetadata.Title = folderName;
            fileMetadata.MimeType = "application/vnd.google-apps.folder";
            if (!parentFolderId.IsEmptyOrNull())
            {
                fileMetadata.FileParents = new FileParentCollection
                {
                    new FileParent
                    {
                        Id = parentFolderId,
                        Kind = "drive#parentReference",
                        IsRoot = false
                    }
                };
            }

            return
                JsonComponentUtil.LoadFromJson<FileMetaData>(
                    Post(ApiBase, JsonComponentUtil.GetJsonFrom(fileMetadata), 
                    new HttpRequestInfo { ContentType = "application/json" }), this);
        }

        /// <summary>
        ///     Gets information related to features, limits and user profile
        /// </summary>
        /// <param name="includeSubscribed">When set, subscribed changes will also be applied upon fetch</param>
        /// <param name="maxChangeIdCount">Maximum number of remaining change IDs to count</param>
        /// <param name="startChangeId">Change ID to start counting from when maxChangeIdCount is specified.</param>
        public GoogleDriveAbout GetDriveAbout(bool? includeSubscribed = true, long? maxChangeIdCount = null,
            long? startChangeId = null)
        {
            var parameters = new RequestParameters();
            parameters["includeSubscribed"] = includeSubscribed.ToString().ToLower();
            if (maxChangeIdCount != null)
                parameters["maxChangeIdCount"] = maxChangeIdCount.ToString().ToLower();
            if (startChangeId != null)
                parameters["startChangeId"] = startChangeId.ToString().ToLower();
            return
                JsonComponentUtil.LoadFromJson<GoogleDriveAbout>(
                    Get("https://www.googleapis.com/drive/v2/about?" + parameters.Text), this);
        }
    }
}
