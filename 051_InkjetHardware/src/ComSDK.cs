namespace Inkjet.Hardware
{   
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Inkjet.Diagnostics.Logging;

    /// <summary>
    /// Implementation of IPrinterSDK that wraps the COM SDK
    /// </summary>
    public class ComSDK : IAiOSDK, IDisposable
    {
        /// <summary>
        /// Default timeout passed to the SDK by most calls below; some calls scale it, for example
        /// 2 * 5000 = 10000 for quick dial and 5 * 5000 = 25000 for the device time.
        /// </summary>
        static public uint TimeOut = 5000;
        static public uint TimeOutLong = 30000;
        static public uint TimeOutMiddle = 20000;
        static public uint PingTimeOut = 5000;

        /// <summary>
        /// Number of quick dial entries SetQuickDialNumbers serializes; the array passed in must
        /// hold at least this many.
        /// </summary>
        public static uint BRADERIA5000_MAX_QUICKDIAL_NUMBERS = 60;

        /// <summary>
        /// Number of quick dial buttons SetQuickDialButtons serializes; the array passed in must
        /// hold at least this many.
        /// </summary>
        public static uint BRADERIA5000_MAX_QUICKDIAL_BUTTONS = 5;

        /// <summary>
        /// Number of per-index button slots read by GetQuickDialButton and written by
        /// SetQuickDialButton.
        /// </summary>
        public static uint BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA = 10;

        /// <summary>
        /// Matches the 39-character cap SetFaxSendersName applies.
        /// </summary>
        public static uint BRADERIA5000_MAX_NAME_LENGTH = 39;

        /// <summary>
        /// Matches the 49-character cap SetFaxPhoneNum and SetFaxNum apply.
        /// </summary>
        public static uint BRADERIA5000_MAX_PHONE_NUMBER_LENGTH = 49;

        /// <summary>
        /// GetMDNSHostList always returns an array of exactly this length.
        /// </summary>
        public static uint BRADERIA5000_MAX_MDNS_HOSTNAMES = 10;


        #region Private constants

        /// <summary>
        /// The PrinterSDK ProgID
        /// </summary>
        private const string PrinterSDKProgID = "SamsungIJCOMSDK.PrinterSDK";

        /// <summary>
        /// The PrinterStatus ProgID
        /// </summary>
        private const string PrinterStatusProgID = "SamsungIJCOMSDK.PrinterStatus";

        /// <summary>
        /// The IStatusMonitorNotify ProgID
        /// </summary>
        private const string IStatusMonitorNotifyProgID = "SamsungIJCOMSDK.StatusMonitorNotify";

        #endregion

        #region Private members

        /// <summary>
        /// The default singleton instance
        /// </summary>
        private static ComSDK m_Default;

        /// <summary>
        /// The PrinterStatusSink responsible for status change notifications
        /// </summary>
        private PrinterStatusSink m_Sink = new PrinterStatusSink();

        /// <summary>
        /// The utilities interface for device enumeration.
        /// </summary>
        private SPPrinterSDKLib.IUtilities m_IUtilities;

        /// <summary>
        /// The printer command interface for physical and SDK printer communication
        /// </summary>
        private SPPrinterSDKLib.IPrinterCommand m_IPrinterCommand;

        /// <summary>
        /// The status monitor notify interface to invoke user interface notifications
        /// </summary>
        private SPPrinterSDKLib.IStatusMonitorNotify m_StatusMonitorNotify;

        /// <summary>
        /// The printer status interface for printer status updates
        /// </summary>
        private SPPrinterSDKLib.IPrinterStatus m_IPrinterStatus;

        /// <summary>
        /// The connection point for printer status change notification
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPoint m_Icp;

        /// <summary>
        /// The m_Icp.Advise cookie
        /// </summary>
        private int m_Cookie;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor that initializes a new instance of ComSDK using the SDKs in the system
        /// </summary>
        public ComSDK()
        {
            // get the class factory for the printer sdk
            try
            {
                // GetTypeFromProgID returns null when a ProgID is not registered; each interface
                // is then left null and the blocks below are skipped.
                Type printerSdkType = Type.GetTypeFromProgID(PrinterSDKProgID);
                Type printerStatusType = Type.GetTypeFromProgID(PrinterStatusProgID);
                Type statusMonitorNotifyType = Type.GetTypeFromProgID(IStatusMonitorNotifyProgID);

                // instantiate the printer status
                if (printerStatusType != null)
                {
                    // The cast yields null if the object lacks the interface, and the cast below
                    // would then fail; the catch at the end handles that.
                    m_IPrinterStatus = Activator.CreateInstance(printerStatusType) as SPPrinterSDKLib.IPrinterStatus;
                    // FindConnectionPoint is the first step toward subscribing to events
                    System.Runtime.InteropServices.UCOMIConnectionPointContainer icpc = (System.Runtime.InteropServices.UCOMIConnectionPointContainer)m_IPrinterStatus;
                    // The connection point is keyed by the event interface GUID; the sink passed
                    // to Advise receives these events.
                    Guid id = typeof(SPPrinterSDKLib._IPrinterStatusEvents).GUID;
                    icpc.FindConnectionPoint(ref id, out m_Icp);

                    // perform a one time registration
                    RegisterConnection();
                }
                // instantiate the status monitor notification
                if (statusMonitorNotifyType != null)
                {
                    m_StatusMonitorNotify = Activator.CreateInstance(statusMonitorNotifyType) as SPPrinterSDKLib.IStatusMonitorNotify;
                }

                // The same class supplies both IPrinterCommand and IUtilities, so two instances of
                // one ProgID are created.
                if (printerSdkType != null)
                {                    
                    // create an instance of the tron printer command interface
                    m_IPrinterCommand = Activator.CreateInstance(printerSdkType) as SPPrinterSDKLib.IPrinterCommand;
                    m_IUtilities = Activator.CreateInstance(printerSdkType) as SPPrinterSDKLib.IUtilities;

                    if (m_IUtilities != null)
                    {
                        string smPath;
                        // The status monitor is started here as soon as its path is known. RunSM
                        // later starts it only if it is not already running.
                        m_IUtilities.GetStatusMonitorExe(out smPath);
                        if (!string.IsNullOrEmpty(smPath))
                        {
                            RunSMApp(smPath);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Every failure is swallowed, so the object can exist with some or all interfaces
                // null; most members below call them without a null check.
                LoggerManager.Default.WriteLog("Fail to construct COM SDK", 1, LogCategory.All, this);
            }
        }


        /// <summary>
        /// Never throws. A missing notify interface or a COM error is only logged.
        /// </summary>
        public void ShowNotification(string xml)
        {
            if (null == m_StatusMonitorNotify)
            {
                Logger.Log("Can't Get IStatusMonitorNotify Instance");
                return;
            }

            try
            {
                m_StatusMonitorNotify.ShowNotification(xml);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Makes sure the status monitor process is running before a printer is selected. A failure
        /// to look up its path is rethrown as EKStatusMonitorRunTimeException, while an empty path
        /// just returns.
        /// </summary>
        private void RunSM()
        {
            if (m_IUtilities != null)
            {
                string smPath;
                try
                {
                    m_IUtilities.GetStatusMonitorExe(out smPath);
                }
                catch (Exception ex)
                {
                    throw new EKStatusMonitorRunTimeException(ex.ToString());
                }
                if (string.IsNullOrEmpty(smPath))
                {
                    return;
                }

                // Compares full executable paths, so a copy of the monitor started from another
                // folder is not treated as running.
                if (IsRunning(smPath))
                {
                    return;
                }
                else
                {
                    RunSMApp(smPath);
                }
            }
        }

        /// <summary>
        /// Releases resources held by the subclasses
        /// </summary>
        public void Dispose()
        {
            // Stops polling and drops the event subscription. The cookie is the one stored by the
            // most recent RegisterConnection.
            if (m_IPrinterStatus != null)
            {
                m_IPrinterStatus.Stop();
                m_Icp.Unadvise(m_Cookie);
            }
        }


        /// <summary>
        /// Advise comes before Start so the sink is subscribed before polling begins. Failures are
        /// logged, not thrown, so callers cannot tell whether events are active.
        /// </summary>
        private void RegisterConnection()
        {
            try
            {
                m_Icp.Advise(m_Sink, out m_Cookie);
                m_IPrinterStatus.Start();
                // Sets the status polling interval to 3000 for the printer status object.
                m_IPrinterStatus.SetPollingInterval(3000);
            }
            catch
            {
                LoggerManager.Default.WriteLog("Fail to RegisterConnection", 1, LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Unregisters the connection with the printer.
        /// </summary>
        private void UnRegisterConnection()
        {
            try
            {
                m_IPrinterStatus.Stop();

                // A cookie of 0 means Advise never succeeded, so there is nothing to unadvise.
                if (m_Cookie > 0)
                {
                    m_Icp.Unadvise(m_Cookie);
                }
            }
            catch
            {
                LoggerManager.Default.WriteLog("Fail to UnRegisterConnection", 1, LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Matches the process name without case, for example "networkprinterdiscovery" matches
        /// "NetworkPrinterDiscovery".
        /// </summary>
        private static bool StatusMonitorIsAlive()
        {
            System.Diagnostics.Process[] activProceses = System.Diagnostics.Process.GetProcesses();

            foreach (System.Diagnostics.Process p in activProceses)
            {
                if (p.ProcessName.ToLower().Equals("NetworkPrinterDiscovery".ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        private void RunSMApp(string smPath)
        {
            try
            {
                StringBuilder ErrMsg = new StringBuilder();
                // Starts the monitor through Win32API with the "winlogon" argument. A false return
                // is logged with the message it gives back, and no exception is raised.
                if (!Win32.Win32API.CreateProcessAsUser(smPath, Environment.CurrentDirectory, "winlogon", out ErrMsg))
                {
                    LoggerManager.Default.WriteLog(ErrMsg.ToString(), 1, LogCategory.All, this);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, 3, this);
                Logger.Log("Start SM fail");
                LoggerManager.Default.WriteLog("Fail to start SM", 1, LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Returns false for an empty path and also when process enumeration fails, so a failed
        /// check can cause a second launch.
        /// </summary>
        private static bool IsRunning(string smPath)
        {
            try
            {
                Logger.Log("SM IsRunning In");
                string fileName = smPath;

                if (!string.IsNullOrEmpty(fileName))
                {
                    System.Diagnostics.Process[] arr = System.Diagnostics.Process.GetProcesses();
                    foreach (System.Diagnostics.Process process in arr)
                    {
                        System.Diagnostics.ProcessModule pModule = null;

                        try
                        {
                            // MainModule throws for processes this user cannot inspect. Those
                            // processes are skipped rather than ending the search.
                            pModule = process.MainModule;
                        }
                        catch (Exception)
                        {
                            
                        }

                        // Path comparison ignores case, so "C:\X\SM.EXE" equals "c:\x\sm.exe".
                        if (pModule != null && string.Compare(fileName, pModule.FileName, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            Logger.Log("Found a SM");
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            finally
            {
                Logger.Log("SM IsRunning Out");
            }

            Logger.Log("Not found a SM");
            return false;
        }
        #endregion

        #region IPrinterSDK Members

        ////////////////////////////////////////////////////////////////////////////////////
        // Functions operating on device
        ////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Selects printer for command.
        /// </summary>
        /// <param name="inPrinterIconName">The SM's Printer iconName.See inPrinterIconName from SPPrinterSDKLib::IPrinterCommand::SelectPrinter</param>
        /// <returns>Flag indicating if function was successful. (returns true if function succeeds)</returns>
        public bool SelectPrinterForCommand(string inPrinterIconName)
        {
            // Command-only selection. Unlike SelectPrinter it leaves the status event subscription
            // on the previously selected printer.
            RunSM();
            SDKLockGard.WaitOne();

            // COM errors give false. A null command interface still gives true.
            bool rv = true;

            // call the com function - SelectPrinter
            try
            {
                if (m_IPrinterCommand != null)
                {
                    m_IPrinterCommand.SelectPrinter(inPrinterIconName);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write("TronCOMSDK.SelectPrinter returned: " + ex.Message, 3, LogCategory.Warning, this);
                rv = false;
            }

            return rv;
        }

        /// <summary>
        /// Selects printer to enable publishing of messages (via sinks).
        /// </summary>
        /// <param name="inPrinterIconName">The SM's Printer iconName.See inPrinterIconName from SPPrinterSDKLib::IPrinterCommand::SelectPrinter</param>
        /// <returns>Flag indicating if function was successful. (returns true if function succeeds)</returns>
        public bool SelectPrinter(string inPrinterIconName)
        {
            // RunSM can throw before the try below, so a failed monitor path lookup surfaces as an
            // exception, not as false.
            RunSM();
            SDKLockGard.WaitOne();

            // ReSharper disable once ConvertIfStatementToReturnStatement
            bool rv = true;

            try
            {
                // The subscription is torn down first so that no status events arrive while the
                // command and status objects point at different printers.
                UnRegisterConnection();

                // call the com function - SelectPrinter
                if (m_IPrinterCommand != null)
                {
                    m_IPrinterCommand.SelectPrinter(inPrinterIconName);
                }

                if (m_IPrinterStatus != null)
                {
                    m_IPrinterStatus.SelectPrinter(inPrinterIconName);
                }

                // Registering again starts polling for the newly selected printer. Its failures
                // are only logged, so the result can be true with no events.
                RegisterConnection();
            }
            catch (Exception ex)
            {
                LoggerManager.Write("TronCOMSDK.SelectPrinter returned: " + ex.Message, 3, LogCategory.Warning, this);
                rv = false;
            }

            return rv;
        }

        /// <summary>
        /// Determines if selected printer is a valid for this product.
        /// </summary>
        /// <param name="inPrinterIconName">The SM's Printer iconName.See inPrinterIconName from SPPrinterSDKLib::IPrinterCommand::SelectPrinter</param>
        /// <returns>Flag indicating if the printer could be selected.</returns>
        public bool IsVelnetoPrinter(string inPrinterIconName)
        {
            // Validity here only means the selection succeeded; no model check is made.
            SDKLockGard.WaitOne();
            return this.SelectPrinter(inPrinterIconName);
        }

        /// <summary>
        /// This function is used to locks the printer for other users.
        /// </summary>
        /// <param name="tryUnlockIfFail"></param>
        public void Lock(bool tryUnlockIfFail)
        {
            this.Lock(tryUnlockIfFail, ComSDK.TimeOut);
        }

        /// <summary>
        /// Throws LockFailedException when the lock cannot be taken. With tryUnlockIfFail it
        /// unlocks once and retries a single time before throwing.
        /// </summary>
        public void Lock(bool tryUnlockIfFail, uint timeout)
        {
            if (m_IPrinterCommand != null)
            {
                bool rv = false;

                // call the COM function
                try
                {
                    m_IPrinterCommand.LockPrinter(timeout);
                }
                catch (Exception)
                {
                    rv = true;
                }

                if (rv)
                {
                    if (tryUnlockIfFail)
                    {
                        // force a common scenario where the printer might be left
                        // locked by a crashed 'friend process' and give it a second shot
                        m_IPrinterCommand.UnlockPrinter(timeout);

                        try
                        {
                            m_IPrinterCommand.LockPrinter(timeout);
                        }
                        catch (Exception)
                        {
                            throw new LockFailedException("TronCOMSDK.Lock returned: false");
                        }
                    }
                    else
                    {
                        throw new LockFailedException("TronCOMSDK.Lock returned: false");
                    }
                }
            }
        }


        /// <summary>
        /// This function is used to unlocks the printer for other users.
        /// </summary>
        public void Unlock()
        {
            try
            {
                m_IPrinterCommand.UnlockPrinter(ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.Unlock returned: false");
            }
        }

        public void Unlock(uint timeout)
        {
            try
            {
                m_IPrinterCommand.UnlockPrinter(timeout);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.Unlock returned: false");
            }
        }
        /// <summary>
        /// This function is used to gets the object's printer status.
        /// </summary>
        /// <param name="outStatus">Printer status structure or NULL if error was encountered on call. .</param>
        public void GetStatus(out IPrinterStatus outStatus)
        {
            // The bool result of the overload is discarded, so failure is seen only through the
            // fields of outStatus.
            this.GetStatus(out outStatus, ComSDK.TimeOut);
        }

        /// <summary>
        /// inTimeout is not passed on, because the status object's GetStatus takes no timeout.
        /// outStatus is always assigned. It holds default field values when the status interface is
        /// null, the XML is empty or parsing fails.
        /// </summary>
        public bool GetStatus(out IPrinterStatus outStatus, uint inTimeout)
        {
            string out_bstrStatus;
            TronStatusType status = new TronStatusType();
            bool res = true;

            // A null status interface returns true with a default status; only exceptions make the
            // result false.
            if (m_IPrinterStatus != null)
            {
                try
                {
                    // get the info
                    m_IPrinterStatus.GetStatus(out out_bstrStatus);

                    // An empty string is treated as "no news" and still returns true.
                    if (!String.IsNullOrEmpty(out_bstrStatus))
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.LoadXml(out_bstrStatus);
                        // The XML must contain /PRNSDK/printerStatus with every child read below.
                        // A missing node or a non-numeric value throws, and the method then
                        // returns false.
                        System.Xml.XmlNode stNode = doc.SelectSingleNode("/PRNSDK/printerStatus");
                        System.Xml.XPath.XPathNavigator nav = stNode.CreateNavigator();

                        status.state = uint.Parse(stNode.SelectSingleNode("state").InnerXml);
                        status.errNum = uint.Parse(stNode.SelectSingleNode("errNum").InnerXml);
                        status.printerName = stNode.SelectSingleNode("printerName").InnerXml;
                        status.driverName = stNode.SelectSingleNode("driverName").InnerXml;
                        status.errSeverity = uint.Parse(stNode.SelectSingleNode("errSeverity").InnerXml);
                        // Flags and ink levels are parsed as byte, so values outside 0-255 fail
                        // the whole parse.
                        status.photoTrayInsertedFlag = byte.Parse(stNode.SelectSingleNode("photoTrayInsertedFlag").InnerXml);
                        status.duplexerInstalledFlag = byte.Parse(stNode.SelectSingleNode("duplexerInstalledFlag").InnerXml);
                        status.docFeederInstalledFlag = byte.Parse(stNode.SelectSingleNode("docFeederInstalledFlag").InnerXml);
                        status.manualDuplexActiveFlag = byte.Parse(stNode.SelectSingleNode("manualDuplexActiveFlag").InnerXml);
                        status.usbFlag = byte.Parse(stNode.SelectSingleNode("usbFlag").InnerXml);
                        status.blackInkLevel = byte.Parse(stNode.SelectSingleNode("blackInkLevel").InnerXml);
                        status.colorInkLevel = byte.Parse(stNode.SelectSingleNode("colorInkLevel").InnerXml);
                        status.reserved = 0;
                        status.lastKnownMediaWidthMm = uint.Parse(stNode.SelectSingleNode("lastKnownMediaWidthMm").InnerXml);
                        status.warningNum = uint.Parse(stNode.SelectSingleNode("warningNum").InnerXml);
                        status.firmwareVer = uint.Parse(stNode.SelectSingleNode("firmwareVer").InnerXml);
                        status.lastBtnPressTimeStamp = uint.Parse(stNode.SelectSingleNode("lastBtnPressTimeStamp").InnerXml);
                        status.modelName = stNode.SelectSingleNode("modelName").InnerXml;
                        status.deviceSerialNumStr = stNode.SelectSingleNode("deviceSerialNumStr").InnerXml;
                        status.blackInkVerStr = stNode.SelectSingleNode("blackInkVerStr").InnerXml;
                        status.colorInkVerStr = stNode.SelectSingleNode("colorInkVerStr").InnerXml;
                    }
                }
                catch (Exception ex)
                {
                    res = false;
                    LoggerManager.Write("TronCOMSDK.GetStatus fails: " + ex.Message, 3, LogCategory.Warning, this);
                }
            }
            // Created outside the try so that callers always receive an object, even after a parse
            // failure.
            outStatus = new TronPrinterStatus(status);

            return res;

        }

        /// <summary>
        /// This function is used to launch the status monitor of the selected printer.
        /// </summary>
        public void ShowStatusMonitor()
        {
            if (m_IPrinterCommand != null)
            {
                try
                {
                    m_IPrinterCommand.ShowStatusMonitor();
                }
                catch (Exception)
                {
                    throw new Exception("TronCOMSDK.ShowStatusMonitor returned: false");
                }
            }

        }

        /// <summary>
        /// This function is used to gets the object's scene balance. .
        /// </summary>
        /// <param name="outFlag">Enabled or disabled value.</param>
        public void GetSceneBalance(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetSceneBalance(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetSceneBalance returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's scene balance.
        /// </summary>
        /// <param name="inFlag">Enabled or disabled value.</param>
        public void SetSceneBalance(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetSceneBalance(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetSceneBalance returned: false");
            }
        }	/// <summary>
        /// This function is used to gets the object's image page formatting.
        /// </summary>
        /// <param name="outVal">The object's image page formatting value.. </param>
        public void GetImagePageFormatting(out SPPrinterSDKLib.PageFormatTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetImagePageFormatting(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetImagePageFormatting returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's image page formatting.
        /// </summary>
        /// <param name="inVal">The object's image page formatting value</param>
        public void SetImagePageFormatting(SPPrinterSDKLib.PageFormatTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetImagePageFormatting(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetImagePageFormatting returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's duplex dry time.
        /// </summary>
        /// <param name="outVal">The object's duplex dry time value. </param>
        public void GetDuplexDryTime(out byte outVal)
        {
            try
            {
                m_IPrinterCommand.GetDuplexDryTime(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetDuplexDryTime returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's duplex dry time.
        /// </summary>
        /// <param name="inVal">The object's duplex dry time value. </param>
        public void SetDuplexDryTime(byte inVal)
        {
            this.SetDuplexDryTime(inVal, ComSDK.TimeOut);
        }

        public void SetDuplexDryTime(byte inVal, uint timeout)
        {
            try
            {
                m_IPrinterCommand.SetDuplexDryTime(inVal, timeout);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetDuplexDryTime returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax redials value.
        /// </summary>
        /// <param name="outVal">The object's fax redials value.</param>
        public void GetFaxRedials(out byte outVal)
        {
            try
            {
                m_IPrinterCommand.GetFaxRedials(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxRedials returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax redials value.
        /// </summary>
        /// <param name="inVal">The object's fax redials value.</param>
        public void SetFaxRedials(byte inVal)
        {
            try
            {
                m_IPrinterCommand.SetFaxRedials(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxRedials returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's TAM support value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetTAMSupport(out SPPrinterSDKLib.TAMTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetTAMSupport(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetTAMSupport returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's TAM support value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetTAMSupport(SPPrinterSDKLib.TAMTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetTAMSupport(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetTAMSupport returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's TAM numbers of rings value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetTAMNumRings(out byte outVal)
        {
            try
            {
                m_IPrinterCommand.GetTAMNumRings(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetTAMNumRings returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's TAM numbers of rings value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetTAMNumRings(byte inVal)
        {
            try
            {
                m_IPrinterCommand.SetTAMNumRings(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetTAMNumRings returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax confirmation page value.
        /// </summary>
        /// <param name="outFlag">The object's fax confirmation page value.</param>
        public void GetFaxConfirmationPage(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetFaxConfirmationPage(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxConfirmationPage returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax confirmation page value.
        /// </summary>
        /// <param name="inFlag">The object's fax confirmation page value.</param>
        public void SetFaxConfirmationPage(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetFaxConfirmationPage(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxConfirmationPage returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's call waiting value.
        /// </summary>
        /// <param name="outFlag"></param>
        public void GetCallWaiting(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetCallWaiting(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCallWaiting returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's call waiting value.
        /// </summary>
        /// <param name="inFlag"></param>
        public void SetCallWaiting(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetCallWaiting(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCallWaiting returned: false");
            }
        }

        public void GetAudibleFaxTones(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetAudibleFaxTones(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetAudibleFaxTones returned: false");
            }
        }

        public void SetAudibleFaxTones(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetAudibleFaxTones(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetAudibleFaxTones returned: false");
            }
        }

        public void GetQuickDialNumbers(out object outVal)
        {
            try
            {
                // Quick dial transfers use double the default timeout, 10000 with the default of
                // 5000.
                m_IPrinterCommand.GetQuickDialNumbers(out outVal, 2 * ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetQuickDialNumbers returned: false");
            }
        }
        /// <summary>
        /// This function is used to sets the quick dial numbers of the printer.
        /// </summary>
        /// <param name="inVal">The quick dial numbers to set.</param>
        public void SetQuickDialNumbers(object inVal)
        {
            try
            {
                // inVal must be an BRADERIA5000AddrType array. Any other type, or fewer than
                // BRADERIA5000_MAX_QUICKDIAL_NUMBERS entries, ends in the generic exception below.
                BRADERIA5000AddrType[] quickDial = (BRADERIA5000AddrType[])inVal;
                int data_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(BRADERIA5000AddrType));
                // The buffer is sized from the array length while the loop writes a fixed count.
                // Each entry sits at data_size * i, so entry 3 starts at 3 * data_size.
                byte[] quickDialByte = new byte[quickDial.Length * data_size];

                for (uint i = 0; i < BRADERIA5000_MAX_QUICKDIAL_NUMBERS; i++)
                {
                    byte[] quick = Util.StructureToByteArray(quickDial[i]);
                    quick.CopyTo(quickDialByte, data_size * i);
                }
                m_IPrinterCommand.SetQuickDialNumbers(quickDialByte, 2 * ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetQuickDialNumbers returned: false");
            }
        }

        public void GetQuickDialButtons(out object outVal)
        {
            try
            {
                m_IPrinterCommand.GetQuickDialButtons(out outVal, 2 * ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetQuickDialButtons returned: false");
            }
        }

        /// <summary>
        /// Each slot is read with its own call. A slot whose read or conversion fails keeps its
        /// default value instead of aborting the rest.
        /// </summary>
        public void GetQuickDialButton(out BRADERIA5000AddrType[] outVal)
        {
            BRADERIA5000AddrType[] id = new BRADERIA5000AddrType[BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA];
            for (uint i = 0; i < BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA; i++)
            {
                try
                {
                    object addrData = null;
                    m_IPrinterCommand.GetQuickDialButton(i, out addrData, 2 * ComSDK.TimeOut);
                    id[i] = Util.CreateDataObject<BRADERIA5000AddrType>((byte[])addrData);
                }
                catch (Exception)
                {
                }
            }

            // The result always has BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA entries, whatever the
            // device returned.
            outVal = new BRADERIA5000AddrType[BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA];
            id.CopyTo(outVal, 0);
        }

        /// <summary>
        /// This function is used to sets the object's quick dial buttons.
        /// </summary>
        /// <param name="inVal">The object's quick dial buttons value..</param>
        public void SetQuickDialButtons(BRADERIA5000AddrType[] inVal)
        {
            try
            {
                // Packs BRADERIA5000_MAX_QUICKDIAL_BUTTONS structs back to back into one buffer; inVal
                // needs at least that many entries.
                int data_size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(BRADERIA5000AddrType));
                byte[] quickDialByte = new byte[inVal.Length * data_size];

                for (uint i = 0; i < BRADERIA5000_MAX_QUICKDIAL_BUTTONS; i++)
                {
                    byte[] quick = Util.StructureToByteArray(inVal[i]);
                    quick.CopyTo(quickDialByte, data_size * i);
                }
                m_IPrinterCommand.SetQuickDialButtons(quickDialByte, 2 * ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetQuickDialButtons returned: false");
            }
        }

        //quickDial.m_pData from QuickDial.xml userdata (PUMA)
        public void SetQuickDialButton(BRADERIA5000AddrType[] inVal)
        {
            // Sends each button with its own index. A failed button is logged and throws, so
            // the buttons after it are not written.
            uint i = 0;
            BRADERIA5000AddrType[] id = new BRADERIA5000AddrType[BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA];

            for (i = 0; i < BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA; i++)
            {
                // id[0] is only scratch storage for the current entry; the other slots are never
                // used.
                id[0] = inVal[i];

                try
                {
                    byte[] byteList = Util.StructureToByteArray(id[0]);
                    m_IPrinterCommand.SetQuickDialButton(i, byteList, 2 * ComSDK.TimeOut);
                }
                catch (Exception)
                {
                    LoggerManager.Write("TronCOMSDK.SetQuickDialButton returned: false", 3, LogCategory.Warning, null);
                    throw new Exception("TronCOMSDK.SetQuickDialButton returned: false");
                }
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless radio value.
        /// </summary>
        /// <param name="outFlag"></param>
        public void GetWirelessRadio(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetWirelessRadio(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessRadio returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless radio value.
        /// </summary>
        /// <param name="inFlag"></param>
        public void SetWirelessRadio(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetWirelessRadio(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessRadio returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless region value.
        /// </summary>
        /// <param name="outVal">The object's wireless region value.</param>
        public void GetWirelessRegion(out SPPrinterSDKLib.WirelessRegionTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetWirelessRegion(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessRegion returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless region value.
        /// </summary>
        /// <param name="inVal">The object's wireless region value.</param>
        public void SetWirelessRegion(SPPrinterSDKLib.WirelessRegionTypeEnum inVal)
        {
            try
            {
                 m_IPrinterCommand.SetWirelessRegion(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessRegion returned: false");
            }
        }
	
        /// <summary>
        /// This function is used to gets the object's wireless mode value.
        /// </summary>
        /// <param name="outVal">The object's wireless mode value. </param>
        public void GetWirelessMode(out SPPrinterSDKLib.WirelessModeTypeEnum outVal)
        {
            try
            {
                 m_IPrinterCommand.GetWirelessMode(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessMode returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless mode value.
        /// </summary>
        /// <param name="inVal">The object's wireless mode value. </param>
        public void SetWirelessMode(SPPrinterSDKLib.WirelessModeTypeEnum inVal)
        {
            try
            {
                 m_IPrinterCommand.SetWirelessMode(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessMode returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless SSID value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetWirelessSSID(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetWirelessSSID(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessSSID returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless SSID value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetWirelessSSID(string inVal)
        {
            // SSIDs are cut to 32 characters, so a 40-character name is stored as its first 32.
            if (inVal.Length > 32)
            {
                inVal = inVal.Substring(0, 32);
            }

            try
            {
                m_IPrinterCommand.SetWirelessSSID(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessSSID returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless channel value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetWirelessChannel(out byte outVal)
        {
            try
            {
                 m_IPrinterCommand.GetWirelessChannel(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessChannel returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless  channel value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetWirelessChannel(byte inVal)
        {
            try
            {
                m_IPrinterCommand.SetWirelessChannel(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessChannel returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless authentication value.
        /// </summary>
        /// <param name="outVal">The object's wireless  authentication value.</param>
        public void GetWirelessAuthentication(out SPPrinterSDKLib.WirelessAuthTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetWirelessAuthentication(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessAuthentication returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless authentication value.
        /// </summary>
        /// <param name="inVal">The object's wireless authentication value.</param>
        public void SetWirelessAuthentication(SPPrinterSDKLib.WirelessAuthTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetWirelessAuthentication(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessAuthentication returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless security type value.
        /// </summary>
        /// <param name="outVal">The object's wireless security type value. </param>
        public void GetWirelessSecurityType(out SPPrinterSDKLib.WirelessSecurityTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetWirelessSecurityType(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessSecurityType returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless security type value.
        /// </summary>
        /// <param name="inVal">The object's wireless security type value. </param>
        public void SetWirelessSecurityType(SPPrinterSDKLib.WirelessSecurityTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetWirelessSecurityType(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessSecurityType returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless security key value.
        /// </summary>
        /// <param name="inWhichKey">The key (1-4) to get.</param>
        /// <param name="outVal">The object's wireless security key value.</param>
        public void GetWirelessSecurityKey(int inWhichKey, out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetWirelessSecurityKey(inWhichKey, out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessSecurityKey returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless security key value.
        /// </summary>
        /// <param name="inWhichKey">The key (1-4) to get.</param>
        /// <param name="inVal">The object's wireless security key value.</param>
        public void SetWirelessSecurityKey(int inWhichKey, string inVal)
        {
            try
            {
                m_IPrinterCommand.SetWirelessSecurityKey(inWhichKey, inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessSecurityKey returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's IP method value.
        /// </summary>
        /// <param name="outVal">The object's IP method value.</param>
        public void GetIPMethod(out SPPrinterSDKLib.IPMethodTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetIPMethod(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetIPMethod returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's IP method value.
        /// </summary>
        /// <param name="inVal">The object's IP method value.</param>
        public void SetIPMethod(SPPrinterSDKLib.IPMethodTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetIPMethod(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetIPMethod returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's automatic IP address value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetAutoIPAddress(out object outVal)
        {
            try
            {
                object inVal;
                m_IPrinterCommand.GetAutoIPAddress(out inVal, ComSDK.TimeOut);
                // The SDK returns raw bytes, which are converted here to BRADERIA5000IPAddrType. A
                // non-byte[] result fails the cast and surfaces as the exception below.
                outVal = Util.CreateDataObject<BRADERIA5000IPAddrType>((byte[])inVal);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetAutoIPAddress returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's automatic IP address value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetAutoIPAddress(object inVal)
        {
            try
            {
                m_IPrinterCommand.SetAutoIPAddress(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetAutoIPAddress returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's automatic IP subnet mask value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetAutoIPSubnetMask(out object outVal)
        {
            try
            {
                m_IPrinterCommand.GetAutoIPSubnetMask(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetAutoIPSubnetMask returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's automatic IP subnet mask value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetAutoIPSubnetMask(object inVal)
        {
            try
            {
                m_IPrinterCommand.SetAutoIPSubnetMask(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetAutoIPSubnetMask returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's automatic IP address range start value.
        /// </summary>
        /// <param name="outVal"></param>
        /// <param name="TimeOut"></param>
        public void GetAutoIPAddressRangeStart(out object outVal, uint TimeOut)
        {
            // Takes its timeout from the caller, unlike the neighbouring calls. The parameter
            // hides the static TimeOut field within this method.
            try
            {
                m_IPrinterCommand.GetAutoIPAddressRangeStart(out outVal, TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetAutoIPAddressRangeStart returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's automatic IP address range start value.
        /// </summary>
        /// <param name="inVal"></param>
        /// <param name="TimeOut"></param>
        public void SetAutoIPAddressRangeStart(object inVal, uint TimeOut)
        {
            try
            {
                m_IPrinterCommand.SetAutoIPAddressRangeStart(inVal, TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetAutoIPAddressRangeStart returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's dynamic IP address value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetDHCPIPAddress(out object outVal)
        {
            try
            {
                object inVal;
                m_IPrinterCommand.GetDHCPIPAddress(out inVal, ComSDK.TimeOut);
                // Same byte-to-struct conversion as GetAutoIPAddress.
                outVal = Util.CreateDataObject<BRADERIA5000IPAddrType>((byte[])inVal);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetAutoIPAddressRangeStart returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's dynamic IP address value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetDHCPIPAddress(object inVal)
        {
            try
            {
                m_IPrinterCommand.SetDHCPIPAddress(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetDHCPIPAddress returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's dynamic IP subnet mask value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetDHCPSubnetMask(out object outVal)
        {
            try
            {
                m_IPrinterCommand.GetDHCPSubnetMask(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetDHCPSubnetMask returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's dynamic IP subnet mask value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetDHCPSubnetMask(object inVal)
        {
            try
            {
                m_IPrinterCommand.SetDHCPSubnetMask(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetDHCPSubnetMask returned: false");
            }
        }

        /// <summary>
        ///  This function is used to gets the object's dynamic IP Subnet default gateway D.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetDHCPDefaultGateway(out object outVal)
        {
            try
            {
                m_IPrinterCommand.GetDHCPDefaultGateway(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetDHCPDefaultGateway returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's dynamic IP Subnet default gateway D.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetDHCPDefaultGateway(object inVal)
        {
            try
            {
                m_IPrinterCommand.SetDHCPDefaultGateway(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetDHCPDefaultGateway returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's static IP address value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetStaticIPAddress(out object outVal)
        {
            try
            {
                object inVal;
                m_IPrinterCommand.GetStaticIPAddress(out inVal, ComSDK.TimeOut);
                outVal = Util.CreateDataObject<BRADERIA5000IPAddrType>((byte[])inVal);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetStaticIPAddress returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's static IP address value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetStaticIPAddress(object inVal)
        {
            try
            {
                m_IPrinterCommand.SetStaticIPAddress(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetStaticIPAddress returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's static IP subnet mask value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetStaticSubnetMask(out object outVal)
        {
            try
            {
                m_IPrinterCommand.GetStaticSubnetMask(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetStaticSubnetMask returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's static IP subnet mask value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetStaticSubnetMask(BRADERIA5000IPAddrType inVal)
        {
            try
            {
                m_IPrinterCommand.SetStaticSubnetMask(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetStaticSubnetMask returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's static IP subnet default gateway value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetStaticDefaultGateway(out object outVal)
        {
            try
            {
                m_IPrinterCommand.GetStaticDefaultGateway(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetStaticDefaultGateway returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's static IP subnet default gateway value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetStaticDefaultGateway(BRADERIA5000IPAddrType inVal)
        {
            try
            {
                m_IPrinterCommand.SetStaticDefaultGateway(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetStaticDefaultGateway returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's DPOF prompt if discovered (DPOF = 0) value.
        /// </summary>
        /// <param name="outFlag">The object's DPOF prompt if discovered (DPOF = 0) value. </param>
        public void GetDPOFPromptIfDiscovered(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetDPOFPromptIfDiscovered(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetDPOFPromptIfDiscovered returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's DPOF prompt if discovered (DPOF = 0) value.
        /// </summary>
        /// <param name="inFlag">The object's DPOF prompt if discovered (DPOF = 0) value. </param>
        public void SetDPOFPromptIfDiscovered(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetDPOFPromptIfDiscovered(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetDPOFPromptIfDiscovered returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's slide show interval value.
        /// </summary>
        /// <param name="outVal">The object's slide show interval value. </param>
        public void GetSlideshowInterval(out byte outVal)
        {
            try
            {
                m_IPrinterCommand.GetSlideshowInterval(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetSlideshowInterval returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's slide show interval value.
        /// </summary>
        /// <param name="inVal">The object's slide show interval value. </param>
        public void SetSlideshowInterval(byte inVal)
        {
            try
            {
                m_IPrinterCommand.SetSlideshowInterval(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetSlideshowInterval returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's audible feedback value.
        /// </summary>
        /// <param name="outFlag">The object's audible feedback value. </param>
        public void GetAudibleFeedback(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetAudibleFeedback(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetAudibleFeedback returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's audible feedback value.
        /// </summary>
        /// <param name="inFlag">The object's audible feedback value. </param>
        public void SetAudibleFeedback(bool inFlag, uint timeout)
        {
            try
            {
                m_IPrinterCommand.SetAudibleFeedback(inFlag, timeout);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetAudibleFeedback returned: false");
            }
        }

        public void SetAudibleFeedback(bool inFlag)
        {
            SetAudibleFeedback(inFlag, ComSDK.TimeOut);
        }

        /// <summary>
        /// This function is used to gets the object's display language value.
        /// </summary>
        /// <param name="outVal">The object's display language value. </param>
        public void GetDisplayLanguage(out SPPrinterSDKLib.LanguageTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetDisplayLanguage(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetDisplayLanguage returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's display language value.
        /// </summary>
        /// <param name="inVal">The object's display language value.</param>
        public void SetDisplayLanguage(SPPrinterSDKLib.LanguageTypeEnum inVal, uint timeout)
        {
            try
            {
                m_IPrinterCommand.SetDisplayLanguage(inVal, timeout);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetDisplayLanguage returned: false");
            }
        }

        public void SetDisplayLanguage(SPPrinterSDKLib.LanguageTypeEnum inVal)
        {
            SetDisplayLanguage(inVal, ComSDK.TimeOut);
        }

        /// <summary>
        /// This function is used to calibratesthe head.
        /// </summary>
        public void CalibrateHead()
        {
            try
            {
                m_IPrinterCommand.CalibrateHead();
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.CalibrateHead returned: false");
            }
        }

        /// <summary>
        ///This function is used to cleans the head. 
        /// </summary>
        /// <param name="inDeepCleanFlag">flag that indicates if the head should be deep cleaned. </param>
        public void CleanHead(bool inDeepCleanFlag)
        {
            try
            {
                m_IPrinterCommand.CleanHead(inDeepCleanFlag);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.CleanHead returned: false");
            }
        }

        /// <summary>
        ///This function is used to cleans the head. 
        /// </summary>
        public void CleanHead()
        {
            this.CleanHead(false);
        }

        /// <summary>
        /// This function is used to prints the test page.
        /// </summary>
        public void PrintTestPage()
        {
            try
            {
                m_IPrinterCommand.PrintTestPage();
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.PrintTestPage returned: false");
            }
        }

        /// <summary>
        /// This function is used to checks nozzle. 
        /// </summary>
        public void CheckNozzle()
        {
            try
            {
                m_IPrinterCommand.CheckNozzle();
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.CheckNozzle returned: false");
            }
        }

        /// <summary>
        /// This function is used to aligns head. 
        /// </summary>
        public void AlignHead()
        {
            try
            {
                m_IPrinterCommand.AlignHead();
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.AlignHead returned: false");
            }
        }

        /// <summary>
        /// This function is used to sends a raw command to the device and retrieve the response.
        /// </summary>
        /// <param name="inCmdPtr"></param>
        /// <param name="outResponsePtr"></param>
        /// <param name="timeOut"></param>
        /// <param name="inMaxResponseSize"></param>
        public void SendCmd(object inCmdPtr, out object outResponsePtr, uint timeOut, uint inMaxResponseSize)
        {
            try
            {
                // The command is sent as the bytes of inCmdPtr.ToString(), so inCmdPtr must render
                // as the intended command text.
                m_IPrinterCommand.SendCmd(Util.StrToByteArray(inCmdPtr.ToString()), out outResponsePtr, timeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.AlignHead returned: false");
            }
        }

        /// <summary>
        /// This function is used to orders supplies. 
        /// </summary>
        public void OrderSupplies()
        {
            try
            {
                m_IPrinterCommand.OrderSupplies();
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.OrderSupplies returned: false");
            }
        }

        /// <summary>
        /// This function is used to retrieves the object's date
        /// </summary>
        /// <param name="outYear">The object's year.</param>
        /// <param name="outMonth">The object's month. 1=january</param>
        /// <param name="outDay">The object's day. 1-31</param>
        /// <param name="outHour">The object's hour. 0-23</param>
        /// <param name="outMinute">The object's minute. 0-59</param>
        public void GetDeviceTime(out uint outYear, out uint outMonth, out uint outDay, out uint outHour, out uint outMinute)
        {
            try
            {
                m_IPrinterCommand.GetDeviceTime(out outYear, out outMonth, out outDay, out outHour, out outMinute, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetDeviceTime returned: false");
            }
        }

        /// <summary>
        /// This function is used to stores the object's date
        /// </summary>
        /// <param name="inYear">The object's year.</param>
        /// <param name="inMonth">The object's month. 1=january</param>
        /// <param name="inDay">The object's day. 1-31</param>
        /// <param name="inHour">The object's hour. 0-23</param>
        /// <param name="inMinute">The object's minute. 0-59</param>
        public void SetDeviceTime(uint inYear, uint inMonth, uint inDay, uint inHour, uint inMinute)
        {
            try
            {
                // Setting the clock gets five times the default timeout, 25000 with the default of
                // 5000.
                m_IPrinterCommand.SetDeviceTime(inYear, inMonth, inDay, inHour, inMinute, ComSDK.TimeOut * 5);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetDeviceTime returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's printer's copy quality.
        /// </summary>
        /// <param name="outVal">The current copy quality(COPY_QUALITY_NORMAL,COPY_QUALITY_BETTER,COPY_QUALITY_BEST).</param>
        public void GetCopyQuality(out SPPrinterSDKLib.CopyQualityTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetCopyQuality(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCopyQuality returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's printer's copy quality.
        /// </summary>
        /// <param name="inVal">The quality to set it to(COPY_QUALITY_NORMAL,COPY_QUALITY_BETTER,COPY_QUALITY_BEST).</param>
        public void SetCopyQuality(SPPrinterSDKLib.CopyQualityTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetCopyQuality(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCopyQuality returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's printer's photo quality. 
        /// </summary>
        /// <param name="outVal">The current photo quality(PHOTO_QUALITY_SUPERFAST,PHOTO_QUALITY_FAST,PHOTO_QUALITY_FINE). </param>
        public void GetPhotoQuality(out SPPrinterSDKLib.PhotoQualityTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetPhotoQuality(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetPhotoQuality returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's printer's photo quality. 
        /// </summary>
        /// <param name="inVal">The quality to set it to(PHOTO_QUALITY_SUPERFAST,PHOTO_QUALITY_FAST,PHOTO_QUALITY_FINE).</param>
        public void SetPhotoQuality(SPPrinterSDKLib.PhotoQualityTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetPhotoQuality(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetPhotoQuality returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's photo rendering.
        /// </summary>
        /// <param name="outVal">The object's photo rendering.</param>
        public void GetPhotoRendering(out SPPrinterSDKLib.PhotoRenderingTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetPhotoRendering(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetPhotoRendering returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's photo rendering. 
        /// </summary>
        /// <param name="inVal">The object's photo rendering.</param>
        public void SetPhotoRendering(SPPrinterSDKLib.PhotoRenderingTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetPhotoRendering(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetPhotoRendering returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's photo layout.
        /// </summary>
        /// <param name="outVal">The object's photo layout.</param>
        public void GetPhotoLayout(out SPPrinterSDKLib.LayoutTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetPhotoLayout(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetPhotoLayout returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's photo layout.
        /// </summary>
        /// <param name="inVal">The object's photo layout.</param>
        public void SetPhotoLayout(SPPrinterSDKLib.LayoutTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetPhotoLayout(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetPhotoLayout returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's photo mode.
        /// </summary>
        /// <param name="outVal">The object's photo mode.</param>
        public void GetPhotoMode(out SPPrinterSDKLib.PhotoModeTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetPhotoMode(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetPhotoMode returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's photo mode.
        /// </summary>
        /// <param name="inVal">The object's photo mode.</param>
        public void SetPhotoMode(SPPrinterSDKLib.PhotoModeTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetPhotoMode(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetPhotoMode returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's photo copies.
        /// </summary>
        /// <param name="outVal">The object's photo copies.</param>
        public void GetPhotoCopies(out byte outVal)
        {
            try
            {
                m_IPrinterCommand.GetPhotoCopies(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetPhotoCopies returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's photo copies.
        /// </summary>
        /// <param name="inVal">The object's photo copies.</param>
        public void SetPhotoCopies(byte inVal)
        {
            try
            {
                m_IPrinterCommand.SetPhotoCopies(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetPhotoCopies returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's view files by value.
        /// </summary>
        /// <param name="outVal">The value of the view files by setting.</param>
        public void GetViewFilesBy(out SPPrinterSDKLib.ViewFilesByTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetViewFilesBy(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetViewFilesBy returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's view files by value.
        /// </summary>
        /// <param name="inVal">FALSE = VIEW_XX_FOLDERS - view by folder, TRUE = VIEW_XX_INDEX_PRIOR view by photo index</param>
        public void SetViewFilesBy(SPPrinterSDKLib.ViewFilesByTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetViewFilesBy(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetViewFilesBy returned: false");
            }
        }

        /// <summary>
        ///  This function is sed to gets the object's fax senders name.
        /// </summary>
        /// <param name="outVal">The senders name of the printer.</param>
        public void GetFaxSendersName(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetFaxSendersName(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxSendersName returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax senders name.
        /// </summary>
        /// <param name="inVal">The desired senders name of the printer.</param>
        public void SetFaxSendersName(string inVal)
        {
            // Cut to 39 characters, the value of BRADERIA5000_MAX_NAME_LENGTH.
            if (inVal.Length > 39)
            {
                inVal = inVal.Substring(0, 39);
            }

            try
            {
                m_IPrinterCommand.SetFaxSendersName(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxSendersName returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax phone number value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetFaxPhoneNum(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetFaxPhoneNum(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxPhoneNum returned: false");
            }
        }

        /// <summary>
        ///  This function is used to sends the object's fax phone number.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetFaxPhoneNum(string inVal)
        {
            // Cut to 49 characters, the value of BRADERIA5000_MAX_PHONE_NUMBER_LENGTH.
            if (inVal.Length > 49)
            {
                inVal = inVal.Substring(0, 49);
            }

            try
            {
                m_IPrinterCommand.SetFaxPhoneNum(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxPhoneNum returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax number.
        /// </summary>
        /// <param name="outVal">The object's fax number.</param>
        public void GetFaxNum(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetFaxNum(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxNum returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax number.
        /// </summary>
        /// <param name="inVal">The object's fax number.</param>
        public void SetFaxNum(string inVal)
        {
            // Same 49-character cap as the fax phone number.
            if (inVal.Length > 49)
            {
                inVal = inVal.Substring(0, 49);
            }

            try
            {
                m_IPrinterCommand.SetFaxNum(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxNum returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax print date value.
        /// </summary>
        /// <param name="outFlag">The object's fax print date value. </param>
        public void GetFaxPrintDate(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetFaxPrintDate(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxPrintDate returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax print date value.
        /// </summary>
        /// <param name="inFlag">The object's fax print date value. </param>
        public void SetFaxPrintDate(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetFaxPrintDate(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxPrintDate returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax mode.
        /// </summary>
        /// <param name="outVal">The object's fax mode.</param>
        public void GetFaxMode(out SPPrinterSDKLib.FaxModeTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetFaxMode(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxMode returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax mode.
        /// </summary>
        /// <param name="inVal">The object's fax mode.</param>
        public void SetFaxMode(SPPrinterSDKLib.FaxModeTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetFaxMode(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxMode returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax send error correction.
        /// </summary>
        /// <param name="outFlag">The object's fax Error Correction Mode (ECM) value.</param>
        public void GetFaxErrorCorrection(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetFaxErrorCorrection(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxErrorCorrection returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax send error correction.
        /// </summary>
        /// <param name="inFlag">The object's fax Error Correction Mode (ECM) value.</param>
        public void SetFaxErrorCorrection(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetFaxErrorCorrection(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxErrorCorrection returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's backup printing value.
        /// </summary>
        /// <param name="outFlag">The object's backup printing value. </param>
        public void GetFaxBackup(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetFaxBackup(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxBackup returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's backup printing value.
        /// </summary>
        /// <param name="inFlag">The object's backup printing value. </param>
        public void SetFaxBackup(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetFaxBackup(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxBackup returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax send receive scale value.
        /// </summary>
        /// <param name="outFlag">The object's fax send receive scale value. </param>
        public void GetFaxScaleToFit(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetFaxScaleToFit(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxScaleToFit returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax send receive scale value.
        /// </summary>
        /// <param name="inFlag">The object's fax send receive scale value. </param>
        public void SetFaxScaleToFit(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetFaxScaleToFit(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxScaleToFit returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax send receive transfer value.
        /// </summary>
        /// <param name="outVal">The object's fax send receive transfer value. </param>
        public void GetFaxTransferSpeed(out SPPrinterSDKLib.FaxSpeedTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetFaxTransferSpeed(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxTransferSpeed returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax send receive transfer value.
        /// </summary>
        /// <param name="inVal">The object's fax send receive transfer value. </param>
        public void SetFaxTransferSpeed(SPPrinterSDKLib.FaxSpeedTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetFaxTransferSpeed(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxTransferSpeed returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax dialing value.
        /// </summary>
        /// <param name="outVal">The object's fax dialing value. </param>
        public void GetFaxDialing(out SPPrinterSDKLib.FaxDialingTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetFaxDialing(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxDialing returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax dialing value.
        /// </summary>
        /// <param name="inVal">The object's fax dialing value. </param>
        public void SetFaxDialing(SPPrinterSDKLib.FaxDialingTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetFaxDialing(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxDialing returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's copy rendering.
        /// </summary>
        /// <param name="outVal">The object's copy rendering.</param>
        public void GetCopyRendering(out SPPrinterSDKLib.CopyRenderingTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetCopyRendering(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCopyRendering returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's copy rendering.
        /// </summary>
        /// <param name="inVal">The object's copy rendering.</param>
        public void SetCopyRendering(SPPrinterSDKLib.CopyRenderingTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetCopyRendering(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCopyRendering returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's should show date.
        /// </summary>
        /// <param name="outFlag">The value of the should show date flag.</param>
        public void GetDateOnPrints(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetDateOnPrints(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetDateOnPrints returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's should show date.
        /// </summary>
        /// <param name="inFlag">The value of the should show date flag.</param>
        public void SetDateOnPrints(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetDateOnPrints(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetDateOnPrints returned: false");
            }
        }

        /// <summary>
        ///  This function is used to restores the object's defaults.
        /// </summary>
        /// <param name="inVal">The object's to restore.</param>
        public void RestoreDefaults(SPPrinterSDKLib.RestoreDefaultsTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.RestoreDefaults(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.RestoreDefaults returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the last bad response value.
        /// </summary>
        /// <param name="out_szResp"></param>
        public void GetLastBadResponse(out string out_szResp)
        {
            try
            {
                m_IPrinterCommand.GetLastBadResponse(out out_szResp);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.RestoreDefaults returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's service number.
        /// </summary>
        /// <param name="outVal">The object's service number.</param>
        public void GetServiceNumber(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetServiceNumber(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetServiceNumber returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's KP ID.
        /// </summary>
        /// <param name="outVal">The object's KP ID.</param>
        public void GetKPID(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetKPID(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetKPID returned: false");
            }
        }

        /// <summary>
        ///  This function is used to gets the object's revision number.
        /// </summary>
        /// <param name="outVal">The object's revision number.</param>
        public void GetRevNumber(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetRevNumber(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetRevNumber returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless security default key value.
        /// </summary>
        /// <param name="outVal">The object's wireless security default key value.</param>
        public void GetWirelessSecurityDefaultKey(out byte outVal)
        {
            try
            {
                m_IPrinterCommand.GetWirelessSecurityDefaultKey(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessSecurityDefaultKey returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless security default key value.
        /// </summary>
        /// <param name="inVal">The object's wireless security default key value.</param>
        public void SetWirelessSecurityDefaultKey(byte inVal)
        {
            try
            {
                m_IPrinterCommand.SetWirelessSecurityDefaultKey(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessSecurityDefaultKey returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's wireless security pass phrase value.
        /// </summary>
        /// <param name="outVal">The object's wireless security pass phrase value.</param>
        public void GetWirelessSecurityPassPhrase(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetWirelessSecurityPassPhrase(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessSecurityPassPhrase returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's wireless security pass phrase value.
        /// </summary>
        /// <param name="inVal">The object's wireless security pass phrase value.</param>
        public void SetWirelessSecurityPassPhrase(string inVal)
        {
            try
            {
                 m_IPrinterCommand.SetWirelessSecurityPassPhrase(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetWirelessSecurityPassPhrase returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's Automatic IP default gateway value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetAutoIPDefaultGateway(out object outVal)
        {
            try
            {
                 m_IPrinterCommand.GetAutoIPDefaultGateway(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetAutoIPDefaultGateway returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's Automatic IP default gateway value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetAutoIPDefaultGateway(object inVal)
        {
            try
            {
                m_IPrinterCommand.SetAutoIPDefaultGateway(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetAutoIPDefaultGateway returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's automatic IP address range end value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetAutoIPAddressRangeEnd(out object outVal)
        {
            try
            {
                m_IPrinterCommand.GetAutoIPAddressRangeEnd(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetAutoIPAddressRangeEnd returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's automatic IP address range end value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetAutoIPAddressRangeEnd(object inVal)
        {
            try
            {
                m_IPrinterCommand.SetAutoIPAddressRangeEnd(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetAutoIPAddressRangeEnd returned: false");
            }
        }

        /// <summary>
        /// This function is used to shows the object's about box.
        /// </summary>
        public void ShowAboutBox()
        {
            try
            {
                m_IPrinterCommand.ShowAboutBox();
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.ShowAboutBox returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's fax no answer redial value.
        /// </summary>
        /// <param name="inFlag">The object's fax no answer redial value. </param>
        public void SetFaxNoAnswerRedial(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetFaxNoAnswerRedial(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFaxNoAnswerRedial returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's fax no answer redial value.
        /// </summary>
        /// <param name="outFlag">The object's fax no answer redial value. </param>
        public void GetFaxNoAnswerRedial(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetFaxNoAnswerRedial(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFaxNoAnswerRedial returned: false");
            }
        }

        /// <summary>
        ///  This function is used to gets the object's network reset value.
        /// </summary>
        /// <param name="outFlag">The object's network reset value. </param>
        public void GetNetworkReset(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetNetworkReset(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetNetworkReset returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's copy size layout value.
        /// </summary>
        /// <param name="outVal">The object's copy size layout value.</param>
        public void GetCopySizeLayout(out SPPrinterSDKLib.LayoutTypeEnum outVal)
        {
            try
            {
                 m_IPrinterCommand.GetCopySizeLayout(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCopySizeLayout returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's copy size layout value.
        /// </summary>
        /// <param name="inVal">The object's copy size layout value.</param>
        public void SetCopySizeLayout(SPPrinterSDKLib.LayoutTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetCopySizeLayout(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCopySizeLayout returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's enable preview value.
        /// </summary>
        public void SetCopyPreview(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetCopyPreview(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCopyPreview returned: false");
            }
        }

        public void GetCopyPreview(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetCopyPreview(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCopyPreview returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's copy quantity value.
        /// </summary>
        /// <param name="inVal">The object's copy quantity value. The range is 1 to 99.</param>
        public void SetCopyQuantity(byte inVal)
        {
            try
            {
                m_IPrinterCommand.SetCopyQuantity(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCopyQuantity returned: false");

            }
        }

        /// <summary>
        /// This function is used to gets the object's copy quantity value.
        /// </summary>
        /// <param name="outVal">The object's copy quantity value. The range is 1 to 99.</param>
        public void GetCopyQuantity(out byte outVal)
        {
            try
            {
                m_IPrinterCommand.GetCopyQuantity(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCopyQuantity returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's copy brightness value.
        /// </summary>
        /// <param name="inVal">The object's copy brightness value. The range is -50 to 50 in increments of 25.</param>
        public void SetCopyBrightness(sbyte inVal)
        {
            try
            {
                m_IPrinterCommand.SetCopyBrightness(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCopyBrightness returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's copy brightness value.
        /// </summary>
        /// <param name="outVal">The object's copy brightness value. The range is -50 to 50 in increments of 25.</param>
        public void GetCopyBrightness(out sbyte outVal)
        {
            try
            {
                m_IPrinterCommand.GetCopyBrightness(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCopyBrightness returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's copy output value.
        /// </summary>
        /// <param name="inVal">The object's copy output value.</param>
        public void SetCopyOutput(SPPrinterSDKLib.CopyOutputTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetCopyOutput(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCopyOutput returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's copy output value.
        /// </summary>
        /// <param name="outVal">The object's copy output value.</param>
        public void GetCopyOutput(out SPPrinterSDKLib.CopyOutputTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetCopyOutput(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCopyOutput returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's copy size scale value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetCopySizeScale(ushort inVal)
        {
            try
            {
                m_IPrinterCommand.SetCopySizeScale(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetCopyOutput returned: false");
            }
        }

        
        /// <summary>
        /// This function is used to gets the object's copy size scale value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetCopySizeScale(out ushort outVal)
        {
            try
            {
                m_IPrinterCommand.GetCopySizeScale(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCopySizeScale returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's scan what value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetScanWhat(out SPPrinterSDKLib.ScanWhatTypeEnum outVal)
        {
            try
            {
                 m_IPrinterCommand.GetScanWhat(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetScanWhat returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's scan what value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetScanWhat(SPPrinterSDKLib.ScanWhatTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetScanWhat(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetScanWhat returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's scan destination value.
        /// </summary>
        /// <param name="outVal"></param>
        public void GetScanTo(out SPPrinterSDKLib.ScanToTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetScanTo(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetScanTo returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's scan destination value.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetScanTo(SPPrinterSDKLib.ScanToTypeEnum inVal)
        {
            try
            {
                m_IPrinterCommand.SetScanTo(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetScanTo returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's scan preview value.
        /// </summary>
        /// <param name="inFlag"></param>
        public void SetScanPreview(bool inFlag)
        {
            try
            {
                m_IPrinterCommand.SetScanPreview(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetScanPreview returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's scan preview value.
        /// </summary>
        /// <param name="outFlag"></param>
        public void GetScanPreview(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetScanPreview(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetScanPreview returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the object's printer's friendly name.
        /// </summary>
        /// <param name="outVal">The friendly name of the printer to get.</param>
        public void GetFriendlyName(out string outVal)
        {
            try
            {
                m_IPrinterCommand.GetFriendlyName(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFriendlyName returned: false");
            }
        }

        public void GetFriendlyName(out string outVal, uint timeout)
        {
            try
            {
                m_IPrinterCommand.GetFriendlyName(out outVal, timeout);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFriendlyName returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's printer's friendly name.
        /// </summary>
        /// <param name="inVal">The friendly name of the printer.</param>
        public void SetFriendlyName(string inVal, uint timeout)
        {
            try
            {
                m_IPrinterCommand.SetFriendlyName(inVal, timeout);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFriendlyName returned: false");
            }
        }

        /// <summary>
        /// This function is used to sets the object's printer's friendly name.
        /// </summary>
        /// <param name="inVal">The friendly name of the printer.</param>
        public void SetFriendlyName(string inVal)
        {
            try
            {
                 m_IPrinterCommand.SetFriendlyName(inVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetFriendlyName returned: false");
            }
        }
	
        public void GetEnableAutomaticDpof(out bool outFlag)
        {
            try
            {
                 m_IPrinterCommand.GetEnableAutomaticDpof(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetEnableAutomaticDpof returned: false");
            }
        }

        public void SetEnableAutomaticDpof(bool inFlag)
        {
            try
            {
                 m_IPrinterCommand.SetEnableAutomaticDpof(inFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.SetEnableAutomaticDpof returned: false");
            }
        }

        /// <summary>
        /// This function is used to get the object's SDK version.
        /// </summary>
        /// <returns>The SDK major version.</returns>
        public uint GetSDKVersion()
        {
            // Fixed major version, reported without querying the SDK.
            const uint MajorVer = 8;

            return MajorVer;
        }

        public void GetImageDeviceLinkState(out SPPrinterSDKLib.LinkStateTypeEnum outVal)
        {
            try
            {
                 m_IPrinterCommand.GetImageDeviceLinkState(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetImageDeviceLinkState returned: false");
            }
        }

        /// <summary>
        /// This function sets the object's camera mode.
        /// </summary>
        /// <param name="inVal"></param>
        public void SetCameraMode(SPPrinterSDKLib.CameraModeTypeEnum inVal)
        {
            // The command is sent only when the guard reports Locked. Otherwise the method returns
            // silently without setting the mode.
            SDKLockGard locked = new SDKLockGard(true, this);

            using (locked)
            {
                if (locked.Locked)
                {
                    try
                    {
                        m_IPrinterCommand.SetCameraMode(inVal, ComSDK.TimeOut);
                    }
                    catch (Exception)
                    {
                        throw new Exception("TronCOMSDK.SetCameraMode returned: false");
                    }
                } 
            }
        }

        /// <summary>
        ///The ShowMaintenance launches the status monitor.
        /// </summary>
        public void ShowMaintenance()
        {
            try
            {
                m_IPrinterCommand.ShowMaintenance();
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.ShowMaintenance returned: false");
            }
        }

        /// <summary>
        /// This function adds a network port with the specified address and port number.
        /// </summary>
        /// <param name="inAddress">[in] IP, IPX, or hostname of the device.</param>
        /// <param name="inPortNum">[in] Port number of the device.</param>
        /// <param name="ioPortName">[in/out] Name of port expected to be created. Actual name might be different. Max 64 length.</param>
        /// <param name="assignedPortName">[out] Actual created port name.</param>
        public void AddNetPort(string inAddress, uint inPortNum, string ioPortName, out string assignedPortName)
        {
            // Names longer than 63 characters are cut, for example a 70-character name keeps its
            // first 63.
            if (ioPortName.Length > 63)
            {
                ioPortName = ioPortName.Substring(0, 63);
            }

            string myPortName = string.Empty;

            try
            {
                // myPortName goes in empty and receives the name the SDK actually created.
                m_IUtilities.AddNetPort(inAddress, inPortNum, ref myPortName);
                assignedPortName = myPortName;
            }
            catch (Exception)
            {
                LoggerManager.Default.WriteLog("AddNetPort failed with error", 1, LogCategory.All , typeof(ComSDK));
                // The WMI path runs only after the SDK call throws. An exception is raised only if
                // WMI also yields an empty name.
                AddNetPortByWMI(inAddress, inPortNum, out assignedPortName);
                if (string.IsNullOrEmpty(assignedPortName))
                {
                    throw new Exception("TronCOMSDK.AddNetPort failed finally after trying with WMI");
                }
            }
        }

        private void AddNetPortByWMI(string inAddress, uint inPortNum, out string assignedPortName) 
        {
            try
            {
                System.Management.ConnectionOptions options = new System.Management.ConnectionOptions();
                // Privileges and impersonation are set on both the options object and the scope's
                // options before the port is created.
                options.EnablePrivileges = true;

                options.Impersonation = System.Management.ImpersonationLevel.Impersonate;


                System.Management.ManagementPath path = new System.Management.ManagementPath("Win32_TCPIPPrinterPort");
                System.Management.ManagementScope scope = new System.Management.ManagementScope(@"\\.\root\cimv2", options);
                scope.Options.EnablePrivileges = true;
                scope.Options.Impersonation = System.Management.ImpersonationLevel.Impersonate;
                System.Management.ManagementObject port
                   = new System.Management.ManagementClass(scope, path, null).CreateInstance();

                // The port is named after the address, so a second call for the same address
                // reuses that name.
                port.SetPropertyValue("Name", inAddress);
                port.SetPropertyValue("Protocol", 1);
                port.SetPropertyValue("HostAddress", inAddress);
                port.SetPropertyValue("PortNumber", inPortNum);
                // SNMP status is turned off for the created port.
                port.SetPropertyValue("SNMPEnabled", false);

                System.Management.PutOptions putOptions = new System.Management.PutOptions();
                putOptions.UseAmendedQualifiers = true;
                // UpdateOrCreate overwrites an existing port of the same name instead of failing.
                putOptions.Type = System.Management.PutType.UpdateOrCreate;
                port.Put(putOptions);

                assignedPortName = port.GetPropertyValue("Name").ToString();
            }
            catch (Exception ex)
            {
                // An empty name is the only failure signal; AddNetPort checks for it.
                assignedPortName = "";
                LoggerManager.Default.WriteLog("AddNetPortByWMI failed with error message: " + ex.Message, 1, LogCategory.All , typeof(ComSDK));
            }
        }


        public void AddDriverInstance(string inPrinterIconName, string inINFFileName, string inModelName, string inPortName, bool in_bSetAsDefaultPrinter)
        {
            try
            {
                m_IUtilities.AddDriverInstance(inPrinterIconName, inINFFileName, inModelName, inPortName, in_bSetAsDefaultPrinter);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.AddDriverInstance returned: false");
            }
        }

        public void GetFWVersion(out uint outMajorVerNum, out uint outMinorVerNum, out string outVersion)
        {
            string version;
            try
            {
                m_IPrinterCommand.GetFWVersion(out outMajorVerNum, out outMinorVerNum, out version, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetFWVersion returned: false");
            }

            // A null version string from the SDK becomes string.Empty, so callers never receive
            // null.
            if (version == null)
            {
                outVersion = string.Empty;
            }
            else
            {
                outVersion = version.ToString();
            }
        }

        public void GetCapFWUpgrade(out bool outFlag)
        {
            try
            {
                m_IPrinterCommand.GetCapFWUpgrade(out outFlag, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCapFWUpgrade returned: false");
            }
        }

        public void GetCapRBNVer(out uint outRBNVerNum)
        {
            try
            {
                m_IPrinterCommand.GetCapRBNVer(out outRBNVerNum, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetCapRBNVer returned: false");
            }
        }

        public void UpgradeFW(string inFirmwareFileName)
        {
            try
            {
                m_IPrinterCommand.UpgradeFW(inFirmwareFileName);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.UpgradeFW returned: false");
            }
        }

        public void GetVendorProductIDs(out uint outVID, out uint outPID)
        {
            try
            {
                m_IPrinterCommand.GetVendorProductIDs(out outVID, out outPID, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetVendorProductIDs returned: false");
            }
        }

        public void RefreshFWCapabilities()
        {

            try
            {
                m_IPrinterCommand.RefreshFWCapabilities(ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.RefreshFWCapabilities returned: false");
            }
        }

        public void GetWirelessState(ref SPPrinterSDKLib.WirelessStateTypeEnum outVal)
        {
            try
            {
                m_IPrinterCommand.GetWirelessState(out outVal, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessState returned: false");
            }
        }

        /// <summary>
        /// This function is used to gets the MDNS host list on the network
        /// </summary>
        /// <param name="hostList">MDNS host list on the network</param>
        public void GetMDNSHostList(out BRADERIA5000HostNameStr[] hostList)
        {
            object rev;
            try
            {
                m_IPrinterCommand.GetMDNSHostList(out rev, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetWirelessState returned: false");
            }            

            // Host names are cleaned only when the SDK returns an BRADERIA5000HostNameStr array.
            if (rev is BRADERIA5000HostNameStr[])
            {
                for (int i = 0; i < ((BRADERIA5000HostNameStr[])rev).Length; i++)
                {
                    if (((BRADERIA5000HostNameStr[])rev)[i].HostName != null && !((BRADERIA5000HostNameStr[])rev)[i].HostName.Equals(""))
                    {
                        // A name whose first form feed is not at index 0 loses its first character
                        // and is cut at its next form feed. For example "xprinter\fjunk" becomes
                        // "printer".
                        if (((BRADERIA5000HostNameStr[])rev)[i].HostName.IndexOf('\f') > 0)
                        {
                            ((BRADERIA5000HostNameStr[])rev)[i].HostName = ((BRADERIA5000HostNameStr[])rev)[i].HostName.Substring(1);
                            ((BRADERIA5000HostNameStr[])rev)[i].HostName = ((BRADERIA5000HostNameStr[])rev)[i].HostName.Substring(0, ((BRADERIA5000HostNameStr[])rev)[i].HostName.IndexOf('\f'));
                        }
                    }
                }
            }

            //the length of outVal returned by GetMDNSHostList() could be less than 10
            //which will cause coversion error in PA Lib, so always return an array of length 10
            hostList = new BRADERIA5000HostNameStr[BRADERIA5000_MAX_MDNS_HOSTNAMES];
            ((BRADERIA5000HostNameStr[])rev).CopyTo(hostList, 0);
        }


        public void SetPing(BRADERIA5000IPAddrType ipAddrType, uint numOfPing)
        {
            SDKLockGard locked = new SDKLockGard(true, this);

            using (locked)
            {
                if (locked.Locked)
                {
                    try
                    {
                        // The address struct is flattened to bytes for the SDK.
                        var s = Util.StructureToByteArray(ipAddrType);
                        // PingTimeOut applies to each ping and TimeOut to the command itself; both
                        // are 5000 by default.
                        m_IPrinterCommand.SetPing(s, numOfPing, ComSDK.PingTimeOut, ComSDK.TimeOut);
                    }
                    catch (Exception)
                    {
                        throw new Exception("TronCOMSDK.SetPing returned: false");
                    }
                } 
            }
        }

        public void GetNumOfPingExecuted(out uint pingNumber)
        {
            try
            {
                m_IPrinterCommand.GetNumOfPingExecuted(out pingNumber, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetNumOfPingExecuted returned: false");
            }
        }

        public void GetNumOfPingSuccess(out uint successNumber)
        {
            try
            {
                m_IPrinterCommand.GetNumOfPingSuccess(out successNumber, ComSDK.TimeOut);
            }
            catch (Exception)
            {
                throw new Exception("TronCOMSDK.GetNumOfPingSuccess returned: false");
            }
        }
        /// <summary>
        /// The out value starts as false and stays false if every try fails.
        /// </summary>
        public void GetGCPConfigured(out bool successNumber)
        {
            int retryTimes = 0;
            // At most five tries, each after a 200 sleep, so the sleeps alone add up to 1000
            // before any COM time.
            int retryMax = 5;
            successNumber = false;
            do
            {
                System.Threading.Thread.Sleep(200);
                retryTimes++;

                try
                {
                    m_IPrinterCommand.GetGCPConfigured(ref successNumber, ComSDK.TimeOut);
                }
                catch (Exception)
                {
                    // A failed read goes on to the next try; the loop stops at the first call that
                    // does not throw.
                    continue;
                }

                break;

            } while (retryTimes < retryMax);

        }
        #endregion
    }

}
