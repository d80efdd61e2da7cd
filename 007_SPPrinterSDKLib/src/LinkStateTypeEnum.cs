/*
 * Link states numbered 0 to 3, with ekLS_None as the zero default.
 */
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[Guid("95ACF0A6-A18E-4482-99A6-23A0BFD81F14")]
	public enum LinkStateTypeEnum {
		ekLS_None,
		ekLS_PTP,
		ekLS_PictBridge,
		ekLS_ImageLink
	}
}
