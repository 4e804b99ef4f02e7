/*
 * Flags enum where each type is one bit, so types combine, e.g. Home|Pref = 1 + 128 = 129.
 */
using System;

namespace BRIRENEX.vFormats {
	[Flags()]
	public enum vAddressType {
		None = 0,
		Home = 1,
		Work = 2,
		Internet = 4,
		Intl = 8,
		Postal = 16,
		Parcel = 32,
		Other = 64,
		Pref = 128
	}
}
