/*
 * A generic list of cloud objects that makes its own members: Add() and Insert(index) build a new
 * T through a CloudActivator and put it in the list. When the new object is an ICloudComponent,
 * its Parent is set to this list.
 */
using System.Collections.Generic;

namespace BRIRENEX.Cloud.Base
{
    public abstract class CloudCollectionBase<T> : List<T>, ICloudLoadInfo
        where T : class
    {
        protected readonly CloudActivator<T> _cloudActivator = new CloudActivator<T>();

        /// <summary>
        /// Forwards the interface property to the virtual one, so overrides also take effect
        /// through ICloudLoadInfo.
        /// </summary>
        bool ICloudLoadInfo.LoadedFromServer { get { return this.LoadedFromServer; } set { this.LoadedFromServer = value; } }
        public virtual bool LoadedFromServer { set; get; }
        #region Add and Insert are now hidden inorder to work with ICloudCollection<T>

        public T Add()
        {
            var ret = _cloudActivator.GetInstance();
            base.Add(ret);
            //ensure proper parentship chain            
            if (ret is ICloudComponent)
                ((ICloudComponent)ret).Parent = this;
            return ret;
        }

        public T Insert(int index)
        {
            // The instance is created before List.Insert checks the index, so an out-of-range
            // index throws ArgumentOutOfRangeException and the new object is lost.
            var ret = _cloudActivator.GetInstance();
            base.Insert(index, ret);
            //ensure proper parentship chain
            if (ret is ICloudComponent)
                ((ICloudComponent)ret).Parent = this;
            return ret;
        }

        #endregion
    }
}
