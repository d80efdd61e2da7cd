/*
 * Decides on a timer whether to start a firmware updater program, and starts it. The inputs for
 * that decision live in the HKLM registry under paths taken from configuration. StartTimer creates
 * a thread-pool timer whose TimerTick calls NeedLaunch(true) and, on true, Launch(true); StopTimer
 * disposes that timer. NeedLaunch combines three checks: CanLaunch (software updater not running
 * and a CHECKUPDATE state value), a 24-hour wait after the recorded install time, and a minimum
 * interval since the last recorded launch. When RegisterDebugFWUpdator is positive, debug registry
 * values override the tick period and the launch interval, and the updater path is looked up once
 * and then cached.
 */
using System;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using Inkjet.Utilities;
using Inkjet.Configuration;

namespace Inkjet.Automation.LaunchUpdator
{
    public class LaunchFWUpdator
    {
        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        #region Utility
        /// <summary>
        /// Timer period in seconds when no debug override applies; StartTimer multiplies it by
        /// 1000, so the default period is 300000 ms.
        /// </summary>
        static uint DefaultTimerInterval = 300;// 5 minute inteval

        /// <summary>
        /// Minimum seconds between two launches that NeedLaunch accepts, unless
        /// RegTimeCheckIntevalLaunchFWUpdator holds a positive override.
        /// </summary>
        static uint LaunchInterval = 86400;// 1 day inteval

        /// <summary>
        /// 86400 seconds; NeedLaunch refuses to launch while the time since InstallTime is at or
        /// below this value.
        /// </summary>
        static uint TimeToWaitAfterInstall = 60 * 60 * 24;// 24hour after install

        /// <summary>
        /// RegistryPath
        /// </summary>
        static string RegPathSetting = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);

        /// <summary>
        /// DWORD value holding a State number; only CHECKUPDATE (1) lets CanLaunch succeed.
        /// </summary>
        static string RegKeyCheckState = "RegistryLaunchFWUpdator";

        /// <summary>
        /// 注册表registry时间数值名字
        /// </summary>
        public static string RegKeyTimeLaunch = "RegisterLastOperateLaunchFWUpdator";

        /// <summary>
        /// 注册提醒的注册表registry
        /// </summary>
        public static string RegKeyRemindAWeek = "RegistryRemindAWeekLaunchFWUpdator";

        /// <summary>
        /// userlogin installed
        /// </summary>
        private static string InstallTime = "InstallTime";

        /// <summary>
        /// HKLM subkey holding the updater folder in its FWDir value; ApplicationPath joins that
        /// folder with FWUpdatorAppName.
        /// </summary>
        static string RegPathFWUpdator = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterRegKeyPath", string.Empty);

        static string RegKeyFWUpdatorAppDir = "FWDir";

        static private string FWUpdatorAppName = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", string.Empty);

        /// <summary>
        /// 定时器
        /// </summary>
        static Timer m_RegisterLaunchTimer = null;

        /// <summary>
        /// Cached full updater path; it stays null until a lookup succeeds, so every call to
        /// ApplicationPath reads the registry again while it is null.
        /// </summary>
        static private string m_ApplicationPath = null;

        #region Debug Field

        /// <summary>
        /// Read only in StartTimer; when positive, NeedLaunch re-reads the two overrides below on
        /// every check, and -1 means no value was read.
        /// </summary>
        static int m_RegisterDebug = -1; /*whole program debug control*/
        /// <summary>
        /// Tick period override in seconds; StartTimer uses it only when it is above zero.
        /// </summary>
        static int m_RegisterTickInteval = -1;
        static int m_RegTimeCheckIntevalLaunch = -1;

        static string RegisterDebug = "RegisterDebugFWUpdator";
        static string RegisterTickInteval = "RegisterTickIntevalFWUpdator";
        static string RegTimeCheckIntevalLaunch = "RegTimeCheckIntevalLaunchFWUpdator";
        #endregion

        /// <summary>
        /// 设置外部程序的路径
        /// </summary>
        /// <returns>外部程序路径</returns>
        private static string ApplicationPath()
        {
            if (m_ApplicationPath != null)
            {
                return m_ApplicationPath;
            }
            RegistryKey regKey = Registry.LocalMachine;

            try
            {
                regKey = regKey.OpenSubKey(RegPathFWUpdator, false);

                if (regKey != null)
                {
                    // If FWDir is missing, GetValue yields null and Path.Combine throws
                    // ArgumentNullException; the catch logs it and the method returns null. A
                    // value that is not a string makes the cast throw, with the same result.
                    m_ApplicationPath = (string)regKey.GetValue(RegKeyFWUpdatorAppDir);

                    m_ApplicationPath = Path.Combine(m_ApplicationPath, FWUpdatorAppName);
                }
            }
            catch (Exception exp)
            {
                Log("Open " + RegPathFWUpdator + RegKeyFWUpdatorAppDir + "fail, fw updator not installed?");
            }

            return m_ApplicationPath;
        }

