/*
 * Works out absolute paths for the driver installer, printer INF, scanner INF and SDK DLLs from
 * fixed relative paths when it is constructed. Most are combined with the parent of the SDK
 * install directory, but the SDK DLL sits in that directory itself. The properties stay settable
 * afterwards.
 */
namespace Inkjet.Hardware
{
    public class PhoenixPrinterDriver : IPrinterDriver
    {
        private const string m_DPINSTFile = @"PrinterDriver\DPINST.EXE";
        private const string m_InfFile = @"PrinterDriver\SPaioprt.inf";
        private const string m_WiaInfFile = @"Scanner\SPaioscn.inf";
        private const string m_DriverFile = @"BRADERIA5000SDK.dll";
        private const string m_AMD64DriverFile = @"PrinterDriver\Drivers\Printer\amd64\BRADERIA5000SDK.dll";

        public PhoenixPrinterDriver()
        {
            var sdkInstallDirectory = new System.IO.DirectoryInfo(Util.GetInstallDirectory());
            var installDirectory = string.Empty;
            // A directory at a drive root has no parent, so installDirectory stays empty and
            // Path.Combine returns those relative paths unchanged.
            if (sdkInstallDirectory != null && sdkInstallDirectory.Parent != null) installDirectory = sdkInstallDirectory.Parent.FullName;
            DPINSTFile = System.IO.Path.Combine(installDirectory, m_DPINSTFile);
            InfFile = System.IO.Path.Combine(installDirectory, m_InfFile);
            WiaInfFile = System.IO.Path.Combine(installDirectory, m_WiaInfFile);
            // For example, an install directory C:\App\Sdk gives C:\App\Sdk\BRADERIA5000SDK.dll
            // here, but C:\App\PrinterDriver\SPaioprt.inf above.
            DriverFile = System.IO.Path.Combine(sdkInstallDirectory.FullName, m_DriverFile);
            AMD64DriverFile = System.IO.Path.Combine(installDirectory, m_AMD64DriverFile);
        }
        public string DPINSTFile { get; set; }
        public string InfFile { get; set; }
        public string WiaInfFile { get; set; }
        public string DriverFile { get; set; }
        public string AMD64DriverFile { get; set; }
    }
}
