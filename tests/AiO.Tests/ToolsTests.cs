using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Essentials.Package;
using System.Collections.Generic;
using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Workflow;
using Inkjet.Core.Regions;
using Inkjet.Core.Settings;
using Inkjet.HomeCenter.Workflow;
using FileOperator = Essentials.Package.FileOperator;
using GetApplicationsForm = Inkjet.Tools.GetApplicationsForm;
using PreferredApplicationsHelper = Inkjet.IO.PreferredApplicationsHelper;
using Microsoft.Win32;
using Inkjet.Hardware;
using DeviceSettings = Inkjet.DeviceSettings.DeviceSettings;
using ManualResetEvent = System.Threading.ManualResetEvent;
using ScanSettingsToFile = Inkjet.DeviceSettings.ScanSettingsToFile;
using Inkjet.Tools;
using Xunit;

namespace AiO.Tests
{
    /// <summary>057's Tools package (the Home Center settings page) and 016's FileOperator, the
    /// path checks the settings pages run before saving.</summary>
    [Collection("ProductConfig")]
    public class ToolsTests : IDisposable
    {
        private readonly Microsoft.Win32.RegistryKey m_ProductKey;
        private readonly object m_InstallDir;

        public ToolsTests()
        {
            // The scan settings start from the installed product's Data/ScanData file: the install
            // folder (InstallDir, as the installer registers it) is the build's folder.
            string keyPath = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
            m_ProductKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyPath);
            m_InstallDir = m_ProductKey.GetValue("InstallDir");
            m_ProductKey.SetValue("InstallDir", AppDomain.CurrentDomain.BaseDirectory);
        }

        public void Dispose()
        {
            if (m_InstallDir == null) m_ProductKey.DeleteValue("InstallDir", false);
            else m_ProductKey.SetValue("InstallDir", m_InstallDir);
            m_ProductKey.Close();
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>A settings panel as the web packages add to "HCSettingsRegion".</summary>
        public class SettingsPanel : UserControl, IHCSettings
        {
            public string Shown;
            public string Edited;
            public string Saved;

            public void Edit(string value)
            {
                Edited = value;
                ServiceLocator.Current.GetService<IHCSettingsChanged>().Changed(this);
            }

            public void LoadSetting() { Shown = Saved; Edited = Saved; }

            public void SaveSetting() { Saved = Edited; }
        }

        /// <summary>The hardware manager the printer tools register, with its printers listed.</summary>
        private static HardwareManager StartPrinters(CoreShell shell)
        {
            var hardware = new HardwareManager();
            shell.Container.Register<IHardwareManager>(hardware);
            var initialized = new ManualResetEvent(false);
            hardware.AiOPrinters.Initialized += (s, e) => initialized.Set();
            hardware.AiOPrinters.Initialize(string.Empty);
            Assert.True(initialized.WaitOne(20000));
            return hardware;
        }

        [Fact]
        public void HomeCenterSettingsOkSavesWhatTheSettingsPanelsChanged()
        {
            var settings = new HomeCenterSettingsWorkflow();
            var shell = new CoreShell();
            shell.Workflows.Add("Tools", new ToolsDocumentWorkflow());
            shell.Workflows.Add("HomeCenterSettingsWorkflow", settings);
            shell.Run();
            new ToolsPackage().SetUp(shell.Container);
            var panel = new SettingsPanel { Saved = "before" };
            ServiceLocator.Current.GetService<IRegionManager>().Regions[HomeCenterSettingsForm.SettingsRegion].Add(panel);
            IWorkBench workbench = ServiceLocator.Current.GetService<IWorkBench>();

            workbench.StartWorkflow("HomeCenterSettingsWorkflow");
            Assert.IsType<HomeCenterSettingsForm>(shell.Workspace.Controls[0]);
            Assert.Equal("before", panel.Shown);
            panel.Edit("after");
            settings.Pages["HCSettings"].FinishCommand.Execute(settings);
            Assert.False(settings.IsRunning);
            Assert.Equal("after", panel.Saved);

            workbench.StartWorkflow("HomeCenterSettingsWorkflow");
            settings.Pages["HCSettings"].CancelCommand.Execute(settings);
            Assert.False(settings.IsRunning);
            shell.Form.Dispose();
        }

        /// <summary>
        /// The Tools page's About shows the box's picture with the product name, about text and
        /// version drawn on it, on the form that lies on top (its mask), not only the mask's colour.
        /// </summary>
        [Fact]
        public void ToolsAboutShowsThePictureWithItsTexts()
        {
            Bitmap shown = null;
            UiThread.Run(() =>
            {
                var shell = new CoreShell();
                shell.Run();
                var closer = new Timer { Interval = 200 };
                closer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (box == null) return;
                    closer.Stop();
                    shown = new Bitmap(box.Width, box.Height);
                    box.DrawToBitmap(shown, new Rectangle(Point.Empty, box.Size));
                    box.Close();
                };
                closer.Start();
                var about = (LinkLabel)new ToolsView().Controls.Find("m_AboutLlinkLabel", true)[0];
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(about, new object[] { new LinkLabelLinkClickedEventArgs(about.Links[0]) });
                closer.Dispose();
                shell.Form.Dispose();
            });
            int mask = Color.FromArgb(200, 150, 100).ToArgb();
            Func<Rectangle, bool> drawn = area => Enumerable.Range(area.Left, area.Width)
                .Any(x => Enumerable.Range(area.Top, area.Height).Any(y => shown.GetPixel(x, y).ToArgb() != mask));
            Assert.True(drawn(new Rectangle(180, 60, 300, 40)), "product name");
            Assert.True(drawn(new Rectangle(55, 120, 400, 60)), "about text");
            Assert.True(drawn(new Rectangle(440, 250, 100, 25)), "version");
        }

