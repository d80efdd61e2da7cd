/*
 * Contract returning firmware diagnostics data for a printer chosen by name.
 */
using Inkjet.Hardware;

namespace Inkjet.Statistics
{
    public interface IFwDataCollector
    {
        FwDiagnosticsData GetFwData(string printerName);
    }
}
