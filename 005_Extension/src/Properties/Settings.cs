/*
 * Gives read-only, typed access to application-scoped installer settings. Each property reads its
 * entry from the settings store by name and casts it. When no configuration overrides an entry,
 * the value comes from its DefaultSettingValue attribute.
 */
namespace Extension.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator"+@"", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// The single shared instance is wrapped by ApplicationSettingsBase.Synchronized, so access
        /// through Default is synchronized across threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// The properties below have getters only, because application-scoped settings are not
        /// written at run time through this class.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The default is XML for an ArrayOfString, which is deserialized into a StringCollection
        /// of eight user-information field names, FirstName through Address2.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>FirstName</string>
  <string>LastName</string>
  <string>Email</string>
  <string>City</string>
  <string>PostalCode</string>
  <string>RegistrationLevel</string>
  <string>Address1</string>
  <string>Address2</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection UserInfoFields {
            get {
                // Each getter looks up its value by a string that must match the property name. If
                // the two differ, the indexer throws because no such setting is defined.
                return ((global::System.Collections.Specialized.StringCollection)(this["UserInfoFields"]));
            }
        }
        
        /// <summary>
        /// In a regular string literal \\ is a single backslash, so the default is a relative path
        /// of two folder segments.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Quavilor Inkjet\\Installer")]
        public string FolderDataVelneto {
            get {
                return ((string)(this["FolderDataVelneto"]));
            }
        }
        
        /// <summary>
        /// A single folder name with no separators.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Registration")]
        public string FolderDataRegistration {
            get {
                return ((string)(this["FolderDataRegistration"]));
            }
        }
        
        /// <summary>
        /// A file name only; the folder it lives in is not part of this setting.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DataStore.db")]
        public string FileDataStore {
            get {
                return ((string)(this["FileDataStore"]));
            }
        }
        
        /// <summary>
        /// The default is an absolute HTTP URL, not a relative path.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.vendor.example/prodreg/ProductRegistrationServlet")]
        public string RegistrationURL {
            get {
                return ((string)(this["RegistrationURL"]));
            }
        }
        
        /// <summary>
        /// Holds a job name, not a path or a command.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Quavilor AiO Scheduled Maintenance")]
        public string StatisticsCollectionJobName {
            get {
                return ((string)(this["StatisticsCollectionJobName"]));
            }
        }
        
        /// <summary>
        /// An executable file name without a folder.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Quavilor.statistics.exe")]
        public string StatisticsCollectionApp {
            get {
                return ((string)(this["StatisticsCollectionApp"]));
            }
        }
        
        /// <summary>
        /// Holds the same text as the StatisticsCollection property key that StatisticsCollector
        /// reads.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("StatisticsCollection")]
        public string StatisticsCollectionFlag {
            get {
                return ((string)(this["StatisticsCollectionFlag"]));
            }
        }
        
        /// <summary>
        /// After escape processing this is a relative path with one backslash.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AiO\\Center")]
        public string StatisticsCollectionPath {
            get {
                return ((string)(this["StatisticsCollectionPath"]));
            }
        }
        
        /// <summary>
        /// A DLL file name without a folder.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Registration.dll")]
        public string RegistrationDLL {
            get {
                return ((string)(this["RegistrationDLL"]));
            }
        }
        
        /// <summary>
        /// A task name kept separate from RegistrationRunOnceTask below.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AiO Home Center Registration Remind Task")]
        public string RegistrationRemindTask {
            get {
                return ((string)(this["RegistrationRemindTask"]));
            }
        }
        
        /// <summary>
        /// The leading space is part of the default value and is kept as written.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(" _RegistrationOfferSilence@16")]
        public string RegistrationDLLArgs {
            get {
                return ((string)(this["RegistrationDLLArgs"]));
            }
        }
        
        /// <summary>
        /// An executable file name without a folder.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Registration.exe")]
        public string RegistrationExe {
            get {
                return ((string)(this["RegistrationExe"]));
            }
        }
        
        /// <summary>
        /// A task name that differs from RegistrationRemindTask only in its wording.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AiO Home Center Registration RunOnce Task")]
        public string RegistrationRunOnceTask {
            get {
                return ((string)(this["RegistrationRunOnceTask"]));
            }
        }
        
        /// <summary>
        /// The default is a list of three "number=model" strings; splitting on '=' is left to
        /// whoever reads the collection.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>1=CJX-1000</string>
  <string>2=CJX-1050W</string>
  <string>3=CJX-2000FW</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection PrinterMap {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["PrinterMap"]));
            }
        }
    }
}