        /// <summary>
        /// The user guide, opened through the help manager the home center's Tools page uses, is
        /// handed to the desktop's opener (xdg-open, found on PATH) by the file's real path.
        /// </summary>
        [Fact]
        public void UserGuideIsHandedToTheViewerByItsRealPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "aio-guide-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string guide = Path.Combine(dir, "guide-en-US.pdf");
            File.WriteAllText(guide, "%PDF-1.4");
            // The opener notes the file it is handed.
            string opener = Path.Combine(dir, "xdg-open");
            File.WriteAllText(opener, "#!/bin/sh\nprintf '%s' \"$1\" > \"$0.file\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            string printerDir = Environment.GetEnvironmentVariable("AIO_PRINTER_DIR");
            string spoolerDir = Environment.GetEnvironmentVariable("AIO_SPOOLER_DIR");
            Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", dir);
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", dir);
            File.WriteAllLines(Path.Combine(dir, "spooler.txt"), new[] { "printer|Velneto AiO 5250|Velneto AiO 5250|USB001|SN0001", "default|Velneto AiO 5250" });
            Stubs.Printer.PrinterSdkStandIn.Install();
            // The guide is looked for beside the program's folder, here the test host's: the model's
            // guide name climbs from there to this test's folder.
            ModelConfigurationService.Instance.Register(new Inkjet.Configuration.AiO.ModelMapElement { Name = "Velneto AiO 5250", DriverName = "Velneto AiO 5250", SDKName = "Tron" });
            var model = ModelConfigurationHelper.GetModelConfiguration("Velneto AiO 5250");
            string prefix = model.UserGuidePrefix;
            string userGuides = Path.GetFullPath(Path.Combine(Application.StartupPath, "..", "UserGuide"));
            model.UserGuidePrefix = string.Concat(Enumerable.Repeat("../", userGuides.Split('/').Length - 1)) + dir.TrimStart('/') + "/guide-";
            var shell = new CoreShell();
            shell.Run();
            HardwareManager hardware = StartPrinters(shell);
            try
            {
                new Inkjet.HeaderBar.HeaderBarPackage().SetUp(shell.Container);
                ServiceLocator.Current.GetService<AiOPrinterTools.IHelpFileManager>().ShowUserGuide();
                for (int i = 0; i < 100 && !File.Exists(opener + ".file"); i++) System.Threading.Thread.Sleep(100);
                Assert.Equal(guide, Path.GetFullPath(File.ReadAllText(opener + ".file")));
            }
            finally
            {
                model.UserGuidePrefix = prefix;
                PrinterWatcher.Stop(hardware.AiOPrinters);
                hardware.AiOPrinters.Dispose();
                shell.Form.Dispose();
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", printerDir);
                Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", spoolerDir);
                try { Directory.Delete(dir, true); } catch (IOException) { } // the printer stand-in may still be writing its status
            }
        }

