/*
 * Lets pending WPF dispatcher work run from inside a long operation, serving as the DoEvents step
 * of the anti-freeze base class; the begin, end and progress hooks do nothing.
 */
using System.Windows;
using System.Windows.Threading;
using BRIRENEX.Cloud.Base;
using System.Drawing;

namespace BRIRENEX.Common.AntiFreeze
{
    [ToolboxBitmap(typeof(WpfAntiFreeze))]
    public class WpfAntiFreeze : AntiFreezeBase
    {
        
        /// <summary>
        /// Pushes a nested frame and queues, at Background priority, a callback that ends it; work
        /// queued at higher priorities, such as input and rendering, runs first, then the frame
        /// exits and control returns here.
        /// </summary>
        public static void DoWpfEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherOperation exitOperation = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, ExitFrameCallback, frame);
            Dispatcher.PushFrame(frame);
            if (exitOperation.Status != DispatcherOperationStatus.Completed)
            {
                exitOperation.Abort();
            }
        }

        private static DispatcherOperationCallback ExitFrameCallback = new DispatcherOperationCallback(ExitFrame);

        private static object ExitFrame(object frameObject)
        {
            DispatcherFrame frame = frameObject as DispatcherFrame;
            frame.Continue = false;
            return null;
        }

        public override void DoEvents()
        {
            DoWpfEvents();
        }

        public override void BeginWork(CloudBase parent)
        {
        }

        public override void EndWork(CloudBase parent)
        {
        }

        public override void WorkingProgress(HttpWorkType worktype, HttpRequestContext requestcontext, long workcount, long contentlength)
        {
        }
    }
}
