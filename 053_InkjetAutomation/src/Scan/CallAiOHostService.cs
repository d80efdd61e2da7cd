using System;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;
using System.Resources;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Inkjet.Automation;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using System.IO;

namespace Inkjet.Automation.Scan
{    
    /// <summary>
    /// Derives from MarshalByRefObject, so when an instance is exposed through remoting, callers
    /// hold a proxy and each call runs in the process that owns the instance.
    /// </summary>
    public class CallAiOHostService : MarshalByRefObject, IScanTo, IScanTo3
    {
        #region Launch AiOHostServer
        private const string m_EventLogSource           = "HomeCenterService";        
        private static void Log(string message) { Logger.Log(typeof(CallAiOHostService), message, 0); }
        private static void Log(string message, int succ) { Logger.Log(typeof(CallAiOHostService), message, succ); }
        
        /// <summary>
        /// Filled on the first read of Instance and then reused; the getter checks for null without
        /// taking a lock.
        /// </summary>
        private static CallAiOHostService m_Instance    = null;
        public static CallAiOHostService Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new CallAiOHostService();
                }
                return m_Instance;
            }
        }

        public enum LaunchContext
        {
            ScanTo = 0,
            GetList,
            Transfer
        }
               

        /// <summary>
        /// Writes to the local machine's "Application" log under the m_EventLogSource source name.
        /// </summary>
        private System.Diagnostics.EventLog m_EventLog = new System.Diagnostics.EventLog("Application", ".", m_EventLogSource);

        public static int LaunchAiOHostService(bool wait, string arguments, string syncEventName)
        {
            // The default timeout is 150000 ms, that is 150 seconds of waiting for the named
            // event.
            return LaunchAiOHostService(wait, arguments, syncEventName, 150000);
        }

        /// <summary>
        /// Returns S_OK, or -3 when the executable file is missing, -5 when starting it throws, -11
        /// when the wait times out and -12 when the registry key cannot be opened. Exceptions
        /// thrown while opening or creating the event are not caught here.
        /// </summary>
        public static int LaunchAiOHostService(bool wait, string arguments, string syncEventName, int timeToWait)
        {
            EventWaitHandle syncEvent = null;
            try
            {
                Log("LaunchAiOHostService() In");

                // The event is only needed when the caller waits, so with wait false syncEvent
                // stays null and the finally block has nothing to close.
                if (wait)
                {
                    //try to open. If it doesn't exist create a new one.
                    try
                    {
                        // Opening an existing event first lets this process and the launched
                        // process share one kernel object under the same name.
                        syncEvent = EventWaitHandle.OpenExisting(syncEventName);
                    }
                    catch
                    {
                        // The access rule grants the machine's Everyone account Modify and
                        // Synchronize, so a process running under another account can open the
                        // event to set it and wait on it.
                        System.Security.AccessControl.EventWaitHandleSecurity security = new System.Security.AccessControl.EventWaitHandleSecurity();
                        System.Security.AccessControl.EventWaitHandleAccessRule rule = new System.Security.AccessControl.EventWaitHandleAccessRule(Inkjet.Localization.Localization.GetEveryoneValueForMachine(), System.Security.AccessControl.EventWaitHandleRights.Modify | System.Security.AccessControl.EventWaitHandleRights.Synchronize, System.Security.AccessControl.AccessControlType.Allow);
                        security.AddAccessRule(rule);
                        bool WriteOut;
                        // AutoReset and initially unsignaled: one successful WaitOne consumes the
                        // signal, so an earlier Set is not seen twice.
                        syncEvent = new EventWaitHandle(false, EventResetMode.AutoReset, syncEventName, out WriteOut, security);
                        syncEvent.SetAccessControl(security);
                    }
                } 

                // launch process (this can't be done from within a service so we start a second process)

                RegistryKey installedApp = Registry.LocalMachine;
                string softareRegKeyPath = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
                // An unopenable key sends control to the else branch and the -12 return, before
                // any process is started.
                installedApp = installedApp.OpenSubKey(softareRegKeyPath);
                if (installedApp != null)
                {
                    String installDir = installedApp.GetValue("InstallDir") as string;
                    // The directory and file name are joined with no separator, so InstallDir must
                    // end with a backslash: "X\" gives "X\AiOHostDirector.exe". A missing value
                    // gives the bare relative name "AiOHostDirector.exe".
                    string pathToCallAiOHostService = string.Format("{0}AiOHostDirector.exe", installDir);
                    if (!File.Exists(pathToCallAiOHostService))
                    {                        
                        // Returning here still runs the finally block, which closes any event
                        // opened above.
                        return -3;
                    }
                    Log(string.Format( "Launching AiOHostService({0} {1}) ...",pathToCallAiOHostService, arguments), 0);
                    // Any exception from starting the process is logged with the full command and
                    // mapped to -5 instead of being rethrown.
                    try
                    {
                        ProcessUtils.LaunchProcessAsCurrentUser(pathToCallAiOHostService, arguments);
                    }
                    catch (Exception ex)
                    {
                        Log(string.Format("Launch AiOHostService({0} {1}) fail, exception({2})", pathToCallAiOHostService, arguments, ex), -1);
                        return -5;
                    }
                    if (wait)
                    {
                        // The second argument is exitContext, passed as false. On timeout the
                        // method returns -11 right after the process was started, leaving it to
                        // whatever it does on its own.
                        if (!syncEvent.WaitOne(timeToWait, false))
                        {
                            Log(string.Format("Launch AiOHostService({0} {1}) fail, wait event fail", pathToCallAiOHostService, arguments), -1);
                            return -11;
                        }
                        Log(string.Format("Launch AiOHostService({0} {1}) succ", pathToCallAiOHostService, arguments), 0);
                    }
                }
                else
                {
                    Log("Can't get AiOHostService.exe's info from registry", -1);
                    return -12;
                }
            }
            finally
            {
                // The finally block runs on every return path, including the early negative
                // returns, so the handle never stays open past this call.
                if (syncEvent != null)
                {
                    syncEvent.Close();
                }
                Log("Launch AiOHostService() Out");
            }
            // With wait false, S_OK only means that the start call did not throw; readiness of the
            // service is not checked.
            return (int)ReturnValue.S_OK;
        }
        #endregion
               
        #region IRemindScanTo
        
        int IScanTo.RemindStatisticsSettings()
        {
            Log("RemindStatisticsSettings() In");
            //get the com object for the service process
            try
            {
                if (!IpcUtilities.IsAiOHostServiceRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    int value = LaunchAiOHostService(true, "-AsBackGround", IpcUtilities.SyncEvent_AiOHostService);
                    if (value != (int)ReturnValue.S_OK)
                    {
                        Log("Launch AiOHostService fail", -1);
                        return value;
                    }
                }
                
                // Activator.GetObject only builds a proxy for the URL; connection problems appear
                // when RemindStatisticsSettings is invoked on it, and are not caught here.
                IScanTo homeCenterServiceComObject = (IScanTo)Activator.GetObject(typeof(IScanTo), "ipc://" + IpcUtilities.HostServiceApplicationIpcBaseChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.HostServiceApplicationAutomationBaseObjectName);
                return (homeCenterServiceComObject.RemindStatisticsSettings());
            }
            finally
            {
                Log("RemindStatisticsSettings() Out");
            }
        }
              
        /// <summary>
        /// The proxy is cast to IScanTo3, so the remote object must implement IScanTo3 for this
        /// six-argument call, which also passes scanSource.
        /// </summary>
        int IScanTo3.OnScanTo(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, ScanSource scanSource, uint index)
        {
            Log("OnScanTo() In");
            try
            {
                int value = (int)ReturnValue.S_OK;
                if (!IpcUtilities.IsAiOHostServiceRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    int launchResult = LaunchAiOHostService(true, "-AsBackGround", IpcUtilities.SyncEvent_AiOHostService);
                    if (launchResult != (int)ReturnValue.S_OK)
                    {
                        Log("Launch AiOHostService fail", -1);
                        return launchResult;
                    }
                }

                IScanTo3 homeCenterServiceComObject = (IScanTo3)Activator.GetObject(typeof(IScanTo3), "ipc://" + IpcUtilities.HostServiceApplicationIpcBaseChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.HostServiceApplicationAutomationBaseObjectName);
                value = homeCenterServiceComObject.OnScanTo(deviceID, scanTo, scanType, scanMode, scanSource, index);
                return value;
            }
            finally
            {
                Log("OnScanTo() Out");
            }
        }

        /// <summary>
        /// The public overload without scanSource forwards to the remote IScanTo interface,
        /// following the same check, launch and forward sequence.
        /// </summary>
        public int OnScanTo(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, uint index)
        {
            Log("OnScanTo() In");
            try
            {
                int value = (int)ReturnValue.S_OK;
                if (!IpcUtilities.IsAiOHostServiceRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    int launchResult = LaunchAiOHostService(true, "-AsBackGround", IpcUtilities.SyncEvent_AiOHostService);
                    if (launchResult != (int)ReturnValue.S_OK)
                    {
                        Log("Launch AiOHostService fail", -1);
                        return launchResult;
                    }
                }

                IScanTo homeCenterServiceComObject = (IScanTo)Activator.GetObject(typeof(IScanTo), "ipc://" + IpcUtilities.HostServiceApplicationIpcBaseChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.HostServiceApplicationAutomationBaseObjectName);
                value = homeCenterServiceComObject.OnScanTo(deviceID, scanTo, scanType, scanMode, index);
                return value;
            }
            finally
            {
                Log("OnScanTo() Out");
            }
        }

        public int Test(int param)
        {
            Log("Test() In, param is (" + param + ")");            
            try
            {
            }
            finally
            {
                Log("Test() Out");
            }
            return (int)ReturnValue.S_OK;
        }
        
        /// <summary>
        /// Called by the driver when scanToMenu() is invoked
        /// </summary>
        /// <param name="appList"></param>
        /// <returns></returns>
        public int GetScanToList(out string[] appList)
        {
            Log("GetScanToList In");
            // The empty array gives callers a non-null list when the method returns a launch error
            // before the remote call fills appList.
            appList = new string[0];

            try
            {
                int value = (int)ReturnValue.S_OK;
                if (!IpcUtilities.IsAiOHostServiceRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    int launchResult = LaunchAiOHostService(true, "-AsBackGround", IpcUtilities.SyncEvent_AiOHostService);
                    if (launchResult != (int)ReturnValue.S_OK)
                    {
                        Log("Launch AiOHostService fail", -1);
                        return launchResult;
                    }
                }

                IScanTo homeCenterServiceComObject = (IScanTo)Activator.GetObject(typeof(IScanTo), "ipc://" + IpcUtilities.HostServiceApplicationIpcBaseChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.HostServiceApplicationAutomationBaseObjectName);
                value = homeCenterServiceComObject.GetScanToList(out appList);
                // The names are joined for the log only, each followed by a semicolon: {"A","B"}
                // gives "A;B;".
                string apps = string.Empty;
                foreach( string app in appList)
                {
                    apps += app;
                    apps += ";";
                }
                Log("Got ( " +appList.Length+ ")apps (" + apps + ")");

                return value;
            }
            finally
            {
                Log("GetScanToList Out");
            }
        }

        /// <summary>
        /// Called by the driver when cancel scan and begin transfer is invoked
        /// </summary>
        /// <returns></returns>
        public int OnTransfer(string deviceID)
        {
            Log("OnTransfer() In");

            try
            {
                // OnTransfer and OnCameraEvent repeat the same check, launch and forward steps as
                // the scan calls, differing only in the remote method invoked.
                int value = (int)ReturnValue.S_OK;
                if (!IpcUtilities.IsAiOHostServiceRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    int launchResult = LaunchAiOHostService(true, "-AsBackGround", IpcUtilities.SyncEvent_AiOHostService);
                    if (launchResult != (int)ReturnValue.S_OK)
                    {
                        Log("Launch AiOHostService fail", -1);
                        return launchResult;
                    }
                }

                IScanTo homeCenterServiceComObject = (IScanTo)Activator.GetObject(typeof(IScanTo), "ipc://" + IpcUtilities.HostServiceApplicationIpcBaseChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.HostServiceApplicationAutomationBaseObjectName);
                value = homeCenterServiceComObject.OnTransfer(deviceID);
                return value;
            }
            finally
            {
                Log("OnTransfer() Out");
            }
        }

        public int OnCameraEvent(CameraEvent eventCode)
        {
            Log("OnCameraEvent() In");
            try
            {
                int value = (int)ReturnValue.S_OK;
                if (!IpcUtilities.IsAiOHostServiceRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    int launchResult = LaunchAiOHostService(true, "-AsBackGround", IpcUtilities.SyncEvent_AiOHostService);
                    if (launchResult != (int)ReturnValue.S_OK)
                    {
                        Log("Launch AiOHostService fail", -1);
                        return launchResult;
                    }
                }

                IScanTo homeCenterServiceComObject = (IScanTo)Activator.GetObject(typeof(IScanTo), "ipc://" + IpcUtilities.HostServiceApplicationIpcBaseChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.HostServiceApplicationAutomationBaseObjectName);
                value = homeCenterServiceComObject.OnCameraEvent(eventCode);
                return value;
            }
            finally
            {
                Log("OnCameraEvent() Out");
            }
        }

        /// <summary>
        /// the driver call this function to release device spin index resource 
        /// </summary>
        /// 
        public int Release()
        {
            // Unlike the other forwarders, Release neither checks nor launches the service and
            // goes straight to the remote object, so any failure surfaces from the remote call.
            Log("Release() In");
            try
            {
                //get the com object for the service process
                IScanTo homeCenterServiceComObject = (IScanTo)Activator.GetObject(typeof(IScanTo), "ipc://" + IpcUtilities.HostServiceApplicationIpcBaseChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.HostServiceApplicationAutomationBaseObjectName);
                return homeCenterServiceComObject.Release();
            }
            finally
            {
                Log("Release() Out");
            }
        }

        /// <summary>
        /// Called by the infrastructure when either
        /// a) the device is powered or
        /// b) the keyboard scan key is pressed
        /// </summary>
        /// 
        public int OnStart(string serviceArgs)
        {
            // OnStart and OnStop only log and return S_OK without contacting the host service;
            // serviceArgs is not read.
            try
            {
                Log("OnStart() In");
                return (int)ReturnValue.S_OK;
            }
            finally
            {
                Log("OnStart() Out");
            }
        }
       
        /// <summary>
        /// Called by the infrastructure when the device is powered down
        /// </summary>
        /// 
        public int OnStop()
        {
            try
            {
                Log("OnStop() In");
                return (int)ReturnValue.S_OK;
            }
            finally
            {
                Log("OnStop() Out");
            }
        }

        /// <summary>
        /// Returns 1 without forwarding to the host service or reading value.
        /// </summary>
        int IScanTo3.OnPowerChange(uint value)
        {
            return 1;
        }

        /// <summary>
        /// Returns 1 without forwarding to the host service or reading either argument.
        /// </summary>
        int IScanTo3.OnSessionChange(int lSession_Change, int lParam)
        {
            return 1;
        }
                     
        #endregion      
    }
}
