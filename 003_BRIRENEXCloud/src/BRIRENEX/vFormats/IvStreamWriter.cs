/*
 * Implementers append their output to a supplied StringBuilder for a given format type and
 * version.
 */
using System.Text;

namespace BRIRENEX.vFormats {
	public interface IvStreamWriter {
		void AppendToStringBuilder(System.Text.StringBuilder sb, vFormatType formatType, int formatVersion);
		bool IsComponent();
	}
}
