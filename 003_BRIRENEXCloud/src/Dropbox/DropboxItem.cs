/*
 * A single file or folder entry, filled from a server MetaData record by LoadFromMetaData. For
 * folders, its children are listed lazily. FullPath joins the resolved Root to the base path, and
 * that path is the key for the child listing. Both date properties read and write the one
 * MetaData.Modified string. The MetaData object is created on demand, so those accessors work
 * before any load.
 */
namespace BRIRENEX.Cloud.Dropbox
{
    using System;
    using System.Collections.Generic;
    using BRIRENEX.Cloud.Base;
    using BRIRENEX.Common;

    public class DropboxItem : CloudOAuthStorageItemBase<DropboxItem>
    {
        private MetaData _metaData;

        #region Properties

        public override string Root
        {
            get
            {
                // With no root of its own, the item takes the Referer of its parent folder. This
                // cast fails if the parent is not a DropboxFolder.
                if (string.IsNullOrEmpty(base.Root))
                {
                    return ((DropboxFolder)ParentFolder).Referer;
                }
                else
                {
                    return base.Root;
                }
            }
            set { base.Root = value; }
        }

        /// <summary>
        /// For example, Root "dropbox" and base path "docs/a.txt" give "dropbox/docs/a.txt".
        /// </summary>
        public override string FullPath => Root + "/" + base.FullPath;

        protected override object ItemsObject
        {
            get { return this.Items; }
        }

        public new DropboxItemCollection Items
        {
            get
            {
                // Only folders can be browsed; a file throws here, even if it holds cached
                // children.
                if (this.ItemType != ItemType.Folder)
                {
                    throw new NotSupportedException("Cannot browse items in a file, Item must be a folder");
                }

                // Fetched once per item. After this, base.Items is non-null and reused with no
                // further server call.
                if (base.Items == null)
                {
                    base.Items = new DropboxItemCollection();
                    var itemCollection = ((Dropbox)this.CloudBase)
                        .GetList(this.FullPath);
                    ((DropboxItemCollection)base.Items).AddRange(itemCollection);
                    ((DropboxItemCollection)base.Items).Parent = this;
                }
                return (DropboxItemCollection)base.Items;
            }
        }

        public MetaData MetaData
        {
            get
            {
                // Created lazily so that the date getters and setters never dereference null.
                _metaData = _metaData ?? new MetaData();
                return _metaData;
            }
            set { _metaData = value; }
        }

        #endregion Properties

        #region Methods

        public DropboxItem(object parent)
            : base(parent)
        {
        }

        /// <summary>
        /// IsDir that is null or false makes a file. Bytes and ThumbExists are copied only when
        /// present, so a missing field leaves the earlier value.
        /// </summary>
        public void LoadFromMetaData(MetaData metaData)
        {
            this.MetaData = metaData;
            Referer = metaData.Path;
            ItemType = metaData.IsDir.HasValue && metaData.IsDir.Value ? Base.ItemType.Folder : Base.ItemType.File;
            ItemState = metaData.IsDeleted ? ItemState.DELETED : ItemState.INSYNC;
            if (metaData.Bytes.HasValue) Size = metaData.Bytes.Value;
            Icon = metaData.Icon;
            MimeType = metaData.MimeType;
            // Reads through this.MetaData, which is the same object assigned on the first line.
            Revision = this.MetaData.Revision;
            Root = metaData.Root;
            if (metaData.ThumbExists.HasValue) ThumbExists = metaData.ThumbExists.Value;
            Hash = metaData.Hash;
        }

        /// <summary>
        /// Shares MetaData.Modified with LastModifiedDateTime, so setting either one changes both.
        /// </summary>
        public override DateTime? CreationDateTime
        {
            get
            {
                return Utility.StandardDayFormat(this.MetaData.Modified);
            }
            set
            {
                // Assigning null stores the current local time instead.
                value = value ?? DateTime.Now;
                this.MetaData.Modified = Utility.DatetimeToStandardString(value.Value);
            }
        }

        public override DateTime? LastModifiedDateTime
        {
            get
            {
                return Utility.StandardDayFormat(this.MetaData.Modified);
            }
            set
            {
                value = value ?? DateTime.Now;
                this.MetaData.Modified = Utility.DatetimeToStandardString(value.Value);
            }
        }

        #endregion Methods
    }
}
