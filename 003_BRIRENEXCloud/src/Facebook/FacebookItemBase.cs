/*
 * Gives each Facebook item an id and a settable parent link. It walks the chain of parents through
 * IFacebookComponent.Parent to find the owning Facebook object and the nearest user profile, page
 * or group. Setting the parent, directly or through ICloudComponent, runs the SetParent hook so
 * subclasses can react.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    [DataContract]
    [System.Serializable]
    public abstract class FacebookItemBase : IFacebookComponent, ICloudComponent
    {
        [DataMember(Name = "id")]
        public virtual string Id { get; set; }

        object _parent;
        protected object Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                SetParent();
            }
        }

        protected virtual void SetParent()
        {
        }

        object ICloudComponent.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        protected Facebook Facebook
        {
            get
            {
                // Every object on the chain before a Facebook instance must implement
                // IFacebookComponent, or the cast throws InvalidCastException; a chain that ends
                // in null yields null.
                for (object c = Parent; c != null; c = ((IFacebookComponent)c).Parent)
                {
                    if (c is Facebook)
                    {
                        return (Facebook)c;
                    }
                }
                return null;
            }
        }

        Facebook IFacebookComponent.Facebook
        {
            get { return Facebook; }
        }

        public string ParentId
        {
            get
            {
                var parent = ObjectScopeParent;
                if (parent is Page) return ((Page)parent).Id;
                if (parent is UserProfile) return ((UserProfile)parent).Id;
                if (parent is Group) return ((Group)parent).Id;
                return null;
            }
        }

        public FacebookItemBase BaseParent
        {
            get
            {
                // Goes exactly three levels up; a null or non-component link along the way throws
                // rather than returning null.
                return (FacebookItemBase) ((IFacebookComponent) ((IFacebookComponent) Parent).Parent).Parent;
            }
        }

        public FacebookItemBase ObjectScopeParent
        {
            get
            {
                // Returns the nearest ancestor that is a UserProfile, Page or Group, and ParentId
                // gives that ancestor's Id.
                for (var c = Parent; c != null; c = ((IFacebookComponent)c).Parent)
                {
                    if (c is UserProfile)
                    {
                        return (FacebookItemBase)c;
                    }
                    if (c is Page)
                    {
                        return (FacebookItemBase)c;
                    }
                    if (c is Group)
                    {
                        return (FacebookItemBase)c;
                    }
                }
                return null;
            }
        }
    }
}
