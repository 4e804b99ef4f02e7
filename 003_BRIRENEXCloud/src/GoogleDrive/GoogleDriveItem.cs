/*
 * One file or folder on Google Drive, filled from a FileMetaData record and able to list, create
 * and remove sub-folders by the id in that record. A folder fetches its items through the owning
 * GoogleDrive on the first read and keeps them. Each item's Parent is the collection holding it,
 * and that collection's own parent is the folder item. ParentId and the drive lookup both follow
 * this chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud;

using System.IO;
using System.Xml.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    public class GoogleDriveItem : CloudOAuthStorageItemBase<GoogleDriveItem>
    {
        public GoogleDriveItem(object parent)
            : base(parent)
        {
        }

        public override string FullPath
        {
            // The path starts with ParentFolder's Referer and a slash, followed by whatever the
            // base class returns.
            get { return ParentFolder.Referer + "/" + base.FullPath; }
        }

        // A folder is named by its id: the new folder goes inside this one.
        public override void CreateDir(string folderName)
        {
            if (ItemType != ItemType.Folder)
                throw new NotSupportedException("Item is a file and you cannot create a directory on it ");
            // The path handed to CloudOAuth is "/#", this folder's id, "/" and the new name; with
            // id "abc" and name "x" it is "/#abc/x".
            CloudOAuth.CreateDir("/#" + MetaData.Id + "/" + folderName);
        }

        // The sub-folder is named by its id and removed from this folder.
        public override void RemoveDir(string folderName)
        {
            if (ItemType != ItemType.Folder)
                throw new NotSupportedException("Item is a file");
            CloudOAuth.RemoveDir("/#" + MetaData.Id + "/" + folderName);
        }

        protected override object ItemsObject
        {
            get { return Items; }
        }

        public GoogleDriveItemCollection Items
        {
            get
            {
                if (ItemType != ItemType.Folder)
                {
                    throw new NotSupportedException("Cannot browse items in a file, Item must be a folder");
                }

                // Loading happens only while base.Items is null, so once fetched the list is
                // reused on every later read.
                if (base.Items == null)
                {
                    CloudStorageItemCollectionBase<GoogleDriveItem> item;

                    base.Items = new GoogleDriveItemCollection();
                    
                    // get the items from drive
                    item = ((GoogleDrive)(CloudBase)).GetList(MetaData.Id);

                    // Add the items to the collection
                    base.Items.AddRange(item);
                    // Setting Parent lets each child reach this item through its collection, which
                    // ParentId and the drive lookup rely on.
                    base.Items.Parent = this;
                }

                return (GoogleDriveItemCollection)(base.Items);
            }
        }
        public FileMetaData MetaData { get; set; }
        public override string DisplayText
        {
            get
            {
                if (MetaData != null)
                {
                    return MetaData.Description;
                }
                else
                {
                    return base.DisplayText;
                }
            }
            set
            {
                if (MetaData != null)
                {
                    MetaData.Description = value;
                }
                else
                {
                    base.DisplayText = value;
                }
            }
        }

        public string ParentId
        {
            get
            {
                // Parent is cast to GoogleDriveItemCollection; when that collection belongs to a
                // GoogleDriveItem, that item's id is returned, and otherwise the result is an
                // empty string.
                if (((GoogleDriveItemCollection)Parent).Parent is GoogleDriveItem)
                {
                    return ((GoogleDriveItem)((GoogleDriveItemCollection)Parent).Parent).MetaData.Id;
                }

                return "";
            }
        }

        public void LoadFromMetaData(FileMetaData fileMetaData)
        {
            if (fileMetaData == null) throw new ArgumentNullException("fileMetaData");
            // MetaData is set first so that the DisplayText assignment at the end writes into
            // MetaData.Description rather than into the base text.
            MetaData = fileMetaData;
            Referer = fileMetaData.Title;
            // An empty or missing size gives 0; "1024" gives 1024.
            Size = !string.IsNullOrEmpty(MetaData.FileSize) ? Convert.ToInt64(MetaData.FileSize) : 0;
            // Without a MIME type the current ItemType is kept; otherwise the Drive folder MIME
            // type marks a folder and any other value marks a file.
            ItemType = string.IsNullOrEmpty(MetaData.MimeType) ? ItemType : MetaData.MimeType == "application/vnd.google-apps.folder" ? BRIRENEX.Cloud.Base.ItemType.Folder : BRIRENEX.Cloud.Base.ItemType.File;
            MimeType = MetaData.MimeType;
            CreationDateTime = MetaData.CreatedDate;
            LastModifiedDateTime = MetaData.ModifiedDate;
            DisplayText = MetaData.Description;
        }
    }
}
