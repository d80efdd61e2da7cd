using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Evdelix.Download;
using Evdelix.Runtime;
using Evdelix.Runtime.Data;
using Evdelix.Snowplow;
using EVRERASelfUpdater;
using Microsoft.Win32;
using Xunit;
using File = System.IO.File;

namespace AiO.Tests
{
    /// <summary>
    /// Installer pieces as the engine runs them: custom actions created by name with the shared
    /// property bag, the self-updater's copy, the cleanup manifest and the download check.
    /// One class, so the tests never share the installer's global state at the same time.
    /// </summary>
    public class InstallerTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "InstallerTests_" + Guid.NewGuid().ToString("N"));

        public InstallerTests()
        {
            Directory.CreateDirectory(m_Dir);
            InstallData.Default.Properties.Clear();
            InstallData.Default.Product = new Product();
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        private static void RunAction(string name)
        {
            Type type = typeof(InstallData).Assembly.GetType("Extension." + name, true);
            object action = Activator.CreateInstance(type, true);
            if (type.GetProperty("Properties") != null)
            {
                type.GetProperty("Properties").SetValue(action, InstallData.Default.Properties, null);
            }
            type.GetMethod("Execute").Invoke(action, null);
        }

        private string MakeFile(string relativePath, string text)
        {
            string path = Path.Combine(m_Dir, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void UserGuidesOfTheInstallLanguageAreCopiedAndRemovedOnUninstall()
        {
            MakeFile("source/UserGuides/5100AiOPrinterUG_de.pdf", "guide");
            MakeFile("source/UserGuides/5100AiOPrinterUG_en-US.pdf", "guide");
            PropertyCollection p = InstallData.Default.Properties;
            p[InstallContext.SOURCETYPE] = SourceType.None;
            p[InstallContext.SourceDir] = Path.Combine(m_Dir, "source");
            p[InstallContext.TARGETDIR] = Path.Combine(m_Dir, "target");
            p[InstallContext.Programs] = Path.Combine(m_Dir, "programs");
            p[InstallContext.SpecificLCID] = "1031";
            p[InstallContext.Installed] = false;
            p[InstallContext.REINSTALL] = "";
            p[InstallContext.Update] = "false";
            p["MediaDifferentVersion"] = false;
            Feature guides = new Feature { Name = "User Guides" };
            guides.Components.Add(new Component { Name = "User Guides" });
            InstallData.Default.Product.Features.Add(guides);
            // Spelled as the action builds it (backslashes are folder separators under MONO_IOMAP=all).
            string help = Path.GetFullPath(Path.Combine(Path.Combine(m_Dir, "target"), "AiO\\Center\\Help\\"));
            string menu = Path.Combine(m_Dir, "programs/Quavilor Inkjet/Benutzerhandbuch");

            RunAction("CopyUGFiles");

            Assert.Equal(new[] { "5100AiOPrinterUG_de.pdf" }, Array.ConvertAll(Directory.GetFiles(help), Path.GetFileName));
            Assert.True(File.Exists(Path.Combine(menu, "Velneto AIO 5100.lnk")));

            p[InstallContext.Installed] = true;
            p[InstallContext.REMOVE] = "ALL";
            RunAction("CopyUGFiles");

            Assert.False(Directory.Exists(help));
            Assert.False(Directory.Exists(menu));
        }

        [Fact]
        public void On64BitSystemsOnlyTheFirstFileOfAComponentIsRepointed()
        {
            Feature feature = new Feature { Name = "Main" };
            Component first = new Component { Name = "Driver" };
            first.Files.Add(new Evdelix.Runtime.Data.File { Path = "x86\\drv.exe" });
            first.InstallCommand.Entry = first.UninstallCommand.Entry = "x86\\drv.exe";
            Component second = new Component { Name = "Tools" };
            second.Files.Add(new Evdelix.Runtime.Data.File { Path = "tools.exe" });
            second.Files.Add(new Evdelix.Runtime.Data.File { Path = "x86\\drv.exe" });
            second.InstallCommand.Entry = "tools.exe";
            feature.Components.Add(first);
            feature.Components.Add(second);
            InstallData.Default.Product.Features.Add(feature);
            InstallData.Default.Properties["x86\\drv.exe"] = "x64\\drv.exe";
            string old = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", m_Dir);
            try
            {
                RunAction("AdjustFor64Bits");
            }
            finally
            {
                Environment.SetEnvironmentVariable("ProgramFiles(x86)", old);
            }

            Assert.Equal("x64\\drv.exe", first.Files[0].Path);
            Assert.Equal("x64\\drv.exe", first.UninstallCommand.Entry);
            Assert.Equal("x86\\drv.exe", second.Files[1].Path);
            Assert.Equal("tools.exe", second.InstallCommand.Entry);
        }

        private void PrepareSelfUpdate(params string[] files)
        {
            SelfUpdater.SourceFolder = Path.Combine(m_Dir, "src");
            SelfUpdater.DestFolder = Path.Combine(m_Dir, "dest");
            SelfUpdater.ProductName = "QPM";
            SelfUpdater.Files = new List<string>(files);
            SelfUpdater.RemoveSource = false;
            SelfUpdater.LaunchWebInstaller = false;
            SelfUpdater.CheckServerRoot = null;
        }

        [Fact]
        public void SelfUpdateKeepsANewerInstalledFile()
        {
            // An older assembly in the package, a newer one installed under the same name.
            Directory.CreateDirectory(Path.Combine(m_Dir, "src"));
            Directory.CreateDirectory(Path.Combine(m_Dir, "dest"));
            string source = Path.Combine(m_Dir, "src/Extension.dll");
            string dest = Path.Combine(m_Dir, "dest/Extension.dll");
            File.Copy(typeof(FactAttribute).Assembly.Location, source);
            File.Copy(typeof(object).Assembly.Location, dest);
            MakeFile("src/Utilities.dll", "new utilities");
            PrepareSelfUpdate("Extension.dll", "Utilities.dll");

            SelfUpdater.ExecuteInternal();

            Assert.Equal(new FileInfo(typeof(object).Assembly.Location).Length, new FileInfo(dest).Length);
            Assert.Equal("new utilities", File.ReadAllText(Path.Combine(m_Dir, "dest/Utilities.dll")));
        }

        /// <summary>An assembly named Extension in the folder, whose version resource holds this text.</summary>
        private string VersionedFile(string folder, string fileVersion)
        {
            Directory.CreateDirectory(Path.Combine(m_Dir, folder));
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new System.Reflection.AssemblyName("Extension"), System.Reflection.Emit.AssemblyBuilderAccess.Save, Path.Combine(m_Dir, folder));
            builder.SetCustomAttribute(new System.Reflection.Emit.CustomAttributeBuilder(typeof(System.Reflection.AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { fileVersion }));
            builder.DefineDynamicModule("Extension", "Extension.dll");
            builder.DefineVersionInfoResource();
            builder.Save("Extension.dll");
            return Path.Combine(m_Dir, folder, "Extension.dll");
        }

        [Fact]
        public void SelfUpdateReplacesAnOlderFileWhoseVersionTextCarriesWords()
        {
            string source = VersionedFile("src", "2.0.0.0 (release build)");
            string dest = VersionedFile("dest", "1.0.0.0 (release build)");
            MakeFile("src/Utilities.dll", "new utilities");
            PrepareSelfUpdate("Extension.dll", "Utilities.dll");

            SelfUpdater.ExecuteInternal();

            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(dest));
            Assert.Equal("new utilities", File.ReadAllText(Path.Combine(m_Dir, "dest/Utilities.dll")));
        }

        [Fact]
        public void FailedSelfUpdateRestoresEveryCopiedFileIncludingSetup()
        {
            MakeFile("src/EvdelixMaster.exe", "new setup");
            MakeFile("src/Extension.dll", "new extension");
            MakeFile("src/sub/Late.dll", "late");
            MakeFile("dest/Setup.exe", "old setup");
            MakeFile("dest/Extension.dll", "old extension");
            MakeFile("dest/sub", "a file where the folder should be, so the last copy fails");
            PrepareSelfUpdate("EvdelixMaster.exe", "Extension.dll", "sub/Late.dll");

            SelfUpdater.ExecuteInternal();

            Assert.Equal("old setup", File.ReadAllText(Path.Combine(m_Dir, "dest/Setup.exe")));
            Assert.Equal("old extension", File.ReadAllText(Path.Combine(m_Dir, "dest/Extension.dll")));
        }

        [Fact]
        public void ManifestActionRunsOnlyWhenItsConditionHolds()
        {
            string key = @"SOFTWARE\InstallerTests\" + Path.GetFileName(m_Dir);
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
            {
                k.SetValue("Version", "4.1");
            }
            MakeFile("Snowfox.xml",
                "<Manifest Version='1' xmlns='http://www.velneto.com/tortaza/2008'><Product><Component Name='C' Priority='1'>" +
                "<Registry Key='HKCU\\" + key + "' Name='Version' Priority='1'><Action Condition='NOT Installed'>" +
                "<Command Name='GetValue' Result='OLD_VERSION' /></Action></Registry>" +
                "<Registry Key='HKCU\\" + key + "' Name='Version' Priority='2'><Action Condition='REMOVE = \"ALL\"'>" +
                "<Command Name='GetValue' Result='REMOVED_VERSION' /></Action></Registry>" +
                "</Component></Product></Manifest>");
            PropertyCollection p = InstallData.Default.Properties;
            p[InstallContext.MANIFESTDIR] = m_Dir;
            p[InstallContext.SystemFolder] = m_Dir;
            p[InstallContext.Installed] = false;
            p[InstallContext.REMOVE] = "";
            p["ShortCompanyName"] = "InstallerTests";
            p["TronProductName"] = "None";
            p["CompanyName"] = "InstallerTests";
            p[InstallContext.ProductName] = "None";
            InstallData.Default.Product.ProductVersion = "1";
            try
            {
                new SnowplowManager().BeginSnowplow("Snowfox.xml");
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }

            Assert.Equal("4.1", p["OLD_VERSION"]);
            Assert.Null(p["REMOVED_VERSION"]);
        }

        [Fact]
        public void WiFiSetupResultCrossesTheSharedMemory()
        {
            // InstallPrinterAction creates the mapping, the Wi-Fi utility writes, the action reads.
            string id = "InstallerTests" + Guid.NewGuid().ToString("N");
            using (var mapping = Evdelix.Utilities.ProcessCommunication.CreateMappedFile(id, 2048))
            {
                Assert.False(mapping.IsInvalid);
                Evdelix.Utilities.ProcessCommunication.WriteToMemoryMappedFile(id,
                    new Evdelix.Utilities.WirelessConfigResult { Cancelled = true, Reason = Evdelix.Utilities.ConfigReason.CancelButtonClicked });

                var result = (Evdelix.Utilities.WirelessConfigResult)Evdelix.Utilities.ProcessCommunication.ReadObjectFromMemoryMappedFile(id, typeof(Evdelix.Utilities.WirelessConfigResult));

                Assert.True(result.Cancelled);
                Assert.Equal(Evdelix.Utilities.ConfigReason.CancelButtonClicked, result.Reason);
            }
        }

        [Fact]
        public void AShorterStringOverwritesTheWholeTextInTheSharedMemory()
        {
            string id = "InstallerTests" + Guid.NewGuid().ToString("N");
            using (var mapping = Evdelix.Utilities.ProcessCommunication.CreateMappedFile(id, 64))
            {
                Evdelix.Utilities.ProcessCommunication.WriteToMemoryMappedFile(id, "a longer text");
                Evdelix.Utilities.ProcessCommunication.WriteToMemoryMappedFile(id, "short");

                Assert.Equal("short", Evdelix.Utilities.ProcessCommunication.ReadStringFromMemoryMappedFile(id));
            }
        }

        [Fact]
        public void DownloadedFileMustMatchItsMD5()
        {
            InstallData.Default.Properties["DownloadTempFolder"] = "InstallerTestsDownload";
            string cache = Path.Combine(Path.GetTempPath(), "InstallerTestsDownload");
            Directory.CreateDirectory(cache);
            string file = Path.Combine(cache, "Driver.cab");
            File.WriteAllText(file, "driver package");
            string md5;
            using (MD5 hash = MD5.Create())
            {
                md5 = BitConverter.ToString(hash.ComputeHash(File.ReadAllBytes(file))).Replace("-", "").ToLowerInvariant();
            }
            TortazaJob job = new TortazaJob { JobFileCollection = new TortazaJobFileCollection() };
            job.JobFileCollection.Add(new TortazaJobFile { Name = "Driver.cab", Path = "Driver.cab", MD5Value = md5 });

            Assert.True(DownloadChecker.ValidateFileMD5Value(job));
            File.AppendAllText(file, "!");
            Assert.False(DownloadChecker.ValidateFileMD5Value(job));
            File.Delete(file);
        }

        [Fact]
        public void ModifyRecordsTheChosenComponentsAndSwitchesTheInstallationType()
        {
            string product = @"SOFTWARE\InstallerTests\" + Path.GetFileName(m_Dir);
            Registry.LocalMachine.CreateSubKey(product + @"\AiO\HomeCenter").Close();
            Registry.LocalMachine.CreateSubKey(product + @"\AiO\OCR").SetValue("ComponentInstalled", 1);
            PropertyCollection p = InstallData.Default.Properties;
            p["CompanyName"] = "InstallerTests";
            p[InstallContext.ProductName] = Path.GetFileName(m_Dir);
            p["MainFeatureName"] = "AiO";
            p["MainComponentName"] = "HomeCenter";
            p["OCRComponentName"] = "OCR";
            p["IsHomeCenterSelected"] = "True";
            p["IsOCRSelected"] = "";
            p["IsLegacyDriverSelected"] = "";
            p["IsPrintManagerInstalled"] = false;
            p["IsOCRInstalled"] = false;
            p["HCUserSelection"] = "True";
            p["InstallationType"] = "Essential";
            try
            {
                RunAction("ModifyFinalize");
                Assert.Equal(1, Registry.LocalMachine.OpenSubKey(product + @"\AiO\HomeCenter").GetValue("ComponentInstalled"));
                Assert.Equal(0, Registry.LocalMachine.OpenSubKey(product + @"\AiO\OCR").GetValue("ComponentInstalled"));
                Assert.Equal("Full", Registry.LocalMachine.OpenSubKey(product).GetValue("InstallationType"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(product);
            }
        }

        [Fact]
        public void RegistrationReminderIsKeptOnlyForASoftwareUpdate()
        {
            string product = @"SOFTWARE\Quavilor Inkjet\" + Path.GetFileName(m_Dir);
            InstallData.Default.Properties[InstallContext.ProductName] = Path.GetFileName(m_Dir);
            try
            {
                foreach (string update in new[] { "true", "false" })
                {
                    Registry.LocalMachine.CreateSubKey(product).SetValue("RegistryRemind", 2);
                    InstallData.Default.Properties["Update"] = update;
                    RunAction("GetRegistryRemindValue");
                    Assert.Equal(2, InstallData.Default.Properties["RegistryRemindKey"]);
                    Assert.Equal(update == "true", Registry.LocalMachine.OpenSubKey(product).GetValue("RegistryRemind") != null);
                }
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(product);
            }
        }

        [Fact]
        public void RegistrationDataStoreIsKeptWhenTheProductHasNoKey()
        {
            string shortName = Path.GetFileName(m_Dir);
            string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), shortName, "Installer/Registration/DataStore.db");
            Directory.CreateDirectory(Path.GetDirectoryName(store));
            File.WriteAllText(store, "HASH\r\nKSN=SN0001\r\nProductName=Velneto AIO 5100\r\n");
            PropertyCollection p = InstallData.Default.Properties;
            p["CompanyName"] = "InstallerTests";
            p[InstallContext.ProductName] = shortName;
            p["ShortCompanyName"] = shortName;
            try
            {
                RunAction("CollectPrinterDataForRegistration");
                Assert.Equal(new[] { "HASH", "KSN=SN0001", "ProductName=Velneto AIO 5100" }, File.ReadAllLines(store));
            }
            finally
            {
                Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), shortName), true);
            }
        }

        /// <summary>The engine runs the service actions; the services are the stand-in manager's files.</summary>
        private string RunServiceActions(string properties, params string[] actions)
        {
            string services = Path.Combine(m_Dir, "services");
            Directory.CreateDirectory(services);
            File.WriteAllText(Path.Combine(services, "StiSvc"), "4");
            File.WriteAllText(Path.Combine(services, "Quavilor AiO Network Discovery Service"), "1");
            File.WriteAllText(Path.Combine(m_Dir, "props.txt"), properties);
            string bin = Path.GetDirectoryName(typeof(InstallData).Assembly.Location);
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("mono",
                "InstallerHost.exe \"" + Path.Combine(m_Dir, "props.txt") + "\" " + string.Join(" ", actions));
            start.WorkingDirectory = bin;
            start.UseShellExecute = false;
            start.EnvironmentVariables["AIO_SERVICES_DIR"] = services;
            using (System.Diagnostics.Process host = System.Diagnostics.Process.Start(start))
            {
                Assert.True(host.WaitForExit(60000));
            }
            return services;
        }

        [Fact]
        public void ServiceActionsStopWiaAndRestartTheDiscoveryServiceUnlessRemindedLater()
        {
            string services = RunServiceActions("ProductName=AiO\n", "WiaStopService", "RestartAiONetworkService");
            Assert.Equal("1", File.ReadAllText(Path.Combine(services, "StiSvc")).Trim());
            Assert.Equal("4", File.ReadAllText(Path.Combine(services, "Quavilor AiO Network Discovery Service")).Trim());

            services = RunServiceActions("RegistrationLevel=int:2\n", "RestartAiONetworkService");
            Assert.Equal("1", File.ReadAllText(Path.Combine(services, "Quavilor AiO Network Discovery Service")).Trim());
        }
    }
}
