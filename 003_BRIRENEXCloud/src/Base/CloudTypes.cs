/*
 * Gathers the shared vocabulary of the cloud classes: enums, event and callback delegates, and the
 * interfaces that services, storage items and their collections implement. ICloudBase fixes the
 * HTTP surface with eight verbs (Copy, Patch, Move, Get, Post, Put, Update, Delete), each in four
 * overloads. The stream forms return a CloudResponse and the string forms return text, each with
 * and without HttpRequestInfo. ICloudStorageBase extends it with path-based file operations, and
 * ICloudStorage with item-based ones. Most ICloudBase events have a matching On... method, such as
 * BeginWork with OnBeginWork. Every [Flags] enum here gives each member its own bit.
 */
using System;
using System.Threading;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Cryptography;

using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Common.AntiFreeze;

namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// Keeps a check that could not be completed (UnableToValidate) apart from one that found the
    /// tokens bad (InvalidTokensOrExpired).
    /// </summary>
    public enum TokensValidation
    {
        TokensAreValid,
        InvalidTokensOrExpired,
        UnableToValidate
    }

    /// <summary>
    /// None is 0, the value of an unassigned field, and stays distinct from an explicit No.
    /// </summary>
    public enum AuthenticationRequired
    {
        None,
        No,
        Always,
        OnDemand
    }

    /// <summary>
    /// Hands a callback the body stream together with its CloudResponse, the same pair the stream
    /// overloads of ICloudBase deal in.
    /// </summary>
    public delegate void AsyncRequest(Stream stream, CloudResponse response);

    /// <summary>
    /// Each provider takes one bit, so a set like Google | Apple is 0x12. There is no member for 0,
    /// so an empty set prints as the number 0.
    /// </summary>
    [Flags()]
    public enum SupportedServiceProvider
    {
        Url = 0x1,
        Google = 0x2,
        Yahoo = 0x4,
        LinkedIn = 0x8,
        Apple = 0x10,
    }

    /// <summary>
    /// The numbers are given explicitly, so each locale keeps its value even if members are
    /// reordered. Default (0) is what an unset field holds.
    /// </summary>
    public enum CloudLocale
    {
        Default = 0,
        English = 1,
        Dutch = 2,
        German = 3,
        French = 4,
        Spanish = 5,
        Italian = 6,
        Portuguese = 7,
        Greek = 8,
        Danish = 9,
        Russian = 10,
        Romanian = 11,
        Swedish = 12,
        Finnish = 13,
        Turkish = 14,
        Japanese = 15,
    }

    public enum RequestContentType
    {
        File,
        Text
    }

    /// <summary>
    /// One bit per protocol, so an item may carry several; for example, CarDav | CalDav = 3.
    /// </summary>
    [Flags()]
    public enum ComponentType
    {
        CarDav = 1,
        CalDav = 2,
        WebDav = 4,
    }

    /// <summary>
    /// Special AuthenticationType for dav browsers.
    /// </summary>
    public enum AuthenticationType
    {
        Basic,
        Digest,
        OAuth
    }

    /// <summary>
    /// Unknown is 0x1, not 0, so it combines like the other bits and 0 matches no member. A set
    /// such as vCalendar | vTodo (0xA) equals neither member alone, so bits are tested with &amp;
    /// or HasFlag.
    /// </summary>
    [Flags()]
    public enum ContentType
    {
        Unknown = 0x1,
        vCalendar = 0x2,
        vCard = 0x4,
        vTodo = 0x8
    }

    /// <summary>
    /// Default and UseDefault are other names for ParentComponent (0). Comparing with any of the
    /// three matches the same value, and the name ToString gives for 0 may be any one of them.
    /// </summary>
    public enum CursorPageCountType
    {
        ParentComponent,
        Self,
        Default = ParentComponent,
        UseDefault = ParentComponent
    }

    /// <summary>
    /// The same aliases as above apply. None is 3, so an unset field reads as ParentComponent, not
    /// None.
    /// </summary>
    public enum CursorLoadType
    {
        ParentComponent,
        Continues,
        Tracable,
        None,
        Preview,
        Default = ParentComponent,
        UseDefault = ParentComponent
    }

    /// <summary>
    /// handled is passed by ref, so whatever a handler assigns is what the raiser sees after the
    /// call.
    /// </summary>
    public delegate void OnBeforeRequest(Object sender, HttpRequestContext requestContext, ref bool handled);

    public delegate void OnAfterRequest(Object sender, HttpRequestContext requestContext);

    public delegate void SimpleEvent(Object sender);

    /// <summary>
    /// Gives a handler the CloudResponse and its content stream, with the same ref handled flag as
    /// OnBeforeRequest.
    /// </summary>
    public delegate void OnError(Object sender, CloudResponse response, Stream content, ref bool handled);

    public delegate void OnAuthentication(Object args, String username, String password);

    public delegate void OnWork(Object sender, HttpWorkType workType, HttpRequestContext requestContext, long workCount, long contentLength);

    /// <summary>
    /// The direction passed as the workType of OnWork and of ICloudBase.OnWorkingProgress.
    /// </summary>
    public enum HttpWorkType
    {
        Sending,
        Receiving
    }

    /// <summary>
    /// CookieContainer, AuthenticationType, DisplayText and Container have getters only, so callers
    /// can read them but not replace them through this interface.
    /// </summary>
    public interface ICloudBase
    {
        Boolean IsNewInstance { get; set; }
        AuthenticationBase Authenticator { get; set; }
        String UserAgent { get; set; }
        IAntiFreezeBase AntiFreeze { get; set; }
        CookieContainer CookieContainer { get; }
        String DisplayText { get; }
        Boolean Active { get; set; }
        bool IgnoreCertificateError { get; set; }
        AuthenticationType AuthenticationType { get; }
        String Username { get; set; }
        String Password { get; set; }
        String Domain { get; set; }
        AuthenticationInfo Accounts { get; set; }
        System.ComponentModel.ISite Site { get; set; }
        IContainer Container { get; }

        CloudResponse Copy(String serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo);
        CloudResponse Copy(String serverPath, Stream requestStream, Stream responseStream);
        String Copy(String serverPath, String request, HttpRequestInfo requestInfo);
        String Copy(String serverPath, String request);
        CloudResponse Patch(String serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo);
        CloudResponse Patch(String serverPath, Stream requestStream, Stream responseStream);
        String Patch(String serverPath, String request, HttpRequestInfo requestInfo);
        String Patch(String serverPath, String request);
        CloudResponse Move(String serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo);
        CloudResponse Move(String serverPath, Stream requestStream, Stream responseStream);
        String Move(String serverPath, String request, HttpRequestInfo requestInfo);
        String Move(String serverPath, String request);
        event SimpleEvent BeginWork;
        void OnBeginWork();
        event SimpleEvent EndWork;
        void OnEndWork();
        event OnError Error;
        event OnWork WorkingProgress;
        void OnWorkingProgress(HttpWorkType worktype, HttpRequestContext requestcontext, long workcount, long contentlength);
        event OnBeforeRequest BeforeHttpRequest;
        /// <summary>
        /// OnBeforeHttpRequest and OnError return bool, while their events carry a ref handled
        /// flag.
        /// </summary>
        bool OnBeforeHttpRequest(HttpRequestContext requestcontext);
        event OnAfterRequest AfterHttpRequest;
        void OnAfterHttpRequest(HttpRequestContext requestcontext);
        bool OnError(CloudResponse response, Stream content);
        event DefaultEvent BeforeOpen;
        event DefaultEvent AfterOpen;
        void RequiredActiveState();
        void RequiredNonActiveState();
        void Sync();
        void Refresh();
        void Open();
        void Close();
        /// <summary>
        /// Unlike the other verbs, Get takes no request body. Its stream forms have only a response
        /// stream, and its string forms only the path.
        /// </summary>
        CloudResponse Get(String serverPath, Stream responseStream, HttpRequestInfo requestInfo);
        CloudResponse Get(String serverPath, Stream responseStream);
        String Get(String serverPath, HttpRequestInfo requestInfo);
        String Get(String serverPath);
        CloudResponse Post(String serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo);
        CloudResponse Post(String serverPath, Stream requestStream, Stream responseStream);
        String Post(String serverPath, String request);
        String Post(String serverPath, String request, HttpRequestInfo requestInfo);
        CloudResponse Put(String serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo);
        CloudResponse Put(String serverPath, Stream requestStream, Stream responseStream);
        String Put(String serverPath, String request);
        String Put(String serverPath, String request, HttpRequestInfo requestInfo);
        CloudResponse Update(String serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo);
        CloudResponse Update(String serverPath, Stream requestStream, Stream responseStream);
        String Update(String serverPath, String request);
        String Update(String serverPath, String request, HttpRequestInfo requestInfo);
        CloudResponse Delete(String serverPath, Stream requestStream, Stream responseStream);
        CloudResponse Delete(String serverPath, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo);
        String Delete(String serverPath, String request);
        String Delete(String serverPath, String request, HttpRequestInfo requestInfo);
        void Notify(Object sender, String message, Object values);
        void GetNotify(Object sender, String message, Object values);
        event EventHandler Disposed;
    }

    /// <summary>
    /// Notify and GetNotify have the same signatures as in ICloudBase, so one public method in a
    /// class can implement both interfaces.
    /// </summary>
    public interface IConnectableObjects
    {
        ObjectConnectionAcceptType ConnectionAcceptType { get; set; }
        void AddObject(object anObject);
        void RemoveObject(object anObject);
        List<object> GetConnectedObjects();
        void Notify(Object sender, String message, Object values);
        void GetNotify(Object sender, String message, Object values);
    }

    public enum ObjectConnectionAcceptType
    {
        SingleObject,
        Multiobject
    }

    /// <summary>
    /// Both cursor type properties start as ParentComponent when left unset, because it is the zero
    /// member of each enum.
    /// </summary>
    public interface ICursorSupport
    {
        int PageSize { get; set; }
        CursorPageCountType CursorPageCountType { get; set; }
        CursorLoadType CursorLoadType { get; set; }
        bool More();
        bool Next();
        bool Prior();
        bool HaveNext();
        bool HavePrior();
        Dictionary<String, Object> CursorObjects { get; set; }
        int CurrentPage{get;set;}
    }

    /// <summary>
    /// Has 31 members, one bit each from 0x1 to 0x40000000. Bit 31 stays unused, so every
    /// combination is a positive int; for example, Get | Put | Delete = 0x32.
    /// </summary>
    [Flags()]
    public enum HttpRequestMethods
    {
        Options				    = 0x1,
        Get					    = 0x2,
        Head				    = 0x4,
        Post				    = 0x8,
        Put					    = 0x10,
        Delete				    = 0x20,
        MkCol				    = 0x40,
        Trace				    = 0x80,
        Copy				    = 0x100,
        Move				    = 0x200,
        PropFind			    = 0x400,
        PropPatch			    = 0x800,
        Lock				    = 0x1000,
        Unlock				    = 0x2000,
        Report				    = 0x4000,
        Acl					    = 0x8000,
        VersionControl		    = 0x10000,
        CheckOut			    = 0x20000,
        CheckIn				    = 0x40000,
        UnCheckOut			    = 0x80000,
        MkWorkSpace			    = 0x100000,
        Update				    = 0x200000,
        Label				    = 0x400000,
        Merge				    = 0x800000,
        BaseLineControl		    = 0x1000000,
        MkActivity			    = 0x2000000,
        OrderPath			    = 0x4000000,
        Path				    = 0x8000000,
        DraftDusseaultHttpPatch = 0x10000000,
        Search				    = 0x20000000,
        DraftReschkeWebdavSearch = 0x40000000	
    }

    /// <summary>
    /// The first seven states run 0 to 6. DELETED (0x20) and INSYNC (0x40) lie on higher bits, so
    /// OR-ing one onto a state leaves the low value intact; for example, UpdatedInClient | INSYNC =
    /// 65, and 65 &amp; 7 = 1. The enum has no [Flags], so such a combined value has no name.
    /// </summary>
    public enum ItemState
    { 
        None,
        UpdatedInClient,
        InsertedInClient,
        DeletedInClient,
        UpdatedInServer,
        InsertedInServer,
        DeletedInServer,
        DELETED = 0x20,
        INSYNC = 0x40
    }

    public interface ICloudComponent
    {
        object Parent { get; set; }
    }

    public interface ISynchronizableItem
    {
        void Post();
        ItemState ItemState { get; set;  }
    }

    /// <summary>
    /// Path-based operations report success as bool. Each transfer (DownloadFrom, UploadTo, Edit)
    /// comes as a stream form and a file-name form.
    /// </summary>
    public interface ICloudStorageBase : ICloudBase
    {
        bool CopyTo(String source, String target);
        bool MoveTo(String source, String target);
        bool DownloadFrom(String path, Stream stream);
        bool DownloadFrom(String path, String fileName);
        bool UploadTo(String path, Stream stream);
        bool UploadTo(String path, String filename);
        bool Edit(String path, Stream stream);
        bool Edit(String path, String filename);
        bool DeleteFile(String path);
        bool CreateDir(String path);
        bool RemoveDir(String path);
        /// <summary>
        /// Defaults to Public visibility and 3600 minutes of validity, which is 60 hours.
        /// </summary>
        ShareResult GetShare(String id, ShareVisibility visibility = ShareVisibility.Public, int shareValidityInMinutes = 3600);
        ShareResult GetShare(CloudStorageItemBase item, ShareVisibility visibility = ShareVisibility.Public, int shareValidityInMinutes = 3600);
    }

    public enum ItemType
    {
        File,
        Folder
    }

    /// <summary>
    /// Object is read-only here, while Items and Referer can be replaced.
    /// </summary>
    public interface ICloudStorageFolder
    {
        ICloudStorageItemCollection Items { get; set; }
        String Referer { get; set; }
        Object Object { get;}
    }

    public interface ICloudLoadInfo
    {
        bool LoadedFromServer { get; set; }
    }

    /// <summary>
    /// Nullable dates and Size keep "not known" (null) apart from a real zero size or a real date.
    /// </summary>
    public interface ICloudStorageItem
    {
        Object Object { get; }
        bool Selected { get; set; }
        String LocalFileName { get; set; }
        CloudStorageFolderBase ParentFolder { get; }
        String Name { get; set; }
        Stream LoadStream { get; set; }
        CloudOptions Permissions { get; set; }
        ComponentType ComponentType { get; set;  }
        String FullPath { get; set;  }
        BRIRENEX.Cloud.Dav.LockInfo LockInfo { get; set; }
        String Folder { get; set; }
        DateTime? LastModifiedDateTime { get; set; }
        DateTime? CreationDateTime { get; set; }
        String ETag { get; set; }
        String Referer { get; set; }
        Int64? Size { get; set; }
        Stream ContentStream { get; set; }
        String StringData { get; set; }
        String CompName { get; set; }
        String Status { get; set; }
        String DisplayText { get; set; }
        ItemType ItemType { get; set; }
        String CTag { get; set; }
        void SaveToPath(string path, bool freshData = false);
        Stream Upload(Stream stream);
        Stream Upload(String fileName);
        Stream Upload();
        String UploadByString(String stringData);
        Stream Edit();
        Stream Edit(Stream stream);
        void Edit(String fileName);
        String UpdateByString(String stringData);
        Stream Download(Stream stream);
        Stream Download(String filename);
        String DownloadString();
        String DeleteByString(String requestData);
        void Delete();
        void Lock(string lockType, int timeout);
        void UnLock();
        void CreateDir(String folderName);
        void RemoveDir(String folderName);
        void Move(String path);
        Stream Delete(Stream stream);
        ICloudStorageItemCollection Items { get;}
        /// <summary>
        /// GetShare on an item defaults to Public, like the storage-level GetShare, but takes no
        /// validity argument.
        /// </summary>
        ShareResult GetShare(ShareVisibility visibility = ShareVisibility.Public);
    }

    /// <summary>
    /// Members carry no explicit numbers, so each value is its position, from BoxDrive = 0 to VCard
    /// = 18. Inserting a member shifts every later value.
    /// </summary>
    public enum CloudClasses
    {
        BoxDrive,
        Dropbox,
        Facebook,
        Flickr,
        FourSquare,
        GoogleCalendar,
        GoogleContacts,
        GoogleDrive,
        Instagram,
        LinkedIn,
        LiveCalendar,
        LiveContacts,
        Picasa,
        OneDrive,
        Twitter,
        CalDav,
        CardDav,
        VCal,
        VCard
    }

    /// <summary>
    /// Private is 0, so an unset ShareVisibility is Private, while GetShare's own default is Public
    /// (2).
    /// </summary>
    public enum ShareVisibility
    {
        Private = 0,
        AnUser = 1,
        Public = 2,
        Collaborators = 3,
        Company = 4
    }

    /// <summary>
    /// Folder actions take the low three bits (1, 2, 4) and file actions the next three (8, 16,
    /// 32). AddFile | RemoveFile | UpdateFile = 56, and all six together give 63.
    /// </summary>
    [Flags()]
    public enum SupportedItemActions
    {
        AddFolder = 1,
        RemoveFolder = 2,
        UpdateFolder = 4,
        AddFile = 8,
        RemoveFile = 16,
        UpdateFile = 32
    }

    public interface IAuthorizable
    {
        bool DoLogin();
        bool DoLogout();
    }

    public interface ILoadable
    {
        void Refresh();
        void Sync();
    }

    public interface ICloudInitSupport
    {
        void Init();
    }

    public interface ICloudJsonSerializable<T> where T : class
    {
        String GetJsonString();
    }

    /// <summary>
    /// Items are reachable by position and by referer. GetIndexByReferer turns a referer into the
    /// position that the int indexer uses.
    /// </summary>
    public interface IQueryableCloudItems
    {
        CloudStorageItemBase this[int index] { get; set; }
        CloudStorageItemBase InsertItem(string referer);
        CloudStorageItemBase Delete(string referer);
        CloudStorageItemBase FindItemByReferer(string referer);
        CloudStorageItemBase this[string referer] { get; set; }
        int GetIndexByReferer(string referer);
        void Clear();
    }

    /// <summary>
    /// The signature of BeforeOpen and AfterOpen in ICloudBase. Like OnBeforeRequest, it reports
    /// back through ref handled.
    /// </summary>
    public delegate void DefaultEvent(Object sender, ref bool handled);

    /// <summary>
    /// The HTTP method is a plain string here, not an HttpRequestMethods value. The streams and
    /// HttpRequestInfo mirror the stream overloads of ICloudBase.
    /// </summary>
    public delegate CloudResponse HttpDoRequest(String method, String url, Stream requestStream, Stream responseStream, HttpRequestInfo requestInfo);

    /// <summary>
    /// The item-based forms return a CloudStorageItemBase, where the path-based forms of
    /// ICloudStorageBase return bool.
    /// </summary>
    public interface ICloudStorage : ICloudStorageBase
    {
        CloudStorageItemBase Copy(CloudStorageItemBase sourceValue, string target);
        CloudStorageItemBase Move(CloudStorageItemBase sourceValue, string target);
        CloudStorageItemBase Download(CloudStorageItemBase item);
        CloudStorageItemBase Upload(CloudStorageItemBase item);
        CloudStorageItemBase Edit(CloudStorageItemBase item);
        CloudStorageItemBase CreateDir(CloudStorageItemBase item);
        CloudStorageItemBase CreateRootDir(string name);
        CloudStorageItemBase RemoveDir(CloudStorageItemBase item);
        CloudStorageItemBase DeleteFile(CloudStorageItemBase item);
        ICloudStorageFolderCollection Folders { get; }
    }

    /// <summary>
    /// Non-generic IEnumerable, so items come out as object and are cast in foreach. The int
    /// indexer gives an ICloudStorageItem and the referer indexer a CloudStorageItemBase.
    /// UpdateItem and DeleteItem each accept a referer, an index or an item.
    /// </summary>
    public interface ICloudStorageItemCollection : System.Collections.IEnumerable
    {
        ICloudStorageItem this[int index] { get; set; }
        CloudStorageItemBase this[string referer] { get; set; }
        CloudStorageItemBase InsertFile(string fileName, Stream stream);
        CloudStorageItemBase InsertFile(string fileName);
        CloudStorageItemBase CreateDir(string folderName);
        CloudStorageItemBase InsertItem();
        CloudStorageItemBase InsertItem(string referer);
        CloudStorageItemBase InsertItem(CloudStorageItemBase item);
        CloudStorageItemBase UpdateItem(string referer);
        CloudStorageItemBase UpdateItem(int item);
        CloudStorageItemBase UpdateItem(CloudStorageItemBase item);
        CloudStorageItemBase DeleteItem(string referer);
        CloudStorageItemBase DeleteItem(int item);
        CloudStorageItemBase DeleteItem(CloudStorageItemBase item);
        int GetIndexByReferer(string referer);
        CloudStorageItemBase AddItem(string referer);
    }

    /// <summary>
    /// Getters only: the folder list can be read and counted but not changed through this
    /// interface.
    /// </summary>
    public interface ICloudStorageFolderCollection
    {
        ICloudStorageFolder this[int index] { get; }
        int Count { get; }
    }
}
