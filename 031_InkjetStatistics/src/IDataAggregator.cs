/*
 * Declares two steps that each report success as a bool: writing a named printer's firmware data
 * to a file, and combining that file with other data files into one output.
 */
using Inkjet.Configuration;

namespace Inkjet.Statistics
{
    public interface IDataAggregator
    {
        bool GetFirmwareData(string printerName, string outputFileFullname, int dataVersion);

        bool AggregateData(string fwDataFilePath, string[] swDataFiles,
            string outputDataFilePath, LastUploadEnum lastUploadValue, int transmissionId, string hostPcId);
    }
}
