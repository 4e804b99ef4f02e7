/*
 * Two day enums with identical bit values; only vDaysOfWeek is marked [Flags] and declares None =
 * 0.
 */
using System;

namespace BRIRENEX.vFormats {
	public enum vDayOfWeek {
		SU = 1,
		MO = 2,
		TU = 4,
		WE = 8,
		TH = 16,
		FR = 32,
		SA = 64
	}

    [Flags]
    public enum vDaysOfWeek {
		None = 0,
		SU = 1,
		MO = 2,
		TU = 4,
		WE = 8,
		TH = 16,
		FR = 32,
		SA = 64
	}
}
