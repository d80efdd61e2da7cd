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
	/// <summary>
	/// Saves scanned pages to temporary files and opens them in a chosen application, optionally
	/// running OCR first.
	/// </summary>
	public class OpenByApplicationAction : AbstractDestinationAction
	{
		private string m_ApplicationPath;
		private ImageFormat m_ImageFormat;
		private OCRType m_OCRType;
		private int m_Compression;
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
		public event EventHandler<CancelEventArgs> OnOpenTimeTooLong;
		protected override void PrepareExecute(IList<Core.Media.Image> images)
		{
			base.PrepareExecute(images);
			// Fails before any page is saved if the application file is missing.
			if (!File.Exists(this.ApplicationPath))
			{
				throw new ExceptionApplicationNotExist();
			}
		}
		private Dictionary<string, Core.Media.Image> SaveImages(IList<Core.Media.Image> images)
		{
			Dictionary<string, Core.Media.Image> dictionary = new Dictionary<string, Core.Media.Image>();
			for (int i = 0; i < images.Count; i++)
			{
				// Each page is keyed by its saved path, so two pages saved to the same path would
				// throw on the duplicate key.
				dictionary.Add(this.SaveImage(images[i]), images[i]);
			}
			return dictionary;
		}
		private string SaveImage(Core.Media.Image image)
		{
			image.Sent = false;
			string text = Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetExtension(this.ImageFormat);
			string result;
			// With OCR enabled, pages are always saved as JPEG whatever ImageFormat is set.
			if (this.OCRType != OCRType.NoUse)
			{
				result = FileOperator.SaveToFile(text, image, ImageFormat.Jpeg, this.OCRType != OCRType.NoUse, this.Compression, true, 0);
			}
			else
			{
				result = FileOperator.SaveToFile(text, image, this.ImageFormat, this.OCRType != OCRType.NoUse, this.Compression, true, 0);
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
			Dictionary<string, Core.Media.Image> dictionary = this.SaveImages(images);
			Dictionary<string, List<Core.Media.Image>> dictionary2 = new Dictionary<string, List<Core.Media.Image>>();
			// Combined mode builds one OCR output for all pages. Otherwise each page gets its own
			// output file.
			if (this.CombineMultiplePages)
			{
				ArrayList arrayList = new ArrayList();
				foreach (KeyValuePair<string, Core.Media.Image> current in dictionary)
				{
					arrayList.Add(current.Key);
					this.RegisterTempFile(current.Key);
				}
				string text = Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetOCRFileExtension(this.OCRType);
				// An unused file name is chosen so earlier OCR outputs are not overwritten.
				text = FileOperator.GetAvailableFileName(text, null, false, 0);
				SendTo.SendToOCR(arrayList, text, this.OCRType);
				dictionary2.Add(text, new List<Core.Media.Image>(dictionary.Values));
			}
			else
			{
				foreach (KeyValuePair<string, Core.Media.Image> current2 in dictionary)
				{
					ArrayList arrayList2 = new ArrayList();
					arrayList2.Add(current2.Key);
					this.RegisterTempFile(current2.Key);
					string text2 = Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetOCRFileExtension(this.OCRType);
					text2 = FileOperator.GetAvailableFileName(text2, null, false, 0);
					SendTo.SendToOCR(arrayList2, text2, this.OCRType);
					List<Core.Media.Image> list = new List<Core.Media.Image>();
					list.Add(current2.Value);
					dictionary2.Add(text2, list);
				}
			}
			foreach (KeyValuePair<string, List<Core.Media.Image>> current3 in dictionary2)
			{
				SendTo.ApplicationOpenFile(this.ApplicationPath, current3.Key);
				foreach (Core.Media.Image current4 in current3.Value)
				{
					// Pages are marked sent only after their file has been handed to the
					// application.
					current4.Sent = true;
				}
			}
		}
		/// <summary>
		/// Opens pages one by one, measuring each in ticks of 100 ns.
		/// </summary>
		private void OpenAsPictures(IList<Core.Media.Image> images)
		{
			long num = 0L;
			long num2 = 0L;
			foreach (Core.Media.Image current in images)
			{
				// The slow-open event can fire only once the last page took more than 5 s, and
				// then only if it took more than ten times the first page or more than 20 s.
				// Cancelling stops the remaining pages.
				if (num2 > 50000000L && this.OnOpenTimeTooLong != null && (num2 > num * 10L || num2 > 200000000L))
				{
					CancelEventArgs cancelEventArgs = new CancelEventArgs(false);
					this.OnOpenTimeTooLong(this, cancelEventArgs);
					if (cancelEventArgs.Cancel)
					{
						break;
					}
				}
				DateTime now = DateTime.Now;
				string path = this.SaveImage(current);
				this.OpenAsPicture(path);
				current.Sent = true;
				DateTime now2 = DateTime.Now;
				num2 = now2.Ticks - now.Ticks;
				// The first page's duration is kept as the baseline.
				if (num == 0L)
				{
					num = num2;
				}
			}
		}
		private void OpenAsPicture(string path)
		{
			string fileName = Path.GetFileName(this.ApplicationPath);
			// The photoviewer.dll name is compared case-insensitively, but shimgvw.dll must match
			// exactly.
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
