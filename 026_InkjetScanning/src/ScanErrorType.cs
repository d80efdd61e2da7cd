/*
 * Error codes with explicit values 0 to 14, where NONE = 0 means no error and codes 9 to 13 carry
 * the WIA prefix.
 */
namespace Inkjet.Scanning
{
    public enum ScanErrorType
    {
        NONE = 0,

        TwainSourceNotExist = 1,

        DSOperationError = 2,

        FileTransferError = 3,

        CapabilityError = 4,

        ResolutionUnsupport = 5,

        DeleteFramesError = 6,

        MaxFramesUnsupport = 7,

        GetImageInfoError = 8,

        WIAScannerIsBusy = 9,

        WIAGeneralError = 10,

        WIAScannerDisconnected = 11,

        WIAScannerJamPaper = 12,

        WIALowMemory = 13,

        NotInstalled = 14
    }
}
