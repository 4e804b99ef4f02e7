/*
 * Serves as the base for Twitter components, which find the Twitter client and the owning User by
 * walking up Parent links and casting each link to ITwitterComponent.
 */
namespace BRIRENEX.Cloud.Twitter
{
    #region Namespaces.

    using global::BRIRENEX.Cloud.Base;
    using System;
    using System.Runtime.Serialization;

    #endregion
    /// <summary>
    /// Base class of Twitter component class.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class TwitterItemBase : ITwitterComponent, ICloudComponent
    {
        #region Protected Properties.
        protected object Parent { get; set; }

        object ICloudComponent.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        protected Twitter Twitter
        {
            get
            {
                // The walk stops at the first Twitter ancestor and returns null if the chain ends
                // without one; a link that is not an ITwitterComponent throws on the cast.
                for (object current = Parent; current != null; current = ((ITwitterComponent)current).Parent)
                    if (current is Twitter)
                        return (Twitter)current;

                return null;
            }
        }

        protected User Profile
        {
            get
            {
                // The walk starts at Parent, so for Statuses it returns the User passed to its
                // constructor.
                for (object current = Parent; current != null; current = ((ITwitterComponent)current).Parent)
                    if (current is User)
                        return (User)current;
                return null;
            }
        }

        Twitter ITwitterComponent.Twitter { get { return Twitter; } }

        #endregion
    }
}
