/*
 * Lists DropboxItem children, declaring which add, remove and update actions it supports. It
 * builds its contents from a MetaDataCollection.
 */
namespace BRIRENEX.Cloud.Dropbox
{
    using BRIRENEX.Cloud.Base;

    public class DropboxItemCollection : CloudOAuthItemCollectionBase<DropboxItem>
    {
        #region Methods

        public DropboxItemCollection()
        {
            // Advertises add, remove and update for both files and folders.
            SupportedItemActions = SupportedItemActions.AddFolder | SupportedItemActions.RemoveFolder |
             SupportedItemActions.UpdateFolder | SupportedItemActions.AddFile |
             SupportedItemActions.RemoveFile | SupportedItemActions.UpdateFile;
        }

        /// <summary>
        /// The new item gets this collection as its parent but is not added to it.
        /// </summary>
        public override DropboxItem GetNew(string referer)
        {
            return new DropboxItem(this)
            {
                Referer = referer
            };
        }

        /// <summary>
        /// Replaces the whole contents, one item per metadata entry in the given order. After that
        /// it marks the collection as loaded so lazy getters skip a server fetch.
        /// </summary>
        public void LoadFromMetaData(MetaDataCollection contents)
        {
            Clear();
            foreach (MetaData metaData in contents)
            {
                DropboxItem dropboxItem = new DropboxItem(this);
                dropboxItem.LoadFromMetaData(metaData);
                Add(dropboxItem);
            }
            ((ICloudLoadInfo)this).LoadedFromServer = true;
        }

        protected internal override void DispatchList(string xmlData, bool synchronizing)
        {
            throw new System.NotImplementedException();
        }

        protected internal override void DispatchListData(string xmlData)
        {
            throw new System.NotImplementedException();
        }

        #endregion Methods
    }
}
