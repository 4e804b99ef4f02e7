/*
 * Per-property settings: required, fill-if-empty, order, text, multi-line and property name; only
 * IsIterative is read-only.
 */
namespace BRIRENEX.vFormats {
	public interface IvType{
		bool Required { get; set; }
		bool FillIfEmpty { get; set; }
		int Order { get; set; }
		bool IsIterative { get; }
		string Text { get; set; }
		bool IsMultiLine { get; set; }
		string PropertyName { get; set; }
	}
}
