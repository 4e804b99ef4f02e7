/*
 * Internal enum of six members, implicitly numbered 0 through 5 in declaration order.
 */
namespace BRIRENEX.vFormats
{
    internal enum BigInteger
    {
        ProcId,
        SourceBundle,
        IsNull,
        Scanned,
        ColorRange,
        ClassMeta
    }
}
