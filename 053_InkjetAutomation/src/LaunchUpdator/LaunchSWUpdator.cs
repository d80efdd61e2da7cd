using System;
using Microsoft.Win32;
using Inkjet.Automation.RemindRegistration;
using Inkjet.Diagnostics.Logging;
using System.Threading;
using System.Globalization;
using Inkjet.Utilities;

namespace Inkjet.Automation.LaunchUpdator
{
    /// <summary>
    /// Launches the software updater to check for updates at regular intervals
    /// </summary>
    public class LaunchSWUpdator
    {
        //Auto check update every day        
        private static uint TimerDueTime                        = 1800;
        /// <summary>
        /// All timer values in this class are in seconds and are multiplied by 1000 for the Timer.
        /// The default tick is 300 s, so 5 minutes.
        /// </summary>
        private static uint DefaultTimerInterval                = 300;
        /// <summary>
        /// 86400 s, so one day between update checks unless the registry debug override gives a
        /// positive interval.
        /// </summary>
        private static uint LaunchInterval                      = (60 * 60 * 24);                                   //intervals between two check4update, preseted
        private static uint DelayTimeOfSWUpdaterAfterFWUpdater  = (1800);                                           //Delay 30 minutes to start sw updater after fw updater finishes
        private static uint TimeToWaitAfterInstall              = 60 * 60 * 24;                                     //Time to wait to call updator after installing the software updator for the first time

        /// <summary>
        /// Read once in the static initializer. An empty path makes every state and time lookup
        /// fail, and those failures are caught in each helper.
        /// </summary>
        private static string RegPathSetting = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);   //EVRERA register location
        
        private static string RegKeyCheckState          = "RegistryLaunchSWUpdator";        //RegistryLaunchSWUpdator registry name
        private static string RegKeyTimeLaunch          = "RegisterLastOperateLaunchSWUpdator";   //RegisterLastOperateLaunchSWUpdator registry name
        private static string InstallTime               = "InstallTime";                    //Registry key for the Install Time
        
        private static Timer m_RegisterLaunchTimer      = null;

        public enum State
        {
            STOP,           //Stop to launch sw updater
            CHECKUPDATE,    //Need to check software update
        }

        #region extern method
        /// <summary>
        /// Retrieves the calling thread's last-error code value.
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern int GetLastError();
        #endregion

        public static void Log(Exception ex)
        {
            Logger.Log(typeof(LaunchSWUpdator), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(LaunchSWUpdator), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(LaunchSWUpdator), message, succ);
        }

        #region Register related

