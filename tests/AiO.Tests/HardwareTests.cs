using System;
using System.IO;
using System.Threading;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using NetworkPrinterDiscovery.PNFActions;
using Stubs.Printer;
using Xunit;

namespace AiO.Tests
{
    public class HardwareTests : IDisposable
    {
        private const string Printer = "Velneto AiO 5250";

        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "aio-hw-" + Guid.NewGuid().ToString("N"));

        public HardwareTests()
        {
            Directory.CreateDirectory(m_Dir);
            Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", m_Dir);
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", m_Dir);
            File.WriteAllLines(Path.Combine(m_Dir, "spooler.txt"), new[]
            {
                "printer|Velneto AiO 5250|Velneto AiO 5250|USB001|SN0001",
                "port|USB001|0|||",
                "printer|Other Printer|Unknown Driver X|LPT1|",
                "port|LPT1|0",
                "default|Velneto AiO 5250",
            });
            ModelMapElement model = new ModelMapElement();
            model.Name = "Velneto AiO 5250";
            model.DriverName = "Velneto AiO 5250";
            model.SDKName = "Tron";
            ModelConfigurationService.Instance.Register(model);
            PrinterSdkStandIn.Install();
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(m_Dir, true);
            }
            catch (IOException)
            {
                // a status refresh still running writes there
            }
        }

        [Fact]
        public void StatusXmlIsParsedIntoThePrintersState()
        {
            PrinterSdkStandIn.Save("blackInkLevel", "17");
            PrinterSdkStandIn.Save("state", "14");
            IAiOSDK sdk = SDKService.SelectUsingSdkName("Tron");

            Assert.True(sdk.SelectPrinter(Printer));
            IPrinterStatus status;
            Assert.True(sdk.GetStatus(out status, ComSDK.TimeOut));

            Assert.Equal(17, status.BlackInkLevel);
            Assert.Equal(45, status.ColorInkLevel);
            Assert.Equal("SN0001", status.DeviceSerialNumStr);
            Assert.Equal(ConnectionStatus.Offline, Win32.GetConnectionStatus(status));
        }

        [Fact]
        public void TroubleshootingFindsThePrinterOnWiFiHearingThisComputer()
        {
            Assert.True(PNFUtility.IsPrinterSupportPNF(Printer));
            Assert.True(PNFUtility.IsPrinterConnectedToWiFi(Printer));
            Assert.True(PNFUtility.PrinterSeeHost(Printer));
        }

        [Fact]
        public void PrintersSeeTheInstalledPrinterAndFollowItsState()
        {
            using (AiOPrinters printers = new AiOPrinters())
            {
                ManualResetEvent initialized = new ManualResetEvent(false);
                printers.Initialized += (s, e) => initialized.Set();
                printers.Initialize(string.Empty);
                Assert.True(initialized.WaitOne(20000));

                AiOPrinter printer = Assert.Single(printers.InstalledPrinters);
                Assert.Equal(Printer, printer.PrinterName);
                Assert.Equal(Printer, printer.ModelName);
                Assert.Equal(ConnectionType.USB, printer.ConnectionType);
                Assert.Equal(ConnectionStatus.OnlineStable, printer.ConnectionStatus);
                Assert.True(printer.IsDefault);

                ManualResetEvent changed = new ManualResetEvent(false);
                printers.PrinterStatusChanged += (s, e) => changed.Set();
                PrinterSdkStandIn.Save("state", "14");
                Assert.True(changed.WaitOne(10000));
                Assert.Equal(ConnectionStatus.Offline, printers.CurrentPrinter.ConnectionStatus);
                PrinterWatcher.Stop(printers);
            }
        }

        [Fact]
        public void CopySettingsAreSentToThePrinterAndReadBack()
        {
            AiOSettings.AiOPrinterSettings settings = AiOSettings.GetAiOPrinterSettings(Printer, true, false);
            settings.CopyQuality = SPPrinterSDKLib.CopyQualityTypeEnum.COPY_QUALITY_BEST;
            settings.CopyQuantity = 3;
            settings.CopyGrayscale = false;
            AiOSettings.SetAiOCopyingSettings(Printer, settings);

            AiOSettings.AiOPrinterSettings read = AiOSettings.GetAiOPrinterSettings(Printer, true, false);
            Assert.Equal(SPPrinterSDKLib.CopyQualityTypeEnum.COPY_QUALITY_BEST, read.CopyQuality);
            Assert.Equal(3, read.CopyQuantity);
            Assert.False(read.CopyGrayscale);
        }

        [Fact]
        public void QuickDialListIsSavedOnThePrinterAndReadBack()
        {
            AiOSettings.FaxSettings settings = AiOSettings.GetFaxSettings(Printer, false);
            Assert.Equal(5, settings.QuickDialButtons.Length);
            Assert.Equal(60, settings.QuickDialNumbers.Length);
            Assert.Equal(BRADERIA5000AddrTypeEnum.BRADERIA5000_ADDRTYPE_NULL, settings.QuickDialNumbers[0].Type);

            // As the fax page saves: ten buttons, each sent on its own, name and number only.
            settings.QuickDialNumbers[2] = new BRADERIA5000AddrType { Type = BRADERIA5000AddrTypeEnum.BRADERIA5000_ADDRTYPE_QUICKDIAL_NUMBER, Name = "Office", Addr = "555-0100" };
            settings.QuickDialButtons = new BRADERIA5000AddrType[10];
            settings.QuickDialButtons[1] = new BRADERIA5000AddrType { Name = "Home", Addr = "555-0199" };
            AiOSettings.SetFaxSettings(Printer, settings, true);

            AiOSettings.FaxSettings read = AiOSettings.GetFaxSettings(Printer, false);
            Assert.Equal("Office", read.QuickDialNumbers[2].Name);
            Assert.Equal("555-0100", read.QuickDialNumbers[2].Addr);
            Assert.Equal("555-0199", read.QuickDialButtons[1].Addr);
            Assert.Equal(BRADERIA5000AddrTypeEnum.BRADERIA5000_ADDRTYPE_QUICKDIAL_NUMBER, read.QuickDialButtons[1].Type);
            Assert.Equal(BRADERIA5000AddrTypeEnum.BRADERIA5000_ADDRTYPE_NULL, read.QuickDialButtons[0].Type);
            Assert.Equal(BRADERIA5000AddrTypeEnum.BRADERIA5000_ADDRTYPE_NULL, read.QuickDialNumbers[3].Type);
        }

        [Fact]
        public void DiagnosticReplyKeepsEveryCounter()
        {
            // Header (command echo, data length 40 as decimal digits), record header, then the
            // custom-prints, plain-prints and scans counters: id, length, 4-byte value.
            var reply = new System.Collections.Generic.List<byte>(new byte[16]) { 0, 0, 4, 0 };
            reply.AddRange(new byte[16]);
            foreach (ushort[] field in new[] { new ushort[] { 217, 5 }, new ushort[] { 218, 7 }, new ushort[] { 211, 9 } })
            {
                reply.AddRange(BitConverter.GetBytes(field[0]));
                reply.AddRange(BitConverter.GetBytes((ushort)8));
                reply.AddRange(BitConverter.GetBytes((uint)field[1]));
            }
            AiOInterface.ParseData(reply.ToArray());
            Assert.Equal(3, AiOInterface.DictXmlValues.Count);
            Assert.Equal("5", AiOInterface.DictXmlValues["NUM_PAGE_CSTM_PRNTS"]);
            Assert.Equal("9", AiOInterface.DictXmlValues["NUM_SCN"]);
        }
    }
}
