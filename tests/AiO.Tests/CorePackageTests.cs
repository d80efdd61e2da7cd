using System;
using System.Collections.Generic;
using System.IO;
using Inkjet.Core;
using Inkjet.Core.Packages;
using Xunit;

namespace AiO.Tests
{
    /// <summary>Records the order in which the test packages are set up.</summary>
    public static class CorePackageLog
    {
        public static readonly List<string> SetUps = new List<string>();
    }

    [Package(Name = "CoreBasePackage", LoadingMode = LoadingMode.OnStart)]
    public class CoreBasePackage : IPackage
    {
        public void SetUp(IAiOContainer container) { CorePackageLog.SetUps.Add("CoreBasePackage"); }
    }

    [Package(Name = "CoreStartPackage", LoadingMode = PackageLoadingMode.EagerLoading)]
    public class CoreStartPackage : IPackage
    {
        public void SetUp(IAiOContainer container) { CorePackageLog.SetUps.Add("CoreStartPackage"); }
    }

    [Package(Name = "CoreShellPackage", LoadingMode = LoadingMode.OnShell, BelongToCategories = new[] { Categories.Media })]
    public class CoreShellPackage : IPackage
    {
        public void SetUp(IAiOContainer container) { CorePackageLog.SetUps.Add("CoreShellPackage"); }
    }

    [Package(Name = "CoreEditPackage", LoadingMode = LoadingMode.OnDemand, BelongToCategories = new[] { Categories.Workflow })]
    public class CoreEditPackage : IPackage
    {
        public void SetUp(IAiOContainer container) { CorePackageLog.SetUps.Add("CoreEditPackage"); }
    }

    [Package(Name = "CoreNamedPackage", LoadingMode = PackagesLoadingMode.Manually, BelongToCategories = new[] { Categories.SendTo })]
    public class CoreNamedPackage : IPackage
    {
        public void SetUp(IAiOContainer container) { CorePackageLog.SetUps.Add("CoreNamedPackage"); }
    }

    [Collection("ProductConfig")]
    public class CorePackageTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "core-packages-" + Guid.NewGuid().ToString("N"));

        public CorePackageTests()
        {
            Directory.CreateDirectory(m_Dir);
            CorePackageLog.SetUps.Clear();
        }

        public void Dispose()
        {
            Inkjet.Configuration.ConfigurationManager.ExePath = null;
            ServiceLocator.SetLocatorProvider(null);
            Directory.Delete(m_Dir, true);
        }

        private static string Package(string name, params string[] dependencies)
        {
            string xml = string.Format("<package name=\"{0}\" type=\"AiO.Tests.{0}, AiO.Tests\" path=\"{1}\">",
                name, typeof(CorePackageTests).Assembly.Location);
            xml += "<dependencies>";
            foreach (string dependency in dependencies)
            {
                xml += "<dependency packageName=\"" + dependency + "\"/>";
            }
            return xml + "</dependencies></package>";
        }

        /// <summary>
        /// Writes a program with an appCore section and loads its packages the way the headless
        /// programs do.
        /// </summary>
        private IAiOContainer StartProgram(params string[] packages)
        {
            string exe = Path.Combine(m_Dir, "Program.exe");
            File.WriteAllText(exe, "");
            File.WriteAllText(exe + ".config",
                "<?xml version=\"1.0\"?><configuration><configSections>" +
                "<section name=\"appCore\" type=\"Inkjet.Core.Configuration.AppCoreConfigurationSection, AiO\"/>" +
                "</configSections><appCore><Packages>" + string.Concat(packages) + "</Packages></appCore></configuration>");
            Inkjet.Configuration.ConfigurationManager.ExePath = exe;

            var container = new AiOContainer();
            container.Register<IServiceLocator>(new ServiceLocator(container));
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
            PackageUtility.LoadPackageResourceAndConfig(container);
            return container;
        }

        [Fact]
        public void LoadsConfiguredPackagesByModeNameAndCategoryWithDependenciesFirst()
        {
            IAiOContainer container = StartProgram(
                Package("CoreStartPackage", "CoreBasePackage"), Package("CoreBasePackage"),
                Package("CoreShellPackage"), Package("CoreEditPackage"), Package("CoreNamedPackage"));
            Assert.Equal(new[] { "CoreBasePackage", "CoreStartPackage" }, CorePackageLog.SetUps);

            var manager = container.Resolve<IPackageManager>();
            manager.Run();
            manager.ResolvePackageByCategory(Categories.Edit);
            manager.ResolvePackage("CoreNamedPackage");
            Assert.Equal(new[] { "CoreBasePackage", "CoreStartPackage", "CoreShellPackage", "CoreEditPackage", "CoreNamedPackage" },
                CorePackageLog.SetUps);
        }

        [Fact]
        public void AllCategoryResolvesEveryWaitingPackage()
        {
            IAiOContainer container = StartProgram(Package("CoreEditPackage"), Package("CoreNamedPackage"));
            container.Resolve<IPackageManager>().ResolvePackageByCategory(Categories.All);
            Assert.Equal(new[] { "CoreEditPackage", "CoreNamedPackage" }, CorePackageLog.SetUps);
        }

        [Fact]
        public void MissingDependencyIsReported()
        {
            Assert.Throws<DependencyNotFoundException>(() => StartProgram(Package("CoreStartPackage", "NotThere")));
            Assert.Empty(CorePackageLog.SetUps);
        }

        [Fact]
        public void FolderScanSkipsANativeDllAndFindsTheOtherPackages()
        {
            File.WriteAllBytes(Path.Combine(m_Dir, "native.dll"), new byte[] { 0x7F, (byte)'E', (byte)'L', (byte)'F', 2, 1, 1, 0 });
            File.Copy(typeof(CorePackageTests).Assembly.Location, Path.Combine(m_Dir, "plugin.dll"));
            var store = new PackageStore();
            new DirectoryPackageProvider(store) { Path = m_Dir }.Run();
            Assert.Contains(store.GetPackages(), p => p.Name == "CoreBasePackage");
        }

        [Fact]
        public void CyclicDependencyIsReported()
        {
            Assert.Throws<CyclicDependencyException>(() =>
                StartProgram(Package("CoreStartPackage", "CoreBasePackage"), Package("CoreBasePackage", "CoreStartPackage")));
        }
    }
}
