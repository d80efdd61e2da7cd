/*
 * Declares a dual COM interface with two report methods, each taking one BSTR named as XML data,
 * plus Start and Stop. The runtime forwards all of them to the COM object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[ComImport, Guid("5A0B212A-42CE-49CC-9E09-C42C88623066"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IStatusMonitorNotify {
		/// <summary>
		/// DispIds run from 1 to 4 in declaration order. Late-bound callers resolve members by
		/// these numbers, while early-bound callers resolve them by slot position.
		/// </summary>
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ReportErrors([In, MarshalAs(UnmanagedType.BStr)] string inXmlData);

		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ShowNotification([In, MarshalAs(UnmanagedType.BStr)] string inXmlData);

		[DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Start();

		[DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Stop();
	}
}
