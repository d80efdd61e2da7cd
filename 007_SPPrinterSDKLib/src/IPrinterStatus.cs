/*
 * Declares a dual COM interface for printer status. None of its members has a managed body: the
 * runtime forwards each call to the underlying COM object, strings cross as BSTRs, and results
 * come back through out parameters.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	/// <summary>
	/// For an imported interface, the order in which members are declared fixes their vtable slots.
	/// Reordering them breaks early-bound calls even though the DispId values stay the same.
	/// </summary>
	[ComImport, Guid("FE75C089-7BC8-4187-ACAB-D9B5B9D5B835"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IPrinterStatus {
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SelectPrinter([In, MarshalAs(UnmanagedType.BStr)] string inPrinterIconName);

		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetStatus([MarshalAs(UnmanagedType.BStr)] out string outStatus);

		[DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetPrinterCaps([MarshalAs(UnmanagedType.BStr)] out string outPrinterCaps);

		[DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void GetJobInfo([MarshalAs(UnmanagedType.BStr)] out string outJobInfo);

		[DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Start();

		[DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Stop();

		[DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void SetPollingInterval([In] uint inMillisecs);
	}
}
