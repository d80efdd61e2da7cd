/*
 * Tracks the installed AiO printers and which one is current, fed by a status watcher whose events
 * it relays to its own subscribers. Initialize saves the requested printer identifier and starts
 * the watcher. The watcher's first RefreshCompleted then marks the object initialized, picks the
 * current printer and raises Initialized. Later list changes add and remove printers and move the
 * current printer if it was removed, preferring a re-added printer with the same serial number,
 * then a default printer, then the first installed one. One lock guards the list, the current
 * printer and the flags, and each event is raised with its handler's exceptions caught and logged.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Collections.ObjectModel;
using Inkjet.Configuration.AiO;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware.Properties;

namespace Inkjet.Hardware
{
    /// <summary>
    /// Provides a type from which a class to manager printers kind of AiO printers,
    /// monitor network connectivity change of them.
    /// </summary>
    public class AiOPrinters : IDisposable
    {
        #region top level methods

        /// <summary>
        /// Occurs when the printer list changed.
        /// </summary>
        public event EventHandler<PrinterListChangedEventArgs> PrinterListChanged;

        /// <summary>
        /// Occurs when the printer status changed.
        /// </summary>
        public event EventHandler<PrinterStatusChangedEventArgs> PrinterStatusChanged;

        /// <summary>
        /// Occurs when the current printer changed.
        /// </summary>
        public event EventHandler CurrentPrinterChanged;

        /// <summary>
        /// Occurs when the printer properties changed.
        /// </summary>
        public event EventHandler<PrinterPropertyChangedEventArgs> PrinterPropertyChanged;

        /// <summary>
        /// Occurs when the initialization of this class has completed.
        /// </summary>
        public event EventHandler Initialized;

        /// <summary>
        /// Occurs when the printers status has been refreshed.
        /// </summary>
        public event EventHandler RefreshCompleted;

        /// <summary>
        /// Gets a value indicating whether this class has been initialized.
        /// </summary>
        public bool IsInitialized
        {
            // Reads and writes go through m_ObjectLock, the same lock that guards the printer list
            // and the current printer.
            get
            {
                lock (m_ObjectLock)
                {
                    return m_Initialized;
                }
            }

            // Private, so only the first RefreshCompleted and Dispose change the flag. Monitor
            // locks are reentrant, so Dispose can call this while it already holds m_ObjectLock.
            private set
            {
                lock (m_ObjectLock)
                {
                    m_Initialized = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the printers's status should be refreshed automatically.
        /// </summary>
        public bool UpdatePrinterStatus
        {
            // Passes straight through to the watcher without the lock, and works before Initialize
            // because the watcher is created with this object.
            get
            {
                return m_StatusWatcher.UpdatePrinterStatus;
            }
            set
            {
                m_StatusWatcher.UpdatePrinterStatus = value;
            }
        }

        /// <summary>
        /// Gets a list of all installed printers.
        /// </summary>
        public IList<AiOPrinter> InstalledPrinters
        {
            get
            {
                IList<AiOPrinter> result;
                lock (m_ObjectLock)
                {
                    // The wrapper is made under the lock over a copy of the list, so later
                    // additions and removals do not affect it.
                    result = new ReadOnlyCollection<AiOPrinter>(new List<AiOPrinter>(m_InstalledPrinters));
                }
                return result;
            }
        }

        /// <summary>
        /// Gets or sets the current printer.
        /// </summary>
        public AiOPrinter CurrentPrinter
        {
            // Read under the lock so it pairs with SetCurrentPrinter and with the list-change
            // handler, which both write m_CurrentPrinter.
            get
            {
                AiOPrinter result;
                lock (m_ObjectLock)
                {
                    result = m_CurrentPrinter;
                }
                return result;
            }
            // Goes through SetCurrentPrinter, so a printer missing from the installed list, or
            // null while any printer is installed, is ignored without raising
            // CurrentPrinterChanged.
            set
            {
                SetCurrentPrinter(value);
            }
        }

        /// <summary>
        /// Gets the model mapping information of the current printer.
        /// </summary>
        public ModelMapElement CurrentPrinterModel
        {
            get
            {
                ModelMapElement result;
                lock (m_ObjectLock)
                {
                    // Null while no printer is current, for example before the first refresh or
                    // after the last printer is removed.
                    result = m_CurrentPrinter == null ? null : m_CurrentPrinter.ModelConfiguration;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the family mapping information of the current printer.
        /// </summary>
        public FamilyMapElement CurrentPrinterFamily
        {
            get
            {
                FamilyMapElement result;
                lock (m_ObjectLock)
                {
                    result = m_CurrentPrinter == null ? null : m_CurrentPrinter.FamilyConfiguration;
                }
                return result;
            }
        }

        /// <summary>
        /// Initializes printer status watcher.
        /// </summary>
        /// <param name="printerIdetifier">
        /// The identifier of the printer which include installed and non-installed printers.
        /// If this string is empty, the default printer will be the current printer.
        /// </param>
        public void Initialize(string printerIdetifier)
        {
            // Checking and setting under one lock means a second call returns without subscribing
            // twice. m_WatcherStarted covers the window before the first refresh, when
            // IsInitialized is still false.
            lock (m_ObjectLock)
            {
                if (IsInitialized || m_WatcherStarted)
                {
                    return;
                }

                m_WatcherStarted = true;
                m_InitialPrinterIdentifier = printerIdetifier;
            }
            // Handlers are attached before the watcher starts, so anything it raises after
            // starting reaches this object.
            SubscribeWatcherEvents();
            m_StatusWatcher.StartStatusWatcher(3000);
        }

        /// <summary>
        /// Refresh all printers status, including installed and not installed printers.
        /// </summary>
        public void RefreshPrinterStatus()
        {
            // Initialize alone does not set IsInitialized; only the watcher's first
            // RefreshCompleted does. So this throws until that refresh has arrived.
            if (!this.IsInitialized)
            {
                throw new InvalidOperationException("This class has not been initialized.");
            }

            m_StatusWatcher.RefreshPrinterStatus();
        }

        /// <summary>
        /// Select the printer which will been choosen when using TWAIN datasource to scan,
        /// if there are more than one AiO printers.
        /// </summary>
        /// <param name="printer">The printer to be selected.</param>
        /// <remarks>
        /// If the printer parameter is null, the current printer will been configured.
        /// </remarks>
        public void ChoosePrinterForScan(AiOPrinter printer)
        {
            // Null falls back to CurrentPrinter, which can itself be null. SetTwainEnvironmentVar
            // then writes an empty value.
            if (printer == null)
            {
                printer = CurrentPrinter;
            }
            SetTwainEnvironmentVar(printer);
        }
        #endregion

        #region manage watcher

        /// <summary>
        /// Created with the object and shared by all public members. Dispose disposes it.
        /// </summary>
        private readonly IPrinterStatusWatcher m_StatusWatcher = new PrinterStatusWatcher();

        private void SubscribeWatcherEvents()
        {
            m_StatusWatcher.PrinterListChanged += m_StatusWatcher_PrinterListChanged;
            m_StatusWatcher.PrinterStatusChanged += m_StatusWatcher_PrinterStatusChanged;
            m_StatusWatcher.RefreshCompleted += m_StatusWatcher_RefreshCompleted;
            m_StatusWatcher.PrinterPropertyChanged += m_StatusWatcher_PrinterPropertyChanged;
        }

        private void UnsubscribeWatcherEvents()
        {
            m_StatusWatcher.PrinterListChanged -= m_StatusWatcher_PrinterListChanged;
            m_StatusWatcher.PrinterStatusChanged -= m_StatusWatcher_PrinterStatusChanged;
            m_StatusWatcher.RefreshCompleted -= m_StatusWatcher_RefreshCompleted;
            m_StatusWatcher.PrinterPropertyChanged -= m_StatusWatcher_PrinterPropertyChanged;
        }
        #endregion

        #region manage all printers

        /// <summary>
        /// Guards m_InstalledPrinters, m_CurrentPrinter and the two flags below.
        /// </summary>
        private readonly object m_ObjectLock = new object();
        private readonly List<AiOPrinter> m_InstalledPrinters = new List<AiOPrinter>();
        private AiOPrinter m_CurrentPrinter;
        private bool m_Initialized;
        /// <summary>
        /// Set by Initialize and never reset here, so after Dispose a new Initialize call returns
        /// early.
        /// </summary>
        private bool m_WatcherStarted;
        /// <summary>
        /// Held from Initialize until the first RefreshCompleted passes it to
        /// InitialCurrentPrinter. Dispose clears it.
        /// </summary>
        private string m_InitialPrinterIdentifier;

        /// <summary>
        /// Picks the startup printer in this order: the printer whose Identifier matches, else a
        /// default printer, else the first installed, else null. Example: with [A, B(default), C]
        /// and identifier "C" it picks C, with "X" it picks B, and with an empty identifier it
        /// picks B.
        /// </summary>
        private void InitialCurrentPrinter(string initIdentifier)
        {
            AiOPrinter initPrinter = null;
            AiOPrinter defalutPrinter;
            bool mustSetCurrent;

            lock (m_ObjectLock)
            {
                defalutPrinter = null;
                // A null or empty identifier means only a default printer is sought.
                mustSetCurrent = !string.IsNullOrEmpty(initIdentifier);

                // find the initialization printer and default printer.
                foreach (AiOPrinter printer in m_InstalledPrinters)
                {
                    if (printer.IsDefault)
                    {
                        defalutPrinter = printer;
                        // Without an identifier the first default printer ends the scan. With one,
                        // the scan goes on because the match may come later, and a later default
                        // printer then replaces an earlier one.
                        if (!mustSetCurrent)
                        {
                            // do not need to find the assinged printer
                            break;
                        }
                    }

                    // There is no break, so if several printers share the identifier, the last one
                    // in the list wins.
                    if (printer.Identifier == initIdentifier)
                    {
                        initPrinter = printer;
                    }
                }

                // set the current printer
                if (initPrinter == null)
                {
                    // assigned printer not found, set default as the current printer
                    if (defalutPrinter != null)
                    {
                        initPrinter = defalutPrinter;
                    }
                    // there is no default printer, set the first as the current printer
                    else if (m_InstalledPrinters.Count > 0)
                    {
                        initPrinter = m_InstalledPrinters[0];
                    }
                }
            }

            // Called outside the lock. SetCurrentPrinter locks again and raises
            // CurrentPrinterChanged only if the choice differs from the present current printer.
            SetCurrentPrinter(initPrinter);
        }

        /// <summary>
        /// Before assigning, three guards apply under the lock. The same printer raises no event.
        /// Null is refused while any printer is installed. A printer that List.Contains does not
        /// find in m_InstalledPrinters is refused. Only an accepted change raises
        /// CurrentPrinterChanged.
        /// </summary>
        private void SetCurrentPrinter(AiOPrinter printer)
        {
            lock (m_ObjectLock)
            {
                if (m_CurrentPrinter == printer)
                {
                    return;
                }

                if (printer == null && m_InstalledPrinters.Count > 0)
                {
                    // do not set current printer to be null when
                    // there is more than one printer
                    return;
                }

                if (printer != null && !m_InstalledPrinters.Contains(printer))
                {
                    // printer is not exsited in the installed printer list.
                    return;
                }

                m_CurrentPrinter = printer;
            }
            // Raised after the lock is released, so subscriber code never runs while m_ObjectLock
            // is held.
            FireCurrentPrinterChangedEvent();
        }

        /// <summary>
        /// Builds a device identifier for the printer and stores it in the environment variable
        /// named by Settings.Default.TwainEnvironVarName. A null printer leaves envVal empty, so
        /// the variable is cleared. A missing model configuration logs and returns without touching
        /// the variable.
        /// </summary>
        private void SetTwainEnvironmentVar(AiOPrinter printer)
        {
            string envVal = string.Empty;
            if (printer != null)
            {
                ModelMapElement model = printer.ModelConfiguration;
                if (model == null)
                {
                    LoggerManager.Write(
                        "Cannot get the model information of the printer " + printer.PrinterName, 
                        LogLevel.Error, LogCategory.Default, this);
                    return;
                }

                // For USB, the USBDeviceID template from settings is filled with Vid, Pid and
                // serial number. The network template also takes the scanner's service name as a
                // fourth argument.
                if (printer.ConnectionType == ConnectionType.USB)
                {
                    envVal = string.Format(Settings.Default.USBDeviceID, model.Vid, model.Pid, printer.SerialNumber);
                }
                else
                {
                    string serviceName;
                    try
                    {
                        // Any failure in the lookup is logged and replaced by the fallback service
                        // name. A null scanner throws on ServiceName and is caught the same way.
                        NetworkPrinterDiscoveryManager discoveryMngr = new NetworkPrinterDiscoveryManager();
                        NetworkScanner scanner = discoveryMngr.GetNetworkScannerFromSerialNumber(printer.SerialNumber);
                        serviceName = scanner.ServiceName;
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, LogLevel.Error, this);
                        serviceName = "_scanner._tcp";
                    }

                    envVal = string.Format(
                        Settings.Default.NetworkDeviceID, model.Vid, model.Pid, printer.SerialNumber, serviceName);
                }
            }
            
            try
            {
                // The two-argument overload targets the process, and an empty value removes the
                // variable, so the old process value is dropped before the new write.
                Environment.SetEnvironmentVariable(Settings.Default.TwainEnvironVarName, "");
                LoggerManager.Default.WriteLog(string.Format("Write Enviroment viriable KDS_EXACTMATCHUNICODE in Process viriables-->>{0}", envVal), LogLevel.Error, LogCategory.None, this);
                // Each scope is written and then read back. A mismatch clears the process value
                // and moves to the next wider scope: process, then user, then machine. With an
                // empty envVal the read-back is null, which never equals the empty string, so all
                // three scopes are tried.
                Environment.SetEnvironmentVariable(Settings.Default.TwainEnvironVarName, envVal, EnvironmentVariableTarget.Process);
                string readBackValue = Environment.GetEnvironmentVariable(Settings.Default.TwainEnvironVarName, EnvironmentVariableTarget.Process);
                LoggerManager.Default.WriteLog(string.Format("Read Enviroment viriable KDS_EXACTMATCHUNICODE Process viriables-->>{0}", readBackValue), LogLevel.Error, LogCategory.None, this);

                if (readBackValue != envVal)
                {
                    Environment.SetEnvironmentVariable(Settings.Default.TwainEnvironVarName, "");
                    LoggerManager.Default.WriteLog("Set KDS_EXACTMATCHUNICODE to Process viriable failed, set it in user viraiable", LogLevel.Error, LogCategory.None, this);
                    LoggerManager.Default.WriteLog(string.Format("Write Enviroment viriable KDS_EXACTMATCHUNICODE in User viriables-->>{0}", envVal), LogLevel.Error, LogCategory.None, this);
                    // User and machine values persist beyond this process. A write that throws at
                    // any scope lands in the catch below, which clears the process value and logs
                    // the exception.
                    Environment.SetEnvironmentVariable(Settings.Default.TwainEnvironVarName, envVal, EnvironmentVariableTarget.User);
                    readBackValue = Environment.GetEnvironmentVariable(Settings.Default.TwainEnvironVarName, EnvironmentVariableTarget.User);
                    LoggerManager.Default.WriteLog(string.Format("Read Enviroment viriable KDS_EXACTMATCHUNICODE in User viriables-->>{0}", readBackValue), LogLevel.Error, LogCategory.None, this);

                    if (readBackValue != envVal)
                    {
                        Environment.SetEnvironmentVariable(Settings.Default.TwainEnvironVarName, "");
                        LoggerManager.Default.WriteLog("Set KDS_EXACTMATCHUNICODE to user viriable failed, set it in system viraiable", LogLevel.Error, LogCategory.None, this);

                        
                        LoggerManager.Default.WriteLog(string.Format("Write Enviroment viriable KDS_EXACTMATCHUNICODE in Machine viriables-->>{0}", envVal), LogLevel.Error, LogCategory.None, this);
                        Environment.SetEnvironmentVariable(Settings.Default.TwainEnvironVarName, envVal, EnvironmentVariableTarget.Machine);
                        readBackValue = Environment.GetEnvironmentVariable(Settings.Default.TwainEnvironVarName, EnvironmentVariableTarget.Machine);
                        LoggerManager.Default.WriteLog(string.Format("Read Enviroment viriable KDS_EXACTMATCHUNICODE in Machine viriables-->>{0}", readBackValue), LogLevel.Error, LogCategory.None, this);

                        if (readBackValue != envVal)
                        {
                            Environment.SetEnvironmentVariable(Settings.Default.TwainEnvironVarName, "");
                            LoggerManager.Default.WriteLog("Set KDS_EXACTMATCHUNICODE failed.", LogLevel.Error, LogCategory.Default, this);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Environment.SetEnvironmentVariable(Settings.Default.TwainEnvironVarName, "");
                LoggerManager.Default.WriteException(ex, LogLevel.Error, this);
            }
        }

        #endregion

        #region printer status watcher events

        /// <summary>
        /// Applies the watcher's added and removed lists to m_InstalledPrinters and decides the new
        /// current printer. That printer is set before PrinterListChanged is raised.
        /// </summary>
        private void m_StatusWatcher_PrinterListChanged(object sender, PrinterListChangedEventArgs e)
        {
            bool currentPrinterChanged = false;

            // Read through the locking getter before this method takes the lock, so oldPrinter is
            // the current printer as it stood when the event arrived.
            AiOPrinter oldPrinter = CurrentPrinter;
            AiOPrinter newCurrentPrinter = oldPrinter;

            lock (m_ObjectLock)
            {
                m_InstalledPrinters.AddRange(e.AddedPrinters);
                foreach (AiOPrinter printer in e.RemovedPrinters)
                {
                    // Marks that the current printer itself is being removed, which triggers the
                    // fallback choice below unless a same-serial replacement is found.
                    if (printer == oldPrinter)
                    {
                        currentPrinterChanged = true;
                    }
                    m_InstalledPrinters.Remove(printer);
                }

                // avoid to change the current printer when sn are the same
                // for the usb disconnect/reconnect and wireless printer power on/off situation
                foreach (AiOPrinter printer in e.RemovedPrinters)
                {
                    foreach (AiOPrinter item in e.AddedPrinters)
                    {
                        // Example: a USB unplug and replug arrives as removed A with serial 123
                        // and added A' with serial 123. A' becomes current and no fallback choice
                        // is made.
                        if (printer == oldPrinter && item.SerialNumber == printer.SerialNumber)
                        {
                            currentPrinterChanged = false;
                            newCurrentPrinter = item;
                            break;
                        }
                    }
                }

                // set initial current printer
                if (oldPrinter == null && e.AddedPrinters.Count > 0)
                {
                    newCurrentPrinter = e.AddedPrinters[0];
                    foreach (AiOPrinter printer in e.AddedPrinters)
                    {
                        if (printer.IsDefault)
                        {
                            newCurrentPrinter = printer;
                            break;
                        }
                    }
                }
                else if (currentPrinterChanged)
                {
                    // choose the other printer to become current if the current removed
                    if (m_InstalledPrinters.Count > 0)
                    {
                        // use the default printer if there is,
                        // else use the first printer in this collection
                        foreach (AiOPrinter printer in m_InstalledPrinters)
                        {
                            if (printer.IsDefault)
                            {
                                newCurrentPrinter = printer;
                                break;
                            }
                        }

                        // newCurrentPrinter started as oldPrinter, so still holding it means no
                        // default was found. For example, with remaining [B, C] and no default,
                        // the current printer becomes B.
                        if (newCurrentPrinter == null || newCurrentPrinter == oldPrinter)
                        {
                            newCurrentPrinter = m_InstalledPrinters[0];
                        }
                    }
                    else
                    {
                        // there is no printers installed,
                        // set current printer to null.
                        newCurrentPrinter = null;
                    }
                }
            }

            // The setter raises CurrentPrinterChanged before PrinterListChanged, so list
            // subscribers already see the new current printer. With no printers left, null is
            // accepted because the list is empty.
            if (oldPrinter != newCurrentPrinter)
            {
                CurrentPrinter = newCurrentPrinter;
            }
            // Raised for every list change from the watcher, even when the current printer stays
            // the same.
            FirePrinterListChangedEvent(e);
        }

        private void m_StatusWatcher_PrinterStatusChanged(object sender, PrinterStatusChangedEventArgs e)
        {
            FirePrinterStatusChangedEvent(e);
        }

        /// <summary>
        /// The first refresh finishes initialization: it sets the flag, chooses the current printer
        /// from the saved identifier, then raises Initialized before RefreshCompleted. Initialized
        /// handlers therefore already see CurrentPrinter. Later refreshes only raise
        /// RefreshCompleted.
        /// </summary>
        private void m_StatusWatcher_RefreshCompleted(object sender, EventArgs e)
        {
            if (!IsInitialized)
            {
                IsInitialized = true;
                InitialCurrentPrinter(m_InitialPrinterIdentifier);
                FireInitializedEvent();
            }

            FireRefreshCompletedEvent();
        }

        private void m_StatusWatcher_PrinterPropertyChanged(object sender, PrinterPropertyChangedEventArgs e)
        {
            FirePrinterPropertyChangedEvent(e);
        }
        #endregion

        #region fire events method

        /// <summary>
        /// The handler is copied to a local, so an unsubscribe between the null check and the call
        /// cannot null it. A throwing subscriber is logged instead of propagating into the
        /// watcher's callback, though it stops any later handlers in the invocation list.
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
                    LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.None, this);
                }
            }
        }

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
                    LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.None, this);
                }
            }
        }

        /// <summary>
        /// Called from SetCurrentPrinter, so it runs on whichever thread set the printer or
        /// delivered the list change.
        /// </summary>
        private void FireCurrentPrinterChangedEvent()
        {
            EventHandler handler = CurrentPrinterChanged;
            if (handler != null)
            {
                try
                {
                    handler(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.None, this);
                }
            }
        }

        /// <summary>
        /// Raised once, from the first RefreshCompleted after Initialize.
        /// </summary>
        private void FireInitializedEvent()
        {
            EventHandler handler = Initialized;
            if (handler != null)
            {
                try
                {
                    handler(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.None, this);
                }
            }
        }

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
                    LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.None, this);
                }
            }
        }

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
                    LoggerManager.Write(ex.ToString(), LogLevel.Error, LogCategory.None, this);
                }
            }
        }
        #endregion

        #region dispose

        /// <summary>
        /// Performs application-defined tasks associated with
        /// freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization keeps the finalizer from repeating the cleanup after an
            // explicit Dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not consulted, so the same steps run from Dispose and from the
        /// finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (m_ObjectLock)
            {
                // unsubscribe watcher events
                UnsubscribeWatcherEvents();
                // After this, RefreshPrinterStatus throws. m_WatcherStarted stays true, so
                // Initialize does not start the disposed watcher again.
                IsInitialized = false;

                // dispose printer status watcher
                m_StatusWatcher.Dispose();

                // dispose resources
                m_InstalledPrinters.Clear();
                m_InitialPrinterIdentifier = null;
                m_CurrentPrinter = null;

                // Drops the subscribers to PrinterListChanged and PrinterStatusChanged. The other
                // public events keep theirs.
                PrinterListChanged = null;
                PrinterStatusChanged = null;
            }
        }

        /// <summary>
        ///Releases unmanaged resources and performs other cleanup operations before the object is reclaimed by garbage collection.
        /// </summary>
        ~AiOPrinters()
        {
            // The finalizer path runs the same cleanup as Dispose.
            Dispose(false);
        }
        #endregion
    }
}
