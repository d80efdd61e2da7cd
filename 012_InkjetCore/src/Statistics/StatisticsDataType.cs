/*
 * Enumerates numbered kinds of usage counters for copy, scan, save, ordering, 3D and video
 * activity; several later names are aliases that reuse an earlier value instead of adding one.
 */
namespace Inkjet.Core.Statistics
{
    public enum StatisticsDataType
    {
        /// <summary>
        /// Values are set explicitly and run contiguously from 0 to 53, so inserting or renumbering
        /// a member shifts what each number means.
        /// </summary>
        AllSizePhotoCopies = 0,
        Copies8pt5x11 = 1,
        Copies8x10 = 2,
        Copies5x7 = 3,
        Copies4x6 = 4,
        CopiesLessThan4x6 = 5,
        BorderlessCopies = 6,
        AllSizeBlackWhiteCopies = 7,
        
        ColorPhotoScans = 8,
        BlackWhitePhotoScans = 9,
        MultiImageScans = 10,
        ColorDocumentScans = 11,
        GrayscaleDocumentScans = 12,
        BlackWhiteDocumentScans = 13,
        OCRConversions = 14,
        
        CopyWithKPT = 15,
        CopyWithColorRestoration = 16,
        CopyWithRedeyeFix = 17,
        CopyWithSegmentation = 18,
        CopyWithPaperSaver = 19,
        CopyWithBrightnessAdjustment = 20,
        CopyWithConstrastAdjustment = 21,
        CopyWithSaturationAdjustment = 22,
        
        PhotoScanLE200Dpi = 23,
        PhotoScan300Dpi = 24,
        PhotoScan600Dpi = 25,
        PhotoScanGE1200Dpi = 26,
        ScanWithKPT = 27,
        ScanWithColorRestoration = 28,
        ScanWithRedeyeFix = 29,
        ScanWithBrightnessAdjustment = 30,
        ScanWithConstrastAdjustment = 31,
        ScanWithSaturationAdjustment = 32,
        
        NormalJpegSaved = 33,
        HighJpegSaved = 34,
        MaxJpegSaved = 35,
        LowJpegSaved = 36,
        OtherFormatSaved = 37,
        OrderClickedInMain = 38,
        /// <summary>
        /// Alias of 38, so both names are the same value, and Enum.ToString may return either name.
        /// </summary>
        NumberTimesOrderSuppliesMenu = OrderClickedInMain,
        
        DynamicLinkSupportCenterClicked = 39,
        UserInitDiagDataUploads = 40,
        ManualUploadSubmissionsCount = UserInitDiagDataUploads,
        InkOrderButtonClicked = 41,
        /// <summary>
        /// This name and OrderSupplies both equal 41, so three names share one counter.
        /// </summary>
        OrderConsumablesUsed = InkOrderButtonClicked,
        OrderSupplies = InkOrderButtonClicked,
        ScansSentToOtherApp = 42,
        ResourceCenterOpened = 43,
        TipsAndProjectCenter = ResourceCenterOpened,
		HC3DSamplePrint = 44,
		Num3D4x6 = 45,
		Num3DLTRA4 = 46,
		Num3DOther = 47,
		Num3DImageCreateSucceed = 48,
		Num3DImageCreateFail = 49,
        VideoCopies4x6 = 50,
        VideoCopiesA4 = 51,
        VideoCopiesOther = 52,
        VideoFrameCaptured = 53,
        /// <summary>
        /// Also an alias, so the highest distinct value stays 53.
        /// </summary>
        VideoGrabTimes = VideoFrameCaptured,
    }
}
