/*
 * Holds the children of a storage item or folder as a list that records edits locally. Inserts add
 * the item to the list, and inserts, updates and deletes mark the item with a client-side
 * ItemState; Post later walks the items so that each one sends its own change. Items are found by
 * referer without regard to case, both through the class's own members and through the
 * ICloudStorageItemCollection and IQueryableCloudItems views, which forward to those members with
 * casts to TItemType. Adding files and folders is gated by the SupportedItemActions flags, and
 * Refresh either asks the owning item to drop its list or empties the collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRIRENEX.Cloud.Base
{
    public abstract class CloudStorageItemCollectionBase<TItemType> : List<TItemType>, ICloudStorageItemCollection, ICloudComponent, ICloudLoadInfo, IQueryableCloudItems
            
        where TItemType:CloudStorageItemBase
    {
        /// <summary>
        /// Subclasses build a new item for the referer here; CreateDir, InsertFile and AddItem all
        /// rely on it.
        /// </summary>
        public abstract TItemType GetNew(string referer);
        protected internal abstract void DispatchList(string xmlData, bool synchronizing);
        protected internal abstract void DispatchListData(string xmlData);
        protected CloudStorageItemCollectionBase  (object parent)
        {
            Parent = parent;
        }
        protected CloudStorageItemCollectionBase() { }

        protected SupportedItemActions _supportedItemActions;

        /// <summary>
        /// These flags say which add actions are allowed. They start at the enum's zero value, so
        /// CheckReadOnly rejects every action until a subclass sets them.
        /// </summary>
        protected SupportedItemActions SupportedItemActions
        {
            get { return _supportedItemActions; }
            set { _supportedItemActions = value; }
        }

        public CloudBase CloudBase
        {
            get
            {
                for (var parent = Parent; parent !=null ; parent = ((ICloudComponent)parent).Parent)
                    if (parent is CloudBase)
                        return (CloudBase)parent;
                return null;
            }
        }

        private object parent;
        protected internal object Parent
        {
            get { return parent; }
            // The parent is stored first and SetParent is called after it, which re-points every
            // child's Parent at this collection.
            set 
            {
                parent= value;
                SetParent();
            }
        }
        ICloudStorageItem ICloudStorageItemCollection.this[int index]
        {
            get { return this[index]; }
            set 
            {
                this[index] = (TItemType)value;
            }
        }
        /// <summary>
        /// A missing referer throws ItemNotFoundException here, whereas FindItemByReferer returns
        /// null. The setter replaces the item in place at the index it finds.
        /// </summary>
        public TItemType this[string referer]
        {
            get
            {
                var index = ((ICloudStorageItemCollection)this).GetIndexByReferer(referer);

                if (index == -1)
                    throw new ItemNotFoundException(referer);
                return this[index];
            }
            protected internal set
            {
                var index = ((ICloudStorageItemCollection)this).GetIndexByReferer(referer);
                if (index == -1)
                    throw new ItemNotFoundException(referer);
                this[index] = value;
            }
        }


        object ICloudComponent.Parent
        {
            get { return Parent; }
            // Through this interface path, SetParent runs before the new parent is stored and then
            // runs again through the Parent property.
            set
            {
                SetParent();
                Parent = value;
            }
        }

        public virtual bool LoadedFromServer { get; set; }

        CloudStorageItemBase ICloudStorageItemCollection.InsertFile(string fileName, Stream stream)
        {
            return InsertFile(fileName, stream);
        }

        CloudStorageItemBase ICloudStorageItemCollection.InsertFile(string fileName)
        {
            return InsertFile(fileName);
        }


        CloudStorageItemBase ICloudStorageItemCollection.this[string referer]
        {
            get
            {
                return this[referer];
            }
            set { this[referer] = (TItemType)value; }
        }

        CloudStorageItemBase ICloudStorageItemCollection.CreateDir(string folderName)
        {
            return CreateDir(folderName);
        }

        CloudStorageItemBase ICloudStorageItemCollection.InsertItem()
        {
            return InsertItem();
        }

        CloudStorageItemBase ICloudStorageItemCollection.InsertItem(string referer)
        {
            return InsertItem(referer);
        }

        CloudStorageItemBase ICloudStorageItemCollection.InsertItem(CloudStorageItemBase item)
        {
            return InsertItem((TItemType)item);
        }

        CloudStorageItemBase ICloudStorageItemCollection.UpdateItem(string referer)
        {
            return UpdateItem(referer);
        }

        CloudStorageItemBase ICloudStorageItemCollection.UpdateItem(int item)
        {
            return UpdateItem(item);
        }

        CloudStorageItemBase ICloudStorageItemCollection.UpdateItem(CloudStorageItemBase item)
        {
            return UpdateItem((TItemType)item);
        }

        CloudStorageItemBase ICloudStorageItemCollection.DeleteItem(string referer)
        {
            return DeleteItem(referer);
        }

        CloudStorageItemBase ICloudStorageItemCollection.DeleteItem(int item)
        {
            return DeleteItem(item);
        }

        CloudStorageItemBase ICloudStorageItemCollection.DeleteItem(CloudStorageItemBase item)
        {
            return DeleteItem((TItemType)item);
        }

        int ICloudStorageItemCollection.GetIndexByReferer(string referer)
        {
            return GetIndexByReferer(referer);
        }

      
        CloudStorageItemBase ICloudStorageItemCollection.AddItem(string referer)
        {
            return AddItem(referer);
        }

        public bool Exists(string referer)
        {
            return GetIndexByReferer(referer) != -1;
        }

        CloudStorageItemBase IQueryableCloudItems.this[int index] { get { return (CloudStorageItemBase)this[index]; }
            set { this[index] = (TItemType) value; }
        }

        /// <summary>
        /// Only marks the found item DeletedInClient, so it stays in the list until the item's Post
        /// handles that state. An unknown referer returns null.
        /// </summary>
        CloudStorageItemBase IQueryableCloudItems.Delete(string referer)
        {
            var item = FindItemByReferer(referer);
            if (item != null)
                item.ItemState=ItemState.DeletedInClient;
            return item;
        }

        CloudStorageItemBase IQueryableCloudItems.FindItemByReferer(string referer)
        {
            return FindItemByReferer(referer);
        }

        CloudStorageItemBase IQueryableCloudItems.this[string referer]
        {
            get
            {
                return (CloudStorageItemBase)this[referer];
            }
            set { this[referer] = (TItemType)value; }
        }

        CloudStorageItemBase IQueryableCloudItems.InsertItem(string referer)
        {
            return InsertItem(referer);
        }

        int IQueryableCloudItems.GetIndexByReferer(string referer)
        {
            return GetIndexByReferer(referer);
        }

        /// <summary>
        /// Throws unless the action's bit is set in SupportedItemActions. For example, flags
        /// holding only AddFile reject CreateDir, which asks for AddFolder.
        /// </summary>
        protected void CheckReadOnly(SupportedItemActions action)
        {
            if ((SupportedItemActions & action) == 0)
                throw new NotSupportedException("Not supported actions "+action);
        }
        /// <summary>
        /// Builds a folder entry locally with no size and the state InsertedInClient; nothing is
        /// created on the server until Post runs. Unlike InsertFile, this method does not set the
        /// item's Parent.
        /// </summary>
        public virtual TItemType CreateDir(string folderName)
        {
            CheckReadOnly(SupportedItemActions.AddFolder);
            var  item =  GetNew(folderName);
            item.Name=folderName;
            item.ItemType = ItemType.Folder;
            item.ItemState = ItemState.InsertedInClient;
            item.Size = null;
            base.Add(item);
            return  item;
        }
        public virtual TItemType InsertFile(string name, Stream stream)
        {
            CheckReadOnly(SupportedItemActions.AddFile);
            var item = GetNew(name);
            item.Name = name;
            item.ItemType = ItemType.File;
            // The caller's stream is kept as ContentStream and is read when the item is uploaded.
            item.ContentStream= stream;
            item.ItemState = ItemState.InsertedInClient;
            ((ICloudComponent)item).Parent = this;
            base.Add(item);
          
            return item;
        }

        /// <summary>
        /// Stores only the local path and leaves the item type as GetNew set it. Because
        /// ContentStream is null, items based on CloudOAuthStorageItemBase open this file when they
        /// are uploaded. The name is the file part of the path, so "C:\\data\\a.txt" gives "a.txt".
        /// </summary>
        public  TItemType InsertFile(string fileName)
        {
            CheckReadOnly(SupportedItemActions.AddFile);
            var item = GetNew(Path.GetFileName(fileName));
            item.LocalFileName = fileName;
            item.ItemState = ItemState.InsertedInClient;
            ((ICloudComponent)item).Parent = this;
            base.Add(item);
            return item;
        }

        /// <summary>
        /// Tolerates nulls: null items, a null referer and items with a null Referer never match,
        /// and a miss returns null.
        /// </summary>
        public virtual CloudStorageItemBase FindItemByReferer(string referer)
        {
            foreach (var item in this)
            {
                if (item!=null && referer!=null && item.Referer != null && item.Referer.ToLower() == referer.ToLower())
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Creates the item through a public TItemType constructor that takes this collection as
        /// parent. A type without such a constructor makes Activator throw MissingMethodException.
        /// </summary>
        public virtual TItemType InsertItem()
        {
            var item = (TItemType)Activator.CreateInstance(typeof(TItemType),this);
            return InsertItem(item);
        }

        public virtual TItemType InsertItem(string referer)
        {
            var item = InsertItem();
            item.Referer = referer;
            return item;
        }
        /// <summary>
        /// Adds the item, marks it InsertedInClient and links its Parent. The referer is not
        /// checked, so the same referer can appear twice.
        /// </summary>
        public virtual TItemType InsertItem(TItemType item)
        {
            base.Add(item);
            item.ItemState = ItemState.InsertedInClient;
            ((ICloudComponent)item).Parent = this;
            return item;
        }

        public virtual TItemType UpdateItem(string referer)
        {
              return UpdateItem(this[referer]);
        }

        public virtual TItemType UpdateItem(int index)
        {
            return UpdateItem(this[index]);
        }

        /// <summary>
        /// Only flags the item UpdatedInClient; its data is sent later, when Post calls Edit.
        /// </summary>
        public virtual TItemType UpdateItem(TItemType item)
        {
            item.ItemState = ItemState.UpdatedInClient;
            return item;
        }

        public virtual TItemType DeleteItem(string referer)
        {
            return DeleteItem(this[referer]);
        }

        public virtual TItemType DeleteItem(int index)
        {
          return DeleteItem( this[index]);
        }

        /// <summary>
        /// Marks the item DeletedInClient without removing it from the list.
        /// </summary>
        public virtual TItemType DeleteItem(TItemType item)
        {
            item.ItemState = ItemState.DeletedInClient;
            return item;
        }

        /// <summary>
        /// Returns -1 for a null or empty referer and when nothing matches. Matching ignores case
        /// and skips items with a null Referer, and with duplicate referers the first index is
        /// returned.
        /// </summary>
        int   GetIndexByReferer( string referer){
            if (!string.IsNullOrEmpty(referer))
                for (var i = 0; i < Count; i++)
                {
                    if (this[i].Referer != null && referer.ToLower() == this[i].Referer.ToLower())
                        return i;
                }
            return -1;
        }

        /// <summary>
        /// Adds a fresh item from GetNew and sets neither its ItemState nor its Parent here, so it
        /// stays exactly as GetNew built it.
        /// </summary>
        public virtual TItemType AddItem(string referer)
        {
            var item = GetNew(referer);
            base.Add(item);
            return item;
        }

        public void Post()
        {

            // Snapshots the items with ToList before posting, because a posted delete can remove
            // its item from this list and would otherwise break the enumeration.
            var contentItems= this.OfType<ISynchronizableItem>().ToList();
            foreach (var item in contentItems)
            {
                item.Post();
            }
        }

        protected virtual void SetParent()
        {
           foreach(var child in this)
               child.Parent = this;
        }

        /// <summary>
        /// When the collection belongs to an item, that item's Cleanup decides what to drop; for
        /// example, the OAuth item sets its Items to null. Otherwise the list is emptied and marked
        /// as not loaded from the server. The synchronizing flag is not read here.
        /// </summary>
        public virtual void Refresh(bool synchronizing)
        {
            if (Parent is CloudStorageItemBase item)
                item.Cleanup();
            else
            {
                Clear();
                LoadedFromServer = false;
            }
        }

        public virtual void Refresh()
        {
            Refresh(true);
        }
    }
}
