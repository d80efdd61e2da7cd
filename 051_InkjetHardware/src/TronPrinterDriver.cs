/*
 * Works out the same set of installer, INF and SDK DLL paths as PhoenixPrinterDriver, but from the
 * PrinterDriver2 and Scanner2 folders. The constructor picks the XPS or non-XPS printer INF and
 * 64-bit DLL by Windows version. That choice has to come before the paths are combined, because
 * InfFile and AMD64DriverFile are built from the selected fields.
 */
namespace Inkjet.Hardware
{
    public class TronPrinterDriver : IPrinterDriver
    {
        private const string m_DPINSTFile = @"PrinterDriver2\DPINST.EXE";
        private const string m_WiaInfFile = @"Scanner2\SPaioscn.inf";
        private const string m_DriverFile = @"SPAiO2SDK.dll";
        private const string m_InfFileNonXPS = @"PrinterDriver2\spaio2.inf";
        private const string m_AMD64DriverFileNonXPS = @"PrinterDriver2\Drivers\Printer\amd64\SPAiO2SDK.dll";
        private const string m_InfXPSFile = @"PrinterDriver2\spaio2xps.inf";
        private const string m_AMD64DriverXPSFile = @"PrinterDriver2\Drivers\XpsPrinter\amd64\SPAiO2SDK.dll";

        /// <summary>
        /// These hold the relative paths picked by the version check. Being readonly, they can only
        /// be set in the constructor.
        /// </summary>
        private readonly string m_InfFile;
        private readonly string m_AMD64DriverFile;

        public TronPrinterDriver()
        {
            var os = System.Environment.OSVersion;
            var ver = os.Version;
            // Windows 7: Version 6.1.x, Windows 8: Version 6.2.x
            if (ver.Major > 6 || (ver.Major == 6 && ver.Minor >= 1))
            {
                // Version 6.1 or any later version, such as 10.0, takes the XPS driver, while 6.0
                // and 5.x take the non-XPS one.
                m_InfFile = m_InfXPSFile;
                m_AMD64DriverFile = m_AMD64DriverXPSFile;
            }
            else
            {
                m_InfFile = m_InfFileNonXPS;
                m_AMD64DriverFile = m_AMD64DriverFileNonXPS;
            }
            var sdkInstallDirectory = new System.IO.DirectoryInfo(Util.GetInstallDirectory());
            var installDirectory = string.Empty;
            if (sdkInstallDirectory != null && sdkInstallDirectory.Parent != null) installDirectory = sdkInstallDirectory.Parent.FullName;
            DPINSTFile = System.IO.Path.Combine(installDirectory, m_DPINSTFile);
            InfFile = System.IO.Path.Combine(installDirectory, m_InfFile);
            WiaInfFile = System.IO.Path.Combine(installDirectory, m_WiaInfFile);
            // The SDK DLL name is the same for both variants and is resolved against the SDK
            // install directory itself, not its parent.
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
