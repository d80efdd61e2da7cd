/*
 * Removes a printer from the system on a background thread. First, inside one try block, it finds
 * the printer queues installed since the LastConnectPrintersParameter snapshot. When there are two
 * or more, it narrows them to the selected printer's serial number or fax queues, then deletes the
 * first queue whose name contains "fax". Any exception there is logged and swallowed. After that,
 * whenever a TroubleshootPrinterParameter exists, it removes the named USB printer and then the
 * device identified by the model's vid and pid. Registry helpers at the end read serial numbers
 * and device identifiers from printer and USB enumeration keys.
 */
using System;
using System.Collections.Generic;
using Inkjet.Configuration.AiO;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Windows.Workflow;
using Microsoft.Win32;
using NetworkPrinterDiscovery.Workflow;

namespace NetworkPrinterDiscovery.PNFActions
{
    public class RemovePrinterAction : BackgroundWorkflowAction
    {
        private int m_SearchingProgress;
        protected override object DoAction(object argument)
        {
            TroubleshootPrinterParameter printerParameter = Workflow.Context.GetParameter<TroubleshootPrinterParameter>();
            try
            {
                LastConnectPrintersParameter p = Workflow.Context.GetParameter<LastConnectPrintersParameter>();

                // The list holds names that are absent from the saved PrinterList; if that
                // parameter is missing, this throws inside the try, which skips filtering and fax
                // deletion but not the removal below.
                List<string> _printers = PNFUtility.FindNewInstalledPrinters(p.PrinterList);

                // log new installed _printers
                foreach (string name in _printers)
                {
                    LoggerManager.Write(
                        string.Format("New installed printer name: {0}", name),
                        LogLevel.Info,
                        LogCategory.Diagnostics,
                        typeof(RemovePrinterAction));
                }

                // Filtering runs only for two or more new queues and a known selected printer; a
                // single new queue is left in the list unchanged.
                if (_printers.Count >= 2 && printerParameter != null)
                {
                    // Cloud FAX is special printer under windows 7, should also delete;
                    // Only delete the coresponding printer whose serial number is same as selected printer. 
                    for (int i = _printers.Count - 1; i >= 0; i--)
                    {
                        // The walk goes from the end, so RemoveAt never shifts an entry that has
                        // not been visited yet. Queues whose status reports UsbFlag 0 are dropped
                        // before any serial or fax test.
                        IPrinterStatus _ps = Win32.GetPrinterStatus(_printers[i]);
                        if (_ps.UsbFlag == 0)
                        {
                            _printers.RemoveAt(i);
                            continue;
                        }

                        string serialNumber = GetUSBConnectedPrinterSerialNumber(_printers[i]);

                        // A queue is kept if its serial number equals the selected one or its
                        // lower-cased name contains "fax". Example: with new USB queues "M", "M
                        // Fax" and "N", where only "M" has the matching serial, "N" is removed and
                        // the other two stay.
                        if (!serialNumber.Equals(printerParameter.SerialNum) && !_printers[i].ToLower().Contains("fax"))
                        {
                            _printers.RemoveAt(i);
                        }

                    }
                }

                // We delete the cloud fax printer directly.
                foreach (string printerName in _printers)
                {
                    // Only the first fax-named queue is deleted, because the loop breaks after it.
                    if (printerName.ToLower().Contains("fax"))
                    {
                        Win32.DeletePrinter(printerName);

                        LoggerManager.Write(
                            string.Format("Delete installed fax printer name: {0}", printerName),
                            LogLevel.Info,
                            LogCategory.Diagnostics,
                            typeof(RemovePrinterAction));

                        break;
                    }

                }


            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the printer and device removal
                // below still runs.
                LoggerManager.Default.WriteException(ex, LogLevel.Info, typeof(RemovePrinterAction));
            }
             // This part depends only on the selected printer parameter, not on whether the
             // new-queue phase succeeded.
             if (printerParameter != null)
            {
                // Remove Printer
                USBDiscoveryManager.RemoveVelnetoUsbPrinter(printerParameter.PrinterName);

                LoggerManager.Write(
                    string.Format("Delete installed printer name: {0}", printerParameter.PrinterName),
                    LogLevel.Info,
                    LogCategory.Printer,
                    typeof(RemovePrinterAction));
                
                string userSelectedModelName = printerParameter.ModelName;
                
                // Remove Scanner
                LoggerManager.Write(
                    string.Format("Delete installed scanner name: {0}", printerParameter.ModelName),
                    LogLevel.Info,
                    LogCategory.Printer,
                    typeof(RemovePrinterAction));

                // The model configuration supplies the vid and pid used for both device calls.
                ModelMapElement mm = ModelConfigurationHelper.GetModelConfiguration(userSelectedModelName);
                // The same vid and pid are passed twice, first with true and then with false; the
                // log lines before each call describe them as scanner removal and printer
                // uninstall.
                USBDiscoveryManager.RemoveVelnetoDevice(mm.Vid, mm.Pid, true);

                LoggerManager.Write(
                    string.Format("Uninstall installed printer name: {0}", printerParameter.ModelName),
                    LogLevel.Info,
                    LogCategory.Printer,
                    typeof(RemovePrinterAction));

                USBDiscoveryManager.RemoveVelnetoDevice(mm.Vid, mm.Pid, false);

            }
            return null;
        }

