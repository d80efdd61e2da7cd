/*
 * Declares the COM-visible dual interfaces through which a host drives scan-to, transfer, camera
 * and service lifecycle requests, together with the enums passed as their arguments and the
 * integer result codes they return. IScanTo2 and IScanTo3 share DispIds 0 to 9, and IScanTo3 adds
 * a DispId 10 OnScanTo overload that also carries a ScanSource. IScanTo shares DispIds 0 to 7 with
 * them but puts RemindStatisticsSettings at DispId 8, where the others have OnSessionChange. Each
 * method returns an int where 0 means success and negative values report errors.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;

namespace Inkjet.Automation
{
    /// <summary>
    /// The Guid is the COM interface identity and InterfaceIsDual exposes the members both through
    /// the vtable and through IDispatch by DispId, so changing the Guid, a DispId or a signature
    /// breaks clients built against the published layout.
    /// </summary>
    [Guid("8CC9F819-514C-4f79-851C-6AD10EF8A53D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IScanTo3
    {
        [DispId(0)]
        int Test(int param);
        [DispId(1)]
        int GetScanToList([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] appList);
        [DispId(2)]
        int OnScanTo(
            string deviceID,
            ScanTo scanTo,
            ScanType scanType,
            ScanMode scanMode,
            uint appIndex);
        [DispId(3)]
        int OnTransfer(string deviceID);
        [DispId(4)]
        int OnCameraEvent(CameraEvent eventCode);
        [DispId(5)]
        int Release();
        [DispId(6)]
        int OnStart(string serviceArgs);
        [DispId(7)]
        int OnStop();
        [DispId(8)]
        int OnSessionChange(int lSession_Change, int lParam);
        [DispId(9)]
        int OnPowerChange(uint evt);
        /// <summary>
        /// This six-argument overload adds ScanSource; dispatch clients reach it by DispId 10,
        /// while DispId 2 keeps the five-argument form.
        /// </summary>
        [DispId(10)]
        int OnScanTo(
            string deviceID,
            ScanTo scanTo,
            ScanType scanType,
            ScanMode scanMode,
            ScanSource scanSource,
            uint appIndex);
    }


    /// <summary>
    /// Same members and DispIds as IScanTo3, without the ScanSource overload.
    /// </summary>
    [Guid("A988C46D-6F36-4822-99EA-56CB31A4930D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IScanTo2
    {
        [DispId(0)]
        int Test(int param);
        [DispId(1)]
        int GetScanToList([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] appList);
        [DispId(2)]
        int OnScanTo(
            string deviceID,
            ScanTo scanTo,
            ScanType scanType,
            ScanMode scanMode,
            uint appIndex);
        [DispId(3)]
        int OnTransfer(string deviceID);
        [DispId(4)]
        int OnCameraEvent(CameraEvent eventCode);
        [DispId(5)]
        int Release();
        [DispId(6)]
        int OnStart(string serviceArgs);
        [DispId(7)]
        int OnStop();
        [DispId(8)]
        int OnSessionChange(int lSession_Change, int lParam);
        [DispId(9)]
        int OnPowerChange(uint evt);
    }

    [Guid("D3DCB199-E8F3-4a1d-8C55-751B716EC3B6")]    
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IScanTo
    {
        [DispId(0)]
        int Test( int param );
        [DispId(1)]
        int GetScanToList([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] appList);
        [DispId(2)]
        int OnScanTo(
            string deviceID,
            ScanTo scanTo,
            ScanType scanType,
            ScanMode scanMode,
            uint appIndex);
        [DispId(3)]
        int OnTransfer(string deviceID);
        [DispId(4)]
        int OnCameraEvent(CameraEvent eventCode);
        [DispId(5)]
        int Release();
        [DispId(6)]
        int OnStart(string serviceArgs);
        [DispId(7)]
        int OnStop();
        /// <summary>
        /// DispId 8 here is RemindStatisticsSettings, so a dispatch call with DispId 8 reaches a
        /// different method on IScanTo than on IScanTo2 or IScanTo3.
        /// </summary>
        [DispId(8)]
        int RemindStatisticsSettings();
    }

    #region 

    [Guid("6819E300-535F-4b64-9F27-57FCC3C707FF")]
    [ComVisible(true)]
    public enum CameraEvent
    {
        CameraRemoved,
        PictBridgePresent,
        ImageLinkPresent
    }

    [Guid("D065CA54-8F4A-48be-BFFB-C432EC6B0E0D")]
    [ComVisible(true)]
    public enum ScanSource
    {
        /// <summary>
        /// Auto, ADF and AdfDuplex are aliases of the first three values, not further sources.
        /// </summary>
        Automatic = 0,
        Platen = 1,
        ADFSingleSided = 2,
        ADFDoubleSided = 3,
        Auto = Automatic,
        ADF = ADFSingleSided,
        AdfDuplex = ADFDoubleSided
    }

    [Guid("5DB7537A-0F75-4661-8558-8F4039797EA0")]
    [ComVisible(true)]
    public enum ScanTo
    {
        Email = 0,
        EasyShare = 1,
        File = 2,
        Application = 3,
        HomeCenter = 4,
        MemoryCard = 5,
        Printer = 6,
        OtherProgram = Application,
        /// <summary>
        /// None is 99, set well apart from the destinations numbered 0 to 6.
        /// </summary>
        None = 99
    }

    [Guid("F2A1E4D4-0271-4318-B1D0-44A0C4B470CF")]
    [ComVisible(true)]
    public enum ScanType
    {
        /// <summary>
        /// The later names are aliases sharing these numbers, so Faxing equals BlackAndWhite; when
        /// such a value is turned into text, as CallHomeCenter's logging does, .NET does not
        /// guarantee which alias name appears.
        /// </summary>
        BlackAndWhite = 0,
        Gray = 1,
        Color = 2,
        Automatic = 3,
        BlackWhite = BlackAndWhite,
        Grayscale = Gray,
        Colored = Color,
        Faxing = BlackAndWhite,
        VelnetoService = Gray,
        Standard = Color
    }

    [Guid("F208A8F7-5830-41e6-8AE2-F973B0D8C0E6")]
    [ComVisible(true)]
    public enum ScanMode
    {
        Picture = 0,
        Document = 1,
        SCAN_PICTURE = Picture,
        SCAN_DOCUMENT = Document
    }

    [Guid("B092C234-33C9-4600-9757-3D1821BAACCA")]
    public enum PrintTransferType
    {
        /// <summary>
        /// Values are numbered implicitly from 0 in declaration order, so inserting or reordering
        /// members changes the numbers that CameraPrintTransfer receives.
        /// </summary>
        BrowsePrint,
        Transfer,
        Both,
        None,
        PrintTransfer,
        PhotoTransfer,
        SaveTransfer,
        WiaTransfer,
        PrintTransferAuto
    }

    /// <summary>
    /// ScanTo Return Code
    /// </summary>
    public enum AutomationReturnCode:int
    {
        /// <summary>
        /// Zero is the only success value and every error is negative, which is why CallHomeCenter
        /// compares results against SUCCESS rather than testing for particular errors.
        /// </summary>
        SUCCESS = 0,
        UNKNOWN_ERROR = -1,
        COMMUNICATION_ERROR = -2,
        MISSING_COMPONENT = -3,
        TIME_OUT = -4,
        FAIL_TO_LAUNCH_HOMECENTER = -5,
        HOST_IS_BUSY = -6,
        NO_CONNECTED_PRINTER = -7,
        APPLIST_INDEX_OUT_OF_RANGE = -8,
        TWAIN_ERROR = -9,
        CANNOT_GET_TWAIN_SOURCE_FROM_DEVICEID = -10,
        HOMECENTER_HAVENOT_INITIALIZED_INTIME = -11,
        REGISTRY_INFO_NOT_EXIST = -12,
        USER_CANCELLED = -13,
        CANNOT_GET_SERIAL_NUMBER_FROM_DEVICEID = -14,
        CANNOT_GET_PRINTER_INFO_FROM_DEVICEID = -15,
        FAIL_TO_LAUNCH_SELECTED_APPLICATION = -16,
        FAIL_TO_SAVE_TO_FILE = -17
    
    }
    /// <summary>
    /// Carries no Guid, InterfaceType or DispId attributes, unlike the scan interfaces above.
    /// </summary>
    public interface IVelnetoAiO
    {
        void OpenImages(string[] paths, ScanMode scanMode, ScanType scanType);
        void OpenPrintImages(string[] paths);
        int CameraPrintTransfer(bool appRunning, PrintTransferType printTransferType);
        void ReleasePrintTransfer();
        void StartWorkflow(string workflowName);
        void OpenPrintTools(bool enableCPSetup);
        void OpenTipAndProjectCenter();
        void OpenOrderSupplies();
        void CreatePhotoCards();
    }
    #endregion
}
