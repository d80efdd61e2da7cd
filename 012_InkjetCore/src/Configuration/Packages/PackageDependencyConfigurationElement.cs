/*
 * Configuration element for one package dependency. Its packageName attribute is required and
 * serves as the key, so collections of these elements identify entries by package name.
 */
using System.Configuration;

namespace Inkjet.Core.Configuration.Packages
{
    public class PackageDependencyConfigurationElement : ConfigurationElement
    {
        public PackageDependencyConfigurationElement() { }

        public PackageDependencyConfigurationElement(string packageName)
        {
            this["packageName"] = packageName;
        }

        [ConfigurationProperty("packageName", IsRequired = true, IsKey = true)]
        public string PackageName
        {
            get { return (string)this["packageName"]; }
            set { this["packageName"] = value; }
        }
    }
}
