/*
 * Forwards IScanTo requests to an automation object that a HomeCenter process publishes for the
 * current user over a .NET Remoting IPC channel. OnScanTo, GetScanToList, OnTransfer and
 * OnCameraEvent first check whether that process runs headless for the user and, if not, call
 * LaunchHomeCenter, which finds the executable through the registry and configuration, starts it
 * with -AsBackGround as the current user and waits for a named event. Each then builds a proxy
 * from the same IPC URL, passes the call through, logs entry and exit, and turns exceptions into
 * negative codes. OnStart, OnStop and RemindStatisticsSettings only log and report success.
 */
using System;
using System.Runtime.Remoting;
using System.Threading;
using Inkjet.Localization;
using Inkjet.Automation;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Microsoft.Win32;
using System.IO;

namespace Inkjet.Automation.Scan
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets an instance be handed out by reference over Remoting
    /// instead of being copied.
    /// </summary>
    public class CallHomeCenter : MarshalByRefObject, IScanTo
    {
        const string m_EventLogSource = "HomeCenterService";
        /// <summary>
        /// Get Singleton Instance
        /// </summary>
        public static CallHomeCenter Instance
        {
            // Creates the instance on first access and returns that same one afterwards.
            get
            {
                if (m_Instance == null) { m_Instance = new CallHomeCenter(); }
                return m_Instance;
            }
        }

        public enum LaunchContext : int
        {
            ScanTo = 0,
            GetList = 1,
            Transfer = 2
        }

        #region Logging

        public static void Log(Exception ex)
        {
            Logger.Log(typeof(CallHomeCenter), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(CallHomeCenter), message);
        }

        /// <summary>
        /// Callers pass 0 for progress messages and -1 for failures as the second argument.
        /// </summary>
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(CallHomeCenter), message, succ);
        }

        #endregion

        #region Launch Program

        public static int LaunchHomeCenter(bool waitForHomeCenter, string arguments, string syncEventName)
        {
            return LaunchHomeCenter(waitForHomeCenter, arguments, syncEventName, 150000); //150000ms = 2.5minutes
        }
        /// <summary>
        /// Returns SUCCESS, MISSING_COMPONENT, FAIL_TO_LAUNCH_HOMECENTER,
        /// HOMECENTER_HAVENOT_INITIALIZED_INTIME or REGISTRY_INFO_NOT_EXIST as an int; the outer
        /// try has only a finally, so exceptions from the registry and configuration reads leave
        /// this method and reach the caller's catch block.
        /// </summary>
        public static int LaunchHomeCenter(bool waitForHomeCenter, string arguments, string syncEventName, int timeToWait)
        {
            EventWaitHandle e = null;
            try
            {
                Log("LaunchHomeCenter() In", 0);
                // The event is opened or created before the process starts, so a signal raised
                // during HomeCenter's startup is held by the auto-reset event until WaitOne
                // consumes it instead of being lost.
                if (waitForHomeCenter)
                {
                    try
                    {
                        // OpenExisting throws when no event of that name exists or it cannot be
                        // opened, and the catch then creates it.
                        e = EventWaitHandle.OpenExisting(syncEventName);
                    }
                    catch
                    {
                        // The new event grants Modify and Synchronize to the account returned by
                        // GetEveryoneValueForMachine, so processes under other accounts can open,
                        // set and wait on it.
                        System.Security.AccessControl.EventWaitHandleSecurity SecurityRule = new System.Security.AccessControl.EventWaitHandleSecurity();
                        System.Security.AccessControl.EventWaitHandleAccessRule AccessRule = new System.Security.AccessControl.EventWaitHandleAccessRule(Localization.Localization.GetEveryoneValueForMachine(),
                            System.Security.AccessControl.EventWaitHandleRights.Modify | System.Security.AccessControl.EventWaitHandleRights.Synchronize,
                            System.Security.AccessControl.AccessControlType.Allow
                          );
                        SecurityRule.AddAccessRule(AccessRule);
                        bool bCreated;
                        // Starts unsignaled and auto-resets, so one successful WaitOne consumes
                        // the signal.
                        e = new EventWaitHandle(false,
                        EventResetMode.AutoReset, syncEventName, out bCreated, SecurityRule);
                        e.SetAccessControl(SecurityRule);
                    }
                }
                RegistryKey r = Registry.LocalMachine;
                string sw_regpath = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
                // The subkey path comes from the SoftwareRegKeyPath setting; if OpenSubKey finds
                // nothing it returns null and the method reports REGISTRY_INFO_NOT_EXIST without
                // launching anything.
                r = r.OpenSubKey(sw_regpath);
                if (r != null)
                {
                    // If InstallDir is absent this is null and Path.Combine throws
                    // ArgumentNullException, which propagates out as described above.
                    string installDir = r.GetValue("InstallDir") as string;
                    string homeCenterFilename = ProductConfigService.Instance.GetStringValue("HomeCenterFilename", string.Empty);
                    string shortcutFilename = Path.Combine(installDir, homeCenterFilename);
                    // A missing executable is reported as MISSING_COMPONENT before any launch; the
                    // finally block still closes the event.
                    if (!File.Exists(shortcutFilename))
                    {
                        return (int)Automation.AutomationReturnCode.MISSING_COMPONENT;
                    }

                    Log(string.Format("launching homecenter({0} {1}) ...", shortcutFilename, arguments), 0);
                    try
                    {
                        ProcessUtils.LaunchProcessAsCurrentUser( shortcutFilename, arguments);
                    }
                    catch (Exception ex)
                    {
                        Log(string.Format( "launch homecenter({0} {1}) fail, exception({2})", shortcutFilename, arguments, ex), -1);
                        return (int)Automation.AutomationReturnCode.FAIL_TO_LAUNCH_HOMECENTER;
                    }
                    if (waitForHomeCenter)
                    {
                        // Waits up to timeToWait milliseconds, 150000 through the shorter
                        // overload; a timeout yields HOMECENTER_HAVENOT_INITIALIZED_INTIME.
                        if (!e.WaitOne(timeToWait, false))
                        {
                            Log(string.Format("launch homecenter({0} {1}) fail, wait event fail", shortcutFilename, arguments), -1);
                            return (int)Automation.AutomationReturnCode.HOMECENTER_HAVENOT_INITIALIZED_INTIME;
                        }
                        Log(string.Format("launch homecenter({0} {1}) succ", shortcutFilename, arguments), 0);
                        return (int)Automation.AutomationReturnCode.SUCCESS;
                    }
                }
                else
                {
                    Log("Can't get AiOHomeCenter information from registry", -1);
                    return (int)Automation.AutomationReturnCode.REGISTRY_INFO_NOT_EXIST;
                }
            }
            finally
            {
                // Releases this side's handle on every path; e stays null when waitForHomeCenter
                // is false.
                if (e != null)
                {
                    e.Close();
                }
                Log("LaunchHomeCenter() Out", 0);
            }
            // Reached only when waitForHomeCenter is false and the launch did not throw, so
            // success here means the process was started, not that it is ready.
            return (int)Automation.AutomationReturnCode.SUCCESS;
        }

        #endregion

        #region IScanTo Members

        /// <summary>
        /// Explicit implementation, reachable only through IScanTo; index is passed on unchanged
        /// with no range check here.
        /// </summary>
        int IScanTo.OnScanTo(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, uint index)
        {
            Log("OnScanTo() In, param is (" + deviceID + "," + scanTo + "," + scanType + "," + scanMode + "," + index +")", 0);
            try
            {
                int iResult = (int)Automation.AutomationReturnCode.SUCCESS;
                Log(string.Format("\\n({0})(DeviceID({1}))\\n",
                    "OnScanTo",
                    deviceID), 0);

                // The launch and its wait happen only when HomeCenter is not already running
                // headless for the current user name, so a later call goes straight to the remote
                // object.
                if (!IpcUtilities.IsHomeCenterHeadlessRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    if ((iResult = LaunchHomeCenter(true, "-AsBackGround", IpcUtilities.SyncEvent_Headless)) != (int)Automation.AutomationReturnCode.SUCCESS)
                    {
                        Log("Launch homecenter fail", -1);
                        return iResult;
                    }
                }
                
                IScanTo pIScanTo = (IScanTo)Activator.GetObject(
                    typeof(Inkjet.Automation.IScanTo),
                    "ipc://" + IpcUtilities.ServiceApplicationIpcChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.ServiceApplicationAutomationObjectName);
                return pIScanTo.OnScanTo(deviceID, scanTo, scanType, scanMode, index);
            }
            catch (Exception ex)
            {
                Log("OnScanTo exception (" + ex + ")", -1);
                // -1 equals UNKNOWN_ERROR.
                return -1;
            }
            finally
            {
                Log("OnScanTo() Out", 0);
            }
        }

        /// <summary>
        /// Only logs and returns 0; being public rather than explicit, it can be called on the
        /// class directly.
        /// </summary>
        public int Test(int param)
        {
            Log("Test() In, param is (" + param + ")", 0);
            Log("Test() Out", 0);
            return 0;
        }

        int IScanTo.GetScanToList(out string[] appList)
        {
            Log("GetScanToList() In", 0);
            // Set first so the out value is an empty array rather than unassigned when the launch
            // fails or an exception occurs before the remote call fills it.
            appList = new string[0];
            int iResult = 0;
            try
            {
                if (!IpcUtilities.IsHomeCenterHeadlessRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    if ((iResult = LaunchHomeCenter(true, "-AsBackGround", IpcUtilities.SyncEvent_Headless)) != (int)Automation.AutomationReturnCode.SUCCESS)
                    {
                        Log("Launch homecenter fail", -1);
                        return iResult;
                    }
                }
                IScanTo pIScanTo = (IScanTo)Activator.GetObject(
                    typeof(Inkjet.Automation.IScanTo),
                    "ipc://" + IpcUtilities.ServiceApplicationIpcChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.ServiceApplicationAutomationObjectName);
                iResult = pIScanTo.GetScanToList(out appList);
                string apps = string.Empty;
                // Joins names with a trailing separator for the log, so {"Mail","Scan"} logs as
                // Mail;Scan; with a count of 2; a null list from the remote side throws here and
                // yields -101.
                foreach (string app in appList)
                {
                    apps += app;
                    apps += ";";
                }
                Log("Got ( " + appList.Length + ")apps (" + apps + ")", 0);
                return iResult;
            }
            catch (Exception ex)
            {
                Log("GetScanToList exception (" + ex + ")", -1);
                // -101 is not an AutomationReturnCode member, unlike the -1 returned by the other
                // methods.
                return -101;
            }
            finally
            {
                Log("GetScanToList() Out", 0);
            }
        }

        /// <summary>
        /// Same launch-then-forward sequence as OnScanTo, with exceptions mapped to UNKNOWN_ERROR.
        /// </summary>
        int IScanTo.OnTransfer(string deviceID)
        {
            Log("OnTransfer() In deviceID(" + deviceID + ")", 0);
            try
            {
                int iResult = (int)Automation.AutomationReturnCode.SUCCESS;
                Log(string.Format("\\n({0})(DeviceID({1}))\\n",
                    "OnTransfer",
                    deviceID), 0);

                if (!IpcUtilities.IsHomeCenterHeadlessRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    if ((iResult = LaunchHomeCenter(true, "-AsBackGround", IpcUtilities.SyncEvent_Headless)) != (int)Automation.AutomationReturnCode.SUCCESS)
                    {
                        Log("Launch homecenter fail", -1);
                        return iResult;
                    }
                }
                IScanTo pIScanTo = (IScanTo)Activator.GetObject(
                    typeof(Inkjet.Automation.IScanTo),
                    "ipc://" + IpcUtilities.ServiceApplicationIpcChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.ServiceApplicationAutomationObjectName);
                return pIScanTo.OnTransfer(deviceID);
            }
            catch (Exception ex)
            {
                Log("OnTransfer exception (" + ex + ")", -1);
                return (int)Automation.AutomationReturnCode.UNKNOWN_ERROR;
            }
            finally
            {
                Log("OnTransfer() Out", 0);
            }
        }

        /// <summary>
        /// Same sequence again; the camera event code is forwarded unchanged.
        /// </summary>
        int IScanTo.OnCameraEvent(CameraEvent eventCode)
        {
            Log("OnCameraEvent() In", 0);
            try
            {
                int iResult = (int)Automation.AutomationReturnCode.SUCCESS;
                Log(string.Format("\\n({0})(eventCode({1}))\\n",
                    "OnCameraEvent",
                    eventCode), 0);

                if (!IpcUtilities.IsHomeCenterHeadlessRunning(IpcUtilities.ServiceGetCurrentUserName()))
                {
                    if ((iResult = LaunchHomeCenter(true, "-AsBackGround", IpcUtilities.SyncEvent_Headless)) != (int)Automation.AutomationReturnCode.SUCCESS)
                    {
                        Log("Launch homecenter fail", -1);
                        return iResult;
                    }
                }
                IScanTo pIScanTo = (IScanTo)Activator.GetObject(
                    typeof(Inkjet.Automation.IScanTo),
                    "ipc://" + IpcUtilities.ServiceApplicationIpcChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.ServiceApplicationAutomationObjectName);
                return pIScanTo.OnCameraEvent(eventCode);
            }
            catch (Exception ex)
            {
                Log("OnCameraEvent exception (" + ex + ")", -1);
                return (int)Automation.AutomationReturnCode.UNKNOWN_ERROR;
            }
            finally
            {
                Log("OnCameraEvent() Out", 0);
            }
        }

        /// <summary>
        /// Skips the running check and launch, so when HomeCenter is not running the remote call
        /// throws and UNKNOWN_ERROR is returned instead of starting the process.
        /// </summary>
        int IScanTo.Release()
        {
            Log("Release() In", 0);
            try
            {
                IScanTo pIScanTo = (IScanTo)Activator.GetObject(
                    typeof(Inkjet.Automation.IScanTo),
                    "ipc://" + IpcUtilities.ServiceApplicationIpcChannelName + IpcUtilities.ServiceGetCurrentUserName() + "/" + IpcUtilities.ServiceApplicationAutomationObjectName);
                return pIScanTo.Release();
            }
            catch (Exception ex)
            {
                Log("Release exception (" + ex + ")", -1);
                return (int)Automation.AutomationReturnCode.UNKNOWN_ERROR;
            }
            finally
            {
                Log("Release() Out", 0);
            }
        }

        /// <summary>
        /// Only logs the service arguments and reports success; nothing is forwarded to HomeCenter.
        /// </summary>
        int IScanTo.OnStart(string serviceArgs)
        {
            Log("OnStart() In, param is (" + serviceArgs + ")", 0);
            try
            {
                return (int)Automation.AutomationReturnCode.SUCCESS;
            }
            catch (Exception ex)
            {
                Log("OnStart exception (" + ex + ")", -1);
                return (int)Automation.AutomationReturnCode.UNKNOWN_ERROR;
            }
            finally
            {
                Log("OnStart() Out", 0);
            }
        }

        int IScanTo.OnStop()
        {
            Log("OnStop() In", 0);
            try
            {
                return (int)Automation.AutomationReturnCode.SUCCESS;
            }
            catch (Exception ex)
            {
                Log("OnStop exception (" + ex + ")", -1);
                return (int)Automation.AutomationReturnCode.UNKNOWN_ERROR;
            }
            finally
            {
                Log("OnStop() Out", 0);
            }
        }

        /// <summary>
        /// Reports success without forwarding, like OnStart and OnStop.
        /// </summary>
        int IScanTo.RemindStatisticsSettings()
        {
            Log("RemindStatisticsSettings() In", 0);
            try
            {
                return (int)Automation.AutomationReturnCode.SUCCESS;
            }
            catch (Exception ex)
            {
                Log("RemindStatisticsSettings exception (" + ex + ")", -1);
                return (int)Automation.AutomationReturnCode.UNKNOWN_ERROR;
            }
            finally
            {
                Log("RemindStatisticsSettings() Out", 0);
            }
        }

        #endregion
        /// <summary>
        /// Binds to the local machine's Application log under the HomeCenterService source; as an
        /// instance field it is created with each instance.
        /// </summary>
        System.Diagnostics.EventLog m_EventLog = new System.Diagnostics.EventLog("Application", ".", m_EventLogSource);
        /// <summary>
        /// Backing field for Instance; stays null until first access.
        /// </summary>
        private static CallHomeCenter m_Instance = null;
    }
}