        /// <summary>
        /// Retrieve the value of a key that should be int from
        /// the software installer registry key
        /// </summary>
        /// <param name="valueName"></param>
        /// <returns></returns>
        private static bool GetRegValueInt(string valueName, out int value)
        {
            // Returns false and leaves value at -1 when the key is missing, the value is missing,
            // or the value is not a REG_DWORD. The cast throws in those last two cases and the
            // exception is swallowed.
            Log("GetRegValueInt In (" + valueName + ")");
            RegistryKey key =         Registry.LocalMachine;
            value = -1;
            try
            {
                key = key.OpenSubKey(RegPathSetting, false);
                if (key != null)
                {
                    value = (int)key.GetValue(valueName);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
                Log("GetRegValueInt Out, value is(" + value + ")");
            }
            return false;
        }
        
        /// <summary>
        /// -1 means "not set". Only positive registry values override the defaults.
        /// </summary>
        private static int m_RegisterDebug = -1;
        private static int m_RegisterTickInteval = -1;                      //The inteval of RegTimeCheckIntevalLaunch
        private static int m_RegTimeCheckIntevalLaunch = -1;  //RegTimeCheckIntevalLaunch registry name
        private static string RegisterDebug                = "RegisterDebugSWUpdator";                  //Debug test mode
        private static string RegisterTickInteval          = "RegisterTickIntevalSWUpdator";            //Tick Inteval, cause udate only working at days, so base tick is smaller then day
        private static string RegTimeCheckIntevalLaunch    = "RegTimeCheckIntevalLaunchSWUpdator";      //Check for updates interval time
        
        /// <summary>
        /// Reloads the tick and check-interval overrides. A failed read resets the field to -1,
        /// which puts the default back.
        /// </summary>
        private static void RefreshDebugState()
        {
            GetRegValueInt(RegisterTickInteval, out m_RegisterTickInteval);
            GetRegValueInt(RegTimeCheckIntevalLaunch, out m_RegTimeCheckIntevalLaunch);
        }

        #endregion
               
        #region state adaptation functions

        public static void StartTimer()
        {
            Log("StartTimer In");
            // Disposes any previous timer first, so calling this again never leaves two timers
            // ticking.
            StopTimer();
            // The overrides are read only when RegisterDebugSWUpdator is set to a positive number.
            if (GetRegValueInt(RegisterDebug, out m_RegisterDebug) && m_RegisterDebug > 0)
            {
                RefreshDebugState();
            }

            // Lowers the first tick to 10 s. The field is static, so the change stays for later
            // StartTimer calls in the same process.
            if (Device.HasDebugFlag())
            {
                //in debug mode, direct lanuch
                TimerDueTime = 10;
            }
            // Example: with no overrides, the first tick comes after 1800 s and then every 300 s
            // after that; NeedLaunch decides on each tick whether anything happens. The uint
            // arithmetic overflows if the registry tick value is above about 4.29 million seconds.
            m_RegisterLaunchTimer = new Timer(TimerTick, null, TimerDueTime * 1000, m_RegisterTickInteval > 0 ? (uint)(m_RegisterTickInteval * 1000) : DefaultTimerInterval * 1000);
            Log(string.Format("Started timer with inteval {0}'s, begin work after {1}'s", m_RegisterTickInteval > 0 ? (uint)m_RegisterTickInteval : DefaultTimerInterval, TimerDueTime));
        }

        public static void StopTimer()
        {
            if (m_RegisterLaunchTimer != null)
            {
                m_RegisterLaunchTimer.Dispose();
                m_RegisterLaunchTimer = null;
                Log("Stoped timer");
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Exceptions are caught here because an unhandled one on a
        /// timer thread would end the process.
        /// </summary>
        private static void TimerTick(Object obj)
        {
            Log("TimerTick In");
            try
            {
                // NeedLaunch(true) applies all the gates: state, the fw updater, and the install
                // and interval times.
                if (NeedLaunch(true))
                {                    
                    Check4Updates(0);                    
                }
            }
            catch(Exception ex)
            {
                Log(ex);
            }
            finally
            {
                Log("TimerTick Out");
            }
        }

        /// <summary>
        /// State for updating mechanism
        /// </summary>
        /// <returns></returns>
        private static bool GetState(out LaunchSWUpdator.State state)
        {
            Log("GetState In");
            RegistryKey key = Registry.LocalMachine;
            state = LaunchSWUpdator.State.STOP;
            try
            {
                key = key.OpenSubKey(RegPathSetting, false);
                if (key != null)
                {
                    // The registry value must be a REG_DWORD. Any other type, or a missing value,
                    // throws and is logged, and the state stays STOP.
                    state =(LaunchSWUpdator.State)(int)key.GetValue(RegKeyCheckState);
                    return true;
                }
            }
            catch (Exception )
            {
                Log("GetState fail, maybe TORTAZA forget to set this key, or the work has been completed");
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
                Log("GetState Out, State is(" + state + ")");
            }
            return false;
        }

        /// <summary>
        /// Set state for updating mechanism
        /// </summary>
        /// <returns></returns>
        private static bool SetState(LaunchSWUpdator.State state)
        {
            Log("SetState In");
            RegistryKey key = Registry.LocalMachine;
            try
            {
                key = key.OpenSubKey(RegPathSetting, true);
                if (key != null)
                {
                    // Written with the enum type, so the value is stored as its name (a string),
                    // not as a DWORD. GetState then fails to cast it back. SetState is not called
                    // in the code shown here.
                    key.SetValue(RegKeyCheckState, state);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
                Log("SetState Out");
            }
            return false;
        }

        /// <summary>
        /// Retrieves Check for updates anytime, check for updates at day, check for updates complete los time registry values.
        /// </summary>
        /// <returns></returns>
        private static bool GetOperateTime(string keyName, out DateTime dateTime)
        {
            Log("GetOperateTime In (" + keyName + ")");
            RegistryKey key = Registry.LocalMachine;
            // The out value defaults to today at midnight, local time. Callers that get false do
            // not use it.
            dateTime = DateTime.Today;
            try
            {
                key = key.OpenSubKey(RegPathSetting, false);
                if (key != null)
                {
                    string stringDate = (string)key.GetValue(keyName);
                    // Times are stored in UTC using an invariant fixed format. Example:
                    // "2020/03/05/14/07/09". A missing value makes ParseExact throw, which is
                    // caught and treated as "no time recorded".
                    dateTime = DateTime.ParseExact(stringDate, "yyyy/MM/dd/HH/mm/ss", CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception)
            {
                Log("GetOperateTime fail, maybe this is the first operation");
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
                Log("GetOperateTime Out, last time is(" + dateTime + ")");
            }
            return false;
        }

        /// <summary>
        /// Sets Check for updates anytime, check for updates at day last operation time.
        /// </summary>
        /// <returns></returns>
        private static bool SetOperateTime(string keyName, DateTime dateTime)
        {
            Log("SetOperateTime In");
            RegistryKey key = Registry.LocalMachine;
            try
            {
                key = key.OpenSubKey(RegPathSetting, true);
                if (key != null)
                {
                    // Must use exactly the same format string as GetOperateTime, or the stored
                    // value will never parse back.
                    key.SetValue(keyName, dateTime.ToString("yyyy/MM/dd/HH/mm/ss", CultureInfo.InvariantCulture));
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
                Log("SetOperateTime Out");
            }
            return false;
        }
        
        /// <summary>
        /// Delete reg value
        /// </summary>
        /// <param name="keyName">Registry value name</param>
        private static void DeleteOperationTime(string keyName)
        {
            Log("DeleteOperationTime In");
            RegistryKey key = Registry.LocalMachine;            
            try
            {
                key = key.OpenSubKey(RegPathSetting, true );
                if (key != null)
                {
                    Log("To delete (" + Registry.LocalMachine + "\\" + LaunchSWUpdator.RegPathSetting + "\\" + keyName + ")");
                    // Throws if the value does not exist; the exception is swallowed, so deleting
                    // an absent value is a no-op.
                    key.DeleteValue (keyName);
                }
            }
            catch (Exception )
            {
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
                Log("DeleteOperationTime Out");
            }
        }
        #endregion
        
        #region ApplicationLoader external method
        
        private static readonly string VelnetoAiOProductCode = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("InstallerProductCode", string.Empty);   //Velneto Home Center Product Code

        private static string ProductCode   = "ProductCode";                    //Installer registry value name for product code 
        private static string InstallerPath = "InstallerPath";                  //Installer registry value name for installer path
        private static string EVRERACommandLine = "EVRERACommandLine";                //Check for updates command line

        /// <summary>
        /// Opens the wow6432node registry key if it exists and then opens the key within it, otherwise opens the key
        /// within the registry key passed in.
        /// </summary>
        /// <param name="regKey"></param>
        /// <param name="regSubKey"></param>
        /// <returns></returns>
        private static RegistryKey OpenRegistryKey(RegistryKey regKey, string regSubKey)
        {
            try
            {
                RegistryKey key = regKey;

                key = key.OpenSubKey(regSubKey);
                // Falls back to the 32-bit view. For example, "SOFTWARE\X" becomes
                // "SOFTWARE\Wow6432Node\X". A path with no backslash gives IndexOf = -1, Insert
                // throws, and the method returns null.
                if ( (key == null) && (regKey == Registry.LocalMachine) && (regSubKey.StartsWith(@"SOFTWARE")) )
                {
                    key = regKey;
                    key = key.OpenSubKey(regSubKey.Insert(regSubKey.IndexOf(@"\") , @"\Wow6432Node"));                   
                }

                return key;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Launch SW update kit to check updates
        /// </summary>
        /// <returns></returns>
        public static bool Check4Updates(int chek4Mode)
        {
            Log("Check4Updates In");
            try
            {
                string softwareInstallerRegKeyPath = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("InstallerRegKeyPath", string.Empty);
                // Scans every subkey of the installer key for a ProductCode equal to the
                // configured code. Every matching subkey starts an updater.
                using (RegistryKey baseKey = OpenRegistryKey(Registry.LocalMachine, softwareInstallerRegKeyPath))
                {
                    if (baseKey == null)
                    {
                        Log("No " + softwareInstallerRegKeyPath);
                        return false;
                    }

                    string[] subKeyList = baseKey.GetSubKeyNames();

                    foreach (string key in subKeyList)
                    {
                        // OpenSubKey returns null if the subkey is removed between listing and
                        // opening, and then GetValueNames throws into the outer catch.
                        RegistryKey subKey = baseKey.OpenSubKey(key);
                        string[] valueList = subKey.GetValueNames();
                        foreach (string valueName in valueList)
                        {
                            if (valueName.Equals(ProductCode))
                            {
                                string value = subKey.GetValue(valueName) as string;
                                if (null != value && value.Equals(VelnetoAiOProductCode))
                                {
                                    string launchPath = subKey.GetValue(InstallerPath) as string;
                                    string launchArgument = subKey.GetValue(EVRERACommandLine) as string;

                                    // The mode is always put in front, so launchArgument is never
                                    // empty, and the no-arguments branch below is never taken.
                                    launchArgument = string.Format("Check4Mode={0} {1}", chek4Mode, launchArgument);
                                    bool bRes = true;

                                    string strProcessPathAndCmd;
                                    if (string.IsNullOrEmpty(launchArgument))
                                    {
                                        strProcessPathAndCmd = string.Format( "\"{0}\"", launchPath );
                                    }
                                    else
                                    {
                                        strProcessPathAndCmd = string.Format( "\"{0}\" {1}", launchPath, launchArgument);
                                    }

                                    Log("To launching : "+strProcessPathAndCmd);

                                    // launch from the session as that we are in (in case your service is running as a service account,
                                    // don't launch from your session but from an active user session.

                                    uint sessionId;
                                    // Session 0 means this process is running as a service, so the
                                    // updater has to be started in an interactive user session,
                                    // not here.
                                    if (ProcessUtils.ProcessIdToSessionId( (uint)System.Diagnostics.Process.GetCurrentProcess().Id,out sessionId))
                                    {
                                        Log("ProcessUtils.ProcessIdToSessionId succ, process session is:" + sessionId);
                                        if (0 == sessionId)
                                        {
                                            ApplicationLoader.PROCESS_INFORMATION info;
                                            bRes = ApplicationLoader.StartProcessAndBypassUAC(strProcessPathAndCmd, out info);
                                        }
                                        else
                                        {
                                            // The result of this Process.Start call is not
                                            // checked, so bRes stays true on this path.
                                            System.Diagnostics.Process.Start(launchPath, launchArgument);
                                        }
                                    }
                                    else
                                    {
                                        Log("ProcessUtils.ProcessIdToSessionId fail");
                                        ApplicationLoader.PROCESS_INFORMATION info;
                                        bRes = ApplicationLoader.StartProcessAndBypassUAC(strProcessPathAndCmd, out info); //Launch TorraToUtility to check updates
                                    }

                                    if (!bRes)
                                    {
                                        throw new ApplicationException("ApplicationLoader.StartProcessAndBypassUAC fail");
                                    }
                                }
                            }
                        }
                        subKey.Close();
                    }
                }
                // The last-launch time is stamped even when no product entry matched, so the next
                // check is pushed back a full interval either way.
                return SetOperateTime(LaunchSWUpdator.RegKeyTimeLaunch, DateTime.Now.ToUniversalTime());
            }
            catch (Exception ex)
            {
                Log(ex);
            }
            finally
            {
                Log("Check4Updates Out");
            }
            return false;
        }

        /// <summary>
        /// The sw updater can be launched when the fw updater is not running
        /// and the registry state asks for a software update check.
        /// </summary>
        /// <returns></returns>
        public static bool CanLaunch()
        {
            if (LaunchFWUpdator.IsRunning())
            {
                Log("FW updator is running, can't run sw updater");
                return false;
            }
            LaunchSWUpdator.State state;
            return LaunchSWUpdator.GetState(out state) &&
                LaunchSWUpdator.State.CHECKUPDATE == state;
        }

        /// <summary>
        /// for do not use this check state, and check time
        /// call updates mechanism;
        /// </summary>
        /// <returns></returns>
        public static bool NeedLaunch(bool checkTime)
        {
            // The fw-delay check below runs even when CanLaunch is already false, only because the
            // result is combined afterward.
            bool result = CanLaunch();

            //Delay 30 minutes to start sw updater after fw updater finishes
            DateTime lastOperateTimeFW;
            bool isFWUpdateTimeExists = GetOperateTime(LaunchFWUpdator.RegKeyTimeLaunch, out lastOperateTimeFW);
            if (isFWUpdateTimeExists)
            {
                DateTime nowTime = DateTime.Now;
                // Compares UTC "now" with a stored UTC time. The parsed value has Kind
                // Unspecified, so the subtraction uses the raw clock values, which is correct only
                // because both sides were written in UTC.
                TimeSpan ts = nowTime.ToUniversalTime() - lastOperateTimeFW;

                // Blocks the launch for 1800 s after the fw updater's last launch.
                if (ts.TotalSeconds < LaunchSWUpdator.DelayTimeOfSWUpdaterAfterFWUpdater)
                {
                    result = false;
                }
            }

            if (!result)
            {
                return false;
            }

            if (checkTime)
            {
                if (0 < m_RegisterDebug)
                {
                    RefreshDebugState();
                }

                // Wait at least 24 hours after install to call the updater
                DateTime lastInstallTime;
                bool isInstallTimeExists = GetOperateTime(LaunchSWUpdator.InstallTime, out lastInstallTime);
                //check install time
                if (!isInstallTimeExists)
                {
                    // Install time should exist, so create it to be nice.
                    SetOperateTime(LaunchSWUpdator.InstallTime, DateTime.Now.ToUniversalTime());
                    Log(string.Format("Installer forgot to set {0} at:{1}", LaunchSWUpdator.InstallTime, RegPathSetting));
                    return false;
                }
                else
                {
                    DateTime nowTime = DateTime.Now;
                    TimeSpan ts = nowTime.ToUniversalTime() - lastInstallTime;
                    // Example: installed at 10:00 UTC, so the first check can happen only after
                    // 10:00 UTC the next day.
                    if (ts.TotalSeconds <= TimeToWaitAfterInstall)
                    {
                        // Waiting 24 hours after install, not updating
                        Log(string.Format("InstallTime is:{0}, less than 24hour up to now", lastInstallTime.ToString()));
                        return false;
                    }
                }

                //check if the last time we launch the updator is longger than LaunchInterval
                uint interval = m_RegTimeCheckIntevalLaunch > 0 ? (uint)m_RegTimeCheckIntevalLaunch : LaunchInterval;
                DateTime lastOperateTime;
                // Reuses isInstallTimeExists to hold whether the last-launch time exists. If it is
                // missing, the updater launches right away.
                if (!(isInstallTimeExists = GetOperateTime(LaunchSWUpdator.RegKeyTimeLaunch, out lastOperateTime)) ||
                    (((DateTime.Now.ToUniversalTime() - lastOperateTime).TotalSeconds >= interval))
                    )
                {
                    return true;
                }
                // Only reached when the last launch exists and is too recent, so this always
                // returns false.
                return !isInstallTimeExists;
            }
            // With checkTime false, this returns false even when every gate passed.
            return false;
        }
        #endregion
        
        /// <summary>
        /// Check if the window updater exitse
        /// we use the process because EVRERA does not have a mutex that we can try to get
        /// </summary>
        /// <returns>True if it's running, False if it's not</returns>
        public static bool IsRunning()
        {
            try
            {
                Log("IsRunning In");
                //otherwise, check if sw updator is running
                string softwareUpdatorFilePath = string.Empty;
                string softwareInstallerRegKeyPath = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("InstallerRegKeyPath", string.Empty);
                using (RegistryKey baseKey = OpenRegistryKey(Registry.LocalMachine, softwareInstallerRegKeyPath))
                {
                    if (baseKey == null)
                    {
                        Log("Open SOFTWARE\\Nordanix Velneto Company fail");
                        return false;
                    }

                    string[] subKeyList = baseKey.GetSubKeyNames();
                    foreach (string key in subKeyList)
                    {
                        RegistryKey subKey = baseKey.OpenSubKey(key);
                        string[] valueList = subKey.GetValueNames();
                        foreach (string valueName in valueList)
                        {
                            if (valueName.Equals(ProductCode))
                            {
                                string productCode = subKey.GetValue(valueName) as string;
                                if (null != productCode && productCode.Equals(VelnetoAiOProductCode))
                                {
                                    // If more than one subkey matches, the last one found wins.
                                    softwareUpdatorFilePath = subKey.GetValue(InstallerPath) as string;
                                }
                            }
                        }
                        subKey.Close();
                    }
                }


                if (!string.IsNullOrEmpty(softwareUpdatorFilePath))
                {
                    foreach (System.Diagnostics.Process currentProcess in System.Diagnostics.Process.GetProcesses())
                    {
                        System.Diagnostics.ProcessModule mainModule = null;
                        try
                        {
                            // Reading another process's main module throws for processes this
                            // account cannot read. Those processes are skipped, so an updater
                            // running that way is not seen.
                            mainModule = currentProcess.MainModule;
                        }
                        catch (Exception)//requires administrator priveleges
                        {
                            continue;
                        }
                        //we do a simple path comparison instead of exact match
                        //because this is the best we can do with admin privs
                        //from a standard user's perspective (paremeter is lost)
                        if (mainModule != null && String.Compare(softwareUpdatorFilePath, mainModule.FileName, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            Log("Found a sw updater");
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }
            finally
            {
                Log("IsRunning Out");
            }
            Log("Not found a sw updater");
            return false;
        }
    }
}
