/*
 * Opens the pictures selected in the parent DestinationViewModel with an external application
 * chosen by the user, then records a usage statistic. Initialize must run first: it stores the
 * parent, builds the commands and sets the format index, and that index setter reads the parent's
 * format list. CommandDo calls Do, which shows a wait cursor and afterwards restores the cursor
 * and the working directory. Do calls DoOpen, which checks the selection and the application,
 * configures an OpenByApplicationAction from the option properties and executes it. The options
 * are kept in one keyed dictionary, with defaults for missing keys, and failures caught in Do and
 * DoOpen go to ProcessException, which maps them to an error code and message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Statistics;
using Inkjet.DeviceSettings;
using Inkjet.Destination.IO;
using Inkjet.Destination.Properties;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.IO;
using Inkjet.Utilities;
using Application = Inkjet.DeviceSettings.Application;

namespace Inkjet.Destination.Models
{
    /// <summary>
    /// Destination model that opens the selected pictures with an application.
    /// </summary>
    public class DesModelOpen : Inkjet.Core.ObservableObject, IDesModel
    {
        /// <summary>
        /// Backing store for the option properties, keyed by property name. A missing key means the
        /// getter's default applies, so nothing is stored until a setter receives a value that
        /// differs from the current one.
        /// </summary>
        private readonly IDictionary<string, object> m_Parameters = new Dictionary<string, object>();

        /// <summary>
        /// Static logging helpers that tag each entry with DesModelOpen as the source type. The
        /// overloads differ only in what they pass on to Logger.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(DesModelOpen), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(DesModelOpen), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(DesModelOpen), message, succ);
        }

        public string ModelName { get; set; }

        public DestinationViewModel ParentModel { get; set; }

        #region DoSomething
        public DelegateCommand<object> CommandDo { get; set; }

        public void Initialize(string modelName, DestinationViewModel destinationViewModel)
        {
            // ParentModel has to be set before the OpenImageFormatIndex assignment below, because
            // that setter checks the value against ParentModel.PossibleImageFormats.
            ModelName = modelName;
            ParentModel = destinationViewModel;

            CommandDo = new DelegateCommand<object>(Do, CanDo);
            CommandBrowseApp = new DelegateCommand<object>(BrowseApp, CanBrowseApp);

            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DesModel_PropertyChanged);

            // If DefaultItemIndex is 0, the getter already returns 0 and the setter returns early,
            // so nothing is stored. An index outside the format list is ignored and the index
            // stays at 0.
            OpenImageFormatIndex = ParentModel.DefaultItemIndex;
        }

        private void DesModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The switch has no cases, so property changes raised by this model trigger nothing
            // here.
            switch (e.PropertyName)
            {
                default: break;
            }
        }

        public bool CanDo(object param)
        {
            // The command is always enabled, so the checks for a selection and for an application
            // are made inside DoOpen instead.
            return true;
        }

        public void Do(object param)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // The working directory is captured so the finally block can restore it even if
                // DoOpen or the opened application changes it. The cursor is reset whether or not
                // DoOpen throws.
                string currentDirectory = System.Environment.CurrentDirectory;
                try
                {
                    DoOpen();
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    System.Environment.CurrentDirectory = currentDirectory;
                }

                // Runs only after the inner block returns normally. Anything that still escapes,
                // for example from restoring the directory, reaches the outer catch and goes to
                // ProcessException.
                GC.Collect();
            }
            catch (System.Exception ex)
            {
                ProcessException(ex);
            }
        }

        /// <summary>
        /// Open.
        /// </summary>
        private void DoOpen()
        {
            try
            {
                // Checks run in this order, and each one stops with a user message: no selected
                // picture, then no application, then an application whose IsValidApp check fails.
                IList<Inkjet.Core.Media.Image> images = ParentModel.GetSelectedImages();
                
                if (images.Count == 0)
                {
                    ParentModel.NotifyUser("No picture selected");
                    return;
                }

                if (OpenSelectedApp == null)
                {
                    ParentModel.NotifyUser(Inkjet.Destination.Properties.Resources.ErrorMsgHaveNotSelectedProgram);
                    return;
                }

                if (!OpenSelectedApp.IsValidApp())
                {
                    ParentModel.NotifyUser(Inkjet.Destination.Properties.Resources.ErrorMsgOpenProgramNotExist);
                    return;
                }

                OpenByApplicationAction openAction = new OpenByApplicationAction();
                // OnTooLongToStart answers OnOpenTimeTooLong by asking the user, and it sets
                // Cancel on a No answer.
                openAction.OnOpenTimeTooLong += new EventHandler<System.ComponentModel.CancelEventArgs>(OnTooLongToStart);
                openAction.Compression = OpenCompression;
                // Both the format and the OCR output come from the ImageFormatItem at
                // OpenImageFormatIndex. The setter checks that index against PossibleImageFormats
                // only at the moment the index is set.
                openAction.ImageFormat = ((ImageFormatItem)ParentModel.PossibleImageFormats[OpenImageFormatIndex].Value).ImageFormat;
                openAction.OCRType = ((ImageFormatItem)ParentModel.PossibleImageFormats[OpenImageFormatIndex].Value).OCROutput;
                openAction.ApplicationPath = OpenSelectedApp.Path;
                openAction.CombineMultiplePages = OpenCombineMultiplePages;
                openAction.Execute(images);

                // Data Monitor
                ImageFormatItem imageFormatItem = (ImageFormatItem)ParentModel.PossibleImageFormats[OpenImageFormatIndex].Value;

                // Without OCR the image format name is recorded. Otherwise the OCR output name
                // is recorded instead.
                string imageFormat = imageFormatItem.OCROutput == DeviceSettings.OCRType.NoOCR
                    ? imageFormatItem.ImageFormat.ToString()
                    : imageFormatItem.OCROutput.ToString();
                ImageSaveParameter saveParameter = new ImageSaveParameter(imageFormat, openAction.Compression);
                // Statistics are collected only after Execute returns without throwing.
                // images.Count is the number of pictures passed to the action.
                CollectOpenAppData(saveParameter, images.Count);

                GC.Collect();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        private void OnTooLongToStart(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a No answer sets Cancel. Any other dialog result leaves Cancel unchanged.
            if (this.ParentModel.GetUserChoice(Inkjet.Destination.Properties.Resources.ErrorMsgOpenTooLongTime, "<<HomeCenterWarning>>") == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// This method is empty, so this model does not react to media element changes.
        /// </summary>
        public void MediaElementChanged()
        {
        }
        #endregion

        #region Specific

        public DelegateCommand<object> CommandBrowseApp { get; set; }

        public IList<Application> OpenCandidateApps
        {
            get
            {
                // The getter asks PreferredApplicationsHelper for the list on every read instead
                // of reading m_Parameters.
                return PreferredApplicationsHelper.GetPreferredApplications();
            }

            set
            {
                if (OpenCandidateApps == value) return;
                m_Parameters["OpenCandidateApps"] = value;
                RaisePropertyChanged("OpenCandidateApps");
            }
        }

        public Application OpenSelectedApp
        {
            get
            {
                // When no application has been stored, the getter returns Application.Empty rather
                // than null.
                if (m_Parameters.ContainsKey("OpenSelectedApp"))
                {
                    return (Application)m_Parameters["OpenSelectedApp"];
                }
                return DeviceSettings.Application.Empty;
            }

            set
            {
                // The equality check prevents a PropertyChanged event when the same application is
                // assigned again. The other option setters follow the same pattern.
                if (OpenSelectedApp == value) return;
                m_Parameters["OpenSelectedApp"] = value;
                RaisePropertyChanged("OpenSelectedApp");
            }
        }

        /// <summary>
        /// Index of possible image formats.
        /// Exsample: 
        /// 
        ///   return ParentModel.PossibleImageFormats(OpenImageFormatIndex).Value;
        /// </summary>
        public int OpenImageFormatIndex
        {
            get
            {
                if (m_Parameters.ContainsKey("OpenImageFormatIndex"))
                {
                    return (int)m_Parameters["OpenImageFormatIndex"];
                }
                return 0;
            }

            set
            {
                if (OpenImageFormatIndex == value) return;
                // Out-of-range values are dropped silently. For example, with three formats,
                // assigning 3 or -1 leaves the stored index unchanged and raises no event.
                if (value >= ParentModel.PossibleImageFormats.Count || value < 0) return;
                m_Parameters["OpenImageFormatIndex"] = value;
                RaisePropertyChanged("OpenImageFormatIndex");
            }
        }

        public string OpenOCRType
        {
            get
            {
                if (m_Parameters.ContainsKey("OpenOCRType"))
                {
                    return (string)m_Parameters["OpenOCRType"];
                }
                return "None";
            }

            set
            {
                if (OpenOCRType == value) return;
                m_Parameters["OpenOCRType"] = value;
                RaisePropertyChanged("OpenOCRType");
            }
        }

        public bool OpenCombineMultiplePages
        {
            get
            {
                return m_Parameters.ContainsKey("OpenCombineMultiplePages") ? (bool)m_Parameters["OpenCombineMultiplePages"] : false;
            }

            set
            {
                if (OpenCombineMultiplePages == value) return;
                m_Parameters["OpenCombineMultiplePages"] = value;
                RaisePropertyChanged("OpenCombineMultiplePages");
            }
        }

        public int OpenCompression
        {
            get
            {
                if (m_Parameters.ContainsKey("OpenCompression"))
                {
                    return (int)m_Parameters["OpenCompression"];
                }
                // Compression defaults to 50 until it is set. DoOpen passes this value to the
                // action, and the statistic records it too.
                return 50;
            }

            set
            {
                if (OpenCompression == value) return;
                m_Parameters["OpenCompression"] = value;
                RaisePropertyChanged("OpenCompression");
            }
        }

        public bool CanBrowseApp(object param)
        {
            return true;
        }

        /// <summary>
        /// This method has no body, so executing CommandBrowseApp has no effect even though
        /// CanBrowseApp always allows it.
        /// </summary>
        public void BrowseApp(object param)
        {
        }
        #endregion

        private void ProcessException(System.Exception ex)
        {
            IErrorHandler errorHandler = ServiceLocator.Current.GetService<IErrorHandler>();
            // When no IErrorHandler is registered, the exception is dropped with no message and no
            // log entry.
            if (errorHandler == null)
            {
                return;
            }

            // Exceptions are checked in this order: missing application, out of memory, then
            // picture load failure. Any other exception is reported as an invalid program path and
            // reuses the application-not-exist error code.
            if (ex is ExceptionApplicationNotExist)
            {
                errorHandler.HandleError(this, ErrorCode.SAVE_AS_OPEN_APPLICATION_NOT_EXIST, Inkjet.Destination.Properties.Resources.ErrorMsgOpenProgramNotExist);
            }
            else
                if (ex is System.OutOfMemoryException)
                {
                    errorHandler.HandleError(this, ErrorCode.SAVE_AS_OUTOFMEMORY, Inkjet.Destination.Properties.Resources.ErrorMsgOutOfMemory);
                }
                else
                    if (ex is Inkjet.Core.Media.GetImageBitmapException)
                    {
                        errorHandler.HandleError(this, ErrorCode.BASKET_IMAGE_BITMAP_EXCEPTION, Inkjet.Destination.Properties.Resources.ErrorMsgLoadPictureGenericFailed);
                    }
                    else
                    {
                        errorHandler.HandleError(this, ErrorCode.SAVE_AS_OPEN_APPLICATION_NOT_EXIST, Inkjet.Destination.Properties.Resources.ErrorMsgOpenInvalidProgramPath);
                    }
        }

        /// <summary>
        /// Collect the data for Open Application 
        /// </summary>
        /// <param name="saveParameter">The image format and compression used.</param>
        /// <param name="imageCount">The count of pictures which were opened</param>
        private void CollectOpenAppData(ImageSaveParameter saveParameter, int imageCount)
        {
            // GetPictureSource is called outside the try, so an exception from it propagates to
            // the catch in DoOpen. Failures of the collector itself are only logged.
            PictureSource pSource = DesModelStatistic.GetPictureSource();
            try
            {
                DataCollector packetDumper = new DataCollector();
                packetDumper.DumpSendToJob(pSource, SendToAppEnum.OpenApp, saveParameter, imageCount);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, DiagnosticsFlag.Exception, this);
            }
        }
    }
}
