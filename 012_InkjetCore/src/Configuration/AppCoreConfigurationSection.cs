/*
 * Exposes the application's configuration section. Its only property is the package list, read
 * from the "Packages" element into a collection keyed by package name.
 */
using System.Configuration;
using Inkjet.Configuration;
using Inkjet.Core.Configuration.Packages;

namespace Inkjet.Core.Configuration
{
    public class AppCoreConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppCoreConfigurationSection"/> class.
        /// </summary>
        public AppCoreConfigurationSection()
        {
            
        }

        [ConfigurationProperty("Packages", IsDefaultCollection = true, Options = ConfigurationPropertyOptions.None)]
        public PackageConfigurationElementCollection Packages
        {
            get
            {
                // Returns the collection that the configuration system built for this
                // attribute-declared property.
                return (PackageConfigurationElementCollection)base["Packages"];
            }
        }
    }
}
