/*
 * Visibility and availability enums whose EnumMember values name their strings, e.g. Public is
 * marked normal and OutOfOffice is marked oof.
 */
namespace BRIRENEX.Cloud.LiveCalendar {
	public enum Visibility {
		[System.Runtime.Serialization.EnumMember(Value = "normal")]
		Public,
		[System.Runtime.Serialization.EnumMember(Value = "private")]
		Private
	}

	public enum Availability {
		[System.Runtime.Serialization.EnumMember(Value = "free")]
		Free,
		[System.Runtime.Serialization.EnumMember(Value = "busy")]
		Busy,
		[System.Runtime.Serialization.EnumMember(Value = "tentative")]
		Tentative,
		[System.Runtime.Serialization.EnumMember(Value = "oof")]
		OutOfOffice
	}
}
