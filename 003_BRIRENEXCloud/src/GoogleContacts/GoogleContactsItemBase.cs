/*
 * Lets contact items link to the object that holds them and find the GoogleContacts object at the
 * top of that chain. Parent is set through the interface. The GoogleContacts lookup walks the
 * Parent links upward until it meets a GoogleContacts instance.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public abstract class GoogleContactsItemBase : IGoogleContactsComponent
    {
        protected object Parent
        {
            get;
            set;
        }

        object IGoogleContactsComponent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        protected GoogleContacts GoogleContacts
        {
            get
            {
                object obj = Parent;
                // Every ancestor that is not a GoogleContacts must implement
                // IGoogleContactsComponent, or the cast throws. A chain with no GoogleContacts
                // returns null.
                while (obj != null)
                {
                    if (obj is GoogleContacts)
                    {
                        return (GoogleContacts)obj;
                    }
                    obj = ((IGoogleContactsComponent)obj).Parent;
                }
                return null;
            }
        }

        GoogleContacts IGoogleContactsComponent.GoogleContacts
        {
            get
            {
                return GoogleContacts;
            }
        }
    }
}
