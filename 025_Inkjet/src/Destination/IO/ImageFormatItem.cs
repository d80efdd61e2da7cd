/*
 * Pairs a name with a GDI+ image format and an OCR output type so it can sit in a list of choices.
 * ToString returns DisplayName, so list controls show that text.
 */
using Inkjet.DeviceSettings;
using System.Drawing.Imaging;
namespace Inkjet.Destination.IO
{
	public class ImageFormatItem
	{
		public string Name
		{
			get;
			private set;
		}
		public string DisplayName
		{
			get;
			set;
		}
		public ImageFormat ImageFormat
		{
			get;
			private set;
		}
		public OCRType OCROutput
		{
			get;
			private set;
		}
		public ImageFormatItem(string name, ImageFormat imageFormat) : this(name, imageFormat, OCRType.NoUse)
		{
		}
		public ImageFormatItem(string name, ImageFormat imageFormat, OCRType ocrType)
		{
			this.Name = name;
			this.ImageFormat = imageFormat;
			this.OCROutput = ocrType;
			// DisplayName starts out equal to Name; Name stays fixed, but DisplayName can be
			// changed afterwards.
			this.DisplayName = this.Name;
		}
		public override string ToString()
		{
			return this.DisplayName;
		}
	}
}
