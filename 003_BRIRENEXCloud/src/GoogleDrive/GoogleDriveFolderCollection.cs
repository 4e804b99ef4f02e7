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

        internal override void ContainsSingle(string FileBasename)
        {
            throw new NotImplementedException();
        }

        public override void Refresh(bool synchronizing)
        {
            throw new NotImplementedException();
        }
    }
}
