namespace AiOPrinterTools.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String LastConnectedPrinter
        {
            get
            {
                return ((global::System.String)(this["LastConnectedPrinter"]));
            }
            set
            {
                this["LastConnectedPrinter"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1, -1")]
        public global::System.Drawing.Point ContainerFormLocation
        {
            get
            {
                return ((global::System.Drawing.Point)(this["ContainerFormLocation"]));
            }
            set
            {
                this["ContainerFormLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1, -1")]
        public global::System.Drawing.Size ContainerFormSize
        {
            get
            {
                return ((global::System.Drawing.Size)(this["ContainerFormSize"]));
            }
            set
            {
                this["ContainerFormSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsContainerFormMaximized
        {
            get
            {
                return ((bool)(this["IsContainerFormMaximized"]));
            }
            set
            {
                this["IsContainerFormMaximized"] = value;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Settings Application")]
        public global::System.String LogRegistryKeyName
        {
            get
            {
                return ((global::System.String)(this["LogRegistryKeyName"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Settings Application Log")]
        public global::System.String LogFileName
        {
            get
            {
                return ((global::System.String)(this["LogFileName"]));
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w" +
            "3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n " +
            " <string>Goya</string>\r\n  <string>Tiger</string>\r\n  <string>Cheetah</string>\r\n " +
            " <string>Puma</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection OldSettingsFamilyList
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["OldSettingsFamilyList"]));
            }
            set
            {
                this["OldSettingsFamilyList"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w" +
            "3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n " +
            " <string>CougarBobcat</string>\r\n  <string>Tron</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection NewSettingsFamilyList
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["NewSettingsFamilyList"]));
            }
            set
            {
                this["NewSettingsFamilyList"] = value;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("104")]
        public global::System.String ComponnetID
        {
            get
            {
                return ((global::System.String)(this["ComponnetID"]));
            }
        }
    }
}
