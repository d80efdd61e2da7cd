/*
 * Layout choices numbered from 0. ONE_UP is an alias that shares value 1 with ekPL_1.
 */
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[Guid("7193516F-1330-4BE1-8CD6-0A05D5F38573")]
	public enum LayoutTypeEnum {
		ekPL_Borderless,
		ekPL_1,
		ekPL_2,
		ekPL_3,
		ekPL_4,
		ekPL_9,
		ekPL_2x2Poster,
		ekPL_3x3Poster,
		ekPL_4x4Poster,
		ONE_UP = ekPL_1
	}
}
