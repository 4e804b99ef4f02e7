/*
 * Exception type with no message of its own, built through ExceptionBase's parameterless
 * constructor.
 */
namespace BRIRENEX.Cloud.Base
{
/// <summary>
/// This error is returned when a post cannot be carried out because a required
/// item (such as a folder failed to save first.)
/// </summary>
public class NotSavedException : ExceptionBase
{
    public NotSavedException()
    { }
}
}
