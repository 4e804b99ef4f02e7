/*
 * Keeps a parent reference for a collection and finds its owning Facebook by walking up the
 * parents. Setting the parent through ICloudComponent also points each IFacebookComponent child at
 * this collection, so the children reach the same Facebook through it.
 */
using BRIRENEX.Common;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    public abstract class FacebookCollectionNormalBase<T> : CloudCollectionBase<T>,IFacebookComponent, ICloudComponent where T :class 
    {
        protected internal object Parent
        {
            get;
            set;
        }

        object ICloudComponent.Parent
        {
            get
            {
                return Parent;
            }

            set
            {
                Parent = value;
                // Runs only through this interface setter; assigning the protected Parent directly
                // leaves the children unchanged.
                SetChildrenParent();
            }
        }

        private void SetChildrenParent()
        {
            foreach (var item in this)
            {
                if (item is IFacebookComponent)
                {
                    (item as IFacebookComponent).Parent = this;
                }
            }
        }

        protected Facebook Facebook
        {
            get
            {
                object parent = Parent;
                while (parent != null)
                {
                    if (parent is Facebook)
                    {
                        return (Facebook)(parent);
                    }
                    parent = (parent as IFacebookComponent).Parent;
                }

                // Reached when the chain of parents ends without a Facebook, such as when Parent
                // is unset.
                return null;
            }
        }

        Facebook IFacebookComponent.Facebook
        {
            get
            {
                return Facebook;
            }
        }
    }
}
