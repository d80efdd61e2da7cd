using System;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Utilities
{
    public static class DallaTroUtility
    {
        private const string LocalHostIpAddress = "127.0.0.1";
        private const string ScanTargetPortKeyName = "ScanTargetPort";

        private static byte[] gDataServiceReStart = new byte[] { 27, 78, 65, 1, 2, 0, 0, 0 };
        private static byte[] gDataUpdateAppList = new byte[] { 27, 78, 65, 1, 1, 0, 0, 0 };

        /// <summary>
        /// Read once from product configuration when the class is first used, so later
        /// configuration changes are not picked up.
        /// </summary>
        private static readonly string ScanTargetPortPath = ProductConfigService.Instance.GetStringValue(
            "SoftwareCommonRegKeyPath", string.Empty);

        /// <summary>
        /// Only chooses which byte array is sent; these numeric values never go on the wire.
        /// </summary>
        private enum emControlService
        {
            UpdateAppList = 0x0,
            RestartService = 0x1
        }

        public static void RestartService()
        {
            NotifyDiscoveryService(emControlService.RestartService);
        }

        public static void UpdateAppList()
        {
            NotifyDiscoveryService(emControlService.UpdateAppList);
        }

        /// <summary>
        /// Re-reads the registry under HKEY_USERS on every call. A stored "5000" gives 5000, while
        /// a missing key, a missing value, text like "abc" or any exception gives -1. The number is
        /// not range-checked.
        /// </summary>
        public static int ScanTargetPort
        {
            get
            {
                try
                {
                    using (var targetPortSubKey = Registry.Users.OpenSubKey(ScanTargetPortPath))
                    {
                        if (targetPortSubKey != null)
                        {
                            var portValue = targetPortSubKey.GetValue(ScanTargetPortKeyName);
                            int parsedPort;
                            if (portValue != null && int.TryParse(portValue.ToString(), out parsedPort))
                            {
                                return parsedPort;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Default.WriteException(ex);
                }
                return -1;
            }
        }

        private static void NotifyDiscoveryService(emControlService notifyType)
        {
            // Created before the try so that finally closes it on every path, including the early
            // return when no port is set.
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
            try
            {
                var scanTargetPort = ScanTargetPort;
                if (scanTargetPort == -1)
                {
                    // no port set, so dont issue the notification
                    return;
                }

                // A port outside 0 to 65535 makes Connect throw, and that exception is caught and
                // logged below.
                socket.Connect(IPAddress.Parse(LocalHostIpAddress), scanTargetPort);

                switch (notifyType)
                {
                    case emControlService.RestartService:
                        socket.Send(gDataServiceReStart);
                        break;

                    case emControlService.UpdateAppList:
                        socket.Send(gDataUpdateAppList);
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex);
            }
            finally
            {
                socket.Close();
            }
        }
    }
}
