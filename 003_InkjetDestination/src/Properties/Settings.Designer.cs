namespace Inkjet.Destination.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1200")]
        public int HighResolutionScanThreshold {
            get {
                return ((int)(this["HighResolutionScanThreshold"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Des_SaveFileNameDoc {
            get {
                return ((string)(this["Des_SaveFileNameDoc"]));
            }
            set {
                this["Des_SaveFileNameDoc"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Des_SaveFolderDoc {
            get {
                return ((string)(this["Des_SaveFolderDoc"]));
            }
            set {
                this["Des_SaveFolderDoc"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Des_SaveFileNamePic {
            get {
                return ((string)(this["Des_SaveFileNamePic"]));
            }
            set {
                this["Des_SaveFileNamePic"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Des_SaveFolderPic {
            get {
                return ((string)(this["Des_SaveFolderPic"]));
            }
            set {
                this["Des_SaveFolderPic"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FenriRelEnabled {
            get {
                return ((bool)(this["FenriRelEnabled"]));
            }
            set {
                this["FenriRelEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FenriRelConfigured {
            get {
                return ((bool)(this["FenriRelConfigured"]));
            }
            set {
                this["FenriRelConfigured"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FenriRelUserId {
            get {
                return ((string)(this["FenriRelUserId"]));
            }
            set {
                this["FenriRelUserId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FenriRelPassword {
            get {
                return ((string)(this["FenriRelPassword"]));
            }
            set {
                this["FenriRelPassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int FenriRelServiceLocale {
            get {
                return ((int)(this["FenriRelServiceLocale"]));
            }
            set {
                this["FenriRelServiceLocale"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FenriRelLanguage {
            get {
                return ((string)(this["FenriRelLanguage"]));
            }
            set {
                this["FenriRelLanguage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FenriRelCountry {
            get {
                return ((string)(this["FenriRelCountry"]));
            }
            set {
                this["FenriRelCountry"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.o" +
            "rg/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <st" +
            "ring>Placeholder</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection PreferApplications {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["PreferApplications"]));
            }
            set {
                this["PreferApplications"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("18")]
        public sbyte MaxApplicationListCount {
            get {
                return ((sbyte)(this["MaxApplicationListCount"]));
            }
            set {
                this["MaxApplicationListCount"] = value;
            }
        }
    }
}
