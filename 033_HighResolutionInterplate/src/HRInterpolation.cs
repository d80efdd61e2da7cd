using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using System.Xml.Serialization;
using System.IO;

namespace HighResolutionInterplate
{
	/// <summary>
	/// BitmapInfo class saves info of a bitmap.
	/// </summary>
	public class BitmapInfo
	{
		/// <summary>
		/// Copies the bitmap's properties into fields so they stay readable after the bitmap itself
		/// is disposed.
		/// </summary>
		public int Flags;
		public int Height;
		public float HorizontalResolution;
		public ColorPalette Palette;
		public SizeF PhysicalDimension;
		public PixelFormat PixelFormat;
		public Size Size;
		public float VerticalResolution;
		public int Width;

		public BitmapInfo(Bitmap bitmap)
		{
			Flags = bitmap.Flags;
			Height = bitmap.Height;
			HorizontalResolution = bitmap.HorizontalResolution;
			Palette = bitmap.Palette;
			PhysicalDimension = bitmap.PhysicalDimension;
			PixelFormat = bitmap.PixelFormat;
			Size = bitmap.Size;
			VerticalResolution = bitmap.VerticalResolution;
			Width = bitmap.Width;
		}
	}

	/// <summary>
	/// HighResolution Interpolation Control
	/// </summary>
	public class HRInterplate
	{
		/// <summary>
		/// EstimatedRequiredSpace holds the needed bytes, or zero when the message-only constructor
		/// is used.
		/// </summary>
		public class OutOfSpaceException : ApplicationException
		{
			private readonly long m_EstimatedRequiredSpace;
			public long EstimatedRequiredSpace
			{
				get { return m_EstimatedRequiredSpace; }
			}
			public OutOfSpaceException(string message) : base(message)
			{ 
			}
			public OutOfSpaceException(string message, long estimatedRequiredSpace) : base(message)
			{
				m_EstimatedRequiredSpace = estimatedRequiredSpace;
			}
		}

		/// <summary>
		/// Image Format type
		/// </summary>
		public enum ImageFormatType
		{
			/// <summary>
			/// Passed by value to KIntp.dll, so the member order must match the native enum. RAW is
			/// last.
			/// </summary>
			Bmp,
			Emf,
			Exif,
			Gif,
			Icon,
			Jpeg,
			Png,
			Tiff,
			Wmf,
			RAW, //for KIntp.dll 
			imgRAWBMP = Bmp,
			imgRAWJPG = Jpeg,
			imgRAWPNG = Png,
			imgRAWTIF = Tiff,
			imgRAWKDC = RAW
		}

		///Most ImageFormat use non-loose mode.
		///the interpolation method(H(x)) equation: f(a * x) * (1/a) (when a > 0)
		public enum InterpolationMethod
		{
			/// <summary>
			/// Passed by value to the native library, so the member order must match its method
			/// numbering.
			/// </summary>
			Box, // 1 radius non-loose (a < 0 u 1 < u < 2)
			Triangle, // 1 radius non-loose (a < 0 0.5 * x + 1, -1 < x < 0, -0.5 * x + 1, 0 <= x < 1)
			Hermite, // 1 radius non-loose (a < 0 (2|x|-3)*|x|^2+1 0 < x <= 1)
			Bell, // 1.5 radius non-loose (a < 0 u - 0.5(u - 1.5)^2  0.5 < u < 1.5)
			CubicBSpline, // 2 radius non-loose (a < 0 u 2 < u < 1)
			Lanczos3, // 3 radius non-loose (a > 0 special function)
			Mitchell, // 2 radius non-loose (a > 0 special function)
			Cosine, // 1 radius non-loose (a > 0 u cos( pi * u / 2)  -1 < u < 1)
			CatmullRom, // 2 radius non-loose (a > 0 special function)
			Quadratic, // 1.5 radius non-loose (a < 0 u 3/4-u^2 -0.5 < u < 0.5 ,0.5*(u+1.5)^2,-1.5 < u <= -0.5,0.5*(u-1.5)^2,0.5 <= u < 1.5)
			QuadraticBSpline, // 1.5 radius non-loose (a < 0 u 0.75 - u * u 	-0.5 <= u <= 0.5 ,0.5 * u^2 - 1.5 * u + 1.125  0.5 <= u < 1.5  -0.5 * u^2 - 1.5 * u + 1.125  -1.5 <= u < -0.5)
			CubicConvolution, // 2 radius non-loose (a < 0 (a + 2)|x|^3 - (a + 3)|x|^2 + 1 0 < |x| <= 1   a|x|^3 - 5a|x|^2 +8a|x| -4a 1 < |x| <= 2)
			Lanczos8, // 8 radius non-loose
			Bicubic = CubicConvolution
		}

