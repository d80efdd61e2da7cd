/*
 * Photo modes with implicit values: ekPM_Layout is 0 and ekPM_FixedSize is 1.
 */
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[Guid("B2121D2A-36EE-4D9D-8784-73935DC20F82")]
	public enum PhotoModeTypeEnum {
		ekPM_Layout,
		ekPM_FixedSize
	}
}
