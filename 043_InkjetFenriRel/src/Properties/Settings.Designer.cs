namespace Inkjet.FenriRel.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::Inkjet.Configuration.SharedUserSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8766/servlet/XMIDispatchServlet")]
        public string FenriRelLocatorUrl {
            get {
                return ((string)(this["FenriRelLocatorUrl"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_US_SOURCE_ID")]
        public string FenriRelSourceIdUS {
            get {
                return ((string)(this["FenriRelSourceIdUS"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PARTNER_01_UPLOAD")]
        public string FenriRelUploadSourceNameUS {
            get {
                return ((string)(this["FenriRelUploadSourceNameUS"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_EU_SOURCE_ID")]
        public string FenriRelSourceIdEU {
            get {
                return ((string)(this["FenriRelSourceIdEU"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PARTNER_01_UPLOAD")]
        public string FenriRelUploadSourceNameEU {
            get {
                return ((string)(this["FenriRelUploadSourceNameEU"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FenriRelConfigured {
            get {
                return ((bool)(this["FenriRelConfigured"]));
            }
            set {
                this["FenriRelConfigured"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FenriRelEnabled {
            get {
                return ((bool)(this["FenriRelEnabled"]));
            }
            set {
                this["FenriRelEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FenriRelUserId {
            get {
                return ((string)(this["FenriRelUserId"]));
            }
            set {
                this["FenriRelUserId"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FenriRelPassword {
            get {
                return ((string)(this["FenriRelPassword"]));
            }
            set {
                this["FenriRelPassword"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int FenriRelServiceLocale {
            get {
                return ((int)(this["FenriRelServiceLocale"]));
            }
            set {
                this["FenriRelServiceLocale"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FenriRelLanguage {
            get {
                return ((string)(this["FenriRelLanguage"]));
            }
            set {
                this["FenriRelLanguage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FenriRelCountry {
            get {
                return ((string)(this["FenriRelCountry"]));
            }
            set {
                this["FenriRelCountry"] = value;
            }
        }
    }
}
