/*
 * Represents one file or folder in a Box drive and keeps all of its state in a FileMetaData
 * record. Name, description and type read and write straight through to that record.
 * LoadFromMetaData copies dates, size and ETag into the inherited item fields. A folder's children
 * are fetched from the owning BoxDrive the first time Items is read, and ParentId is found by
 * walking up from the containing collection.
 */
using System;
using System.Collections.Generic;
using BRIRENEX.Cloud.Base;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BRIRENEX.Cloud.Box
{
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public class BoxItem : CloudOAuthStorageItemBase<BoxItem>
    {
        private FileMetaData _metaData;

        public BoxItem(object parent) : base(parent)
        {
        }


        #region Properties

        public override string FullPath
        {
            get
            {
                // For example, a Root of "box" and a base path of "docs/a.txt" give
                // "box/docs/a.txt".
                return Root + '/' + base.FullPath;
            }
        }

        protected override object ItemsObject
        {
            get
            {
                // Goes through the typed Items getter, so reads by the base class also get the
                // folder check and the lazy load.
                return this.Items;
            }
        }

        public new BoxItemCollection Items
        {
            get
            {
                if (ItemType != ItemType.Folder)
                    throw new NotSupportedException("Cannot browse items in a file, Item must be a folder");

                // Children are fetched only once. Later reads return the cached collection, even
                // if the folder has since changed on the server.
                if (base.Items == null)
                {
                    base.Items = new BoxItemCollection();
                    // Needs CloudBase to be a BoxDrive, or the cast throws. It also uses the
                    // folder's MetaData.Id as the listing key.
                    var cl = (((BoxDrive)CloudBase).GetList(MetaData.Id));
                    base.Items.AddRange(cl);
                    base.Items.Parent = this;
                }
                return (BoxItemCollection)base.Items;
            }
        }

        public FileMetaData MetaData
        {
            set
            {
                this._metaData = value;
            }
            get
            {
                // Never returns null: a missing record, including one set to null, is replaced by
                // an empty FileMetaData on the next read.
                return this._metaData = this._metaData ?? new FileMetaData();
            }
        }

        public override string Referer
        {
            get
            {
                // Referer and Name both read and write MetaData.Name, so setting either one
                // changes the other.
                return MetaData.Name;

            }
            set
            {
                MetaData.Name = value;
            }
        }

        public override string Name
        {
            get
            {
                return MetaData.Name;

            }
            set
            {
                MetaData.Name = value;
            }
        }

        public override string DisplayText
        {
            get { return MetaData.Description; }
            set { MetaData.Description = value; }
        }

        public string ParentId
        {
            get
            {
                // Parent must be a BoxItemCollection or the cast throws. A top-level folder owner
                // supplies its Referer, and a containing item supplies its server Id. A collection
                // with neither kind of owner throws NotSavedException.
                if (((BoxItemCollection)Parent).Parent is BoxFolder)
                {
                    return ((BoxFolder)((BoxItemCollection)Parent).Parent).Referer;
                }
                else
                {
                    if (((BoxItemCollection)Parent).Parent is BoxItem)
                    {
                        return ((BoxItem)((BoxItemCollection)Parent).Parent).MetaData.Id;
                    }
                    else
                    {
                        throw new NotSavedException();
                    }
                }
            }
        }

        public override ItemType ItemType
        {
            get
            {
                return MetaData.ItemType;
            }
            set
            {
                MetaData.ItemType = value;

            }
        }


        #endregion


        #region Methods
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public void LoadFromMetaData(FileMetaData metaData)
        {
            if (metaData == null)
                throw new ArgumentNullException("metaData");

            MetaData = metaData;

            // These dates are parsed from the record's ISO 8601 strings each time ModifiedAt and
            // ContentCreatedAt are read.
            LastModifiedDateTime = MetaData.ModifiedAt;
            CreationDateTime = MetaData.ContentCreatedAt;
            Size = metaData.Size;

            ETag = MetaData.ETag;
        }

        #endregion

    }
}
