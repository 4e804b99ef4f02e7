/*
 * Data contract for the fields Box returns for files and folders. Timestamps are serialized as
 * their raw strings, and read-only DateTime properties convert them with
 * Common.Utility.Iso8601ToDateTime on every read, so the text round-trips unchanged. Nested
 * objects such as users, the shared link, the upload email, permissions, the parent and the path
 * and item lists are typed contracts of their own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class FileMetaDataBase : MetaDataBase
    {
        #region properties
        /// <summary>
        /// Kept only as text; unlike the other timestamps, it has no DateTime counterpart here.
        /// </summary>
        [DataMember(Name = "created_at")]
        public string CreatedAtString { get; set; }


        /// <summary>
        /// Read-only and not serialized; change ModifiedAtString to change it.
        /// </summary>
        public DateTime ModifiedAt
        {
            get
            {
                return Common.Utility.Iso8601ToDateTime(this.ModifiedAtString
                     );
            }
        }
        [DataMember(Name = "modified_at")]
        public string ModifiedAtString { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a response without a size can be told apart from a size of zero.
        /// </summary>
        [DataMember(Name = "size")]
        public long? Size { get; set; }

        /// <summary>
        /// One page of the ancestor folders, each held as a MetaDataBase.
        /// </summary>
        [DataMember(Name = "path_collection")]
        public EntriesCollection<List<MetaDataBase>> PathCollection { get; set; }

        [DataMember(Name = "created_by")]
        public UserBase CreateBy { get; set; }

        [DataMember(Name = "modified_by")]
        public UserBase ModifiedBy { get; set; }

        public DateTime TrashedAt
        {
            get
            {
                return Common.Utility.Iso8601ToDateTime(this.TrashedAtString
                     );
            }
        }
        [DataMember(Name = "trashed_at")]
        public string TrashedAtString { get; set; }

        public DateTime PurgedAt
        {
            get
            {
                return Common.Utility.Iso8601ToDateTime(this.PurgedAtString
                     );
            }
        }
        [DataMember(Name = "purged_at")]
        public string PurgedAtString { get; set; }

        public DateTime ContentCreatedAt
        {
            get
            {
                return Common.Utility.Iso8601ToDateTime(this.ContentCreatedAtString
                     );
            }
        }
        [DataMember(Name = "content_created_at")]
        public string ContentCreatedAtString { get; set; }

        public DateTime ContentModifiedAt
        {
            get
            {
                return Common.Utility.Iso8601ToDateTime(this.ContentModifiedAtString
                     );
            }
        }
        [DataMember(Name = "content_modified_at")]
        public string ContentModifiedAtString { get; set; }

        [DataMember(Name = "owned_by")]
        public UserBase OwnedBy { get; set; }

        [DataMember(Name = "shared_link")]
        public SharedLink SharedLink { get; set; }

        [DataMember(Name = "folder_upload_email")]
        public FolderUploadEmail FolderUploadEmail { get; set; }

        /// <summary>
        /// Uses this same type, so a parent record can carry its own parent in turn.
        /// </summary>
        [DataMember(Name = "parent")]
        public FileMetaDataBase ParentFolder { get; set; }

        [DataMember(Name = "item_status")]
        public string ItemStatus { get; set; }

        /// <summary>
        /// One page of the folder's children, held as MetaDataBase records.
        /// </summary>
        [DataMember(Name = "item_collection")]
        public EntriesCollection<List<MetaDataBase>> ItemCollection { get; set; }

        /// <summary>
        /// Converted through BoxDrive.GetBlockList on read and BoxDrive.MinLength on write. Only
        /// SyncStateString is serialized.
        /// </summary>
        public SyncState SyncState
        {
            get
            {
                return BoxDrive.GetBlockList(this.SyncStateString);
            }
            set
            {
                this.SyncStateString = BoxDrive.MinLength(value);
            }
        }
        [DataMember(Name = "sync_state")]
        public string SyncStateString { get; set; }

        [DataMember(Name = "has_collaborations")]
        public string HasCollaborations { get; set; }

        [DataMember(Name = "permissions")]
        public Permissions Permissions { get; set; }

        [DataMember(Name = "tags")]
        public Common.StringList Tags { get; set; }

        #endregion

    }
}
