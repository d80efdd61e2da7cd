/*
 * Sets the MsiInstallRunning property to YES when any msiexec process is owned by an account other
 * than SYSTEM, and to NO otherwise. Execute lists the msiexec processes and asks
 * GetProcessUserName for each owner. GetProcessUserName queries WMI Win32_Process and calls its
 * GetOwner method. Properties must be assigned before Execute runs.
 */
namespace Extension
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Management;

    using Evdelix.Utilities;

    public class CheckInstallerStatus
    {
        private IDictionary<string, object> properties;
        public IDictionary<string, object> Properties { get => properties; set => properties = value; }

        public void Execute()
        {
            int installRunningCount = 0;
            bool isNotSystemInstalling = false;
            Process[] myprocess = Process.GetProcessesByName("msiexec");

            foreach (Process p in myprocess)
            {
                string user = GetProcessUserName(p.Id);
                // A null owner means WMI found no matching process, for example because it exited
                // after listing. It is not treated as a user install. The comparison is exact and
                // case-sensitive.
                if (user != null && !user.Equals("SYSTEM"))
                {
                    isNotSystemInstalling = true;
                }

                installRunningCount++;
            }

            // if an install process is running under another user than SYSTEM, flag it
            if (installRunningCount >= 1 && isNotSystemInstalling == true)
            {
                // Written into the caller's dictionary. Because the flag can only be true after at
                // least one process was counted, YES means some non-SYSTEM msiexec was seen.
                this.Properties["MsiInstallRunning"] = "YES";
            }
            else
            {
                this.Properties["MsiInstallRunning"] = "NO";
            }
        }


        private static string GetProcessUserName(int pID)
        {
            string userName = null;
            // Only the first object is read, since a process id matches one process. GetOwner
            // reports the owner's user name in its "User" output.
            SelectQuery query = new SelectQuery("Select * from Win32_Process WHERE processID=" + pID);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            try
            {

                foreach (ManagementObject processObject in searcher.Get())
                {
                    ManagementBaseObject inPar = null;
                    ManagementBaseObject outPar = null;

                    inPar = processObject.GetMethodParameters("GetOwner");
                    outPar = processObject.InvokeMethod("GetOwner", inPar, null);

                    if (outPar != null)
                        userName = outPar["User"].ToString();

                    break;

                }
            }
            catch
            {
                // Any WMI failure, such as access denied or a process that has gone, is reported
                // as SYSTEM, so it can never turn the flag to YES on its own.
                userName = "SYSTEM";

            }
            return userName;
        }

        public override string ToString()
        {
            return "CheckInstallerStatus";
        }
    }
}
