/*
 * Holds DropboxFolder objects, creating one per referer and refreshing all of them together.
 */
namespace BRIRENEX.Cloud.Dropbox
{
    using BRIRENEX.Cloud.Base;

    public class DropboxFolderCollection : CloudStorageFolderCollection<DropboxFolder>

    {
        public DropboxFolderCollection(object parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Builds the folder, adds it and returns it. No lookup for an existing folder with the
        /// same referer happens here.
        /// </summary>
        public override DropboxFolder Add(string referer)
        {
            DropboxFolder dropboxFolder = new DropboxFolder()
            {
                Referer = referer
            };
            this.Add(dropboxFolder);
            return dropboxFolder;
        }

        internal override void ContainsSingle(string value)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Passes synchronizing on to each folder in turn.
        /// </summary>
        public override void Refresh(bool synchronizing)
        {
            foreach (var folder in this)
                folder.Refresh(synchronizing);
        }
    }
}
