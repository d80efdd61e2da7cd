/*
 * Saves the images selected in the parent DestinationViewModel to disk. The name, folder, format,
 * compression and page-combining options are kept in a string-keyed dictionary behind observable
 * properties. Initialize must run first: it sets ParentModel, builds the commands and restores
 * name and folder from user settings, which are kept separately for picture and document mode. Do
 * wraps DoSave, which probes write access with a temporary file, estimates free disk space for
 * high-resolution scans, runs SaveToFileAction, records statistics and writes name and folder back
 * to settings. Failures from Do, DoSave and BrowseFolder go to ProcessException, which turns each
 * exception type into an error code and message.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using HighResolutionInterplate;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Statistics;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics.Logging;
using Inkjet.Destination.IO;
using Inkjet.Destination.Properties;
using Resources = Inkjet.Destination.Properties.Resources;

namespace Inkjet.Destination.Models
{
	/// <summary>
	/// This class is the default implementation of IDesModel interface for Save Destionation.
	/// </summary>
    public class DesModelSave : ObservableObject, IDesModel
    {
        /// <summary>
        /// These static helpers tag each log entry with the DesModelSave type.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(DesModelSave), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(DesModelSave), message);
        }

        public static void Log(string message,int succ)
        {
            Logger.Log(typeof(DesModelSave), message, succ);
        }

        public string ModelName { get; set; }

        public DestinationViewModel ParentModel { get; set; }

        public DelegateCommand<object> CommandDo { get; set; }

        /// <summary>
        /// Initilize the Destination. Create corresponding commands.
        /// </summary>
        /// <param name="modelName">The name of the destination model.</param>
        /// <param name="destinationViewModel">Reference to the ParentModel</param>
        public void Initialize(string modelName, DestinationViewModel destinationViewModel)
        {
            // ParentModel must be assigned before the properties below, because the
            // SaveImageFormatIndex setter reads ParentModel.PossibleImageFormats. The commands
            // exist only after this call.
            ModelName = modelName;
            ParentModel = destinationViewModel;
            CommandDo = new DelegateCommand<object>(Do, CanDo);
            CommandBrowseFolder = new DelegateCommand<object>(BrowseFolder, CanBrowseFolder);
            PropertyChanged += DesModelSave_PropertyChanged;
            // Picture and document mode keep separate stored names and folders. An empty stored
            // value leaves the property at its default: the My Pictures folder, or the
            // DefaultSaveFileName resource.
            if (ParentModel.IsPictureMode())
            {
                if (!String.IsNullOrEmpty(Settings.Default.Des_SaveFileNamePic))
                {
                    SaveFileName = Settings.Default.Des_SaveFileNamePic;
                }
                if (!String.IsNullOrEmpty(Settings.Default.Des_SaveFolderPic))
                {
                    SaveFolder = Settings.Default.Des_SaveFolderPic;
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(Settings.Default.Des_SaveFileNameDoc))
                {
                    SaveFileName = Settings.Default.Des_SaveFileNameDoc;
                }
                if (!String.IsNullOrEmpty(Settings.Default.Des_SaveFolderDoc))
                {
                    SaveFolder = Settings.Default.Des_SaveFolderDoc;
                }
            }
            // The setter ignores an index outside PossibleImageFormats, which leaves the stored
            // index in place, or 0 when none was set.
            this.SaveImageFormatIndex = ParentModel.DefaultItemIndex;
        }

        private void DesModelSave_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SaveCombineMultiplePages": break;
                default: break;
            }
        }

        public bool CanDo(object param)
        {
            return true;
        }

        /// <summary>
        /// Verify the parameters, and Do the job
        /// </summary>
        /// <param name="param">ModelName</param>
        public void Do(object param)
        {
            // The inner finally restores the cursor and the process current directory captured
            // before the save, even if DoSave throws. The outer catch sends any remaining
            // exception to ProcessException.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string tmpDir = Environment.CurrentDirectory;
                try
                {
                    DoSave();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    Environment.CurrentDirectory = tmpDir;
                }
                GC.Collect();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        public void MediaElementChanged()
        {
        }

        /// <summary>
        /// Runs one save. It returns early on an empty selection or a failed write probe. Otherwise
        /// it executes the action and stores name and folder in settings, whatever the per-image
        /// outcome. Every exception in the body is reported through ProcessException rather than
        /// rethrown, including those from path validation, the space check and Execute.
        /// </summary>
        private void DoSave()
        {
            try
            {
                IList<Image> images = ParentModel.GetSelectedImages();

                // An empty selection only notifies the user; settings and statistics stay
                // untouched.
                if (images.Count == 0)
                {
                    ParentModel.NotifyUser("No picture selected");
                    return;
                }

                SaveToFileAction action = new SaveToFileAction();

                action.Compression = this.SaveCompression;
                action.FileName = SaveFileName;
                action.Folder = SaveFolder;
                // One ImageFormatItem supplies both the file format and the OCR output. The
                // SaveImageFormatIndex setter keeps the index inside PossibleImageFormats.
                action.ImageFormat = ((ImageFormatItem)ParentModel.PossibleImageFormats[SaveImageFormatIndex].Value).ImageFormat;
                action.OCRType = ((ImageFormatItem)ParentModel.PossibleImageFormats[SaveImageFormatIndex].Value).OCROutput;
                action.CombineMultiplePages = SaveCombineMultiplePages;
                // The scan resolution later decides whether the disk space check runs.
                action.Resolution = this.ParentModel.GetScanedResolution();
                string tmpFileName = string.Empty;
                try
                {
                    // Check the Folder is existed.
                    // Check the user has the access to save the file to the specify location.
                    if (!InternetUtility.IsLocalPath(action.Folder))
                    {
                        // A non-local folder is connected on its own thread. Join blocks until
                        // that thread finishes, so the folder checks below run only after the
                        // connect attempt.
                        ThreadStart ts = delegate
                        {
                            InternetUtility.ConnectRemotePath(Path.GetPathRoot(action.Folder));
                        };
                        Thread t = new Thread(ts);
                        t.Start();
                        t.Join();
                    }

                    // A missing folder is created. FullName then makes the folder an absolute
                    // path, and writing that to SaveFolder raises PropertyChanged when it differs
                    // from the typed value.
                    DirectoryInfo dir = new DirectoryInfo(action.Folder);
                    if (!dir.Exists)
                    {
                        Directory.CreateDirectory(action.Folder);
                    }
                    action.Folder = dir.FullName;
                    this.SaveFolder = action.Folder;
                    string localFileName = SaveFileName;
                    // Write probe: a file named SaveFileName plus .tmp is created in the folder
                    // and closed. If that name already exists, 1 is appended until a free name is
                    // found, for example Scan.tmp, then Scan1.tmp, then Scan11.tmp. This way no
                    // existing file is overwritten.
                    tmpFileName = Path.Combine(SaveFolder, localFileName + ".tmp");
                    while (string.IsNullOrEmpty(tmpFileName) || File.Exists(tmpFileName))
                    {
                        localFileName = localFileName + "1";
                        tmpFileName = Path.Combine(SaveFolder, localFileName + ".tmp");
                    }
                    FileStream tmpFile = new FileStream(tmpFileName, FileMode.Create);
                    tmpFile.Close();
                }
                catch (Exception ex)
                {
                    // Any failure in the connect, create or probe steps is logged and shown as the
                    // no-write-permission message, and the save stops.
                    DesModelSave.Log(ex);
                    ParentModel.NotifyUser(Resources.ErrorMsgHasNoWritePermission);
                    return;
                }
                finally
                {
                    // Runs after both success and the early return. After a 100 ms pause, the
                    // probe file is deleted if it exists. If the failure came before the name was
                    // built, tmpFileName is still empty, File.Exists returns false, and nothing is
                    // deleted.
                    Thread.Sleep(100);
                    if (File.Exists(tmpFileName))
                    {
                        File.Delete(tmpFileName);
                    }
                }

                //Validate the Full Path
                FileOperator.ValidateSaveFilePathAndName(
                    action.Folder,
                    action.FileName,
                    3);


                //Check Disk Space is enough or not if the scan resolution is above threshold.
                if (action.Resolution >= Settings.Default.HighResolutionScanThreshold)
                {
                    long requiredSpace;

                    // Reached only when path validation returned without throwing and the scan
                    // resolution is at least HighResolutionScanThreshold (1200 by default). So a
                    // 1200 dpi scan is checked, while a 600 dpi scan goes straight to Execute.
                    if (!IsDiskSpaceEnough(images, action.Folder, action.Resolution, action.ImageFormat, action.OCRType, out requiredSpace))
                    {
                        // The shortage exception carries the estimated byte count, and the outer
                        // catch hands it to ProcessException.
                        throw new HRInterplate.OutOfSpaceException("Not enough disk space", requiredSpace);
                    }

                    action.Execute(images);
                }
                else
                {
                    action.Execute(images);
                }



                // Counts the images whose Sent flag is true once Execute returns. This count only
                // chooses the user notice below; statistics use the full selection count.
                int successImageCount = 0;
                foreach (Image image in images)
                {
                    if (image.Sent)
                    {
                        successImageCount++;
                    }
                }

                #region Save Statistics data
                ImageFormatItem formatItem = ((ImageFormatItem)ParentModel.PossibleImageFormats[SaveImageFormatIndex].Value);
                // Statistics record the image format without OCR and the OCR output type
                // otherwise.
                string savedFormat = formatItem.OCROutput == OCRType.NoOCR ? formatItem.ImageFormat.ToString() : formatItem.OCROutput.ToString();
                // The compression value is recorded whatever format was chosen.
                ImageSaveParameter saveParameter = new ImageSaveParameter(savedFormat, this.SaveCompression);

                CollectSaveJobData(saveParameter, images.Count);
                #endregion

                // Picture mode notifies only when every image was sent; document mode notifies
                // when at least one was. With 3 of 4 sent, only document mode shows a notice. In
                // both modes, name and folder are written to settings even if no image was sent.
                if (ParentModel.IsPictureMode())
                {
                    Settings.Default.Des_SaveFileNamePic = action.FileName;
                    Settings.Default.Des_SaveFolderPic = action.Folder;
                    if (successImageCount == images.Count)
                    {
                        ParentModel.NotifyUser(Resources.NotifyDestinationSavedFiles);
                    }
                }
                else
                {
                    Settings.Default.Des_SaveFileNameDoc = action.FileName;
                    Settings.Default.Des_SaveFolderDoc = action.Folder;
                    if (successImageCount > 0)
                    {
                        ParentModel.NotifyUser(Resources.NotifyDestinationSavedFilesAsDocument);
                    }
                }

                // Persists the user-scoped values so that Initialize restores them next time.
                Settings.Default.Save();
                GC.Collect();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        /// <summary>
        /// Estimates the bytes the save needs and compares them with free space on the target's
        /// root drive. Only Word OCR output keeps the scan resolution; every other type, NoOCR
        /// included, is estimated at 300 dpi. Each image adds its scaled width times height times
        /// samples per pixel: in full for BMP or TIFF, 20 percent otherwise. The largest full
        /// estimate is then added once more. Example: 4000 by 6000 pixels at 1200 dpi, 3 samples,
        /// JPEG: scale 0.25 gives 1000 by 1500 by 3 = 4,500,000, so 900,000 plus 4,500,000 gives
        /// 5,400,000 bytes.
        /// </summary>
        private bool IsDiskSpaceEnough(IList<Image> images, string targetPath, int resolution, ImageFormat imageFormat,
            OCRType ocrType,
            out Int64 requiredSpace)
        {
            requiredSpace = 0;

            int destResolution = resolution;
            Int64 maxOriginalPixelCnt = 0;
            ImageFormat destFormat = imageFormat;

            //Calc the target resolution and file format to calc required Disk Space for Save.
            //If OCR output do not consider the scan resolution.
            if (ocrType != OCRType.Word)
            {
                destResolution = 300;
                destFormat = imageFormat;
            }

            foreach (Image image in images)
            {
                ImageInformation info = HRInterplate.ReadRAWImageInfo(image.Path);
                // The ratio keeps its fraction, so a target below the scan resolution scales the
                // image down and 450 over 300 gives 1.5.
                double scaleFactor = (double)destResolution / info.XResolution;

                // Both dimensions scale by the ratio to XResolution. The product is computed as a
                // double and truncated to Int64.
                Int64 origtmpFileSize = (Int64)(info.Width * scaleFactor * (info.Height * scaleFactor) * info.SamplesPerPixel);
                Int64 tmpFileSize = 0;
                if (destFormat == ImageFormat.Bmp ||
                    destFormat == ImageFormat.Tiff)
                {
                    tmpFileSize = origtmpFileSize;

                }
                else
                {
                    tmpFileSize = ((Int64)(origtmpFileSize * 0.2));
                }

                requiredSpace += tmpFileSize;

                if (origtmpFileSize > maxOriginalPixelCnt)
                {
                    maxOriginalPixelCnt = origtmpFileSize;
                }
            }
            // The extra copy of the largest uncompressed estimate is added once in total, not once
            // per image.
            requiredSpace += maxOriginalPixelCnt;

            string rootDriver = Directory.GetDirectoryRoot(targetPath);
            DriveInfo targetDriver = new DriveInfo(rootDriver);
            return targetDriver.AvailableFreeSpace >= requiredSpace;
        }

        public DelegateCommand<object> CommandBrowseFolder { get; set; }

 
        /// <summary>
        /// Property of ${Common_File_Folder}
        /// </summary>
        public string SaveFolder
        {
            // With no stored entry, the folder reads as the user's My Pictures folder.
            get
            {
                if (m_Parameters.ContainsKey("SaveFolder"))
                {
                    return (string)m_Parameters["SaveFolder"];
                }
                else
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }
            }
            set
            {
                // The comparison goes through the getter, so assigning the current default while
                // no entry exists stores nothing and raises no event. Every Save property below
                // follows the same pattern.
                if (SaveFolder == value)
                {
                    return;
                }
                m_Parameters["SaveFolder"] = value;
                RaisePropertyChanged("SaveFolder");
            }
        }


        /// <summary>
        /// Property of ${Common_File_File_Name}
        /// </summary>
        public string SaveFileName
        {
            // Falls back to the DefaultSaveFileName resource when nothing is stored.
            get
            {
                if (m_Parameters.ContainsKey("SaveFileName"))
                {
                    return (string)m_Parameters["SaveFileName"];
                }
                else
                {
                    return Resources.DefaultSaveFileName;
                }
            }
            set
            {
                if (SaveFileName == value)
                {
                    return;
                }
                m_Parameters["SaveFileName"] = value;
                RaisePropertyChanged("SaveFileName");
            }
        }

        /// <summary>
        /// Property of ${Common_File_File_Format}
        /// </summary>
        public int SaveImageFormatIndex
        {
            get
            {
                if (m_Parameters.ContainsKey("SaveImageFormatIndex"))
                {
                    return (int)m_Parameters["SaveImageFormatIndex"];
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (SaveImageFormatIndex == value)
                {
                    return;
                }
                // Requires ParentModel to be set. Out-of-range values are dropped silently with no
                // event, for example 3 when there are 3 formats, or -1.
                if (value >= ParentModel.PossibleImageFormats.Count || value < 0)
                {
                    return;
                }
                m_Parameters["SaveImageFormatIndex"] = value;
                RaisePropertyChanged("SaveImageFormatIndex");
            }
        }


        /// <summary>
        /// Property of ${Common_File_Combine}
        /// </summary>
        public bool SaveCombineMultiplePages
        {
            // Reads false when no entry exists.
            get
            {
                return m_Parameters.ContainsKey("SaveCombineMultiplePages")
                    && (bool)m_Parameters["SaveCombineMultiplePages"];
            }
            set
            {
                if (SaveCombineMultiplePages == value)
                {
                    return;
                }
                m_Parameters["SaveCombineMultiplePages"] = value;
                RaisePropertyChanged("SaveCombineMultiplePages");
            }
        }

        /// <summary>
        /// Property of ${Common_File_Compression}
        /// </summary>
        public int SaveCompression
        {
            // Defaults to 50 when unset. DoSave passes it to both SaveToFileAction and the
            // statistics record.
            get
            {
                if (m_Parameters.ContainsKey("SaveCompression"))
                {
                    return (int)m_Parameters["SaveCompression"];
                }
                else
                {
                    return 50;
                }
            }
            set
            {
                if (SaveCompression == value)
                {
                    return;
                }
                m_Parameters["SaveCompression"] = value;
                RaisePropertyChanged("SaveCompression");
            }
        }

        /// <summary>
        /// Determine whether the subroutine can be invoked.
        /// Can be used to determine wheter some visual controls should active/deactive.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool CanBrowseFolder(object param)
        {
            return true;
        }

        public void BrowseFolder(object param)
        {
            try
            {
                // The parent's folder dialog starts at the current folder, and its returned path
                // replaces SaveFolder.
                SaveFolder = ParentModel.BrowseFolder(this.SaveFolder);
            }
            catch (Exception e)
            {
                ProcessException(e);
            }

        }

        /// <summary>
        /// Process Exception
        /// </summary>
        /// <param name="ex"></param>
        private void ProcessException(Exception ex)
        {
            // Without a registered IErrorHandler, the exception is dropped with no log or message.
            // The checks run in order, and the first matching type decides the code and message.
            // The four path exceptions and the final fallback share the InvalidVideoFilePath code
            // and differ only in message.
            var errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
            if (errorHandler == null)
            {
                return;
            }

            if (ex is ExceptionInvalidFolderPath)
            {
                errorHandler.HandleError(this, Diagnostics.ErrorCode.InvalidVideoFilePath, Resources.ErrorMsgFilePathInvalid);
            }
            else if (ex is ExceptionFolderIsReadonly)
            {
                errorHandler.HandleError(this,
                    Diagnostics.ErrorCode.InvalidVideoFilePath, Resources.ErrorMsgDirReadOnly);
            }
            else if (ex is ExceptionNoWritePermission)
            {
                errorHandler.HandleError(this,
                    Diagnostics.ErrorCode.InvalidVideoFilePath, Resources.ErrorMsgHasNoWritePermission);
            }
            else if (ex is ExceptionFullPathTooLong)
            {
                errorHandler.HandleError(this,
                    Diagnostics.ErrorCode.InvalidVideoFilePath, Resources.ErrorMsgPathOrNameTooLong);
            }
            else if (ex is OutOfMemoryException)
            {
                errorHandler.HandleError(this,
                    Diagnostics.ErrorCode.OutOfMemoryException, Resources.OutofMemoryDestination);
            }
            else if (ex is GetImageBitmapException || ex is FileLoadException)
            {
                errorHandler.HandleError(this,
                    Diagnostics.ErrorCode.ImageDataLostOrInvalid, Resources.ErrorMsgLoadPictureGenericFailed);
            }
            else if (ex is Exceptions)
            {
                // For this type, a set out-of-memory signal on the progress bar takes precedence
                // over the exception's own code. The signal is reset after reporting, so a later
                // error is not also shown as out of memory.
                if (Inkjet.IO.UI.ProgressBar.OutOfMemorySignal)
                {
                    errorHandler.HandleError(this,
                    Diagnostics.ErrorCode.OutOfMemoryException, Resources.ErrorMsgOutOfMemory);
                    Inkjet.IO.UI.ProgressBar.ResetOutOfMemorySignal();
                }
                else
                {
                    errorHandler.HandleError(this, (ex as Exceptions).ErrorCode, (ex as Exceptions).ErrorMessage);
                }
            }
            else
            {
                errorHandler.HandleError(this, Diagnostics.ErrorCode.InvalidVideoFilePath, Resources.ErrorMsgSaveToFileFailed);
            }
        }

        /// <summary>
        /// The picture source is looked up outside the try, so a failure there reaches DoSave's
        /// catch. A failure while writing the job record is only logged, and by then the files are
        /// already written.
        /// </summary>
        private void CollectSaveJobData(ImageSaveParameter saveParameter, int imageCount)
        {
            PictureSource source = DesModelStatistic.GetPictureSource();


            #region log job
            try
            {
                DataCollector stat = new DataCollector();
                stat.DumpSendToJob(source, SendToAppEnum.Save, saveParameter, imageCount);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
            #endregion
        }

        /// <summary>
        /// Backing store for every Save property. A missing key means the property's default, so
        /// entries exist only for options assigned a value different from what they read at the
        /// time.
        /// </summary>
        private readonly System.Collections.Generic.IDictionary<string, object> m_Parameters
            = new System.Collections.Generic.Dictionary<string, object>();
    }
}
