/*
 * Cursor-driven collection of JobBookmark items, paged with the inherited Next, Prior and More.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    public class JobBookmarkCollection : LinkedInCursroredCollection<JobBookmark>
    {
    }
}
