namespace Inkjet.Diagnostics
{
    /// <summary>
    /// Unnumbered members take the previous value plus one, so inserting or reordering a member
    /// shifts every later code. Keep the explicit assignments in place to hold the published
    /// numbers.
    /// </summary>
    public enum ErrorCode : uint
    {
        NONE = 0x0000,
        UnKnown = 1000,

        /// <summary>
        /// Codes from 2000 to 2011 follow in order, so EasyShareInitializationFailed is 2011.
        /// </summary>
        FileNotFound = 2000,
        Copy_ScanBeginFailed,
        Copy_PreviewBeginFailed,
        Copy_ScanEventError,
        Copy_PreFilterMessageFailed,
        Scan_ScanBeginFailed,
        Scan_PreviewBeginFailed,
        Scan_ScanEventError,
        Scan_ScanError,
        Scan_PreFilterMessageFailed,
        UnhandledHomeCenterError,
        EasyShareInitializationFailed,
        /// <summary>
        /// Set explicitly to 2013, so 2012 is never assigned. The members down to
        /// OpeningResourceCenterError then run to 2039.
        /// </summary>
        GetAiOPrinterSettingsError = 2013,
        GetScanSettingsError,
        GetFaxSettingsError,
        GetWiFiSettingsError,
        PrinterBusyError,
        SavingAiOPrinterSettingsError,
        SavingScanSettingsError,
        SavingFaxSettingsError,
        SavingWiFiSettingsError,
        ScanSettingsControlStateChangedError,
        CloseScanSettingsError,
        CalibrationFailed,
        PrintHeadCleaningFailed,
        FirmwareUpgradeFailed,
        PrintPreview_PrintFailed,
        MovingApplicationUpError,
        MovingApplicationDownError,
        AddingApplicationToListError,
        RemovingApplicationToListError,
        EditApplicationError,
        UpdatingApplicationListUIError,
        SavingApplicationsListError,
        AboutFormSetupError,
        ScanOperationCouldNotBeCompleted,
        CopyOperationNotCompleted,
        OpeningMainSettingsError,
        OpeningResourceCenterError,

        //2040
        ConnectingToInspirationCenterError,
        LoadingAiOPrinterSettingsFailed,
        LoadingScanSettingsFailed,
        LoadingFaxSettingsFailed,
        GettingSettingsForPrintingError,
        RestoreFactoryDefaultsError,
        CloseAiOPrinterSettingsError,
        CloseFaxSettingsError,
        StandByValueInvalid,
        SleepValueInvalid, 
        OpeningWindowsAddressBookFailed,

        DraggingPhoneBookEntryError,
        /// <summary>
        /// Set explicitly to 2053, so 2052 is skipped. DraggingPhoneBookEntryError above it is
        /// 2051.
        /// </summary>
        QuickDialButtonDragError = 2053,
        AddItemToPhoneBookFailed,
        SyncTimeError,
        Copy_CopyEventError,
        DiagnosticUploadError,
        DiagnosticDisableError,
        DiagnosticsFormLoadError,
        SetCameraModeError,

        MultiplePrintersConnected,
        NoPrintersConnected,
        PrintingSettingsError,
        UnknownPrintingSettingsError,
        PrintingOutOfMemory,
        PrintingUnknownError,
        UnknownSyncronizeError,
        OCRFailedCreatingPDF,
        OCRFailedCreatingRTF,
        UnhandledExceptionOnBackgroundThread,

        PrintOperationNotCompleted,
        EditOperationNotCompleted,
        NullConnectedPrinterModel,
        NoDefaultBrowser,
        WorkflowInitializationFailed,
        FileLoadFailed,
        OutOfMemory,
        InvalidPictureFormat,
        NoValidImageOnOpenPrintImags,
        InvalidImageFoundedOnOpenPrinterImages,

        Print,
        SaveToFileFail,
        SendToEmail,
        OpenUseProgram,
        SendToEasyShare,
        OcrFail,
        MapiFail,
        InterpolateFail,
        StartInterpolateProcess,
        InterpolateOutOfMemory,

        EmailAttachFileTooLarge,
        AlbumAlreadyExist,
        AddPictureToEasyShare,
        LaunchEss,
        NoEnoughDiskSpace,

        AllImageFilesNotFound,
        SomeOfImageFilesNotFound,
        SelectedImageFileNotFoundInEdit,
        SelectedImageFilesNotFoundInDestination,
        UnableToOpenHelp,
        SendToEasyShareTimeOut,
        InterpolationReturnFailValue,
        InterpolationReturnWrongFilePath,
        OcrSavedFileNotExist,
        Scan_TwainSourceNotFound,

        Scan_DSOperationFailed,
        Scan_FileTransferFailed,
        Scan_CapabilityFailed,
        Scan_ResolutionUnsupport,
        Scan_DeleteFramesFailed,
        Scan_MaxFramesUnsupport,
        Scan_GetImageInfoFailed,
        GetTwainSourceFailed,
        SendToFenriRelFailed,
        SendToFenriRelWebError,

        SendToFenriRelApiError,
        SendToFenriRelInvalidSessionId,
        PrinterNotExsit,
        UploadFailedGenericError,
        UploadFailedNoUploadUtility,
        UploadFailedNoInternetConnection,

        /// <summary>
        /// Set to 2138 to fill the gap left before SendToGoogleDocsFailed. ArialFontError is 2140.
        /// </summary>
        SomeOfVideoFilesNotFound=2138,
        AllVideoFilesNotFound,
        ArialFontError,

        /// <summary>
        /// This restarts at 2120. SDKVersionTooLow therefore equals UploadFailedNoUploadUtility,
        /// and GetSDKVersionError equals UploadFailedNoInternetConnection. Converting those numbers
        /// back to a name cannot tell the two apart.
        /// </summary>
        SDKVersionTooLow=2120,
        GetSDKVersionError,
        FlashingTimeOut,
        NotConnecteToInternet,
        FWNoPrinterInstalled,
        FWDownloadWebFileFailed,
        RBNVersionMisMatch,
        FWFileNotFound,
        FlashCommandEmpty,
        GetRBNVersionFailed,
        PrinterNotReadyForFlashing,
        PrinterConnectionTypeError,
        NoUpdateAvailable,
        ErrorFlashingPrinter,
        FWNoPrinterNameCommand,

        /// <summary>
        /// Continues from FWNoPrinterNameCommand (2134), so this member is 2135 and
        /// SendEmailFailed_Interpolate is 2137.
        /// </summary>
        Scan_PreviewError,
        SendEmailFailed_NoClient,
        SendEmailFailed_Interpolate,

        /// <summary>
        /// Set explicitly to 2141, directly after ArialFontError (2140). The WIA codes run on from
        /// here to 2151.
        /// </summary>
        SendToGoogleDocsFailed = 2141,
        SendToGoogleDocsWebError,
        SendToGoogleDocsApiError,
        SendToGoogleDocsInvalidSessionId,
        SaveFileTimeout,
        SendToGoogleDocsFileTooLarge,

        WIAScannerIsBusy,
        WIAScannerDisconnected,
        WIAScanGeneralError,
        WIAScannerJamPaper,
        WIALowMemory
    }
}
