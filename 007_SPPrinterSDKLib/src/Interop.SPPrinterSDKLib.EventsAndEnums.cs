namespace SPPrinterSDKLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    // The parts of the type library that the callers use and that Interop.SPPrinterSDKLib.cs
    // and IPrinterCommand.cs lack: the event interfaces (IIDs as the providers ask for them),
    // their delegates, IUtilities, the coclass interface MonitorData and the enums the
    // IPrinterCommand methods take.

    [ComImport()]
    [Guid("64D3B6C2-B1FE-4FCC-9E72-96BEA2A894A1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _IPrinterStatusEvents {
        /// <summary>
        /// These are dispatch interfaces: the provider calls by DispId, so the numbers, not the
        /// member order, must match the type library.
        /// </summary>
        [DispId(1)]
        void OnStatusChanged([In, MarshalAs(UnmanagedType.BStr)] string inStr);
        [DispId(2)]
        void OnPrinterCapsChanged([In, MarshalAs(UnmanagedType.BStr)] string inStr);
        [DispId(3)]
        void OnJobInfoChanged([In, MarshalAs(UnmanagedType.BStr)] string inStr);
    }

    [ComImport()]
    [Guid("12F72022-4F15-40E5-9CE9-86B31EA0CD6A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _IStatusMonitorNotifyEvents {
        [DispId(1)]
        void OnErrorNotify([In, MarshalAs(UnmanagedType.BStr)] string inStr);
        [DispId(2)]
        void OnShowNotification([In, MarshalAs(UnmanagedType.BStr)] string inStr);
    }

    [ComImport()]
    [Guid("7054AE73-EB03-4AC7-A479-6110A5E2271A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _IRemoteControlEvents {
        /// <summary>
        /// The sink fills outResult for the caller.
        /// </summary>
        [DispId(1)]
        void RemoteChannelNotify([In, MarshalAs(UnmanagedType.BStr)] string inStr, ref uint outResult);
    }

    [ComImport()]
    [Guid("8AEEC49C-3F1C-4DDF-88B1-938CDED9AE73")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _IMonitorDataEvents {
        /// <summary>
        /// Both arguments are by reference; the handler may replace inObj as well as set outObj.
        /// </summary>
        [DispId(1)]
        void SendCmd(ref object inObj, ref object outObj);
        [DispId(2)]
        void GetStatus(uint inParam, ref object outObj);
    }

    public delegate void _IPrinterStatusEvents_OnStatusChangedEventHandler(string inStr);
    public delegate void _IPrinterStatusEvents_OnPrinterCapsChangedEventHandler(string inStr);
    public delegate void _IPrinterStatusEvents_OnJobInfoChangedEventHandler(string inStr);
    public delegate void _IStatusMonitorNotifyEvents_OnErrorNotifyEventHandler(string inStr);
    public delegate void _IStatusMonitorNotifyEvents_OnShowNotificationEventHandler(string inStr);
    /// <summary>
    /// The delegates take out where the interfaces take ref, so every handler must assign the
    /// result before returning.
    /// </summary>
    public delegate void _IRemoteControlEvents_RemoteChannelNotifyEventHandler(string inStr, out uint outResult);
    public delegate void _IMonitorDataEvents_SendCmdEventHandler(ref object inObj, out object outObj);
    public delegate void _IMonitorDataEvents_GetStatusEventHandler(uint inParam, out object outObj);

    // The source interfaces as the event providers implement them: one add and one remove
    // accessor method per event.
    public interface _IPrinterStatusEvents_Event {
        /// <summary>
        /// One add_ and one remove_ per event, named after the event in the matching dispinterface.
        /// </summary>
        void add_OnStatusChanged(_IPrinterStatusEvents_OnStatusChangedEventHandler handler);
        void remove_OnStatusChanged(_IPrinterStatusEvents_OnStatusChangedEventHandler handler);
        void add_OnPrinterCapsChanged(_IPrinterStatusEvents_OnPrinterCapsChangedEventHandler handler);
        void remove_OnPrinterCapsChanged(_IPrinterStatusEvents_OnPrinterCapsChangedEventHandler handler);
        void add_OnJobInfoChanged(_IPrinterStatusEvents_OnJobInfoChangedEventHandler handler);
        void remove_OnJobInfoChanged(_IPrinterStatusEvents_OnJobInfoChangedEventHandler handler);
    }

    public interface _IStatusMonitorNotifyEvents_Event {
        void add_OnErrorNotify(_IStatusMonitorNotifyEvents_OnErrorNotifyEventHandler handler);
        void remove_OnErrorNotify(_IStatusMonitorNotifyEvents_OnErrorNotifyEventHandler handler);
        void add_OnShowNotification(_IStatusMonitorNotifyEvents_OnShowNotificationEventHandler handler);
        void remove_OnShowNotification(_IStatusMonitorNotifyEvents_OnShowNotificationEventHandler handler);
    }

    public interface _IRemoteControlEvents_Event {
        void add_RemoteChannelNotify(_IRemoteControlEvents_RemoteChannelNotifyEventHandler handler);
        void remove_RemoteChannelNotify(_IRemoteControlEvents_RemoteChannelNotifyEventHandler handler);
    }

    public interface _IMonitorDataEvents_Event {
        void add_SendCmd(_IMonitorDataEvents_SendCmdEventHandler handler);
        void remove_SendCmd(_IMonitorDataEvents_SendCmdEventHandler handler);
        void add_GetStatus(_IMonitorDataEvents_GetStatusEventHandler handler);
        void remove_GetStatus(_IMonitorDataEvents_GetStatusEventHandler handler);
    }

    // The finalizer halves of the event providers: Dispose calls Finalize, which unadvises every
    // sink still registered and releases the connection point.
    internal sealed partial class _IPrinterStatusEvents_EventProvider {
        /// <summary>
        /// Sets the point to null after releasing it, so a second call finds null in Release and
        /// does nothing.
        /// </summary>
        private void Finalize() {
            // m_dwCookie names the field on each sink helper that holds its advise cookie.
            EventProviderCleanup.Release(m_ConnectionPoint, m_aEventSinkHelpers, "m_dwCookie");
            m_ConnectionPoint = null;
        }
    }

    internal sealed partial class _IStatusMonitorNotifyEvents_EventProvider {
        private void Finalize() {
            EventProviderCleanup.Release(m_ConnectionPoint, m_aEventSinkHelpers, "m_dwCookie");
            m_ConnectionPoint = null;
        }
    }

    internal sealed partial class _IRemoteControlEvents_EventProvider {
        private void Finalize() {
            EventProviderCleanup.Release(m_ConnectionPoint, m_aEventSinkHelpers, "m_dwCookie");
            m_ConnectionPoint = null;
        }
    }

    internal sealed partial class _IMonitorDataEvents_EventProvider {
        private void Finalize() {
            EventProviderCleanup.Release(m_ConnectionPoint, m_aEventSinkHelpers, "m_dwCookie");
            m_ConnectionPoint = null;
        }
    }

    internal static class EventProviderCleanup {
        /// <summary>
        /// A null point means nothing was advised, so there is nothing to do. Otherwise each sink's
        /// cookie is read by reflection, so cookieField must name a public field holding an int, or
        /// the read or the unboxing throws.
        /// </summary>
        internal static void Release(System.Runtime.InteropServices.ComTypes.IConnectionPoint point, System.Collections.ArrayList sinks, string cookieField) {
            if (point == null) {
                return;
            }
            // A null sink list skips straight to releasing the point; the list itself is left as
            // it is.
            if (sinks != null) {
                foreach (object sink in sinks) {
                    // An Unadvise that fails throws out of the loop, leaving later sinks advised
                    // and the point unreleased.
                    point.Unadvise((int)sink.GetType().GetField(cookieField).GetValue(sink));
                }
            }
            // ReleaseComObject applies only to runtime-callable wrappers; a managed implementation
            // is skipped here, since the call would throw.
            if (Marshal.IsComObject(point)) {
                Marshal.ReleaseComObject(point);
            }
        }
    }

    /// <summary>
    /// The printer SDK's utility interface; the same class as IPrinterCommand gives it. Its IID is
    /// not in the imported files, so it carries one of our own.
    /// </summary>
    [ComImport()]
    [Guid("0D6F3E5A-7C41-4B8E-9E2A-3B57C1A4D902")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IUtilities {
        /// <summary>
        /// With no InterfaceType the interface is dual, so member order is its vtable order and
        /// must stay as it is.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetStatusMonitorExe([MarshalAs(UnmanagedType.BStr)] out string outPath);

        /// <summary>
        /// ioPortName goes in and comes back, possibly changed.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AddNetPort([In, MarshalAs(UnmanagedType.BStr)] string inAddress, [In] uint inPortNumber, [MarshalAs(UnmanagedType.BStr)] ref string ioPortName);

        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AddDriverInstance([In, MarshalAs(UnmanagedType.BStr)] string inPrinterIconName, [In, MarshalAs(UnmanagedType.BStr)] string inINFFileName, [In, MarshalAs(UnmanagedType.BStr)] string inModelName, [In, MarshalAs(UnmanagedType.BStr)] string inPortName, [In] bool inSetAsDefaultPrinter);
    }

    /// <summary>
    /// CoClass lets new MonitorData() create a MonitorDataClass; through _IMonitorDataEvents_Event
    /// the interface also carries the SendCmd and GetStatus accessors.
    /// </summary>
    [ComImport()]
    [Guid("69711760-5C7A-4FD9-831E-21E58C4CB457")]
    [CoClass(typeof(MonitorDataClass))]
    public interface MonitorData : IMonitorData, _IMonitorDataEvents_Event {
    }

    // The enums the IPrinterCommand methods take, in the value order of the printer's own
    // (BRADERIA5000*) enums in Inkjet.Hardware.
    public enum TAMTypeEnum {
        Disabled = 0,
        Enabled = 1,
        /// <summary>
        /// Ans shares the value 1 with Enabled, so converting 1 to text may give either name.
        /// </summary>
        Ans = Enabled,
    }

    public enum WirelessRegionTypeEnum {
    }

    public enum WirelessModeTypeEnum {
        Standard = 0,
        Advanced = 1,
    }

    public enum WirelessAuthTypeEnum {
        Open = 0,
        Shared = 1,
    }

    public enum WirelessSecurityTypeEnum {
        None = 0,
        WEP64 = 1,
        WEP128 = 2,
        WPA_PSK_TKIP_And_AES = 3,
        WPA2_PSK_TKIP_And_AES = 4,
    }

    public enum ViewFilesByTypeEnum {
    }

    public enum RestoreDefaultsTypeEnum {
        All = 0,
        Network = 1,
    }

    public enum ScanWhatTypeEnum {
        Document = 0,
        Picture = 1,
    }

    /// <summary>
    /// The default value 0 has no name here.
    /// </summary>
    public enum ScanToTypeEnum {
        CardReader = 2,
    }

    /// <summary>
    /// Only 3, 5 and 7 are named; other values still cast to the type and print as numbers.
    /// </summary>
    public enum WirelessStateTypeEnum {
        WSTConnected = 3,
        WSTSleeping = 5,
        WSTConfigFail = 7,
    }
}

namespace SPPrinterSDKLib
{
    using System.Runtime.CompilerServices;

    // The event accessors of the coclass, implemented by the runtime like its other members.
    public partial class MonitorDataClass {
        /// <summary>
        /// Bodies come from the runtime, like the rest of the coclass; the names must match the
        /// interface's add_ and remove_ methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void add_SendCmd(_IMonitorDataEvents_SendCmdEventHandler handler);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void remove_SendCmd(_IMonitorDataEvents_SendCmdEventHandler handler);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void add_GetStatus(_IMonitorDataEvents_GetStatusEventHandler handler);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void remove_GetStatus(_IMonitorDataEvents_GetStatusEventHandler handler);
    }
}
