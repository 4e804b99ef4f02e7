/*
 * Holds the child items of a Box folder and declares that files and folders may all be added,
 * removed and updated. LoadFromMetaData rebuilds it from a server listing.
 */
using BRIRENEX.Cloud.Base;
namespace BRIRENEX.Cloud.Box
{
    public class BoxItemCollection : CloudOAuthItemCollectionBase<BoxItem>
    {
        public BoxItemCollection()
        {
            this.SupportedItemActions = SupportedItemActions.AddFolder |
                                        SupportedItemActions.RemoveFolder |
                                        SupportedItemActions.UpdateFolder |
                                        SupportedItemActions.AddFile |
                                        SupportedItemActions.RemoveFile |
                                        SupportedItemActions.UpdateFile;
        }

        /// <summary>
        /// Setting Referer stores the given name in the new item's MetaData.Name.
        /// </summary>
        public override BoxItem GetNew(string referer)
        {
            return new BoxItem(this) { Referer = referer };
        }


        #region Methods
        public void LoadFromMetaData(FileMetaDataCollection contents)
        {
            // Existing entries are discarded first, so the result holds exactly the items in
            // contents. LoadedFromServer is set only after every entry has been loaded, and a null
            // contents throws once the list has already been cleared.
            this.Clear();
            foreach (FileMetaData fmdItem in contents)
            {
                var item = new BoxItem(this);
                item.LoadFromMetaData(fmdItem);
                this.Add(item);
            }
            this.LoadedFromServer = true;
        }
        #endregion

    }
}
