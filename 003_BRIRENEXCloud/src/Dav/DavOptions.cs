/*
 * Abstract option set for WebDAV sources, adding the supported levels and report types; its XML
 * dispatch hook does nothing here.
 */
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Exceptions;

namespace BRIRENEX.Cloud.Dav
{
    public abstract class DavOptions : CloudOptions
    {
        public SupportedLevels SupportedLevels { get; set; }
        public DavReportTypes ReportTypes { get; internal set; }

        public virtual void DispatchDavOptions(string xmlData)
        {
        }
    }
}
