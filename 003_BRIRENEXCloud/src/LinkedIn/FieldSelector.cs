/*
 * The profile fields a LinkedIn component asks for (LinkedIn.ProfileFields).
 */
namespace BRIRENEX.Cloud.LinkedIn
{
    public class FieldSelector
    {
    }
}
