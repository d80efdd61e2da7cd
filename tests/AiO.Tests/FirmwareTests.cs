using System;
using System.Collections.Generic;
using System.IO;
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using Stubs.Printer;
using TorraTo;
using Xunit;

namespace AiO.Tests
{
    /// <summary>
    /// Shares the "ProductConfig" collection with FinishTests, so xUnit runs them one after the
    /// other. Both set process-wide environment variables and singleton services.
    /// </summary>
    [Collection("ProductConfig")]
    public class FirmwareTests : IDisposable
    {
        private const string Printer = "Velneto AiO 5250";

        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "aio-fw-" + Guid.NewGuid().ToString("N"));

        public FirmwareTests()
        {
            Directory.CreateDirectory(m_Dir);
            Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", m_Dir);
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", m_Dir);
            // One printer on USB001 that is also the default, as the spooler should report it.
            File.WriteAllLines(Path.Combine(m_Dir, "spooler.txt"), new[]
            {
                "printer|Velneto AiO 5250|Velneto AiO 5250|USB001|SN0001",
                "port|USB001|0|||",
                "default|Velneto AiO 5250",
            });
            ModelMapElement model = new ModelMapElement();
            model.Name = Printer;
            model.DriverName = Printer;
            model.SDKName = "Tron";
            // Maps the printer's driver name to the "Tron" SDK, so the firmware check reads its
            // values through PrinterSdkStandIn.
            ModelConfigurationService.Instance.Register(model);
            PrinterSdkStandIn.Install();
            // The feed goes where the action looks: the download folder under the product's data folder.
            System.Reflection.Assembly aio = typeof(CheckFwUpdates).Assembly;
            // ProductConfigService has to be initialized here, because DownloadFolderManager
            // builds the feed's folder from the product configuration.
            ProductConfigService.Instance.Initialize(Path.Combine(Path.GetDirectoryName(aio.Location), "ProductConfig.xml"), aio, "TorraTo.ProductConfig.xml");
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(m_Dir, true);
            }
            catch (IOException)
            {
            }
        }

        private static void WriteFeed(string fwVersion)
        {
            // The release notes point at a loopback address, so nothing is fetched from outside
            // the machine.
            string feed = Path.Combine(DownloadFolderManager.Initalize(), "fw_versions.xml");
            File.WriteAllText(feed,
                "<FW_VERSIONS><VERSION><PRINTER_MODEL>" + Printer + "</PRINTER_MODEL><RBN_VERSION>A</RBN_VERSION><FW_VERSION>" + fwVersion +
                "</FW_VERSION><BINARY_PATH>b</BINARY_PATH><XML_PATH>x</XML_PATH><TOOL_MIN_VERSION>0.0</TOOL_MIN_VERSION>" +
                "<RELEASE_NOTES>http://127.0.0.1/notes.rtf</RELEASE_NOTES></VERSION></FW_VERSIONS>");
        }

        private static IDictionary<string, object> Check()
        {
            CheckFwUpdates action = new CheckFwUpdates();
            // The action reads its input from this dictionary and writes its results back into the
            // same one.
            action.Properties = new Dictionary<string, object>
            {
                { "DriverInstance", Printer },
                { "FWVersionsDownloaded", true },
            };
            action.Execute();
            return action.Properties;
        }

        [Fact]
        public void CheckFwUpdates_NewerFeedVersion_ReportsUpdateWithReleaseNotes()
        {
            // The device version is FWMajor.FWMinor: 1 and 2 read as 1.2, below the feed's 1.5.
            PrinterSdkStandIn.Save("FWMajor", "1");
            PrinterSdkStandIn.Save("FWMinor", "2");
            PrinterSdkStandIn.Save("Setting.CapRBNVer", "65");
            WriteFeed("1.5");

            IDictionary<string, object> properties = Check();

            // The versions are doubles, so they are compared to 6 decimal places.
            Assert.Equal(1.2, (double)properties["DeviceFwVersion"], 6);
            Assert.Equal(1.5, (double)properties["WebFwVersion"], 6);
            Assert.True((bool)properties["FwUpdateAvailable"]);
            Assert.Equal("http://127.0.0.1/notes.rtf", properties["FwReleaseNoteUri"]);
        }

        [Fact]
        public void CheckFwUpdates_SameVersionOnPrinter_ReportsNoUpdate()
        {
            PrinterSdkStandIn.Save("FWMajor", "1");
            PrinterSdkStandIn.Save("FWMinor", "5");
            PrinterSdkStandIn.Save("Setting.CapRBNVer", "65");
            WriteFeed("1.5");

            IDictionary<string, object> properties = Check();

            // Passes whether the action leaves the key out or sets it to false.
            Assert.False(properties.ContainsKey("FwUpdateAvailable") && (bool)properties["FwUpdateAvailable"]);
        }
    }
}