        /// <summary>
        /// Nothing follows removal; this action does not navigate.
        /// </summary>
        protected override void OnActionComplete(Exception error, bool cancelled, object result)
        {
        }


        /// <summary>
        /// Get the serial number from the specified printer driver's data.
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        private string GetUSBConnectedPrinterSerialNumber(string printerName)
        {
            string serialNumber = GetPrinterSerialNumberFromDriverData(printerName);

            return serialNumber;
        }


        /// <summary>
        ///
        /// For the Cloud FAX printer under window 7, the port is not USB, but can also be got from printer driver data.
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        private string GetPrinterSerialNumberFromDriverData(string printerName)
        {
            string registryPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Printers\"
                        + printerName + @"\PrinterDriverData";

            // Registry.GetValue returns the supplied default when the key exists but the value
            // does not, and null when the key itself is missing.
            object value = Registry.GetValue(registryPath, "Serial Number", string.Empty);

            // The result is therefore an empty string when the value is absent and null when the
            // printer's key is absent.
            string serialNum = value == null ? null : value.ToString();

            return serialNum;
        }

        /// <summary>
        /// Finds the USB enumeration subkey name linked to a printer queue through ParentIdPrefix
        /// values. It reads the queue's DeviceInstanceId, takes the part between the last '\' and
        /// the last '&amp;' as a device flag, finds a vid/pid-prefixed USB key with a child whose
        /// ParentIdPrefix equals that flag, and trims that child's name to its last '&amp;'. It
        /// then returns the name of the child of the exact vid/pid key whose ParentIdPrefix equals
        /// the trimmed name, or null.
        /// </summary>
        private string GetUsbPrinterSerialNumber(string printerName, string vid, string pid)
        {
            string registryPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Printers\"
                                  + printerName + @"\PnPData";

            object value = Registry.GetValue(registryPath, "DeviceInstanceId", string.Empty);

            string instanceId = value == null ? null : value.ToString();

            if (string.IsNullOrEmpty(instanceId))
            {
                return null;
            }

            int index = instanceId.LastIndexOf('\\');
            int ampersandIndex = instanceId.LastIndexOf('&');
            // Example: for "A\B\X&Y&Z" the last '\' is at 3 and the last '&' is at 7, so
            // Substring(4, 3) gives "X&Y". The id must contain an '&' after its last '\', or the
            // length goes negative and Substring throws.
            string deviceFlag = instanceId.Substring(index + 1, ampersandIndex - index - 1);

            // search serial number like #AKAI1093470#
            using (RegistryKey usbRoot = Registry.LocalMachine.OpenSubKey(
                @"SYSTEM\CurrentControlSet\Enum\USB", false))
            {
                if (usbRoot == null)
                {
                    return null;
                }
                string[] subKeys = usbRoot.GetSubKeyNames();

                string requestId = null;

                // Only keyName is lower-cased in the comparison below, so vid and pid must be
                // given in lower case to match.
                string subKeyName = string.Format("vid_{0}&pid_{1}", vid, pid);


                foreach (string keyName in subKeys)
                {
                    // Only keys that extend the vid/pid name are searched here; the exact-name key
                    // is opened separately afterwards.
                    if (keyName.Length != subKeyName.Length && keyName.ToLower().StartsWith(subKeyName))
                    {
                        using (RegistryKey subKey = usbRoot.OpenSubKey(keyName, false))
                        {
                            if (subKey == null)
                            {
                                continue;
                            }

                            string id = FindSubKey(subKey, "ParentIdPrefix", deviceFlag);
                            if (string.IsNullOrEmpty(id))
                            {
                                continue;
                            }

                            int lastAmpersand = id.LastIndexOf('&');
                            // Example: a matching child named "P&Q&R" gives the request id "P&Q".
                            requestId = id.Substring(0, lastAmpersand);
                        }

                        if (requestId != null)
                        {
                            // The first vid/pid-prefixed key that yields a request id ends the
                            // search.
                            break;
                        }
                    }
                }

                using (RegistryKey subKey = usbRoot.OpenSubKey(subKeyName, false))
                {
                    if (subKey == null)
                    {
                        return null;
                    }

                    // If no request id was found, a null is passed, which matches no child,
                    // because string.Compare orders null before every string.
                    string id = FindSubKey(subKey, "ParentIdPrefix", requestId);

                    if (!string.IsNullOrEmpty(id))
                    {
                        return id;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Returns the name of the first child key whose value under name equals value, compared
        /// case-insensitively, or null when no child matches.
        /// </summary>
        private static string FindSubKey(RegistryKey key, string name, string value)
        {
            string[] subkeyNames = key.GetSubKeyNames();
            foreach (string subKeyName in subkeyNames)
            {
                using (RegistryKey subKey = key.OpenSubKey(subKeyName, false))
                {
                    if (subKey == null)
                    {
                        continue;
                    }
                    // The default makes a missing value read as an empty string rather than null.
                    object obj = subKey.GetValue(name, string.Empty);
                    if (obj == null)
                    {
                        continue;
                    }

                    if (string.Compare(obj.ToString(), value, true) != 0)
                    {
                        continue;
                    }

                    return subKeyName;
                }
            }

            return null;
        }




    }
}
