/*
 * Internal enum with six members, implicitly numbered 0 through 5.
 */
namespace BRIRENEX.vFormats {
	internal enum QueryConstants
	{
		Document,
		GreenChannel,
		Stamps,
		ManagedMask,
		PaddingPattern,
		ReadType
	}
}
