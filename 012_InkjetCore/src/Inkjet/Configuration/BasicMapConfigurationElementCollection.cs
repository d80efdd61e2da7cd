using System.Configuration;

namespace Inkjet.Configuration
{
    /// <summary>
    /// A BasicMap collection that makes the protected BaseGet lookups public, by index and by key.
    /// </summary>
    public abstract class BasicMapConfigurationElementCollection<ConfigurationElementType> : BaseConfigurationElementCollection<ConfigurationElementType> where ConfigurationElementType : ConfigurationElement, new()
    {
        public BasicMapConfigurationElementCollection(string elementName)
            : base(ConfigurationElementCollectionType.BasicMap, elementName)
        { }

        public ConfigurationElement BasicMapGetConfigurationElement(int index)
        {
            return BaseGet(index);
        }

        //
        // Summary:
        //     Returns an object that is the configuration element within the collection
        //     that has a specified key.
        //
        // Parameters:
        //   key:
        //     The key of the configuration element object.
        //
        // Returns:
        //     An object that is the configuration element in the collection that has the
        //     specified key.
        public ConfigurationElement BasicMapGetConfigurationElement(object key)
        {
            // An unknown key returns null rather than throwing.
            return BaseGet(key);
        }
    }
}
