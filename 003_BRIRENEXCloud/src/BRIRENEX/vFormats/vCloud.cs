/*
 * Delegate that returns an object for a named property of a vTypeBase value.
 */
namespace BRIRENEX.vFormats
{
    public delegate object PropertyValueProvider(vTypeBase value, string propertyName);
}
