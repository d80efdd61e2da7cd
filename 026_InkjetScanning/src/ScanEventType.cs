/*
 * Twelve event kinds numbered implicitly from Start = 0, so Error is 3 and WIAShowError is 11.
 */
namespace Inkjet.Scanning
{
    public enum ScanEventType
    {
        Start = 0,

        Close,

        Cancel,

        Error,

        TransferStart,

        TransferComplete,

        InterpolationStart,

        InterpolationComplete,

        InterpolationProgress,

        ScanComplete,

        Failure,

        WIAShowError
    }
}
