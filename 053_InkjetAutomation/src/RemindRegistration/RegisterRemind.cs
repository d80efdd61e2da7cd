/*
 * Decides on a timer whether to start Registration.exe, either to remind the user (-Gui) or to
 * upload registration data (-NoGui). It works from a state number and last-operation times kept
 * under an HKLM key named in configuration. StartTimer creates a thread-pool timer that calls
 * TimerTick2, which runs NeedRemind/Remind and NeedUpload/Upload, deletes the stored time of each
 * mode the state no longer selects, and stops the timer when neither mode is selected. Reminders
 * repeat every 14 days and uploads every 24 hours by default; when RegisterDebug is positive,
 * debug registry values can override the tick period and both intervals.
 */
using System;
using Microsoft.Win32;
using System.Threading;
using System.Timers;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using Inkjet.Utilities;
using Inkjet.Configuration;

namespace Inkjet.Automation.RemindRegistration
{
    public class RegisterRemind
    {
        #region Utility
        /// <summary>
        /// 定时器，用于定时启动registration，registration进行判断，是弹出提醒或上传数据
        /// </summary>
        public static System.Timers.Timer m_RegisterRemindTimer = null;
        /// <summary>
        /// Timer that drives TimerTick2; StartTimer creates it, and StopTimer disposes it,
        /// including when called from TimerTick2 itself once no work remains.
        /// </summary>
        private static System.Threading.Timer m_RegisterRemindTimer2 = null;

        /// <summary>
        /// Built once when the type initializes: the common application data folder, the configured
        /// SoftwareCommonAppData subfolder, then Installer and Registration.exe.
        /// </summary>
        private static readonly string ApplicationPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
            Path.DirectorySeparatorChar +
            ProductConfigService.Instance.GetStringValue("SoftwareCommonAppData", string.Empty) +
            Path.DirectorySeparatorChar +
            "Installer" +
            Path.DirectorySeparatorChar +
            "Registration.exe";

        static string RegPath = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);

        /// <summary>
        /// DWORD holding a State number that selects reminding (2), uploading (1) or neither.
        /// </summary>
        static string RegState = "RegistryRemind";
        /// <summary>
        /// String values holding the UTC time of the last reminder and of the last upload;
        /// TimerTick2 deletes each one once its mode is no longer selected.
        /// </summary>
        static string RegTimeRemind = "RegisterLastOperateRemind";
        static string RegTimeUpload = "RegisterLastOperateUpload";

        /// <summary>
        /// Read only in StartTimer; when positive, NeedRemind and NeedUpload re-read the three
        /// overrides on each check.
        /// </summary>
        static int m_RegisterDebug = -1; /*whole program debug control*/
        static int m_RegisterTickInteval = -1;
        static int m_RegTimeCheckIntevalRemind = -1;
        /// <summary>
        /// Upload interval override in seconds; when positive it replaces the 24-hour rule in
        /// NeedUpload.
        /// </summary>
        static int m_RegTimeCheckIntevalUpload = -1;

        static string RegisterDebug = "RegisterDebug";
        static string RegisterTickInteval = "RegisterTickInteval";
        static string RegTimeCheckIntevalRemind = "RegTimeCheckIntevalRemind";
        static string RegTimeCheckIntevalUpload = "RegTimeCheckIntevalUpload";

        #endregion

        #region Log

        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        /// <summary>
        /// 输出异常信息到Log文件
        /// </summary>
        /// <param name="ex">异常信息</param>
        public static void Log( System.Exception ex )
        {
            Inkjet.Diagnostics.Logging.Logger.Log( typeof( RegisterRemind ), ex );
        }

        /// <summary>
        /// 输出信息到Log文件
        /// </summary>
        /// <param name="message">要输出的信息</param>
        public static void Log( string message )
        {
            Inkjet.Diagnostics.Logging.Logger.Log( typeof( RegisterRemind ), message );
        }

        /// <summary>
        /// 输出成功信息到Log文件
        /// </summary>
        /// <param name="message">要输出的信息</param>
        /// <param name="succ">成功与否的结果</param>
        public static void Log(string message, int succ)
        {
            Inkjet.Diagnostics.Logging.Logger.Log( typeof( RegisterRemind ), message, succ );
        }

        #endregion

        #region Framework