		#region constant
		/// <summary>
		/// The native side calls back with cdecl. The delegate must stay reachable for as long as
		/// native code holds the pointer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void OnProgressReporter(int nProgess);
		
		#endregion

		#region DLL Import

		/// <summary>
		/// The bool return uses the default 4-byte BOOL marshaling. ImageInpter2 marshals its
		/// return as a single byte (U1) instead.
		/// </summary>
		[DllImport("KIntp.dll")]
		public static extern
		bool ImageInpter(
			IntPtr imagedata, // Image data 3 bytes per pixel in bitmap
			int nWidth, // Input image width
			int nHeight, // Input image height
			int nChannel, // Input image sample per pixel
			float nXInputresolution, // Input image x-axis resolution
			float nYInputresolution, // Input image y-axis resolution
			InterpolationMethod interpolationMethod, // the method of interpolation
			int nOutWidth, // output image width
			int nOutHeight, // output image height
			string pCachePath, // cache path, the dir element should be same, and the path should not the same
			string pTargetImagePath, // save to target, for example:"c:\1.tif";
			ImageFormatType TargetImageFormat, // Target image format
			int quality, // Quality of image
			[MarshalAs(UnmanagedType.FunctionPtr)]OnProgressReporter pProgress); // if null don't report progress

		[DllImport("KIntp.dll")]
		[return : MarshalAs(UnmanagedType.U1)]
		public static extern
		bool ImageInpter2(
			IntPtr imagedata, // Image data 3 bytes per pixel in bitmap
			int nWidth, // Input image width
			int nHeight, // Input image height
			int nChannel, // Image sample per pixel
			float nXInputresolution, // Input image x-axis resolution
			float nYInputresolution, // Input image y-axis resolution
			InterpolationMethod interpolationMethod, // the method of interpolation
			int nOutWidth, // output image width
			int nOutHeight, // output image height
			string pTargetImagePath, // save to target, for example:"c:\1.tif";
			ImageFormatType TargetImageFormat, // Target image format
			int quality, // Quality of image
			[MarshalAs(UnmanagedType.FunctionPtr)]OnProgressReporter pProgress); // if null don't report progress

		/// <summary>
		/// Reads the raw file itself, given its dimensions, stride and bit depth, and writes the
		/// chosen format.
		/// </summary>
		[DllImport("KIntp.dll")]
		private static extern
		bool SaveToTarget(
		   string cacheFilePath, // save to target, for example:"c:\1.tif",.. 
		   string targetPath, 
		   int nWidth, 
		   int nHeight,
		   int nStride,
		   int nDepth,
		   float nXInputresolution,
		   float nYInputresolution,
		   ImageFormatType targetImageFormat,
		   int quality,
		   [MarshalAs(UnmanagedType.FunctionPtr)]OnProgressReporter pProgress);


