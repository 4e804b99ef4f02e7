/*
 * Base for single service items, with the same parent link and client lookup as the collection
 * base plus an Init hook. The link lives outside the data contract, so JSON never fills it and it
 * must be set after deserializing.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.OneDrive
{
    [Serializable]
    [DataContract]
    public class LiveItemBase : ILiveComponent, ICloudComponent, ICloudInitSupport
    {
        private object _parent;

        protected object Parent
        {
            set
            {
                this._parent = value;
                // The hook runs after the field is assigned, so overrides already see the new
                // parent.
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
                // The client check comes before the cast, so the client itself need not implement
                // ILiveComponent.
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
        public virtual void Init()
        {
        }
    }
}
