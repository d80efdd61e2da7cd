namespace Inkjet.Core.Packages
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Security.Policy;

    /// <summary>
    /// Represents a provider which found packages in specified directory.
    /// </summary>
    public class DirectoryPackageProvider : IPackageProvider
    {
        #region Properties
        /// <summary>
        /// Gets or sets the specified directory.
        /// </summary>
        public string Path { get; set; }
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryPackageProvider"/> class.
        /// </summary>
        /// <param name="packageStore">The package store.</param>
        public DirectoryPackageProvider(IPackageStore packageStore)
        {
            if (packageStore == null)
            {
                throw new ArgumentNullException();
            }

            this.m_PackageStore = packageStore;
        }

        /// <summary>
        /// The package store.
        /// </summary>
        private readonly IPackageStore m_PackageStore;
        #endregion

        #region Implementation of IPackageProvider
        /// <summary>
        /// Run the provider.
        /// </summary>
        public void Run()
        {
            this.DoRun();
        }
        #endregion

        /// <summary>
        /// Does the run.
        /// </summary>
        protected virtual void DoRun()
        {
            // A missing or nonexistent directory throws before any domain is created.
            if (string.IsNullOrEmpty(this.Path) || !Directory.Exists(this.Path))
            {
                throw new InvalidOperationException();
            }

            // Packages are inspected in a child domain, which is always unloaded in finally so
            // loaded assemblies do not stay in this process.
            var proxyDomain = this.BuildChildDomain(AppDomain.CurrentDomain);
            try
            {
                var asss = new List<string>();
                foreach (var item in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Dynamic (AssemblyBuilder) assemblies, and any assembly without a location, are
                    // skipped: there is no file to load.
                    if (!(item is System.Reflection.Emit.AssemblyBuilder) && !string.IsNullOrEmpty(item.Location))
                    {
                        asss.Add(item.Location);
                    }
                }

                var loaderType = typeof(PackageInfoLoader);
                if (loaderType.Assembly != null)
                {
                    // The loader is created in the child domain and used through a proxy.
                    var loader = (PackageInfoLoader)proxyDomain.CreateInstanceFrom(
                                        loaderType.Assembly.Location, 
                                        loaderType.FullName).Unwrap();
                    loader.LoadAssemblies(asss);
                    this.m_PackageStore.AddPackages(
                        loader.GetPackageInfos(this.Path));
                }
            }
            finally
            {
                AppDomain.Unload(proxyDomain);
            }
        }

        /// <summary>
        /// Builds a child domain.
        /// </summary>
        /// <param name="parentDomain">The parent domain.</param>
        /// <returns>A domain builded successfully.</returns>
        protected virtual AppDomain BuildChildDomain(AppDomain parentDomain)
        {
            // The child domain reuses the parent's evidence and setup, so it probes the same base
            // paths.
            return AppDomain.CreateDomain("PackageProvider", new Evidence(parentDomain.Evidence), parentDomain.SetupInformation);
        }
    }
}
