/*
 * Base for Google Drive items: it stores a parent, calls the SetParent hook each time the parent
 * changes, and finds the owning GoogleDrive by following parents upward; Init is a hook that does
 * nothing here.
 */
using System;
using BRIRENEX.Cloud.Base;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable()]
    [DataContract()]
    public abstract class GoogleItemBase : IGoogleDriveComponent, BRIRENEX.Cloud.Base.ICloudComponent, ICloudInitSupport
    {
        private object _parent;

        protected object Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                // Overrides of SetParent run after the field is updated, so they can read the new
                // Parent.
                SetParent();
            }
        }

        #region ICloudComponent Members

        object ICloudComponent.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        #endregion

        #region CloudComponent Members

        GoogleDrive IGoogleDriveComponent.GoogleDrive
        {
            get
            {
                object checkingParent;
                // The walk stops at the first GoogleDrive; null is returned when the chain ends
                // without one.
                for (checkingParent = Parent; checkingParent != null;
                    checkingParent = ((IGoogleDriveComponent)checkingParent).Parent)
                {
                    if (checkingParent is GoogleDrive)
                    {
                        return (GoogleDrive)checkingParent;
                    }
                }
                return null;
            }
        }

        public virtual void SetParent()
        {
        }

        #endregion

        public virtual void Init()
        {
        }
    }
}
