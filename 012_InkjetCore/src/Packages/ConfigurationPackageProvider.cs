/*
 * Registers package descriptions from the appCore configuration section with the package store.
 * For each configured package, DoLoad skips it when an assembly with the same simple name is
 * already loaded. Otherwise it loads the file from the folder holding this assembly and reads the
 * PackageAttribute of the matching IPackage implementation, giving a PackageInfo with loading
 * mode, categories and dependencies. While DoLoad runs, OnReflectionOnlyResolve is attached to
 * AssemblyResolve so dependencies can be found in that same folder. PackageInterfaceType supplies
 * and caches the IPackage type used for the scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Inkjet.Core.Configuration;
using Inkjet.Core.Configuration.Packages;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Packages
{
    public class ConfigurationPackageProvider : PackageProvider
    {
        public const string ProviderName = "ConfigurationPackageProvider";

        private readonly object m_ObjectLock = new object();
        /// <summary>
        /// Set while OnReflectionOnlyResolve is inside Assembly.Load, and read or written only
        /// under m_ObjectLock.
        /// </summary>
        private bool m_AssemblyResolving;

        private Type m_PackageInterfaceType;

        public ConfigurationPackageProvider(IPackageStore packageStore) : base(packageStore)
        {
        }

        protected override void DoLoad()
        {
            AppCoreConfigurationSection appCoreSection = null;
            try
            {
                // A failure to read the section is logged and rethrown, so DoLoad stops. A null
                // result, or a section of another type, is only logged further down.
                appCoreSection = Inkjet.Configuration.ConfigurationManager.GetSection("appCore") as AppCoreConfigurationSection;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "appCore", LogType.Error, this);
                throw ex;
            }
            // Location is the file path of this assembly, so Parent yields its folder; package
            // paths and dependency DLLs are resolved against it.
            var directory = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);
            directory = directory.Parent;
            ResolveEventHandler handler = (sender, args) => OnReflectionOnlyResolve(args, directory);

            // The handler is removed again as the last step of DoLoad.
            AppDomain.CurrentDomain.AssemblyResolve += handler;
            // These are declared outside the loop. Both the loading mode and the categories are
            // reset after each use.
            var loadingMode = 0;
            IList<CustomAttributeTypedArgument> categories = null;

            if (appCoreSection != null)
            {
                PackageConfigurationElementCollection packages = appCoreSection.Packages;
                foreach (PackageElement packageElement in packages)
                {
                    var isAssemblyLoaded = false;
                    var appDomainAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (Assembly asm in appDomainAssemblies)
                    {
                        var simpleName = asm.FullName.Substring(0, asm.FullName.IndexOf(","));
                        if (String.Equals(simpleName, packageElement.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            isAssemblyLoaded = true;
                            break;
                        }
                    }
                    if (!isAssemblyLoaded)
                    {
                        Assembly assembly = null;
                        // packageElement.Path is joined to the assembly folder, and an absolute
                        // Path replaces the folder. A file that fails to load is logged at debug
                        // level and gets no PackageInfo.
                        var packageFileName = Path.Combine(directory.FullName, packageElement.Path);
                        try
                        {
                            assembly = Assembly.LoadFrom(packageFileName);
                        }
                        catch (Exception e)
                        {
                            LoggerManager.Write(e, packageFileName, LogType.Debug, this);
                            continue;
                        }
                        var types = assembly.GetExportedTypes();
                        // A type qualifies when it implements PackageInterfaceType, is neither
                        // abstract nor the interface itself, and, if packageElement.Type is set,
                        // its trimmed part before the first comma equals the type's FullName, so
                        // "Foo.Bar, Foo.Core" selects Foo.Bar.
                        foreach (Type type in types)
                        {
                            // Only the configured type's attribute counts, since one assembly may hold
                            // several packages.
                            if (type != PackageInterfaceType && !type.IsAbstract && PackageInterfaceType.IsAssignableFrom(type)
                                && (packageElement.Type == null || packageElement.Type.Split(',')[0].Trim() == type.FullName))
                            {
                                // CustomAttributeData gives the attribute's arguments without
                                // constructing it, and PackageAttribute is recognized by full
                                // name; when several types qualify, later values overwrite earlier
                                // ones.
                                var customAttributes = CustomAttributeData.GetCustomAttributes(type);
                                foreach (CustomAttributeData attributeData in customAttributes)
                                {
                                    if (attributeData.Constructor.DeclaringType.FullName == typeof(PackageAttribute).FullName)
                                    {
                                        foreach (var namedArgument in attributeData.NamedArguments)
                                        {
                                            switch (namedArgument.MemberInfo.Name)
                                            {
                                                case "LoadingMode":
                                                    loadingMode = (int)namedArgument.TypedValue.Value;
                                                    break;
                                                case "BelongToCategories":
                                                    categories = namedArgument.TypedValue.Value as IList<CustomAttributeTypedArgument>;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        var packageCategories = new List<Categories>();
                        if (categories != null)
                        {
                            foreach (CustomAttributeTypedArgument item in categories)
                            {
                                // Each category value is cast straight to the Categories enum;
                                // without a BelongToCategories argument the array stays empty.
                                packageCategories.Add((Categories)item.Value);
                            }
                            categories = null;
                        }
                        var packageInfo = new PackageInfo(packageElement.Name, packageElement.Type, packageFileName)
                        {
                            LoadingMode = (LoadingMode)loadingMode,
                            BelongToCategories = packageCategories.ToArray()
                        };
                        loadingMode = 0;
                        if (packageElement.Dependencies.Count > 0)
                        {
                            foreach (PackageDependencyConfigurationElement item in packageElement.Dependencies)
                            {
                                packageInfo.Predecessors.Add(item.PackageName);
                            }
                        }
                        this.PackageStore.AddPackage(packageInfo);
                    }
                }
            }
            else
            {
                LoggerManager.Write("Can not get the [appCore->packages] configuration", LogType.Debug, LogCategory.Normal, this);
            }
            AppDomain.CurrentDomain.AssemblyResolve -= handler;
        }

        private Type PackageInterfaceType
        {
            get
            {
                // IPackage is found by matching its assembly's full name among the loaded
                // assemblies, and the type is cached once found, so later calls skip the search.
                if (m_PackageInterfaceType == null)
                {
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (var asm in assemblies)
                    {
                        if (asm.FullName == typeof(IPackage).Assembly.FullName)
                        {
                            m_PackageInterfaceType = asm.GetType(typeof(IPackage).FullName);
                            break;
                        }
                    }
                }
                return m_PackageInterfaceType;
            }
        }

        private Assembly OnReflectionOnlyResolve(ResolveEventArgs args, DirectoryInfo directory)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (String.Equals(asm.FullName, args.Name, StringComparison.OrdinalIgnoreCase))
                    return asm;
            }
            bool assemblyResolving;
            lock (m_ObjectLock)
            {
                assemblyResolving = m_AssemblyResolving;
            }
            // The flag keeps a nested resolve, raised because Assembly.Load itself cannot find a
            // name, from calling Load again and re-entering this handler without end. A nested
            // call goes straight to the file probe below.
            if (!assemblyResolving)
            {
                lock (m_ObjectLock)
                {
                    m_AssemblyResolving = true;
                }
                try
                {
                    var asm = Assembly.Load(args.Name);
                    if (asm != null)
                        return asm;
                }
                catch (Exception ex)
                {
                    // A failed load is logged and falls through to the file probe, and the finally
                    // clears the flag in every case.
                    LoggerManager.Default.WriteException(ex, LogType.Error, this);
                }
                finally
                {
                    lock (m_ObjectLock)
                    {
                        m_AssemblyResolving = false;
                    }
                }
            }
            var shortAssemblyName = new AssemblyName(args.Name);
            string dependentAssemblyFilename = Path.Combine(directory.FullName, shortAssemblyName.Name + ".dll");
            if (File.Exists(dependentAssemblyFilename))
            {

                return Assembly.LoadFile(dependentAssemblyFilename);
            }
            else
            {
                var error = String.Format("Can not find the file {0}", dependentAssemblyFilename);
                LoggerManager.Write(error, LogType.Debug, LogCategory.Normal, this);
                return null;
            }

        }


        /// <summary>
        /// Builds a file URI from the absolute form of filePath; the empty host makes it a local
        /// file URI.
        /// </summary>
        private static string GetFileAbsoluteUri(string filePath)
        {
            UriBuilder builder = new UriBuilder();
            builder.Host = string.Empty;
            builder.Scheme = Uri.UriSchemeFile;
            builder.Path = Path.GetFullPath(filePath);
            Uri uri = builder.Uri;
            return uri.ToString();
        }
    }
}
