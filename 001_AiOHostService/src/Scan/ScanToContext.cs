using System.Collections.Generic;
using Inkjet.DeviceSettings;
using Inkjet.Scanning;

namespace AiOHostService.Scan
{
    /// <summary>
    /// The request as it came from the device's scan button.
    /// </summary>
    public class ScanToParameters
    {
        public string deviceID;
        public Inkjet.Automation.ScanTo scanTo;
        public Inkjet.Automation.ScanType scanType;
        public Inkjet.Automation.ScanMode scanMode;
        public uint index;
    }

    /// <summary>
    /// Everything one scan-to job needs: the request, the user's scan-to-file settings and the
    /// settings handed to the scan job.
    /// </summary>
    public class ScanToContext
    {
        public ScanToParameters ScanToParameters { get; set; }

        public ScanSettingsToFile ScanSettings { get; set; }

        public ScanJobSettings ScanJobSettings { get; set; }
    }

    /// <summary>
    /// What a destination receives once the scan is done.
    /// </summary>
    public interface ISendToContext
    {
        List<string> NorderixFiles { get; }

        ScanToContext ScanToContext { get; }
    }

    public class SendToContext : ISendToContext
    {
        public List<string> NorderixFiles { get; set; }

        public ScanToContext ScanToContext { get; set; }
    }

    /// <summary>
    /// Where the scanned pages go: a file, the home center or another program.
    /// </summary>
    public interface IScanToDestination
    {
        ISendToContext SendToContext { get; set; }

        int SendTo();
    }

    /// <summary>
    /// Scan-to result codes, the AutomationReturnCode values reported to the device.
    /// </summary>
    public static class ScanResult
    {
        public const int Success = (int)Inkjet.Automation.AutomationReturnCode.SUCCESS;
        public const int FailInvalidParam = (int)Inkjet.Automation.AutomationReturnCode.APPLIST_INDEX_OUT_OF_RANGE;
        public const int FailNoDevicePresent = (int)Inkjet.Automation.AutomationReturnCode.CANNOT_GET_TWAIN_SOURCE_FROM_DEVICEID;
        public const int FailScan = (int)Inkjet.Automation.AutomationReturnCode.TWAIN_ERROR;
        public const int Cancelled = (int)Inkjet.Automation.AutomationReturnCode.USER_CANCELLED;
        public const int FailSaveToFile = (int)Inkjet.Automation.AutomationReturnCode.FAIL_TO_SAVE_TO_FILE;
    }
}
