/*
 * Message-less exception type built on ExceptionBase's parameterless constructor.
 */
namespace BRIRENEX.Cloud.Base
{
/// <summary>
/// Raised when an operation requires the state to be Active
/// </summary>
public class RequiredActiveStateException : ExceptionBase
{
    public RequiredActiveStateException()
    { }
}
}
