/*
 * A Drive folder whose item list is fetched from the server on the first read of Items, using the
 * folder's Referer as the list key.
 */
using System.Collections.Generic;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.GoogleDrive
{
    public class GoogleDriveFolder : CloudStorageFolderBase
    {
        #region Private Variables
        GoogleDriveItemCollection _items;
        #endregion

        #region Protected Properties
        protected override ICloudStorageItemCollection InternalItems
        {
            get { return Items; }
        }
        #endregion

        #region Public Properties
        public GoogleDriveItemCollection Items
        {
            get
            {
                // The LoadedFromServer flag makes the fetch happen once; later reads return the
                // same collection, and newer server contents are not picked up.
                if (!((ICloudLoadInfo)_items).LoadedFromServer)
                {
                    CloudStorageItemCollectionBase<GoogleDriveItem> items;
                    items = ((GoogleDrive)(CloudBase)).GetList(Referer);
                    ((ICloudLoadInfo)_items).LoadedFromServer = true;
                    // Fetched items are appended to the collection created in the constructor,
                    // which then gets this folder as its parent.
                    _items.AddRange(items);
                    ((ICloudComponent)_items).Parent = this;
                    InternalItems = _items;
                }
                return _items;
            }
        }
        #endregion

        public GoogleDriveFolder()
        {
            _items = new GoogleDriveItemCollection();
            _internalItems = _items;
        }
    }
}
