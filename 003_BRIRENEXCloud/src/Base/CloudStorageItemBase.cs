/*
 * Holds the common state of a cloud storage item, including name, referer, dates, size, content
 * stream, type and client/server state, and declares the operations that concrete items implement.
 * Items sit in a Parent chain: ParentFolder and CloudBase climb it to the nearest folder or
 * CloudBase, and setting Parent calls the SetParent hook for subclasses. Setting Status also
 * parses the text into CloudStatus. SaveToPath builds on the abstract Download, and GetShare
 * forwards to the owning storage.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using BRIRENEX.Cloud.Dav;

namespace BRIRENEX.Cloud.Base
{
    public abstract class CloudStorageItemBase : ICloudStorageItem, ICloudComponent, ISynchronizableItem
    {
        private bool _selected = true;
        public bool Selected { get { return _selected; } set { _selected = value; } }
        public virtual string LocalFileName { get; set; }
        public CloudStorageFolderBase ParentFolder { get
        {
            for (var parent = Parent; parent !=null ; parent = ((ICloudComponent)parent).Parent)
                if (parent is CloudStorageFolderBase)
                    return (CloudStorageFolderBase) parent;
            return null;
        } }
        /// <summary>
        /// Name is derived, not stored: it is the part of Referer after the last directory
        /// separator, so Referer "docs/a.txt" gives "a.txt". Setting Name overwrites the whole
        /// Referer, which drops any path it held.
        /// </summary>
        public virtual string Name {
            get { return Path.GetFileName(Referer); }
            set { Referer = value; }
        }
        public CloudBase CloudBase
        {
            get
            {
                for (var parent = Parent; parent !=null ; parent = ((ICloudComponent)parent).Parent)
                    if (parent is CloudBase)
                        return (CloudBase)parent;
                return null;
            }
        }
        private object _parent;
        public object Parent
        {
            get { return _parent; }
            // The value is stored before SetParent is called, so overrides see the new parent.
            set
            {
                _parent = value;
                SetParent();
            }
        }

        private CloudStatus _cloudStatus;
        public CloudStatus CloudStatus
        {
            get { return _cloudStatus; }
        }

        protected internal abstract CloudBase CloudObject { get; set; }
        protected abstract void SaveToStream();
        protected abstract void LoadFromStream();
        public abstract Stream Upload(System.IO.Stream stream);
        public abstract Stream Upload(String fileName);
        public abstract Stream Upload();
        public abstract string UploadByString(string stringData);
        public abstract Stream Edit();
        public abstract Stream Edit(Stream stream);
        public abstract void Edit(string fileName);
        public abstract string UpdateByString(string stringData);
        public abstract Stream Download(Stream stream);
        public abstract Stream Download(string filename);
        public abstract string DownloadString();
        public abstract string DeleteByString(string requestData);
        public abstract void Delete();
        public abstract void Lock(string lockType, int timeout);
        public abstract void UnLock();
        public abstract void CreateDir(string folderName);
        public abstract void RemoveDir(string folderName);
        public abstract void Move(string path);
        public abstract Stream Delete(Stream stream);
        public abstract void Post();
        /// <summary>
        /// Assigning through the Parent property makes the virtual SetParent run during base
        /// construction, before the derived constructors' bodies have run.
        /// </summary>
        protected CloudStorageItemBase(object parent)
        {
            Parent = parent;
        }

        public virtual Stream  LoadStream { get; set; }

        public virtual CloudOptions  Permissions
        {
            get; set;
        }

        public virtual ComponentType ComponentType { get; set; }

        public virtual string FullPath { get; set; }

        public virtual LockInfo LockInfo { get; set; }

        public virtual string Folder { get; set; }

        /// <summary>
        ///       For Items : indicates the last time when the file was modified.
        ///       For folders : indicates the last time when the folder or any of its files was modified.
        /// </summary>
        public virtual DateTime? LastModifiedDateTime { get; set; }
        public virtual DateTime? CreationDateTime { get; set; }
        public virtual string ETag { get; set; }
        public virtual string Referer { get; set; }

        public virtual long? Size
        {
            get; set;
        }
        protected Stream _contentStream;
        public virtual Stream ContentStream
        {
            get { return _contentStream; }
            set
            {
                _contentStream = value;
            }
        }

        public virtual string StringData { get; set; }
      
        public virtual string CompName { get; set; }
        private string _status;
        public string Status { get { return _status; }
            // Each assignment also recomputes CloudStatus from the text through
            // CloudBase.SeparateStatus. CloudStatus has no setter of its own and changes only
            // here.
            set { _status = value;
                _cloudStatus = CloudBase.SeparateStatus(value);
            }
        }

        public virtual string DisplayText
        {
            get; set;
        }

        public virtual  ItemType ItemType { get; set; }
        public virtual string CTag
        {
            get;
            set;
        }

         object ICloudComponent.   Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        public ItemState ItemState { get; set; }
        
        public object Object { get { return this; } }

        protected virtual void CheckIsFolder() {
            if (ItemType!=ItemType.Folder)
                throw new NotSupportedException("Cannot run this action on file ");
        }

        /// <summary>
        /// Called before stream operations; it throws NotSupportedException when the item is a
        /// folder.
        /// </summary>
        protected virtual void CheckIsNotFolder()
        {
            if (ItemType == ItemType.Folder)
                throw new NotSupportedException("Cannot run this action on a folder");
        }

        /// <summary>
        /// Writes the item to path + "\\" + Name. If fresh data is requested or there is no cached
        /// ContentStream, it downloads straight to that file. Otherwise the cached stream is
        /// rewound and copied over any existing file, so ContentStream must be seekable. The
        /// separator is always a backslash.
        /// </summary>
        public virtual void SaveToPath(string path, bool freshData = false)
        {
            if (freshData || ContentStream == null) {
                Download(path + "\\" + Name);
                return;
            }
            using (
                var fileStream = new FileStream(path + "\\" + Name, FileMode.Create, FileAccess.Write,
                    FileShare.Read)) {
                ContentStream.Position = 0;
                ContentStream.CopyTo(fileStream);
            }
        }

        protected  virtual  void SetParent() { }
        protected virtual  void RequiredBeFolder() { }
        protected virtual void RequiredBeFile () { }
        /// <summary>
        /// Exposes the subclass's ItemsObject as the interface collection, and the cast throws if
        /// that object is not an ICloudStorageItemCollection.
        /// </summary>
        ICloudStorageItemCollection   ICloudStorageItem.Items 
        {
            get { return (ICloudStorageItemCollection)ItemsObject; } 
        } 
        protected abstract object ItemsObject { get; }
        /// <summary>
        /// Delegates to the owning storage's GetShare with 3600 minutes of validity. CloudBase must
        /// be a CloudStorageBase, or the cast throws.
        /// </summary>
        public ShareResult GetShare( ShareVisibility visibility=ShareVisibility.Public)
        {
            return ((CloudStorageBase)CloudBase).GetShare(this,visibility, 3600);
        }

        public abstract void Cleanup();
    }
    
}
