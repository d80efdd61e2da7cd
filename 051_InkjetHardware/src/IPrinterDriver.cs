/*
 * Declares five settable strings naming the DPINST, INF, WIA INF, driver and AMD64 driver files,
 * and no methods.
 */
using System.ServiceProcess;
using System.Windows.Forms;
using System.Management;
using SPPrinterSDKLib;

using Inkjet.Utilities;
using Inkjet.Diagnostics;
using Inkjet.Configuration;



namespace Inkjet.Hardware
{   
    public interface IPrinterDriver
    {
        string DPINSTFile { get; set; }
        string InfFile { get; set; }
        string WiaInfFile { get; set; }
        string DriverFile { get; set; }
        string AMD64DriverFile { get; set; }

    }

}
