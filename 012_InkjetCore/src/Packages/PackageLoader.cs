using System;
using System.IO;
using System.Reflection;

namespace Inkjet.Core.Packages
{
    /// <summary>
    /// Loads a package's assembly from its path and reports success or the failure to the
    /// callback.
    /// </summary>
    public class PackageLoader : IPackageLoader
    {
        public void Load(PackageInfo packageInfo, Action<PackageInfo, Exception> callback)
        {
            Exception error = null;
            try
            {
                if (string.IsNullOrEmpty(packageInfo.Path))
                {
                    throw new FileNotFoundException("The package has no path.", packageInfo.Name);
                }
                Assembly.LoadFrom(packageInfo.Path);
            }
            catch (Exception e)
            {
                error = e;
            }

            if (callback != null)
            {
                callback(packageInfo, error);
            }
        }
    }
}
