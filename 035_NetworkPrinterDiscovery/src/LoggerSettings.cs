using Inkjet.Diagnostics.Logging;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// The log categories the setup utility writes its debug and product entries under.
    /// </summary>
    internal sealed class LoggerSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static LoggerSettings defaultInstance = ((LoggerSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LoggerSettings())));

        public static LoggerSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DEBUG")]
        public LogCategory DebugLogCategory
        {
            get
            {
                return ((LogCategory)(this["DebugLogCategory"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INFO")]
        public LogCategory ProductLogCategory
        {
            get
            {
                return ((LogCategory)(this["ProductLogCategory"]));
            }
        }
    }
}
