/*
 * Base for item collections in the Google Drive tree that records its parent and finds the owning
 * GoogleDrive by walking up through parents.
 */
using BRIRENEX.Cloud.Base;

#pragma warning disable CS0108

namespace BRIRENEX.Cloud.GoogleDrive
{
    public abstract class GoogleCollectionBase<T> : CloudCollectionBase<T>, IGoogleDriveComponent, ICloudComponent where T : GoogleItemBase
    {
        private object _parent;

        protected object Parent
        {
            get { return _parent; }
            set
            {
                // The field is written before SetParent runs, so an override sees the new parent.
                _parent = value;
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
                // Each step casts the current parent to IGoogleDriveComponent and moves to its
                // Parent, so every object on the chain below the drive has to implement that
                // interface; reaching null returns null.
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
    }
}
