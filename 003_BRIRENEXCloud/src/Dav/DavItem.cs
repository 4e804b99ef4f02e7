/*
 * Abstract base for a single WebDAV-stored item whose content lives in a vFormat object. That
 * object is written to and parsed from ContentStream, and StringData, Upload and Edit all go
 * through that stream. The server address is FullPath, built from Referer and the parent chain.
 * Each network call casts CloudObject to DavBase<TItemType> and passes FullPath as the target.
 * Post chooses upload, edit or delete from ItemState.
 */
using System;
using System.Linq;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;
using System.Threading;

using BRIRENEX.Cloud.Base;
using BRIRENEX.vFormats;
using BRIRENEX.Cloud.Exceptions;

namespace BRIRENEX.Cloud.Dav
{
    /// <summary>
    /// TItemType is the concrete subclass itself, so the parent collections and the DavBase client
    /// are typed on that exact item type.
    /// </summary>
    public abstract class DavItem<TFormatType, TItemType> : CloudStorageItemBase
        where TItemType : DavItem<TFormatType, TItemType>
        where TFormatType : vFormat

    {
        /// <summary>
        /// Parsed content of the item; a subclass must assign it before any save, load or
        /// StringData access, since those use it without a null check.
        /// </summary>
        protected TFormatType _vFormat = null;

        // A calendar entry or a card holds no items of its own.
        protected override object ItemsObject
        {
            get { return null; }
        }

        /// <summary>
        /// Holds nothing that needs releasing.
        /// </summary>
        public override void Cleanup()
        {
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // Captures the path computed from the current Referer before the name changes; the
                // Referer setter then resolves it into a full path.
                this.Referer = this.FullPath;
                base.Name = value;
            }
        }
        public override string FullPath
        {
            get
            {
                // A Referer that already contains a slash is taken as a complete path and the
                // parent walk is skipped.
                if (this.Referer.IndexOf("/") != -1)
                {
                    return this.Referer;
                }

                // Walks up the parents, skipping collections, prepending each item's Name, and
                // stopping at the first folder. For example, Referer event.ics under a collection
                // whose parent folder has Referer /cal/home/ gives /cal/home/event.ics.
                object itemParent = this.Parent;
                StringBuilder fullPath = new StringBuilder();
                fullPath.Append(this.Referer);
                while (itemParent != null)
                {
                    if (itemParent is CloudStorageItemCollectionBase<TItemType>)
                    {
                        itemParent = ((CloudStorageItemCollectionBase<TItemType>)itemParent).Parent;
                    }
                    else if (itemParent is CloudStorageItemBase)
                    {
                        if (fullPath.Length > 0)
                            fullPath.Insert(0, "/");
                        fullPath.Insert(0, ((CloudStorageItemBase)itemParent).Name);
                        itemParent = ((CloudStorageItemBase)itemParent).Parent;
                    }
                    else if (itemParent is CloudStorageFolderBase)
                    {
                        if (fullPath.Length > 0)
                            fullPath.Insert(0, "/");
                        // The folder's Referer passes through RemoveLastSlash before being
                        // prepended, so the joined path has a single slash between folder and
                        // item.
                        fullPath.Insert(0, CloudBase.RemoveLastSlash(((CloudStorageFolderBase)itemParent).Referer));
                        itemParent = null;
                    }
                }
                return fullPath.ToString();
            }
        }
        public override string Referer
        {
            get
            {
                return base.Referer;
            }
            set
            {
                // Stores the raw value first because FullPath reads Referer. A bare name is then
                // expanded into a full path, while a value containing a slash is kept unchanged.
                base.Referer = value;
                base.Referer = this.FullPath;
            }
        }
        protected TFormatType vFormat
        {
            get
            {
                return this._vFormat;
            }
            set
            {
                this._vFormat = value;
            }
        }
        public override string StringData
        {
            get
            {
                CloudStringStream tempStream = new CloudStringStream();
                // Clears the stream before serializing so that leftover content from earlier saves
                // is not included.
                ContentStream.SetLength(0);
                this.SaveToStream();
                ContentStream.CopyTo(tempStream);
                return tempStream.StringData;
            }
            set
            {
                // After storing the text, writes it into ContentStream and parses it, so the
                // vFormat object reflects the new text.
                base.StringData = value;
                CloudStringStream tempStream = new CloudStringStream();
                tempStream.StringData = value;
                ContentStream.SetLength(0);
                tempStream.CopyTo(ContentStream);
                this.LoadFromStream();
            }
        }

