namespace Inkjet.PhotoBucket.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_API_KEY")]
        public string PhotoBucketApiKey {
            get {
                return ((string)(this["PhotoBucketApiKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_API_PRIVATE_KEY")]
        public string PhotoBucketApiPrivateiKey {
            get {
                return ((string)(this["PhotoBucketApiPrivateiKey"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PhotoBucketEnabled {
            get {
                return ((bool)(this["PhotoBucketEnabled"]));
            }
            set {
                this["PhotoBucketEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PhotoBucketToken {
            get {
                return ((string)(this["PhotoBucketToken"]));
            }
            set {
                this["PhotoBucketToken"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PhotoBucketTokenSecret {
            get {
                return ((string)(this["PhotoBucketTokenSecret"]));
            }
            set {
                this["PhotoBucketTokenSecret"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PhotoBucketUsername {
            get {
                return ((string)(this["PhotoBucketUsername"]));
            }
            set {
                this["PhotoBucketUsername"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PhotoBucketSubDomain {
            get {
                return ((string)(this["PhotoBucketSubDomain"]));
            }
            set {
                this["PhotoBucketSubDomain"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PhotoBucketUserHomeUrl {
            get {
                return ((string)(this["PhotoBucketUserHomeUrl"]));
            }
            set {
                this["PhotoBucketUserHomeUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PhotoBucketConfigured {
            get {
                return ((bool)(this["PhotoBucketConfigured"]));
            }
            set {
                this["PhotoBucketConfigured"] = value;
            }
        }
    }
}
