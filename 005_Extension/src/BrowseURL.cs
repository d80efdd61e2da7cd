/*
 * Opens a registration page or a hardware-setup page in the default browser, picking the URL from
 * InstallData properties; every exception is swallowed, so this step can never fail the install.
 */
using System;
using System.Diagnostics;
using Evdelix.Runtime;

namespace Extension
{
    class BrowseURL
    {
        public void Execute()
        {
            try
            {
                string memberURL = string.Empty;
                // RegisterNow takes priority when it equals "yes"; otherwise the hardware-setup
                // URL is used only if that key exists, so memberURL can stay empty and nothing
                // opens.
                if (InstallData.Default.Properties["RegisterNow"].ToString() == "yes")
                {
                    memberURL = InstallData.Default.Properties["BrowerRegisterNowUrl"] as string;
                }
                else if (InstallData.Default.Properties.ContainsKey("BrowerHardwareSetupUrl"))
                {
                    memberURL = InstallData.Default.Properties["BrowerHardwareSetupUrl"] as string;
                }

                if (!string.IsNullOrEmpty(memberURL))
                {
                    UriBuilder uri = new UriBuilder(memberURL);
                    ProcessStartInfo startInfo = new ProcessStartInfo(uri.ToString());
                    Process webbrowser = new Process();
                    webbrowser.StartInfo = startInfo;
                    webbrowser.Start();
                }
            }
            catch
            {
            }
        }
        public override string ToString()
        {
            return "BrowseURL";
        }

    }
}
