/*
 * Tray states numbered 0 to 3, where ekPT_NotPresent is the zero default.
 */
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[Guid("A609D4C2-A7C5-4D01-963A-3E8D3EFAA851")]
	public enum PhotoTrayTypeEnum {
		ekPT_NotPresent,
		ekPT_Engaged,
		ekPT_Disengaged,
		ekPT_Automatic
	}
}
