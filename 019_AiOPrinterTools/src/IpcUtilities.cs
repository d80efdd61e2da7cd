namespace AiOPrinterTools
{
    using System;
    using System.Diagnostics;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading;

    /// <summary>
    /// Named-mutex helpers used to detect one running instance per user. Names are a base name plus
    /// the lower-case user name, e.g. "...AiOPrinterTools" + "domain_bob".
    /// </summary>
    public class IpcUtilities
    {
        /// <summary>
        /// Gets the printer tool application mutex name.
        /// This is mutex base name, to this we need to add the user name to create a
        /// mutex per user.
        /// </summary>
        public static string UserApplicationBaseMutexName
        {
            // The "Global\" prefix makes the mutex visible across sessions, so the user suffix is
            // what keeps instances separate for each user.
            get { return @"Global\QuavilorAiOPrinterTools"; }
        }

        /// <summary>
        /// Gets the setup utility mutex name.
        /// This is mutex base name, to this we need to add the user name to create a
        /// mutex per user.
        /// </summary>
        public static string SetupUtilityBaseMutexName
        {
            get { return @"Global\QuavilorNetworkPrinterDiscovery"; }
        }

        /// <summary>
        /// Determines whether the process is running.
        /// </summary>
        /// <param name="mutexName">Name of the mutex.</param>
        /// <returns></returns>
        /// <exception cref="T:System.UnauthorizedAccessException">An unexpected permission exception occurred while
        /// trying to update the security of the mutex.</exception>
        public static bool IsProcessRunning(string mutexName)
        {
            // Returns true when another holder owns the mutex or it cannot be queried. Returns
            // false when this call could take it without waiting.
            bool bNew;
            Mutex mutexAppInstance = null;

            bool bNoMutex = false;
            bool bUnauthorized = false;

            try
            {
                // Opening without creating tells "no mutex" (the process is not running) apart
                // from "exists but access is denied" (another user may own it).
                mutexAppInstance = Mutex.OpenExisting(mutexName);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // The mutex does not exist so we know the process is not running
                bNoMutex = true;
            }
            catch (UnauthorizedAccessException x)
            {
                Trace.WriteLine("Unauthorized access: {0}", x.Message);
                bUnauthorized = true;
            }

            // If we obtained a handle to the mutexes, try to get it to determine
            // if it is current running.
            if (mutexAppInstance != null)
            {
                try
                {
                    // A zero timeout only probes. If the wait succeeds the mutex was free, so it
                    // is released again right away and the probe never keeps ownership.
                    if (mutexAppInstance.WaitOne(0, false))
                    {
                        mutexAppInstance.ReleaseMutex();
                    }
                    // else { } The process is running.
                }
                catch (AbandonedMutexException)
                {
                    // The process crashed and did do release mutex.  This is
                    // an unexpected occurrence, but does not really matter in
                    // the context of this code
                    mutexAppInstance.ReleaseMutex();
                }

                // We are done with our handle to the mutex
                mutexAppInstance.Close();
            }

            Mutex mutexCreate;

            // If the process is running or we couldn't get a handle to the mutex, return true
            // in either case, the process is assumed to be running
            if (bNoMutex)
            {
                // The mutex did not exist, meaning the process is not running.  Before
                // we return we will get a handle to the mutex to minimize the chance
                // that another integrator will get the mutex
                mutexCreate = new Mutex(false, mutexName, out bNew);

                // Now that we have create the mutex, check to see if the process is
                // running it is unlikely, but possible that a different process
                // created the mutex after we created it.
                if (mutexCreate.WaitOne(0, false))
                {
                    mutexCreate.ReleaseMutex();
                    mutexCreate.Close();

                    // The process is not running
                    return false;
                }
                // else { } The process is running, so the mutex was created by a different process.
                mutexCreate.Close();

                // The process is running
                return true;
            }
            else if (bUnauthorized)
            {
                // If we have reached this point, it means the process is running
                // under a different user and we are not allowed to query the status
                // so we should go ahead and try to update the mutex security then
                // create the mutex.
                try
                {
                    // Tries to give the current user Modify and Synchronize rights on a mutex made
                    // under another account, replacing any Deny rule, so it can be probed below.
                    mutexAppInstance = Mutex.OpenExisting(mutexName, MutexRights.ReadPermissions |
                            MutexRights.ChangePermissions);
                    MutexSecurity ms = mutexAppInstance.GetAccessControl();
                    MutexAccessRule accessRule = new MutexAccessRule(GetRawUserName(), MutexRights.Modify | MutexRights.Synchronize,
                        AccessControlType.Deny);

                    ms.RemoveAccessRule(accessRule);
                    accessRule = new MutexAccessRule(GetRawUserName(), MutexRights.Modify | MutexRights.Synchronize,
                        AccessControlType.Allow);
                    ms.AddAccessRule(accessRule);
                    mutexAppInstance.SetAccessControl(ms);
                    Trace.WriteLine("Updated mutex security.");
                    mutexAppInstance = Mutex.OpenExisting(mutexName);
                    // This thread does not own the mutex, so the handle is only closed here.
                    mutexAppInstance.Close();
                }
                catch (UnauthorizedAccessException x)
                {
                    Trace.WriteLine("Unable to change permissions: {0}", x.Message);
                    // If the permissions cannot be changed, the process is reported as not
                    // running.
                    return false;
                }
            }

            // This step is reached when the mutex existed and was probed, or after its security
            // was changed. The final probe here decides the result.
            mutexCreate = new Mutex(false, mutexName, out bNew);
            if (mutexCreate.WaitOne(0, false))
            {
                // We were able to create the mutex, meaning the process is not
                // running.  Because we have created the mutex we know that another
                // integrator will get the not running status we just got.
                mutexCreate.ReleaseMutex();
                mutexCreate.Close();

                // The process is not running
                return false;
            }

            mutexCreate.Close();

            // The process is running
            return true;
        }

        public static string GetRawUserName()
        {
            string userName = WindowsIdentity.GetCurrent().Name.ToLowerInvariant();

            return userName;
        }

        /// <summary>
        /// Get the user name (it is lower case).
        /// </summary>
        /// <returns></returns>
        public static string GetUserName()
        {
            string userName = WindowsIdentity.GetCurrent().Name.ToLowerInvariant();
            // A backslash inside a mutex name after the "Global\" prefix would be read as a
            // namespace separator, so it is turned into "_".
            userName = userName.Replace("\\", "_");

            return userName;
        }

        /// <summary>
        /// Returns true if the Printer Tool process is running.
        /// </summary>
        /// <returns></returns>
        public static bool IsPrinterToolRunning()
        {
            return IsPrinterToolRunning(GetUserName());
        }

        /// <summary>
        /// Returns true if the Printer Tool process is running.
        /// </summary>
        /// <returns></returns>
        public static bool IsPrinterToolRunning(string userName)
        {
            return IsProcessRunning(UserApplicationBaseMutexName + userName);
        }

        /// <summary>
        /// Returns the mutex for the Printer Tool process.
        /// </summary>
        /// <returns></returns>
        public static Mutex SetPrinterToolRunning(string userName)
        {
            return SetProcessRunning(UserApplicationBaseMutexName + userName);
        }

        /// <summary>
        /// Returns the mutex for the Printer Tool process.
        /// </summary>
        /// <returns></returns>
        public static Mutex SetPrinterToolRunning()
        {
            return SetPrinterToolRunning(GetUserName());
        }

        /// <summary>
        /// Sets the process running.
        /// </summary>
        /// <param name="mutexName">Name of the mutex.</param>
        /// <returns></returns>
        public static Mutex SetProcessRunning(string mutexName)
        {
            bool bNew;
            // Returns an owned mutex that the caller must keep alive for as long as the instance
            // runs. Returns null if another holder already owns it.
            Mutex mutexSetupMutex = new Mutex(false, mutexName, out bNew);

            // Set the mutex notifying anyone that cares an instance of the Network Setup Utility is
            // running for this user.
            if (!mutexSetupMutex.WaitOne(0, false))
            {
                // Mutex is held by another instance so release our handle
                mutexSetupMutex.Close();
                mutexSetupMutex = null;
            }

            return mutexSetupMutex;
        }

        /// <summary>
        /// Returns true if the Network Setup Utility process is running.
        /// </summary>
        /// <returns></returns>
        public static bool IsNetworkSetupRunning()
        {
            return IsNetworkSetupRunning(GetUserName());
        }

        /// <summary>
        /// Returns true if the Network Setup Utility process is running.
        /// </summary>
        /// <returns></returns>
        public static bool IsNetworkSetupRunning(string userName)
        {
            return IsProcessRunning(SetupUtilityBaseMutexName + userName);
        }

        /// <summary>
        /// Returns the mutex for the Network Setup Utility process.
        /// </summary>
        /// <returns></returns>
        public static Mutex SetNetworkSetupRunning()
        {
            return SetNetworkSetupRunning(GetUserName());
        }

        /// <summary>
        /// Returns the mutex for the Network Setup Utility process.
        /// </summary>
        /// <returns></returns>
        public static Mutex SetNetworkSetupRunning(string userName)
        {
            return SetProcessRunning(SetupUtilityBaseMutexName + userName);
        }
    }
}
