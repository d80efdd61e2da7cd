/*
 * Turns a flat list of Argument name/value pairs into typed image report settings. The constructor
 * hands the list to Parse, which resets every property and then walks the list once. Each
 * recognised name is stored in its property, and a repeated name or a null value throws a logged
 * ArgumentException. Integer arguments go through int.Parse, and the resolution argument is mapped
 * from a fixed set of strings to a dots-per-inch number. After the loop all eight arguments must
 * have appeared, unless an imagesize of zero was given; in that case whatever was found is kept
 * and the rest stay at their reset values.
 */
using System;
using System.Collections;

using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	public class ReportImageArgs
	{
		/// <summary>
		/// All parsing runs inside the constructor, so any failure surfaces as an exception from
		/// new and no partly built instance reaches the caller.
		/// </summary>
		public ReportImageArgs(ArrayList a_arraylistArgs)
		{
			Parse(a_arraylistArgs);
		}
		
		private void Parse(ArrayList a_arraylistArgs)
		{
			// These defaults matter for the zero-size early return below: any argument not
			// supplied in that case keeps null or 0.
			CameraID = null;
			CompressionMode = null;
			ImageFormat = null;
			ImageWidth = 0;
			ImageHeight = 0;
			ImageSize = 0;
			ImageResolutionX = 0;
			BlankImageContent = 0;
			
			if (a_arraylistArgs == null) {
				Log.WriteMessage("Null argument: a_arraylistArgs");
				throw new ArgumentNullException();
			}
			
			// There is one flag per accepted name. The flags drive both the repeat check inside
			// the loop and the completeness check after it.
			bool blArgumentCameraIDFound = false;
			bool blArgumentCompressionModeFound = false;
			bool blArgumentImageFormatFound = false;
			bool blArgumentImageWidthFound = false;
			bool blArgumentImageHeightFound = false;
			bool blArgumentImagesizeFound = false;
			bool blArgumentImageresolutionxFound = false;
			bool blArgumentBlankImageContentFound = false;
			
			// Each element is cast to Argument, so an element of another type makes foreach throw
			// InvalidCastException. The switch matches names case-sensitively, so "CameraId" would
			// fall to the default branch.
			foreach (Argument argument in a_arraylistArgs) {
				switch (argument.Name) {
					case "cameraid":
						// A second occurrence of the same name is an error; it does not override
						// the first value.
						if (blArgumentCameraIDFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						CameraID = argument.Value;
						blArgumentCameraIDFound = true;
						break;
					case "compressionmode":
						if (blArgumentCompressionModeFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						CompressionMode = argument.Value;
						blArgumentCompressionModeFound = true;
						break;
					case "imageformat":
						if (blArgumentImageFormatFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						ImageFormat = argument.Value;
						blArgumentImageFormatFound = true;
						break;
					case "imagewidth":
						if (blArgumentImageWidthFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						// int.Parse throws FormatException for non-numeric text and
						// OverflowException outside the int range. Neither exception is caught
						// here, so it propagates without a log entry.
						ImageWidth = int.Parse(argument.Value);
						blArgumentImageWidthFound = true;
						break;
					case "imageheight":
						if (blArgumentImageHeightFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						ImageHeight = int.Parse(argument.Value);
						blArgumentImageHeightFound = true;
						break;
					case "imagesize":
						if (blArgumentImagesizeFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						ImageSize = int.Parse(argument.Value);
						blArgumentImagesizeFound = true;
						break;
					case "imageresolutionx":
						if (blArgumentImageresolutionxFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						// The value must be one of the listed strings; for example "300_dpi" sets
						// 300. An unlisted string is logged and leaves ImageResolutionX at its
						// reset value 0. It still counts as found, so it does not trigger the
						// missing-arguments error.
						switch (argument.Value) {
							case "75_dpi":
								ImageResolutionX = 75;
								break;
							case "100_dpi":
								ImageResolutionX = 100;
								break;
							case "150_dpi":
								ImageResolutionX = 150;
								break;
							case "200_dpi":
								ImageResolutionX = 200;
								break;
							case "240_dpi":
								ImageResolutionX = 240;
								break;
							case "300_dpi":
								ImageResolutionX = 300;
								break;
							case "400_dpi":
								ImageResolutionX = 400;
								break;
							case "600_dpi":
								ImageResolutionX = 600;
								break;
							case "1200_dpi":
								ImageResolutionX = 1200;
								break;
							case "2400_dpi":
								ImageResolutionX = 2400;
								break;
							case "4800_dpi":
								ImageResolutionX = 4800;
								break;
							case "9600_dpi":
								ImageResolutionX = 9600;
								break;
							case "19200_dpi":
								ImageResolutionX = 19200;
								break;
							default:
								Log.WriteMessage("Unexpected imageresolutionx: " + argument.Value);
								break;
						}
						blArgumentImageresolutionxFound = true;
						break;
					case "blankimagecontent":
						if (blArgumentBlankImageContentFound) {
							Log.WriteMessage("Argument repeated: "+argument.Name);
							throw new ArgumentException();
						}
						if (argument.Value == null) {
							Log.WriteMessage("Missing argument value: "+argument.Name);
							throw new ArgumentException();
						}
						BlankImageContent = int.Parse(argument.Value);
						blArgumentBlankImageContentFound = true;
						break;
					default:
						// Unknown names are only written to the debug log and do not stop the
						// loop.
						Log.WriteDebugMessage("Unexpected argument: "+argument.Name);
						break;
				}
			}
			
			// An imagesize of exactly 0 ends parsing without the completeness check. For example,
			// a list holding only imagesize=0 succeeds with CameraID null and every number 0. A
			// nonzero size, or no imagesize at all, falls through to the check that requires all
			// eight.
			if (blArgumentImagesizeFound && ImageSize == 0) {
				return;
			}
			
			// Any single missing flag fails the whole parse, and the logged message does not say
			// which argument was absent.
			if (!blArgumentCameraIDFound || !blArgumentCompressionModeFound || !blArgumentImageFormatFound || !blArgumentImageWidthFound || !blArgumentImageHeightFound || !blArgumentImagesizeFound || !blArgumentImageresolutionxFound || !blArgumentBlankImageContentFound) {
				Log.WriteMessage("Missing arguments");
				throw new ArgumentException();
			}
		}
		
		public string CameraID
		{
			get {
				return m_strCameraID;
			}
			set {
				m_strCameraID = value;
			}
		}
		
		public string CompressionMode
		{
			get {
				return m_strCompressionMode;
			}
			set {
				m_strCompressionMode = value;
			}
		}
		
		public string ImageFormat
		{
			get {
				return m_strImageFormat;
			}
			set {
				m_strImageFormat = value;
			}
		}
		
		public int ImageWidth
		{
			get {
				return m_iImageWidth;
			}
			set {
				m_iImageWidth = value;
			}
		}
		
		public int ImageHeight
		{
			get {
				return m_iImageHeight;
			}
			set {
				m_iImageHeight = value;
			}
		}
		
		public int ImageSize
		{
			get {
				return m_iImageSize;
			}
			set {
				m_iImageSize = value;
			}
		}
		
		public int ImageResolutionX
		{
			get {
				return m_iImageResolutionX;
			}
			set {
				m_iImageResolutionX = value;
			}
		}
		
		public int BlankImageContent
		{
			get {
				return m_iBlankImageContent;
			}
			set {
				m_iBlankImageContent = value;
			}
		}
		
		/// <summary>
		/// These back the public properties, whose setters let callers change values after parsing
		/// with no checks.
		/// </summary>
		private string m_strCameraID;
		private string m_strCompressionMode;
		private string m_strImageFormat;
		private int m_iImageWidth;
		private int m_iImageHeight;
		private int m_iImageSize;
		private int m_iImageResolutionX;
		private int m_iBlankImageContent;
	}
}
