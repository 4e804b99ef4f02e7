/*
 * Base of the LinkedIn lists. Setting Parent also makes the list the parent of each item in it,
 * so the items reach the component through it.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    public abstract class LinkedinCollectionBase<T> : CloudCollectionBase<T>, ILinkedinComponent where T : class
    {
        private object _parent;

        public object Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                foreach (T item in this)
                    if (item is ICloudComponent)
                        ((ICloudComponent)item).Parent = this;
            }
        }

        public MoreDelegate CurrentPalette { get; set; }

        protected LinkedIn LinkedIn
        {
            get { return LinkedinItemBase.FindLinkedIn(Parent); }
        }

        LinkedIn ILinkedinComponent.LinkedIn
        {
            get { return LinkedIn; }
        }

        public virtual void Init()
        {
        }
    }
}
