/*
 * vCard and vCalendar version enums, plus storage-encoding and format-type enums, all implicitly
 * numbered from zero.
 */
namespace BRIRENEX.vFormats {
	public enum vCardVersion {
		vNone,
		v21,
		v30,
		v40
	}

	public enum StorageEncoding {
		AnsiString,
		Utf8,
		Utf7,
		Unicode,
		Utf32
	}

	public enum vFormatType {
		vCalendar,
		vCard
	}
	public enum vCalenderVersion {
		v1,
		v2
	}
}
