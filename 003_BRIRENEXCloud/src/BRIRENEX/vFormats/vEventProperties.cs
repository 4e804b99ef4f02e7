/*
 * Calendar event enums: vEventCategory is a bit-flag set, and every other enum here is plain,
 * numbered from zero in declaration order.
 */
using System;

namespace BRIRENEX.vFormats {
	/// <summary>
	/// Each category is a distinct bit, so Business|Meeting = 2 + 16 = 18 holds two categories in
	/// one value.
	/// </summary>
	[Flags()]
	public enum vEventCategory {
		None = 0,
		Appointment = 1,
		Business = 2,
		Education = 4,
		Holiday = 8,
		Meeting = 16,
		Miscellaneous = 32,
		Personal = 64,
		Phonecall = 128,
		SickDay = 256,
		SpecialOccasion = 512,
		Travel = 1024,
		Vacation = 2048
	}

	public enum vRecurringClass {		
		Public,
		Private,
		Confidential
	}

	public enum vEventCuType {
		Individual,
		Group,
		Resource,
		Room,
		Unknown
	}

	public enum vEventParticipationStatus {
		NeedsAction,
		Accepted,
		Declined,
		Tentative,
		Delegated,
		xName,
		ianaToken
	}

	/// <summary>
	/// Numbered from zero, so Accepted is the default value of an unassigned vEventStatus.
	/// </summary>
	public enum vEventStatus {
		Accepted,
		NeedsAction,
		Sent,
		Tentative,
		Confirmed,
		Declined,
		Completed,
		Delegated
	}

	public enum vEventProperty {
		DTStart,
		DTEnd,
		Status,
		Priority,
		Summary,
		Transp,
		Description,
		URL,
		UID,
		Location,
		Class,
		Categories,
		Resources,
		Recurrency
	}

	public enum vEventTransp {
		Opaque,
		Transparent
	}
}
