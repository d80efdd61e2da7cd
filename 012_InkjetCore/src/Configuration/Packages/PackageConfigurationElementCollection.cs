using System;
using Inkjet.Configuration;

namespace Inkjet.Core.Configuration.Packages
{
    public class PackageConfigurationElementCollection : BasicMapConfigurationElementCollection<PackageElement>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackageConfigurationElementCollection"/> class.
        /// </summary>
        public PackageConfigurationElementCollection()
            : base("package")
        {

        }

        /// <summary>
        /// Packages are keyed by their required name, so each name identifies one entry.
        /// </summary>
        protected override Object GetElementKey(PackageElement element)
        {
            return element.Name;
        }
    }
}
