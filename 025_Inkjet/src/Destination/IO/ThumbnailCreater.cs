/*
 * Writes metadata and a small embedded thumbnail into an existing JPEG through native ExifInfo.dll
 * calls. AddExifInfoToJpegWithOpenExif can first read the capture dates from a source JPEG. It
 * then opens the target for writing, adds JFIF density and thumbnail data, date, resolution, make
 * and software tags, and commits them with WriteInfo. GetThumbnailForExif shrinks the thumbnail to
 * fit 160x120 or 120x160, and PrepareThumbnailImageData turns it into RGB bytes for the native
 * call. The code treats a nonzero native result as failure and logs failures as warnings instead
 * of throwing.
 */
using Inkjet.Core.Media.Imaging;
using Inkjet.Diagnostics.Logging;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
namespace Inkjet.Destination.IO
{
	public class ThumbnailCreater
	{
		[DllImport("ExifInfo.dll")]
		private static extern int OpenExifHandle(string fileName, bool readOnly, out int handle);
		[DllImport("ExifInfo.dll")]
		private static extern int CloseExifHandle(int handle);
		[DllImport("ExifInfo.dll")]
		private static extern int AddExifInfoString(int handle, int tagLocation, int tagNumber, string info);
		[DllImport("ExifInfo.dll")]
		private static extern int AddExifInfoInt(int handle, int tagLocation, int tagNumber, int info);
		[DllImport("ExifInfo.dll")]
		private static extern int AddExifInfoRational(int handle, int tagLocation, int tagNumber, float info);
		[DllImport("ExifInfo.dll")]
		private static extern int GetExifInfoString(int handle, int tagLocation, int tagNumber, StringBuilder info, out uint infoBufLen);
		[DllImport("ExifInfo.dll")]
		private static extern int AddJfifInfo(int handle, ushort xDensity, ushort yDensity, ushort thumbnailWidth, ushort thumbnailHeight);
		[DllImport("ExifInfo.dll")]
		private static extern int AddThumbnail(int handle, ushort width, ushort height, byte numChannels, byte precision, IntPtr pData, uint dataLen, bool compress);
		[DllImport("ExifInfo.dll")]
		private static extern int WriteInfo(int handle);
		public void AddExifInfoToJpegWithOpenExif(Bitmap thumbnail, string fullPath, int xResolution, int yResolution, DateTime dateTimeOriginal, string originalPath, bool isNewScanedFile)
		{
			// Returns silently unless fullPath is an existing file ending in lowercase ".jpg" or
			// ".jpeg". The source check below lowercases originalPath and matches the suffixes
			// "jpg" or "jpeg".
			if (string.IsNullOrEmpty(fullPath) || !File.Exists(fullPath) || !(fullPath.EndsWith(".jpg") | fullPath.EndsWith(".jpeg")))
			{
				return;
			}
			try
			{
				// Both buffers stay empty when there is no JPEG source or it cannot be opened; the
				// date copy further down then skips them.
				StringBuilder sourceDateTimeOriginal = new StringBuilder(1024);
				StringBuilder sourceDateTimeDigitized = new StringBuilder(1024);
				if (!string.IsNullOrEmpty(originalPath) && (originalPath.ToLower().EndsWith("jpg") || originalPath.ToLower().EndsWith("jpeg")))
				{
					// A handle that is still zero is treated as never opened, so the finally block
					// closes only a nonzero handle.
					int handle = 0;
					try
					{
						int sourceResult = ThumbnailCreater.OpenExifHandle(originalPath, true, out handle);
						if (sourceResult != 0)
						{
							LoggerManager.Default.WriteLog("OpenExifHandle failed(" + sourceResult + ")", LogLevel.Warnning, LogCategory.HandledException, this);
						}
						else
						{
							uint infoBufLen = (uint)sourceDateTimeOriginal.Capacity;
							// The results of these reads are not checked; a failed read shows up
							// later only through the buffer's length.
							sourceResult = ThumbnailCreater.GetExifInfoString(handle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeOriginal, sourceDateTimeOriginal, out infoBufLen);
							infoBufLen = (uint)sourceDateTimeDigitized.Capacity;
							sourceResult = ThumbnailCreater.GetExifInfoString(handle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeDigitized, sourceDateTimeDigitized, out infoBufLen);
						}
					}
					finally
					{
						if (handle != 0)
						{
							ThumbnailCreater.CloseExifHandle(handle);
						}
					}
				}
				int targetHandle;
				int result = ThumbnailCreater.OpenExifHandle(fullPath, false, out targetHandle);
				if (result != 0)
				{
					LoggerManager.Default.WriteLog("OpenExifHandle failed(" + result + ")", LogLevel.Warnning, LogCategory.HandledException, this);
				}
				else
				{
					try
					{
					// The fitted bitmap's size is what both the JFIF header and the thumbnail data
					// describe.
					Bitmap thumbnailForExif = this.GetThumbnailForExif(thumbnail);
					result = ThumbnailCreater.AddJfifInfo(targetHandle, (ushort)xResolution, (ushort)yResolution, (ushort)thumbnailForExif.Width, (ushort)thumbnailForExif.Height);
					byte numChannels;
					byte[] thumbnailData = this.PrepareThumbnailImageData(thumbnailForExif, out numChannels);
					// For pixel formats that PrepareThumbnailImageData does not handle, no
					// thumbnail is embedded, although AddJfifInfo has already been given its size.
					if (thumbnailData != null)
					{
						// The native side receives a copy in unmanaged memory, which is freed as
						// soon as AddThumbnail returns or throws.
						IntPtr pThumbnailData = Marshal.AllocHGlobal(thumbnailData.Length);
						try
						{
							Marshal.Copy(thumbnailData, 0, pThumbnailData, thumbnailData.Length);
							// Passes the channel count from PrepareThumbnailImageData, 8 bits per
							// channel and a compress flag of true.
							result = ThumbnailCreater.AddThumbnail(targetHandle, (ushort)thumbnailForExif.Width, (ushort)thumbnailForExif.Height, numChannels, 8, pThumbnailData, (uint)thumbnailData.Length, true);
						}
						finally
						{
							Marshal.FreeHGlobal(pThumbnailData);
						}
					}
					// A new scan gets dateTimeOriginal as its capture time and the current time as
					// its digitized time.
					if (isNewScanedFile)
					{
						result = ThumbnailCreater.AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeOriginal, ExifConvert.ToExifDateTime(dateTimeOriginal));
						result = ThumbnailCreater.AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeDigitized, ExifConvert.ToExifDateTime(DateTime.Now));
					}
					else
					{
						// A source date is copied only when its length equals that of a freshly
						// formatted EXIF date string, so an empty or truncated read is skipped
						// instead of written.
						if (sourceDateTimeOriginal.Length == ExifConvert.ToExifDateTime(DateTime.Now).Length)
						{
							result = ThumbnailCreater.AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeOriginal, sourceDateTimeOriginal.ToString());
						}
						if (sourceDateTimeDigitized.Length == ExifConvert.ToExifDateTime(DateTime.Now).Length)
						{
							result = ThumbnailCreater.AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeDigitized, sourceDateTimeDigitized.ToString());
						}
					}
					// Each call's result is overwritten by the next; only the result of WriteInfo
					// gets logged.
					result = ThumbnailCreater.AddExifInfoRational(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_XResolution, xResolution);
					result = ThumbnailCreater.AddExifInfoRational(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_YResolution, yResolution);
					// Make and Software come from this assembly's company and product attributes
					// and are null when those attributes are missing.
					result = ThumbnailCreater.AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_Make, this.GetCompanyName());
					result = ThumbnailCreater.AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_Software, this.GetProductName());
					result = ThumbnailCreater.AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_DateTime, ExifConvert.ToExifDateTime(DateTime.Now));
					// The handle is closed in the finally block, whether or not WriteInfo succeeds.
					result = ThumbnailCreater.WriteInfo(targetHandle);
					if (result != 0)
					{
						LoggerManager.Default.WriteLog("WriteInfo failed(" + result + ")", LogLevel.Warnning, LogCategory.HandledException, this);
					}
					}
					finally
					{
						ThumbnailCreater.CloseExifHandle(targetHandle);
					}
				}
			}
			catch (Exception exception)
			{
				LoggerManager.Default.WriteException(exception, LogLevel.Warnning, this);
			}
		}
		private string GetCompanyName()
		{
			// Reads the attribute from the assembly that contains this class, not from the calling
			// application.
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			if (Attribute.IsDefined(executingAssembly, typeof(AssemblyCompanyAttribute)))
			{
				AssemblyCompanyAttribute assemblyCompanyAttribute = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(executingAssembly, typeof(AssemblyCompanyAttribute));
				return assemblyCompanyAttribute.Company;
			}
			return null;
		}
		private string GetProductName()
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			if (Attribute.IsDefined(executingAssembly, typeof(AssemblyProductAttribute)))
			{
				AssemblyProductAttribute assemblyProductAttribute = (AssemblyProductAttribute)Attribute.GetCustomAttribute(executingAssembly, typeof(AssemblyProductAttribute));
				return assemblyProductAttribute.Product;
			}
			return null;
		}
		private Bitmap GetThumbnailForExif(Bitmap thumbnail)
		{
			// A zero-sized bitmap is returned as it is, so the scale factors below never divide by
			// a zero size.
			if (thumbnail.Width == 0 || thumbnail.Height == 0)
			{
				return thumbnail;
			}
			// A square bitmap counts as landscape and is fitted within 160x120.
			bool isPortrait = thumbnail.Width < thumbnail.Height;
			if (isPortrait && (thumbnail.Width > 120 || thumbnail.Height > 160) || (!isPortrait && (thumbnail.Width > 160 || thumbnail.Height > 120)))
			{
				PixelFormat pixelFormat = thumbnail.PixelFormat;
				int width;
				int height;
				if (isPortrait)
				{
					// Scales to the height limit unless that overshoots the width limit. For
					// example, 390x400 gives widthAtMaxHeight 156, which is over 120, so the
					// result is 120x123. A 300x400 bitmap gives exactly 120 and becomes 120x160.
					int widthAtMaxHeight = (int)(thumbnail.Width * (160f / thumbnail.Height));
					int heightAtMaxWidth = (int)(thumbnail.Height * (120f / thumbnail.Width));
					if (widthAtMaxHeight > 120)
					{
						width = 120;
						height = heightAtMaxWidth;
					}
					else
					{
						width = widthAtMaxHeight;
						height = 160;
					}
				}
				else
				{
					// Same rule with the limits swapped. For example, 400x100 gives
					// widthAtMaxHeight 480, which is over 160, so it becomes 160x40. A 200x180
					// bitmap gives 133 and becomes 133x120.
					int widthAtMaxHeight = (int)(thumbnail.Width * (120f / thumbnail.Height));
					int heightAtMaxWidth = (int)(thumbnail.Height * (160f / thumbnail.Width));
					if (widthAtMaxHeight > 160)
					{
						width = 160;
						height = heightAtMaxWidth;
					}
					else
					{
						width = widthAtMaxHeight;
						height = 120;
					}
				}
				// The new bitmap keeps the source pixel format, so PrepareThumbnailImageData sees
				// the same format. Graphics.FromImage throws for indexed formats.
				Bitmap bitmap = new Bitmap(width, height, pixelFormat);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.DrawImage(thumbnail, new RectangleF(0f, 0f, width, height), new RectangleF(0f, 0f, thumbnail.Width, thumbnail.Height), GraphicsUnit.Pixel);
				}
				return bitmap;
			}
			return thumbnail;
		}
		private byte[] PrepareThumbnailImageData(Bitmap thumbnail, out byte numChannels)
		{
			byte[] imageData = null;
			numChannels = 0;
			PixelFormat pixelFormat = thumbnail.PixelFormat;
			// Only 24-bit and 32-bit RGB formats are read, and any alpha is dropped. Any other
			// format returns null with numChannels 0.
			switch (pixelFormat)
			{
			case PixelFormat.Format24bppRgb:
			case PixelFormat.Format32bppRgb:
			case PixelFormat.Format32bppPArgb:
			case PixelFormat.Format32bppArgb:
			{
				numChannels = 3;
				imageData = new byte[thumbnail.Width * thumbnail.Height * numChannels];
				int pixelCount = thumbnail.Width * thumbnail.Height;
				for (int i = 0; i < pixelCount; i++)
				{
					// Pixels are taken in row-major order. For a width of 4, i = 5 is pixel (1,1)
					// and fills bytes 15 to 17 as R, G, B.
					int x = i % thumbnail.Width;
					int y = i / thumbnail.Width;
					Color pixel = thumbnail.GetPixel(x, y);
					imageData[i * 3] = pixel.R;
					imageData[i * 3 + 1] = pixel.G;
					imageData[i * 3 + 2] = pixel.B;
				}
				break;
			}
			default:
				return null;
			}
			return imageData;
		}
	}
}
