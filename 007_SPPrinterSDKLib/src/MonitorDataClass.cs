/*
 * Exposes a creatable COM class whose three methods are runtime-implemented calls into the COM
 * object registered under the class Guid. Constructing it with new activates that object, and
 * SendRemoteCmd returns its numeric result through an out parameter.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SPPrinterSDKLib {

	[ComImport, ClassInterface(ClassInterfaceType.None), Guid("DCE9E4F4-6801-4BC8-9450-3002FA63ED2F"), ComSourceInterfaces("SPPrinterSDKLib._IMonitorDataEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public partial class MonitorDataClass : IMonitorData, MonitorData, _IMonitorDataEvents_Event {
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Start([In, MarshalAs(UnmanagedType.BStr)] string inChannelName);

		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Stop();

		[DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SendRemoteCmd([In, MarshalAs(UnmanagedType.BStr)] string inCmd, out uint outResult);
	}
}
