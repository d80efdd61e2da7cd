/*
 * Deletes the printer ports that PrinterManager lists as WMI objects, one port at a time. When a
 * delete fails, it asks the shared exception handler how to proceed.
 */
using System;
using System.Management;

using Evdelix.Runtime;
using Evdelix.Snowplow.Data;
using Evdelix.Snowplow.DataProvider;
using Evdelix.Snowplow.Exceptions;

using Evdelix.Utilities;

namespace Evdelix.Snowplow.Policies
{
    public class DeletePortPrinter : Policy
    {
        public override SNErrcode Execute(Element ele, Command cmd)
        {
            // Both fields come from Policy; when both conditions hold, the policy does nothing and
            // leaves CmdRet unchanged.
            if (_isLegacyDrvInstalled && _isRemove.Equals(string.Empty))
            {
                return SNErrcode.None;
            }

            SNErrcode ret = SNErrcode.None;

            foreach (ManagementObject printerPort in PrinterManager.Default.InstalledPrinterPort)
            {
                bool flag = false;
                do
                {
                    try
                    {
                        string printePortName = printerPort["Name"].ToString();
                        printerPort.Delete();
                        Logger.WriteInfo(this, string.Format("Delete Printer Port{0} Executed!", printePortName));
                        flag = false;
                    }
                    catch (Exception e)
                    {
                        // Retry repeats the delete on the same port, Ignore moves on to the next
                        // port and Abort ends the whole policy at once.
                        ret = SNEventHandler.ProcessException(cmd, ele, e);
                        if (ret == SNErrcode.Abort)
                        {
                            return ret;
                        }
                        else if (ret == SNErrcode.Retry)
                        {
                            flag = true;
                        }
                        else if (ret == SNErrcode.Ignore)
                        {
                            flag = false;
                        }
                    }
                } while (flag);
            }

            // Reached only without Abort, so the command is marked succeeded even when some port
            // failures were ignored.
            cmd.CmdRet = CommandResult.ExecutedSucceed;

            return ret;
        }

        public override string ToString()
        {
            return "Snowplow_DeletePortPrinter";
        }
    }
}
