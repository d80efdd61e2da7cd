/*
 * Detects and claims single-instance ownership through named mutexes in the Global namespace, one
 * per user. Each name is a fixed base plus the lower-cased account name with backslashes turned
 * into underscores. IsProcessRunning checks whether some other holder owns the mutex: it tries to
 * take it with a zero timeout and, if it succeeds, releases it at once. SetProcessRunning takes
 * the mutex and keeps it; the caller must keep the returned Mutex referenced for as long as the
 * process should count as running.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Threading;
using System.Diagnostics;

namespace NetworkPrinterDiscovery.Utility
{
    public class IpcUtilities
    {
        public static string UserApplicationBaseMutexName
        {
            get { return @"Global\QuavilorNetworkPrinterDiscovery"; }
        }

        /// <summary>
        /// Returns true only when a zero-timeout wait fails, meaning another thread or process
        /// holds the mutex; a wait by the thread that already holds it succeeds, so that case
        /// reports false.
        /// </summary>
        public static bool IsProcessRunning(string mutexName)
        {
            bool result;

            Mutex hasAccess = null;
            bool createdNew = false;
            bool unauthorized = false;

            // Did the setup utility just create this mutex?  For atomic mutex construction.
            try
            {
                // Three outcomes are possible: the handle opens, the name does not exist
                // (createdNew), or access is denied (unauthorized).
                hasAccess = Mutex.OpenExisting(mutexName);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                createdNew = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                Trace.WriteLine(string.Format("Unauthorized access: {0}", ex.Message));
                unauthorized = true;
            }

            // If we have opened the mutex, release and close it.
            if (hasAccess != null)
            {
                // WaitOne throws AbandonedMutexException when the last owner exited without
                // releasing; this thread then owns the mutex, which is why the catch releases it.
                try
                {
                    // Taking and releasing at once only touches the mutex; the real answer comes
                    // from the probe further down.
                    if (hasAccess.WaitOne(0, false))
                    {
                        hasAccess.ReleaseMutex();
                    }
                }
                catch (AbandonedMutexException)
                {
                    // User work-flow inconvenience, but still considered closed.
                    hasAccess.ReleaseMutex();
                }
                hasAccess.Close();
            }

            // Mutex handling where normal execution would not suffice.
            if (createdNew)
            {
                // Creating with initiallyOwned false and then waiting makes creation and the check
                // one step; if another process made the mutex in between, the wait fails and true
                // is returned.
                Mutex initMutex = new Mutex(false, mutexName, out result);

                if (initMutex.WaitOne(0, false))
                {
                    initMutex.ReleaseMutex();
                    initMutex.Close();
                    return false;
                }
                else
                {
                    initMutex.Close();
                    return true;
                }
            }
            else if (unauthorized)
            {
                try
                {
                    // Opened with only the rights needed to read and rewrite its ACL. The current
                    // user's deny rule for Modify and Synchronize is removed and an allow rule is
                    // added, then a plain reopen confirms the access.
                    hasAccess = Mutex.OpenExisting(mutexName, MutexRights.ReadPermissions |
                        MutexRights.ChangePermissions);
                    MutexSecurity mutexSecurity = hasAccess.GetAccessControl();

                    MutexAccessRule deny = new MutexAccessRule(GetRawUserName(), MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Deny);
                    mutexSecurity.RemoveAccessRule(deny);

                    MutexAccessRule allow = new MutexAccessRule(GetRawUserName(),
                        MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow);
                    mutexSecurity.AddAccessRule(allow);

                    hasAccess.SetAccessControl(mutexSecurity);
                    Trace.WriteLine(@"Updated mutex security.");
                    hasAccess = Mutex.OpenExisting(mutexName);

                    // The reopened handle is only closed here; ownership is probed below.
                    hasAccess.Close();
                }
                catch (UnauthorizedAccessException ex)
                {
                    Trace.WriteLine(string.Format("Unable to change permissions: {0}", ex.Message));
                    // If the ACL cannot be changed, the method reports that the process is not
                    // running.
                    return false;
                }
            }

            // Reached after a successful open or a successful ACL change; uses the same probe as
            // the createdNew branch.
            Mutex mutex = new Mutex(false, mutexName, out result);

            if (mutex.WaitOne(0, false))
            {
                mutex.ReleaseMutex();
                mutex.Close();
                return false;
            }
            else
            {
                mutex.Close();
                return true;
            }
        }

        public static string GetRawUserName()
        {
            string userName = WindowsIdentity.GetCurrent().Name.ToLowerInvariant();
            return userName;
        }

        public static string GetUserName()
        {
            string userName = WindowsIdentity.GetCurrent().Name.ToLowerInvariant();
            userName = userName.Replace("\\", "_");
            return userName;
        }

        public static bool IsSetupUtilityRunning()
        {
            return IsSetupUtilityRunning(GetUserName());
        }

        public static bool IsSetupUtilityRunning(string userName)
        {
            return IsProcessRunning(UserApplicationBaseMutexName + userName);
        }

        public static Mutex SetSetupUtilityRunning(string userName)
        {
            return SetProcessRunning(UserApplicationBaseMutexName + userName);
        }

        public static Mutex SetSetupUtilityRunning()
        {
            return SetSetupUtilityRunning(GetUserName());
        }

        public static Mutex SetProcessRunning(string mutexName)
        {
            bool createdNew;
            Mutex mutex = new Mutex(false, mutexName, out createdNew);

            // Returns null when another holder owns the mutex; otherwise this thread now owns it
            // and the caller must release it.
            if (!mutex.WaitOne(0, false))
            {
                mutex.Close();
                return null;
            }

            return mutex;
        }
    }
}
