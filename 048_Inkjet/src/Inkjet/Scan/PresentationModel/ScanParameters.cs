/*
 * Names scan settings and presentation-model properties as string constants. Most values equal
 * their names, and several match the strings ScanFixPresentationModel passes to
 * RaisePropertyChanged, such as SizeSelectIndex, ZoomRatio and IsFixedAspecRatio. Code that
 * notifies by literal text and code that compares against these constants must use the same
 * spelling, including forms such as Selelct and Aspec.
 */
namespace Inkjet.Scan.PresentationModel
{
    public static class ScanParameters
    {
        public const string CurrentPrinter = "CurrentPrinter";
        public const string AiOPrinters = "AiOPrinters";
        public const string Resolutions = "Resolutions";
        public const string CurrentResolution = "CurrentResolution";
        public const string ScanMode = "ScanMode";
        public const string ScanType = "ScanType";
        public const string IsPerfectPageVisible = "IsPerfectPageVisible";
        public const string IsCombineVisible = "IsCombineVisible";
        public const string IsCombineChecked = "IsCombineChecked";
        public const string IsPerfectPageChecked = "IsPerfectPageChecked";
        public const string IsGrayscaleVisible = "IsGrayscaleVisible";
        public const string SizeSelectIndex = "SizeSelectIndex";
        public const string SizeList = "SizeList";
        public const string Frames = "Frames";
        public const string SelelctFrameIndex = "SelelctFrameIndex";
        public const string ZoomRatio = "ZoomRatio";
        public const string IsPrinterInstalled = "IsPrinterInstalled";
        public const string ScanTypeImage = "ScanTypeImage";
        public const string IsFixedAspecRatio = "IsFixedAspecRatio";
        public const string InstalledPrinters = "InstalledPrinters";
        public const string SelectedPrinterName = "SelectedPrinterName";
        public const string ImageCountString = "ImageCountString";
        public const string ScanImageList = "ScanImageList";
        public const string ImageItems = "ImageItems";
        public const string FixImage = "FixImage";
        public const string ScanImagePathList = "ScanImagePathList";
        /// <summary>
        /// The value is ScanImageFileList, not the constant's own name, so any comparison must
        /// match that text.
        /// </summary>
        public const string ScanImageFile = "ScanImageFileList";
        public const string DuplexADF = "DuplexADF";

    }
}
