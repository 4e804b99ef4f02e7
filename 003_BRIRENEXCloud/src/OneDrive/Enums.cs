/*
 * OneDrive enums: OnedriveItemType and Permission are bit flags, and the others are plain enums
 * numbered from zero.
 */
using System;

namespace BRIRENEX.Cloud.OneDrive{
	public enum ImageType {
		Unknown,
		Full,
		Normal,
		Album,
		Small
	}

	public enum EventAvailability {
		Free,
		Busy,
		Tentative,
		OutOfOffice,
		None
	}

	public enum CalendarPermissions {
		FreeBusy,
		LimitedDetails,
		Read,
		ReadWrite,
		CoOwoner,
		Owner,
		Unknown
	}
 
	public enum UserPhotoSize{
		Small,
		Medium,
		Large
	}

	/// <summary>
	/// Item kinds combine, e.g. Folders|Photos = 4 + 8 = 12 selects both.
	/// </summary>
	[Flags]
	public enum OnedriveItemType {
		Albums = 1,
		Audio = 2,
		Folders = 4,
		Photos = 8,
		Videos = 16
	}

	/// <summary>
	/// Each permission is one bit, so a requested set is the sum of its bits, e.g. Emails|Photos =
	/// 256 + 4096 = 4352.
	/// </summary>
	[Flags]
	public enum Permission {
		BirthDay = 1,
		Calendars = 2,
		CalendarsUpdate = 4,
		ContactsBirthDay = 8,
		ContactsCreate = 16,
		ContactsCalendars = 32,
		CotnactsPhotos = 64,
		ContactsSkydrive = 128,
		Emails = 256,
		EventsCreate = 512,
		IMap = 1024,
		PhoneNumbers = 2048,
		Photos = 4096,
		PostalAddresses = 8192,
		Share = 16384,
		OneDrive = 32768,
		OneDriveUpdate = 65536,
		WorkProfile = 131072,
		ContactsPhotos = 262144
	}

	/// <summary>
	/// True = 0, so the default OverwriteType is True, not False.
	/// </summary>
	public enum OverwriteType {
		True,
		False,
		ChooseNewFilename
	}

	public enum VisibilityType {
		Unknown,
		Public,
		Private
	}

	public enum Locale {
		Default,
		English,
		Dutch,
		German,
		French,
		Spanish,
		Italian,
		Portuguese,
		Greek,
		Danish,
		Russian,
		Romanian,
		Swedish,
		Finnish,
		Turkish,
		Japanese
	}
}
