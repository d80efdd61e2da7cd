/*
 * Declares a dual COM interface with start, stop and an activity toggle, each forwarded by the
 * runtime to the COM object. With no MarshalAs, the bool uses the COM default of VARIANT_BOOL.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[ComImport, Guid("5E2478E4-9BC9-45D2-952E-1E3258C136FF"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IRemoteControl {
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Start();

		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Stop();

		[DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetActive([In] bool inIsActive);
	}
}
