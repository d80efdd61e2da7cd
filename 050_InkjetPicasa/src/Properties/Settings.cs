using System.Diagnostics;
using Microsoft.Win32;
using System.Configuration;

namespace Inkjet.Picasa.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Holds the synchronized default settings instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(SettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Gets the default settings instance.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Picasa is configured.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("False")]
        [DebuggerNonUserCodeAttribute()]
        public bool PicasaConfigured
        {
            get
            {
                return ((bool)(this["PicasaConfigured"]));
            }
            set
            {
                this["PicasaConfigured"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the Picasa authentication token.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        [DebuggerNonUserCodeAttribute()]
        public string PicasaAuthToken
        {
            get
            {
                return ((string)(this["PicasaAuthToken"]));
            }
            set
            {
                this["PicasaAuthToken"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the Picasa user name.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        [DebuggerNonUserCodeAttribute()]
        public string PicasaUsername
        {
            get
            {
                return ((string)(this["PicasaUsername"]));
            }
            set
            {
                this["PicasaUsername"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Picasa media service is enabled.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        [DebuggerNonUserCodeAttribute()]
        public bool PicasaEnabled
        {
            get
            {
                return ((bool)(this["PicasaEnabled"]));
            }
            set
            {
                this["PicasaEnabled"] = value;
            }
        }
    }
}
