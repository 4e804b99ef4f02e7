/*
 * Value-type, sign, free/busy, image, recurrence, file-encoding and journal enums used by the
 * v-format types.
 */
namespace BRIRENEX.vFormats {
	public enum vValueType {
		/// <summary>
		/// Members up to CardName are powers of two, from 1 to 2^21; later members count up from
		/// 2097153, so they are not single bits and need equality comparison.
		/// </summary>
		Period = 1,
		Boolean = 2,
		CalAddress = 4,
		Data = 8,
		Date = 16,
        DateTime = 32,
		Duration = 64,
		Float = 128,
		Integer = 256,
		Recur = 512,
		Text = 1024,
		Time = 2048,
		Uri = 4096,
		UtcOffset = 8192,
        TextMemo = 16384,
		Organizer = 32768,
		Unknown = 65536,        
		CardPhone = 131072,  // 1 0000 0000 0000 0000 0
        CardEmail = 262144,  // 10 0000 0000 0000 0000 0        
        CardAddress = 524288,  // 100 0000 0000 0000 0000 0        
        Photo = 1048576,  // 1000 0000 0000 0000 0000 0        
        CardName = 2097152,  
        /// <summary>
        /// 2097153 = 2^21 + 1, so a bitwise test for the CardName bit also matches this member and
        /// every later one.
        /// </summary>
        GeoLocation = 2097153,
        TextComma = 2097154,
		vAttendee = 2097155,
		xProp = 2097156,
		Trigger = 2097157,
		DateTimeExtended = 2097158
	}
    public enum vSign {
		MinusSign,
		PlusSign
	}

 	public enum vFreeBusyStatus{
		Free,
		BusyTentative,
		BusyUnavailable,
		Busy
	}

	public enum vFreeBusyType{
		Free,
		Busy,
		BusyUnavailable,
		BusyTentative,
		XName,
	}

	public enum vImageType {
		None,
		Gif,
		Jpeg,
		Png
	}
	
	public enum vCalendarRecurrenceFrequency {
		Secondly,
		Minutely,
		Hourly,
		Daily,
		Monthly,
		Yearly
	}

	public enum vCalendarRecurrenceRuleFrequency {
		Daily,
		Weekly,
		Monthly,
		Quarterly,
		Yearly
	}

	public enum vFileEncoding {
		AutoDetect,
		ExternalUrl,
		Base64
	}

	public enum vJournalStatus {
		Draft,
		Final,
		Cancelled
	}
}
