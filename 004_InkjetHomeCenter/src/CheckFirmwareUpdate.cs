/*
 * Launches an external firmware updater unless a registry value says to skip it. FirmwareUpgrade
 * reads the installer key path from product configuration and reads a reminder value under HKLM; a
 * value of 1 ends the method without launching. Otherwise it resolves the updater in a Firmware
 * folder beside the executable's folder. If the file exists, it waits briefly for printer
 * initialization and starts the updater with "-h -a". Launch failures are logged, and other
 * exceptions are also reported through ErrorHandler.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using Inkjet.Automation;
using Inkjet.Core;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using System.IO;
using Inkjet.Utilities;

namespace Inkjet.HomeCenter
{

    /// <summary>
    /// Check firmware version then upload it
    /// </summary>
    public class CheckFirmwareUpdate : ITask
    {
        /// <summary>
        /// Occurs when Task is executed.
        /// </summary>
        public event TaskExecutedEventHandler Executed;

        #region ITask Members

        /// <summary>
        /// Executes the check operation.
        /// </summary>
        public void Execute()
        {
            MethodInvoker d = new MethodInvoker(FirmwareUpgrade);
            // Runs on the start-up tasks' worker thread, after the update check and not beside it
            // (both open the installer registry key, see Check4UpdateStartupTask), so the wait
            // loop below does not block the UI; exceptions are handled inside FirmwareUpgrade.
            d();
        }

        /// <summary>
        /// Upgrades the firmware.
        /// </summary>
        private void FirmwareUpgrade()
        {
            try
            {
                string regPath = ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
                // rk starts at the HKLM root and is replaced by the opened subkey. If OpenSubKey
                // returns null, nothing is closed.
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
                int remindAWeekValue = 0;
                try
                {
                    rk = rk.OpenSubKey(regPath);
                    if (rk != null)
                    {
                        // A missing or non-int value makes the cast throw. That is caught below
                        // and leaves remindAWeekValue at 0, so the launch still goes ahead.
                        remindAWeekValue = (int)rk.GetValue(Inkjet.Automation.LaunchUpdator.LaunchFWUpdator.RegKeyRemindAWeek);
                        LoggerManager.Write("regKey.GetValue(RegistryLaunchFWUpdator)", LogLevel.Error, LogCategory.Exception, this);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write("Get RegistryLaunchFWUpdator error", LogLevel.Error, LogCategory.Debug, this);
                }
                finally
                {
                    if (rk != null)
                    {
                        rk.Close();
                    }
                }                
                // Only exactly 1 suppresses the launch; 0 or any other value continues.
                if (remindAWeekValue == 1)
                {
                    return;
                }

                string currentPath = Path.GetDirectoryName(Application.ExecutablePath);
                // Example: an executable in X:\Prog\Bin gives X:\Prog\Bin\..\Firmware\, which
                // GetFullPath resolves to X:\Prog\Firmware\ plus the configured file name.
                string fwUpdateFolderName = string.Format(@"{0}\..\Firmware\", currentPath);
                string fwFileName = ProductConfigService.Instance.GetStringValue("FirmwareUpdaterFilename", string.Empty);
                string fwFileFullName = Path.GetFullPath(fwUpdateFolderName + fwFileName);
                if (File.Exists(fwFileFullName))
                {
                    IHardwareManager manager = ServiceLocator.Current.GetService<IHardwareManager>();
                    int counter = 100;
                    // The pre-decrement allows 99 sleeps of 50 ms, at most about 4.95 seconds. The
                    // updater is started whether or not the printers finished initializing.
                    while(!manager.AiOPrinters.IsInitialized && (--counter > 0) )
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                    string param = "-h -a";
                    Process.Start(fwFileFullName, param);
                }
                else
                {
                    LoggerManager.Write("Firmware update file do not exsit.", LogLevel.Error, LogCategory.General, this);
                }
            }
            catch (Win32Exception ex)
            {
                // Process.Start reports launch failures as Win32Exception. These are only logged,
                // with no ErrorHandler report.
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, this);
                ErrorHandler.Handle(
                    this,
                    Diagnostics.ErrorCode.FirmwareUdateFailed,
                    global::Inkjet.HomeCenter.Properties.Resources.FirmwareUpgradeFailed);
            }
        }

        #endregion
    }
}
