/*
 * Sends scanned images to an external application, either by saving each image and opening it
 * directly or by converting the images into OCR output files and opening those. ExecuteIntenal
 * picks the route from OCRType: picture mode goes through OpenAsPictures, while other modes save
 * every image with SaveImages, build one or several OCR files, open each and then mark its images
 * Sent. Bitmap failures are gathered into one GetImageBitmapException and thrown after the loop,
 * so the remaining images are still handled. PrepareExecute fails before anything is saved if
 * ApplicationPath does not exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Inkjet.DeviceSettings;
using System.Drawing.Imaging;
using Inkjet.Core.Media;
using System.IO;
using Inkjet.Destination.IO;
using System.Windows.Forms;
using System.ComponentModel;

namespace AiOHostService.SendTo
{
    public class OpenByApplicationAction : AbstractDestinationAction
    {
        private string m_ApplicationPath;
        public string ApplicationPath
        {
            get { return m_ApplicationPath; }
            set { m_ApplicationPath = value; }
        }

        private ImageFormat m_ImageFormat;
        public ImageFormat ImageFormat
        {
            get { return m_ImageFormat; }
            set { m_ImageFormat = value; }
        }

        private OCRType m_OCRType;
        public OCRType OCRType
        {
            get { return m_OCRType; }
            set { m_OCRType = value; }
        }

        private int m_Compression;
        public int Compression
        {
            get { return m_Compression; }
            set { m_Compression = value; }
        }

        private bool m_CombineMultiplePages;
        public bool CombineMultiplePages
        {
            get { return m_CombineMultiplePages; }
            set { m_CombineMultiplePages = value; }
        }

        /// <summary>
        /// Raised only in picture mode, before the next image, when the previous open was slow; a
        /// handler that sets Cancel stops the remaining images from being opened.
        /// </summary>
        public event EventHandler<CancelEventArgs> OnOpenTimeTooLong;

        protected virtual void PrepareExecute(List<Image> images)
        {
            base.PrepareExecute(images);
            if (!File.Exists(ApplicationPath))
            {
                throw new ExceptionApplicationNotExist();
            }
        }

        /// <summary>
        /// Maps each saved file path to its image; if any image failed, the composed exception is
        /// thrown and no map is returned.
        /// </summary>
        private Dictionary<string, Image> SaveImages(IList<Image> images)
        {
            Dictionary<string, Image> imageFiles = new Dictionary<string, Image>();
            GetImageBitmapException gex = new GetImageBitmapException();
            for (int i = 0; i < images.Count; i++)
            {
                try
                {
                    imageFiles.Add(SaveImage(images[i]), images[i]);
                }
                catch (GetImageBitmapException e)
                {
                    gex.Compose(e);
                }
            }
            if (gex.FailedImages.Count > 0)
            {
                throw gex;
            }
            return imageFiles;
        }

        private string SaveImage(Image image)
        {
            // Cleared first so an image whose save or open fails stays marked unsent.
            image.Sent = false;
            string fileName = Path.GetTempPath() + global::AiOHostService.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetExtension(ImageFormat);
            string actualFile = string.Empty;

            // OCR input is always written as JPEG whatever ImageFormat holds; only picture mode
            // uses the configured format, and the fourth argument is true only in the OCR branch.
            if (OCRType != OCRType.Picture)
            {
                actualFile = FileOperator.SaveToFile(fileName, image, ImageFormat.Jpeg, !(OCRType == OCRType.Picture), Compression, true, 0);
            }
            else
            {
                actualFile = FileOperator.SaveToFile(fileName, image, ImageFormat, !(OCRType == OCRType.Picture), Compression, true, 0);
            }
            return actualFile;
        }

        protected override void ExecuteIntenal(IList<Image> images)
        {
            if (OCRType == OCRType.Picture)
            {
                OpenAsPictures(images);
                return;
            }
            Dictionary<string, Image> imageFiles = SaveImages(images);
            Dictionary<string, List<Image>> ocrFiles = new Dictionary<string, List<Image>>();
            // Combined mode feeds every saved file into one OCR file tied to all the images;
            // otherwise each image gets its own OCR file.
            if (CombineMultiplePages)
            {
                ArrayList arrayImageFiles = new ArrayList();
                foreach (KeyValuePair<string, Image> pairs in imageFiles)
                {
                    arrayImageFiles.Add(pairs.Key);
                    RegisterTempFile(pairs.Key);
                }
                string ocrFile = Path.GetTempPath() + global::AiOHostService.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetOCRFileExtension(OCRType);
                // Each OCR output name must differ, because ocrFiles.Add throws on a duplicate
                // key.
                ocrFile = FileOperator.GetAvailableFileName(ocrFile, null, false, 0);
                SendTo.SendToOCR(arrayImageFiles, ocrFile, OCRType);
                ocrFiles.Add(ocrFile, new List<Image>(imageFiles.Values));
            }
            else
            {
                foreach (KeyValuePair<string, Image> pairs in imageFiles)
                {
                    ArrayList arrayImageFiles = new ArrayList();
                    arrayImageFiles.Add(pairs.Key);
                    RegisterTempFile(pairs.Key);
                    string ocrFile = Path.GetTempPath() + global::AiOHostService.Properties.Resources.DefaultImageFileName + "." + FileOperator.GetOCRFileExtension(OCRType);
                    ocrFile = FileOperator.GetAvailableFileName(ocrFile, null, false, 0);
                    SendTo.SendToOCR(arrayImageFiles, ocrFile, OCRType);
                    List<Image> sentImages = new List<Image>();
                    sentImages.Add(pairs.Value);
                    ocrFiles.Add(ocrFile, sentImages);
                }
            }
            // Images are marked Sent only after their file was handed to the application, so if an
            // open throws, images of that file and of later files stay unsent.
            foreach (KeyValuePair<string, List<Image>> pairs in ocrFiles)
            {
                SendTo.ApplicationOpenFile(ApplicationPath, pairs.Key);
                foreach (Image img in pairs.Value)
                {
                    img.Sent = true;
                }
            }
        }

        private void OpenAsPictures(IList<Image> images)
        {
            GetImageBitmapException gex = new GetImageBitmapException();
            long standardSpan = 0;
            long previousSpan = 0;
            foreach (Image image in images)
            {
                try
                {
                    // Ticks are 100 ns, so 50,000,000 is 5 s and 200,000,000 is 20 s. A prompt
                    // needs the previous open to exceed 5 s and also exceed either ten times the
                    // first image's time or 20 s. Example: first image 1 s, later image 8 s gives
                    // no prompt; a later image of 12 s exceeds 10 s and prompts. No check happens
                    // before the first image.
                    if (previousSpan > 50000000 && OnOpenTimeTooLong != null)
                    {
                        if (previousSpan > standardSpan * 10 || previousSpan > 200000000)
                        {
                            CancelEventArgs ce = new CancelEventArgs(false);
                            OnOpenTimeTooLong(this, ce);
                            if (ce.Cancel)
                            {
                                break;
                            }
                        }
                    }
                    DateTime dtStart = DateTime.Now;
                    string path = SaveImage(image);
                    OpenAsPicture(path);
                    image.Sent = true;
                    DateTime dtEnd = DateTime.Now;
                    // The span covers both saving and opening; after a failed image previousSpan
                    // keeps its last value.
                    previousSpan = dtEnd.Ticks - dtStart.Ticks;
                    // The baseline is taken once, from the first image that succeeds.
                    if (standardSpan == 0)
                    {
                        standardSpan = previousSpan;
                    }
                }
                catch (GetImageBitmapException e)
                {
                    gex.Compose(e);
                }
            }
            if (gex.FailedImages.Count > 0)
            {
                throw gex;
            }
        }

        private void OpenAsPicture(string path)
        {
            // The viewer is chosen by the application's file name, compared in lower case, so
            // these two DLLs get dedicated open calls and anything else is launched with the file
            // path.
            if (Path.GetFileName(ApplicationPath).ToLower() == "photoviewer.dll"
            )
            {
                SendTo.PhotoGalleryOpenFile(path);
            }
            else if (Path.GetFileName(ApplicationPath).ToLower() == "shimgvw.dll")
            {
                SendTo.PictureAndFaxViewerOpenFile(ApplicationPath, path);
            }
            else
            {
                SendTo.ApplicationOpenFile(ApplicationPath, path);
            }
        }
    }
}
