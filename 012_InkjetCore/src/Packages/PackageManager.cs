namespace Inkjet.Core.Packages
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Threading;

    using Inkjet.Diagnostics.Logging;

    /// <summary>
    /// Moves packages through Ready, Loading, ReadyForResolving, Resolving and Resolved. A package
    /// is resolved only after every stored predecessor is Resolved.
    /// </summary>
    public class PackageManager : IPackageManager
    {
        /// <summary>
        /// Guards package state changes. It is acquired by polling with Application.DoEvents, so a
        /// UI-thread caller keeps pumping messages while it waits.
        /// </summary>
        private object m_objLock = new object();

        /// <summary>
        /// Represents the package store.
        /// </summary>
        private readonly IPackageStore m_PackageStore;

        /// <summary>
        /// Represents the package loader.
        /// </summary>
        private readonly IPackageLoader m_PackageLoader;

        /// <summary>
        /// Represents the package resolver.
        /// </summary>
        private readonly IPackageResolver m_PackageResolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageManager"/> class.
        /// </summary>
        /// <param name="packageStore">The package store.</param>
        /// <param name="packageResolver">The package resolver.</param>
        /// <param name="packageLoader">The package loader.</param>
        /// <exception cref="ArgumentNullException">One or more of the arguments passed in is null.</exception>
        public PackageManager(IPackageStore packageStore, IPackageResolver packageResolver, IPackageLoader packageLoader)
        {
            if (packageStore == null)
            {
                throw new ArgumentNullException();
            }

            if (packageResolver == null)
            {
                throw new ArgumentNullException();
            }

            if (packageLoader == null)
            {
                throw new ArgumentNullException();
            }

            this.m_PackageStore = packageStore;
            this.m_PackageResolver = packageResolver;
            this.m_PackageLoader = packageLoader;
        }

        #region IPackageManager Members

        public void StartUp()
        {
            System.Collections.Generic.IEnumerable<IPackageProvider> providers = ServiceLocator.Current.GetAllServices<IPackageProvider>();
            foreach (IPackageProvider provider in providers)
            {
                provider.Run();
            }

            // Startup packages are read from the store only after every provider has run.
            this.ResolveStartupPackages();
        }

        public void Run()
        {
            this.ResolveShellPackages();
        }

        /// <summary>
        /// Resolves the package specified by its name.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        public void ResolvePackage(string packageName)
        {
            // Matches by exact name only and adds no predecessors. The package resolves only once
            // its predecessors are already Resolved. An unknown name still runs a resolve pass.
            var packageGroup = new List<PackageInfo>(1);
            foreach (PackageInfo packageInfo in this.m_PackageStore.GetPackages())
            {
                if (packageInfo.Name == packageName)
                {
                    packageGroup.Add(packageInfo);
                }
            }

            this.ResolvePackages(packageGroup);
        }

        /// <summary>
        /// Resolves the package by category.
        /// </summary>
        /// <param name="categoryName">The category.</param>
        public void ResolvePackageByCategory(Categories categoryName)
        {
            // Monitor is re-entrant for the owning thread, so the nested ResolvePackages call
            // below acquires this lock immediately.
            while (!Monitor.TryEnter(m_objLock))
            {
                Application.DoEvents();
            }

            try
            {
                var packageGroup = new List<PackageInfo>(1);
                foreach (PackageInfo packageInfo in this.m_PackageStore.GetPackages())
                {
                    foreach (var ct in packageInfo.BelongToCategories)
                    {
                        if (ct == categoryName || categoryName == Categories.All)
                        {
                            packageGroup.Add(packageInfo);
                            // Stops at the first matching category, so each package is listed
                            // once.
                            break;
                        }
                    }
                }

                // Pulls in predecessors regardless of category and orders them; null here means
                // nothing matched.
                var selfContainedPackageGroup = this.m_PackageStore.GetSelfContainedPredecessors(packageGroup);
                this.ResolvePackages(selfContainedPackageGroup);
            }
            catch (Exception ex)
            {
                // Any failure, including dependency errors from the store, is logged as a warning
                // and not rethrown.
                LoggerManager.Write(ex.ToString(), LogLevel.Warn, LogCategory.AppLog, this);
            }
            finally
            {
                Monitor.Exit(m_objLock);
            }
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// Resolves the startup packages.
        /// </summary>
        private void ResolveStartupPackages()
        {
            IEnumerable<PackageInfo> startupPackages = this.GetStartupPackages();
            // The closure pulls in predecessors regardless of their loading mode.
            startupPackages = this.m_PackageStore.GetSelfContainedPredecessors(startupPackages);
            
            if (startupPackages != null)
            {
                this.ResolvePackages(startupPackages);
            }
        }

        /// <summary>
        /// Gets the startup packages.
        /// </summary>
        /// <returns>The packages loaded on start.</returns>
        private IEnumerable<PackageInfo> GetStartupPackages()
        {
            foreach (PackageInfo packageInfo in this.m_PackageStore.GetPackages())
            {
                if (packageInfo.LoadingMode == LoadingMode.OnStart)
                {
                    yield return packageInfo;
                }
            }
        }

        /// <summary>
        /// Resolves the shell packages.
        /// </summary>
        private void ResolveShellPackages()
        {
            IEnumerable<PackageInfo> startupPackages = this.GetShellPackages();
            startupPackages = this.m_PackageStore.GetSelfContainedPredecessors(startupPackages);
            
            if (startupPackages != null)
            {
                this.ResolvePackages(startupPackages);
            }
        }

        /// <summary>
        /// Gets the shell packages.
        /// </summary>
        /// <returns>The packages loaded with the shell.</returns>
        private IEnumerable<PackageInfo> GetShellPackages()
        {
            foreach (PackageInfo packageInfo in this.m_PackageStore.GetPackages())
            {
                if (packageInfo.LoadingMode == LoadingMode.OnShell)
                {
                    yield return packageInfo;
                }
            }
        }

        /// <summary>
        /// Resolves the packages.
        /// </summary>
        /// <param name="packages">The packages.</param>
        private void ResolvePackages(IEnumerable<PackageInfo> packages)
        {
            // Null arrives when the self-contained set was empty.
            if (packages == null)
            {
                return;
            }

            while (!Monitor.TryEnter(m_objLock))
            {
                Application.DoEvents();
            }

            try
            {
                foreach (PackageInfo packageInfo in packages)
                {
                    // Only Ready packages are started. Packages already loading or resolved are
                    // left alone, so repeating a call does not load a package twice.
                    if (packageInfo.State == PackageState.Ready)
                    {
                        if (this.PackageNeedsLoad(packageInfo))
                        {
                            this.LoadPackage(packageInfo);
                        }
                        else
                        {
                            packageInfo.State = PackageState.ReadyForResolving;
                        }
                    }
                }

                this.ResolveReadyPackages();
            }
            finally
            {
                Monitor.Exit(m_objLock);
            }
        }

        /// <summary>
        /// Packages the needs load.
        /// </summary>
        /// <param name="packageInfo">The package information.</param>
        /// <returns><c>true</c> if the package has to be loaded; otherwise, <c>false</c>.</returns>
        protected virtual bool PackageNeedsLoad(PackageInfo packageInfo)
        {
            if (packageInfo.State != PackageState.Ready)
            {
                return false;
            }

            //// try to get the type
            var type = Type.GetType(packageInfo.Type);
            // A type the runtime can already resolve from its name needs no loader call, and the
            // package goes straight to ReadyForResolving.
            bool found = type != null;

            //// if type is found -> load is not necessary
            if (found)
            {
                packageInfo.State = PackageState.ReadyForResolving;
            }

            return !found;
        }

        /// <summary>
        /// Loads the package.
        /// </summary>
        /// <param name="packageInfo">The package info.</param>
        private void LoadPackage(PackageInfo packageInfo)
        {
            // Set before Load, so a later ResolvePackages call does not start this package again
            // while the loader works.
            packageInfo.State = PackageState.Loading;
            this.m_PackageLoader.Load(packageInfo, this.OnPackageLoaded);
        }

        /// <summary>
        /// Resolves the ready packages.
        /// </summary>
        private void ResolveReadyPackages()
        {
            bool resolved = true;

            while (resolved)
            {
                resolved = false;

                //// resolve other packages (predecessors must be resolved before)
                foreach (PackageInfo packageInfo in this.m_PackageStore.GetPackages())
                {
                    if (packageInfo.State == PackageState.ReadyForResolving && this.ArePredecessorsResolved(packageInfo))
                    {
                        packageInfo.State = PackageState.Resolving;

                        // If Resolve throws, the package stays Resolving and the exception leaves
                        // this method.
                        this.m_PackageResolver.Resolve(packageInfo);

                        packageInfo.State = PackageState.Resolved;

                        resolved = true;
                        // The scan restarts after each resolution because a package earlier in
                        // store order may just have become eligible. Example: store order [B, A]
                        // with B needing A. Pass one resolves A, pass two resolves B, and pass
                        // three finds nothing and ends the loop.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether all predecessors of the specified package are resolved.
        /// </summary>
        /// <param name="packageInfo">The package information.</param>
        /// <returns><c>true</c> if all predecessors are resolved; otherwise, <c>false</c>.</returns>
        private bool ArePredecessorsResolved(PackageInfo packageInfo)
        {
            // Predecessor names with no stored package are not returned, so they never hold a
            // package back.
            IEnumerable<PackageInfo> predecessors = this.m_PackageStore.GetPredecessors(packageInfo);
            // Null is accepted from an overriding OnGetPredecessors and means there are no
            // predecessors.
            if (predecessors == null)
            {
                return true;
            }

            foreach (PackageInfo predecessor in predecessors)
            {
                if (predecessor.State != PackageState.Resolved)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Called when package has been loaded.
        /// </summary>
        /// <param name="packageInfo">The package info.</param>
        /// <param name="e">The exception raised while loading, if any.</param>
        private void OnPackageLoaded(PackageInfo packageInfo, Exception e)
        {
            if (e == null)
            {
                // On success the package joins the resolve pass. This callback does not take
                // m_objLock itself.
                packageInfo.State = PackageState.ReadyForResolving;

                this.OnResolvingReadyPackages();
            }
            else
            {
                this.OnPackageLoadError(packageInfo, e);
            }
        }

        /// <summary>
        /// Called when [resolving ready packages].
        /// </summary>
        protected virtual void OnResolvingReadyPackages()
        {
            this.ResolveReadyPackages();
        }

        /// <summary>
        /// Called when package load error occurs.
        /// </summary>
        /// <param name="packageInfo">The package information.</param>
        /// <param name="e">The exception.</param>
        protected virtual void OnPackageLoadError(PackageInfo packageInfo, Exception e)
        {
            // The default rethrows to the loader that invoked the callback; the package stays
            // Loading.
            throw e;
        }

        #endregion Member Methods
    }
}
