/*
 * Configuration collection of package dependency elements. Each entry is read from a child element
 * named "dependency" and is identified by its PackageName.
 */
namespace Inkjet.Core.Configuration.Packages
{
    using System;
    using System.Configuration;

    public class PackageDependencyCollection : ConfigurationElementCollection
    {
        public PackageDependencyCollection()
        {
        }

        /// <summary>
        /// Builds the collection in code instead of parsing it. A null array throws
        /// ArgumentNullException. Otherwise elements are added through BaseAdd in array order.
        /// </summary>
        public PackageDependencyCollection(PackageDependencyConfigurationElement[] dependencies)
        {
            if (dependencies == null)
            {
                throw new ArgumentNullException("dependencies");
            }

            foreach(var dependency in dependencies)
            {
                this.BaseAdd(dependency);
            }
        }
        /// <summary>
        /// BasicMap means the section lists plain "dependency" entries, with no add, remove or
        /// clear directives.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        protected override string ElementName
        {
            get
            {
                return "dependency";
            }
        }

        public PackageDependencyConfigurationElement this[int index]
        {
            get
            {
                // The cast needs every stored element to be a
                // PackageDependencyConfigurationElement. CreateNewElement and the constructor only
                // ever add that type.
                return (PackageDependencyConfigurationElement)base.BaseGet(index);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PackageDependencyConfigurationElement();
        }

        /// <summary>
        /// The configuration system keys each entry by PackageName, so lookups and merges compare
        /// package names.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PackageDependencyConfigurationElement)element).PackageName;
        }
    }
}
