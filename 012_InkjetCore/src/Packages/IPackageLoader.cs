using System;

namespace Inkjet.Core.Packages
{
    /// <summary>
    /// Loads the assembly of a package and reports the outcome through the callback.
    /// </summary>
    public interface IPackageLoader
    {
        void Load(PackageInfo packageInfo, Action<PackageInfo, Exception> callback);
    }
}
