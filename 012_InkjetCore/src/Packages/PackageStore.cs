namespace Inkjet.Core.Packages
{
    using System;
    using System.Collections.Generic;

    using Inkjet.Core.Properties;
    using Inkjet.Diagnostics.Logging;

    /// <summary>
    /// Holds package descriptions and turns a requested subset into a load order. Every addition
    /// goes through the notifying collection, so Validate runs once per added package.
    /// </summary>
    public class PackageStore : IPackageStore
    {
        /// <summary>
        /// Represents the collection of <see cref="PackageInfo">packages</see>.
        /// </summary>
        private readonly PackageInfoCollection m_Packages;

        public PackageStore()
        {
            // Subscribed before any package can be added, so no addition skips Validate.
            this.m_Packages = new PackageInfoCollection();
            this.m_Packages.CollectionChanged += this.PackageCollectionChanged;
        }

        /// <summary>
        /// Retrieves the package info of all packages.
        /// </summary>
        /// <returns>
        /// Retrieved packages.
        /// </returns>
        public IEnumerable<PackageInfo> GetPackages()
        {
            // Returns the live collection, not a copy. Enumerating it while packages are being
            // added makes the enumerator throw.
            return this.m_Packages;
        }

        /// <summary>
        /// Retrieves the package info of all predecessors of the specified package.
        /// </summary>
        /// <param name="packageInfo">The package info.</param>
        /// <returns>
        /// Retrieved package info collection.
        /// </returns>
        /// <exception cref="ArgumentNullException"><c>packageInfo</c> is <c>null</c></exception>
        public IEnumerable<PackageInfo> GetPredecessors(PackageInfo packageInfo)
        {
            if (packageInfo == null)
            {
                throw new ArgumentNullException("PackageInfo");
            }

            return this.OnGetPredecessors(packageInfo);
        }

        /// <summary>
        /// Retrieves the package info of all predecessor.
        /// </summary>
        /// <param name="packageInfo">The package info.</param>
        /// <returns>
        /// Retrieved package info collection.
        /// </returns>
        protected virtual IEnumerable<PackageInfo> OnGetPredecessors(PackageInfo packageInfo)
        {
            // Only predecessors present in the store are returned. A predecessor name with no
            // matching package is dropped without notice, and the result follows store order
            // rather than the order of Predecessors.
            var predecessors = new List<PackageInfo>();

            foreach (PackageInfo thepackage in this.GetPackages())
            {
                if (packageInfo.Predecessors.Contains(thepackage.Name))
                {
                    predecessors.Add(thepackage);
                }
            }

            return predecessors;
        }

        /// <summary>
        /// Retrieves the set of package infos of all packages, which is self-contained, that is all predecessors of each package is also contained.
        /// </summary>
        /// <param name="packageInfos">The collection of packages.</param>
        /// <returns>
        /// Retrieved packages.
        /// </returns>
        /// <exception cref="ArgumentNullException"><c>packageInfos</c> is <c>null</c>.</exception>
        /// <exception cref="DependencyNotFoundException"><c>packageInfos</c> dependency not found.</exception>
        /// <exception cref="CyclicDependencyException"><c>packageInfos</c> contains cyclic dependencies.</exception>
        public IEnumerable<PackageInfo> GetSelfContainedPredecessors(IEnumerable<PackageInfo> packageInfos)
        {
            if (packageInfos == null)
            {
                throw new ArgumentNullException("PackageInfos");
            }

            // Adds every transitive predecessor to the requested packages; Sort then puts the
            // result in dependency order.
            List<PackageInfo> selfContainedPackages = this.GetCompletePackages(packageInfos);

            // An empty closure yields null rather than an empty sequence, so callers must check
            // for null before enumerating.
            if (selfContainedPackages.Count == 0)
            {
                return null;
            }

            // Example: requesting [C], where C needs B and B needs A, gives the closure [C, B, A]
            // and the sorted result [A, B, C].
            return this.Sort(selfContainedPackages);
        }

        /// <summary>
        /// Gets the complete packages.
        /// </summary>
        /// <param name="packageInfos">The package infos.</param>
        /// <returns>Complete packages</returns>
        private List<PackageInfo> GetCompletePackages(IEnumerable<PackageInfo> packageInfos)
        {
            // Worklist closure. Each package is taken from the front, its stored predecessors not
            // yet seen are queued, and then it moves to the processed list.
            var processedPackages = new List<PackageInfo>();
            var unprocessedPackages = new List<PackageInfo>(packageInfos);

            while (unprocessedPackages.Count > 0)
            {
                PackageInfo packageInfo = unprocessedPackages[0];

                foreach (PackageInfo predecessor in this.GetPredecessors(packageInfo))
                {
                    // Checking both lists queues each predecessor at most once and lets the loop
                    // end even when predecessors form a cycle.
                    if (!processedPackages.Contains(predecessor) && !unprocessedPackages.Contains(predecessor))
                    {
                        unprocessedPackages.Add(predecessor);
                    }
                }

                // Removal comes after the predecessor scan because the scan must still see the
                // current package as unprocessed. Removing it first would let a package that lists
                // itself queue itself again.
                unprocessedPackages.RemoveAt(0);
                processedPackages.Add(packageInfo);
            }

            return processedPackages;
        }

        /// <summary>
        /// Sort the packages according to their predecessors.
        /// </summary>
        /// <param name="packages">The packages.</param>
        /// <returns>
        /// Sorted packages.
        /// </returns>
        private IEnumerable<PackageInfo> Sort(List<PackageInfo> packages)
        {
            // The solver returns names in dependency order; each name is mapped back to its
            // PackageInfo.
            string[] packageNames = SolveDependencies(packages);
            var sortedPackages = new List<PackageInfo>(packages.Count);

            foreach (string packageName in packageNames)
            {
                // Find returns the first match, so if two packages share a name only the first
                // appears. Solver names with no package are skipped.
                PackageInfo foundPackage = packages.Find(m => m.Name == packageName);

                if (foundPackage != null)
                {
                    sortedPackages.Add(foundPackage);
                }
            }

            return sortedPackages;
        }

        /// <summary>
        /// Based on the package info collection, solves the dependencies between those packages and returns the dependency tree of them. If there're cyclic dependencies, an exception
        /// will be raised.
        /// </summary>
        /// <param name="packages">The packages.</param>
        /// <returns>The dependency tree of the packages</returns>
        /// <exception cref="DependencyNotFoundException">There're some dependencies can not be found.</exception>
        /// <exception cref="CyclicDependencyException">There're cyclic dependencies.</exception>
        /// <remarks>
        /// If there're no packages, it returns an empty string array.
        /// </remarks>
        protected static string[] SolveDependencies(IEnumerable<PackageInfo> packages)
        {
            // Every predecessor name is handed to the solver, including names outside this set.
            // Exceptions from the solver propagate unchanged.
            var solver = new PackageDependencySolver();

            foreach (PackageInfo packageInfo in packages)
            {
                solver.AddPackage(packageInfo.Name);
                // Null Predecessors is treated as having no dependencies.
                if (packageInfo.Predecessors != null)
                {
                    foreach (string predecessor in packageInfo.Predecessors)
                    {
                        solver.AddDependency(packageInfo.Name, predecessor);
                    }
                }
            }

            // Solve is skipped for an empty set, and an empty array is returned instead.
            return solver.PackageCount > 0 ? solver.Solve() : new string[0];
        }

        /// <summary>
        /// Gets the package info collection container.
        /// </summary>
        /// <value>The package info collection container.</value>
        private PackageInfoCollection Items
        {
            get
            {
                return this.m_Packages;
            }
        }

        /// <summary>
        /// Adds the package information.
        /// </summary>
        /// <param name="packageInfo">The package information.</param>
        /// <returns>The package store itself</returns>
        public virtual IPackageStore AddPackage(PackageInfo packageInfo)
        {
            // Goes through the collection's Add, which raises CollectionChanged and so calls
            // Validate.
            this.Items.Add(packageInfo);
            return this;
        }

        /// <summary>
        /// Adds the package.
        /// </summary>
        /// <param name="packageType">Type of the package.</param>
        /// <param name="predecessors">The predecessors package.</param>
        /// <returns>The package store itself.</returns>
        public IPackageStore AddPackage(Type packageType, params string[] predecessors)
        {
            // Loading mode defaults to OnStart.
            return this.AddPackage(packageType, LoadingMode.OnStart, predecessors);
        }

        /// <summary>
        /// Adds the package.
        /// </summary>
        /// <param name="packageType">Type of the package.</param>
        /// <param name="loadingMode">The loading mode.</param>
        /// <param name="predecessors">The predecessors package.</param>
        /// <returns>The package store itself.</returns>
        public IPackageStore AddPackage(Type packageType, LoadingMode loadingMode, params string[] predecessors)
        {
            // The type's simple Name becomes the package name, so other packages must list it as a
            // predecessor by that simple name, without namespace.
            return this.AddPackage(packageType.Name, packageType.AssemblyQualifiedName, loadingMode, predecessors);
        }

        /// <summary>
        /// Adds the package.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="packageType">Type of the package.</param>
        /// <param name="predecessors">The predecessors package.</param>
        /// <returns>The package store itself.</returns>
        public IPackageStore AddPackage(string packageName, string packageType, params string[] predecessors)
        {
            // Loading mode defaults to OnStart.
            return this.AddPackage(packageName, packageType, LoadingMode.OnStart, predecessors);
        }

        /// <summary>
        /// Adds the package.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="packageType">Type of the package.</param>
        /// <param name="loadingMode">The loading mode.</param>
        /// <param name="predecessors">The predecessors package.</param>
        /// <returns>The package store itself.</returns>
        public IPackageStore AddPackage(string packageName, string packageType, LoadingMode loadingMode, params string[] predecessors)
        {
            return this.AddPackage(packageName, packageType, null, loadingMode, predecessors);
        }

        /// <summary>
        /// Adds the package.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="packageType">Type of the package.</param>
        /// <param name="path">The assembly path of the package.</param>
        /// <param name="loadingMode">The loading mode.</param>
        /// <param name="predecessors">The predecessors.</param>
        /// <returns>The package store itself.</returns>
        public IPackageStore AddPackage(string packageName, string packageType, string path, LoadingMode loadingMode, params string[] predecessors)
        {
            if (packageName == null)
            {
                throw new ArgumentNullException("packageName");
            }

            if (packageType == null)
            {
                throw new ArgumentNullException("packageType");
            }

            var packageInfo = new PackageInfo(packageName, packageType, path);

            foreach (string predecessor in predecessors)
            {
                packageInfo.Predecessors.Add(predecessor);
            }

            packageInfo.LoadingMode = loadingMode;

            packageInfo.Path = path;
            // Added only after every field is set, because the add triggers Validate, which an
            // override may use to inspect the package.
            this.m_Packages.Add(packageInfo);

            return this;
        }

        /// <summary>
        /// Validates all packages.
        /// </summary>
        public virtual void Validate()
        {
            // The base store performs no checks. Overrides run on each addition through
            // PackageCollectionChanged.
            this.Validated = true;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PackageStore"/> is validated.
        /// </summary>
        /// <value><c>true</c> if validated; otherwise, <c>false</c>.</value>
        public bool Validated
        {
            get;

            protected set;
        }

        /// <summary>
        /// Occurs when the package collection changes.
        /// </summary>
        /// <param name="sender">The collection.</param>
        /// <param name="e">The event data.</param>
        private void PackageCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.Validate();
        }

        /// <summary>
        /// Adds the packages.
        /// </summary>
        /// <param name="packageInfos">The package infos.</param>
        /// <returns>
        /// The package store itself.
        /// </returns>
        public IPackageStore AddPackages(IEnumerable<PackageInfo> packageInfos)
        {
            // Packages are added one by one, so Validate runs once per package rather than once
            // for the batch.
            foreach (PackageInfo packageInfo in packageInfos)
            {
                this.AddPackage(packageInfo);
            }

            return this;
        }
    }
}
