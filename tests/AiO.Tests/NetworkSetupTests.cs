using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Resources;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Windows;
using Microsoft.Win32;
using NetworkPrinterDiscovery;
using NetworkPrinterDiscovery.Utility;
using Stubs.Printer;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// The network printer setup against the stand-ins: the discovery service (a file in
    /// $AIO_SERVICES_DIR and its device list), the printer behind the SDK and the spooler.
    /// </summary>
    [Collection("ProductConfig")]
    public class NetworkSetupTests : IDisposable
    {
        private const string Model = "Velneto AiO 5260";
        private const string InstallKey = @"SOFTWARE\Quavilor Inkjet\Quavilor AiO Software";

        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "aio-netsetup-" + Guid.NewGuid().ToString("N"));
        private readonly object m_InstallDir;
        private readonly NetworkPrinterDiscoveryManager m_Manager;

        public NetworkSetupTests()
        {
            ShippedConfig.Load();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                m_InstallDir = key.GetValue("InstallDir");
                key.SetValue("InstallDir", Path.Combine(m_Dir, "Software") + "/");
            }

            m_Manager = new NetworkPrinterDiscoveryManager();
            Directory.CreateDirectory(Path.Combine(m_Dir, "services"));
            Directory.CreateDirectory(Path.Combine(m_Dir, "Software"));
            Directory.CreateDirectory(Path.Combine(m_Dir, "PrinterDriver2"));
            Directory.CreateDirectory(Path.Combine(m_Dir, "Scanner2"));
            File.WriteAllText(Path.Combine(m_Dir, "Scanner2", "SPaioscn.inf"), string.Empty);
            foreach (string driverFile in new[] { "spaio2.inf", "spaio2xps.inf", "DPINST.EXE" })
            {
                File.WriteAllText(Path.Combine(m_Dir, "PrinterDriver2", driverFile), string.Empty);
            }
            File.WriteAllText(Path.Combine(m_Dir, "services", m_Manager.DiscoveryServiceName), "4\n");
            File.WriteAllText(Path.Combine(m_Dir, "spooler.txt"), string.Empty);
            Environment.SetEnvironmentVariable("AIO_SERVICES_DIR", Path.Combine(m_Dir, "services"));
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", m_Dir);
            Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", m_Dir);

            ModelMapElement model = new ModelMapElement();
            model.Name = Model;
            model.DriverName = Model;
            model.ProductName = Model;
            model.Vid = "0x1A2B";
            model.Pid = "0x5260";
            model.SDKName = "Tron";
            model.WiaNetworkScan = true;
            model.NetworkScannerHid = "VELNETO_AIO_5260";
            ModelConfigurationService.Instance.Register(model);
            PrinterSdkStandIn.Install();

            m_Manager.DevicesXmlFile = Path.Combine(m_Dir, "Devices.xml");
            File.WriteAllText(m_Manager.DevicesXmlFile,
                "<devicelist><device><friendlyname>Office printer</friendlyname>" +
                "<service><class>printer</class><hostname>VELNETO5260</hostname><ipv4address>127.0.0.1</ipv4address>" +
                "<pid>0x5260</pid><port>9100</port><product>" + Model + "</product><usb_MDL>" + Model + "</usb_MDL>" +
                "<usb_MFG>Velneto</usb_MFG><usb_SN>SN0260</usb_SN><vid>0x1A2B</vid><service_name>printer</service_name></service>" +
                "<service><class>scanner</class><hostname>VELNETO5260</hostname><ipv4address>127.0.0.1</ipv4address>" +
                "<pid>0x5260</pid><usb_SN>SN0260</usb_SN><vid>0x1A2B</vid><service_name>scanner</service_name></service>" +
                "</device></devicelist>");
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallKey))
            {
                if (m_InstallDir != null)
                {
                    key.SetValue("InstallDir", m_InstallDir);
                }
                else
                {
                    key.DeleteValue("InstallDir", false);
                }
            }
            Environment.SetEnvironmentVariable("AIO_SERVICES_DIR", null);
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void ANetworkPrinterOfTheDeviceListIsInstalledIntoTheSpooler()
        {
            List<NetworkPrinter> printers = m_Manager.GetNotConfiguredNetworkPrinters(true);
            NetworkPrinter printer = Assert.Single(printers);
            Assert.Equal("Office printer", printer.FriendlyName);
            Assert.Equal("VELNETO5260.local", printer.HostName);

            m_Manager.InstallPrinter(printer);

            string[] spooler = File.ReadAllLines(Path.Combine(m_Dir, "spooler.txt"));
            Assert.Contains("printer|Office printer|" + Model + "|IP_VELNETO5260.local|SN0001", spooler);
            Assert.Contains("port|IP_VELNETO5260.local|8|VELNETO5260.local||9100", spooler);
            Assert.Contains("wiadriver|VELNETO_AIO_5260|" + Path.Combine(m_Dir, "Scanner2", "SPaioscn.inf"), spooler);
            Assert.True(NetworkPrinterDiscoveryManager.IsPrinterInstalled(printer));
            Assert.Empty(m_Manager.GetNotConfiguredNetworkPrinters(true));
        }

        [Fact]
        public void TheLegacyDriverFlagLeadsALegacyModelOnToTheConnectionPage()
        {
            FamilyMapElement family = new FamilyMapElement();
            family.Name = "Legacy";
            family.IsLegacy = true;
            ModelMapElement legacyModel = new ModelMapElement();
            legacyModel.Name = "Velneto AiO 4100";
            legacyModel.Family = family.Name;
            ModelConfigurationService.Instance.RegisterFamily(family);
            ModelConfigurationService.Instance.Register(legacyModel);
            File.WriteAllText(Path.Combine(m_Dir, "spooler.txt"), "printer|" + Model + "|" + Model + "|USB001|SN0001\n");
            PrinterSdkStandIn.Save("printerName", Model);
            PrinterSdkStandIn.Save("modelName", Model);
            try
            {
                UiThread.Run(() =>
                {
                    // As Program starts the wizard for a model given on the command line.
                    IDictionary<string, object> properties = new Dictionary<string, object>();
                    properties.Add("SelectedPrinterModelName", new List<string> { legacyModel.Name });
                    properties.Add("IsLegacyDrvInstalled", true);
                    InstallWorkflowLauncher.BuildEnv(new TORTAZASetupUtilityForm(), properties);
                    IHardwareManager hardware = ApplicationManager.ServiceProvider.GetService<IHardwareManager>();
                    try
                    {
                        IWorkflow workflow = ApplicationManager.ServiceProvider.GetService<IWorkBench>().CurrentWorkflow;
                        Assert.IsType<TORTAZAAllInstalledPrintersForm>(workflow.CurrentForm);
                        // Next, with "No, set up another printer" chosen.
                        workflow.CurrentForm.NavigateActions[1].DoAction(workflow);

                        Assert.IsType<TORTAZAChooseConnectTypeForm>(workflow.CurrentForm);
                    }
                    finally
                    {
                        PrinterWatcher.Stop(hardware.AiOPrinters);
                        hardware.AiOPrinters.Dispose();
                    }
                });
            }
            finally
            {
                ModelConfigurationService.Instance.MapElementList.Remove(legacyModel);
                ModelConfigurationService.Instance.FamilyMapElementList.Remove(family);
            }
        }

        [Fact]
        public void WithoutTheDiscoveryServiceThePrintersAreRefused()
        {
            File.Delete(Path.Combine(m_Dir, "services", m_Manager.DiscoveryServiceName));

            Assert.False(m_Manager.IsDiscoveryServiceInstalled);
            Assert.Throws<DiscoveryServiceException>(() => m_Manager.GetNetworkPrinters());
        }

        [Fact]
        public void AStoppedDiscoveryServiceIsStartedBeforeTheSearch()
        {
            string service = Path.Combine(m_Dir, "services", m_Manager.DiscoveryServiceName);
            File.WriteAllText(service, "1\n");
            Assert.False(m_Manager.IsDiscoveryServiceRunning);

            DiscoveryUtility.StartService(m_Manager.DiscoveryServiceName, 5000);

            Assert.Equal("4", File.ReadAllText(service).Trim());
            Assert.True(m_Manager.IsDiscoveryServiceRunning);
        }

        [Fact]
        public void VepReportsThePrintersResultAndBlockedPort()
        {
            File.WriteAllText(Path.Combine(m_Dir, "spooler.txt"), "printer|" + Model + "|" + Model + "|USB001|SN0001\n");
            PrinterSdkStandIn.Save("printerName", Model);
            PrinterSdkStandIn.Save("VEPResult", "4103,5357");
            VEPInfo info = new VEPInfo();

            Assert.True(VEPUtility.DoVEP(Model, ref info));

            Assert.Equal(VEPError.e4103, info.ErrorCode);
            Assert.Equal("5357", info.ErrorPort);
        }

        [Fact]
        public void TheModelListShowsASeriesOfThreeModelsOnce()
        {
            ProductResourceService.Instance.Register(SeriesResources.Instance);
            List<ModelMapElement> models = new List<ModelMapElement>();
            for (int i = 1; i <= 3; i++)
            {
                ModelMapElement model = new ModelMapElement();
                model.Name = SeriesResources.Series + " " + i;
                models.Add(model);
                ModelConfigurationService.Instance.Register(model);
            }
            try
            {
                DataTable table = DiscoveryUtility.GetModelGroupConfig().Tables[0];

                Assert.Single(table.Select("Name = '" + SeriesResources.Series + "'"));
            }
            finally
            {
                foreach (ModelMapElement model in models)
                {
                    ModelConfigurationService.Instance.MapElementList.Remove(model);
                }
            }
        }

        /// <summary>
        /// Gives every model named after the series that series name, as the product resources do.
        /// </summary>
        private sealed class SeriesResources : ResourceManager
        {
            public const string Series = "AiO.Tests series";
            public static readonly SeriesResources Instance = new SeriesResources();

            public override string GetString(string name, CultureInfo culture)
            {
                return name.StartsWith(Series, StringComparison.Ordinal) ? Series : null;
            }
        }

        [Fact]
        public void ASuccessfulLegacyInstallWaitsOnTheInstallingPageForTheConnectedPrintersQueue()
        {
            string installerKey = Inkjet.Configuration.ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(installerKey))
            {
                key.SetValue("InstallerPath", "/bin/true");
                key.SetValue("InstallDrvCmdLine", "/s");
            }
            try
            {
                UiThread.Run(() =>
                {
                    ContainerForm container = new ContainerForm();
                    InstallWorkflowLauncher.BuildEnv(container);
                    IHardwareManager hardware = ApplicationManager.ServiceProvider.GetService<IHardwareManager>();
                    try
                    {
                        IWorkflow workflow = ApplicationManager.ServiceProvider.GetService<IWorkBench>().CurrentWorkflow;
                        // A printer on USB with no queue for it yet.
                        USBDiscoveryManager.Device device = new USBDiscoveryManager.Device();
                        device.Model = Model;
                        device.SerialNumber = "SN0002";
                        workflow.Context.SetParameter<NetworkPrinterDiscovery.Workflow.InstallingDeviceParameter>(0, new NetworkPrinterDiscovery.Workflow.InstallingDeviceParameter(device));
                        workflow.Context.SetParameter<NetworkPrinterDiscovery.Workflow.ConnectionTypeParameter>(0, new NetworkPrinterDiscovery.Workflow.ConnectionTypeParameter(ConnectinoType.USB));
                        new Inkjet.Windows.Action.LocateAction(typeof(NoLegacyDriverDetectedForm)).DoAction(workflow);

                        // Next runs the installer, which exits with 0.
                        workflow.CurrentForm.NavigateActions[1].DoAction(workflow);

                        Assert.IsType<InstallingDriverForm>(workflow.CurrentForm);
                    }
                    finally
                    {
                        // Disposing the page ends its wait for the queue.
                        container.Dispose();
                        PrinterWatcher.Stop(hardware.AiOPrinters);
                        hardware.AiOPrinters.Dispose();
                    }
                });
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(installerKey))
                {
                    key.DeleteValue("InstallerPath", false);
                    key.DeleteValue("InstallDrvCmdLine", false);
                }
            }
        }
    }
}
