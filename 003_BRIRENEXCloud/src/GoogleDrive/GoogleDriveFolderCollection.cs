using System;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.GoogleDrive
{
    public class GoogleDriveFolderCollection : CloudStorageFolderCollection<GoogleDriveFolder>
    {
        public GoogleDriveFolderCollection(object parent)
            : base(parent)
        {
        }

        public override GoogleDriveFolder Add(string referer)
        {
            GoogleDriveFolder item;
            item = new GoogleDriveFolder();
            item.Referer = referer;

            Add(item);

            return item;
        }

        // Makes the collection hold one folder only: the one with the given id.
        internal override void ContainsSingle(string FileBasename)
        {
            Clear();
            Add(FileBasename);
        }

        // Puts new folders in place of the held ones, so each lists its items from the server again.
        public override void Refresh(bool synchronizing)
        {
            var referers = ConvertAll(folder => folder.Referer);
            Clear();
            foreach (var referer in referers)
                Add(referer);
        }
    }
}