		/// <summary>
		/// Resamples from the original resolution to the given x and y resolution while writing the
		/// target.
		/// </summary>
		[DllImport("KIntp.dll")]
		private static extern
		bool SaveToScaleTiff(
		   string sourceFileName,
		   string destinationFileName,
		   int width,
		   int height,
		   int stride,
		   int nDepth,
		   float xOriginalResolution,
		   float yOriginalResolution,
		   float xResolution,
		   float yResolution,
		   ImageFormatType TargetImageFormat,
		   int quality,
		   [MarshalAs(UnmanagedType.FunctionPtr)]OnProgressReporter pProgress);

		#endregion

		/// <summary>
		/// A static event, so progress from every instance reaches the same subscribers.
		/// </summary>
		public static event OnProgressReporter OnProgress;

		/// <summary>
		/// Kept in an instance field so the garbage collector cannot collect the callback while
		/// native code is still calling it.
		/// </summary>
		OnProgressReporter ProcessReporter = new OnProgressReporter(OnProgressReport);

		private BitmapInfo m_BitmapInfo;
		protected ExtendedImageInformation m_ExtendedImageInformation;
		private MemoryMap m_MemoryMap;

		public HRInterplate()
		{
		}

		/// <summary>
		/// Forwards native progress to subscribers. It does nothing when there are none.
		/// </summary>
		public static void OnProgressReport(int nProgess)
		{
			if (OnProgress != null)
			{
				OnProgress(nProgess);
			}
		}

		/// <summary>
		/// Depth is samples times 8. For example, 3 samples give 24 bits and 1 sample gives 8 bits.
		/// </summary>
		public bool SaveNorderixAs(
			string norderixFilePath,
			string targetPath,
			ImageFormatType targetImageFormat,
			int quality)
		{
			ImageInformation norderixFileInfomation = ReadRAWImageInfo(norderixFilePath);
			return SaveToTarget(
				norderixFilePath,
				targetPath,
				(int)norderixFileInfomation.Width,
				(int)norderixFileInfomation.Height,
				(int)norderixFileInfomation.Stride,
				norderixFileInfomation.SamplesPerPixel * 8,// bits per pixel, 8 bits per sample
				norderixFileInfomation.XResolution,
				norderixFileInfomation.YResolution,
				targetImageFormat,
				quality,
				new OnProgressReporter(OnProgressReport));
		}

		/// <summary>
		/// Same trailer read as SaveNorderixAs, but with a destination resolution for the scaled output.
		/// </summary>
		public bool SaveNorderixAsDownScaleTiff(
			string norderixFilePath,
			string targetPath,
			ImageFormatType targetImageFormat,
			int quality,
			float xDesResolution,
			float yDesResolution)
		{
			ImageInformation norderixFileInfomation = ReadRAWImageInfo(norderixFilePath);
			return SaveToScaleTiff(
				norderixFilePath,
				targetPath,
				(int)norderixFileInfomation.Width,
				(int)norderixFileInfomation.Height,
				(int)norderixFileInfomation.Stride,
				norderixFileInfomation.SamplesPerPixel * 8,// bits per pixel, 8 bits per sample
				norderixFileInfomation.XResolution,
				norderixFileInfomation.YResolution,
				xDesResolution,
				yDesResolution,
				targetImageFormat,
				quality,
				new OnProgressReporter(OnProgressReport));
		}

