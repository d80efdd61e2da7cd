/*
 * Saves each image to a temporary file and collects attachment paths as one semicolon-separated
 * string, which is passed to SendTo.SendEmail together with the images. When OCRType is not None,
 * the saved pages go through SendTo.SendToOCR first: all pages into one file if
 * CombineMultiplePages is set, otherwise one file per page. Only the OCR outputs are attached
 * then, not the page images. The Sent flag of every image is cleared before saving and set only
 * when the mail call returns 0.
 */
using Inkjet.Core.Media;
using Inkjet.DeviceSettings;
using Inkjet.IO;
using Inkjet.IO.Properties;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace Inkjet.Destination.IO
{
	public class SendToEmailAction : AbstractDestinationAction
	{
		/// <summary>
		/// Size limit in bytes for a JPEG optimized for e-mail.
		/// </summary>
		private const int OptimizedJpegFileMaxSize = 512000;

		private ImageFormat m_ImageFormat;

		private OCRType m_OCRType;

		private bool m_OptimizeForEmail;

		private bool m_CombineMultiplePages;

		public bool CombineMultiplePages
		{
			get
			{
				return m_CombineMultiplePages;
			}
			set
			{
				m_CombineMultiplePages = value;
			}
		}

		public ImageFormat ImageFormat
		{
			get
			{
				return m_ImageFormat;
			}
			set
			{
				m_ImageFormat = value;
			}
		}

		public OCRType OCRType
		{
			get
			{
				return m_OCRType;
			}
			set
			{
				m_OCRType = value;
			}
		}

		public bool OptimizeForEmail
		{
			get
			{
				return m_OptimizeForEmail;
			}
			set
			{
				m_OptimizeForEmail = value;
			}
		}

		private Dictionary<string, Image> SaveImages(IList<Image> images)
		{
			Dictionary<string, Image> savedImages = new Dictionary<string, Image>();
			for (int i = 0; i < images.Count; i++)
			{
				images[i].Sent = false;
				// Every image starts from the same base temp path. GetSavedFile gets whether there
				// are several images and a 1-based index, and the path it returns becomes the
				// dictionary key; a repeated path would make Dictionary.Add throw.
				string tempPath = System.IO.Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetExtension(ImageFormat);
				string savedFile = GetSavedFile(tempPath, images[i], images.Count > 1, i + 1);
				savedImages.Add(savedFile, images[i]);
			}
			return savedImages;
		}

		protected override void ExecuteIntenal(IList<Image> images)
		{
			Dictionary<string, Image> savedImages = SaveImages(images);
			string attachments = string.Empty;
			ArrayList pagePaths;
			string ocrFile;
			if (OCRType == OCRType.None)
			{
				foreach (KeyValuePair<string, Image> savedImage in savedImages)
				{
					attachments = attachments + savedImage.Key + ";";
				}
			}
			else if (CombineMultiplePages)
			{
				pagePaths = new ArrayList();
				foreach (KeyValuePair<string, Image> savedImage in savedImages)
				{
					pagePaths.Add(savedImage.Key);
					// Page images are registered as temporary files here because only the OCR
					// output is attached.
					RegisterTempFile(savedImage.Key);
				}
				ocrFile = System.IO.Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetOCRFileExtension(OCRType);
				// The OCR base path is passed through GetAvailableFileName before SendToOCR writes
				// to it.
				ocrFile = FileOperator.GetAvailableFileName(ocrFile, null, false, 0);
				SendTo.SendToOCR(pagePaths, ocrFile, OCRType);
				attachments = attachments + ocrFile + ";";
			}
			else
			{
				foreach (KeyValuePair<string, Image> savedImage in savedImages)
				{
					pagePaths = new ArrayList();
					pagePaths.Add(savedImage.Key);
					RegisterTempFile(savedImage.Key);
					ocrFile = System.IO.Path.GetTempPath() + Inkjet.IO.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetOCRFileExtension(OCRType);
					ocrFile = FileOperator.GetAvailableFileName(ocrFile, null, false, 0);
					SendTo.SendToOCR(pagePaths, ocrFile, OCRType);
					attachments = attachments + ocrFile + ";";
				}
			}
			if (attachments.Length > 0)
			{
				int mapiResult = SendTo.SendEmail(attachments, images);
				// A result of 1 ends without error and leaves every Sent flag false; any value
				// other than 0 or 1 throws.
				switch (mapiResult)
				{
				default:
					throw new ExceptionEmailMapiError(mapiResult);
				case 0:
					foreach (KeyValuePair<string, Image> savedImage in savedImages)
					{
						savedImage.Value.Sent = true;
					}
					break;
				case 1:
					break;
				}
			}
		}

		private string GetSavedFile(string fullPath, Image image, bool nMoreImages, int imageIndex)
		{
			string result = string.Empty;
			if (!OptimizeForEmail)
			{
				// Without email optimization, any OCR request forces JPEG at quality 100 whatever
				// ImageFormat is.
				result = ((OCRType != OCRType.None) ? FileOperator.SaveToFile(fullPath, image, ImageFormat.Jpeg, OCRType != OCRType.None, 100, nMoreImages, imageIndex) : FileOperator.SaveToFile(fullPath, image, ImageFormat, OCRType != OCRType.None, 100, nMoreImages, imageIndex));
			}
			else if (ImageFormat==ImageFormat.Jpeg)
			{
				int quality = 100;
				// Quality steps 100, 75, 50, 25, 0. Example: an 800000-byte file at 100 is deleted
				// and saved again at 75; a file still over 512000 bytes at 0 throws
				// EmailFileTooLarge.
				while (quality >= 0)
				{
					result = FileOperator.SaveToFile(fullPath, image, ImageFormat, OCRType != OCRType.None, quality, nMoreImages, imageIndex);
					// A returned path that does not exist is returned as is, with no size check.
					if (!File.Exists(result))
					{
						return result;
					}
					FileInfo fileInfo = new FileInfo(result);
					if (fileInfo.Length > OptimizedJpegFileMaxSize)
					{
						if (quality > 0)
						{
							try
							{
								File.Delete(result);
							}
							catch
							{
							}
							quality -= 25;
						}
						else
						{
							throw new Exceptions(null, Inkjet.IO.Properties.Resources.ErrorMsgEmailFileTooLarge, Inkjet.Diagnostics.ErrorCode.EmailFileTooLarge);
						}
					}
					else
					{
						return result;
					}
				}
			}
			else
			{
				// Formats other than JPEG get no size limit even when optimizing for email.
				result = ((OCRType != OCRType.None) ? FileOperator.SaveToFile(fullPath, image, ImageFormat.Jpeg, OCRType != OCRType.None, 100, nMoreImages, imageIndex) : FileOperator.SaveToFile(fullPath, image, ImageFormat, OCRType != OCRType.None, 100, nMoreImages, imageIndex));
			}
			return result;
		}
	}
}
