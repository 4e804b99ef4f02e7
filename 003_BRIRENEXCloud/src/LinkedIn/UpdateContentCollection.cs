/*
 * Cursor-driven collection of UpdateContent items, paged with the inherited Next, Prior and More.
 */
namespace BRIRENEX.Cloud.LinkedIn
{
    public class UpdateContentCollection : LinkedInCursroredCollection<UpdateContent>
    {
    }
}
