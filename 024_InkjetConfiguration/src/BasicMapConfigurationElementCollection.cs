/*
 * Generic base for keyed map collections: it fixes the collection type to BasicMap, forwards the
 * child element name, and exposes index and key lookups over the protected BaseGet.
 */
namespace Inkjet.Configuration
{
    using System.Configuration;
    
    public abstract class BasicMapConfigurationElementCollection<ConfigurationElementType> : BaseConfigurationElementCollection<ConfigurationElementType>
        where ConfigurationElementType : ConfigurationElement, new()
    {
        public BasicMapConfigurationElementCollection(string elementName) : base(ConfigurationElementCollectionType.BasicMap, elementName)
        {
        }

        public ConfigurationElement BasicMapGetConfigurationElement(int index)
        {
            return BaseGet(index);
        }

        /// <summary>
        /// Returns null when no entry has the given key.
        /// </summary>
        public ConfigurationElement BasicMapGetConfigurationElement(object key)
        {
            return BaseGet(key);
        }
    }
}
