/*
 * Detects whether a named global mutex already exists. If it does and the product is already
 * installed, it shows a localized message and sets the WiFiRunning property to true; in every
 * other case WiFiRunning is set to false.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Evdelix.Runtime;
using Evdelix.Runtime.Globalization;
using Evdelix.Runtime.UI;

namespace Extension
{
    public class DetectWifiExe
    {
        private readonly String SingleGUID = "Evdelix{D5326B22-1554-4362-8993-2E3948B37237}";
        
        public void Execute()
        {
            // The "Global\" prefix places the mutex name in the global kernel namespace, so a
            // mutex created in any user session is found.
            String GUID = String.Format("Global\\{0}", SingleGUID);
            Boolean isExeRunning = true;
            Mutex mutex = null;
            try
            {
                mutex = Mutex.OpenExisting(GUID);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // OpenExisting throws this when no mutex of that name exists, which is the only
                // case treated as not running.
                isExeRunning = false;
            }
            finally
            {
                if (mutex != null && mutex.SafeWaitHandle != null)
                {
                    mutex.WaitOne(0, false);
                    mutex.Close();
                }
            }
            
            Boolean isInstalled = (Boolean)Evdelix.Runtime.InstallData.Default.Properties[InstallContext.Installed];
            if (isExeRunning && isInstalled)
            {
                String message;
                message = GlobalizationSingleton.Default.EngineResManager.GetString("8224");
                String caption;
                caption = GlobalizationSingleton.Default.EngineResManager.GetString("ProductName");
                MessageDlg.Show(null, message, caption, DialogButtons.OK);

                Evdelix.Runtime.InstallData.Default.Properties["WiFiRunning"] = true;
            }
            else
                Evdelix.Runtime.InstallData.Default.Properties["WiFiRunning"] = false;
        }
        
        public override string ToString()
        {
            return "DetectWifiExe";
        }

    }
}
