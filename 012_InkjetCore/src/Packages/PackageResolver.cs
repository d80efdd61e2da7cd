/*
 * Turns a package description into a live package. The type name is loaded by reflection, an
 * instance is created, and it is set up with the container given at construction. Any failure
 * along the way is logged and gives null instead of an exception.
 */
using System;

using Inkjet.Core;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Packages
{
    public class PackageResolver : IPackageResolver
    {
        private readonly IAiOContainer m_Container;

        public PackageResolver(IAiOContainer container)
        {
            m_Container = container;
        }
        #region IPackageResolver Members

        /// <summary>
        /// Exceptions from creation or from SetUp are logged and null is returned. A package whose
        /// SetUp throws is therefore discarded rather than returned half set up.
        /// </summary>
        public IPackage Resolve(PackageInfo packageInfo)
        {
            IPackage package = null;
            try
            {
                package = this.CreatePackage(packageInfo.Type);
                if (package != null)
                { package.SetUp(m_Container); }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, this);
            }

            return package;
        }

       

        #endregion

        #region Protected Methods

        /// <summary>
        /// Type.GetType finds assembly-qualified names, or names in the calling assembly and the
        /// core library, and returns null otherwise. The type needs a public parameterless
        /// constructor. A type that does not implement IPackage fails the cast, and Resolve catches
        /// that.
        /// </summary>
        protected virtual IPackage CreatePackage(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
            { return (IPackage)Activator.CreateInstance(type); }
            return null;
        }

        #endregion


        

    }
}
