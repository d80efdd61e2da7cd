/*
 * Configuration section with three required, read-only attributes: an assembly path, a bool flag
 * and a root name. The section fails to load if any of them is absent.
 */
namespace Inkjet.Configuration.AiO
{
    using System.Configuration;
    
    public class ResourceConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("resourceAssemblyPath", IsRequired = true)]
        public string ResourceAssemblyPath
        {
            get
            {
                return (string)base["resourceAssemblyPath"];
            }
        }

        /// <summary>
        /// Parsed as a bool when the section loads, so text other than true or false fails the
        /// load.
        /// </summary>
        [ConfigurationProperty("isRelatedPath", IsRequired = true)]
        public bool IsRelatedPath
        {
            get
            {
                return (bool)base["isRelatedPath"];
            }
        }

        [ConfigurationProperty("resourceRootName", IsRequired = true)]
        public string ResourceRootName
        {
            get
            {
                return (string)base["resourceRootName"];
            }
        }
    }
}