        /// <summary>
        /// 从registry获得int值
        /// </summary>
        /// <param name="valueName">registry里的值得名字</param>
        /// <param name="value">返回的int值</param>
        /// <returns>成功或失败，如果成功，返回int值</returns>
        private static bool GetRegValueInt(string valueName, out int value)
        {
            Log("GetRegValueInt In (" + valueName + ")");

            RegistryKey regKey = Registry.LocalMachine;

            // Every failure leaves -1, which callers read as "no override" since they only use
            // values above zero.
            value = -1;
            try
            {
                regKey = regKey.OpenSubKey(RegPath, false);

                if (regKey != null)
                {
                    // The cast needs a DWORD value; a missing value or another type throws, the
                    // empty catch absorbs it, and the method returns false.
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
            // A failed read writes -1 back into the field, switching that override off.
            GetRegValueInt(RegisterTickInteval, out m_RegisterTickInteval);
            GetRegValueInt(RegTimeCheckIntevalRemind, out m_RegTimeCheckIntevalRemind);
            GetRegValueInt(RegTimeCheckIntevalUpload, out m_RegTimeCheckIntevalUpload);
        }

        /// <summary>
        /// 开始服务打开的时候，启动定时器
        /// </summary>
        public static void StartTimer()
        {
            Log("StartTimer In");

            // Clearing any old timer first stops a second StartTimer call from leaving two timers
            // ticking.
            StopTimer();

            if (GetRegValueInt(RegisterDebug, out m_RegisterDebug) && m_RegisterDebug > 0)
            {
                RefreshDebugState();
            }

            // 使用System.Threading 定时器时，这种地时期在启动程序时，只需对时间段进行赋值
            uint firstWaitMilli = 5*60*1000;//5mins

            // Due time 0 runs the first tick at once; firstWaitMilli serves as the period, 300000
            // ms, unless a positive tick override is set, where for example 30 gives 30000 ms.
            m_RegisterRemindTimer2 = new System.Threading.Timer(
                new TimerCallback(TimerTick2),
                null,
                0,
                m_RegisterTickInteval > 0 ? (uint)(m_RegisterTickInteval*1000):firstWaitMilli);

            Log("Started timer with inteval("+firstWaitMilli+")");
        }

        /// <summary>
        /// 结束服务的时候停止定时器
        /// </summary>
        public static void StopTimer()
        {
            // Dispose stops future ticks; with no timer the method does nothing.
            if (m_RegisterRemindTimer2 != null)
            {
                m_RegisterRemindTimer2.Dispose();
                m_RegisterRemindTimer2 = null;

                Log("Stoped timer");
            }
        }

        /// <summary>
        /// 定时器触发
        /// </summary>
        private static void TimerTick(object o, ElapsedEventArgs e)
        {
            // Runs the same checks as TimerTick2 without deleting stored times, and stops
            // m_RegisterRemindTimer rather than disposing m_RegisterRemindTimer2.
            Log("TimerTick In");

            try
            {
                if( NeedRemind(true))
                {
                    Remind(true);
                }

                if( NeedUpload())
                {
                    Upload();
                }

                if( !CanRemind() && !CanUpload())
                {
                    m_RegisterRemindTimer.Stop();
                    Log("Not need remind timer anymore, stop it");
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

        private static void TimerTick2(System.Object obj)
        {
            Log("TimerTick In");

            // Exceptions are caught so none leave the thread-pool callback; the next tick repeats
            // the checks.
            try
            {
                // Each check reads the state afresh, and reminding needs REMIND while uploading
                // needs UPLOAD, so both run in one tick only if the state changes between reads.
                if (NeedRemind(true))
                {
                    Remind(true);
                }

                if (NeedUpload())
                {
                    Upload();
                }

                // if has launch registration.exe, but the user upload his data from UploadRegisterationInformation
                // we must delete this value so that next time this soft registry is set, will upload ASAP
                if (!CanRemind())
                {
                    // With no stored reminder time NeedRemind takes its first-time path, so if the
                    // state returns to REMIND the reminder appears on the very next tick instead
                    // of after the interval.
                    DeleteOperationTime(RegTimeRemind);
                }

                if (!CanUpload())
                {
                    // Same reasoning for uploads: once the state returns to UPLOAD, the next tick
                    // uploads at once.
                    DeleteOperationTime(RegTimeUpload);
                }

                if (!CanRemind() && !CanUpload())
                {
                    Log("Not need remind timer anymore, stop it");

                    // Disposing the timer inside its own callback stops later ticks while this one
                    // finishes; checking resumes only after another StartTimer call.
                    StopTimer();
                }
            }
            catch (Exception exp)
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
        /// Stored as numbers: STOP 0, UPLOAD 1, REMIND 2.
        /// </summary>
        public enum State
        {
            STOP,
            UPLOAD,
            REMIND
        }

        #region operations

        /// <summary>
        /// 从regsitry获得registration状态
        /// </summary>
        /// <param name="state">返回的状态</param>
        /// <returns>成功或失败，如果成功，返回状态</returns>
        private static bool GetState(out State state)
        {
            Log("GetState In");

            RegistryKey regKey = Registry.LocalMachine;

            // REMIND is only the logged default here; CanRemind and CanUpload also require the
            // true result, so a failed read never counts as a selected mode.
            state = State.REMIND;
            try
            {
                regKey = regKey.OpenSubKey(RegPath, false);

                if (regKey != null)
                {
                    // A missing value unboxes null and throws; the catch logs this and the method
                    // returns false.
                    state = (State)(int)regKey.GetValue(RegState);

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
        /// 设置regsitry registration的状态
        /// </summary>
        /// <param name="state">要设置的状态</param>
        /// <returns>成功或失败</returns>
        private static bool SetState(State state)
        {
            Log("SetState In");

            RegistryKey regKey = Registry.LocalMachine;

            try
            {
                regKey = regKey.OpenSubKey(RegPath, true);

                if (regKey != null)
                {
                    // Returns true only when the key opens for writing; exceptions are logged and
                    // give false.
                    regKey.SetValue(RegState, state);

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
        /// 从regsitry获得上一次操作时间或相应数值
        /// </summary>
        /// <param name="keyName">要获得的值的名字</param>
        /// <param name="dateTime">上一次操作的时间</param>
        /// <returns>成功或失败，成功就返回上一次操作时间</returns>
        private static bool GetOperateTime(string keyName, out DateTime dateTime)
        {
            Log("GetOperateTime In (" + keyName + ")");

            RegistryKey regKey = Registry.LocalMachine;

            // On failure dateTime stays at today's local midnight, but callers then act on the
            // false result instead.
            dateTime = DateTime.Today;
            try
            {
                regKey = regKey.OpenSubKey(RegPath, false);

                if (regKey != null)
                {
                    string stringLasttime = (string)regKey.GetValue(keyName);

                    // The text must match "yyyy/MM/dd/HH/mm/ss" exactly, the format SetOperateTime
                    // writes; a missing value or other text throws and gives false, which callers
                    // treat as "never done". The parsed time has no kind, so spans are right
                    // because Remind and Upload store UTC.
                    dateTime = DateTime.ParseExact(stringLasttime, "yyyy/MM/dd/HH/mm/ss", System.Globalization.CultureInfo.InvariantCulture);

                    return true;
                }
            }
            catch (Exception exp)
            {
                // mayby registration never used
                Log("GetOperateTime fail, maybe this is the first operation");
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }

                Log("GetOperateTime Out, last time is(" + dateTime + ")");
            }
            return false;
        }

        /// <summary>
        /// 设置更新Registry的操作关键字的时间
        /// </summary>
        /// <param name="keyName">要存储时间的关键字</param>
        /// <param name="dateTime">上一次操作时间</param>
        /// <returns>成功或失败</returns>
        private static bool SetOperateTime(string keyName, DateTime dateTime)
        {
            Log("SetOperateTime In");

            RegistryKey regKey = Registry.LocalMachine;

            try
            {
                regKey = regKey.OpenSubKey(RegPath, true);

                if (regKey != null)
                {
                    // Fractions of a second are dropped; the invariant culture keeps "/" as the
                    // separator, so GetOperateTime parses the text whatever the system locale.
                    string lasttime = dateTime.ToString("yyyy/MM/dd/HH/mm/ss", System.Globalization.CultureInfo.InvariantCulture);

                    // Passing a string stores the value as REG_SZ.
                    regKey.SetValue(keyName, lasttime);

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

                Log("SetOperateTime Out");
            }

            return false;
        }

        /// <summary>
        /// 删除注册表上关键字的值
        /// </summary>
        /// <param name="keyName">要删除的关键字</param>
        private static void DeleteOperationTime(string keyName)
        {
            Log("DeleteOperationTime In");

            RegistryKey regKey = Registry.LocalMachine;

            try
            {
                regKey = regKey.OpenSubKey(RegPath, true);

                if (regKey != null)
                {
                    Log("To delete (" + Registry.LocalMachine + @"\" + RegPath + @"\" + keyName + ")");

                    // DeleteValue throws when the value is absent; the empty catch turns that into
                    // a silent no-op, which matters because TimerTick2 calls this on every tick
                    // while a mode is inactive.
                    regKey.DeleteValue(keyName);
                }
            }
            catch (Exception exp)
            {
                //mayby registration never used
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }

                Log("DeleteOperationTime Out");
            }
        }

        /// <summary>
        /// 启动registration
        /// </summary>
        /// <param name="path">app的路径</param>
        /// <param name="arguments">调用app传递的参数</param>
        /// <returns>成功或失败</returns>
        private static bool LaunchApp(string path, string arguments)
        {
            bool returnValue = true;

            try
            {
                string filePath;
                // The path is quoted so spaces in it survive command-line parsing; any arguments
                // follow after one space.
                if (arguments == null)
                {
                    filePath = String.Format("\"{0}\"", path);
                }
                else
                {
                    filePath = String.Format("\"{0}\" {1}", path, arguments);
                }


                // http://msdn.microsoft.com/en-us/library/ms687032.aspx

                // RDP Session1, this is service, session id 0
                // RDP Session2, this is user, session id 1

                // as a service account, service account login at this time and you will find install status is "in use"
                uint sessionID=0;
                // The route is chosen by the session of the current process; session 0 is the
                // session Windows services run in.
                if (ProcessUtils.ProcessIdToSessionId((uint)Process.GetCurrentProcess().Id, out sessionID))
                {
                    if (sessionID == 0)
                    {
                        // if session id == 0, it can always launch
                        // registration.exe, the name user launched registration.exe's session id is 1
                        // it will launch file at session1 service account
                        ApplicationLoader.PROCESS_INFORMATION procInfo;
                        // From session 0 the quoted command line goes to
                        // ApplicationLoader.StartProcessAsCurrentUser, whose bool result becomes
                        // the return value; an exception from it propagates to the caller.
                        returnValue = ApplicationLoader.StartProcessAsCurrentUser(filePath, out procInfo);
                    }
                    else
                    {
                        // Process.Start() will create a process in the same session as the currently running process.
                        try
                        {
                            Log("Launch use own token");

                            // Process.Start receives path and arguments separately, not the quoted
                            // filePath.
                            Process.Start(path, arguments);

                            returnValue = true;
                        }
                        catch (Exception exp)
                        {
                            Log(exp);

                            returnValue = false;
                        }
                    }
                }
                else
                {
                    // When the session lookup fails, the same ApplicationLoader route as for
                    // session 0 is taken.
                    ApplicationLoader.PROCESS_INFORMATION procInfo;
                    returnValue = ApplicationLoader.StartProcessAsCurrentUser(filePath, out procInfo);
                }
            }
            finally
            {
                if( !returnValue )
                {
                    Log("LaunchApp Fail");
                }
            }

            return returnValue;
        }

        /// <summary>
        /// 运行registration提醒用户填写注册信息
        /// </summary>
        /// <param name="bInServiceContext">ture:在service上下文里执行 false:在当前User的上下文里执行</param>
        /// <returns>成功或失败</returns>
        public static bool Remind(bool bInServiceContext)
        {
            Log("Remind In");

            try
            {
                // The leading space separates the switch from the path in the log line below.
                string arguments = " -Gui";

                Log("Launching (" + ApplicationPath + arguments + "), IsRunningLocally()(" + TerminalServices.IsRunningLocally() + ")");

                // If this throws, no reminder time is written, so NeedRemind keeps returning true
                // and the next tick tries again.
                ProcessUtils.LaunchProcessAsCurrentUser(ApplicationPath, arguments);

                // NeedRemind measures its interval from this stored UTC time; the result reports
                // whether the store succeeded.
                return SetOperateTime(RegTimeRemind, DateTime.Now.ToUniversalTime());
            }
            catch (Exception exp)
            {
                Log(exp);
            }
            finally
            {
                Log("Remind Out");
            }

            return false;
        }
        
        /// <summary>
        /// 能否提醒用户填写
        /// </summary>
        /// <returns>能或不能</returns>
        public static bool CanRemind()
        {

            State state;
            // True only when the state reads and equals REMIND; a missing value, STOP or UPLOAD
            // gives false.
            return GetState(out state) && (state == State.REMIND);
        }

        /// <summary>
        /// 是否到时间了该提醒
        /// </summary>
        /// <param name="checkTime">检查时间阀值或不检查，程序开始的时候，需要检查阀值；当用户按下按钮后，就超过阀值也可以远行，不用检查</param>
        /// <returns>是或否</returns>
        public static bool NeedRemind(bool checkTime)
        {
            // Evaluated before the time check, so the state is read on every call.
            bool can = CanRemind();

            // With checkTime false only the state decides and the interval is skipped.
            if (checkTime)
            {
                if (m_RegisterDebug > 0)
                {
                    RefreshDebugState();
                }

                DateTime dateTime;

                // 60*60*24*14 is 1209600 seconds; a positive RegTimeCheckIntevalRemind replaces
                // it.
                uint timeIntevalSecondsF = (uint)(m_RegTimeCheckIntevalRemind > 0 ? m_RegTimeCheckIntevalRemind : 60 * 60 * 24 * 14); // default 2 weeks

                if (can)
                {
                    // Time intevals pass time intevals, can launch
                    bool opSucc1;
                    // With the default, a reminder 13 days ago is 1123200 s, below 1209600, so
                    // false; 15 days ago is 1296000 s, so true. With no stored time opSucc1 is
                    // false and the method returns true.
                    if ((opSucc1 = GetOperateTime(RegTimeRemind, out dateTime)) &&
                        (((DateTime.Now.ToUniversalTime() - dateTime).TotalSeconds) >= timeIntevalSecondsF))
                    {
                        return true;
                    }

                    // Can Launch but first time
                    return !opSucc1;
                }

                // The state is not REMIND, so a reminder is never due.
                return false;
            }

            // no check up time
            return can;
        }

        /// <summary>
        /// 运行registration上传数据
        /// </summary>
        /// <returns>成功或失败</returns>
        public static bool Upload()
        {
            Log("Upload In");

            try
            {
                // Launched the same way as Remind, with a different switch.
                string arguments = " -NoGui";

                Log("Launching (" + ApplicationPath + arguments + "), IsRunningLocally()(" + TerminalServices.IsRunningLocally() + ")");

                ProcessUtils.LaunchProcessAsCurrentUser(ApplicationPath, arguments);

                // NeedUpload measures its interval from this stored UTC time; if the launch
                // throws, nothing is stored and the next tick retries.
                return SetOperateTime(RegTimeUpload, DateTime.Now.ToUniversalTime());
            }
            catch (Exception exp)
            {
                Log(exp);
            }
            finally
            {
                Log("Upload Out");
            }

            return false;
        }

        /// <summary>
        /// 能否上传
        /// </summary>
        /// <returns>能或不能</returns>
        public static bool CanUpload()
        {
            State state;
            // True only when the state reads and equals UPLOAD.
            return GetState(out state) && (state == State.UPLOAD);
        }

        /// <summary>
        /// 是否该上传
        /// </summary>
        /// <returns>是或否</returns>
        public static bool NeedUpload()
        {
            // Unlike NeedRemind there is no checkTime parameter; the interval is always applied.
            bool can = CanUpload();

            if (m_RegisterDebug > 0)
            {
                RefreshDebugState();
            }

            DateTime dateTime;

            // A positive upload override selects the seconds-based branch; otherwise a fixed 24
            // hours applies.
            if (m_RegTimeCheckIntevalUpload > 0)
            {
                // debugging
                if (can)
                {
                    // Time intevals pass time intevals, can launch
                    bool opSucc1;
                    if ((opSucc1 = GetOperateTime(RegTimeUpload, out dateTime)))
                    {
                        DateTime now = DateTime.Now;
                        TimeSpan timeSpan = now.ToUniversalTime() - dateTime;
                        // With an override of 600, a last upload 500 s ago gives false and 700 s
                        // ago gives true; no stored time returns true.
                        if (timeSpan.TotalSeconds >= (uint)m_RegTimeCheckIntevalUpload)
                        {
                            return true;
                        }
                    }

                    // Can Launch but first time
                    return !opSucc1;
                }

                // The state is not UPLOAD, so no upload is due whatever the times say.
                return false; // can not upload anyhow
            }
            else
            {
                if (can)
                {
                    // Time intevals pass time intevals, can launch
                    bool opSucc1;
                    // Compared in hours: an upload 23.5 hours ago gives false, 24.5 hours ago
                    // true, and no stored time returns true at once.
                    if ((opSucc1 = GetOperateTime(RegTimeUpload, out dateTime)) &&
                        (((DateTime.Now.ToUniversalTime() - dateTime).TotalHours) >= 24/*24 hours*/))
                    {
                        return true;
                    }

                    // Can Launch but first time
                    return !opSucc1;
                }

                return false;
            }
        }

        #endregion
    }
}
