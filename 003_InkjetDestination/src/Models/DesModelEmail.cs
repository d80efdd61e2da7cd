/*
 * Runs the send-to-email destination. The Do command shows a wait cursor, sends the parent view
 * model's selected images through a SendToEmailAction, and then records a usage statistic. The
 * email options (format index, combine pages, optimize for email) live in a dictionary keyed by
 * property name. Each getter supplies a default when its key is absent, and each setter raises a
 * change notification only when the value actually changes. Initialize must run before Do, which
 * relies on ParentModel. Exceptions from the send reach ProcessException, which passes an error
 * code and localized message to the IErrorHandler from the service locator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Statistics;
using Inkjet.Core.Tray;
using Inkjet.Destination.IO;
using Inkjet.Destination.Properties;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.DeviceSettings;
using Inkjet.EasyShare;
using Inkjet.IO;

using Cursors = System.Windows.Forms.Cursors;

namespace Inkjet.Destination.Models
{
    public class DesModelEmail : ObservableObject, IDesModel
    {
        /// <summary>
        /// Each Log overload forwards to Logger, tagged with this class's type.
        /// </summary>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(DesModelEmail), ex);
        }
        public static void Log(string message)
        {
            Logger.Log(typeof(DesModelEmail), message);
        }
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(DesModelEmail), message, succ);
        }

        /// <summary>
        /// Backing store for the email options, keyed by property name; a missing key means the
        /// option still has its default, which the matching getter supplies.
        /// </summary>
        private readonly IDictionary<string, Object> m_Parameters = new Dictionary<string, Object>();
        private Boolean m_IsLoading = false;

        #region //Initialization functions

        public string ModelName { get; set; }
        public DestinationViewModel ParentModel { get; set; }
        public DelegateCommand<Object> CommandDo { get; set; }

        /// <summary>
        /// Sets up the command and the parent link before any send. The format index is then seeded
        /// from ParentModel.DefaultItemIndex; because the setter skips equal values, a default of 0
        /// stores nothing and raises no event, but the getter still reads 0.
        /// </summary>
        public void Initialize(string modelName, DestinationViewModel destinationViewModel)
        {
            ModelName = modelName;
            ParentModel = destinationViewModel;

            CommandDo = new DelegateCommand<Object>(Do, CanDo);

            PropertyChanged += DesModel_PropertyChanged;

            EmailImageFormatIndex = ParentModel.DefaultItemIndex;
            
        }

        private void DesModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "EmailCombineMultiplePages":
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Always returns true, so this model never disables the command.
        /// </summary>
        public Boolean CanDo(Object param) 
        { 
            return true; 
        }
        /// <summary>
        /// Entry point bound to CommandDo; DoEmail already reports its own exceptions, so the outer
        /// catch mainly sees failures from the cursor, the working directory or the collection
        /// step.
        /// </summary>
        public void Do(Object param) 
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // The working directory is captured so the finally block can restore it, together
                // with the default cursor, even when DoEmail throws.
                string dir = Environment.CurrentDirectory;
                try
                {
                    DoEmail();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    Environment.CurrentDirectory = dir;
                }

                GC.Collect();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        public void MediaElementChanged() { }
      
        #endregion Initialization functions

        #region //Operation & Parameter Functions

        /// <summary>
        /// Sends the selected images and then records statistics, in that order; the statistic is
        /// written only if Execute returns without throwing. An index outside PossibleImageFormats
        /// or a value that is not an ImageFormatItem throws, and the catch routes it to
        /// ProcessException.
        /// </summary>
        private void DoEmail()
        {
            try
            {
                IList<Image> selectedImages = ParentModel.GetSelectedImages();
                
                // An empty selection ends here with a notice to the user, so no action runs and no
                // statistic is recorded.
                if (selectedImages.Count == 0) 
                {
                    ParentModel.NotifyUser("No picture selected");
                    return;
                }
                
                AbstractDestinationAction action = new SendToEmailAction()
                {
                    ImageFormat = ((ImageFormatItem)ParentModel.PossibleImageFormats[EmailImageFormatIndex].Value).ImageFormat,
                    OCRType = ((ImageFormatItem)ParentModel.PossibleImageFormats[EmailImageFormatIndex].Value).OCROutput,
                    OptimizeForEmail = this.EmailOptimizeForEmail,
                    CombineMultiplePages = EmailCombineMultiplePages,
                };
                action.Execute(selectedImages);

                {
                    // The same format entry used for the send is read again to label the
                    // statistic.
                    ImageFormatItem imageFormatItem = (ImageFormatItem)ParentModel.PossibleImageFormats[EmailImageFormatIndex].Value;
                    // The statistic records the image format only without OCR; for any OCR type
                    // it records the OCR type name instead.
                    string outputFileType = (imageFormatItem.OCROutput == OCRType.NoOCR
                        ? imageFormatItem.ImageFormat.ToString()
                        : imageFormatItem.OCROutput.ToString());
                    ImageSaveParameter sparm = new ImageSaveParameter(outputFileType, 0);

                    // The image count is passed separately from the save parameter; with 3
                    // selected images the job is recorded with a count of 3.
                    CollectEmailData(sparm, selectedImages.Count);

                    GC.Collect();
                }

            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        #region Email parameters

        /// <summary>
        /// Index into ParentModel.PossibleImageFormats; reads 0 until a value is stored. The setter
        /// compares with the getter, so assigning 0 while unset leaves the dictionary empty and
        /// raises nothing.
        /// </summary>
        public int EmailImageFormatIndex 
        {
            get 
            {
                if (m_Parameters.ContainsKey("EmailImageFormatIndex"))
                    return (int)m_Parameters["EmailImageFormatIndex"];
                
                return 0;
            }
            set
            {
                if (this.EmailImageFormatIndex != value)
                {
                    m_Parameters["EmailImageFormatIndex"] = value;
                    RaisePropertyChanged("EmailImageFormatIndex");
                }
            } 
        }

        /// <summary>
        /// Reads false until stored; it is handed to the email action as CombineMultiplePages.
        /// </summary>
        public bool EmailCombineMultiplePages 
        {
            get 
            {
                return (m_Parameters.ContainsKey("EmailCombineMultiplePages") && (bool)m_Parameters["EmailCombineMultiplePages"]);
            }
            set
            {
                if (this.EmailCombineMultiplePages != value)
                {
                    m_Parameters["EmailCombineMultiplePages"] = value;
                    RaisePropertyChanged("EmailCombineMultiplePages");
                }
            } 
        }

        /// <summary>
        /// Reads true until stored, because of the negated ContainsKey: unset gives true, a stored
        /// false gives false. Assigning true while unset therefore stores nothing and raises no
        /// notification.
        /// </summary>
        public bool EmailOptimizeForEmail
        {
            get
            {
                return (!m_Parameters.ContainsKey("EmailOptimizeForEmail") || (bool)m_Parameters["EmailOptimizeForEmail"]);
            }
            set
            {
                if (this.EmailOptimizeForEmail != value)
                {
                    m_Parameters["EmailOptimizeForEmail"] = value;
                    RaisePropertyChanged("EmailOptimizeForEmail");
                }
            }
        }

        #endregion Email parameters
        
        #endregion //Operation & Parameter Functions

        #region //Private function

        /// <summary>
        /// Maps an exception to an error code and message; the first matching type wins. If no
        /// IErrorHandler is registered, the error is dropped without any report. MAPI failures and
        /// any unmatched exception both end up as DestinationSendEmailFail with the MAPI message,
        /// while Exceptions instances carry their own code and message.
        /// </summary>
        private void ProcessException(Exception ex)
        {
            IErrorHandler err = ServiceLocator.Current.GetService<IErrorHandler>();
            if (err == null)
                return;
            else if (ex is Exceptions)
                err.HandleError(this, (ex as Exceptions).ErrorCode, (ex as Exceptions).ErrorMessage);
            else if (ex is ExceptionEmailMapiError)
                err.HandleError(this, ErrorCode.DestinationSendEmailFail, Properties.Resources.ErrorMsgSendEmailMapiFail);
            else if (ex is OutOfMemoryException)
                err.HandleError(this, ErrorCode.DestinationOutOfMemory, Properties.Resources.OutofMemoryDestination);
            else if (ex is GetImageBitmapException)
                err.HandleError(this, ErrorCode.DestinationLoadImageFail, Properties.Resources.ErrorMsgLoadPictureGenericFailed);
            else 
                err.HandleError(this, ErrorCode.DestinationSendEmailFail, Properties.Resources.ErrorMsgSendEmailMapiFail);
        }

        /// <summary>
        /// Records one email send job. GetPictureSource runs outside the try, so an exception there
        /// propagates to DoEmail's catch. A failure inside the DataCollector is only logged at
        /// level3 and never reaches the user or stops the send.
        /// </summary>
        private void CollectEmailData(ImageSaveParameter saveParameter, int imageCount)
        {
            PictureSource pictureSource = DesModelStatistic.GetPictureSource();

            try
            {
                Core.Statistics.DataCollector dc = new Core.Statistics.DataCollector();
                dc.DumpSendToJob(pictureSource, SendToAppEnum.Email, saveParameter, imageCount);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, Verbosity.level3, this);
            }
        }
        #endregion //Private function
    }
}
