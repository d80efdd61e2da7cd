using System;
using System.Text;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;

namespace NetworkPrinterDiscovery.Utility
{
    /// <summary>
    /// VEP: asks a network printer to verify that it can reach this PC. The printer answers the
    /// "VEP?" command with its result code, followed by ",&lt;port&gt;" when a port is blocked
    /// (3400 command not understood, 4101 passed, 4102 no host detected, 4103/4104 port errors).
    /// </summary>
    public static class VEPUtility
    {
        private const string VEPCommand = "VEP?";
        private const uint TimeOut = 30000;
        private const uint MaxResponseSize = 64;

        /// <summary>
        /// True when the printer answered; info then holds its result.
        /// </summary>
        public static bool DoVEP(string printerName, ref VEPInfo info)
        {
            try
            {
                IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
                if (sdk == null)
                {
                    return false;
                }
                sdk.SelectPrinter(printerName);

                object response;
                sdk.SendCmd(VEPCommand, out response, TimeOut, MaxResponseSize);
                string[] answer = Encoding.ASCII.GetString((byte[])response).TrimEnd('\0').Split(',');

                switch (answer[0].Trim())
                {
                    case "3400": info.ErrorCode = VEPError.e3400; break;
                    case "4101": info.ErrorCode = VEPError.e4101; break;
                    case "4102": info.ErrorCode = VEPError.e4102; break;
                    case "4103": info.ErrorCode = VEPError.e4103; break;
                    case "4104": info.ErrorCode = VEPError.e4104; break;
                    default: info.ErrorCode = VEPError.None; break;
                }
                info.ErrorPort = answer.Length > 1 ? answer[1].Trim() : string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, typeof(VEPUtility));
                return false;
            }
        }
    }
}
