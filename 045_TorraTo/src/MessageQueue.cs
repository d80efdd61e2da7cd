/*
 * Request kinds the device worker handles, response statuses it fires, and callback signatures for
 * completion and progress.
 */
using Inkjet.Diagnostics;


namespace TorraTo
{
    #region Enums
    public enum MessageType
    {
        SelectDevice = 0,
        EnterUpgradeMode,
        ExitUpgradeMode,
        ConnectToDevice,
        Status,
        ReadNVMVerify,
        ReadNVM,
        Flash,
        Load,
        ReConnectToDevice,
        WriteNVM,
        ResetDevice,
        Close,
        UpgradeFW
    }

    /// <summary>
    /// TRYING is an interim status. Other values end a request.
    /// </summary>
    public enum ResponseStatus
    {
        SUCCESS =0,
        SELECTED,
        CONNECTED,
        TRYING,
        FAILED,
        TIME_OUT,
        IDLE,
        BUSY,
        LOADED,
        FLASHED,
        NVMREAD,
        NVMWRITE,
        CRITICAL_ERROR
    }
    #endregion

    #region Delegates

    /// <summary>
    /// Receives every response fired for a request, interim ones included, so a single request may
    /// invoke it many times.
    /// </summary>
    public delegate void MessageRequestCompleteEventHandler(MessageResponse messageResponse);

    public delegate void OperationProgressEventHandler(int progress);
    #endregion
}
