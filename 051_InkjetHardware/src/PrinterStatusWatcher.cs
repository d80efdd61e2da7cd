/*
 * Keeps a list of supported local printers in step with the Windows spooler and raises events when
 * printers appear or disappear, change connection status, or change name, model, connection type
 * or default flag. A background worker loops over RefreshPrinterStatusPrivate and sleeps the
 * configured interval between passes, while RefreshPrinterStatus and WIA connect or disconnect
 * events run extra passes on other threads. Each pass updates the shared list under a writer lock,
 * gathers the differences into event argument objects and fires the events after the lock is
 * released. An EKStatusMonitorRunTimeException ends the worker, and its completion handler
 * restarts it from a separate thread. Periodic refreshing begins only after StartStatusWatcher,
 * and Dispose stops it and clears the list and three of the event subscriptions.
 */
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Inkjet.Hardware
{
    /// <summary>
    /// Watch and get events for printer status change.
    /// </summary>
    public partial class PrinterStatusWatcher : IPrinterStatusWatcher, IDisposable
    {
        #region Members

        /// <summary>
        /// Default printer status refreshing interval (in millisecond).
        /// </summary>
        public const int DefaultRefreshInterval = 3000;

        /// <summary>
        /// Runs the refresh loop in m_RefreshWorker_DoWork. Cancellation and the restart-on-error
        /// completion handler are set up in InitializeRefreshWorker.
        /// </summary>
        private readonly Inkjet.Utilities.BackgroundWorker m_RefreshWorker = new Inkjet.Utilities.BackgroundWorker();

        /// <summary>
        /// STA thread that registers for WIA events and pumps messages with Application.Run. The
        /// constructor creates it, and only RegisterWiaEvents starts it.
        /// </summary>
        private Thread m_WiaEventThread;

        /// <summary>
        /// Holds the latest thread created by RestartRefreshWorker, and each restart replaces the
        /// reference.
        /// </summary>
        private Thread m_RefreshWorkerRestarter;

        /// <summary>
        /// Guards m_InstalledPrinters: refresh passes take the writer lock to change it, and
        /// InstalledPrinters takes the reader lock to copy it.
        /// </summary>
        private readonly ReaderWriterLock m_PrinterListLock = new ReaderWriterLock();

        /// <summary>
        /// Printers found by earlier passes. Entries are updated in place, so event arguments and
        /// copies handed out refer to these same objects.
        /// </summary>
        private readonly IList<AiOPrinter> m_InstalledPrinters = new List<AiOPrinter>();

        /// <summary>
        /// Milliseconds to sleep between passes. Int32.MaxValue makes the loop stop after a single
        /// pass.
        /// </summary>
        private int m_RefreshInterval = DefaultRefreshInterval;

        private WIA.DeviceManagerClass m_WiaDeviceManager;

        /// <summary>
        /// Serializes start, stop and dispose, and guards IsRunning and m_RefreshInterval. The
        /// worker also holds this lock while it sleeps, so StartStatusWatcher and StopStatusWatcher
        /// can wait up to one interval.
        /// </summary>
        private readonly object m_ObjectLock = new object();

        #endregion

        #region Event.
        /// <summary>
        /// Occurs when the installed printer list changed.
        /// </summary>
        public event EventHandler<PrinterListChangedEventArgs> PrinterListChanged;

        /// <summary>
        /// Occurs when the installed printer status change..
        /// </summary>
        public event EventHandler<PrinterStatusChangedEventArgs> PrinterStatusChanged;

        /// <summary>
        /// Occurs when the installed printer property changed (e.g., PrinterName)
        /// </summary>
        public event EventHandler<PrinterPropertyChangedEventArgs> PrinterPropertyChanged;

        /// <summary>
        /// Occurs when printer status watcher complete one refreshing.
        /// </summary>
        public event EventHandler RefreshCompleted;
        #endregion

        #region Constructors

        /// <summary>
        /// Only wires up the worker and creates the WIA thread. No pass runs until
        /// StartStatusWatcher or RefreshPrinterStatus is called, and status querying starts
        /// switched on.
        /// </summary>
        public PrinterStatusWatcher()
        {
            UpdatePrinterStatus = true;
            InitializeRefreshWorker();
            InitializeWiaEventThread();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set true by StartStatusWatcher and false by StopStatusWatcher, both under m_ObjectLock.
        /// The worker loop exits once it reads false.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// When false, passes skip Win32.GetPrinterStatus, so connection status and model name are
        /// left alone and the connection type comes from the port's type flags. Each pass reads it
        /// once at its start.
        /// </summary>
        public bool UpdatePrinterStatus { get; set; }

        /// <summary>
        /// Returns a read-only copy of the list taken under the reader lock, so later refreshes
        /// do not change it.
        /// </summary>
        public IList<AiOPrinter> InstalledPrinters
        {
            get
            {
                // The infinite timeout means the getter blocks while a refresh pass holds the
                // writer lock.
                m_PrinterListLock.AcquireReaderLock(Timeout.Infinite);
                try
                {
                    // Because the list is copied first, the returned collection does not follow
                    // later additions or removals. The AiOPrinter objects inside are still shared
                    // with the watcher and keep changing.
                    return new ReadOnlyCollection<AiOPrinter>(new List<AiOPrinter>(m_InstalledPrinters));
                }
                finally
                {
                    m_PrinterListLock.ReleaseReaderLock();
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// A negative interval throws, and zero means no pause between passes. If the watcher is
        /// already running, only the interval changes, and the new value applies from the next
        /// sleep.
        /// </summary>
        public void StartStatusWatcher(int interval)
        {
            if (interval < 0)
            {
                throw new ArgumentException("interval is negative.");
            }

            lock (m_ObjectLock)
            {
                m_RefreshInterval = interval;

                if (IsRunning)
                {
                    return;
                }

                // The loop breaks when it reads IsRunning false, so the flag is set before the
                // worker is started.
                IsRunning = true;

                m_RefreshWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Does nothing when not running. Otherwise it clears IsRunning, which the loop checks
        /// after each pass, aborts the WIA thread if it is alive, and requests cancellation. A pass
        /// already in progress still finishes.
        /// </summary>
        public void StopStatusWatcher()
        {
            lock (m_ObjectLock)
            {
                if (!IsRunning)
                {
                    return;
                }

                IsRunning = false;
                UnregisterWiaEvents();
                m_RefreshWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Runs one pass on a thread-pool thread through the delegate's BeginInvoke and returns at
        /// once. No EndInvoke is called, so the pass's result or exception is not collected here.
        /// This pass can overlap the worker's pass: the writer lock keeps their list updates apart,
        /// but both may fire events.
        /// </summary>
        public void RefreshPrinterStatus()
        {
            MethodInvoker invoker = RefreshPrinterStatusPrivate;
            invoker.BeginInvoke(null, null);
        }
        #endregion

        #region Private Methods
        private void InitializeRefreshWorker()
        {
            m_RefreshWorker.DoWork += m_RefreshWorker_DoWork;
            m_RefreshWorker.WorkerSupportsCancellation = true;

            // Only an EKStatusMonitorRunTimeException leads to a restart. A normal finish or any
            // other error leaves the worker stopped.
            m_RefreshWorker.RunWorkerCompleted += ( obj,  e)=>
            {
                if (e.Error != null && e.Error is EKStatusMonitorRunTimeException)
                {
                    Logger.Log("EKStatusMonitorRunTimeException happen.", 0);
                    RestartRefreshWorker();
                }
            };
        }

        /// <summary>
        /// The restart runs on its own background STA thread, so the completion handler returns
        /// without waiting for it.
        /// </summary>
        private void RestartRefreshWorker()
        {
            Logger.Log("RestartRefreshWorker in.", 1);

            m_RefreshWorkerRestarter = new Thread(() =>
            {
                // Clears IsRunning so that the StartStatusWatcher call below is not skipped as
                // already running.
                StopStatusWatcher();

                // Polls once per second, so RunWorkerAsync is called only after the worker no
                // longer reports itself busy.
                while (m_RefreshWorker.IsBusy)
                {
                    Thread.Sleep(1000);
                }

                Logger.Log("RestartRefreshWorker run.", 1);
                // Reuses the last interval given to StartStatusWatcher.
                StartStatusWatcher(m_RefreshInterval);
            });

            m_RefreshWorkerRestarter.IsBackground = true;
            m_RefreshWorkerRestarter.SetApartmentState(ApartmentState.STA);
            m_RefreshWorkerRestarter.Start();
        }

        /// <summary>
        /// The thread is created but not started here. Because it is a background thread, it does
        /// not keep the process alive.
        /// </summary>
        private void InitializeWiaEventThread()
        {
            m_WiaEventThread = new Thread(WiaEventThread_Func);
            m_WiaEventThread.IsBackground = true;
            m_WiaEventThread.SetApartmentState(ApartmentState.STA);
        }

        /// <summary>
        /// Undoes the DoWork subscription made in InitializeRefreshWorker. Dispose calls it.
        /// </summary>
        private void UninitializeRefreshWorker()
        {
            m_RefreshWorker.DoWork -= m_RefreshWorker_DoWork;
        }

        /// <summary>
        /// Each loop turn runs one pass, then under m_ObjectLock either stops or sleeps the
        /// interval. An EKStatusMonitorRunTimeException leaves the loop and ends the worker with
        /// that error. Other exceptions are handled inside the pass.
        /// </summary>
        void m_RefreshWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Checks e.Cancel and IsRunning, not CancellationPending, so the loop exit shown here
            // depends on what those hold.
            while (true)
            {
                try
                {
                    RefreshPrinterStatusPrivate();
                }
                catch (EKStatusMonitorRunTimeException ex)
                {
                    throw ex;
                }

                lock (m_ObjectLock)
                {
                    // Works as a one-shot setting: for example, StartStatusWatcher(Int32.MaxValue)
                    // runs one pass, and then the worker ends.
                    if (m_RefreshInterval == Int32.MaxValue)
                    {
                        break;
                    }
                    if (e.Cancel || !IsRunning)
                    {
                        break;
                    }

                    // The sleep holds m_ObjectLock, so with the default 3000 a start, stop or
                    // dispose call can wait up to 3 seconds.
                    Thread.Sleep(m_RefreshInterval);
                }
            }
        }

        /// <summary>
        /// One refresh pass. Under the writer lock it seeds RemovedPrinters with every known
        /// printer and enumerates local printers, skipping unsupported ones and fax drivers. It
        /// builds an AiOPrinter for each remaining printer and matches it against the list: matches
        /// are taken off RemovedPrinters and updated in place, and new printers are added. Changes
        /// go into three argument objects that fire after the lock is released, followed by
        /// RefreshCompleted. An EKStatusMonitorRunTimeException skips every event and propagates.
        /// </summary>
        private void RefreshPrinterStatusPrivate()
        {
            PrinterListChangedEventArgs printerListChangedEventArgs = new PrinterListChangedEventArgs();
            PrinterStatusChangedEventArgs printerStatusChangedEventArgs = new PrinterStatusChangedEventArgs();
            PrinterPropertyChangedEventArgs printerPropertyChangedEventArgs = new PrinterPropertyChangedEventArgs();

            // Taken as a snapshot, so a concurrent change to UpdatePrinterStatus cannot alter this
            // pass halfway through.
            bool updatePrinterStatus = UpdatePrinterStatus;
            try
            {
                m_PrinterListLock.AcquireWriterLock(Timeout.Infinite);

                // The pass starts by assuming every known printer is gone. Each one matched below
                // is taken back out, so what remains are printers no longer enumerated, supported
                // or non-fax.
                printerListChangedEventArgs.RemovedPrinters.AddRange(m_InstalledPrinters);

                // enumerate all printers
                List<Win32.PRINTER_INFO_2> velnetoPrinters = Win32.EnumPrinters(Win32.PrinterEnumFlags.PRINTER_ENUM_LOCAL, true);
                string defaultPrinterName;
                // GetDefaultPrinter throws when there is no default printer. The catch logs that
                // and leaves the name null, so no printer is flagged as default.
                try
                {
                    defaultPrinterName = Win32.GetDefaultPrinter();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), 3, LogCategory.Application, this);

                    // there's no default printer installed..
                    defaultPrinterName = null;
                }
                // Port details keyed by port name. They decide the connection type when no printer
                // status was queried.
                Dictionary<string, Win32.PORT_INFO_2> portDictionary = Win32.GetPortsDictionary();

                foreach (Win32.PRINTER_INFO_2 info2 in velnetoPrinters)
                {
                    try
                    {
                        // printer properties
                        string printerName = info2.pPrinterName;
                        string driverName = info2.pDriverName;
                        string portName = info2.pPortName;
                        // An exact, case-sensitive comparison with the default printer's name.
                        bool isDefault = defaultPrinterName == printerName;

                        Win32.PORT_INFO_2 portInfo;
                        // The lookup result is ignored, so an unknown port leaves portInfo at its
                        // default value.
                        portDictionary.TryGetValue(portName, out portInfo);

                        bool isSupportedPrinter = IsSupportedPrinter(printerName);
                        if (!isSupportedPrinter)
                            continue;

                        // avoid the fax drivers
                        if (driverName.ToLower().Contains("fax"))
                            continue;

                        // get printer status.
                        IPrinterStatus printerStatus = null;

                        if (updatePrinterStatus)
                        {
                            printerStatus = Win32.GetPrinterStatus(printerName);
                        }

                        // get printer connection type.
                        ConnectionType connectionType = printerStatus != null
                                                            ? GetConnectionType(printerStatus)
                                                            : GetConnectionType(portInfo);

                        // get printer serial number;
                        string printerSerialNumber = GetPrinterSerialNumber(printerName, driverName, portName, connectionType);

                        // A fresh object is built on every pass, and it is kept only if no equal
                        // printer is already listed.
                        AiOPrinter printer = new AiOPrinter(printerName, printerSerialNumber, driverName, connectionType, portName);

                        AiOPrinter existedPrinter = GetExistedPrinterFromList(printer);
                        if (existedPrinter == null)
                        {
                            // a new printer.
                            m_InstalledPrinters.Add(printer);
                            printerListChangedEventArgs.AddedPrinters.Add(printer);
                            // From here on, existedPrinter is the listed instance, so the updates
                            // below change the stored object.
                            existedPrinter = printer;
                        }
                        else
                        {
                            // an existed printer.
                            printerListChangedEventArgs.RemovedPrinters.Remove(existedPrinter);
                        }

                        // Becomes true when name, model, connection type or default flag changes.
                        // Connection status changes go to a separate event instead.
                        bool isPrinterStatusUpdated = false;

                        if (printerStatus != null)
                        {
                            // update printer status
                            ConnectionStatus connectionStatus = Win32.GetConnectionStatus(printerStatus);

                            // Stores the old and new status keyed by the printer, then updates the
                            // printer so the next pass compares against the new value. A newly
                            // added printer is compared against its initial ConnectionStatus.
                            if (connectionStatus != existedPrinter.ConnectionStatus)
                            {
                                StatusChangePair statusChangePair = new StatusChangePair(existedPrinter.ConnectionStatus, connectionStatus);

                                printerStatusChangedEventArgs.StatusChanges.Add(existedPrinter, statusChangePair);

                                existedPrinter.ConnectionStatus = connectionStatus;
                            }

                            // update model name.
                            if (printerStatus.ModelName != existedPrinter.ModelName)
                            {
                                existedPrinter.ModelName = printerStatus.ModelName;
                                isPrinterStatusUpdated = true;
                            }

                        }


                        // update connection type.
                        if (existedPrinter.ConnectionType != connectionType)
                        {
                            existedPrinter.ConnectionType = connectionType;
                            isPrinterStatusUpdated = true;
                        }

                        // update printer name
                        if (existedPrinter.PrinterName != printerName)
                        {
                            existedPrinter.PrinterName = printerName;
                            isPrinterStatusUpdated = true;
                        }

                        // update default printer
                        if (existedPrinter.IsDefault != isDefault)
                        {
                            existedPrinter.IsDefault = isDefault;
                            isPrinterStatusUpdated = true;
                        }

                        if (isPrinterStatusUpdated)
                        {
                            printerPropertyChangedEventArgs.Printers.Add(existedPrinter);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Errors for one printer are logged, and that printer is skipped. A listed
                        // printer whose error happens before it is matched stays in
                        // RemovedPrinters and counts as gone for this pass.
                        LoggerManager.Write(ex, 3, this);
                        if (ex is EKStatusMonitorRunTimeException)
                        {
                            throw ex;
                        }
                        // we just ignore this error.
                        continue;
                    }
                }

            }
            catch (Exception ex)
            {
                // Only this exception type escapes, and the finally still releases the writer lock
                // first.
                if (ex is EKStatusMonitorRunTimeException)
                {
                    throw ex;
                }

                // Other failures are only logged, and the code below then runs. For example, if
                // EnumPrinters throws, RemovedPrinters still holds every known printer, so all of
                // them are taken off the list and reported as removed.
                LoggerManager.Write(ex, 3, this);
            }
            finally
            {
                m_PrinterListLock.ReleaseWriterLock();
            }

            // Removed printers are taken out only when nothing was added; in a pass with both,
            // stale entries stay until a later pass. This removal takes the writer lock again.
            if (printerListChangedEventArgs.AddedPrinters.Count != 0)
            {
                FirePrinterListChangedEvent(printerListChangedEventArgs);
            }
            else if (printerListChangedEventArgs.RemovedPrinters.Count != 0)
            {
                m_PrinterListLock.AcquireWriterLock(Timeout.Infinite);
                try
                {
                    foreach (AiOPrinter printer in printerListChangedEventArgs.RemovedPrinters)
                    {
                        m_InstalledPrinters.Remove(printer);
                    }
                }
                finally
                {
                    m_PrinterListLock.ReleaseWriterLock();
                }

                FirePrinterListChangedEvent(printerListChangedEventArgs);
            }

            // Status changes fire after the list event, so their handlers already see new printers
            // in the list.
            if (printerStatusChangedEventArgs.StatusChanges.Count != 0)
            {
                FirePrinterStatusChangedEvent(printerStatusChangedEventArgs);
            }

            if (printerPropertyChangedEventArgs.Printers.Count != 0)
            {
                FirePrinterPropertyChangedEvent(printerPropertyChangedEventArgs);
            }

            // Fires after every pass that gets this far, even when nothing changed.
            FireRefreshCompletedEvent();
        }

        /// <summary>
        /// Returns false for a null or empty name and whenever no SDK is selected for the printer.
        /// </summary>
        private bool IsSupportedPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                return false;
            }

            IAiOSDK SDK = SDKService.SelectUsingPrinterName(printerName);
            if (SDK is ComSDK)
            {
                ComSDK sdk = SDK as ComSDK;
                // ComSDK decides support through SelectPrinterForCommand, and other SDKs through
                // IsVelnetoPrinter.
                return SDK != null && sdk.SelectPrinterForCommand(printerName);
            }
            else
            {
                return SDK != null && SDK.IsVelnetoPrinter(printerName);
            }
        }

        /// <summary>
        /// Any nonzero UsbFlag counts as USB.
        /// </summary>
        private ConnectionType GetConnectionType(IPrinterStatus printerStatus)
        {
            // 0 is network
            if (printerStatus.UsbFlag == 0)
            {
                return ConnectionType.Network;
            }
            else
            {
                return ConnectionType.Usb;
            }
        }

        /// <summary>
        /// Returns network only when the NetAttached bit is set in the port type. Every other port
        /// counts as USB.
        /// </summary>
        private ConnectionType GetConnectionType(Win32.PORT_INFO_2 portInfo)
        {
            if ((portInfo.fPortType & Win32.PortType.NetAttached) != 0)
            {
                return ConnectionType.Network;
            }
            else
            {
                return ConnectionType.Usb;
            }
        }

        /// <summary>
        /// A linear search using AiOPrinter.Equals, and callers hold the writer lock. It returns
        /// the listed instance, not the argument.
        /// </summary>
        private AiOPrinter GetExistedPrinterFromList(AiOPrinter printer)
        {
            if (printer == null)
            {
                return null;
            }

            foreach (AiOPrinter p in m_InstalledPrinters)
            {
                if (printer.Equals(p))
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// A non-empty value from the driver data in the registry wins. Otherwise, USB printers
        /// look up VID and PID in the model configuration, network printers are matched through
        /// discovery by port, and other types get an empty string. A USB printer without a model
        /// configuration returns whatever the driver-data lookup gave, null or empty.
        /// </summary>
        private string GetPrinterSerialNumber(string printerName, string driverName, string portName, ConnectionType connectionType)
        {
            string printerSerialNumber = GetPrinterSerialNumberFromDriverData(printerName);
            if (!string.IsNullOrEmpty(printerSerialNumber))
            {
                return printerSerialNumber;
            }

            Configuration.AiO.ModelMapElement info;

            switch (connectionType)
            {
                case ConnectionType.Usb:
                    info = ModelConfigurationHelper.GetModelConfigurationByDriverName(driverName);
                    if (info != null)
                    {
                        printerSerialNumber = GetUsbPrinterSerialNumber(printerName, info.Vid, info.Pid);
                    }
                    break;
                case ConnectionType.Network:
                    printerSerialNumber = GetNetworkPrinterSerialNumber(portName);
                    break;
                default:
                    printerSerialNumber = string.Empty;
                    break;
            }

            return printerSerialNumber;
        }

        /// <summary>
        /// Reads the Serial Number value under the printer's PrinterDriverData key. A binary value
        /// is decoded as UTF-16 and cut at the first NUL, so the bytes for AB followed by a zero
        /// pair give AB. A string value is used as it is. A missing key or value, or binary data
        /// without a NUL, throws inside the try, and the method logs it and returns null.
        /// </summary>
        private string GetPrinterSerialNumberFromDriverData(string printerName)
        {
            string serialNumber = null;

            try
            {
                string registryPath = @"SYSTEM\CurrentControlSet\Control\Print\Printers\" + printerName + @"\PrinterDriverData";

                using(RegistryKey registryKey= Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryPath))
                {
                    object value = registryKey.GetValue("Serial Number");
                    if (registryKey.GetValueKind("Serial Number") == RegistryValueKind.Binary)
                    {
                        string tmp = Encoding.Unicode.GetString((byte[])value);
                        serialNumber = tmp.Substring(0, tmp.IndexOf('\0'));
                    }
                    else if (registryKey.GetValueKind("Serial Number") == RegistryValueKind.String)
                    {
                        serialNumber = (string)value;
                    }

                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e.ToString(), 3, LogCategory.All, this);
            }

            return serialNumber;
        }

        private string GetUsbPrinterSerialNumber(string printerName, string vid, string pid)
        {
            string deviceInstanceId = string.Empty;

            string registryKeyName = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Printers\" + printerName + @"\PnPData";

            // The default is empty, and null comes back when the key is missing. Both lead to a
            // null return below.
            object value = Microsoft.Win32.Registry.GetValue(registryKeyName, "DeviceInstanceId", String.Empty);

            deviceInstanceId = value != null ? value.ToString() : null;

            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            int lastIndexOfPathSlash = deviceInstanceId.LastIndexOf('\\');
            int lastIndexOfSplitLine = deviceInstanceId.LastIndexOf('&');

            // Takes the text between the last backslash and the last ampersand, so X\Y\abc&1 gives
            // abc. Input with no ampersand after the last backslash makes Substring throw, and
            // that reaches the per-printer catch in RefreshPrinterStatusPrivate.
            string serviceName = deviceInstanceId.Substring(lastIndexOfPathSlash + 1, lastIndexOfSplitLine - lastIndexOfPathSlash - 1);


            using (RegistryKey usbKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB", false))
            {
                if (usbKey == null)
                {
                    return null;
                }

                string[] subKeyNames = usbKey.GetSubKeyNames();

                string keyName = null;
                // The key prefix is built from the configured VID and PID, so 12 and 34 give
                // vid_12&pid_34. Candidate key names are lowercased before the prefix test, but
                // the prefix itself is not.
                string commonKeyName = string.Format("vid_{0}&pid_{1}", vid, pid);

                foreach (string s in subKeyNames)
                {
                    // This first step only searches longer names with the prefix. The key whose
                    // name is exactly the prefix is searched in the second step.
                    if (s.Length != commonKeyName.Length && s.ToLower().StartsWith(commonKeyName))
                    {
                        using (RegistryKey key = usbKey.OpenSubKey(s, false))
                        {
                            if (key == null)
                            {
                                continue;
                            }

                            // Finds the instance whose ParentIdPrefix matches the service name
                            // taken from the device instance ID.
                            string m_SubKeyName = FindSubKey(key, "ParentIdPrefix", serviceName);
                            if (string.IsNullOrEmpty(m_SubKeyName))
                            {
                                continue;
                            }

                            int lastIndexOfSlash = m_SubKeyName.LastIndexOf('&');
                            // Keeps the matched instance name up to its last ampersand, so p&q&0
                            // gives p&q. That text is the ParentIdPrefix sought in the second
                            // step.
                            keyName = m_SubKeyName.Substring(0, lastIndexOfSlash);
                        }

                        if (keyName != null)
                        {
                            break;
                        }
                    }
                }

                // In the second step, under the exact vid/pid key, the instance whose
                // ParentIdPrefix equals keyName is returned as the serial number. If keyName
                // stayed null, nothing matches, because every string compares greater than null.
                using (RegistryKey key = usbKey.OpenSubKey(commonKeyName, false))
                {
                    if (key == null)
                    {
                        return null;
                    }

                    string m_SubKeyName = FindSubKey(key, "ParentIdPrefix", keyName);
                    if (!string.IsNullOrEmpty(m_SubKeyName))
                    {
                        return m_SubKeyName;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Returns the first subkey name whose named value equals the given text, ignoring case, or
        /// null. A missing value reads as empty, so it matches only an empty search text.
        /// </summary>
        private static string FindSubKey(RegistryKey key, string name, string value)
        {
            string[] keyNames = key.GetSubKeyNames();
            foreach (string keyName in keyNames)
            {
                using (RegistryKey subKey = key.OpenSubKey(keyName, false))
                {
                    if (subKey == null)
                    {
                        continue;
                    }

                    object obj = subKey.GetValue(name, string.Empty);
                    if (obj == null)
                    {
                        continue;
                    }

                    if (0 != string.Compare(obj.ToString(), value, true))
                    {
                        continue;
                    }

                    return keyName;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the port's IP address and host name from the Standard TCP/IP port registry keys.
        /// It then runs a network discovery and returns the serial number of the first discovered
        /// printer that matches, or an empty string when none does.
        /// </summary>
        private static string GetNetworkPrinterSerialNumber(string portName)
        {
            string ipAddress = GetPortIPAddress(portName);
            string hostName = GetPortHostName(portName);

            // Drops a trailing .local, so printer1.local becomes printer1. Names without that
            // suffix are used unchanged.
            string simpleHostName = hostName != null && hostName.EndsWith(".local") ? hostName.Substring(0, hostName.Length - ".local".Length) : hostName;

            // A new discovery runs on every call, which means once for each network printer whose
            // serial number was not found in driver data.
            NetworkPrinterDiscoveryManager mgr = new NetworkPrinterDiscoveryManager();
            List<NetworkPrinter> printers = mgr.GetNetworkPrinters();
            foreach (NetworkPrinter printer in printers)
            {
                // Returns the first discovered printer that matches by either host name, IP
                // address or inet name. A port value that is null or empty matches nothing.
                if ((!string.IsNullOrEmpty(simpleHostName) && string.Compare(printer.HostName, simpleHostName, true) == 0) ||
                    (!string.IsNullOrEmpty(hostName) && string.Compare(printer.HostName, hostName, true) == 0) ||
                    (!string.IsNullOrEmpty(ipAddress) && string.Compare(printer.IPAddress, ipAddress, true) == 0) ||
                    (!string.IsNullOrEmpty(hostName) && string.Compare(printer.InetName, hostName, true) == 0))
                {
                    return printer.SerialNumber;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns null when the port key or its IPAddress value does not exist, or when the read
        /// throws.
        /// </summary>
        private static string GetPortIPAddress(string portName)
        {
            try
            {
                string keyName = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports\" + portName;
                object value = Microsoft.Win32.Registry.GetValue(keyName, "IPAddress", null);
                return value != null ? value.ToString() : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the port key or its HostName value does not exist, or when the read
        /// throws.
        /// </summary>
        private static string GetPortHostName(string portName)
        {
            try
            {
                string keyName = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports\" + portName;
                object value = Microsoft.Win32.Registry.GetValue(keyName, "HostName", null);
                string returnValue = value != null ? value.ToString() : null;
                return returnValue;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Body of the WIA thread. Application.Run blocks in a message loop, so the unregister call
        /// runs only after that loop ends.
        /// </summary>
        private void WiaEventThread_Func()
        {
            DoRegisterWiaEvents();

            Application.Run();

            DoUnregisterWiaEvents();
        }

        private void RegisterWiaEvents()
        {
            if (m_WiaEventThread.IsAlive)
            {
                return;
            }

            m_WiaEventThread.Start();
        }

        /// <summary>
        /// Ends the WIA thread with Thread.Abort, and only while that thread is alive.
        /// </summary>
        private void UnregisterWiaEvents()
        {
            if (!m_WiaEventThread.IsAlive)
            {
                return;
            }

            m_WiaEventThread.Abort();
        }

        /// <summary>
        /// Device connect and disconnect events each start an asynchronous refresh, and every other
        /// event is ignored.
        /// </summary>
        private void WiaEventHandler(string eventId, string deviceId, string itemId)
        {
            switch (eventId)
            {
                case "{A28BBADE-64B6-11D2-A231-00C04FA31809}":// WIA_EVENT_DEVICE_CONNECTED
                case "{143E4E83-6497-11D2-A231-00C04FA31809}":// WIA_EVENT_DEVICE_DISCONNECTED
                    RefreshPrinterStatus();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe on another
        /// thread cannot leave a null delegate between the check and the call. An exception from a
        /// subscriber is logged and does not stop the pass, though later subscribers in the same
        /// multicast delegate are then not called.
        /// </summary>
        private void FirePrinterListChangedEvent(PrinterListChangedEventArgs args)
        {
            EventHandler<PrinterListChangedEventArgs> handler = PrinterListChanged;
            if (handler != null)
            {
                try
                {
                    handler(this, args);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), 3, LogCategory.Application, this);
                }
            }
        }

        /// <summary>
        /// Follows the same copy, check and log pattern as FirePrinterListChangedEvent.
        /// </summary>
        private void FirePrinterStatusChangedEvent(PrinterStatusChangedEventArgs args)
        {
            EventHandler<PrinterStatusChangedEventArgs> handler = PrinterStatusChanged;
            if (handler != null)
            {
                try
                {
                    handler(this, args);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), 3, LogCategory.Application, this);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern, passing EventArgs.Empty.
        /// </summary>
        private void FireRefreshCompletedEvent()
        {
            EventHandler handler = RefreshCompleted;
            if (handler != null)
            {
                try
                {
                    handler(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), 3, LogCategory.Application, this);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for property changes.
        /// </summary>
        private void FirePrinterPropertyChangedEvent(PrinterPropertyChangedEventArgs args)
        {
            EventHandler<PrinterPropertyChangedEventArgs> handler = PrinterPropertyChanged;
            if (handler != null)
            {
                try
                {
                    handler(this, args);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), 3, LogCategory.Application, this);
                }
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Stops watching, detaches and disposes the worker, and clears the list and three event
        /// subscriptions.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            // The monitor is reentrant for the same thread, so the nested lock inside
            // StopStatusWatcher does not block.
            lock (m_ObjectLock)
            {
                StopStatusWatcher();
                UninitializeRefreshWorker();
                m_RefreshWorker.Dispose();

                m_PrinterListLock.ReleaseLock();

                m_InstalledPrinters.Clear();

                RefreshCompleted = null;
                PrinterListChanged = null;
                PrinterStatusChanged = null;
            }
        }

        /// <summary>
        /// Runs the same cleanup as Dispose when the object is finalized without having been
        /// disposed.
        /// </summary>
        ~PrinterStatusWatcher()
        {
            Dispose(false);
        }

        #endregion

    }
}
