/*
 * Page format options: ekPF_ScaleToFit is 0, the default, and ekPF_ScaleToFill is 1.
 */
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[Guid("1D2D6665-9336-4983-BB91-9AC0C1ED1064")]
	public enum PageFormatTypeEnum {
		ekPF_ScaleToFit,
		ekPF_ScaleToFill
	}
}
