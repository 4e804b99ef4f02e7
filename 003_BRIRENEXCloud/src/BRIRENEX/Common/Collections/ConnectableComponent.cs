using System.ComponentModel;

namespace BRIRENEX.Common.Collections
{
    /// <summary>
    /// A component that can pass notifications to other objects.
    /// </summary>
    public class ConnectableComponent : Component
    {
        public new virtual void Dispose()
        {
            base.Dispose();
        }

        public virtual void Notify(object sender, string message, object values)
        {
        }

        public virtual void GetNotify(object sender, string message, object values)
        {
        }
    }
}
