using Inkjet.Scanning;

namespace Inkjet.Core
{
    /// <summary>
    /// The settings of the current scan, shared through the container by the scan pages (048
    /// ScanData), the scan-to requests of the home center and the views that react to a
    /// high-resolution scan.
    /// </summary>
    public interface IScanData
    {
        ScanMode ScanMode { get; set; }

        ScanType ScanType { get; set; }

        bool IsHighResolution { get; }

        bool IsCombineChecked { get; }

        int ScanResolution { get; }
    }
}
