namespace Inkjet.Scanning.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("<devicelist><device><usb><vid>{0}</vid><pid>{1}</pid><sn>{2}</sn></usb></device></d" +
            "evicelist>")]
        public string TwainUSBDevice {
            get {
                return ((string)(this["TwainUSBDevice"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<devicelist><device><service><vid>{0}</vid><pid>{1}</pid><usb_SN>{2}</usb_SN><servic" +
            "e_name>{3}</service_name></service></device></devicelist>")]
        public string TwainNetworkDevice {
            get {
                return ((string)(this["TwainNetworkDevice"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("KDS_EXACTMATCHUNICODE")]
        public string TwainEnvironVarName {
            get {
                return ((string)(this["TwainEnvironVarName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Northwind Devices Inc.")]
        public string Manufacturer {
            get {
                return ((string)(this["Manufacturer"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Digital Science")]
        public string ProductFamily {
            get {
                return ((string)(this["ProductFamily"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseEnumeration {
            get {
                return ((bool)(this["UseEnumeration"]));
            }
        }
    }
}
