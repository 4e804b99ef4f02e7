/*
 * A collection of Drive items that allows every folder and file action and builds its entries from
 * a FilesMetaDataCollection.
 */
using System;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.GoogleDrive
{
    public class GoogleDriveItemCollection : CloudOAuthItemCollectionBase<GoogleDriveItem>
    {
        public GoogleDriveItemCollection()
        {
            SupportedItemActions = SupportedItemActions.AddFolder | SupportedItemActions.RemoveFolder | SupportedItemActions.UpdateFolder | SupportedItemActions.AddFile | SupportedItemActions.RemoveFile | SupportedItemActions.UpdateFile;
        }

        public override GoogleDriveItem GetNew(string referer)
        {
            GoogleDriveItem item;
            // GetNew only creates the item with this collection as its parent; the caller must
            // still Add it.
            item = new GoogleDriveItem(this);
            item.Referer = referer;

            return item;
        }

        protected internal override void DispatchList(string xmlData, bool synchronizing)
        {
            throw new NotImplementedException();
        }

        protected internal override void DispatchListData(string xmlData)
        {
            throw new NotImplementedException();
        }

        public void LoadFromMetaData(FilesMetaDataCollection metaDatas)
        {
            foreach (FileMetaData fileMetaData in metaDatas)
            {
                // Each record becomes one item named by its Title; it is added to the collection
                // before its metadata is applied, and duplicate titles give separate items.
                GoogleDriveItem item = GetNew(fileMetaData.Title);
                Add(item);
                item.LoadFromMetaData(fileMetaData);
            }
        }
    }
}
