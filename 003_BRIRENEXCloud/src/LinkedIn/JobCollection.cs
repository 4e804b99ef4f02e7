/*
 * Cursor-driven collection of Job items, paged with the inherited Next, Prior and More.
 */
namespace BRIRENEX.Cloud.LinkedIn
{
    public class JobCollection : LinkedInCursroredCollection<Job>
    {
    }
}
