/*
 * Common base for Box data objects that links each one into a parent chain. Assigning Parent
 * through ICloudComponent runs the Init hook, and Box walks up that chain to find the owning
 * BoxDrive.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class BoxItembase : IBoxComponent
    {
        #region API
        protected object Parent { get; set; }

        /// <summary>
        /// Init runs on every assignment through the interface, including repeated ones. Setting
        /// the protected Parent directly skips it.
        /// </summary>
        object Base.ICloudComponent.Parent { get { return Parent; } set { Parent = value; ResumeJobs(); } }
        #endregion

        #region Functions
        private void ResumeJobs()
        {
            Init();
        }

        #endregion

        #region References
        protected BoxDrive Box
        {
            get
            {
                // Every ancestor on the way up must implement ICloudComponent, or the cast throws.
                // Null is returned when the chain ends without reaching a BoxDrive.
                for (object ret = Parent; ret != null; ret = ((Base.ICloudComponent)ret).Parent)
                {
                    if (ret is BoxDrive)
                        return (BoxDrive)ret;
                }
                return null;
            }
        }
        BoxDrive IBoxComponent.Box { get { return Box; } }
        #endregion

        #region Events
        protected virtual void Init()
        {

        }
        #endregion

        #region Interface Impl
        void Base.ICloudInitSupport.Init()
        {
            Init();
        }
        #endregion
    }
}
