/*
 * Runs a wireless configuration utility from the install target directory on a thread-pool thread
 * and turns its outcome into install properties. Execute returns at once. The delegate runs
 * BeginExecute asynchronously, and on completion AsyncCallBack sets the EventWaitHandle held in
 * TortazaNewDialogSemaphore, so a caller waiting on that handle can continue. The utility reports
 * back through a named memory-mapped area that is created or opened before the process is launched
 * and read after it exits, and that result sets NEWDIALOGNAME and DeviceInstalled.
 */
using System;
using System.Linq;
using System.Threading;
using Evdelix.Runtime;
using Evdelix.Utilities;
using System.IO;
using Extension.Properties;
using System.Diagnostics;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    public class InstallPrinterAction
    {
        #region IExtension Members

        /// <summary>
        /// Declares the no-argument signature that BeginExecute is bound to so it can be started
        /// with BeginInvoke.
        /// </summary>
        delegate void WiFiConfigUtilityHandler();

        #endregion

        public void Execute()
        {
            WiFiConfigUtilityHandler handler = BeginExecute;
            // The callback fires when BeginExecute finishes, including after a caught exception or
            // a missing utility, so the wait handle is set on every path.
            handler.BeginInvoke(AsyncCallBack, null);
        }

        private void BeginExecute()
        {
            try
            {
                // If TARGETDIR is absent or not a string, the as cast gives null and Path.Combine
                // throws, which the catch below logs.
                string utilityPath = Path.Combine(InstallData.Default.Properties["TARGETDIR"] as string, Resources.WifiConfigUtility);
                if (File.Exists(utilityPath))
                {
                    // Creates a 2048-byte mapping under the shared ID. If that handle is invalid,
                    // an existing mapping with the same ID is opened instead.
                    var MappedFile = ProcessCommunication.CreateMappedFile(ProcessCommunication.MemoryMappedID, 2048);
                    if (MappedFile.IsInvalid)
                    {
                        MappedFile = ProcessCommunication.OpenMappedFile(ProcessCommunication.MemoryMappedID);
                    }
                    if (!MappedFile.IsInvalid)
                    {
                        // The handle is held open until the result has been read, so the mapping
                        // exists for the whole time the utility is running.
                        using (MappedFile)
                        {
                            var processInfo = new ProcessStartInfo(utilityPath);

                            processInfo.WorkingDirectory = Directory.GetParent(utilityPath).FullName;
                            // With ConnectionType "USB", the arguments are "ACTOR=1
                            // ConnectType=USB".
                            processInfo.Arguments = "ACTOR=1" + " " + "ConnectType=" + InstallData.Default.Properties["ConnectionType"];
                            var utilityProcess = new Process();
                            processInfo.UseShellExecute = false;
                            utilityProcess.StartInfo = processInfo;
                            utilityProcess.Start();
                            // Blocks this worker thread with no timeout until the utility exits.
                            utilityProcess.WaitForExit();
                            //Read the config result after done.
                            var config_result = ProcessCommunication.ReadObjectFromMemoryMappedFile(ProcessCommunication.MemoryMappedID, typeof(WirelessConfigResult)) as WirelessConfigResult;
                            // With no readable result, the user is sent back to ConnectionTypeForm
                            // and DeviceInstalled is left unchanged.
                            if (config_result == null)
                            {
                                //Failed to gather data from process
                                InstallData.Default.Properties["NEWDIALOGNAME"] = "ConnectionTypeForm";
                            }
                            else
                            {
                                //Cancelled
                                if (config_result.Cancelled)
                                {
                                    // Only a click on the cancel button redirects the dialog.
                                    // Other cancel reasons leave NEWDIALOGNAME as it was.
                                    if (config_result.Reason == ConfigReason.CancelButtonClicked)
                                    {
                                        InstallData.Default.Properties["NEWDIALOGNAME"] = "ConnectionTypeForm";
                                    }

                                    InstallData.Default.Properties["DeviceInstalled"] = false;

                                }
                                else
                                {
                                    InstallData.Default.Properties["DeviceInstalled"] = true;
                                }
                            }
                        }
                    }

                    // Logged whenever the utility file exists, even if no mapping handle could be
                    // obtained.
                    Logger.WriteInfo(this, "Install a " + InstallData.Default.Properties["ConnectionType"] + "Printer");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        private void EndExecute()
        {
            EventWaitHandle waitHandle = InstallData.Default.Properties["TortazaNewDialogSemaphore"] as EventWaitHandle;
            // Releases the caller that is waiting for this action to finish.
            waitHandle.Set();
        }

     
        private void AsyncCallBack(IAsyncResult result)
        {
            EndExecute();
        }

        public override string ToString()
        {
            return "InstallPrinterAction";
        }
    }
    
}
