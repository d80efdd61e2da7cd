/*
 * Saves images to the temp folder and opens them in the external application at ApplicationPath.
 * Without OCR, each page is saved and opened in turn, and each open is timed so that
 * OnOpenTimeTooLong handlers can cancel the remaining pages. With OCR, every page is saved first
 * and run through OCR, into one combined output file or one file per page, and then each output
 * file is opened. A page's Sent flag is cleared when the page is saved and set only after the open
 * call for its file returns.
 */
using Inkjet.Core.Media;
using Inkjet.DeviceSettings;
using Inkjet.IO.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
namespace Inkjet.Destination.IO
{
	public class OpenByApplicationAction : AbstractDestinationAction
	{
		private string m_ApplicationPath;
		private ImageFormat m_ImageFormat;
		private OCRType m_OCRType;
		/// <summary>
		/// Passed unchanged as the compression argument to FileOperator.SaveToFile.
		/// </summary>
		private int m_Compression;
		/// <summary>
		/// Read only when OCRType is not NoUse; when true, all pages go into one OCR output file
		/// instead of one file per page.
		/// </summary>
		private bool m_CombineMultiplePages;
		public string ApplicationPath
		{
			get
			{
				return this.m_ApplicationPath;
			}
			set
			{
				this.m_ApplicationPath = value;
			}
		}
		public ImageFormat ImageFormat
		{
			get
			{
				return this.m_ImageFormat;
			}
			set
			{
				this.m_ImageFormat = value;
			}
		}
		public OCRType OCRType
		{
			get
			{
				return this.m_OCRType;
			}
			set
			{
				this.m_OCRType = value;
			}
		}
		public int Compression
		{
			get
			{
				return this.m_Compression;
			}
			set
			{
				this.m_Compression = value;
			}
		}
		public bool CombineMultiplePages
		{
			get
			{
				return this.m_CombineMultiplePages;
			}
			set
			{
				this.m_CombineMultiplePages = value;
			}
		}
		/// <summary>
		/// Raised before the next page is opened when the previous open was slow. A handler that
		/// sets Cancel stops the loop, and the pages not yet reached are neither saved nor marked
		/// Sent.
		/// </summary>
		public event EventHandler<CancelEventArgs> OnOpenTimeTooLong;
		protected override void PrepareExecute(IList<Core.Media.Image> images)
		{
			base.PrepareExecute(images);
			// Fails before any image is saved when the application file is not present.
			if (!File.Exists(this.ApplicationPath))
			{
				throw new ExceptionApplicationNotExist();
			}
		}
		/// <summary>
		/// Keys are the paths that SaveImage returns, so SaveImage returning the same path twice
		/// would make Dictionary.Add throw ArgumentException.
		/// </summary>
		private Dictionary<string, Core.Media.Image> SaveImages(IList<Core.Media.Image> images)
		{
			Dictionary<string, Core.Media.Image> savedImages = new Dictionary<string, Core.Media.Image>();
			for (int i = 0; i < images.Count; i++)
			{
				savedImages.Add(this.SaveImage(images[i]), images[i]);
			}
			return savedImages;
		}
		private string SaveImage(Core.Media.Image image)
		{
			image.Sent = false;
			// Every page starts from the same temp base name; the path actually written is
			// whatever SaveToFile returns.
			string tempPath = Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetExtension(this.ImageFormat);
			string result;
			// With OCR the pixels are always written as JPEG whatever ImageFormat holds, so the
			// OCR step always gets JPEG input.
			if (this.OCRType != OCRType.NoUse)
			{
				result = FileOperator.SaveToFile(tempPath, image, ImageFormat.Jpeg, this.OCRType != OCRType.NoUse, this.Compression, true, 0);
			}
			else
			{
				result = FileOperator.SaveToFile(tempPath, image, this.ImageFormat, this.OCRType != OCRType.NoUse, this.Compression, true, 0);
			}
			return result;
		}
		protected override void ExecuteIntenal(IList<Core.Media.Image> images)
		{
			if (this.OCRType == OCRType.NoUse)
			{
				this.OpenAsPictures(images);
				return;
			}
			Dictionary<string, Core.Media.Image> savedImages = this.SaveImages(images);
			Dictionary<string, List<Core.Media.Image>> ocrFiles = new Dictionary<string, List<Core.Media.Image>>();
			if (this.CombineMultiplePages)
			{
				ArrayList pagePaths = new ArrayList();
				foreach (KeyValuePair<string, Core.Media.Image> savedImage in savedImages)
				{
					pagePaths.Add(savedImage.Key);
					// Each saved page file is registered through RegisterTempFile as soon as it is
					// queued for OCR.
					this.RegisterTempFile(savedImage.Key);
				}
				// A single OCR output holds every saved page; its path goes through
				// GetAvailableFileName before SendToOCR writes to it.
				string ocrFile = Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetOCRFileExtension(this.OCRType);
				ocrFile = FileOperator.GetAvailableFileName(ocrFile, null, false, 0);
				SendTo.SendToOCR(pagePaths, ocrFile, this.OCRType);
				ocrFiles.Add(ocrFile, new List<Core.Media.Image>(savedImages.Values));
			}
			else
			{
				foreach (KeyValuePair<string, Core.Media.Image> savedImage in savedImages)
				{
					ArrayList pagePaths = new ArrayList();
					pagePaths.Add(savedImage.Key);
					this.RegisterTempFile(savedImage.Key);
					string ocrFile = Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetOCRFileExtension(this.OCRType);
					ocrFile = FileOperator.GetAvailableFileName(ocrFile, null, false, 0);
					SendTo.SendToOCR(pagePaths, ocrFile, this.OCRType);
					List<Core.Media.Image> pages = new List<Core.Media.Image>();
					pages.Add(savedImage.Value);
					ocrFiles.Add(ocrFile, pages);
				}
			}
			// Pages are marked Sent only after their OCR file has been handed to the application,
			// so an exception before that point leaves them false.
			foreach (KeyValuePair<string, List<Core.Media.Image>> ocrFile in ocrFiles)
			{
				SendTo.ApplicationOpenFile(this.ApplicationPath, ocrFile.Key);
				foreach (Core.Media.Image page in ocrFile.Value)
				{
					page.Sent = true;
				}
			}
		}
		private void OpenAsPictures(IList<Core.Media.Image> images)
		{
			long firstOpenTicks = 0L;
			long lastOpenTicks = 0L;
			foreach (Core.Media.Image page in images)
			{
				// Ticks are 100 ns units, so the limits here are 5 s and 20 s. For example, a
				// first page taking 0.4 s followed by one taking 6 s raises the event (6 s > 5 s
				// and > 10 × 0.4 s). A first page taking 1 s followed by one taking 6 s does not
				// (not over 10 s, not over 20 s).
				if (lastOpenTicks > 50000000L && this.OnOpenTimeTooLong != null && (lastOpenTicks > firstOpenTicks * 10L || lastOpenTicks > 200000000L))
				{
					CancelEventArgs cancelEventArgs = new CancelEventArgs(false);
					this.OnOpenTimeTooLong(this, cancelEventArgs);
					if (cancelEventArgs.Cancel)
					{
						break;
					}
				}
				// The measured span covers saving as well as opening.
				DateTime start = DateTime.Now;
				string path = this.SaveImage(page);
				this.OpenAsPicture(path);
				page.Sent = true;
				DateTime end = DateTime.Now;
				lastOpenTicks = end.Ticks - start.Ticks;
				// The first nonzero duration becomes the baseline for the ten-times test and is
				// not updated afterwards.
				if (firstOpenTicks == 0L)
				{
					firstOpenTicks = lastOpenTicks;
				}
			}
		}
		private void OpenAsPicture(string path)
		{
			// The file name of the application picks the opener: photoviewer.dll is matched after
			// lowercasing, shimgvw.dll is matched exactly, and any other name goes through
			// ApplicationOpenFile.
			string fileName = Path.GetFileName(this.ApplicationPath);
			if (fileName.ToLower() == "photoviewer.dll")
			{
				SendTo.PhotoGalleryOpenFile(path);
				return;
			}
			if (Path.GetFileName(this.ApplicationPath) == "shimgvw.dll")
			{
				SendTo.PictureAndFaxViewerOpenFile(this.ApplicationPath, path);
				return;
			}
			SendTo.ApplicationOpenFile(this.ApplicationPath, path);
		}
	}
}
