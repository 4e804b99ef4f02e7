/*
 * Base for collections of service items that link into a chain of parents leading back to the
 * owning client. Setting Parent stores the link and then runs the SetParent hook, and the OneDrive
 * view walks up that chain to find the client.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.OneDrive
{
    public abstract class LiveCollectionBase<T> : CloudCollectionBase<T>, ILiveComponent, ICloudComponent where T : LiveItemBase
    {
        private object _parent;

        protected object Parent
        {
            set
            {
                this._parent = value;
                this.SetParent();
            }
            get
            {
                return this._parent;
            }
        }
        object ICloudComponent.Parent
        {
            set
            {
                this.Parent = value;
            }
            get
            {
                return this.Parent;
            }
        }
        OneDrive ILiveComponent.OneDrive
        {
            get
            {
                // Climbs one Parent at a time. Each ancestor below the client must implement
                // ILiveComponent, or the cast throws. Returns null when the chain ends without a
                // OneDrive.
                for (object obj = this.Parent; obj != null; obj = ((ILiveComponent)obj).Parent)
                {
                    if (obj is OneDrive)
                    {
                        return (OneDrive)obj;
                    }
                }
                return null;
            }
        }
        public virtual void SetParent()
        {
        }
    }
}
