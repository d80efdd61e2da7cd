/*
 * Gives the program two static entry helpers: Initialize runs the start-up chain and returns its
 * result, and Active brings an already running instance to the front.
 */
using System;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Inkjet.Diagnostics;

namespace AiOPrinterTools
{
    public class UserApplication
    {
        /// <summary>
        /// Create ErrorManager、LoggerManager、WiaService
        /// </summary>
        /// <returns>Create success/fail</returns>
        public static bool Initialize()
        {
            Initializors initializor = new Initializors();
            return initializor.Initialize();
        }

        /// <summary>
        /// Find the process main window and active it
        /// </summary>
        public static void Active()
        {
            LoggerManager.Write("A Printer Tools is aleardy running, try to take it to front.", LogLevel.Error, LogCategory.Startup, typeof(UserApplication));

            // Looks for a process whose name matches this one, ignoring case, and that has a main
            // window, then activates the first one found. The current process also matches if it
            // already has a main window. If no process qualifies, the only effect is the log
            // entry.
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
            System.Diagnostics.Process curProcess = System.Diagnostics.Process.GetCurrentProcess();

            foreach (System.Diagnostics.Process process in processes)
            {
                if ((process.ProcessName.ToLower().Equals(curProcess.ProcessName.ToLower())) &&
                    (process.MainWindowHandle != new System.IntPtr(0)))
                {
                    Window.SetActive(process.MainWindowHandle);
                    return;
                }
            }
        }
    }
}
