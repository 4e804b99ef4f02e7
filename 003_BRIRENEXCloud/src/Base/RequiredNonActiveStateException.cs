/*
 * Message-less exception type built on ExceptionBase's parameterless constructor.
 */
namespace BRIRENEX.Cloud.Base
{
/// <summary>
/// Raised when an operation requires the state not to be Active
/// </summary>
public class RequiredNonActiveStateException : ExceptionBase
{
    public RequiredNonActiveStateException()
    { }
}
}
