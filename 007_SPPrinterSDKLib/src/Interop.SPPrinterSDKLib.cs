/*
 * Bridges COM connection-point events from the printer SDK to .NET delegates, and declares the
 * SDK's enums and the IMonitorData interface. Each EventProvider wraps an object that is cast to
 * IConnectionPointContainer. On the first add_ call it looks up one connection point by interface
 * ID. Each add_ call makes a new SinkHelper, registers it with Advise and keeps it, with its
 * cookie, in a list. The COM source then calls the helper's interface methods, and the helper
 * forwards them to whichever delegate it holds. A remove_ call unregisters the first matching
 * helper, and removing the last one releases the connection point.
 */
namespace SPPrinterSDKLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Sink object that the COM source calls back through the _IStatusMonitorNotifyEvents
    /// interface. ClassInterfaceType.None means COM only sees the implemented event interface, not
    /// a generated class interface. Each instance is made for a single subscription, so at most one
    /// of its two delegate fields is set. Calls for the other event reach this sink too but do
    /// nothing.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public sealed class _IStatusMonitorNotifyEvents_SinkHelper : _IStatusMonitorNotifyEvents {
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink. The provider passes it back to
        /// Unadvise to disconnect exactly this sink and no other.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Set only when this sink was created by add_OnErrorNotify; otherwise it stays null.
        /// </summary>
        public _IStatusMonitorNotifyEvents_OnErrorNotifyEventHandler m_OnErrorNotifyDelegate;
        
        /// <summary>
        /// Set only when this sink was created by add_OnShowNotification; otherwise it stays null.
        /// </summary>
        public _IStatusMonitorNotifyEvents_OnShowNotificationEventHandler m_OnShowNotificationDelegate;
        
        /// <summary>
        /// Invoked by the COM source. It forwards the string only if this sink was subscribed for
        /// this event, so a source call that arrives before the delegate is stored is silently
        /// dropped.
        /// </summary>
        public void OnErrorNotify(string  inStr) {
            if ((this.m_OnErrorNotifyDelegate != null)) {
                this.m_OnErrorNotifyDelegate(inStr);
            }
        }
        
        /// <summary>
        /// Same forwarding rule as OnErrorNotify, but for the notification delegate. A sink made
        /// for error notifications ignores these calls.
        /// </summary>
        public void OnShowNotification(string  inStr) {
            if ((this.m_OnShowNotificationDelegate != null)) {
                this.m_OnShowNotificationDelegate(inStr);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly (the providers) creates sinks. It starts with a
        /// zero cookie and no delegates; the provider fills both in after Advise succeeds.
        /// </summary>
        internal _IStatusMonitorNotifyEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnErrorNotifyDelegate = null;
            this.m_OnShowNotificationDelegate = null;
        }
    }
    
    internal sealed partial class _IStatusMonitorNotifyEvents_EventProvider : _IStatusMonitorNotifyEvents_Event, System.IDisposable {
        
        // Private implementation.
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        // Informs if the helper array has been created.
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        // The connection point itself.
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        // This method finds the connection point and
        // creates the helper array.
        private void Init() {
            // Runs whenever m_ConnectionPoint is null. This is on the first subscription and again
            // after the last handler was removed, and each run starts with a fresh, empty helper
            // list.
            System.Collections.ArrayList aEventSinkHelpers;
            aEventSinkHelpers = new System.Collections.ArrayList();
            System.Runtime.InteropServices.ComTypes.IConnectionPoint CP;
            CP = null;
            System.Guid IID;
            // Interface ID of the outgoing event interface, given in the byte order used by the
            // Guid(byte[]) constructor. It must match the source interface the COM object exposes,
            // or FindConnectionPoint fails.
            IID = new System.Guid(new byte[] { 34, 32, 247, 18, 21, 79, 229, 64, 156, 233, 134, 179, 30, 160, 205, 106 });
            // The list is stored only after FindConnectionPoint returns. If the lookup throws,
            // both fields keep their previous values and the next add_ call will try Init again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref IID, out CP);
            this.m_ConnectionPoint = CP;
            this.m_aEventSinkHelpers = aEventSinkHelpers;
        }
        
        // This function adds a delegate to the event through 
        // the connection point.
        public void add_OnErrorNotify(_IStatusMonitorNotifyEvents_OnErrorNotifyEventHandler handler) {
            // All add_ and remove_ calls lock on the provider itself, so the list and the
            // connection point are never changed by two threads at once. monitorTaken lets the
            // finally block release only a lock that was actually acquired.
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // Lazy setup: the connection point is resolved only when someone first subscribes.
                if ((false == (this.m_ConnectionPoint != null))) {
                    this.Init();
                }
                _IStatusMonitorNotifyEvents_SinkHelper eventHandler;
                // Every handler gets its own sink and its own Advise. So adding the same delegate
                // twice yields two sinks, and the source calls the handler twice per event.
                eventHandler = new _IStatusMonitorNotifyEvents_SinkHelper();
                int c;
                c = 0;
                // Advise hands the sink to the COM source and returns a cookie. If Advise throws,
                // the sink is never added to the list and nothing needs undoing.
                this.m_ConnectionPoint.Advise(eventHandler, out c);
                eventHandler.m_dwCookie = c;
                // The delegate is stored after Advise. An event fired in between hits the null
                // check in the sink and is ignored.
                eventHandler.m_OnErrorNotifyDelegate = handler;
                // Keeping the sink in the list keeps it reachable from .NET and lets remove_ find
                // its cookie later.
                this.m_aEventSinkHelpers.Add(eventHandler);
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function removes a delegate from the event through 
        // the connection point.
        public void remove_OnErrorNotify(_IStatusMonitorNotifyEvents_OnErrorNotifyEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // A null list means nothing was ever subscribed, or everything was already
                // removed, so the call is a no-op.
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperCount;
                    // The count is read once before the loop. This is safe because the loop breaks
                    // right after the single RemoveAt, so it never reads an index past the
                    // shortened list.
                    helperCount = this.m_aEventSinkHelpers.Count;
                    int helperIndex;
                    helperIndex = 0;
                    for (; (helperIndex < helperCount); helperIndex = (helperIndex + 1)) {
                        _IStatusMonitorNotifyEvents_SinkHelper currentHelper;
                        currentHelper = ((_IStatusMonitorNotifyEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        // Delegate.Equals compares target and method, so a freshly created
                        // delegate for the same method on the same object still matches. A helper
                        // whose field for this event is null belongs to a different event and is
                        // skipped.
                        if (((currentHelper.m_OnErrorNotifyDelegate != null) 
                                    && (((bool)(currentHelper.m_OnErrorNotifyDelegate.Equals(handler))) == true))) {
                            // Only the first matching helper is removed per call. For example, a
                            // handler added twice needs two remove calls before it stops firing.
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(currentHelper.m_dwCookie);
                            // helperCount is the size before removal. If it was 2, one sink
                            // remains and the connection point is kept. If it was 1, the list is
                            // now empty and the code below tears everything down.
                            if ((helperCount > 1)) {
                                break;
                            }
                            // Releases the runtime callable wrapper for the connection point.
                            // Nulling both fields makes the next add_ call run Init again instead
                            // of using the released object.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function adds a delegate to the event through 
        // the connection point.
        public void add_OnShowNotification(_IStatusMonitorNotifyEvents_OnShowNotificationEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                if ((false == (this.m_ConnectionPoint != null))) {
                    this.Init();
                }
                _IStatusMonitorNotifyEvents_SinkHelper eventHandler;
                eventHandler = new _IStatusMonitorNotifyEvents_SinkHelper();
                int c;
                c = 0;
                this.m_ConnectionPoint.Advise(eventHandler, out c);
                eventHandler.m_dwCookie = c;
                eventHandler.m_OnShowNotificationDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventHandler);
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function removes a delegate from the event through 
        // the connection point.
        public void remove_OnShowNotification(_IStatusMonitorNotifyEvents_OnShowNotificationEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperCount;
                    helperCount = this.m_aEventSinkHelpers.Count;
                    int helperIndex;
                    helperIndex = 0;
                    for (; (helperIndex < helperCount); helperIndex = (helperIndex + 1)) {
                        _IStatusMonitorNotifyEvents_SinkHelper currentHelper;
                        currentHelper = ((_IStatusMonitorNotifyEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((currentHelper.m_OnShowNotificationDelegate != null) 
                                    && (((bool)(currentHelper.m_OnShowNotificationDelegate.Equals(handler))) == true))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(currentHelper.m_dwCookie);
                            if ((helperCount > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // Constructor.
        public _IStatusMonitorNotifyEvents_EventProvider(object container) {
            // The cast performs a COM QueryInterface. A container object that does not expose
            // IConnectionPointContainer makes this constructor throw InvalidCastException.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs Finalize directly, then SuppressFinalize stops the garbage collector from running
        /// the finalizer a second time for this object.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for _IPrinterStatusEvents with three delegate slots, one per event method. As with the
    /// status-monitor sink, each instance serves one subscription, and calls for the other two
    /// events fall through its null checks.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public sealed class _IPrinterStatusEvents_SinkHelper : _IPrinterStatusEvents {
        
        /// <summary>
        /// Advise cookie for this sink, used by remove_ to Unadvise it.
        /// </summary>
        public int m_dwCookie;
        
        public _IPrinterStatusEvents_OnStatusChangedEventHandler m_OnStatusChangedDelegate;
        
        public _IPrinterStatusEvents_OnPrinterCapsChangedEventHandler m_OnPrinterCapsChangedDelegate;
        
        public _IPrinterStatusEvents_OnJobInfoChangedEventHandler m_OnJobInfoChangedDelegate;
        
        /// <summary>
        /// Forwards a status change string to the subscribed delegate. It does nothing if this sink
        /// was created for the caps or job-info events.
        /// </summary>
        public void OnStatusChanged(string  inStr) {
            if ((this.m_OnStatusChangedDelegate != null)) {
                this.m_OnStatusChangedDelegate(inStr);
            }
        }
        
        /// <summary>
        /// Forwards only when this sink was created by add_OnPrinterCapsChanged.
        /// </summary>
        public void OnPrinterCapsChanged(string  inStr) {
            if ((this.m_OnPrinterCapsChangedDelegate != null)) {
                this.m_OnPrinterCapsChangedDelegate(inStr);
            }
        }
        
        /// <summary>
        /// Forwards only when this sink was created by add_OnJobInfoChanged.
        /// </summary>
        public void OnJobInfoChanged(string  inStr) {
            if ((this.m_OnJobInfoChangedDelegate != null)) {
                this.m_OnJobInfoChangedDelegate(inStr);
            }
        }
        
        /// <summary>
        /// Starts with no delegates and a zero cookie. The provider assigns the real cookie from
        /// Advise before storing exactly one delegate.
        /// </summary>
        internal _IPrinterStatusEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnStatusChangedDelegate = null;
            this.m_OnPrinterCapsChangedDelegate = null;
            this.m_OnJobInfoChangedDelegate = null;
        }
    }
    
    internal sealed partial class _IPrinterStatusEvents_EventProvider : _IPrinterStatusEvents_Event, System.IDisposable {
        
        // Private implementation.
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        // Informs if the helper array has been created.
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        // The connection point itself.
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        // This method finds the connection point and
        // creates the helper array.
        private void Init() {
            // Same lazy setup as the status-monitor provider. It is rerun after the last
            // printer-status handler is removed.
            System.Collections.ArrayList aEventSinkHelpers;
            aEventSinkHelpers = new System.Collections.ArrayList();
            System.Runtime.InteropServices.ComTypes.IConnectionPoint CP;
            CP = null;
            System.Guid IID;
            // Source interface ID for the printer-status events, in Guid(byte[]) byte order. It is
            // passed by ref because FindConnectionPoint takes it as a reference.
            IID = new System.Guid(new byte[] { 194, 182, 211, 100, 254, 177, 204, 79, 158, 114, 150, 190, 162, 168, 148, 161 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref IID, out CP);
            this.m_ConnectionPoint = CP;
            this.m_aEventSinkHelpers = aEventSinkHelpers;
        }
        
        // This function adds a delegate to the event through 
        // the connection point.
        public void add_OnStatusChanged(_IPrinterStatusEvents_OnStatusChangedEventHandler handler) {
            // The lock is shared by all six add_/remove_ methods of this provider, because they
            // all touch the same list and connection point.
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                if ((false == (this.m_ConnectionPoint != null))) {
                    this.Init();
                }
                _IPrinterStatusEvents_SinkHelper eventHandler;
                eventHandler = new _IPrinterStatusEvents_SinkHelper();
                int c;
                c = 0;
                // Each subscription, whichever of the three events it is for, gets its own Advise
                // and cookie on the one shared connection point.
                this.m_ConnectionPoint.Advise(eventHandler, out c);
                eventHandler.m_dwCookie = c;
                // Only the status-changed slot is filled. The other two slots stay null, so this
                // sink reacts to status changes alone.
                eventHandler.m_OnStatusChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventHandler);
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function removes a delegate from the event through 
        // the connection point.
        public void remove_OnStatusChanged(_IPrinterStatusEvents_OnStatusChangedEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // No list means no live subscriptions, so nothing is unregistered.
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperCount;
                    helperCount = this.m_aEventSinkHelpers.Count;
                    int helperIndex;
                    helperIndex = 0;
                    for (; (helperIndex < helperCount); helperIndex = (helperIndex + 1)) {
                        _IPrinterStatusEvents_SinkHelper currentHelper;
                        currentHelper = ((_IPrinterStatusEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        // Helpers made for caps or job-info subscriptions have a null status
                        // delegate and are skipped here. That way removing a status handler never
                        // disconnects another event's sink.
                        if (((currentHelper.m_OnStatusChangedDelegate != null) 
                                    && (((bool)(currentHelper.m_OnStatusChangedDelegate.Equals(handler))) == true))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(currentHelper.m_dwCookie);
                            // The teardown below runs only when the removed sink was the last one
                            // of any event. For example, with one status handler and one job-info
                            // handler (count 2), removing the status handler leaves the connection
                            // point open.
                            if ((helperCount > 1)) {
                                break;
                            }
                            // Releasing here and nulling the fields keeps the invariant that
                            // m_ConnectionPoint and m_aEventSinkHelpers are either both live or
                            // both null.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function adds a delegate to the event through 
        // the connection point.
        public void add_OnPrinterCapsChanged(_IPrinterStatusEvents_OnPrinterCapsChangedEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // A null connection point means either first use or a full teardown earlier; both
                // cases need a new lookup.
                if ((false == (this.m_ConnectionPoint != null))) {
                    this.Init();
                }
                _IPrinterStatusEvents_SinkHelper eventHandler;
                eventHandler = new _IPrinterStatusEvents_SinkHelper();
                int c;
                c = 0;
                this.m_ConnectionPoint.Advise(eventHandler, out c);
                eventHandler.m_dwCookie = c;
                // Only the caps-changed delegate is set on this sink.
                eventHandler.m_OnPrinterCapsChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventHandler);
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function removes a delegate from the event through 
        // the connection point.
        public void remove_OnPrinterCapsChanged(_IPrinterStatusEvents_OnPrinterCapsChangedEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperCount;
                    helperCount = this.m_aEventSinkHelpers.Count;
                    int helperIndex;
                    helperIndex = 0;
                    for (; (helperIndex < helperCount); helperIndex = (helperIndex + 1)) {
                        _IPrinterStatusEvents_SinkHelper currentHelper;
                        currentHelper = ((_IPrinterStatusEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        // Matches by delegate equality among sinks created for the caps event
                        // only.
                        if (((currentHelper.m_OnPrinterCapsChangedDelegate != null) 
                                    && (((bool)(currentHelper.m_OnPrinterCapsChangedDelegate.Equals(handler))) == true))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(currentHelper.m_dwCookie);
                            // Size before removal; greater than 1 means other sinks still depend
                            // on the shared connection point.
                            if ((helperCount > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function adds a delegate to the event through 
        // the connection point.
        public void add_OnJobInfoChanged(_IPrinterStatusEvents_OnJobInfoChangedEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // Lazy Init, as in the other add_ methods of this provider.
                if ((false == (this.m_ConnectionPoint != null))) {
                    this.Init();
                }
                _IPrinterStatusEvents_SinkHelper eventHandler;
                eventHandler = new _IPrinterStatusEvents_SinkHelper();
                int c;
                c = 0;
                this.m_ConnectionPoint.Advise(eventHandler, out c);
                eventHandler.m_dwCookie = c;
                // Only the job-info delegate is set on this sink.
                eventHandler.m_OnJobInfoChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventHandler);
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function removes a delegate from the event through 
        // the connection point.
        public void remove_OnJobInfoChanged(_IPrinterStatusEvents_OnJobInfoChangedEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperCount;
                    helperCount = this.m_aEventSinkHelpers.Count;
                    int helperIndex;
                    helperIndex = 0;
                    for (; (helperIndex < helperCount); helperIndex = (helperIndex + 1)) {
                        _IPrinterStatusEvents_SinkHelper currentHelper;
                        currentHelper = ((_IPrinterStatusEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        // Only sinks created for job-info subscriptions can match.
                        if (((currentHelper.m_OnJobInfoChangedDelegate != null) 
                                    && (((bool)(currentHelper.m_OnJobInfoChangedDelegate.Equals(handler))) == true))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(currentHelper.m_dwCookie);
                            // Last sink removed: the connection point is released and both fields
                            // are cleared below.
                            if ((helperCount > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // Constructor.
        public _IPrinterStatusEvents_EventProvider(object container) {
            // QueryInterface for IConnectionPointContainer happens here, once, not on every
            // subscription.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for _IRemoteControlEvents. Its only event returns a value to the COM caller through a
    /// reference parameter.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public sealed class _IRemoteControlEvents_SinkHelper : _IRemoteControlEvents {
        
        /// <summary>
        /// Advise cookie for this sink.
        /// </summary>
        public int m_dwCookie;
        
        public _IRemoteControlEvents_RemoteChannelNotifyEventHandler m_RemoteChannelNotifyDelegate;
        
        /// <summary>
        /// The delegate's out parameter is bound to the COM ref parameter, so the handler's value
        /// is what the source reads back. With no delegate, outResult keeps whatever value the
        /// source passed in.
        /// </summary>
        public void RemoteChannelNotify(string  inStr, ref uint  outResult) {
            if ((this.m_RemoteChannelNotifyDelegate != null)) {
                this.m_RemoteChannelNotifyDelegate(inStr, out outResult);
            }
        }
        
        /// <summary>
        /// Starts with no delegate and a zero cookie.
        /// </summary>
        internal _IRemoteControlEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_RemoteChannelNotifyDelegate = null;
        }
    }
    
    internal sealed partial class _IRemoteControlEvents_EventProvider : _IRemoteControlEvents_Event, System.IDisposable {
        
        // Private implementation.
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        // Informs if the helper array has been created.
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        // The connection point itself.
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        // This method finds the connection point and
        // creates the helper array.
        private void Init() {
            System.Collections.ArrayList aEventSinkHelpers;
            aEventSinkHelpers = new System.Collections.ArrayList();
            System.Runtime.InteropServices.ComTypes.IConnectionPoint CP;
            CP = null;
            System.Guid IID;
            // Source interface ID for remote-control events, in Guid(byte[]) byte order.
            IID = new System.Guid(new byte[] { 115, 174, 84, 112, 3, 235, 199, 74, 164, 121, 97, 16, 165, 226, 39, 26 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref IID, out CP);
            this.m_ConnectionPoint = CP;
            this.m_aEventSinkHelpers = aEventSinkHelpers;
        }
        
        // This function adds a delegate to the event through 
        // the connection point.
        public void add_RemoteChannelNotify(_IRemoteControlEvents_RemoteChannelNotifyEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // Looks up the connection point on first use, or after a full teardown.
                if ((false == (this.m_ConnectionPoint != null))) {
                    this.Init();
                }
                _IRemoteControlEvents_SinkHelper eventHandler;
                eventHandler = new _IRemoteControlEvents_SinkHelper();
                int c;
                c = 0;
                // The cookie from Advise is what remove_RemoteChannelNotify later needs for
                // Unadvise.
                this.m_ConnectionPoint.Advise(eventHandler, out c);
                eventHandler.m_dwCookie = c;
                eventHandler.m_RemoteChannelNotifyDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventHandler);
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function removes a delegate from the event through 
        // the connection point.
        public void remove_RemoteChannelNotify(_IRemoteControlEvents_RemoteChannelNotifyEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // Nothing to remove when no sink list exists.
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperCount;
                    helperCount = this.m_aEventSinkHelpers.Count;
                    int helperIndex;
                    helperIndex = 0;
                    for (; (helperIndex < helperCount); helperIndex = (helperIndex + 1)) {
                        _IRemoteControlEvents_SinkHelper currentHelper;
                        currentHelper = ((_IRemoteControlEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        // Since this sink type has only one delegate slot, every sink in the list
                        // can be a candidate.
                        if (((currentHelper.m_RemoteChannelNotifyDelegate != null) 
                                    && (((bool)(currentHelper.m_RemoteChannelNotifyDelegate.Equals(handler))) == true))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(currentHelper.m_dwCookie);
                            // With one sink left before removal (helperCount 1), the connection
                            // point is released below.
                            if ((helperCount > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // Constructor.
        public _IRemoteControlEvents_EventProvider(object container) {
            // Cast via QueryInterface; it throws InvalidCastException for objects without
            // connection points.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Sink for _IMonitorDataEvents. Both of its methods let the handler hand an object back to the
    /// COM source.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public sealed class _IMonitorDataEvents_SinkHelper : _IMonitorDataEvents {
        
        /// <summary>
        /// Advise cookie for this sink.
        /// </summary>
        public int m_dwCookie;
        
        public _IMonitorDataEvents_SendCmdEventHandler m_SendCmdDelegate;
        
        public _IMonitorDataEvents_GetStatusEventHandler m_GetStatusDelegate;
        
        /// <summary>
        /// inObj is passed by ref, so the handler may replace it. outObj is bound to the handler's
        /// out parameter and is sent back to the source. Without a delegate, both keep the values
        /// the source supplied.
        /// </summary>
        public void SendCmd(ref object  inObj, ref object  outObj) {
            if ((this.m_SendCmdDelegate != null)) {
                this.m_SendCmdDelegate(ref inObj, out outObj);
            }
        }
        
        /// <summary>
        /// inParam goes to the handler by value. The object the handler assigns to its out
        /// parameter becomes outObj for the COM caller. With no delegate, outObj is left unchanged.
        /// </summary>
        public void GetStatus(uint  inParam, ref object  outObj) {
            if ((this.m_GetStatusDelegate != null)) {
                this.m_GetStatusDelegate(inParam, out outObj);
            }
        }
        
        /// <summary>
        /// Starts with no delegates and a zero cookie.
        /// </summary>
        internal _IMonitorDataEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_SendCmdDelegate = null;
            this.m_GetStatusDelegate = null;
        }
    }
    
    internal sealed partial class _IMonitorDataEvents_EventProvider : _IMonitorDataEvents_Event, System.IDisposable {
        
        // Private implementation.
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        // Informs if the helper array has been created.
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        // The connection point itself.
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        // This method finds the connection point and
        // creates the helper array.
        private void Init() {
            // Fresh helper list and connection point lookup for the monitor-data events.
            System.Collections.ArrayList aEventSinkHelpers;
            aEventSinkHelpers = new System.Collections.ArrayList();
            System.Runtime.InteropServices.ComTypes.IConnectionPoint CP;
            CP = null;
            System.Guid IID;
            // Source interface ID for monitor-data events, in Guid(byte[]) byte order.
            IID = new System.Guid(new byte[] { 156, 196, 238, 138, 28, 63, 223, 77, 136, 177, 147, 140, 222, 217, 174, 115 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref IID, out CP);
            this.m_ConnectionPoint = CP;
            this.m_aEventSinkHelpers = aEventSinkHelpers;
        }
        
        // This function adds a delegate to the event through 
        // the connection point.
        public void add_SendCmd(_IMonitorDataEvents_SendCmdEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // Init runs only while no connection point is held.
                if ((false == (this.m_ConnectionPoint != null))) {
                    this.Init();
                }
                _IMonitorDataEvents_SinkHelper eventHandler;
                eventHandler = new _IMonitorDataEvents_SinkHelper();
                int c;
                c = 0;
                this.m_ConnectionPoint.Advise(eventHandler, out c);
                eventHandler.m_dwCookie = c;
                // Only the SendCmd slot is filled. GetStatus calls from the source reach this sink
                // and are ignored.
                eventHandler.m_SendCmdDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventHandler);
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function removes a delegate from the event through 
        // the connection point.
        public void remove_SendCmd(_IMonitorDataEvents_SendCmdEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperCount;
                    helperCount = this.m_aEventSinkHelpers.Count;
                    int helperIndex;
                    helperIndex = 0;
                    for (; (helperIndex < helperCount); helperIndex = (helperIndex + 1)) {
                        _IMonitorDataEvents_SinkHelper currentHelper;
                        currentHelper = ((_IMonitorDataEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((currentHelper.m_SendCmdDelegate != null) 
                                    && (((bool)(currentHelper.m_SendCmdDelegate.Equals(handler))) == true))) {
                            // The sink is dropped from the list before Unadvise. If Unadvise
                            // throws, the sink is already gone from the list.
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(currentHelper.m_dwCookie);
                            // Other sinks remain (count was above 1), so the shared connection
                            // point stays open.
                            if ((helperCount > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function adds a delegate to the event through 
        // the connection point.
        public void add_GetStatus(_IMonitorDataEvents_GetStatusEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                // Same lazy lookup as add_SendCmd; both share one connection point.
                if ((false == (this.m_ConnectionPoint != null))) {
                    this.Init();
                }
                _IMonitorDataEvents_SinkHelper eventHandler;
                eventHandler = new _IMonitorDataEvents_SinkHelper();
                int c;
                c = 0;
                this.m_ConnectionPoint.Advise(eventHandler, out c);
                eventHandler.m_dwCookie = c;
                // Only the GetStatus slot is filled on this sink.
                eventHandler.m_GetStatusDelegate = handler;
                this.m_aEventSinkHelpers.Add(eventHandler);
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // This function removes a delegate from the event through 
        // the connection point.
        public void remove_GetStatus(_IMonitorDataEvents_GetStatusEventHandler handler) {
            bool monitorTaken = false;
            System.Threading.Monitor.Enter(this, ref monitorTaken);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int helperCount;
                    helperCount = this.m_aEventSinkHelpers.Count;
                    int helperIndex;
                    helperIndex = 0;
                    for (; (helperIndex < helperCount); helperIndex = (helperIndex + 1)) {
                        _IMonitorDataEvents_SinkHelper currentHelper;
                        currentHelper = ((_IMonitorDataEvents_SinkHelper)(this.m_aEventSinkHelpers[helperIndex]));
                        if (((currentHelper.m_GetStatusDelegate != null) 
                                    && (((bool)(currentHelper.m_GetStatusDelegate.Equals(handler))) == true))) {
                            this.m_aEventSinkHelpers.RemoveAt(helperIndex);
                            this.m_ConnectionPoint.Unadvise(currentHelper.m_dwCookie);
                            // If this was the only sink, the code below releases the connection
                            // point and clears the list.
                            if ((helperCount > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (monitorTaken) {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        // Constructor.
        public _IMonitorDataEvents_EventProvider(object container) {
            // QueryInterface for IConnectionPointContainer; a failure surfaces as
            // InvalidCastException.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Calls Finalize directly, then suppresses the GC finalizer so it does not run again.
        /// </summary>
        public void Dispose() {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Members take implicit values in declaration order: ekCM_ForcePTP is 0 and ekCM_Nominal is 1.
    /// </summary>
    [GuidAttribute("DC3DC3E1-5F52-4F20-A730-BF4BC8345A8D")]
    public enum CameraModeTypeEnum {
        
        ekCM_ForcePTP,
        
        ekCM_Nominal,
    }
    
    [GuidAttribute("D707407D-2C7E-4FFC-A2E9-7B5A8528A5D0")]
    public enum CopyOutputTypeEnum {
        
        /// <summary>
        /// The four ek-prefixed members are 0 to 3. The names after them reuse those values rather
        /// than adding new ones.
        /// </summary>
        ekCO_SameSize,
        
        ekCO_FitToPage,
        
        ekCO_ScalePercentage,
        
        ekCO_PhotoLayouts,
        
        /// <summary>
        /// Alias entries: INTERNAL_COPY equals ekCO_SameSize (0) and BLANK_AREA equals
        /// ekCO_PhotoLayouts (3). Enum.GetName returns only one name per value, so code that
        /// converts these values to text may show either spelling.
        /// </summary>
        INTERNAL_COPY = ekCO_SameSize,
        
        FIT_TO_PAGE = ekCO_FitToPage,
        
        CUSTOM_SIZE = ekCO_ScalePercentage,
        
        BLANK_AREA = ekCO_PhotoLayouts,
    }
    
    [GuidAttribute("681B086A-0110-478F-BDC6-D99F4179A088")]
    public enum CopyQualityTypeEnum {
        
        /// <summary>
        /// ekCQ_Draft is 0, ekCQ_Normal 1 and ekCQ_Presentation 2. The COPY_QUALITY_ names below
        /// map onto these same three values.
        /// </summary>
        ekCQ_Draft,
        
        ekCQ_Normal,
        
        ekCQ_Presentation,
        
        COPY_QUALITY_DRAFT = ekCQ_Draft,
        
        COPY_QUALITY_NORMAL = ekCQ_Normal,
        
        COPY_QUALITY_BEST = ekCQ_Presentation,
    }
    
    [GuidAttribute("C4025A8A-0159-42BB-916A-D822691308D8")]
    public enum CopyRenderingTypeEnum {
        
        ekCR_Mono,
        
        ekCR_Color,
        
        /// <summary>
        /// GrayScale equals ekCR_Mono (0) and Color equals ekCR_Color (1). The enum still has just
        /// two distinct values.
        /// </summary>
        GrayScale = ekCR_Mono,
        
        Color = ekCR_Color,
    }
    
    [GuidAttribute("916924D8-D0FA-4EC7-8004-17B5B2709485")]
    public enum FaxDialingTypeEnum {
        
        /// <summary>
        /// ekFD_Tone is 0 and ekFD_Pulse is 1.
        /// </summary>
        ekFD_Tone,
        
        ekFD_Pulse,
    }
    
    [GuidAttribute("4447041D-0519-42EC-B18F-2482515AEF10")]
    public enum FaxModeTypeEnum {
        
        /// <summary>
        /// Six distinct values, 0 through 5, in declaration order, with no aliases.
        /// </summary>
        ekFM_PhotoColor,
        
        ekFM_PhotoGrayscale,
        
        ekFM_FineColor,
        
        ekFM_FineBlack,
        
        ekFM_DraftColor,
        
        ekFM_DraftBlack,
    }
    
    [GuidAttribute("2BFCA632-1C32-4089-B00E-961B752F5566")]
    public enum FaxSpeedTypeEnum {
        
        /// <summary>
        /// The underlying values are 0, 1 and 2 by position, not the numbers that appear in the
        /// names. For example, (int)FaxSpeedTypeEnum.ekFS_9600 is 2.
        /// </summary>
        ekFS_33600,
        
        ekFS_14400,
        
        ekFS_9600,
    }
    
    /// <summary>
    /// ComImport with a GUID makes this a managed view of an existing COM interface, not a new one.
    /// Method order and DispIds must match the COM definition, because the runtime dispatches by
    /// vtable slot for dual interfaces and by DispId for late-bound calls.
    /// </summary>
    [ComImport()]
    [GuidAttribute("69711760-5C7A-4FD9-831E-21E58C4CB457")]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IMonitorData {
        
        /// <summary>
        /// InternalCall marks the method as implemented by the runtime's COM interop, not by
        /// managed code. The channel name is marshaled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Start(
            [In] [MarshalAs(UnmanagedType.BStr)] string inChannelName);
        
        /// <summary>
        /// Takes no arguments; the call goes straight through COM interop.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Stop();
        
        /// <summary>
        /// The command is marshaled as a BSTR, and the COM method writes its result into outResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void SendRemoteCmd(
            [In] [MarshalAs(UnmanagedType.BStr)] string inCmd, 
            out uint outResult);
    }
    
    /// <summary>
    /// Only three distinct values exist: every AutoIP name is 0, every Static name is 1 and every
    /// DHCP name is 2. Several naming styles therefore compare equal, for example eDHCP ==
    /// kIPMethodTypeDHCP.
    /// </summary>
    [GuidAttribute("B688F371-F449-4E31-953B-2B4A73F69E54")]
    public enum IPMethodTypeEnum {
        
        ekIM_AutoIP,
        
        ekIM_Static,
        
        ekIM_DHCP,
        
        IPMethodTypeEnumAuto = ekIM_AutoIP,
        
        IPMethodTypeEnumStatic = ekIM_Static,
        
        IPMethodTypeEnumDHCP = ekIM_DHCP,
        
        eAutoIP = ekIM_AutoIP,
        
        eStaticIP = ekIM_Static,
        
        eDHCP = ekIM_DHCP,
        
        kIPMethodTypeAuto = ekIM_AutoIP,
        
        kIPMethodTypeStatic = ekIM_Static,
        
        kIPMethodTypeDHCP = ekIM_DHCP,
    }
}
