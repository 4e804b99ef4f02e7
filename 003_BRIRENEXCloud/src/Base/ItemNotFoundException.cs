/*
 * Exception type that carries only a caller-supplied message through ExceptionBase.
 */
namespace BRIRENEX.Cloud.Base
{
/// <summary>
/// Represents an item not being found
/// </summary>
public class ItemNotFoundException : ExceptionBase
{
    public ItemNotFoundException(string message) 
        : base(message)
    {
    }
}
}
