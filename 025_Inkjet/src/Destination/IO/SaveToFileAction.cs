/*
 * Saves a list of scanned images to disk on a worker thread while a modal progress bar runs on the
 * calling thread. ExecuteIntenal resets the shared state, starts DoWork, shows the bar and, once
 * the bar returns, asks the OCR helper process to stop over IPC, aborts a worker that is still
 * running, deletes a half-written file and rethrows any failure the worker recorded. DoWork either
 * writes each image straight to its target file, adding EXIF data to JPEGs, or collects temporary
 * JPEGs and sends them to OCR as one combined file or one file per image. The EXIF helpers call
 * the native ExifInfo.dll through P/Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Security.AccessControl; 
       
using Inkjet.IO;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Core.OCR;


using Inkjet.DeviceSettings;
using Inkjet.Diagnostics;
using Inkjet.HelperProcess;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;
using Inkjet.IO.UI;

using Inkjet.IO.Destination;
using Inkjet.IO.Properties;
using Image = Inkjet.Core.Media.Image;

namespace Inkjet.Destination.IO
{
    /// <summary>
    /// Represents the SaveToFile action which will save the media elements to a given file path.
    /// </summary>
    public class SaveToFileAction : AbstractDestinationAction
    {             
        /// <summary>
        /// Holds the failure recorded by DoWork, or the timeout error set by ExecuteIntenal;
        /// ExecuteIntenal throws it on the calling thread after cleanup. It is static, so every
        /// instance shares it.
        /// </summary>
        public static Exception ThreadException { get; set; }

        /// <summary>
        /// When true after the progress dialog returns, ExecuteIntenal replaces any stored
        /// exception with an Exceptions carrying ErrorCode.SaveToFileTimeout.
        /// </summary>
        public static bool RemoteTimeout { get; set; }
        public static string ChannelName { get; set; }
        public static string RemoteObjectName { get; set; }
        /// <summary>
        /// Output paths longer than this are flagged with ExceptionFullPathTooLong: a 259-character
        /// path passes and a 260-character path is flagged.
        /// </summary>
        const uint MaxFullPathLength = 259;

        /// <summary>
        /// Given to the ProgressBar and told OnCompleted only when DoWork gets through every image
        /// without throwing.
        /// </summary>
        ClientAdapter clientAdapter = new ClientAdapter();

        #region public properties

        /// <summary>
        /// Joined as Folder + "\" + FileName + extension to build each default output path.
        /// </summary>
        private string m_Folder;
        /// <summary>
        /// Gets or sets the folder to save image file
        /// </summary>
        public String Folder
        {
            get { return m_Folder; }
            set { m_Folder = value; }
        }

        private string m_FileName;
        /// <summary>
        /// Gets or sets the output file name
        /// </summary>
        public String FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        /// <summary>
        /// Chooses the extension and the encoder for plain saves; when OCR is requested, the
        /// intermediate pages are always saved as JPEG.
        /// </summary>
        private ImageFormat m_ImageFormat;
        /// <summary>
        /// Gets or sets the format of image to be saved
        /// </summary>
        public ImageFormat ImageFormat
        {
            get { return m_ImageFormat; }
            set { m_ImageFormat = value; }
        }

        /// <summary>
        /// OCRType.OCR_Type_No means a plain image save; any other value routes the images through
        /// SendTo.SendToOCR and decides the OCR file extension.
        /// </summary>
        private OCRType m_OCRType;
        /// <summary>
        /// Gets or sets the type of OCR
        /// </summary>
        public OCRType OCRType
        {
            get { return m_OCRType; }
            set { m_OCRType = value; }
        }

        /// <summary>
        /// Only read on the OCR path: true gives one OCR file for all pages, false gives one OCR
        /// file per image.
        /// </summary>
        private bool m_CombineMultiplePages;
        /// <summary>
        /// Gets or sets the value indicating whether to combine multiple pages or not
        /// </summary>
        public bool CombineMultiplePages
        {
            get { return m_CombineMultiplePages; }
            set { m_CombineMultiplePages = value; }
        }

        private int m_Compression;
        /// <summary>
        /// Gets or sets the compression level
        /// </summary>
        public int Compression
        {
            get { return m_Compression; }
            set { m_Compression = value; }
        }

        /// <summary>
        /// Passed to the high-resolution save as the output resolution and written as the EXIF X
        /// and Y resolution of high-resolution JPEGs.
        /// </summary>
        private int m_Resolution;
        /// <summary>
        /// Gets or sets the image resolution
        /// </summary>
        public int Resolution
        {
            get { return m_Resolution; }
            set { m_Resolution = value; }
        }

        private Bitmap m_DocumentGraphic;
        /// <summary>
        /// Gets or sets the color calibrated bitmap for current scanned document
        /// </summary>
        public Bitmap DocumentGraphic
        {
            get { return m_DocumentGraphic; }
            set { m_DocumentGraphic = value; }
        }     

        protected override void PrepareExecute(IList<Image> images)
        {
            // The base preparation runs first; the folder and file name are then validated for an
            // output save, so an invalid target is rejected before any thread or dialog is
            // started.
            base.PrepareExecute(images);

            FileOperator.ValidateSaveFilePathAndName(this.Folder, this.FileName, SaveToFilePurpose.SaveOutputFile);        
        }

        #endregion

        /// <summary>
        /// Per-run state shared between ExecuteIntenal on the calling thread and DoWork on the
        /// worker thread.
        /// </summary>
        private IList<Image> images = null;
        private ProgressBar bar = null;
        private bool m_IsCanceled = false;
        /// <summary>
        /// Set to the target path while an image is being written and cleared once it is done; if
        /// it is still set after the worker ends, ExecuteIntenal deletes that file.
        /// </summary>
        private string m_UnfinishedFile = null;

        /// <summary>
        /// Static count reset to 0 at the start of each run, together with Creator.FinishImages.
        /// </summary>
        public static int FinishImageCount = 0;

        /// <summary>
        /// Runs one save: the worker does the file work while this thread shows the progress dialog
        /// and, once it returns, stops the helper, ends the worker, cleans up and rethrows.
        /// </summary>
        protected override void ExecuteIntenal(IList<Image> _images)
        {
            LoggerManager.Write("Start SaveToFileAction ExecuteIntenal", 3, LogCategory.General, this);

            // Every static and per-run field is reset here because the statics outlive the
            // previous run and DoWork reads or writes them.
            m_IsCanceled = false;
            RemoteTimeout = false;
            this.images = null;
            this.images = _images;
            this.bar = null;
            ThreadException = null;
            ChannelName = null;
            RemoteObjectName = null;
            FinishImageCount = 0;
            m_UnfinishedFile = null;
            Creator.FinishImages = 0;

            // The thread is created before the bar so that it can start as soon as the bar is
            // wired up.
            Thread t = new Thread(DoWork);
          
            // The bar's time budget grows with the image count: at the default setting of 300000,
            // three images give 900000.
            this.bar = new ProgressBar(Settings.Default.TimeIntervalToQuitProcess * _images.Count, clientAdapter);
            // Cancellation from the bar only sets m_IsCanceled.
            this.bar.Canceled += new EventHandler(bar_Canceled);
            this.bar.ImageCount = _images.Count;
            this.bar.IsOCR = !(this.OCRType == OCRType.OCR_Type_No);
            this.bar.IsCombinedPDF = this.CombineMultiplePages;

            // The worker must start before the dialog is shown, because the dialog call does not
            // return until the bar is closed.
            t.Start();
            Window.ShowDialog(this.bar);
            // Waits at most 500 ms for the worker to finish on its own before the helper is told
            // to stop.
            t.Join(500);

            //Step 1: give the helper OCR process a chance to close itself.
            LoggerManager.Write("ChannelName=" + ChannelName, 3, LogCategory.MethodArgument, typeof(SaveToFileAction));
            // Both names must be set, because the remoting URL needs the channel and the object
            // name.
            if (ChannelName != null && RemoteObjectName != null)
            {
                LoggerManager.Write("ForceStop", 3, LogCategory.MethodArgument, typeof(SaveToFileAction));
                try
                {
                    // .NET Remoting creates a proxy for the IAiOHelper served at that IPC URL;
                    // ForceStop then runs in the helper process. A connection failure is only
                    // logged.
                    IAiOHelper iOCR = (IAiOHelper)Activator.GetObject(typeof(IAiOHelper), @"ipc://" + ChannelName + @"/" + RemoteObjectName);
                    iOCR.ForceStop();                    
                }
                catch (Exception ex)
                {
                    LoggerManager.Write("Call Helper IPC Exception=" + ex.ToString(), 3, LogCategory.MethodArgument, typeof(SaveToFileAction));
                }
            }
               
            // A worker still running at this point is ended forcibly; a worker that already stored
            // its exception or finished is left alone.
            if (t.IsAlive)
            {
                //Step 2: allow 0.5 seconds for the helper OCR process to close itself.
                try
                {
                    //Forcing termination of thread method.
                    LoggerManager.Write("Abort t", 3, LogCategory.MethodArgument, typeof(SaveToFileAction));
                    // Thread.Abort raises ThreadAbortException in DoWork; its catch block stores
                    // that exception in ThreadException, and the abort continues after the catch.
                    t.Abort();

                    // The bar is closed here only if it reports that it finished.
                    if (this.bar != null && bar.ProgressbarFinished) bar.ShutBar();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write("DoWork Abort Exception=" + ex.ToString(), 3, LogCategory.Unknown);
                }
            }

             LoggerManager.Write("RemoteTimeout=" + RemoteTimeout, 3, LogCategory.MethodArgument, typeof(SaveToFileAction));

             // A timeout takes priority over whatever the worker recorded, so the caller always
             // sees the timeout error code in this case.
             if (RemoteTimeout)
             {
                 ThreadException = new Exceptions(null, Inkjet.IO.Properties.Resources.ErrorMsgSaveToFileTimeout, ErrorCode.SaveToFileTimeout);
             }



             LoggerManager.Write("DoWork m_UnfinishedFile=" + m_UnfinishedFile, 3, LogCategory.MethodArgument, typeof(SaveToFileAction));
             
             // Step 3: if unfinished file is saved, delete it.
             if (m_UnfinishedFile != null)
             {
                 try
                 {
                     // Removes the partly written output of an image that was interrupted by the
                     // abort or by an exception; a failed delete is logged and does not hide the
                     // original error.
                     File.Delete(m_UnfinishedFile); 
                     LoggerManager.Write("DoWork m_UnfinishedFile=" + m_UnfinishedFile, 3, LogCategory.MethodArgument, typeof(SaveToFileAction));
                 }
                 catch (Exception ex)
                 {
                     LoggerManager.Write("Delete unfinished file Exception=" + ex.ToString(), 3, LogCategory.Unknown, typeof(SaveToFileAction));
                 }
             }


             // The worker's failure surfaces on the calling thread only after the helper, thread
             // and file cleanup above have run.
             if (ThreadException != null) 
             {
                 LoggerManager.Write("End SaveToFileAction ExecuteIntenal", 3, LogCategory.General, this);
                 throw ThreadException;
             }


            LoggerManager.Write("End SaveToFileAction ExecuteIntenal", 3, LogCategory.General, this);

        }

        /// <summary>
        /// Raised by the progress bar; it only records that the user cancelled.
        /// </summary>
        private void bar_Canceled(object sender, EventArgs e)
        {
            m_IsCanceled = true;
        }

        /// <summary>
        /// Worker-thread body. Any exception is stored in ThreadException instead of being thrown,
        /// because an exception left unhandled on this thread would not reach the caller of
        /// ExecuteIntenal. Nothing is done when images is null.
        /// </summary>
        private void DoWork()
        {
            LoggerManager.Write("Start SaveToFileAction DoWork", 3, LogCategory.General, this);

            ThreadException = null;
            if (this.images != null)
            {
                try
                {
                    // Decides the mode for the whole run: plain save of each image, or temporary
                    // JPEGs that are handed to OCR afterwards.
                    bool doOcr = !(this.OCRType == OCRType.OCR_Type_No);

                    // The temporary page paths in image order, so imageFilePaths[i] belongs to
                    // images[i] in the per-image OCR loop below.
                    ArrayList imageFilePaths = new ArrayList();
                    for (int i = 0; i < this.images.Count; i++)
                    {
                        //reset sent status for each image
                        this.images[i].Sent = false;

                        // For example, folder C:\Out, file name Scan and a JPEG format give
                        // C:\Out\Scan plus the extension FileOperator returns;
                        // GetAvailableFileName then adjusts it for image i when there are several
                        // images.
                        string defaultFilePath = Folder + "\\" + FileName + "." + FileOperator.GetExtension(this.ImageFormat);
                        string outpuFilePath = FileOperator.GetAvailableFileName(
                            defaultFilePath, this.ImageFormat, this.images.Count > 1, i);
                        // Marked as unfinished before any bytes are written, so an interruption
                        // from here until it is cleared leaves the path for ExecuteIntenal to
                        // delete.
                        m_UnfinishedFile = outpuFilePath;
                        LoggerManager.Write("DoWork m_UnfinishedFile=" + m_UnfinishedFile, 3, LogCategory.MethodArgument, typeof(SaveToFileAction));

                        // The too-long error is only recorded and the image is still attempted; a
                        // later exception or the timeout can replace this value.
                        if (outpuFilePath.Length > MaxFullPathLength)
                        {
                            ThreadException = new ExceptionFullPathTooLong();
                        }

                        string savedImagePath = string.Empty;
                        // A fresh temporary file is created for every image and deleted at the end
                        // of the iteration if it still exists.
                        string tmpOutputFilePath = System.IO.Path.GetTempFileName();
                        if (!doOcr)
                        {
                            // The returned path is where FileOperator actually wrote the image; it
                            // can differ from outpuFilePath, and in that case the file is copied
                            // to the target below.
                            savedImagePath = GetSavedImageFilePath(this.images, tmpOutputFilePath, outpuFilePath, i, doOcr, this.ImageFormat);

                            //customized exif information writer
                            if (this.ImageFormat == System.Drawing.Imaging.ImageFormat.Jpeg)
                            {                                
                                // High-resolution scans (at or above the threshold, 1200 by
                                // default) get EXIF data with the image's thumbnail, the
                                // configured resolution and DateTaken; no source file is given, so
                                // date tags come only from that path.
                                if (this.images[i].Resolution >= Settings.Default.HighResolutionScanThreshold)
                                {                                    
                                    AddExifInfoToJpegWithOpenExif(this.images[i].Thumbnail, savedImagePath, this.Resolution, this.Resolution,
                                        this.images[i].DateTaken, null, false);
                                }
                                else
                                {                                    
                                    // Lower-resolution JPEGs only fetch the edited bitmap and
                                    // release it again. It is disposed only when it is a separate
                                    // object from the image's own Bitmap, and the cached edit is
                                    // released unless the image is marked as edited.
                                    Bitmap editedImage = this.images[i].GetEditedBitmap();
                                    if (editedImage != null)
                                    {
                                        if (this.images[i].Bitmap != editedImage)
                                        {
                                            editedImage.Dispose();
                                        }
                                        if (!this.images[i].IsEdited)
                                        {
                                            this.images[i].ReleaseEditedBitmap();
                                        }
                                    }
                                }
                            }

                            if (savedImagePath != outpuFilePath)
                            {
                                // File.Copy without overwrite throws if outpuFilePath already
                                // exists, and DoWork's catch then records that exception.
                                File.Copy(savedImagePath, outpuFilePath);                           
                            }

                            //set the media elements' sent status
                            this.images[i].Sent = true;
                            //increase finished image count for progress bar
                            if (this.bar != null) ++this.bar.FinishImageCount;
                        }
                        else //if need OCR, use temp file name
                        {
                            // OCR pages are always JPEG and go to the temporary path; they are
                            // collected for the OCR step and not copied to the output folder.
                            savedImagePath = GetSavedImageFilePath(this.images, tmpOutputFilePath, outpuFilePath, i, doOcr, System.Drawing.Imaging.ImageFormat.Jpeg);                        
                            imageFilePaths.Add(savedImagePath);

                            RegisterTempFile(savedImagePath);
                        }

                        // The image is complete, so there is nothing left to delete if the worker
                        // is stopped from here on.
                        m_UnfinishedFile = null;
                        LoggerManager.Write("DoWork m_UnfinishedFile=" + m_UnfinishedFile, 3, LogCategory.MethodArgument, typeof(SaveToFileAction));

                        // Delete temp file for image (if necessary)
                        if (File.Exists(tmpOutputFilePath))
                        {
                            File.Delete(tmpOutputFilePath);
                        }
                    }

                    // The OCR phase runs only after every page has been written, because SendToOCR
                    // needs the full list of page files.
                    if (doOcr)
                    {
                        // The OCR output name uses the OCR type's extension instead of the image
                        // format's extension.
                        string combinedFileName = Folder + "\\" + FileName + "." + FileOperator.GetOCRFileExtension(this.OCRType);
                        string outputPath = combinedFileName;

                        if (this.CombineMultiplePages)
                        {
                            // A unique name is requested only when the combined file already
                            // exists; otherwise the plain name is used as it is.
                            if (File.Exists(combinedFileName))
                            {
                                outputPath = FileOperator.GetAvailableFileName(combinedFileName, null, false, 0);

                                if (outputPath.Length > MaxFullPathLength)
                                {
                                    ThreadException = new ExceptionFullPathTooLong();
                                }
                            }

                            if (!string.IsNullOrEmpty(outputPath))
                            {
                                string tmpOutputFile = System.IO.Path.GetTempFileName();
                                // OCR output goes to a temporary file first and is then copied to
                                // the chosen path, so the target gets a file only when SendToOCR
                                // returns.
                                SendTo.SendToOCR(imageFilePaths, tmpOutputFile, this.OCRType);
                                File.Copy(tmpOutputFile, outputPath);

                                // Delete temp file (if necessary)
                                if (File.Exists(tmpOutputFile))
                                {
                                    File.Delete(tmpOutputFile);
                                }

                                //set the media elements' sent status
                                foreach (Image img in this.images)
                                {
                                    img.Sent = true;

                                    //increase finished image count for progress bar
                                    if (this.bar != null) ++this.bar.FinishImageCount;
                                }
                            }
                        }
                        else
                        {
                            // One OCR file per image: image i's page alone is sent, under the name
                            // GetAvailableFileName gives for index i.
                            for (int i = 0; i < this.images.Count; i++)
                            {
                                outputPath = FileOperator.GetAvailableFileName(
                                    combinedFileName, null, this.images.Count > 1, i);

                                if (outputPath.Length > MaxFullPathLength)
                                {
                                    ThreadException = new ExceptionFullPathTooLong();
                                }

                                ArrayList tempPages = new ArrayList(1);
                                tempPages.Add(imageFilePaths[i]);

                                if (!string.IsNullOrEmpty(outputPath))
                                {
                                    string tmpOutputFile = System.IO.Path.GetTempFileName();
                                    SendTo.SendToOCR(tempPages, tmpOutputFile, this.OCRType);
                                    File.Copy(tmpOutputFile, outputPath);

                                    // Delete temp file (if necessary)
                                    if (File.Exists(tmpOutputFile))
                                    {
                                        File.Delete(tmpOutputFile);
                                    }

                                    //set the media elements' sent status
                                    this.images[i].Sent = true;

                                    //increase finished image count for progress bar
                                    if (this.bar != null) ++this.bar.FinishImageCount;
                                }
                            }
                        }
                    }

                    //All images have been sent, notify the client adapter
                    this.clientAdapter.OnCompleted();
                }
                catch (Exception ex)
                {
                    ThreadException = ex;
                }
            }

            LoggerManager.Write("End SaveToFileAction DoWork", 3, LogCategory.General, this);
		}

        /// <summary>
        /// Flattens a bitmap into row-major RGB bytes, dropping any alpha channel. For example,
        /// pixel index 5 in a 4-pixel-wide image is x=1, y=1 and fills bytes 15 to 17. Formats
        /// other than the four listed return null with numChannels 0.
        /// </summary>
        private byte[] PrepareThumbnailImageData(Bitmap thumbnail, out byte numChannels)
        {
            byte[] outputData = null;
            numChannels = 0;

            switch (thumbnail.PixelFormat)
            {
                case PixelFormat.Format24bppRgb:
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    numChannels = 3;
                    outputData = new byte[thumbnail.Width * thumbnail.Height * numChannels];
                    int imageSize = thumbnail.Width * thumbnail.Height;
                    for (int imageIndex = 0; imageIndex < imageSize; imageIndex++)
                    {
                        int x = imageIndex % thumbnail.Width;
                        int y = imageIndex / thumbnail.Width;
                        // GetPixel is called once per pixel.
                        System.Drawing.Color c = thumbnail.GetPixel(x, y);
                        outputData[imageIndex * 3] = c.R;
                        outputData[imageIndex * 3 + 1] = c.G;
                        outputData[imageIndex * 3 + 2] = c.B;
                    }
                    break;
                default:
                    return null;
            }

            return outputData;
        }

        /// <summary>
        /// Scales a bitmap to fit 160x120 (landscape) or 120x160 (portrait), keeping its aspect
        /// ratio; a bitmap that already fits, or has a zero side, is returned unchanged.
        /// </summary>
        private Bitmap GetThumbnailForExif(Bitmap thumbnail)
        {
            if (thumbnail.Width == 0 || thumbnail.Height == 0)
                return thumbnail;

            bool isVerticalPhoto = thumbnail.Width < thumbnail.Height;
            // A square image counts as landscape, since only a width strictly less than the height
            // counts as portrait.
            if ((isVerticalPhoto && (thumbnail.Width > 120 || thumbnail.Height > 160)) ||
                (!isVerticalPhoto && (thumbnail.Width > 160 || thumbnail.Height > 120)))
            {
                int w;
                int h;
                PixelFormat pixelFormat = thumbnail.PixelFormat;
                if (isVerticalPhoto)
                {
                    // Portrait example 200x800: w1 = 200*(160/800) = 40 and h1 = 800*(120/200) =
                    // 480; w1 is not above 120, so the result is 40x160.
                    int w1 = (int)(thumbnail.Width * (160.0f / thumbnail.Height));
                    int h1 = (int)(thumbnail.Height * (120.0f / thumbnail.Width));
                    if (w1 > 120)
                    {
                        w = 120;
                        h = h1;
                    }
                    else
                    {
                        w = w1;
                        h = 160;
                    }
                }
                else
                {
                    // Landscape example 640x480: w1 = 640*(120/480) = 160 and h1 = 480*(160/640) =
                    // 120; w1 is not above 160, so the result is 160x120.
                    int w1 = (int)(thumbnail.Width * (120.0f / thumbnail.Height));
                    int h1 = (int)(thumbnail.Height * (160.0f / thumbnail.Width));
                    if (w1 > 160)
                    {
                        w = 160;
                        h = h1;
                    }
                    else
                    {
                        w = w1;
                        h = 120;
                    }
                }
                // The new bitmap keeps the source pixel format, so PrepareThumbnailImageData
                // accepts it exactly when it would accept the source.
                Bitmap resizedBitmap = new Bitmap(w , h , pixelFormat);
                using (Graphics g = Graphics.FromImage(resizedBitmap))
                {
                    g.DrawImage(thumbnail, new RectangleF(0, 0, w, h), new RectangleF(0, 0, thumbnail.Width, thumbnail.Height), GraphicsUnit.Pixel);
                }
                return resizedBitmap;
            }
            else
            {
                return thumbnail;
            }
        }

        /// <summary>
        /// Reads AssemblyCompanyAttribute from the assembly holding this code, not from the entry
        /// application; it returns null if the attribute is absent. The value is written as the
        /// EXIF Make tag.
        /// </summary>
        private string GetCompanyName()
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            if (Attribute.IsDefined(thisAssembly, typeof(AssemblyCompanyAttribute)))
            {
                AssemblyCompanyAttribute companyAttr =
                    (AssemblyCompanyAttribute)(Attribute.GetCustomAttribute(thisAssembly, typeof(AssemblyCompanyAttribute)));
                return companyAttr.Company;
            }
            return null;
        }

        /// <summary>
        /// Reads AssemblyProductAttribute from this assembly the same way; it returns null if
        /// absent. The value is written as the EXIF Software tag.
        /// </summary>
        private string GetProductName()
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            if (Attribute.IsDefined(thisAssembly, typeof(AssemblyProductAttribute)))
            {
                AssemblyProductAttribute productAttr =
                    (AssemblyProductAttribute)(Attribute.GetCustomAttribute(thisAssembly, typeof(AssemblyProductAttribute)));
                return productAttr.Product;
            }
            return null;
        }

        /// <summary>
        /// Writes a JFIF header, an RGB thumbnail, date tags, resolution, Make, Software and a
        /// current DateTime tag into an existing JPEG. Every error is logged instead of thrown, so
        /// a failure never stops the save.
        /// </summary>
        private void AddExifInfoToJpegWithOpenExif(Bitmap thumbnail, string fullPath, int xResolution, int yResolution, DateTime dateTimeOriginal, string originalPath, bool isNewScanedFile)
        {
            // This method will add or update the EXIF information for implant jpeg images using OpenExif module v1.12 
            // Supported Exif Tags: DateTimeOriginal, DateTimeDigitized, Make, Software, DateTime, XResolution, YResolution

            if (String.IsNullOrEmpty(fullPath) || !File.Exists(fullPath) || !(fullPath.EndsWith(".jpg") || fullPath.EndsWith(".jpeg")))
                return;
            // Native handles are plain ints, and 0 is treated as "no handle".
            int targetHandle = 0;
            int errorCode = 0;
            try
            {
                StringBuilder origDateTimeOriginal = new StringBuilder(1024);
                StringBuilder origDateTimeDigitized = new StringBuilder(1024);

                // The original dates are read only from a source file whose lower-cased name ends
                // in jpg or jpeg; the check on fullPath above is case-sensitive and needs the dot.
                if (!String.IsNullOrEmpty(originalPath))
                {
                    if (originalPath.ToLower().EndsWith("jpg") || originalPath.ToLower().EndsWith("jpeg"))
                    {
                        int sourceHandle = 0;
                        try
                        {
                            errorCode = OpenExifHandle(originalPath, true, out sourceHandle);
                            if (errorCode != 0)
                            {
                                LoggerManager.Default.WriteLog("OpenExifHandle failed(" + errorCode + ")", 3, LogCategory.Error, this);
                            }
                            else
                            {
                                uint bufferSize = (uint)(origDateTimeOriginal.Capacity);
                                errorCode = GetExifInfoString(sourceHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeOriginal, origDateTimeOriginal, out bufferSize);
                                bufferSize = (uint)(origDateTimeDigitized.Capacity);
                                errorCode = GetExifInfoString(sourceHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeDigitized, origDateTimeDigitized, out bufferSize);
                            }
                        }
                        finally
                        {
                            if (sourceHandle != 0)
                            {
                                // The source handle is closed in finally, even when reading a tag
                                // throws.
                                CloseExifHandle(sourceHandle);
                            }
                        }
                    }
                }

                // Opened for writing (readOnly false); if this fails the method logs and stops
                // before changing anything.
                errorCode = OpenExifHandle(fullPath, false, out targetHandle);
                if (errorCode != 0)
                {
                    LoggerManager.Default.WriteLog("OpenExifHandle failed(" + errorCode + ")", 3, LogCategory.Error, this);
                    return;
                }

                Bitmap thumbnailForExif = GetThumbnailForExif(thumbnail);

                // The resolution and thumbnail sizes are cast to UInt16, so values from 0 to 65535
                // pass unchanged.
                errorCode = AddJfifInfo(targetHandle, (UInt16)xResolution, (UInt16)yResolution, (UInt16)thumbnailForExif.Width, (UInt16)thumbnailForExif.Height);

                byte numChannels;
                byte[] imageData = PrepareThumbnailImageData(thumbnailForExif, out numChannels);
                // A null result means an unsupported pixel format; the thumbnail is then skipped
                // while the other tags are still written.
                if (imageData != null)
                {
                    // The bytes are copied to unmanaged memory for the native call, and that
                    // memory is freed in finally whatever AddThumbnail does.
                    IntPtr ptr = Marshal.AllocHGlobal(imageData.Length);
                    try
                    {
                        Marshal.Copy(imageData, 0, ptr, imageData.Length);
                        errorCode = AddThumbnail(targetHandle, (UInt16)thumbnailForExif.Width, (UInt16)thumbnailForExif.Height,
                            numChannels, 8, ptr, (UInt32)imageData.Length, true);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(ptr);
                    }
                }

                // New scans stamp DateTimeOriginal with the given date and DateTimeDigitized with
                // now; otherwise only the dates read from the source file are copied.
                if (isNewScanedFile)
                {
                    errorCode = AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeOriginal, ExifConvert.ToExifDateTime(dateTimeOriginal));
                    errorCode = AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeDigitized, ExifConvert.ToExifDateTime(DateTime.Now));
                }
                else
                {
                    // A read-back date is copied only when its length matches a timestamp produced
                    // by ExifConvert.ToExifDateTime; with no source file the buffers stay empty.
                    if (origDateTimeOriginal.Length == ExifConvert.ToExifDateTime(DateTime.Now).Length)
                    {
                        errorCode = AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeOriginal, origDateTimeOriginal.ToString());
                    }
                    if (origDateTimeDigitized.Length == ExifConvert.ToExifDateTime(DateTime.Now).Length)
                    {
                        errorCode = AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_SUBIFD, (int)SubIFDExifTag.EXIF_TAG_DateTimeDigitized, origDateTimeDigitized.ToString());
                    }
                } 
                errorCode = AddExifInfoRational(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_XResolution, xResolution);
                errorCode = AddExifInfoRational(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_YResolution, yResolution);

                errorCode = AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_Make, GetCompanyName());
                errorCode = AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_Software, GetProductName());
                errorCode = AddExifInfoString(targetHandle, (int)TagLocation.TAG_LOCATION_IFD, (int)IFDExifTag.EXIF_TAG_DateTime, ExifConvert.ToExifDateTime(DateTime.Now));

                // Nothing reaches the file until WriteInfo runs; the target handle is closed only
                // after a successful write.
                errorCode = WriteInfo(targetHandle);
                if (errorCode != 0)
                {
                    LoggerManager.Default.WriteLog("WriteInfo failed(" + errorCode + ")", 3, LogCategory.Error, this);
                    return;
                }

                CloseExifHandle(targetHandle);
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, 3, this);
            }
        }

        /// <summary>
        /// Entry points of the native ExifInfo.dll; the code above treats a return value of 0 as
        /// success.
        /// </summary>
        [DllImport("ExifInfo.dll", EntryPoint = "OpenExifHandle")]
        static extern int OpenExifHandle(string fileName, bool readOnly, out int handle);

        [DllImport("ExifInfo.dll", EntryPoint = "CloseExifHandle")]
        static extern int CloseExifHandle(int handle);

        [DllImport("ExifInfo.dll", EntryPoint = "AddExifInfoString")]
        static extern int AddExifInfoString(int handle, int tagLocation, int tagNumber, string info);

        [DllImport("ExifInfo.dll", EntryPoint = "AddExifInfoInt")]
        static extern int AddExifInfoInt(int handle, int tagLocation, int tagNumber, int info);

        [DllImport("ExifInfo.dll", EntryPoint = "AddExifInfoRational")]
        static extern int AddExifInfoRational(int handle, int tagLocation, int tagNumber, float info);
      
        /// <summary>
        /// Fills the StringBuilder with the tag text and reports the length through infoBufLen.
        /// </summary>
        [DllImport("ExifInfo.dll", EntryPoint = "GetExifInfoString")]
        static extern int GetExifInfoString(int handle, int tagLocation, int tagNumber, StringBuilder info, out uint infoBufLen);

        [DllImport("ExifInfo.dll", EntryPoint = "AddJfifInfo")]
        static extern int AddJfifInfo(int handle, UInt16 xDensity, UInt16 yDensity, UInt16 thumbnailWidth, UInt16 thumbnailHeight);

        /// <summary>
        /// precision is bits per channel (8 here); pData points to width*height*numChannels bytes
        /// of RGB data.
        /// </summary>
        [DllImport("ExifInfo.dll", EntryPoint = "AddThumbnail")]
        static extern int AddThumbnail(int handle, UInt16 width, UInt16 height, byte numChannels, byte precision, IntPtr pData, UInt32 dataLen, bool compress);

        [DllImport("ExifInfo.dll", EntryPoint = "WriteInfo")]
        static extern int WriteInfo(int handle);

        /// <summary>
        /// Saves image imageIndex and returns the path FileOperator actually wrote. For OCR it
        /// writes to tmpFilePath, otherwise to the final path; images at or above the resolution
        /// threshold use the extended overload with the target resolution, the image's position in
        /// the batch and the progress channel fields.
        /// </summary>
        private string GetSavedImageFilePath(IList<Image> images, string tmpFilePath, 
            string fullFilePath, int imageIndex, bool doOcr, ImageFormat imageFormat)
        {
            string savedImageFilePath = String.Empty;

            if (images[imageIndex] != null && images[imageIndex].Resolution >= Settings.Default.HighResolutionScanThreshold)
            {
                savedImageFilePath = FileOperator.SaveToFile(doOcr ? tmpFilePath : fullFilePath, //Link the output file name to the actual file name, if large resolution is set.
                    images[imageIndex], imageFormat, !(this.OCRType == OCRType.OCR_Type_No),
                    this.Compression, images.Count > 1, imageIndex + 1, Settings.Default.HighResolutionScanThreshold, this.Resolution,
                    imageIndex, images.Count, m_ProgressPort, m_EventNameContinueWork);
            }
            else
            {
                savedImageFilePath = FileOperator.SaveToFile(doOcr ? tmpFilePath : fullFilePath,
                    images[imageIndex], imageFormat, !(this.OCRType == OCRType.OCR_Type_No),
                    this.Compression, images.Count > 1, imageIndex + 1);
            }

            return savedImageFilePath;
        }
    }
}
