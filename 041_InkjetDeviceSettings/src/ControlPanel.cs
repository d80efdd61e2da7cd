using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace Inkjet.DeviceSettings
{
	#region Enums
	#region Resolutions

	/// <summary>
	/// Members are numbered 0 to 4 in declaration order, so reordering or inserting changes any
	/// value stored as a number.
	/// </summary>
	public enum ResolutionPicEnum
	{
		SeventyFive,
		OneHundredFifty,
		TwoHundred,
		ThreeHundred,
		SixHundred
	}

	/// <summary>
	/// Matches ResolutionPicEnum index for index up to ThreeHundred, but has no SixHundred.
	/// </summary>
	public enum ResolutionDocEnum
	{
		SeventyFive,
		OneHundredFifty,
		TwoHundred,
		ThreeHundred
	}

	#endregion
	#region File Formats

	public enum FileFormatDocEnum
	{
		JPEG,
		TIFF,
		PDF,
		RTF,
		// Two more TIFF variants the scan-to-file settings can name.
		fformatTiff1,
		fformatTiff2,

		// Other names callers use for the same formats.
		FORMAT_JPG = JPEG,
		FORMAT_TIF = TIFF,
		FORMAT_PDF = PDF,
		FORMAT_RTF = RTF,
		fformatJpeg = JPEG,
		fformatTiff = TIFF,
		SearchablePdf = PDF,
		Text = RTF,
		// With no OCR the document format falls back to JPEG (see DeviceSettings.GetScanSettings).
		Auto = JPEG
	}

	public enum FileFormatPicEnum
	{
		JPEG,
		BMP,
		TIFF,

		// Other names callers use for the same formats.
		FORMAT_JPG = JPEG,
		FORMAT_BMP = BMP,
		FORMAT_TIF = TIFF,
		Jpg = JPEG,
		pformatJpeg = JPEG,
		pformatBmp = BMP,
		pformatTiff = TIFF
	}

	#endregion
	#region Misc ENum

	[Localize()]
	public enum ScanAs
	{
		ColorPicture,
		BlackAndWhitePicture,
		ColorDocument,
		GrayscaleDocument,
		BlackAndWhiteDocument,
		// The scan settings page's own choices: the user picks at scan time, and a document
		// scanned as set on the printer's panel.
		UserSelect,
		DocumentSU,
		// The scan-to managers' colour choices, each told apart from the others.
		Auto,
		Color,
		Gray,
		GrayscalePicture,

		// Other names callers use.
		Picture = ColorPicture,
		Document = ColorDocument
	}

	public enum ScanDocQualityEnum
	{
		Low,
		Normal,
		High,
		Maximum,

		// Other names callers use.
		docQualityLowestFileSize = Low,
		docQualityGoodCompression = Normal,
		docQualityBestImageQualitySmallestFileSize = High,
		docQualityBestImageQuality = Maximum
	}

	public enum ScanPictureQualityEnum
	{
		Low,
		Normal,
		High,
		Maximum,

		// Other names callers use.
		picQualityLow = Low,
		picQualityMedium = Normal,
		picQualityHigh = High,
		picQualityMaximum = Maximum
	}

	public enum SharpenLevelEnum
	{
		None,
		Normal,
		High,
		Exaggerated
	}

	/// <summary>
	/// NONE is value 2, so a zeroed field means PDF, not NONE.
	/// </summary>
	public enum OCRType
	{
		PDF,
		RTF,
		NONE,
		// OCR to a web page or to plain text.
		HTML,
		PlainText,

		// Other names callers use: searchable PDF, editable text, and no OCR (an image file).
		OCR_PDF = PDF,
		Pdf = PDF,
		Searchable = PDF,
		TextWithPicture = PDF,
		OCR_RTF = RTF,
		MicrosoftWord = RTF,
		Word = RTF,
		TextOnly = RTF,
		OCR_JPG = NONE,
		NoOCR = NONE,
		None = NONE,
		NoUse = NONE,
		OCR_Type_No = NONE,
		Picture = NONE,
		TXT = PlainText,
	}

	public enum SendToAppEnum
	{
		File,
		Email,
		ESS,
		Other,
		Save = File, SendToAppNoPreview = Other, OpenApp = Other,
		EasyShare = ESS,
	}

	public enum ItemTypeEnum
	{
		Picture,
		Document
	}

	#endregion
	#endregion

	#region Structures

	public enum PictureSource
	{
		Print,
		Edit,
		Scan,
		Copy,
		ScanTo,
		Video,
		// A scan cropped on the fix-scan page.
		ScanCrop,
		Hp480Printer = Copy, ScanDevice = Scan, VideoDevice = Video, VideoPrinting = Video,
		Printing = Print, ScanToApp = ScanTo,
	}

	public enum PictureContentType
	{
		Picture,
		Document,
		Photo = Picture,
	}

	/// <summary>
	/// A new instance has Initialized false, all strings null and each enum at its first member,
	/// such as JPEG or Low. Callers that pass it on share the one instance.
	/// </summary>
	public class ScanSettingsToFile
	{
		/// <summary>
		/// Stays false until set explicitly, so a new ScanSettingsToFile reads as not yet
		/// filled in.
		/// </summary>
		public bool Initialized;

		#region Picture

		// Picture Format
		public ScanAs PictureScanAs;
		public FileFormatPicEnum PictureFileType;
		public bool PictureAutoDetect;
		/// <summary>
		/// This is a plain int rather than a resolution enum, so its range is not checked here.
		/// </summary>
		public int PictureResolution;
		public ScanPictureQualityEnum PictureQuality;
		public ScanDocQualityEnum DocumentQuality;

		// Picture Actions
		public bool PicturePreviewOnComputer;
		public bool PicturePromptForFilename;
		public bool PictureAutoSave;

		// Picture Destination
		public string PictureBaseName;
		public string PictureLocation;
		public bool PictureSaveInNewFolder;
		public string PictureEmailApplication;
		public bool PictureSendToFavorite;

		#endregion
		#region Document

		public ScanAs DocumentScanAs;
		public FileFormatDocEnum DocumentFileType;
		public OCRType DocumentOcrType;
		public int DocumentResolution;
		
		public bool DocumentPromptForFilename;
		public bool DocumentAutoSave;
		
		public string DocumentBaseName;
		public string DocumentLocation;
		public bool DocumentSaveInNewFolder;
		public string DocumentEmailApplication;

		public bool ShowSaveMessage;

		#endregion
	}

	#endregion
}
