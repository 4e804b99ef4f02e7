/*
 * Cursor-backed collection of Activity items; it adds no members of its own.
 */
namespace BRIRENEX.Cloud.LinkedIn
{
    public sealed class ActivityCollection : LinkedInCursroredCollection<Activity>
    {
    }
}
