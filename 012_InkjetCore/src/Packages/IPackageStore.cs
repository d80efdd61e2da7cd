using System;
using System.Collections.Generic;

namespace Inkjet.Core.Packages
{
    /// <summary>
    /// Holds the package infos and answers which packages precede which.
    /// </summary>
    public interface IPackageStore
    {
        IEnumerable<PackageInfo> GetPackages();

        IEnumerable<PackageInfo> GetPredecessors(PackageInfo packageInfo);

        /// <summary>
        /// Takes a set of packages rather than one, unlike GetPredecessors.
        /// </summary>
        IEnumerable<PackageInfo> GetSelfContainedPredecessors(IEnumerable<PackageInfo> packageInfos);

        IPackageStore AddPackage(PackageInfo packageInfo);

        /// <summary>
        /// The predecessors are names of packages that precede this one.
        /// </summary>
        IPackageStore AddPackage(Type packageType, params string[] predecessors);

        IPackageStore AddPackage(Type packageType, LoadingMode loadingMode, params string[] predecessors);

        IPackageStore AddPackage(string packageName, string packageType, params string[] predecessors);

        IPackageStore AddPackage(string packageName, string packageType, LoadingMode loadingMode, params string[] predecessors);

        IPackageStore AddPackage(string packageName, string packageType, string path, LoadingMode loadingMode, params string[] predecessors);

        IPackageStore AddPackages(IEnumerable<PackageInfo> packageInfos);

        void Validate();

        /// <summary>
        /// Reports whether Validate has completed.
        /// </summary>
        bool Validated { get; }
    }
}