		public bool RawImageInpter(
		   string srcImagePath,
		   InterpolationMethod interpolationMethod,	// the method of interpolation
		   int nOutWidth,							// output image width
		   int nOutHeight,							// output image height
		   string pCachePath,						// cache path, for example:"c:\1.tmp"
		   string pTargetImagePath,					// save to target, for example:"c:\1.tif";
		   ImageFormatType TargetImageFormat,		// Target image format
		   int quality)								// Quality of image
		{
			// Checked before any file is touched, so a null path fails without reading the source.
			if (pCachePath == null || pTargetImagePath == null)
			{
				throw new NullReferenceException("the input string of function RawImageInpter is null");
			}

			try
			{
				ImageInformation imageInfomation= ReadRAWImageInfo(srcImagePath);
				// Only 3 samples of 8 bits or 1 sample of 8 bits are accepted. 1-bit input gets
				// its own message.
				if (imageInfomation.SamplesPerPixel != 3 || imageInfomation.BitsPerSample != 8)
				{
					if (imageInfomation.SamplesPerPixel != 1 || imageInfomation.BitsPerSample != 8)
					{
						if (imageInfomation.SamplesPerPixel == 1 && imageInfomation.BitsPerSample == 1)
						{
							throw new ApplicationException("Not Supported RAW file format.");
						}
						else
						{
							throw new ApplicationException("Unknown RAW file format.");
						}
					}	
				}
				// Calculate disk space needed
				// Cache file size + Target file size. Target file could be compressed because of jpeg format. Use 0.2 as average.
				string cacheDir = Directory.GetDirectoryRoot(pCachePath);
				// Drive roots are compared as strings further down to decide whether the cache and
				// target share a drive.
				string targetDir = Directory.GetDirectoryRoot(pTargetImagePath);
				DriveInfo cacheDrive = new DriveInfo(cacheDir);
				DriveInfo targetDrive = new DriveInfo(targetDir);

				long cacheFreeSpace = cacheDrive.AvailableFreeSpace;
				long targetFreeSpace = targetDrive.AvailableFreeSpace;
				// One byte per sample of the output. For example, 4000 x 3000 x 3 needs 36,000,000
				// bytes of cache.
				long neededCacheSpace = (long)nOutWidth * nOutHeight * imageInfomation.SamplesPerPixel;
				long neededTargetSpace = neededCacheSpace;
				if (TargetImageFormat != ImageFormatType.Bmp)
				{
					// Formats other than Bmp are estimated at 0.2 of the raw size. For example,
					// 36,000,000 becomes 7,200,000.
					neededTargetSpace = (long)(neededTargetSpace * 0.2);
				}
				LoggerManager.Write(string.Format("Interpolation require disk space for cache:{0}, for target:{1}.(width{2} height{3} sample{4})",
					neededCacheSpace,
					neededTargetSpace,
					nOutWidth,
					nOutHeight,
					imageInfomation.SamplesPerPixel),
					LogCategory.Debug, LogPriority.Informational, this);

				// On separate drives, each drive is checked against its own need. That exception
				// carries no estimate.
				if (cacheDir != targetDir)
				{
					if (cacheFreeSpace < neededCacheSpace || targetFreeSpace < neededTargetSpace)
					{
						throw new OutOfSpaceException("cache or target drive is out of space");
					}
				}
				else // 共用同一個磁碟機
				{
					// On one drive, both files must fit together. For example, 36,000,000 +
					// 7,200,000 = 43,200,000 bytes.
					if (cacheFreeSpace < (neededCacheSpace + neededTargetSpace))
					{
						throw new OutOfSpaceException("cache or target drive is out of space", neededTargetSpace + neededCacheSpace);
					}
				}

				// The file is mapped only after the space checks pass, so a refusal never opens
				// it.
				m_MemoryMap = new MemoryMap(srcImagePath);

				// Returns only when the native call finishes. Progress arrives through
				// ProcessReporter during the call.
				bool result = ImageInpter(
					m_MemoryMap.Memory,
					(int)imageInfomation.Width,
					(int)imageInfomation.Height,
					imageInfomation.SamplesPerPixel,
					imageInfomation.XResolution,
					imageInfomation.YResolution,
					interpolationMethod,
					nOutWidth,
					nOutHeight,
					pCachePath,
					pTargetImagePath,
					TargetImageFormat,
					quality,
					ProcessReporter);

				// The mapping is released before the cache file is deleted.
				if (m_MemoryMap != null)
				{
					m_MemoryMap.Dispose();
					m_MemoryMap = null;
				}

				// Remove Cache file after Interpolation.
				if (File.Exists(pCachePath))
				{
					try
					{
						// A failed delete is ignored, and the interpolation result is still
						// returned.
						File.Delete(pCachePath);
					}
					catch
					{ }
				}
				return result;
			}
			catch (OutOfMemoryException oome)
			{
				LoggerManager.Write(oome, LogCategory.Debug, this);
				// Logs the exception, then rethrows it with its original stack.
				throw;
			}
			catch (FileNotFoundException e)
			{
				LoggerManager.Write(e, LogCategory.Debug, this);
				throw;
			}
			catch (Exception e)
			{
				LoggerManager.Write(e, LogCategory.Debug, this);
				throw;
			}
			finally
			{
				// Runs on every path. Nulling the field after Dispose keeps the earlier release
				// from being repeated.
				if (m_MemoryMap != null)
				{
					m_MemoryMap.Dispose();
					m_MemoryMap = null;
				}
			}
		}

