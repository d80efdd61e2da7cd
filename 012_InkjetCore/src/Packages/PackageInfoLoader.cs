/*
 * Discovers packages by inspecting DLLs in the reflection-only context, so their types are
 * examined without running their code. As a MarshalByRefObject it can be created in another
 * AppDomain and called through a proxy. A caller first loads the assembly that defines IPackage
 * with LoadAssemblies, then calls GetPackageInfos. GetPackageInfos finds that reflection-only
 * IPackage type, scans a folder for DLLs not yet loaded and builds a PackageInfo for each concrete
 * implementation from its attribute data. Dependencies are found through a
 * ReflectionOnlyAssemblyResolve handler attached for the length of the scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Inkjet.Core.Packages
{
    internal class PackageInfoLoader : MarshalByRefObject
    {
        internal void LoadAssemblies(IEnumerable<string> assemblies)
        {
            foreach (var assemblyPath in assemblies)
            {
                try
                {
                    // Paths that do not exist are skipped quietly; other load errors, such as a
                    // file that is not an assembly, propagate to the caller.
                    Assembly.ReflectionOnlyLoadFrom(assemblyPath);
                }
                catch (FileNotFoundException ex)
                {
                }
            }
        }

        internal IEnumerable<PackageInfo> GetPackageInfos(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path);

            ResolveEventHandler handler = (sender, args) => OnReflectionOnlyResolve(args, directory);
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += handler;
            try
            {

            // Reflection-only types are distinct from the runtime's own, so the assignability test
            // must use the reflection-only copy of IPackage found here. If that assembly was not
            // loaded first, assembly stays null and GetType throws.
            Assembly assembly = null;
            var appdomainAssemblies = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies();
            foreach (var asm in appdomainAssemblies)
            {
                if (asm.FullName == typeof(IPackage).Assembly.FullName)
                {
                    assembly = asm;
                    break;
                }
            }
            var IPackageType = assembly.GetType(typeof(IPackage).FullName);
            // The list is filled completely before it is returned, so the whole scan happens while
            // the resolve handler is still attached.
            var packageInfos= GetNotLoadedPackageInfos(directory, IPackageType);

            return packageInfos;
            }
            finally
            {
                // The handler is detached from the domain even if the scan throws.
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= handler;
            }
        }




        /// <summary>
        /// A DLL whose file name, compared case-insensitively, matches an already reflection-loaded
        /// assembly is skipped, so each file is scanned at most once per domain. A file that is not
        /// a managed assembly is skipped as well.
        /// </summary>
        private IEnumerable<PackageInfo> GetNotLoadedPackageInfos(DirectoryInfo directory, Type IPackageType)
        {
            var packageInfos = new List<PackageInfo>();

            var appdomainAssemblies = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies();
            foreach (var file in directory.GetFiles("*.dll"))
            {
                var isLoaded = false;
                foreach (var asm in appdomainAssemblies)
                {
                    if (String.Compare(Path.GetFileName(asm.Location), file.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        isLoaded = true;
                        break;
                    }
                }
                if (!isLoaded)
                {
                    Assembly assembly;
                    try
                    {
                        assembly = Assembly.ReflectionOnlyLoadFrom(file.FullName);
                    }
                    catch (BadImageFormatException)
                    {
                        // A native DLL is not a package; the scan goes on with the next file.
                        continue;
                    }
                    var types = assembly.GetExportedTypes();
                    foreach (var type in types)
                    {
                        // Each exported, concrete implementation of the reflection-only IPackage
                        // yields one PackageInfo, so one DLL may give several.
                        if (type != IPackageType && !type.IsAbstract && IPackageType.IsAssignableFrom(type))
                        {
                            packageInfos.Add(CreatePackageInfo(type));
                        }
                    }
                }
            }

            return packageInfos;

        }

        private Assembly OnReflectionOnlyResolve(ResolveEventArgs args, DirectoryInfo directory)
        {
            // Resolution order is: an assembly already in the reflection-only context with this
            // full name, ignoring case; then ShortName.dll in the scanned folder; then
            // ReflectionOnlyLoad by full name, which throws if the runtime cannot find it.
            var loadedAssemblies = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies();

            foreach (var asm in loadedAssemblies)
            {
                if (String.Equals(asm.FullName, args.Name, StringComparison.OrdinalIgnoreCase))
                    return asm;
            }

            var shortAssemblyName = new AssemblyName(args.Name);
            string dependentAssemblyFilename = Path.Combine(directory.FullName, shortAssemblyName.Name + ".dll");
            if (File.Exists(dependentAssemblyFilename))
            {
                return Assembly.ReflectionOnlyLoadFrom(dependentAssemblyFilename);
            }
            else
            {
                return Assembly.ReflectionOnlyLoad(args.Name);
            }

        }

        private static PackageInfo CreatePackageInfo(Type type)
        {
            // The type's short name is the package name unless PackageAttribute sets Name;
            // LoadingMode stays 0 unless it is set.
            string packageName = type.Name;


            var predecessors = new List<string>();
            var loadingMode = 0;
            // Attributes are read as CustomAttributeData and matched by full name because
            // reflection-only attributes cannot be constructed.
            var customAttributes = CustomAttributeData.GetCustomAttributes(type);
            foreach (CustomAttributeData attributeData in customAttributes)
            {
                if (attributeData.Constructor.DeclaringType.FullName == typeof(PackageAttribute).FullName)
                {
                    foreach (var namedArgument in attributeData.NamedArguments)
                    {
                        switch (namedArgument.MemberInfo.Name)
                        {
                            case "Name":
                                packageName = (string)namedArgument.TypedValue.Value;
                                break;
                            case "LoadingMode":
                                loadingMode = (int)namedArgument.TypedValue.Value;
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (attributeData.Constructor.DeclaringType.FullName == typeof(PackageDependencyAttribute).FullName)
                {
                    // Each PackageDependencyAttribute contributes its first constructor argument
                    // as one predecessor name, in attribute order.
                    predecessors.Add((string)attributeData.ConstructorArguments[0].Value);
                }
            }
            // The package location is the assembly's CodeBase, given in URI form rather than as a
            // plain path.
            var packageInfo = new PackageInfo(packageName, type.AssemblyQualifiedName, type.Assembly.CodeBase)
            {
                LoadingMode = (LoadingMode)loadingMode,
            };

            foreach (var item in predecessors)
            {
                packageInfo.Predecessors.Add(item);
            }
            return packageInfo;
        }
    }
}
