/*
 * Keeps a list of folders that is searched by referer without regard to case and creates missing
 * entries on demand through the abstract Add(string). Each folder added or inserted through this
 * class gets the collection as its Parent. CloudBase is found by walking Parent links upward, and
 * SyncToServer pushes every folder to the server in turn.
 */
using System;
using System.Collections.Generic;
using BRIRENEX.Cloud.Dav;

namespace BRIRENEX.Cloud.Base
{
    public abstract class CloudStorageFolderCollection<TFolderType> : List<TFolderType>, ISynchronizable, ICloudStorageFolderCollection, ICloudComponent
        where TFolderType : CloudStorageFolderBase
    {
        
        public abstract TFolderType Add(string referer);
        internal abstract void ContainsSingle(string value);
        public abstract void Refresh(bool synchronizing);
        protected CloudStorageFolderCollection(object parent)
        {
            Parent = parent;
        }
        /// <summary>
        /// Climbs Parent links until it meets a CloudBase, and returns null if the chain ends
        /// first. Each non-CloudBase parent on the way must implement ICloudComponent.
        /// </summary>
        public CloudBase CloudBase { get {
            for (var result = Parent; result != null; result = ((ICloudComponent) result).Parent)
                if (result is CloudBase)
                    return (CloudBase) result;
            return null;
        } }

        public virtual string DefaultFolderReferer { get; set; }

        public new TFolderType this[int index] { get { return base[index]; } }
        /// <summary>
        /// Reading an unknown referer does not fail. Instead it calls Add(referer), which the
        /// derived class defines, so a plain lookup can grow the collection.
        /// </summary>
        public TFolderType this[string referer] {
            get {
                int index = FindByReferer(referer);
                if (index != -1)
                    return this[index];
                return Add(referer);
            }
        }

        private object _parent;
        public object Parent
        {   get { return _parent; }
            // SetParent runs before the new value is stored, and it points every child's Parent at
            // this collection.
            set {
                SetParent();
                _parent = value; }   
        }

        object ICloudComponent.  Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        public virtual void SyncToServer()
        {
            foreach (var cloudObject in this)
                cloudObject.SyncToServer();
        }

        public virtual void LoadFromSynchronizer()
        {
            throw new NotImplementedException();
        }
        public  TFolderType Add()
        {
            return Add("");
        }

        /// <summary>
        /// Both sides are compared through ToLower, and folders with a null Referer are skipped. A
        /// null referer argument throws NullReferenceException as soon as a folder with a referer
        /// is compared.
        /// </summary>
        public int FindByReferer(string referer)
        {
            for(var i = 0; i < Count; i++)
            {
                if (this[i].Referer != null && this[i].Referer.ToLower() == referer.ToLower())
                    return i;
            }
            return -1;
        }

        public  bool ContainsKey(string referer)
        {
            return (FindByReferer(referer)!=-1) ;
        }

        protected virtual void SetParent()
        {
            foreach (var child in this)
                ((ICloudComponent)child).Parent = this;
        }

        public object Object { get { return this; } }

        /// <summary>
        /// Hides List.Add so that the folder's Parent is set to this collection. Calls made through
        /// a List&lt;TFolderType&gt; reference skip this step.
        /// </summary>
        new public void Add(TFolderType item)
        {
            base.Add(item);
            ((ICloudComponent)item).Parent = this;
        }

        /// <summary>
        /// Like Add, this hides List.Insert so that the inserted folder is linked back to the
        /// collection.
        /// </summary>
        new public void Insert(int index, TFolderType item)
        {
            base.Insert(index, item);
            ((ICloudComponent)item).Parent = this;
        }

        ICloudStorageFolder ICloudStorageFolderCollection.this[int index]
        {
            get { return (ICloudStorageFolder)this[index]; }
        }
    }
}
