using System.Diagnostics;
using Microsoft.Win32;
using System.Configuration;

namespace Inkjet.Facebook.Properties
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
        /// Gets the Facebook app id.
        /// </summary>
        [ApplicationScopedSettingAttribute()]
        [DefaultSettingValueAttribute("YOUR_FACEBOOK_APP_ID")]
        [DebuggerNonUserCodeAttribute()]
        public string FacebookAppId
        {
            get
            {
                return ((string)(this["FacebookAppId"]));
            }
        }

        /// <summary>
        /// Gets the Facebook app secret.
        /// </summary>
        [ApplicationScopedSettingAttribute()]
        [DefaultSettingValueAttribute("YOUR_FACEBOOK_APP_SECRET")]
        [DebuggerNonUserCodeAttribute()]
        public string FacebookAppSecret
        {
            get
            {
                return ((string)(this["FacebookAppSecret"]));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether facebook is configured.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("False")]
        [DebuggerNonUserCodeAttribute()]
        public bool FacebookConfigured
        {
            get
            {
                return ((bool)(this["FacebookConfigured"]));
            }
            set
            {
                this["FacebookConfigured"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the facebook access token.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        [DebuggerNonUserCodeAttribute()]
        public string FacebookAccessToken
        {
            get
            {
                return ((string)(this["FacebookAccessToken"]));
            }
            set
            {
                this["FacebookAccessToken"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the facebook user id.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("")]
        [DebuggerNonUserCodeAttribute()]
        public string FacebookUserId
        {
            get
            {
                return ((string)(this["FacebookUserId"]));
            }
            set
            {
                this["FacebookUserId"] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the Facebook media service is enabled.
        /// </summary>
        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("True")]
        [DebuggerNonUserCodeAttribute()]
        public bool FacebookEnabled
        {
            get
            {
                return ((bool)(this["FacebookEnabled"]));
            }
            set
            {
                this["FacebookEnabled"] = value;
            }
        }

    }
}