        protected DavItem(object parent)
            : base(parent)
        {
        }

        protected BRIRENEX.Cloud.Base.CloudStorageItemCollectionBase<DavItem<TFormatType, TItemType>> Owner { get; set; }

        protected override void SaveToStream()
        {
            this._vFormat.SaveToStream(this.ContentStream);
        }
        protected override void LoadFromStream()
        {
            // Rewinds first, because writes leave the position at the end of the stream.
            this.ContentStream.Position = 0;
            this._vFormat.LoadFromStream(this.ContentStream);
        }

        public override System.IO.Stream Upload(System.IO.Stream stream)
        {
            CloudStringStream responseStream = new CloudStringStream();
            HttpRequestInfo requestInfo = new HttpRequestInfo();
            // The double cast through object is needed because CloudObject is not statically typed
            // as DavBase<TItemType>. The content type comes from that client.
            requestInfo.ContentType = ((DavBase<TItemType>)(object)this.CloudObject).DavContentType;
            requestInfo.AcceptEncoding = "gzip, deflate";
            ((DavBase<TItemType>)(object)this.CloudObject).Put(this.FullPath, stream, responseStream, requestInfo);
            return responseStream;
        }
        public override Stream Upload(string fileName)
        {
            // The file is opened read-only with ReadWrite sharing, so other writers do not block
            // the upload.
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return this.Upload(stream);
            }
        }
        public override Stream Upload()
        {
            // Serializes the current vFormat content into ContentStream before sending it.
            this.SaveToStream();
            return this.Upload(ContentStream);
        }

        public override string UploadByString(string stringData)
        {
            CloudStringStream stream = new CloudStringStream(){ StringData = stringData };
            Stream responseStream = this.Upload(stream);
            // The request stream is emptied and reused to hold the server's reply as text.
            stream.SetLength(0);
            responseStream.CopyTo(stream);
            return stream.StringData;
        }

        public override System.IO.Stream Edit()
        {
            this.SaveToStream();
            return this.Edit(ContentStream);
        }

        public override System.IO.Stream Edit(Stream stream)
        {
            CloudStringStream responseStream = new CloudStringStream();
            HttpRequestInfo requestInfo = new HttpRequestInfo();
            requestInfo.ContentType = ((DavBase<TItemType>)(object)CloudObject).DavContentType;
            requestInfo.AcceptEncoding = "gzip, deflate";
            ((DavBase<TItemType>)(object)CloudObject).Put(this.FullPath, stream, responseStream, requestInfo);
            return responseStream;
        }

        public override void Edit(string fileName)
        {
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Goes through Upload(Stream), which issues the same PUT request as Edit(Stream).
                this.Upload(stream);
            }
        }

        public override string UpdateByString(string stringData)
        {
            CloudStringStream stream = new CloudStringStream();
            stream.StringData = stringData;
            Stream responseStream = this.Edit(stream);
            stream.SetLength(0);
            responseStream.CopyTo(stream);
            return stream.StringData;
        }

        public override Stream Download(Stream stream)
        {
            ((DavBase<TItemType>)(object)this.CloudObject).DownloadFrom(this.FullPath, null, stream);
            return stream;
        }
        public override Stream Download(string fileName)
        {
            // FileMode.Create replaces any existing file at that path.
            using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                return this.Download(stream);
            }
        }
        public override string DownloadString()
        {
            CloudStringStream responseStream = new CloudStringStream();
            this.Download(responseStream);
            return responseStream.StringData;
        }
        public override Stream Delete(Stream stream)
        {
            CloudStringStream responseStream = new CloudStringStream();
            ((DavBase<TItemType>)(object)this.CloudObject).Delete(this.FullPath, stream, responseStream);
            return responseStream;
        }
        public override void Delete()
        {
            CloudStringStream responseStream = new CloudStringStream();
            // Sends the DELETE with an empty body and discards the reply.
            this.Delete(responseStream);
        }

        public override string DeleteByString(string requestData)
        {
            CloudStringStream stream = new CloudStringStream();
            CloudStringStream responseStream = new CloudStringStream();
            stream.StringData = requestData;
            this.Delete(stream).CopyTo(responseStream);
            return responseStream.StringData;
        }

        public override void Lock(string lockType, Int32 timeout)
        {
            HttpRequestInfo requestInfo = new HttpRequestInfo();
            // The timeout is in seconds, so 600 becomes the header value Second-600.
            requestInfo.Headers["Timeout"] = "Second-" + timeout;
            // Requests an exclusive lock, with lockType lower-cased into the element name; Write,
            // for example, becomes <D:write/>.
            CloudStringStream requestStream = new CloudStringStream() { StringData = "<?xml version=\"1.0\" encoding=\"utf-8\"?><D:lockinfo xmlns:D=\"DAV:\"><D:lockscope><D:exclusive/></D:lockscope><D:locktype><D:" + lockType.ToLower() + "/></D:locktype></D:lockinfo>" };
            CloudResponse response = ((DavBase<TItemType>)(object)this.CloudObject).Lock(this.FullPath, requestStream, new CloudStringStream(), requestInfo);
            // The parse ignores case and throws when lockType names no LockType value. The token
            // is read from the response's Lock-Token header.
            this.LockInfo = new LockInfo { LockType = (LockType)Enum.Parse(typeof(LockType), lockType, true), LockScope = LockScope.Exclusive, TimeOut = requestInfo.Headers["Timeout"], Token = response.Headers["Lock-Token"], Root = this.FullPath };
        }
        public override void UnLock()
        {
            HttpRequestInfo requestInfo = new HttpRequestInfo();
            // Sends an empty token when no lock is recorded. LockInfo is cleared after the call
            // returns.
            requestInfo.Headers["Lock-Token"] = this.LockInfo == null ? "" : this.LockInfo.Token;
            ((DavBase<TItemType>)(object)this.CloudObject).UnLock(this.FullPath, null, new CloudStringStream(), requestInfo);
            this.LockInfo = null;
        }

        public override void Post()
        {
            // States with no case here leave the item unchanged and send nothing.
            switch (ItemState)
            {
                case ItemState.UpdatedInClient:
                    this.Edit();
                    this.ItemState = ItemState.UpdatedInServer;
                    break;

                case ItemState.InsertedInClient:
                    this.Upload();
                    this.ItemState = ItemState.InsertedInServer;
                    break;

                case ItemState.DeletedInClient:
                    this.Delete();
                    this.ItemState = ItemState.DeletedInServer;
                    break;
            }
        }

        public override void CreateDir(string folderName)
        {
            // Path example: FullPath /cal/home/ and folderName sub give /cal/home/sub.
            this.RequiredBeFolder();
            ((DavBase<TItemType>)(object)this.CloudObject).CreateDir(CloudBase.RemoveLastSlash(this.FullPath) + "/" + folderName);
        }

        public override void RemoveDir(string folderName)
        {
            this.RequiredBeFolder();
            ((DavBase<TItemType>)(object)this.CloudObject).RemoveDir(CloudBase.RemoveLastSlash(this.FullPath) + "/" + folderName);
        }

        public override void Move(string path)
        {
            ((DavBase<TItemType>)(object)this.CloudObject).MoveTo(this.FullPath, path);
            // Runs only after the server move returns. A path containing a slash is stored as is;
            // a bare name is expanded against the parents.
            this.Referer = path;
        }

}
}
