/*
 * Generic base for a DAV folder that ties an item type to its folder and vFormat types and keeps
 * the parent collection.
 */
using BRIRENEX.Cloud.Base;
using BRIRENEX.vFormats;

namespace BRIRENEX.Cloud.Dav
{
    public abstract class DavFolder<TDavItemType, TFolderType, TFormatType> : CloudStorageFolderBase where TDavItemType : DavItem<TFormatType, TDavItemType>
        where TFolderType : CloudStorageFolderBase
        where TFormatType : vFormat
    {
        protected DavFolder(CloudStorageFolderCollection<TFolderType> parent)
        {
            Collection = parent;
        }
        /// <summary>
        /// Null until a subclass constructor assigns it.
        /// </summary>
        public CloudStorageItemCollectionBase<TDavItemType> Items { get; set; }
    }
}
