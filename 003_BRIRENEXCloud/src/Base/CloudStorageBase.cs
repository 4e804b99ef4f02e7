/*
 * Bridges the non-generic ICloudStorage interface to strongly typed storage operations. A concrete
 * storage supplies the abstract TItemType methods, and each explicit interface member casts its
 * CloudStorageItemBase argument to TItemType and forwards to them. The non-generic
 * CloudStorageBase below declares path-based calls on top of CloudOAuthBase; its copy and move
 * throw unless a storage overrides them. Helper methods split "/#"-prefixed id paths into folder
 * and file ids, and Folders exposes the folder collection held in _folders.
 */
using System;
using System.ComponentModel;
using System.Security.Authentication;
using BRIRENEX.Cloud.Dav;

namespace BRIRENEX.Cloud.Base
{
    public abstract class CloudStorageBase<TItemType, TFolderType> : CloudStorageBase, ICloudBase, ICloudStorage, ICloudStorageBase
        where TItemType : CloudStorageItemBase
        where TFolderType : CloudStorageFolderBase
    {
        #region Private variables

        /// <summary>
        /// Backing field for Folders. It is not assigned in this class, so Folders stays null until
        /// a derived class sets it.
        /// </summary>
        protected CloudStorageFolderCollection<TFolderType> _folders;

        #endregion Private variables

        #region Public methods
        public abstract CloudStorageItemCollectionBase<TItemType> GetList(string path);
        public abstract TItemType Copy(TItemType itemSource, string target);
        public abstract TItemType Move(TItemType itemSource, string target);
        public abstract TItemType Download(TItemType item);
        public abstract TItemType Upload(TItemType item);
        public abstract TItemType Edit(TItemType item);
        public abstract TItemType CreateDir(TItemType item);
        public abstract TItemType CreateRootDir(string folderName);
        public abstract TItemType RemoveDir(TItemType item);
        public abstract TItemType DeleteFile(TItemType item);

        /// <summary>
        /// Expects the form "/#folderId/fileId": after the two-character prefix is dropped, the
        /// rest must split on "/" into exactly two parts. For example, "/#F1/D9" gives "F1". Null,
        /// empty, anything shorter than three characters or anything not starting with "/#" returns
        /// null, and any other part count throws NotSupportedException.
        /// </summary>
        public string ExtractFolderId(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            if (value.Length < 3)
                return null;
            if (value.Substring(0, 2) != "/#")
                return null;
            var splitValue = value.Substring(2, value.Length-2).Split('/');
            if (splitValue.Length != 2)
                throw new NotSupportedException("correct syntax is : #/{folderId}/{fileId}");
            return splitValue[0];
        }
        /// <summary>
        /// Uses the same prefix rules but allows one or two parts and returns the last one. "/#D9"
        /// and "/#F1/D9" both give "D9", while "/#F1/" gives an empty string; three or more parts
        /// throw.
        /// </summary>
        public string ExtractFileId(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            if (value.Length < 3)
                return null;
            if (value.Substring(0, 2) != "/#")
                return null;
            var splitValue = value.Substring(2, value.Length - 2).Split('/');
            if (splitValue.Length!=1 && splitValue.Length != 2 )
                throw new NotSupportedException("correct syntax is : #/{fileId}");
            return splitValue[splitValue.Length-1];
        }
        /// <summary>
        /// Returns the text after the last "/", or the whole value if there is none. Null and
        /// values ending in "/" give an empty string.
        /// </summary>
        public string ExtractFileName(string value)
        {
            if (value==null)
                return "";
            var splitValue = value.Split('/');
            return splitValue[splitValue.Length - 1]; 
        }

        #endregion

        #region Public properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CloudStorageFolderCollection<TFolderType> Folders
        {
            get { return _folders; }
        }

        #endregion Public properties

        #region Protected Methods

        protected void Clear()
        {
        }

        #endregion Protected Methods

        #region Base class overrides

        /// <summary>
        /// Runs the base close first, then Clear (which does nothing), and then marks the component
        /// inactive through the inherited _active field.
        /// </summary>
        public override void Close()
        {
            base.Close();
            Clear();
            _active = false;
        }

        #endregion Base class overrides

        #region ICloudStorage implementation
        /// <summary>
        /// Every explicit ICloudStorage member except CreateRootDir casts its argument to TItemType
        /// before forwarding, so an item of another type throws InvalidCastException.
        /// </summary>
        CloudStorageItemBase ICloudStorage.Copy(CloudStorageItemBase sourceValue, string target)
        {
            return Copy((TItemType)sourceValue, target);
        }

        CloudStorageItemBase ICloudStorage.Move(CloudStorageItemBase sourceValue, string target)
        {
            return Move((TItemType)sourceValue, target);
        }

        CloudStorageItemBase ICloudStorage.Download(CloudStorageItemBase item)
        {
            return Download((TItemType)item);
        }

        CloudStorageItemBase ICloudStorage.Upload(CloudStorageItemBase item)
        {
            return Upload((TItemType)item);
        }

        CloudStorageItemBase ICloudStorage.Edit(CloudStorageItemBase item)
        {
            return Edit((TItemType)item);
        }

        CloudStorageItemBase ICloudStorage.CreateDir(CloudStorageItemBase item)
        {
            return CreateDir((TItemType)item);
        }

        CloudStorageItemBase ICloudStorage.CreateRootDir(string name)
        {
            return CreateRootDir(name);
        }

        CloudStorageItemBase ICloudStorage.RemoveDir(CloudStorageItemBase item)
        {
            return RemoveDir((TItemType)item);
        }

        CloudStorageItemBase ICloudStorage.DeleteFile(CloudStorageItemBase item)
        {
            return DeleteFile((TItemType)item);
        }
        /// <summary>
        /// Exposes Folders through the interface type; the value is null while _folders is unset.
        /// </summary>
        ICloudStorageFolderCollection ICloudStorage.Folders
        {
            get { return Folders; }
        }
        #endregion

        IContainer ICloudBase.Container
        {
            get { return Container; }
        }
    }
}

namespace BRIRENEX.Cloud.Base
{
    /// <summary>
    /// The path based storage calls; storage components override the ones they support.
    /// </summary>
    public abstract class CloudStorageBase : CloudOAuthBase
    {
        /// <summary>
        /// Both default to throwing NotSupportedException, so a storage that does not override them
        /// fails with that exception instead of returning false.
        /// </summary>
        public virtual bool CopyTo(string source, string target) { throw new NotSupportedException(); }
        public virtual bool MoveTo(string source, string target) { throw new NotSupportedException(); }
        public abstract bool DownloadFrom(string path, System.IO.Stream stream);
        public abstract bool DownloadFrom(string path, string fileName);
        public abstract bool UploadTo(string path, System.IO.Stream stream);
        public abstract bool UploadTo(string path, string fileName);
        public abstract bool Edit(string path, System.IO.Stream stream);
        public abstract bool Edit(string path, string fileName);
        public abstract bool DeleteFile(string path);
        public abstract bool CreateDir(string path);
        public abstract bool RemoveDir(string path);
        /// <summary>
        /// Share requests default to public visibility and 3600 minutes of validity;
        /// CloudStorageItemBase.GetShare passes 3600 explicitly.
        /// </summary>
        public abstract ShareResult GetShare(string id, ShareVisibility visibility = ShareVisibility.Public, int shareValidityInMinutes = 3600);
        public abstract ShareResult GetShare(CloudStorageItemBase item, ShareVisibility visibility = ShareVisibility.Public, int shareValidityInMinutes = 3600);
    }
}
