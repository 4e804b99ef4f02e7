/*
 * Represents one storage root as a folder whose child items are fetched from the server only on
 * the first read of Items. Root is worked out from Referer through Dropbox.StringToRootType. Its
 * lowercased name is what Items passes to GetList. The constructor creates the empty collection
 * that the Items getter casts and checks. Refresh passes straight to that collection.
 */
namespace BRIRENEX.Cloud.Dropbox
{
    using System;
    using System.Collections.Generic;
    using BRIRENEX.Cloud.Base;
    using BRIRENEX.Cloud.Dropbox;

    public class DropboxFolder : CloudStorageFolderBase
    {
        #region Members

        private DropboxItemCollection _items;

        #endregion Members

        #region Properties

        public DropboxRootType Root
        {
            get { return Dropbox.StringToRootType(this.Referer); }
        }

        protected override ICloudStorageItemCollection InternalItems
        {
            get { return Items; }
        }

        public DropboxItemCollection Items
        {
            get
            {
                // The flag is set only after GetList returns, so if the call throws, the next read
                // tries again. Once it is set, later reads return the cached items.
                if (!((ICloudLoadInfo)_items).LoadedFromServer)
                {
                    CloudStorageItemCollectionBase<DropboxItem> itemCollection = ((Dropbox)CloudBase).GetList(Root.ToString().ToLower());
                    ((ICloudLoadInfo)_items).LoadedFromServer = true;
                    _items.AddRange(itemCollection);
                    ((ICloudComponent)_items).Parent = this;
                    InternalItems = _items;
                }
                return _items;
            }
        }

        #endregion Properties

        #region Methods

        public DropboxFolder()
            : base()
        {
            // Created here so the Items getter never reads a null collection.
            _items = new DropboxItemCollection();
            InternalItems = _items;
        }

        public override void Refresh(bool synchronizing)
        {
            _items.Refresh(synchronizing);
        }

        #endregion Methods
    }
}
