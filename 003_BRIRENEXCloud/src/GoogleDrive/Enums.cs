/*
 * Google Drive enums for MIME categories, roles, kinds, account types, upload modes, visibility
 * and locale, all numbered from zero.
 */
namespace BRIRENEX.Cloud.GoogleDrive {
	public enum SupportedMimeTypes {
		Audio,
		Document,
		Drawing,
		File,
		Folder,
		Form,
		FusionTable,
		Photo,
		Presentation,
		Script,
		Sites,
		SpreadSheet,
		Unknown,
		Video
	}

	public enum GoogleDriveRole {
		Owner,
		Reader,
		Writer,
		None
	}

	public enum GoogleDriveKind {
		None,
		Drive,
		Permission
	}

	public enum GoogleAccountType {
		User,
		Group,
		Domain,
		Anyone
	}

	public enum UploadType {
		Media,
		MultiPart,
		Resumable
	}

	public enum FileVisibility {
		Default,
		Private
	}

	/// <summary>
	/// Default is 0, so an unassigned Locale reads as Default.
	/// </summary>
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
