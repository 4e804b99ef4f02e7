/*
 * Abstract base for a server folder that links into a parent chain, holds its item collection and
 * keeps sync and status data. Setting Parent also pushes this folder down as the parent of every
 * item already held, so items should be assigned before Parent is set; the CloudBase property then
 * walks back up the same chain. Setting Status parses the raw string into CloudStatus through
 * CloudBase.SeparateStatus. SyncToServer posts each held item, and the load, save and refresh
 * hooks are empty for subclasses to override.
 */
using BRIRENEX.Cloud.Dav;

namespace BRIRENEX.Cloud.Base
{
public abstract class CloudStorageFolderBase : ISynchronizable, ICloudStorageFolder, ICloudComponent
{

    /// <summary>
    /// Backs Selected; folders start out shown until the flag is cleared.
    /// </summary>
    private bool m_bSelected = true;

		public object? Collection { get; set; }
    
        object ICloudStorageFolder.Object => this;

        public CloudBase? CloudBase
        {
            get
            {
                // Climbs the parent chain until an ancestor is a CloudBase, and returns null when
                // the chain ends first. Every ancestor passed on the way must implement
                // ICloudComponent, or the cast throws InvalidCastException.
                for (object? p = Parent; p != null; p = ((ICloudComponent)p).Parent)
                {
                    if (p is CloudBase parent)
                        return parent;
                }

                return null;
            }
        }

		public CloudStatus CloudStatus { get; private set; }

		public string? ContentType { get; set; }    
        
        private string? _displayText;
        
        public virtual string? DisplayText
        {
            get
            {
                // A null or empty stored text falls back to the server path expanded from Referer,
                // so clearing DisplayText restores the derived value.
                if (!string.IsNullOrEmpty(_displayText)) return _displayText;
                return CloudBase.ExpandServerPath(Referer);
            }
            set => _displayText = value;
        }

        public CardDavItemCollection? ItemCollection { get; set; }
        
        /// <summary>
        /// Indicates whether this is a system folder.
        /// A System defines as folders with a preset type. (e.g. calendar, contacts)
        /// </summary>
		public virtual bool IsSystemFolder { get; set; }

        public bool SupportSync { get; set; }

        /// <summary>
        /// a Sync token is a string returned by the DAV Sync report. A Sync token
        /// can be passed into Sync reports to find out what items have been changed
        /// since the last sync point.
        /// </summary>
        public string? SyncToken { get;  set; }

        protected object? Parent 
        {
            get => m_aParent;
            set
            {
                // The field is set before SetParent runs; only items present at this moment
                // receive this folder as their parent.
                m_aParent = value;
                SetParent();
            }
        }
        private object? m_aParent;

        object? ICloudComponent.Parent
        {
            get => Parent;
            set => Parent = value;
        }

        /// <summary>
        /// Status of the item. This is typically a string of N: where N is HTTP status code.
        /// This value can be used to track problems updating or deleting individual items.
        /// </summary>
		public string? Status
        {
            get => m_status;
            set
            {
                m_status = value;
                // Each assignment re-parses the raw string, so CloudStatus tracks the latest
                // Status value.
                CloudStatus = CloudBase.SeparateStatus(value);
            }
        }
        private string? m_status;


        /// <summary>
        /// The href or URL of the content.
        /// </summary>
		public string? Referer { get; set; }

		public DavOptions? Options { get; set; }
    
        /// <summary>
        /// Flag whether the FolderGroup is currently being shown
        /// or hidden. This flag is used only to support the UI so that
        /// the group list shows the state of the selected folders
        /// </summary>
        public bool Selected
        {
            get => m_bSelected;
            set => m_bSelected = value;
        }

        /// <summary>
        /// This method is called when the contents are to be updated
        /// to match the folder. Posts each item of the folder.
        /// </summary>
        public virtual void SyncToServer()
        {
            // Posts items one at a time in collection order; every element must be a
            // CloudStorageItemBase or the foreach cast throws.
            foreach (CloudStorageItemBase item in InternalItems)
            {
            item.Post();
            }
        }

        public virtual void LoadFromSynchronizer()
        {
        }

        public virtual void SaveToSynchronizer()
        {
        }

        ICloudStorageItemCollection ICloudStorageFolder.Items
        {
            get => InternalItems;
            set => InternalItems = value;
        }

        protected ICloudStorageItemCollection _internalItems;

        /// <summary>
        /// Replacing the collection here does not re-run SetParent, so new items keep their old
        /// parent until Parent is set again.
        /// </summary>
        protected virtual ICloudStorageItemCollection InternalItems
        {
            get => _internalItems;
            set => _internalItems = value;
        }
        
        /// <summary>
        /// Refreshes the folder with new content from the server
        /// </summary>
        public virtual void Refresh(bool synchronizing)
        {}

        /// <summary>
        /// Walks the items of the current folder and assigns this folder as their parent.
        /// If no items are assigned it won't do anything.
        /// </summary>
        protected void SetParent()
        {
            // A null collection is skipped; otherwise every element must implement ICloudComponent
            // for the cast in the loop.
            if (_internalItems == null) return;

            foreach (ICloudComponent item in _internalItems)
            {
                item.Parent = this;
            }
        }

    }
}
