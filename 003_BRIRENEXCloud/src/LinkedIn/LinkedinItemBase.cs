/*
 * Base of the LinkedIn data types. Parent links an item to its list, to another item or to the
 * component, so LinkedIn finds the component for the lazy reads (More, Posts, Comments, ...).
 * Init runs on every item read from a reply, nested ones too, once the reply is read.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [Serializable]
    [DataContract]
    public abstract class LinkedinItemBase : ILinkedinComponent
    {
        public object Parent { get; set; }

        protected LinkedIn LinkedIn
        {
            get { return FindLinkedIn(Parent); }
        }

        LinkedIn ILinkedinComponent.LinkedIn
        {
            get { return LinkedIn; }
        }

        /// <summary>
        /// The nearest Person up the parent chain, else the signed-in user.
        /// </summary>
        protected Person Person
        {
            get
            {
                for (object current = Parent; current != null; current = current is ICloudComponent ? ((ICloudComponent)current).Parent : null)
                    if (current is Person)
                        return (Person)current;
                return LinkedIn == null ? null : LinkedIn.UserProfile;
            }
        }

        protected virtual void Init()
        {
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            Init();
        }

        internal static LinkedIn FindLinkedIn(object parent)
        {
            for (object current = parent; current != null; current = current is ICloudComponent ? ((ICloudComponent)current).Parent : null)
                if (current is LinkedIn)
                    return (LinkedIn)current;
            return null;
        }
    }
}
