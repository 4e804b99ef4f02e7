using System.ComponentModel;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Common.AntiFreeze
{
    /// <summary>
    /// Base of the anti-freezes: keeps a program responsive while a component's request runs.
    /// Updating stays true until every BeginUpdate has its EndUpdate.
    /// </summary>
    public abstract class AntiFreezeBase : Component, IAntiFreezeBase
    {
        private int _updateCount;

        public bool ShowWaitingPanel { get; set; }

        protected bool Updating
        {
            get { return _updateCount > 0; }
        }

        protected void BeginUpdate()
        {
            _updateCount++;
        }

        protected void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
        }

        public virtual void DoEvents()
        {
        }

        public virtual void BeginWork(CloudBase parent)
        {
            BeginUpdate();
        }

        public virtual void EndWork(CloudBase parent)
        {
            EndUpdate();
        }

        public virtual void WorkingProgress(HttpWorkType worktype, HttpRequestContext requestcontext, long workcount, long contentlength)
        {
        }
    }
}
