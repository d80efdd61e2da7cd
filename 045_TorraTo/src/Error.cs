/*
 * Error callback signature and the categories an error report can carry.
 */
using Inkjet.Diagnostics;

namespace TorraTo
{
    public delegate void ErrorEventHandler(string message, ErrorType errortype, ErrorCode errorCode);
    public enum ErrorType
    {
        APPLICATION = 0,
        DEVICE_MONITOR,
        INFO,
        VERIFY_FAILED
    }
}
