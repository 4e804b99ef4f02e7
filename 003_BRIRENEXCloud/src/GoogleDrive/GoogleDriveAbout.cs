/*
 * The Drive v2 about resource (drive#about): the user's name, quota, root folder and latest change
 * id. It also owns the folder collection that the GoogleDrive component exposes as Folders: one
 * folder, the root folder, whose items are listed by its id.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    public class GoogleDriveAbout : GoogleItemBase
    {
        private GoogleDriveFolderCollection _folders;

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "permissionId")]
        public string PermissionId { get; set; }

        [DataMember(Name = "quotaBytesTotal")]
        public long QuotaBytesTotal { get; set; }

        [DataMember(Name = "quotaBytesUsed")]
        public long QuotaBytesUsed { get; set; }

        [DataMember(Name = "rootFolderId")]
        public string RootFolderId { get; set; }

        [DataMember(Name = "largestChangeId")]
        public string LargestChangeId { get; set; }

        public GoogleDriveFolderCollection Folders
        {
            get
            {
                if (_folders == null)
                {
                    _folders = new GoogleDriveFolderCollection(this);
                    _folders.ContainsSingle(RootFolderId);
                }
                return _folders;
            }
        }
    }
}