        [Fact]
        public void TheProgramListTakesNoMoreProgramsThanItsMaximum()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aio-programs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            List<Inkjet.DeviceSettings.Application> saved = PreferredApplicationsHelper.GetPreferredApplications();
            var chosen = new List<Inkjet.DeviceSettings.Application>();
            for (int i = 0; i < 18; i++)
            {
                string path = Path.Combine(folder, "chosen" + i + ".exe");
                File.WriteAllText(path, string.Empty);
                chosen.Add(new Inkjet.DeviceSettings.Application { Path = path, Nickname = "chosen" + i, FileTypes = string.Empty });
            }
            // One more program installed on this machine, as Windows lists it.
            string installed = Path.Combine(folder, "aiotoolsviewer.exe");
            File.WriteAllText(installed, string.Empty);
            const string appPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\aiotoolsviewer.exe";
            Registry.LocalMachine.CreateSubKey(appPath).SetValue(string.Empty, installed);
            Registry.ClassesRoot.CreateSubKey(@"Applications\aiotoolsviewer.exe\shell\open").Close();
            PreferredApplicationsHelper.SavePreferredApplications(chosen);
            // A fresh settings object reads the saved file, as the next start does.
            var reread = (System.Configuration.ApplicationSettingsBase)Activator.CreateInstance(
                typeof(PreferredApplicationsHelper).Assembly.GetType("Inkjet.IO.Properties.Settings"));
            Assert.Equal(54, ((System.Collections.Specialized.StringCollection)reread["PreferApplications"]).Count);
            UiThread.Run(() =>
            {
                var refusals = new List<string>();
                var closer = new Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (open is MessageForm)
                        {
                            refusals.Add(open.Text);
                            open.Close();
                        }
                    }
                };
                try
                {
                    using (var form = new GetApplicationsForm())
                    {
                        form.Show();
                        closer.Start();
                        var tree = (CommonControls.List.TreeList)form.Controls.Find("m_ProgramsTreeView", true)[0];
                        Button add = (Button)form.Controls.Find("m_AddButton", true)[0];
                        Assert.Equal(18, form.SelectedApplications.Count);

                        tree.SelectedNode = tree.Nodes.Cast<CommonControls.List.TreeNode>()
                            .SelectMany(root => root.ChildNodes.Cast<CommonControls.List.TreeNode>())
                            .First(node => ((Inkjet.DeviceSettings.Application)node.Tag).Path == installed);
                        add.PerformClick();
                        Assert.Equal(18, form.SelectedApplications.Count);
                        Assert.Single(refusals);

                        form.SelectedApplications.RemoveAt(0);
                        add.PerformClick();
                        Assert.Equal(installed, form.SelectedApplications[17].Path);
                        Assert.Single(refusals);
                    }
                }
                finally
                {
                    closer.Dispose();
                    PreferredApplicationsHelper.SavePreferredApplications(saved);
                    Registry.LocalMachine.DeleteSubKeyTree(appPath, false);
                    Registry.ClassesRoot.DeleteSubKeyTree(@"Applications\aiotoolsviewer.exe", false);
                    Directory.Delete(folder, true);
                }
            });
        }

        [Fact]
        public void TheScanToProgramListKeepsItsMaximumAndIsSavedToTheScanSettings()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aio-scanto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var before = DeviceSettings.GetScanToApplications();
            var chosen = new System.Collections.ObjectModel.Collection<Inkjet.DeviceSettings.Application>();
            for (int i = 0; i < 19; i++)
            {
                string path = Path.Combine(folder, "scanto" + i + ".exe");
                File.WriteAllText(path, string.Empty);
                chosen.Add(new Inkjet.DeviceSettings.Application { Path = path, Nickname = "scanto" + i, FileTypes = string.Empty });
            }
            string extra = chosen[18].Path;
            chosen.RemoveAt(18);
            DeviceSettings.SetScanToApplications(chosen, false);
            UiThread.Run(() =>
            {
                var refusals = new List<string>();
                var closer = new Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    foreach (MessageForm open in Application.OpenForms.OfType<MessageForm>().ToList())
                    {
                        refusals.Add(open.Text);
                        open.Close();
                    }
                };
                try
                {
                    using (var form = new Essentials.Package.GetApplicationsForm())
                    {
                        form.Show();
                        closer.Start();
                        var tree = (CommonControls.List.TreeList)form.Controls.Find("m_ProgramsTreeView", true)[0];
                        var extraNode = new CommonControls.List.TreeNode("extra", "extra") { Level = 1, Tag = new Inkjet.DeviceSettings.Application { Path = extra, Nickname = "extra", FileTypes = string.Empty } };
                        tree.Nodes[0].ChildNodes.Add(extraNode);
                        tree.SelectedNode = extraNode;
                        Button add = (Button)form.Controls.Find("m_AddButton", true)[0];

                        add.PerformClick();
                        Assert.Equal(18, form.SelectedApplications.Count);
                        Assert.Single(refusals);
                        form.SelectedApplications.RemoveAt(0);
                        add.PerformClick();
                        ((Button)form.Controls.Find("m_OKButton", true)[0]).PerformClick();
                    }
                    var saved = DeviceSettings.GetScanToApplications();
                    Assert.Equal(18, saved.Count);
                    Assert.Equal(extra, saved[17].Path);
                    Assert.Single(refusals);
                }
                finally
                {
                    closer.Dispose();
                    DeviceSettings.SetScanToApplications(before, false);
                    Directory.Delete(folder, true);
                }
            });
        }

        /// <summary>The printer tools' workflow the settings page's actions run in.</summary>
        private class PrinterToolsWorkflow : Inkjet.Windows.Workflow.WorkflowBase
        {
        }

        [Fact]
        public void ScanSettingsPageSavesThePictureNameToTheSettingsFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "aio-scansettings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string printerDir = Environment.GetEnvironmentVariable("AIO_PRINTER_DIR");
            string spoolerDir = Environment.GetEnvironmentVariable("AIO_SPOOLER_DIR");
            Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", dir);
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", dir);
            File.WriteAllLines(Path.Combine(dir, "spooler.txt"), new[]
            {
                "printer|Velneto AiO 5250|Velneto AiO 5250|USB001|SN0001",
                "port|USB001|0|||",
                "default|Velneto AiO 5250",
            });
            Stubs.Printer.PrinterSdkStandIn.Install();
            // The page offers the installed programs to scan to and needs one: the stand-in lists one.
            string bin = Path.GetDirectoryName(typeof(ToolsPackage).Assembly.Location);
            using (System.Diagnostics.Process programs = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(bin, "InstalledPrograms.exe") + "\" /bin/sh") { UseShellExecute = false }))
            {
                Assert.True(programs.WaitForExit(60000));
            }
            ScanSettingsToFile before = DeviceSettings.GetScanSettings();
            var shell = new CoreShell();
            shell.Run();
            new Essentials.Package.TalnoTra().SetUp(shell.Container);
            // The SKU configuration's family, also on a copy of the model another test registered bare.
            ModelConfigurationHelper.GetModelConfiguration("Velneto AiO 5250").Family = "Tron";
            HardwareManager hardware = StartPrinters(shell);
            for (int i = 0; i < 100 && hardware.AiOPrinters.CurrentPrinter.ConnectionStatus != ConnectionStatus.Connected; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            var messages = new List<string>();
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != shell.Form).ToList())
                {
                    messages.Add(string.Join(" ", open.Controls.Cast<Control>().Select(c => c.Text)));
                    open.Close();
                }
            };
            closer.Start();
            try
            {
                shell.Container.Resolve<IWorkflowPageContent>("BRAVOVANScanSettingPresenter").Show();
                var form = (WorkflowForm)shell.Workspace.Controls[0];
                form.Controls.Find("m_BaseNamePicTextBox", true)[0].Text = "Holiday";
                form.AcceptAction.DoAction(new PrinterToolsWorkflow());

                Assert.Empty(messages);
                Assert.Equal("Holiday", DeviceSettings.GetScanSettings().PictureBaseName);
            }
            finally
            {
                closer.Dispose();
                DeviceSettings.SetScanSettings(before);
                PrinterWatcher.Stop(hardware.AiOPrinters);
                hardware.AiOPrinters.Dispose();
                shell.Form.Dispose();
                Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", printerDir);
                Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", spoolerDir);
                try { Directory.Delete(dir, true); } catch (IOException) { } // the printer stand-in may still be writing its status
            }
        }

        [Fact]
        public void CloudPrintingSetupOpensTheNetworkPrintersCloudPage()
        {
            ShippedConfig.Load();
            string dir = Path.Combine(Path.GetTempPath(), "aio-cloudsetup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string[] names = { "AIO_PRINTER_DIR", "AIO_SPOOLER_DIR", "AIO_SERVICES_DIR", "BROWSER" };
            string[] before = names.Select(Environment.GetEnvironmentVariable).ToArray();
            foreach (string name in names.Take(3)) Environment.SetEnvironmentVariable(name, Directory.CreateDirectory(Path.Combine(dir, name)).FullName);
            // The desktop's opener hands the page to $BROWSER: here a script noting it.
            string opened = Path.Combine(dir, "opened.txt"), browser = Path.Combine(dir, "browser.sh");
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > '" + opened + ".part' && mv '" + opened + ".part' '" + opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + browser + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", browser);
            File.WriteAllLines(Path.Combine(dir, "AIO_SPOOLER_DIR", "spooler.txt"), new[]
            {
                "printer|Office AiO|Velneto AiO 5250|IP_127.0.0.1|SN0001", "port|IP_127.0.0.1|8|127.0.0.1|127.0.0.1|9100", "default|Office AiO",
            });
            // The queue the SDK added on the network port; firmware newer than any feed's.
            File.WriteAllLines(Path.Combine(dir, "AIO_PRINTER_DIR", "printer.txt"), new[] { "Queue.Office AiO=IP_127.0.0.1|Velneto AiO 5250", "FWMajor=9", "FWVerStr=9.0" });
            Stubs.Printer.PrinterSdkStandIn.Install();
            var shell = new CoreShell();
            shell.Run();
            new Essentials.Package.TalnoTra().SetUp(shell.Container);
            ModelConfigurationHelper.GetModelConfiguration("Velneto AiO 5250").Family = "Tron";
            File.WriteAllText(Path.Combine(dir, "AIO_SERVICES_DIR", new NetworkPrinterDiscoveryManager().DiscoveryServiceName), "4"); // the discovery service, running
            HardwareManager hardware = StartPrinters(shell);
            try
            {
                for (int i = 0; i < 100 && hardware.AiOPrinters.CurrentPrinter?.ConnectionStatus != ConnectionStatus.Online; i++) System.Threading.Thread.Sleep(100);
                AiOPrinter printer = hardware.AiOPrinters.CurrentPrinter;
                AiOPrinterTools.CloudPrintingSetupManager.Instance.RunCloudPrintingSetup(printer.PrinterName, printer.ConnectionType);
                for (int i = 0; i < 100 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
                Assert.Equal("http://127.0.0.1/cloudprint", File.ReadAllText(opened).Trim());
            }
            finally
            {
                PrinterWatcher.Stop(hardware.AiOPrinters);
                hardware.AiOPrinters.Dispose();
                shell.Form.Dispose();
                for (int i = 0; i < names.Length; i++) Environment.SetEnvironmentVariable(names[i], before[i]);
                try { Directory.Delete(dir, true); } catch (IOException) { } // the printer stand-in may still be writing its status
            }
        }

        [Fact]
        public void AMissingFolderIsRefusedBeforeAnyOtherCheck()
        {
            string missing = Path.Combine(Path.GetTempPath(), "aio-tools-missing", "folder");

            Assert.Throws<ExceptionInvalidFolderPath>(() => FileOperator.ValidateSaveFilePathAndName(missing, "scan", 3));
        }

        [Fact]
        public void AReadOnlyFolderIsRefusedAndAWritableOneTakesAShortName()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aio-tools-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Assert.True(FileOperator.ValidateSaveFilePathAndName(folder, "scan", 3));
                Assert.Throws<ExceptionFullPathTooLong>(() => FileOperator.ValidateSaveFilePathAndName(folder, new string('a', 260), 3));
                new DirectoryInfo(folder).Attributes |= FileAttributes.ReadOnly;
                Assert.Throws<ExceptionFolderIsReadonly>(() => FileOperator.ValidateSaveFilePathAndName(folder, "scan", 3));
            }
            finally
            {
                new DirectoryInfo(folder).Attributes &= ~FileAttributes.ReadOnly;
                Directory.Delete(folder);
            }
        }

        [Fact]
        public void ANameWithAnInvalidCharacterOrOnlyBlanksIsRefused()
        {
            Assert.False(FileOperator.IsValidFileName("scan" + Path.GetInvalidFileNameChars()[0] + "1"));
            Assert.False(FileOperator.IsValidFileName("   "));
            Assert.True(FileOperator.IsValidFileName("scan 1"));
        }

        [Fact]
        public void PrinterToolsBackgroundAtTheMinimumSizeIsDrawnAtItsOwnSize()
        {
            Type drawer = typeof(AiOPrinterTools.CloudPrintingSetupManager).Assembly.GetType("AiOPrinterTools.BackgroundDrawer");
            FieldInfo art = drawer.GetField("m_BackGroundImage", BindingFlags.Static | BindingFlags.NonPublic);
            object shipped = art.GetValue(null);
            using (var image = new Bitmap(10, 10))
            using (var window = new Bitmap(100, 50))
            using (Graphics graphics = Graphics.FromImage(window))
            {
                using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.White);
                art.SetValue(null, image);
                try { drawer.GetMethod("Draw").Invoke(null, new object[] { graphics, 100, 50, Point.Empty, new Size(100, 50) }); }
                finally { art.SetValue(null, shipped); }
                Assert.Equal(255, window.GetPixel(5, 8).R);
            }
        }
    }
}
