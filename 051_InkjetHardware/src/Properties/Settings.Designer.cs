namespace Inkjet.Hardware.Properties {

    /// <summary>
    /// The hardware layer's settings: the device ID formats handed to the TWAIN source through
    /// the environment variable named here.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>{0} vid, {1} pid, {2} serial number.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("USB\\VID_{0}&PID_{1}\\{2}")]
        public string USBDeviceID {
            get {
                return ((string)(this["USBDeviceID"]));
            }
        }

        /// <summary>{0} vid, {1} pid, {2} serial number, {3} network service name.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NET\\VID_{0}&PID_{1}\\{2}\\{3}")]
        public string NetworkDeviceID {
            get {
                return ((string)(this["NetworkDeviceID"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AIO_TWAIN_DEVICE")]
        public string TwainEnvironVarName {
            get {
                return ((string)(this["TwainEnvironVarName"]));
            }
        }
    }
}