		/// <summary>
		/// The same flow as RawImageInpter, but with no cache file, so only the target drive is
		/// checked.
		/// </summary>
		public bool RawImageInpter2(
			string srcImagePath,
			InterpolationMethod interpolationMethod,		// the method of interpolation
			int nOutWidth,									// output image width
			int nOutHeight,									// output image height									
			string pTargetImagePath,						// save to target, for example:"c:\1.tif";
			ImageFormatType TargetImageFormat,				// Target image format
			int quality)									// Quality of image
		{
			if (pTargetImagePath == null)
			{
				throw new NullReferenceException("the input string of function RawImageInpter is null");
			}

			try
			{
				ImageInformation imageInfomation = ReadRAWImageInfo(srcImagePath);
				if (imageInfomation.SamplesPerPixel != 3 || imageInfomation.BitsPerSample != 8)
				{
					if (imageInfomation.SamplesPerPixel != 1 || imageInfomation.BitsPerSample != 8)
					{
						if (imageInfomation.SamplesPerPixel == 1 && imageInfomation.BitsPerSample == 1)
						{
							throw new ApplicationException("Not Supported RAW file format.");
						}
						else
						{
							throw new ApplicationException("Unknown RAW file format.");
						}
					}
				}
				// Calculate disk space needed
				// Target file could be compressed because of jpeg format. Use 0.2 as average.
				string targetDir = Directory.GetDirectoryRoot(pTargetImagePath);
				DriveInfo targetDrive = new DriveInfo(targetDir);

				long targetFreeSpace = targetDrive.AvailableFreeSpace;
				// For example, 4000 x 3000 x 1 = 12,000,000 bytes, or 2,400,000 for a format other
				// than Bmp.
				long neededTargetSpace = (long)nOutWidth * nOutHeight * imageInfomation.SamplesPerPixel;
				if (TargetImageFormat != ImageFormatType.Bmp)
				{
					neededTargetSpace = (long)(neededTargetSpace * 0.2);
				}
				LoggerManager.Write(
					string.Format("Interpolation require disk space for target:{0}.(width{1} height{2} sample{3})",
					neededTargetSpace,
					nOutWidth,
					nOutHeight,
					imageInfomation.SamplesPerPixel),
					LogCategory.Debug, LogPriority.Informational, this);

					if (targetFreeSpace < neededTargetSpace)
					{
						throw new OutOfSpaceException("cache or target drive is out of space", neededTargetSpace);
					}

				m_MemoryMap = new MemoryMap(srcImagePath);

				bool result = ImageInpter2(
					m_MemoryMap.Memory,
					(int)imageInfomation.Width,
					(int)imageInfomation.Height,
					imageInfomation.SamplesPerPixel,
					imageInfomation.XResolution,
					imageInfomation.YResolution,
					interpolationMethod,
					nOutWidth,
					nOutHeight,
					pTargetImagePath,
					TargetImageFormat,
					quality,
					ProcessReporter);

				if (m_MemoryMap != null)
				{
					m_MemoryMap.Dispose();
					m_MemoryMap = null;
				}

				return result;
			}
			catch (OutOfMemoryException oome)
			{
				LoggerManager.Write(oome, LogCategory.Debug, this);
				throw;
			}
			catch (FileNotFoundException e)
			{
				LoggerManager.Write(e, LogCategory.Debug, this);
				throw;
			}
			catch (Exception e)
			{
				LoggerManager.Write(e, LogCategory.Debug, this);
				throw;
			}
			finally
			{
				if (m_MemoryMap != null)
				{
					m_MemoryMap.Dispose();
					m_MemoryMap = null;
				}
			}
		}


