/*
 * Base component holding a flat item list and the open, sync and refresh sequence; subclasses
 * supply Reset, OpenInit and the fill steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Dav
{
    public class DavStorageBase<TItemType> : CloudBase
        where TItemType : CloudStorageItemBase
    {
        protected List<TItemType> _items;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<TItemType> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        protected internal virtual void FillItems()
        {
        }

        public override void Sync()
        {
            Synchronizing = true;
            try
            {
                Refresh();
            }
            finally
            {
                Synchronizing = false;
            }
        }

        /// <summary>
        /// Synchronizing mirrors ForceSynchronize while FillItems(Items) runs and returns to false
        /// afterwards; CalDav and CardDav replace this method.
        /// </summary>
        public override void Refresh()
        {
            Synchronizing = ForceSynchronize;
            try
            {
                FillItems(Items);
            }
            finally
            {
                Synchronizing = false;
            }
        }

        /// <summary>
        /// Both credentials must be non-empty, and an empty string also throws
        /// ArgumentNullException. The component is marked active after Reset and OpenInit have run.
        /// </summary>
        public override void Open()
        {
            if (string.IsNullOrEmpty(Username))
            {
                throw new ArgumentNullException("Username");
            }
            if (string.IsNullOrEmpty(Password))
            {
                throw new ArgumentNullException("Password");
            }
            Reset();
            OpenInit();
            _active = true;
        }

        public override void Close()
        {
            _active = false;
        }

        protected virtual void FillItems(List<TItemType> items)
        {

        }

        protected virtual void DispatchList(CloudStorageItemCollectionBase<TItemType> items)
        {

        }

        protected virtual void DispatchFillList(CloudStorageItemCollectionBase<TItemType> items)
        {

        }

        protected virtual void Clear()
        {

        }
    }
}
