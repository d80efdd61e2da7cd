using System;
using System.IO;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using Stubs.Printer;
using Xunit;

namespace AiO.Tests
{
    public class FaxSettingsTests : IDisposable
    {
        private const string Printer = "Velneto AiO 5250";

        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "aio-fax-" + Guid.NewGuid().ToString("N"));

        public FaxSettingsTests()
        {
            Directory.CreateDirectory(m_Dir);
            Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", m_Dir);
            ModelMapElement model = new ModelMapElement();
            model.Name = Printer;
            model.DriverName = Printer;
            model.SDKName = "Tron";
            ModelConfigurationService.Instance.Register(model);
            PrinterSdkStandIn.Install();
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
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
    }
}
