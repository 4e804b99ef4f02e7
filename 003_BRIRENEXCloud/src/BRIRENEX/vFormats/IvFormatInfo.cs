/*
 * Internal read-only view of a format: its version number, a QueryConstants value, and its
 * vFormatType.
 */
namespace BRIRENEX.vFormats {
	internal interface IvFormatInfo {
		int FormatVersion { get; }
		QueryConstants QueryConstant { get; }
		vFormatType FormatType { get; }

	}
}