		#region file header functions

		/// <summary>
		/// In kit image, we save the position of the image information xml in the end of file.
		/// This function read overhead information from a image file.
		/// </summary>
		/// <param name="path">The path of image.</param>
		/// <returns>ImageInformation struct</returns>
		public static ImageInformation ReadRAWImageInfo(string path)
		{
			// File layout: pixel data, then the ImageInformation XML, then an 8-byte offset to the
			// start of that XML.
			FileStream imageFileStream = null;
			try
			{

				// read data
				imageFileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				Int64 seekPosition = 0;
				// Marshal.SizeOf of an Int64 is 8, so this buffer holds the trailing offset.
				byte[] dataPointer = new byte[Marshal.SizeOf(seekPosition)];
				// A file shorter than 8 bytes makes this seek throw.
				imageFileStream.Seek(-dataPointer.Length, SeekOrigin.End);
				imageFileStream.Read(dataPointer, 0, dataPointer.Length);
				unsafe
				{
					fixed (byte* sp = dataPointer)
					{
						// The offset is read in machine byte order.
						seekPosition = Marshal.ReadInt64((IntPtr)sp);
					}
				}
				long trailerStart = imageFileStream.Length - dataPointer.Length;
				// The offset must lie between zero and the start of the 8-byte trailer.
				if (seekPosition < 0 || seekPosition > trailerStart)
				{
					throw new InvalidDataException("Image information position is outside of the file.");
				}
				imageFileStream.Seek(seekPosition, SeekOrigin.Begin);

				// parse data
				XmlSerializer headerSerializeObject = new XmlSerializer(typeof(ImageInformation));
				// XML length is the file length minus the offset minus 8. For example, a 1000-byte
				// file with offset 900 gives 92 bytes.
				byte[] infomationData = new byte[(imageFileStream.Length - seekPosition - dataPointer.Length)];
				imageFileStream.Read(infomationData, 0, infomationData.Length);
				ImageInformation imageInformation = (ImageInformation)headerSerializeObject.Deserialize(
					new MemoryStream(infomationData));
				// Values above int.MaxValue are refused because callers cast them to int.
				if (imageInformation.Width > int.MaxValue ||
					imageInformation.Height > int.MaxValue ||
					imageInformation.Stride > int.MaxValue ||
					imageInformation.SamplesPerPixel <= 0 ||
					imageInformation.BitsPerSample <= 0)
				{
					throw new InvalidDataException("Image information contains invalid dimensions.");
				}
				// Bytes per row rounded up. For example, width 100 with 3 samples of 8 bits gives
				// (2400 + 7) / 8 = 300, and width 10 at 1 bit gives 2.
				long minimumStride = ((long)imageInformation.Width * imageInformation.SamplesPerPixel * imageInformation.BitsPerSample + 7) / 8;
				// All rows must fit before the XML, so stride times height may not exceed the
				// offset.
				if (imageInformation.Stride < minimumStride ||
					(long)imageInformation.Stride * imageInformation.Height > seekPosition)
				{
					throw new InvalidDataException("Image dimensions exceed the image data in the file.");
				}
				imageFileStream.Dispose();
				return imageInformation;
			}
			catch (Exception e)
			{
				LoggerManager.Default.WriteLog(string.Format("HRInterpolation got exception{0}.", e), LogCategory.Debug);
				throw;
			}
			finally
			{
				if (imageFileStream != null)
				{
					imageFileStream.Dispose();
				}
			}
		}
		#endregion
	}




}
