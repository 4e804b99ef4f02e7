/*
 * Flags enum with two bits, so Internet|Pref combines to 3.
 */
using System;

namespace BRIRENEX.vFormats {
    [Flags]
	public enum vEmailType {
		Internet = 1,
		Pref = 2
	}
}
