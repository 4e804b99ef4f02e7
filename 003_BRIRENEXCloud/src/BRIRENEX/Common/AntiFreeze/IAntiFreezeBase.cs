/*
 * Interface for pumping events, showing a waiting panel, marking work begin and end for a
 * CloudBase parent, and reporting HTTP progress counts.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Common.AntiFreeze
{
    public interface IAntiFreezeBase
    {
        bool ShowWaitingPanel { get; set; }
        void DoEvents();
        void BeginWork(CloudBase parent);
        void EndWork(CloudBase parent);
        void WorkingProgress(HttpWorkType worktype, HttpRequestContext requestcontext, long workcount, long contentlength);
    }
}
