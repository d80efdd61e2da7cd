/*
 * Holds the print settings of a print-and-preview destination (printer, copies, paper size, print
 * size, tray, border, cutting) in a string-keyed dictionary, and keeps a preview Document built
 * from those settings and the parent's selected images. Every PropertyChanged the model raises
 * after Initialize goes to DesModelPrintAndPreview_PropertyChanged. That handler raises the
 * notifications that depend on it (printer, then possible paper sizes, then paper size, then tray
 * and border enable) and finally rebuilds either the real preview or a blank one. Initialize must
 * run first: it creates the document, hooks its image request and release events, loads the
 * printer list and sets the 4x6 defaults. Do checks the settings, records job statistics and hands
 * the preview document to a print action. Exceptions are mapped to error codes by
 * ProcessException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Inkjet.Configuration.AiO;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media._3DPrinting;
using Inkjet.Core.Statistics;
using Inkjet.Core.Tray;
using Inkjet.DeviceSettings;
using Inkjet.Destination.IO;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Printing;
using Inkjet.Scanning;
using Image = Inkjet.Core.Media.Image;

namespace Inkjet.Destination.Models
{
    /// <summary>
    /// Destination model that is both the settings source for the print UI, through observable
    /// properties, and the owner of the Document that is previewed and printed.
    /// </summary>
    public class DesModelPrintAndPreview : ObservableObject, IDesModel
    {
        public DesModelPrintAndPreview() 
        {
        }

        /// <summary>
        /// Created once by InitializeDocument and then reused. RebuildDocument and
        /// BuildInvalidDocument rewrite its settings and images in place instead of replacing it.
        /// It stays null if construction threw.
        /// </summary>
        private Document m_Document;

        /// <summary>
        /// Comes from the hardware manager when one is registered, otherwise it is a fresh
        /// instance. It supplies the installed printer list, the current printer and that printer's
        /// model.
        /// </summary>
        private AiOPrinters m_AiOPrinters;

        #region private methods

        /// <summary>
        /// Linear search that returns the first entry whose Size equals the requested SizeF
        /// exactly, or null. For example, new SizeF(4, 6) matches only an entry whose size is
        /// exactly 4 by 6.
        /// </summary>
        private static PaperPrintSize ChooseSize(IEnumerable<PaperPrintSize> sizes, SizeF size)
        {
            foreach (PaperPrintSize s in sizes)
            {
                if (s.Size.Equals(size))
                {
                    return s;
                }
            }

            return null;
        }

        /// <summary>
        /// Membership is judged by size alone, so an entry with a different instance or friendly
        /// name but the same dimensions counts as contained. A null size is never contained.
        /// </summary>
        private static bool ContainSize(IEnumerable<PaperPrintSize> sizes, PaperPrintSize size)
        {
            if (size == null || size.Size == null)
            {
                return false;
            }

            return ChooseSize(sizes, size.Size) != null;
        }

        /// <summary>
        /// Builds the document from the default print templates XML and subscribes the handlers
        /// that serve image pixels by path. Any failure is only logged, which leaves m_Document
        /// null.
        /// </summary>
        private void InitializeDocument()
        {
            try
            {
                m_Document = new Document(Inkjet.Printing.Utilities.GetDefaultPrintTemplatesXML());
                m_Document.Name = GetDocumentName();
                m_Document.DocumentChanged += new Document.DocumentChangedHandler(m_Document_DocumentChanged);
                Document.EventRequestImageBitmap += new Document.RequestImageBitmapHandler(Document_EventRequestImageBitmap);
                Document.EventReleaseImageBitmap += new Document.ReleaseImageBitmapHandler(Document_EventReleaseImageBitmap);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.ErrorLowest, typeof(DesModelPrintAndPreview));
            }
        }

        /// <summary>
        /// Answers the document's bitmap request by matching imagePath against the parent's
        /// selected images, ignoring case under the invariant culture. There is no break, so the
        /// last match wins. Returns that image's edited bitmap, or null when the path is not in the
        /// selection; the type argument is not used.
        /// </summary>
        private Bitmap Document_EventRequestImageBitmap(string imagePath, Printing.RequestImageBitmapType type)
        {
            Image matchImage = null;
            IList<Image> images = ParentModel.GetSelectedImages();
            foreach (Image img in images)
            {
                if (img.Path.ToLower(CultureInfo.InvariantCulture) == imagePath.ToLower(CultureInfo.InvariantCulture))
                {
                    matchImage = img;
                }
            }
            if (matchImage != null)
            {
                return matchImage.GetEditedBitmap();
            }
            return null;
        }

        /// <summary>
        /// Same case-insensitive lookup as the request handler. Edited images keep their bitmaps.
        /// Unedited images release their original bitmap, and any error doing so is only logged.
        /// Returns true on every path, including when there is no match.
        /// </summary>
        private bool Document_EventReleaseImageBitmap(string imagePath, Printing.RequestImageBitmapType type)
        {
            Image matchImage = null;
            IList<Image> images = ParentModel.GetSelectedImages();
            foreach (Image img in images)
            {
                if (img.Path.ToLower(CultureInfo.InvariantCulture) == imagePath.ToLower(CultureInfo.InvariantCulture))
                {
                    matchImage = img;
                }
            }
            if (matchImage != null)
            {
                if (matchImage.IsEdited)
                {
                    return true;
                }
                try
                {
                    matchImage.ReleaseOriginalBitmap();
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogCategory.ErrorLowest, this);
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// As in IsPaperSizePrintValid, a non-negative CompareSizes(paper, print) counts as a paper
        /// that can hold the print size. Otherwise the preview is replaced with an empty page
        /// rather than a wrong layout.
        /// </summary>
        private void SetPreivewState()
        {
            bool isValid = PaperPrintSizes.CompareSizes(PrintPaperSize.Size, PrintPrintSize.Size) >= 0;
            if (isValid)
            {
                RebuildDocument(GetCurrentPrintProfile());
            }
            else
            {
                BuildInvalidDocument();
            }
        }

        /// <summary>
        /// Uses the document queue name only when a scan service exists and is in Document mode.
        /// Every other case, including no scan service, gets the picture name.
        /// </summary>
        private string GetDocumentName()
        {
            if (ServiceLocator.Current.GetService<IScanData>() != null)
            {
                IScanData m_ScanData = ServiceLocator.Current.GetService<IScanData>();

                if (m_ScanData.ScanMode == ScanMode.Document)
                {
                    return Properties.Resources.PrintQueueDefaultNameDocument;
                }
            }
            return Properties.Resources.PrintQueueDefaultNamePicture;
        }

        /// <summary>
        /// Snapshot of the current settings. Copies is narrowed to ushort; the Min and Max
        /// properties advertise 1 to 99. OutputColor is not set here, so CollectPrintJobData sees
        /// the DocumentSettings default unless scan data overrides it.
        /// </summary>
        private DocumentSettings GetCurrentPrintProfile()
        {
            DocumentSettings profile = new DocumentSettings()
            {
                Copies = (ushort)PrintNumberOfCopies,
                PrintSize = PrintPrintSize.Size,
                PaperSize = PrintPaperSize.Size,
                PaperTray = this.PrintPaperTray,
                OptimizedForCutting = this.PrintOptimizeForCutting,
                AddBorder = this.PrintAddBorder,
            };

            return profile;
        }

        /// <summary>
        /// When true, both document builders return without touching the document.
        /// </summary>
        private bool m_IsLoading;

        /// <summary>
        /// Applies a profile to the shared document. It does not check whether print size fits the
        /// paper; SetPreivewState does that before calling here.
        /// </summary>
        private void RebuildDocument(DocumentSettings printProfile)
        {
            if (m_IsLoading)
            {
                return;
            }

            try
            {
                m_Document.Name = GetDocumentName();
                // Change events are suppressed while each setting and the image list are written
                // one by one. They are re-enabled before the single PerformLayout call.
                m_Document.StopFireChangedEvent = true;
                m_Document.DocumentSettings.Copies = printProfile.Copies;
                m_Document.DocumentSettings.PaperSize = printProfile.PaperSize;
                m_Document.DocumentSettings.PrintSize = printProfile.PrintSize;
                m_Document.DocumentSettings.PaperTray = printProfile.PaperTray;
                m_Document.DocumentSettings.AddBorder = printProfile.AddBorder;
                m_Document.DocumentSettings.OptimizedForCutting = printProfile.OptimizedForCutting;
                // Image paths come from the parent's current selection. Their pixels are later
                // served by Document_EventRequestImageBitmap.
                m_Document.SetImages(this.ParentModel.GetSelectedImagesPath(false));
                m_Document.StopFireChangedEvent = false;
                m_Document.PerformLayout();
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.ErrorLowest, this);
                // Besides logging, the exception goes to the error handler. A FileLoadException
                // therefore also removes the failing file from the media tray.
                ProcessException(e);
            }
        }

        /// <summary>
        /// Blank preview used when the print size does not fit the paper. The image list is cleared
        /// and only the paper size is changed, to the actual size of PrintSizeEnum.PictureSize.
        /// Copies, tray and border keep their previous values.
        /// </summary>
        private void BuildInvalidDocument()
        {
            if (m_IsLoading)
            {
                return;
            }

            try
            {
                m_Document.Name = GetDocumentName();
                m_Document.StopFireChangedEvent = true;
                m_Document.DocumentSettings.PaperSize = PaperPrintSizes.PrintSizeEnumToActualSize(PrintSizeEnum.PictureSize);
                m_Document.SetImages(new List<string>());
                m_Document.StopFireChangedEvent = false;
                m_Document.PerformLayout();
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.ErrorLowest, this);
                ProcessException(e);
            }
        }

        private void m_Document_DocumentChanged(Document doc)
        {
        }


        /// <summary>
        /// Only the top tray is restricted: with it selected, paper larger than Panoramic is
        /// rejected. Every other tray passes.
        /// </summary>
        private bool IsTopTrayPaperSizeValid()
        {
            if (this.PrintPaperTray == PaperTray.TopTray)
            {
                SizeF paperSize = PrintPaperSize.Size;
                if (PaperPrintSizes.CompareSizes(paperSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.Panoramic)) > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A print size equal to the paper passes; only a strictly larger print size fails.
        /// </summary>
        private bool IsPaperSizePrintValid()
        {
            SizeF paperSize = PrintPaperSize.Size;
            SizeF printSize = PrintPrintSize.Size;

            if (PaperPrintSizes.CompareSizes(printSize, paperSize) > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when the driver reports DuplexType.Capable. A failed query is logged and gives
        /// false. DoPrint stores this result in ForceNoDuplexing, so a Capable printer yields true
        /// there.
        /// </summary>
        private bool CheckDuplexer(string printerName)
        {
            bool bDuplexer = true;

            try
            {
                DuplexType duplexType = Inkjet.Printing.Utilities.GetDuplexType(printerName);
                bDuplexer = duplexType == DuplexType.Capable;
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.ErrorLowest, this);
                bDuplexer = false;
            }

            if (bDuplexer == false)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region IDestinationModel implementation
        /// <summary>
        /// Without a registered error handler, every exception is dropped here. Otherwise the
        /// checks run in order, and the first matching type decides the code and message.
        /// </summary>
        private void ProcessException(Exception ex)
        {
            IErrorHandler handler = ServiceLocator.Current.GetService<IErrorHandler>();
            if (handler == null)
            {
                return;
            }
            if (ex is OutOfMemoryException)
            {
                handler.HandleError(this, ErrorCode.OutOfMemory_Destination, Properties.Resources.OutofMemoryDestination);
                return;
            }
            if (ex is GetImageBitmapException || ex is FileLoadException)
            {
                // Both exception types show the generic load-failure message. Only a
                // FileLoadException also cleans up the tray.
                bool isFileLoadException = ex is FileLoadException;
                handler.HandleError(this, ErrorCode.UISL_SourceLoad_GenericFailed, Properties.Resources.ErrorMsgLoadPictureGenericFailed);
                if (isFileLoadException)
                {
                    // The exception message is taken as the file path. Tray elements are removed
                    // when their path equals it exactly and case-sensitively, unlike the
                    // case-insensitive lookups in the bitmap handlers.
                    string path = ex.Message;
                    IMediaElementTray tray = ServiceLocator.Current.GetService<IMediaElementTray>();
                    for (int i = 0; i < tray.MediaElements.Count; i++)
                    {
                        MediaElement mediaElement = tray.MediaElements[i];
                        if (mediaElement.Path.Equals(path))
                        {
                            tray.Remove(mediaElement);
                        }
                    }
                }
                return;
            }
            // IO.Exceptions carry their own code and message. Anything unrecognised is reported as
            // a generic print failure.
            if (ex is IO.Exceptions)
            {
                handler.HandleError(this, (ex as IO.Exceptions).ErrorCode, (ex as IO.Exceptions).ErrorMessage);
            }
            else {
                handler.HandleError(this, ErrorCode.PrintFailled_Print, Properties.Resources.ErrorMsgPrintFailed);
            }
        }

        public string ModelName { get; set; }

        public DestinationViewModel ParentModel { get; set; }

        /// <summary>
        /// Bound to Do and CanDo in Initialize. It is null until then.
        /// </summary>
        public DelegateCommand<object> CommandDo { get; set; }

        /// <summary>
        /// The order of steps matters. The document is created first, so the default settings below
        /// have something to rebuild. PrintCurrentPrinter is assigned before the property-changed
        /// handler is attached, so that first assignment does not cascade.
        /// </summary>
        public void Initialize(string modelName, DestinationViewModel destinationViewModel)
        {
            ModelName = modelName;
            ParentModel = destinationViewModel;
            CommandDo = new DelegateCommand<object>(Do, CanDo);
            InitializeDocument();
            IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();
            if (hardwareManager != null)
            {
                m_AiOPrinters = hardwareManager.AiOPrinters;
                // An empty string stands for no printer when the hardware manager has no current
                // printer.
                PrintCurrentPrinter = null != m_AiOPrinters.CurrentPrinter ? m_AiOPrinters.CurrentPrinter.PrinterName : String.Empty;
            }
            else
            {
                m_AiOPrinters = new AiOPrinters();
            }
            // Called on both branches and before the Initialized and PrinterListChanged handlers
            // are attached.
            m_AiOPrinters.Initialize(string.Empty);

            m_AiOPrinters.Initialized += AiOPrinters_Changed;
            m_AiOPrinters.PrinterListChanged += AiOPrinters_Changed;
            // From here on, every property assignment runs the cascade in
            // DesModelPrintAndPreview_PropertyChanged and ends with a preview rebuild.
            this.PropertyChanged += new PropertyChangedEventHandler(DesModelPrintAndPreview_PropertyChanged);
            //Init the data of print settings
            PrintPaperSize = ChooseSize(PrintPossiblePaperSizes, new SizeF(4, 6));
            PrintPrintSize = ChooseSize(PrintPossiblePrintSizes, new SizeF(4, 6));
            // Returns null if the tray list has no TopTray item. PrintPaperTray then falls back to
            // DefaultTray.
            PrintPaperTrayItem = ConstructPaperTrayItem(PaperTray.TopTray);

            //Config AddBorder setting according to machine
            try
            {
                // Multi-page printers start with the border on. Without a printer name, or when
                // the query throws (logged), the border stays off.
                if (!string.IsNullOrEmpty(PrintCurrentPrinter))
                {
                    PrintAddBorder = Inkjet.Printing.Utilities.IsMultiPage(PrintCurrentPrinter);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex.ToString(), LogCategory.Error, LogCategory.Exception, this);
            }
        }

        /// <summary>
        /// Both printer events only re-announce PrintPrinterList. The property-changed handler
        /// turns that into a check that the current printer still exists.
        /// </summary>
        void AiOPrinters_Changed(object sender, EventArgs e)
        {
            RaisePropertyChanged("PrintPrinterList");
        }

        /// <summary>
        /// Linear search over the available trays. Each Item.Value is unboxed as PaperTray, so
        /// those values must be PaperTray. Returns null when no item matches.
        /// </summary>
        private Item ConstructPaperTrayItem(PaperTray paperTray)
        {
            IList<Item> paperTrays = PaperPrintSizes.GetAllPossiblePaperTrays();
            foreach (Item item in paperTrays)
            {
                PaperTray currentPaperTray = (PaperTray)item.Value;
                if (currentPaperTray == paperTray)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Each RaisePropertyChanged below re-enters this handler, and every entry ends in
        /// SetPreivewState. For example, a printer change raises PrintPossiblePaperSizes, which may
        /// reset the paper to 4x6 and raise PrintPaperSize. That single change therefore rebuilds
        /// the preview several times.
        /// </summary>
        void DesModelPrintAndPreview_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PrintCurrentPrinter":
                    RaisePropertyChanged("PrintPossiblePaperSizes");
                    RaisePropertyChanged("PrintPaperTraySelectable");
                    break;
                case "PrintPrinterList":
                    // PrintPrinterList holds printer names, so this checks by name whether the
                    // selected printer is still installed.
                    if (!PrintPrinterList.Contains(PrintCurrentPrinter))
                    {
                        if (PrintPrinterList.Count > 0)
                        {
                            try
                            {
                                // Falls back to the collection's current printer. If that is null,
                                // the exception is logged and the selection becomes empty.
                                PrintCurrentPrinter = m_AiOPrinters.CurrentPrinter.PrinterName;
                            }
                            catch (Exception ex)
                            {
                                LoggerManager.Write(ex, LogCategory.ErrorLowest, this);
                                PrintCurrentPrinter = "";
                            }
                        }
                        else
                        {
                            PrintCurrentPrinter = "";
                        }
                    }
                    // Raised even when nothing changed, so bindings re-read the value after a list
                    // change.
                    RaisePropertyChanged("PrintCurrentPrinter");
                    break;
                case "PrintPossiblePaperSizes":
                    IList<PaperPrintSize> possiblePaperSizes = PrintPossiblePaperSizes;
                    // The getter builds new PaperPrintSize instances on every call, so Contains
                    // relies on PaperPrintSize's Equals. A paper size the new printer lacks is
                    // reset to 4x6.
                    if (!possiblePaperSizes.Contains(PrintPaperSize))
                    {
                        PrintPaperSize = ChooseSize(PrintPossiblePaperSizes, new SizeF(4, 6));
                    }
                    RaisePropertyChanged("PrintPaperSize");
                    break;

                case "PrintPaperSize":
                    // Tray item and border availability depend on the paper size, so bindings are
                    // told to refresh both.
                    RaisePropertyChanged("PrintPaperTrayItem");
                    RaisePropertyChanged("PrintAddBorderEnable");
                    break;
                case "PrintPaperTrayItem":
                    break;

                default:
                    break;
            }
            // Runs after every property change, including names that fall to the default case.
            this.SetPreivewState();
        }

        /// <summary>
        /// Always enabled. Invalid settings are caught inside DoPrint and reported through
        /// NotifyUser.
        /// </summary>
        public bool CanDo(object param)
        {
            return true;
        }
        /// <summary>
        /// Shows the wait cursor and saves the current directory. The finally block restores both
        /// whether or not printing succeeds. DoPrint reports its own exceptions, so this catch
        /// covers the cursor, directory and collection steps.
        /// </summary>
        public void Do(object param)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                // Kept to be restored after printing.
                string savedDir = Environment.CurrentDirectory;

                try
                {
                    // Do print logic here.
                    DoPrint();
                }
                finally
                {
                    // restore preview cursor.
                    System.Windows.Forms.Cursor.Current = Cursors.Default;

                    // Restore the current directory saved before printing.
                    Environment.CurrentDirectory = savedDir;
                }

                // hint GC to collect memory.
                GC.Collect();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        /// <summary>
        /// Checks run in a fixed order: tray limit (only when the printer allows tray selection),
        /// print-size fit, then a non-empty selection. The first failure notifies the user and
        /// stops without printing.
        /// </summary>
        private void DoPrint()
        {
            try
            {
                if (PrintPaperTraySelectable && !IsTopTrayPaperSizeValid())
                {
                    ParentModel.NotifyUser(Properties.Resources.ErrorMsgLargePaperSizeThroughTopTray);
                    return;
                }

                if (!IsPaperSizePrintValid())
                {
                    ParentModel.NotifyUser(Properties.Resources.ErrorMsgPrintSizeLargerThanPaperSize);
                    return;
                }

                IList<Image> images = ParentModel.GetSelectedImages();
                if (images.Count == 0)
                {
                    ParentModel.NotifyUser("No picture selected");
                    return;
                }

                // Statistics are recorded before the print action runs. A print that then fails
                // has still been counted, and statistics errors never block printing.
                this.CollectPrintJobData(images);

                PrintToVelnetoPrinterAction action = new PrintToVelnetoPrinterAction();

                //Check multipage
                bool isMultiPage = false;
                try
                {
                    if (!string.IsNullOrEmpty(PrintCurrentPrinter))
                    {
                        isMultiPage = Inkjet.Printing.Utilities.IsMultiPage(PrintCurrentPrinter);
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), LogCategory.Error, LogCategory.Exception, this);
                }

                // Multi-page printers always print with a border. For example, PrintAddBorder
                // false with isMultiPage true gives AddBorder true.
                action.AddBorder = (isMultiPage || PrintAddBorder);

                action.NumberOfCopies = PrintNumberOfCopies;
                action.OptimizeForCutting = PrintOptimizeForCutting;
                action.PaperSize = PrintPaperSize.Size;
                action.PrintSize = PrintPrintSize.Size;
                action.PaperTray = this.PrintPaperTray;
                action.PrinterName = PrintCurrentPrinter;
                // Stores CheckDuplexer's result, which is true when the driver reports duplex
                // capability.
                action.ForceNoDuplexing = this.CheckDuplexer(action.PrinterName);

                // The action prints m_Document, the preview document, so the printed layout is
                // whatever the last rebuild produced. The settings are also copied onto the action
                // above.
                action.Execute(m_Document);

                GC.Collect();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }

        /// <summary>
        /// This method is called when medias changed in MediaElementTray.
        /// </summary>
        public void MediaElementChanged()
        {
            // Rebuilds directly from the current settings, without the paper-versus-print-size
            // check that SetPreivewState applies.
            RebuildDocument(GetCurrentPrintProfile());
        }

        #endregion

        #region public properties
        /// <summary>
        /// Exposes the same document instance that is previewed and printed.
        /// </summary>
        public Document Document
        {
            get
            {
                return m_Document;
            }
        }
        /// <summary>
        /// A new list of names is built on each read, so callers comparing against it compare
        /// strings.
        /// </summary>
        public IList<string> PrintPrinterList
        {
            get
            {
                IList<string> result = new List<string>();
                foreach (AiOPrinter printer in m_AiOPrinters.InstalledPrinters)
                {
                    result.Add(printer.PrinterName);
                }
                return result;
            }
        }

        /// <summary>
        /// Stored in m_Parameters, and the empty string when unset.
        /// </summary>
        public string PrintCurrentPrinter
        {
            get
            {
                if (m_Parameters.ContainsKey("PrintCurrentPrinter"))
                {
                    return (string)m_Parameters["PrintCurrentPrinter"];
                }
                return "";
            }
            set
            {
                if (PrintCurrentPrinter == value)
                {
                    return;
                }
                // The name is stored even when no configured printer matches it. CurrentPrinter
                // switches only to the first installed printer with exactly that name that also
                // has a model configuration.
                m_Parameters["PrintCurrentPrinter"] = value;
                foreach (AiOPrinter printer in m_AiOPrinters.InstalledPrinters)
                {
                    if (PrintCurrentPrinter.Equals(printer.PrinterName) && IsConfigured(printer))
                    {
                        m_AiOPrinters.CurrentPrinter = printer;
                        break;
                    }
                }
                RaisePropertyChanged("PrintCurrentPrinter");                
            }
        }

        /// <summary>
        /// Upper bound offered to the UI. The PrintNumberOfCopies setter does not apply it.
        /// </summary>
        public int PrintNumberOfCopiesMax
        {
            get
            {
                return 99;
            }
        }

        /// <summary>
        /// Lower bound offered to the UI. The PrintNumberOfCopies setter does not apply it.
        /// </summary>
        public int PrintNumberOfCopiesMin
        {
            get
            {
                return 1;
            }
        }
        /// <summary>
        /// Defaults to 1 when unset. Assigning the current value returns early and raises no event.
        /// </summary>
        public int PrintNumberOfCopies
        {
            get
            {
                if (m_Parameters.ContainsKey("PrintNumberOfCopies"))
                {
                    return (int)m_Parameters["PrintNumberOfCopies"];
                }
                return 1;
            }
            set
            {
                if (PrintNumberOfCopies == value)
                {
                    return;
                }
                m_Parameters["PrintNumberOfCopies"] = value;
                RaisePropertyChanged("PrintNumberOfCopies");
            }
        }

        /// <summary>
        /// Built fresh from the print-size enum items on every read. Each item is converted to its
        /// actual size and keeps its friendly name.
        /// </summary>
        public IList<PaperPrintSize> PrintPossiblePrintSizes
        {
            get
            {
                IList<Item> items = PaperPrintSizes.GetAllPossiblePrintSizes();
                IList<PaperPrintSize> result = new List<PaperPrintSize>();
                foreach (Item item in items)
                {
                    result.Add(new PaperPrintSize(PaperPrintSizes.PrintSizeEnumToActualSize((PrintSizeEnum)item.Value),
                                                        item.FriendlyName));
                }
                return result;
            }
        }

        /// <summary>
        /// Returns PaperPrintSize.Empty when unset. The setter accepts only sizes whose dimensions
        /// appear in PrintPossiblePrintSizes and throws ArgumentException otherwise. Assigning the
        /// current value skips that check.
        /// </summary>
        public PaperPrintSize PrintPrintSize
        {
            get
            {
                if (m_Parameters.ContainsKey("PrintPrintSize"))
                {
                    return (PaperPrintSize)m_Parameters["PrintPrintSize"];
                }
                return PaperPrintSize.Empty;
            }
            set
            {
                if (PrintPrintSize == value)
                {
                    return;
                }
                if (!ContainSize(PrintPossiblePrintSizes, value))
                {
                    throw new ArgumentException();
                }
                m_Parameters["PrintPrintSize"] = value;
                RaisePropertyChanged("PrintPrintSize");
            }
        }

        /// <summary>
        /// The list depends on PrintCurrentPrinter, which is why a printer change raises this
        /// property and can force the paper size back to 4x6.
        /// </summary>
        public IList<PaperPrintSize> PrintPossiblePaperSizes
        {
            get
            {
                IList<Item> items = PaperPrintSizes.GetAllPossiblePaperSizes(PrintCurrentPrinter);
                IList<PaperPrintSize> result = new List<PaperPrintSize>();
                foreach (Item item in items)
                {
                    result.Add(new PaperPrintSize(PaperPrintSizes.PaperSizeEnumToActualSize(((PaperSizeEnum)item.Value)),
                                                        item.FriendlyName));
                }
                return result;
            }
        }

        /// <summary>
        /// Same validation as PrintPrintSize, but against the paper sizes of the current printer.
        /// </summary>
        public PaperPrintSize PrintPaperSize
        {
            get
            {
                if (m_Parameters.ContainsKey("PrintPaperSize"))
                {
                    return (PaperPrintSize)m_Parameters["PrintPaperSize"];
                }
                return PaperPrintSize.Empty;
            }
            set
            {
                if (PrintPaperSize == value)
                {
                    return;
                }
                if (!ContainSize(PrintPossiblePaperSizes, value))
                {
                    throw new ArgumentException();
                }
                m_Parameters["PrintPaperSize"] = value;
                RaisePropertyChanged("PrintPaperSize");
            }
        }

        /// <summary>
        /// Returns a new empty Item when unset. The setter does not validate, so a null from
        /// ConstructPaperTrayItem can be stored.
        /// </summary>
        public Item PrintPaperTrayItem
        {
            get
            {
                if (m_Parameters.ContainsKey("PrintPaperTrayItem"))
                {
                    return (Item)m_Parameters["PrintPaperTrayItem"];
                }
                return new Item();
            }
            set
            {
                if (PrintPaperTrayItem == value)
                {
                    return;
                }
                m_Parameters["PrintPaperTrayItem"] = value;
                RaisePropertyChanged("PrintPaperTrayItem");
            }
        }

        /// <summary>
        /// Falls back to DefaultTray when the item or its Value is null, for example a fresh Item
        /// with no Value.
        /// </summary>
        private PaperTray PrintPaperTray
        {
            get
            {
                if (PrintPaperTrayItem != null && PrintPaperTrayItem.Value != null)
                {
                    return (PaperTray)PrintPaperTrayItem.Value;
                }
                return PaperTray.DefaultTray;
            }
        }

        public IList<Item> PrintPossiblePaperTrays
        {
            get
            {
                return PaperPrintSizes.GetAllPossiblePaperTrays();
            }
        }

        /// <summary>
        /// True only when the current printer has a model entry whose PhotoTraySelection is set.
        /// DoPrint applies the top-tray size limit only in that case.
        /// </summary>
        public bool PrintPaperTraySelectable
        {
            get
            {
                ModelMapElement printerModel = m_AiOPrinters != null ? m_AiOPrinters.CurrentPrinterModel : null;
                return printerModel != null && printerModel.PhotoTraySelection;
            }
        }

        /// <summary>
        /// False when unset. The setter is also used by Initialize for multi-page printers.
        /// </summary>
        public bool PrintAddBorder
        {
            get
            {
                return m_Parameters.ContainsKey("PrintAddBorder") && (bool)m_Parameters["PrintAddBorder"];
            }
            set
            {
                if (PrintAddBorder == value)
                {
                    return;
                }
                m_Parameters["PrintAddBorder"] = value;
                RaisePropertyChanged("PrintAddBorder");
            }
        }

        /// <summary>
        /// Disabled for exactly five paper sizes (CompareSizes equal to 0) and enabled for all
        /// others. This only reports availability; PrintAddBorder is not changed here.
        /// </summary>
        public bool PrintAddBorderEnable
        {
            get
            {
                SizeF paperSize = PrintPaperSize.Size;
                if (PaperPrintSizes.CompareSizes(paperSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.Size3_5x4_1)) == 0
                    || PaperPrintSizes.CompareSizes(paperSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.Size3_75x4_5)) == 0
                    || PaperPrintSizes.CompareSizes(paperSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.Size4x5_2)) == 0
                    || PaperPrintSizes.CompareSizes(paperSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.Size5x6_5)) == 0
                    || PaperPrintSizes.CompareSizes(paperSize, PaperPrintSizes.PaperSizeEnumToActualSize(PaperSizeEnum.Size6x7_5)) == 0
                    )
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// False when unset. It flows into both the preview profile and the print action.
        /// </summary>
        public bool PrintOptimizeForCutting
        {
            get
            {
                return m_Parameters.ContainsKey("PrintOptimizeForCutting") && (bool)m_Parameters["PrintOptimizeForCutting"];
            }
            set
            {
                if (PrintOptimizeForCutting == value)
                {
                    return;
                }
                m_Parameters["PrintOptimizeForCutting"] = value;
                RaisePropertyChanged("PrintOptimizeForCutting");
            }
        }

        #endregion

        /// <summary>
        /// Resolves the current printer's model name from its driver name, then fetches that
        /// model's paper-loading image. Returns null when no printer is current or no image is
        /// found.
        /// </summary>
        public Bitmap GetCurrentPrinterBitmap()
        {
            if (m_AiOPrinters.CurrentPrinter != null)
            {
                string driverName = m_AiOPrinters.CurrentPrinter.DriverName;
                string modelName = ModelConfigurationHelper.GetModelConfigurationByDriverName(driverName).Name;
                return GetPaperLoadingImage(modelName);
            }
            return null;
        }

        /// <summary>
        /// ModelName is preferred; DriverName is used only when ModelName is empty. A printer with
        /// neither, or with no matching configuration, is not configured and cannot become the
        /// current printer through PrintCurrentPrinter.
        /// </summary>
        private bool IsConfigured(AiOPrinter printer)
        {
            if (printer == null)
            {
                return false;
            }
            ModelMapElement model = null;
            if (!string.IsNullOrEmpty(printer.ModelName))
            {
                model = ModelConfigurationHelper.GetModelConfiguration(printer.ModelName);
            }
            else if (!string.IsNullOrEmpty(printer.DriverName))
            {
                model = ModelConfigurationHelper.GetModelConfigurationByDriverName(printer.DriverName);
            }

            return (model != null);
        }

        /// <summary>
        /// Returns null in three cases: no model element (logged), an empty image name (not
        /// logged), or an image missing from the product resources (logged).
        /// </summary>
        private Bitmap GetPaperLoadingImage(string modelName)
        {
            string tutorialImageName = string.Empty;
            Bitmap bitmap = null;
            ModelMapElement mapElement = ModelConfigurationService.Instance.GetModelElement(modelName);
            if (mapElement != null)
            {
                tutorialImageName = mapElement.PaperLoadingImage;
                if (!String.IsNullOrEmpty(tutorialImageName))
                {
                    // Get image from product Resource.
                    bitmap = ProductResourceService.Instance.GetBitmap(tutorialImageName);
                    if (bitmap == null)
                    {
                        string message = String.Format("Can not get the image '{0}' form package.", tutorialImageName);
                        LoggerManager.Write(message, LogCategory.ErrorLowest, LogCategory.Error, typeof(ModelConfigurationHelper));
                    }
                }
            }
            else
            {
                string message = String.Format("Could not get the ModelElement when try getting the Paper loading Image of {0}", modelName);
                LoggerManager.Write(message, LogCategory.ErrorLowest, LogCategory.Error, typeof(ModelConfigurationHelper));
            }
            return bitmap;
        }

        /// <summary>
        /// Backing store for all user settings, keyed by property name. Values are boxed, so each
        /// getter's cast assumes its setter stored that type; a missing key yields the getter's
        /// default.
        /// </summary>
        private readonly IDictionary<string, object> m_Parameters = new Dictionary<string, object>();

        /// <summary>
        /// Collect the print job data.
        /// </summary>
        private void CollectPrintJobData(IList<Image> images)
        {
            // Any failure while collecting statistics is logged and swallowed, so DoPrint
            // continues to the print action.
            try
            {
                PictureSource imageSource = DesModelStatistic.GetPictureSource();
                PictureContentType contentType = PictureContentType.Photo;
                DocumentSettings profile = this.GetCurrentPrintProfile();
                PrintColorType colorType = profile.OutputColor;

                ImageEditParameter editParameter = new ImageEditParameter();

                int pictureCount = images.Count;

                bool combinedCopy = false;

                // A throwaway document with no templates or images, used only to ask GetPageCount
                // for the current size, border and cutting settings.
                Document docTemp = new Document(null);
                docTemp.DocumentSettings.PaperSize = profile.PaperSize;
                docTemp.DocumentSettings.PrintSize = profile.PrintSize;
                docTemp.DocumentSettings.AddBorder = profile.AddBorder;
                docTemp.DocumentSettings.OptimizedForCutting = profile.OptimizedForCutting;
                int pageCount = docTemp.GetPageCount();

                // For scanned sources, scan data overrides the content type and colour; ScanType
                // is cast directly to PrintColorType. combinedCopy is the inverse of
                // IsCombineChecked.
                if (imageSource.Equals(PictureSource.Scan) || imageSource.Equals(PictureSource.ScanCrop))
                {
                    IScanData scanData = ServiceLocator.Current.GetService<IScanData>();
                    if (scanData != null)
                    {
                        contentType = scanData.ScanMode == ScanMode.Photo ? PictureContentType.Photo : PictureContentType.Document;
                        colorType = (PrintColorType)scanData.ScanType;
                        combinedCopy = !scanData.IsCombineChecked;
                    }
                }

                // Edit flags are ORed across all selected images, so a flag is reported if any
                // image has it. For example, red-eye fixed on one of three images gives RedEyeFix
                // true.
                foreach (Image img in images)
                {
                    if (img.Properties.ContainsKey("ImageEditParameter"))
                    {
                        object editParameterObj = img.Properties["ImageEditParameter"];
                        if (editParameterObj != null && editParameterObj is ImageEditParameter)
                        {
                            editParameter.BrightnessAdjusted |= (editParameterObj as ImageEditParameter).BrightnessAdjusted;
                            editParameter.ColorRestoration |= (editParameterObj as ImageEditParameter).ColorRestoration;
                            editParameter.ContrastAdjusted |= (editParameterObj as ImageEditParameter).ContrastAdjusted;
                            editParameter.VelnetoPerfectTouch |= (editParameterObj as ImageEditParameter).VelnetoPerfectTouch;
                            editParameter.RedEyeFix |= (editParameterObj as ImageEditParameter).RedEyeFix;
                            editParameter.SaturationAdjusted |= (editParameterObj as ImageEditParameter).SaturationAdjusted;
                        }
                    }
                }

                DataCollector collector = new DataCollector();
                collector.DumpPrintJob(imageSource, contentType, colorType, profile, editParameter, pictureCount, pageCount, combinedCopy);

                // A second 3D-printing record is written only while that service is registered and
                // running.
                I3DPrintingService printingService = ServiceLocator.Current.GetService<I3DPrintingService>();
                if (printingService != null && printingService.IsRunning)
                {
                    collector.Dump3DPrintJob(imageSource, profile, pictureCount);
                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.ErrorLowest, this);
            }
        }
    }
}
