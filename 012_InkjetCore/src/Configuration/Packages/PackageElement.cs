/*
 * Describes one configured package as a configuration element. It has a required name, which the
 * owning collection uses as its key, plus a type, a path, a loading mode, categories and a nested
 * dependency collection. Each property reads and writes the base element's value store under its
 * attribute name.
 */
using System;
using System.Configuration;

namespace Inkjet.Core.Configuration.Packages
{
    /// <summary>
    /// 包
    /// </summary>
    public class PackageElement : ConfigurationElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackageElement"/> class.
        /// </summary>
        public PackageElement()
        {
        }

        /// <summary>
        /// Returns the name, so the element prints as its collection key.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

		/// <summary>
		/// 包名称
		/// </summary>
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)this["name"]; }
			set { this["name"] = value; }
		}

		/// <summary>
		/// 模块类型
		/// </summary>
		[ConfigurationProperty("type")]
		public string Type
		{
			get { return (string)this["type"]; }
			set { this["type"] = value; }
		}

		/// <summary>
		/// 模块路径，用于程序集加载
		/// </summary>
		[ConfigurationProperty("path")]
		public string Path
		{
			get { return (string)this["path"]; }
			set { this["path"] = value; }
        }

        [ConfigurationProperty("loadingMode")]
        public int LoadingMode
        {
            // The unboxing cast needs the stored value to be an int, as converted by the
            // configuration system from the "loadingMode" attribute.
            get { return (int)this["loadingMode"]; }
            set { this["loadingMode"] = value; }
        }

        [ConfigurationProperty("categories")]
        public string[] Categories
        {
            get { return (string[])this["categories"]; }
            set { this["categories"] = value; }
        }

        /// <summary>
        /// Gets the package dependencies.
        /// </summary>
        /// <value>The <see cref="PackageDependencyCollection"></see> of dependencies.</value>
        [ConfigurationProperty("dependencies", IsDefaultCollection = true, Options = ConfigurationPropertyOptions.None)]
        public PackageDependencyCollection Dependencies
        {
            get
            {
                // There is no setter, so callers only get the collection that the configuration
                // system created for "dependencies".
                return (PackageDependencyCollection)this["dependencies"];
            }
        }
    }
}
