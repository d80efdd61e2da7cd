/*
 * Copies the SpecificLCID value from Properties into
 * HKLM\Software\<CompanyNameAlias>\<ProductName>, under both ProductLanguage and SpecificLCID, and
 * creates the company and product keys if they are absent. It does nothing when Properties is null
 * or HKLM\Software cannot be opened.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Evdelix.Runtime;
using System.Management;
using Evdelix.Utilities;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    public class InstallFromWebSetLang
    {
        private IDictionary<string, object> properties;

        public IDictionary<string, object> Properties
        {
            get
            {
				return properties;
            }
            set
            {
				properties = value;
            }
        }

        public void Execute()
        {
			if(properties == null) return;

			// Read before the try block, so an exception from this lookup or from ToString reaches
			// the caller instead of being logged.
			string value = properties["SpecificLCID"].ToString();
			try
			{
				//HKLM/Software
				RegistryKey softKey = Registry.LocalMachine.OpenSubKey("Software", true);
				if (softKey == null) return;

                // CreateSubKey opens the key if it exists or creates it if not, with read-write
                // access to the subtree.
                RegistryKey companyKey = softKey.CreateSubKey(InstallData.Default.Properties["CompanyNameAlias"].ToString(), RegistryKeyPermissionCheck.ReadWriteSubTree);
				if (companyKey == null) return;


				RegistryKey productKey = companyKey.CreateSubKey(InstallData.Default.Properties[InstallContext.ProductName].ToString());
				if (productKey != null)
				{
					// The same LCID string is stored under two value names.
					productKey.SetValue("ProductLanguage", value);
                    productKey.SetValue("SpecificLCID", value);

					productKey.Close();
					companyKey.Close();
				}
			}
			catch (Exception ex)
			{
				Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
			}
        }
        public override string ToString()
        {
            return "InstallFromWebSetLang"; ;
        }
    }
}
