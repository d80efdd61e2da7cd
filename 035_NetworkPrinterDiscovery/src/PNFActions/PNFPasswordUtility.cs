using System;
using System.Xml;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;

namespace NetworkPrinterDiscovery.PNFActions
{
    /// <summary>
    /// Reads the key of the Wi-Fi network this PC is connected to, from its stored profile, so the
    /// user can type it on the printer's panel.
    /// </summary>
    public static class PNFPasswordUtility
    {
        /// <summary>
        /// False when there is no connected Wi-Fi interface or its profile holds no key.
        /// </summary>
        public static bool GetCurrentWiFiPassword(out string password)
        {
            password = string.Empty;
            try
            {
                if (!HostWifiManager.FunctionAvailable)
                {
                    return false;
                }
                using (HostWifiManager manager = new HostWifiManager())
                {
                    foreach (Win32.WLAN_INTERFACE_INFO info in manager.EnumInterfaces().InterfaceInfo)
                    {
                        Win32.WLAN_CONNECTION_ATTRIBUTES attributes = new Win32.WLAN_CONNECTION_ATTRIBUTES();
                        if (info.isState != Win32.WLAN_INTERFACE_STATE.wlan_interface_state_connected
                            || !manager.GetConnectionAttributes(info, ref attributes))
                        {
                            continue;
                        }
                        XmlDocument profile = new XmlDocument();
                        profile.LoadXml(manager.GetProfileXml(info, attributes.strProfileName));
                        XmlNode key = profile.SelectSingleNode("//*[local-name()='keyMaterial']");
                        if (key != null)
                        {
                            password = key.InnerText;
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Warning, typeof(PNFPasswordUtility));
            }
            return false;
        }
    }
}
