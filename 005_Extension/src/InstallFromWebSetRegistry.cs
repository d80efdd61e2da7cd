/*
 * Writes install property values under HKLM\SOFTWARE\Quavilor Inkjet\Web Install Property so a web
 * install can pick them up, then sets SkipToWebInstall. The list of items comes from
 * WebInstallProperty.xml in the manifest folder, or from the built-in default list when that file
 * is missing. Each item pairs a registry name, a property name and an access mode. Failures are
 * logged.
 */
namespace Extension
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using Microsoft.Win32;

    using Evdelix.Utilities;
    using Evdelix.Runtime;
    using Evdelix.Runtime.Registration.Registry;
    using Evdelix.Runtime.Serializable;
    using Inkjet.Diagnostics.ExceptionHandling;

    /// <summary>
    /// Save installing settings from server.
    /// </summary>
    public class InstallFromWebSetRegistry
    {
        #region Fields

        private IDictionary<string, object> properties;

        #endregion

        #region Properties

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        #endregion

        /// <summary>
        /// Execute action..
        /// </summary>
        public void Execute()
        {
            // Properties must be assigned first. With none assigned, nothing is written.
            if (properties == null) { return; }

            try
            {
                // CreateSubKey opens the key or creates it. Under HKLM this needs write rights;
                // without them it throws and the error is logged.
                RegistryKey TopKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Quavilor Inkjet");
                if (TopKey == null) { return; }

                RegistryKey InstallerKey = TopKey.CreateSubKey("Web Install Property");
                if (InstallerKey == null) { return; }

                string installDataFolder = (string)properties[InstallContext.MANIFESTDIR];
                string xmlFile = Path.Combine(installDataFolder, "WebInstallProperty.xml");

                // Set before the item loop, so an item naming PreviousCDLocation writes the
                // manifest folder.
                properties["PreviousCDLocation"] = properties[InstallContext.MANIFESTDIR];

                List<WebInstallKeyItem> items;
                WebInstallXmlParse xmlItems = new WebInstallXmlParse();
                WebInstallItemDefaultList defaultItems = new WebInstallItemDefaultList();
                if (File.Exists(xmlFile))
                {
                    xmlItems.Deserialize(xmlFile);
                    items = xmlItems.WebInstallKeyList;
                }
                else
                {
                    items = defaultItems.DefaultList;
                }

                string regKeyName;
                string propertyName;
                foreach (WebInstallKeyItem it in items)
                {
                    regKeyName = it.RegName;
                    propertyName = it.PropertyName;
                    // Items whose property is missing from the global install data are skipped.
                    // The value written is read from the Properties dictionary given to this
                    // action.
                    if (InstallData.Default.Properties.ContainsKey(propertyName))
                    {
                        // Items marked NONE are never written.
                        if (it.AccessMode != WebInstallAccessMode.NONE)
                        {
                            // Each value is stored as text through ToString, so the registry type
                            // is string.
                            InstallerKey.SetValue(regKeyName, properties[propertyName].ToString());
                        }
                    }
                }
                // A bool passed without a value kind is stored as the string "True", not as a
                // number.
                InstallerKey.SetValue("SkipToWebInstall", true);
                InstallerKey.Close();
                TopKey.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        public override string ToString()
        {
            return "InstallFromWebSetRegistry";
        }
    }
}