        #endregion

        #region Log

        /// <summary>
        /// 输出异常信息到Log文件
        /// </summary>
        /// <param name="ex">异常信息</param>
        public static void Log( System.Exception ex )
        {
            Inkjet.Diagnostics.Logging.Logger.Log( typeof( LaunchFWUpdator ), ex );
        }

        /// <summary>
        /// 输出信息到Log文件
        /// </summary>
        /// <param name="message">要输出的信息</param>
        public static void Log( string message )
        {
            Inkjet.Diagnostics.Logging.Logger.Log( typeof( LaunchFWUpdator ), message );
        }

        /// <summary>
        /// 输出成功信息到Log文件
        /// </summary>
        /// <param name="message">要输出的信息</param>
        /// <param name="succ">成功与否的结果</param>
        public static void Log(string message, int succ)
        {
            Inkjet.Diagnostics.Logging.Logger.Log( typeof( LaunchFWUpdator ), message, succ );
        }

        #endregion

        #region Check Timer

        /// <summary>
        /// 从registry获得int值
        /// </summary>
        /// <param name="valueName">registry里的值得名字</param>
        /// <param name="value">返回的int值</param>
        /// <returns>成功或失败，如果成功，返回int值</returns>
        private static bool GetRegValueInt(string valueName, out int value)
        {
            Log("GetRegValueInt In ("+valueName+")");

            RegistryKey regKey = Registry.LocalMachine;

            // Every failure path leaves -1, and callers only use values above zero, so a failed
            // read means "no override".
            value = -1;
            try
            {
                regKey = regKey.OpenSubKey(RegPathSetting, false);

                if (regKey != null)
                {
                    // The cast works only for a DWORD value; a missing value (null) or another
                    // registry type throws, the empty catch absorbs it, and the method returns
                    // false.
                    value = (int)regKey.GetValue(valueName);

                    return true;
                }
            }
            catch (Exception exp)
            {
                // mayby TORTAZA never given this value
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }

                Log("GetRegValueInt Out, value is(" + value + ")");
            }
            return false;
        }

        /// <summary>
        /// debug need call this function to refresh some fiels
        /// </summary>
        private static void RefreshDebugState()
        {
            // A failed read writes -1 back into the field, which switches that override off again.
            GetRegValueInt(RegisterTickInteval, out m_RegisterTickInteval);
            GetRegValueInt(RegTimeCheckIntevalLaunch, out m_RegTimeCheckIntevalLaunch);
        }

        /// <summary>
        /// 开始服务打开的时候，启动定时器
        /// </summary>
        public static void StartTimer()
        {
            Log("StartTimer In");

            // Disposing any existing timer first means a second StartTimer call leaves one timer,
            // not two ticking in parallel.
            StopTimer();

            // The debug flag is read only here, so a change to RegisterDebugFWUpdator takes effect
            // at the next StartTimer call.
            if (GetRegValueInt(RegisterDebug, out m_RegisterDebug) && m_RegisterDebug > 0)
            {
                RefreshDebugState();
            }

            // Due time 0 runs the first tick at once on a thread-pool thread. The period is the
            // override times 1000, or 300000 ms; for example an override of 60 gives a tick every
            // 60000 ms. The static field keeps the timer reachable so it keeps firing.
            m_RegisterLaunchTimer = new Timer(
                new TimerCallback(TimerTick),
                null,
                0,
                m_RegisterTickInteval > 0 ? (uint)(m_RegisterTickInteval * 1000) : DefaultTimerInterval * 1000);

            Log("Started timer with inteval " +
                    (m_RegisterTickInteval > 0 ? (uint)m_RegisterTickInteval : DefaultTimerInterval)
                    + "'s, begin work after " + 0 + "'s");
        }

        /// <summary>
        /// 按钮-稍后再说
        /// </summary>
        public static void RemindMeLater()
        {
            RegistryKey regKey = Registry.LocalMachine;
            try
            {
                // Reads the same configuration entry as RegPathSetting, but at call time instead
                // of when the type initializes.
                string regPath = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
                regKey = regKey.OpenSubKey(regPath, true);
                if (regKey != null)
                {
                    // Writes DWORD 1 under RegistryRemindAWeekLaunchFWUpdator in a writable HKLM
                    // key, which needs write access; any failure is only logged.
                    regKey.SetValue(RegKeyRemindAWeek, 1);
                    Log("regKey.SetValue(RegistryRemindAWeekLaunchFWUpdator)");
                }
            }
            catch( Exception exp)
            {
                Log("Set RegistryRemindAWeekLaunchFWUpdator error");
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }

        /// <summary>
        /// 结束服务的时候停止定时器
        /// </summary>
        public static void StopTimer()
        {
            // Dispose stops further callbacks, but a tick already running finishes on its own;
            // with no timer the method does nothing.
            if (m_RegisterLaunchTimer != null)
            {
                m_RegisterLaunchTimer.Dispose();
                m_RegisterLaunchTimer = null;

                Log("Stoped timer");
            }
        }

        /// <summary>
        /// 定时器触发
        /// </summary>
        private static void TimerTick(System.Object obj)
        {
            Log("TimerTick In");

            // The catch keeps exceptions from leaving the thread-pool callback, where an unhandled
            // exception would end the process; the next tick simply tries again.
            try
            {
                // checkTime true applies both the install wait and the launch interval.
                if( NeedLaunch(true))
                {
                    Launch(true);
                }
            }
            catch( Exception exp)
            {
                Log(exp);
            }
            finally
            {
                Log("TimerTick Out");
            }
        }

        #endregion

        /// <summary>
        /// Stored in the registry as its number: STOP is 0 and CHECKUPDATE is 1. Any other stored
        /// number casts without error but matches neither.
        /// </summary>
        public enum State
        {
            STOP,
            CHECKUPDATE
        }

        #region operations

        /// <summary>
        /// 从regsitry获得fw updator状态
        /// </summary>
        /// <param name="state">返回的状态</param>
        /// <returns>成功或失败，如果成功，返回状态</returns>
        private static bool GetState(out State state)
        {
            Log("GetState In");

            RegistryKey regKey = Registry.LocalMachine;

            // STOP is only the reported value on failure; CanLaunch also requires the true result,
            // so a failed read means "cannot launch".
            state = State.STOP;
            try
            {
                regKey = regKey.OpenSubKey(RegPathSetting, false);

                if (regKey != null)
                {
                    // A missing value gives null, and unboxing it throws; the catch logs this and
                    // the method returns false.
                    state = (State)(int)regKey.GetValue(RegKeyCheckState);

                    return true;
                }
            }
            catch (Exception exp)
            {               
                Log("GetState fail, maybe TORTAZA forget to set this key, or the work has been completed");
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }

                Log("GetState Out, State is(" + state + ")");
            }

            return false;
        }

        /// <summary>
        /// 设置regsitry fw updator的状态
        /// </summary>
        /// <param name="state">要设置的状态</param>
        /// <returns>成功或失败</returns>
        private static bool SetState(State state)
        {
            Log("SetState In");

            RegistryKey regKey = Registry.LocalMachine;

            try
            {
                // The key is opened writable; the method returns true only when the key exists,
                // and exceptions are logged and give false.
                regKey = regKey.OpenSubKey(RegPathSetting, true);

                if (regKey != null)
                {
                    // SetValue is given the enum's int value, so it is stored as a DWORD.
                    regKey.SetValue(RegKeyCheckState, (int)state);

                    return true;
                }
            }
            catch (Exception exp)
            {
                Log(exp);
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }

                Log("SetState Out");
            }

            return false;
        }

        /// <summary>
        /// 运行fw updator
        /// </summary>
        /// <param name="bInServiceContext">ture:在service上下文里执行 false:在当前User的上下文里执行</param>
        /// <returns>成功或失败</returns>
        public static bool Launch(bool bInServiceContext)
        {
            Log("Launch In");

            try
            {
                // Command-line switches passed to the updater on every launch.
                string arguments = "-h -a";

                Log("Launching (" + ApplicationPath() + arguments + "), IsRunningLocally()(" + TerminalServices.IsRunningLocally() + ")");

                // If this throws, the catch returns false and no launch time is stored, so the
                // next tick that passes NeedLaunch tries again.
                ProcessUtils.LaunchProcessAsCurrentUser(ApplicationPath(), arguments);

                // NeedLaunch subtracts this UTC launch time from the current UTC time to measure
                // the interval; the method returns whether this store succeeded.
                return OperationTimeUtility.SetOperateTime(RegKeyTimeLaunch, DateTime.Now.ToUniversalTime());
            }
            catch (System.Exception exp)
            {
                Log(exp);
            }
            finally
            {
                Log("Launch Out");
            }

            return false;
        }

        /// <summary>
        /// uploading app was running or not
        /// </summary>
        public static bool IsRunning()
        {
            try
            {
                Log("IsRunning In");

                // A null or empty path, as when the updater key is absent, skips the scan and
                // returns false.
                string path = ApplicationPath();

                if (!string.IsNullOrEmpty(path))
                {
                    foreach (Process process in Process.GetProcesses())
                    {
                        ProcessModule matchModule = null;

                        try
                        {
                            // Reading MainModule throws for processes this account cannot inspect,
                            // such as system processes; those keep a null module and are skipped.
                            matchModule = process.MainModule;
                        }
                        catch (Exception exp)
                        {
                        }

                        // IsRunning GetProcesses error:System.ComponentModel.Win32Exception (0x80004005):
                        // Only part of a ReadProcessMemory or WriteProcessMemory request was completed

                        if (matchModule != null)
                        {
                            // Full file paths are compared ignoring case, so only a process
                            // started from the same path counts.
                            if (string.Compare(path, matchModule.FileName, StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                Log("Found a fw updater");

                                return true;// Found the process.
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log(exp);
            }
            finally
            {
                Log("IsRunning Out");
            }

            Log("Not found a fw updater");

            // Didn't find the process.
            return false;
        }

        /// <summary>
        /// 能否运行
        /// </summary>
        /// <returns>能或不能</returns>
        public static bool CanLaunch()
        {
            // The firmware updater is never started while LaunchSWUpdator reports its program
            // running, whatever the state value says.
            if (LaunchSWUpdator.IsRunning())
            {
                Log("SW updator is running, can't run fw updater");
                return false;
            }       

            State state;
            // The read must succeed and the value must be CHECKUPDATE; a missing value or STOP
            // gives false.
            return GetState(out state) && (state == State.CHECKUPDATE);
        }

        /// <summary>
        /// 是否到时间了该运行
        /// </summary>
        /// <param name="checkTime">检查时间阀值或不检查，程序开始的时候，需要检查阀值；当用户按下按钮后，就超过阀值也可以远行，不用检查</param>
        /// <returns>是或否</returns>
        public static bool NeedLaunch(bool checkTime)
        {
            // Evaluated before the time checks, so the state is read from the registry on every
            // call, even calls that return false early.
            bool can = CanLaunch();

            DateTime dateTime;

            // With checkTime false only CanLaunch decides; the install wait and the interval are
            // skipped.
            if (checkTime)
            {
                // Re-reading the overrides here lets them be changed in the registry between
                // ticks.
                if (m_RegisterDebug > 0)
                {
                    RefreshDebugState();
                }

                // The install time is read through OperationTimeUtility; a missing value leads to
                // the branch below.
                bool opSuccCheckTimeF = OperationTimeUtility.GetOperateTime(
                    InstallTime,
                    out dateTime);

                // the reg key must exists
                if (!opSuccCheckTimeF)
                {
                    // this will never happen hopefully,
                    // set it, because this code may never store this value
                    OperationTimeUtility.SetOperateTime(
                        InstallTime,
                        DateTime.Now.ToUniversalTime());

                    Log(
                        "Installer forgot to set " + InstallTime +
                        " at:" +
                        RegPathSetting);

                    // The current UTC time was just stored as the install time, so launches stay
                    // blocked for the next 86400 seconds counted from this first check.
                    return false;
                }

                {
                    DateTime now = DateTime.Now;
                    // Both sides are UTC, because this class stores times from
                    // DateTime.Now.ToUniversalTime(). Example: an install 23 hours ago gives 82800
                    // s, at most 86400, so false; 25 hours ago gives 90000 s and the checks
                    // continue.
                    TimeSpan timeSpan = now.ToUniversalTime() - dateTime;

                    if (timeSpan.TotalSeconds <= TimeToWaitAfterInstall)
                    {
                        Log(
                            "InstallTime is:" +
                            dateTime.ToString() +
                            ", less than 24hour up to now");

                        return false;
                    }
                }

                // check the registry state
                uint checkIntevalSecondsF = (m_RegTimeCheckIntevalLaunch > 0 ?
                    (uint)m_RegTimeCheckIntevalLaunch : LaunchInterval);

                // Can launch and TimeSpanPass time intevals, can launch
                if (can)
                {
                    bool opSucc1;
                    {
                        // With no recorded launch time the method returns true at once, as a first
                        // launch. A recorded time returns true only after the interval: with 86400
                        // s, a launch 20 hours ago (72000 s) gives false and 30 hours ago (108000
                        // s) gives true.
                        opSucc1 = OperationTimeUtility.GetOperateTime(RegKeyTimeLaunch, out dateTime);

                        if (opSucc1 &&
                            (((DateTime.Now.ToUniversalTime() - dateTime).TotalSeconds) >= checkIntevalSecondsF))
                        {
                            return true;
                        }
                    }

                    // Can Launch but first time
                    return !opSucc1;
                }

                // The state forbids launching, so timing does not matter.
                return false;
            }

            // no check up time
            return can;
        }

        #endregion
    }
}
