/*
 * Routes a cloud storage item's file operations through its owning storage component. Each upload,
 * edit or download puts a data stream in LoadStream, calls the matching method on the
 * ICloudStorage found by walking up the Parent chain, and then clears LoadStream again. The
 * content comes from an explicit stream if one is given, otherwise from ContentStream, and
 * otherwise from the local file named in LocalFileName when that is set. Post turns the item's
 * client-side ItemState into one of these server calls and then records the matching server state.
 * FullPath is rebuilt on every read from the item names found up the Parent chain, stopping at the
 * first CloudBase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using BRIRENEX.Cloud.Dav;


namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// TItemType is the concrete item type itself, so Items holds children of the same type as this
    /// item and GetFullPath collects names only from ancestors of that type.
    /// </summary>
    public abstract class CloudOAuthStorageItemBase<TItemType> : CloudStorageItemBase
        where TItemType : CloudOAuthStorageItemBase<TItemType>
    {
        public virtual CloudStorageItemCollectionBase<TItemType> Items { get; set; }
        /// <summary>
        /// CloudStorageItemCollectionBase.Refresh calls this when the collection's parent is an
        /// item, so here the whole child list is dropped rather than emptied in place.
        /// </summary>
        public override void Cleanup()
        {
           Items = null;
        }
        /// <summary>
        /// Casts the nearest CloudBase ancestor. The result is null when no CloudBase sits above
        /// the item, and the cast throws InvalidCastException if that ancestor does not implement
        /// ICloudStorage.
        /// </summary>
        protected virtual ICloudStorage CloudOAuth { get { return (ICloudStorage)CloudBase; } }

        public CloudOAuthStorageItemBase(object parent)
            : base(parent)
        {
        }

        protected internal override CloudBase CloudObject { get; set; } 
        protected override void SaveToStream()
        {
            throw new NotImplementedException();
        }

        protected override void LoadFromStream()
        {
            throw new NotImplementedException();
        }
     
        /// <summary>
        /// Copies the local file's creation time, last write time and length into the item's
        /// metadata. It does nothing when LocalFileName is null or empty, and FileInfo.Length
        /// throws if the file does not exist.
        /// </summary>
        protected virtual void LoadFromLocalFile()
        {
            if (!string.IsNullOrEmpty(LocalFileName)) {
                var fileInfo =new FileInfo(LocalFileName);
                CreationDateTime = fileInfo.CreationTime;
                LastModifiedDateTime = fileInfo.LastWriteTime;
                Size = fileInfo.Length;
            }
        }

        /// <summary>
        /// The storage Upload reads the data from LoadStream, and both branches reset LoadStream to
        /// null in a finally block, so an exception does not leave the stream attached to the item.
        /// The method returns the stream that was passed in, which is null in the ContentStream and
        /// local-file cases.
        /// </summary>
        public override Stream Upload(Stream stream)
        {
            // Only an explicit stream triggers the folder check, so a folder called with a null
            // stream still reaches the storage Upload.
            if (stream !=null)
                CheckIsNotFolder();
            // The local file is used only when there is neither a passed stream nor a
            // ContentStream. It is opened read-only with shared read and disposed when the block
            // ends.
            if (stream == null && ContentStream == null && !string.IsNullOrEmpty(LocalFileName))
            {
                using (var fileStream = new FileStream(LocalFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    try
                    {
                        LoadStream = fileStream;
                        // The file's dates and size are read before the storage call, so they are
                        // already set on the item when Upload runs.
                        LoadFromLocalFile();
                        CloudOAuth.Upload(this);
                        // Clearing LocalFileName after a successful upload means a later Upload
                        // with no stream will not reopen the file. If Upload throws, this line is
                        // skipped and the name is kept.
                        LocalFileName = null;
                    }
                    finally
                    {
                        LoadStream = null;
                    }
                }
            }
            else
            {
                try
                {
                    LoadStream = stream ?? ContentStream;
                    CloudOAuth.Upload(this);
                }
                finally
                {
                    LoadStream = null;
                }
            }
            return stream;
        }

        /// <summary>
        /// The file is opened read-only with shared read, goes through the explicit-stream branch,
        /// and is closed when the upload returns.
        /// </summary>
        public override Stream Upload(String fileName)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Upload(fileStream);
            }
        }

        public override Stream Upload()
        {
            return Upload(ContentStream);
        }

        /// <summary>
        /// The text is wrapped in a CloudStringStream and passed as an explicit stream, so a folder
        /// item throws NotSupportedException. The input text is returned unchanged.
        /// </summary>
        public override string UploadByString(string stringData)
        {
            var stream = new CloudStringStream { StringData = stringData } ;
            Upload(stream);
            return stringData;
        }

        public override Stream Edit()
        {
            return Edit(ContentStream);
        }

        /// <summary>
        /// Chooses content the same way as Upload(Stream) but calls the storage Edit. In the
        /// local-file branch the file metadata is read after the storage call returns, which is the
        /// reverse of Upload.
        /// </summary>
        public override Stream Edit(Stream stream)
        {
            if (stream != null)
                CheckIsNotFolder();
            if (stream == null && ContentStream == null && !string.IsNullOrEmpty(LocalFileName))
            {
                using (var fileStream = new FileStream(LocalFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    LoadStream = fileStream;
                    CloudOAuth.Edit(this);
                    LoadFromLocalFile();
                    LocalFileName = null;
                }
            }
            else
            {
                try
                {
                    LoadStream = stream ?? ContentStream;
                    CloudOAuth.Edit(this);
                }
                finally
                {
                    LoadStream = null;
                }
            }
            return stream;
        }

        public override void Edit(string fileName)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Edit(fileStream);
            }
            
        }

        public override string UpdateByString(string stringData)
        {
            var stream = new CloudStringStream { StringData = stringData };
            Edit(stream);
            return stringData;
        }

        /// <summary>
        /// The storage Download writes into LoadStream. The stream is then rewound and copied in
        /// full into a new CloudStringStream kept as ContentStream, so the data stays available
        /// after the call. The passed stream must be non-null and seekable because its Position is
        /// set, and it is returned positioned at its end.
        /// </summary>
        public override Stream Download(Stream stream)
        {
            CheckIsNotFolder();
            LoadStream = stream;
            CloudOAuth.Download(this);
            ContentStream=new CloudStringStream();
            LoadStream.Position = 0;
            LoadStream.CopyTo(ContentStream);
            LoadStream = null;
            return stream;
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. The file is opened read-write because
        /// Download rewinds it and reads it back into ContentStream.
        /// </summary>
        public override Stream Download(string filename)
        {
            CheckIsNotFolder();
            using (var fileStream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                Download(fileStream);
                return fileStream;
            }
            
        }

        /// <summary>
        /// The text is read from StringData on the temporary CloudStringStream after the download
        /// has written into it.
        /// </summary>
        public override string DownloadString()
        {
            using (var stream = new CloudStringStream()) {
                Download(stream);
                return stream.StringData;
            }
        }

        public override string DeleteByString(string requestData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Folders go through RemoveDir and files through DeleteFile. Afterwards the item is
        /// removed from its Parent, which must implement IList. If the storage call throws, the
        /// item stays in that list.
        /// </summary>
        public override void Delete()
        {
            if (ItemType==ItemType.Folder)
                CloudOAuth.RemoveDir(this);
            else
                CloudOAuth.DeleteFile(this);
            var index = ((IList)Parent).IndexOf( this);
            if (index!=-1)
                ((IList)Parent).RemoveAt(index);
        }

        public override void Lock(string lockType, int timeout)
        {
            throw new  NotSupportedException();
        }

        public override void UnLock()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends one pending client change to the server and then records the matching server
        /// state. For example, InsertedInClient runs Upload(), which uses ContentStream or the
        /// local file, and becomes InsertedInServer. Server-side states, None, DELETED and INSYNC
        /// are left as they are, and any other value throws. The state changes only after the call
        /// returns, so a failure leaves the client state in place.
        /// </summary>
        public override void Post()
        {
            switch (ItemState)
            {
                case ItemState.UpdatedInClient:
                    Edit();
                    ItemState= ItemState.UpdatedInServer;
                    break;
                case ItemState.InsertedInClient:
                    Upload();
                    ItemState = ItemState.InsertedInServer;
                    break;
                case ItemState.DeletedInClient:
                    Delete();
                    ItemState = ItemState.DeletedInServer;
                    break;
                case ItemState.None:
                case ItemState.UpdatedInServer:
                case ItemState.InsertedInServer:
                case ItemState.DeletedInServer:
                case ItemState.DELETED:
                case ItemState.INSYNC:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// The new folder's path is this folder's FullPath, then "/", then the name; for example
        /// "Docs" and "Img" give "Docs/Img". No item is added to Items.
        /// </summary>
        public override void CreateDir(string folderName)
        {
            if (ItemType!=ItemType.Folder)
                throw new NotSupportedException("Item is a file and you cannot create a directory on it ");
            CloudOAuth.CreateDir(FullPath + "/" + folderName);
        }

        public override void RemoveDir(string folderName)
        {
            if (ItemType != ItemType.Folder)
                throw new NotSupportedException("Item is a file");
            CloudOAuth.RemoveDir(FullPath + "/" + folderName);
        }

        /// <summary>
        /// Passes this item's FullPath as the source and the given path as the target.
        /// </summary>
        public override void Move(string path)
        {
            CloudOAuth.MoveTo(FullPath,path);
        }

        public override Stream Delete(Stream stream)
        {
            throw new NotSupportedException();
        }


        protected override void SetParent()
        {
            base.SetParent();
        }

        public virtual bool ThumbExists { get; set; }

        public virtual string Icon { get; set; }

        public virtual string MimeType { get; set; }

        public virtual string Revision { get; set; }

        public virtual string Root { get; set; }

        public virtual string Hash { get; set; }
        public override string FullPath
        {
            get { return GetFullPath(); }
        }

        /// <summary>
        /// Walks up from this item through Parent links, pushing the Name of every item of this
        /// type, and stops at the first CloudBase; collections on the way add nothing. Each
        /// non-CloudBase object on the chain must implement ICloudComponent, or the cast throws.
        /// Popping the stack gives the names root first, joined by "/", with no leading slash; for
        /// example folder "A" holding "b.txt" gives "A/b.txt".
        /// </summary>
        protected virtual string GetFullPath()
        {
            object i = this;
            var stack = new Stack<string>();
            while (i != null) { 
                if (i is CloudOAuthStorageItemBase<TItemType>)
                    stack.Push(((CloudOAuthStorageItemBase<TItemType>) i).Name);
                if (i == null || i is CloudBase)
                    break;
                i = ((ICloudComponent) i).Parent;
            }
            var result = new StringBuilder();
            while (stack.Count != 0) {
                if (result.Length > 0)
                    result.Append("/");
                result.Append(stack.Pop());
            }
            return result.ToString();
        }
    }

}
