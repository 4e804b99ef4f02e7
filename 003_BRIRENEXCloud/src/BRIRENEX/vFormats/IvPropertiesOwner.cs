/*
 * Internal contract exposing a settable vSerializer through the vProperties property.
 */
namespace BRIRENEX.vFormats
{
    internal interface IvPropertiesOwner
    {

        vSerializer vProperties { get; set; }
    }
}
