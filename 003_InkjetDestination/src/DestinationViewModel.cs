/*
 * Coordinates the destination sub-models (print and preview, save, email, open, and two send
 * targets) with the shared media tray. The constructor registers each sub-model in a dictionary
 * keyed by the name it was initialised with and builds two preview models. AttachMediaTray hooks
 * tray and selection changes so that every sub-model's MediaElementChanged runs; during a chain
 * operation these refreshes are held back until ChainOperationChanged reports the operation has
 * ended. DetachMediaTray must undo each hook. The class also offers message-box and folder-browse
 * helpers, selected-image queries and format-string parsing.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Core.Tray;
using Inkjet.DeviceSettings;
using Inkjet.Destination.IO;
using Inkjet.Destination.Models;
using Inkjet.Destination.Properties;
using Resources = Inkjet.Destination.Properties.Resources;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using DialogResult = System.Windows.Forms.DialogResult;
using EventWaitHandle = System.Threading.EventWaitHandle;
using Image = Inkjet.Core.Media.Image;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Inkjet.Localization;
using Bitmap = System.Drawing.Bitmap;

namespace Inkjet.Destination {

    public class DestinationViewModel : ObservableObject {
        private const string ContinueWorkEventName = "HomeCenterDestination_Continue_F2BC0E694C19";

        private bool m_AsyncOperationCancelled = false;
        private readonly ManualResetEvent m_AsyncOperationComplete = new ManualResetEvent(false);
        /// <summary>
        /// Named system event created non-signalled with manual reset; the name makes it shareable
        /// with any other handle opened under the same name.
        /// </summary>
        private readonly EventWaitHandle m_EventContinueWork = new EventWaitHandle(false, EventResetMode.ManualReset, ContinueWorkEventName);
        private bool m_IsLoading;

        private bool m_LockPrinterChange = true;
        private bool m_LockErrorHandler = true;

        private IMediaElementTray m_MediaElementTray;

        private PreviewModelPrintPreview m_PreviewModelPrintPreview;
        private PreviewModelImagePreview m_PreviewModelImagePreview;

        /// <summary>
        /// Keys come from each model's ModelName; the typed properties below look up fixed keys, so
        /// the name passed to Initialize must match the key they read.
        /// </summary>
        Dictionary<string, IDesModel> m_DesModels = new Dictionary<string, IDesModel>();

        public static void Log(Exception ex) {
            Logger.Log(typeof(DestinationViewModel), ex);
        }

        public static void Log(String message) {
            Logger.Log(typeof(DestinationViewModel), message);
        }

        public static void Log(String message, int succ) {
            Logger.Log(typeof(DestinationViewModel), message, succ);
        }

        public DesModelPrintAndPreview ModelPrintAndPreview {
            get {
                // The indexer throws KeyNotFoundException if the constructor failed before this
                // model was added, and the as-cast yields null if a different type sits under the
                // key.
                return m_DesModels["ModelPrintAndPreview"] as DesModelPrintAndPreview;
            }
        }

        public DesModelSave ModelSave {
            get {
                return m_DesModels["ModelSave"] as DesModelSave;
            }
        }

        public DesModelEmail ModelEmail {
            get {
                return m_DesModels["ModelEmail"] as DesModelEmail;
            }
        }

        public DesModelOpen ModelOpen {
            get {
                return m_DesModels["ModelOpen"] as DesModelOpen;
            }
        }

        public DesModelSendEss ModelSendEss {
            get {
                return m_DesModels["ModelSendEss"] as DesModelSendEss;
            }
        }

        public DesModelSendKG ModelSendKG {
            get {
                return m_DesModels["ModelSendKG"] as DesModelSendKG;
            }
        }

        public PreviewModelPrintPreview ModelPreviewPrint {
            get {
                return m_PreviewModelPrintPreview;
            }
        }

        public PreviewModelImagePreview ModelPreviewImage {
            get {
                return m_PreviewModelImagePreview;
            }
        }

        public IList<Item> PossibleImageFormats {
            get {
                int tmpDefaultIndex = 0;
                // SetupImageFormatItems runs on every read; this getter keeps the list and drops
                // the default index, and DefaultItemIndex does the reverse. IsPictureMode always
                // returns true.
                return FileOperator.SetupImageFormatItems(IsPictureMode(), out tmpDefaultIndex);
            }
        }

        public int DefaultItemIndex {
            get {
                int tmpDefaultIndex = 0;
                FileOperator.SetupImageFormatItems(IsPictureMode(), out tmpDefaultIndex);
                return tmpDefaultIndex;
            }
        }

        public DestinationViewModel() {
            try {

                IDesModel model = new DesModelPrintAndPreview();
                model.Initialize("ModelPrintAndPreview", this);
                // Add throws on a duplicate name, which the catch below logs, leaving the later
                // models and preview models unset.
                m_DesModels.Add(model.ModelName, model);

                model = new DesModelSave();
                model.Initialize("ModelSave", this);
                m_DesModels.Add(model.ModelName, model);

                model = new DesModelEmail();
                model.Initialize("ModelEmail", this);
                m_DesModels.Add(model.ModelName, model);

                model = new DesModelOpen();
                model.Initialize("ModelOpen", this);
                m_DesModels.Add(model.ModelName, model);

                model = new DesModelSendEss();
                model.Initialize("ModelSendEss", this);
                m_DesModels.Add(model.ModelName, model);

                model = new DesModelSendKG();
                model.Initialize("ModelSendKG", this);
                m_DesModels.Add(model.ModelName, model);

                ObservableObject observ;
                foreach (KeyValuePair<string, IDesModel> item in m_DesModels) {
                    observ = item.Value as ObservableObject;
                    // Every registered sub-model must be an ObservableObject; otherwise observ is
                    // null and the subscription throws.
                    observ.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SubModel_PropertyChanged);
                }

                // Must come after the sub-models are registered, because it reads the
                // print-and-preview model's Document.
                m_PreviewModelPrintPreview = new PreviewModelPrintPreview(
                    this.ModelPrintAndPreview.Document);
                m_PreviewModelImagePreview = new PreviewModelImagePreview();

                InitializeMediaTray();
            }
            catch (Exception ex) {
                LoggerManager.Write(ex, Diagnostics.Logging.LogCategory.Error, typeof(DestinationViewModel));
            }
        }

        public void AttachMediaTray() {
            // The tray is fetched again on every attach; if the service is absent, no handlers are
            // added but the sub-models and the image preview still run.
            m_MediaElementTray = ServiceLocator.Current.GetService<IMediaElementTray>();
            if (m_MediaElementTray != null) {
                m_MediaElementTray.MediaElements.CollectionChanged += MediaElements_CollectionChanged;
                // Selection changes use the same handler as list changes, so selecting or
                // deselecting also refreshes every sub-model.
                m_MediaElementTray.SelectedMediaElements.CollectionChanged += MediaElements_CollectionChanged;
                m_MediaElementTray.ChainOperationChanged += m_MediaElementTray_ChainOperationChanged;
            }
            // Brings the sub-models in line with the tray's current contents straight away instead
            // of waiting for the first change.
            OnMediaElementsListChanged();

            m_PreviewModelImagePreview.AttachMediaTray();
        }

        private void m_MediaElementTray_ChainOperationChanged(object sender, EventArgs e) {
            // Runs once when a chain operation ends, catching up on every change skipped while it
            // ran.
            if (m_MediaElementTray != null && !m_MediaElementTray.ChainOperation) {
                OnMediaElementsListChanged();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // The second collection frees objects whose finalizers ran after the first pass.
                GC.Collect();
            }
        }

        public void DetachMediaTray() {
            if (m_MediaElementTray != null) {
                m_MediaElementTray.MediaElements.CollectionChanged -= MediaElements_CollectionChanged;
                m_MediaElementTray.SelectedMediaElements.CollectionChanged -= MediaElements_CollectionChanged;
                m_MediaElementTray.ChainOperationChanged -= m_MediaElementTray_ChainOperationChanged;
            }

            m_PreviewModelImagePreview.DetachMediaTray();
        }

        private void InitializeMediaTray() {
        }

        private void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Changes during a chain operation are skipped; the refresh comes once from the
            // ChainOperationChanged handler at the end.
            if (m_MediaElementTray != null && !m_MediaElementTray.ChainOperation) {
                OnMediaElementsListChanged();
            }
        }

        private void OnMediaElementsListChanged() {
            foreach (KeyValuePair<string, IDesModel> item in m_DesModels) {
                item.Value.MediaElementChanged();
            }
        }

        private void SubModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
        }

        #region Method.

        public void NotifyUser(string msg) {
            // The application name is the caption of every notice.
            CommonControls.Forms.MessageForm.Show(msg, ResourceHelper.AppName);
        }

        public DialogResult GetUserChoice(string msg, string caption) {
            // Always offers Yes and No buttons.
            return GetUserChoice(msg, caption, MessageBoxButtons.YesNo);
        }

        public static DialogResult GetUserChoice(string msg, string caption, MessageBoxButtons buttons) {
            return CommonControls.Forms.MessageForm.Show(msg, caption, buttons);
        }

        public string BrowseFolder(string originalFolder) {
            FolderBrowserDialog dlgFolderBrowser = new FolderBrowserDialog();


            // A path that does not exist is not preset, so the dialog opens at its default
            // location.
            if (System.IO.Directory.Exists(originalFolder)) {
                dlgFolderBrowser.SelectedPath = originalFolder;
            }

            DialogResult ret = DialogResult.None;
            System.Threading.ThreadStart thd = new System.Threading.ThreadStart(
                () => {
                    Control owner = ServiceLocator.Current.GetService<Control>("MainForm");
                    ret = dlgFolderBrowser.ShowDialog(owner);
                }
            );

            System.Threading.Thread t = new System.Threading.Thread(thd);
            // FolderBrowserDialog needs a single-threaded apartment, so it runs on a new STA
            // thread. Join blocks the caller until the dialog closes, and ret is written by the
            // lambda.
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            t.Join();

            if (DialogResult.OK != ret) {
                // Any result other than OK, including cancel, returns the folder that was passed
                // in.
                return originalFolder;
            }

            try {
                return dlgFolderBrowser.SelectedPath;
            }
            catch (Exception ex) {
                NotifyUser(Resources.ErrorMsgFilePathInvalid);
                Log(ex);
                return originalFolder;
            }
        }

        public IList<Image> GetSelectedImages() {
            return GetSelectedImages(true);
        }

        public IList<Image> GetSelectedImages(bool loadImmediately) {
            IList<Image> results = new List<Image>();
            // Returns an empty list when no tray is attached; elements that are not Image are
            // skipped, and selection order is kept.
            if (m_MediaElementTray != null && m_MediaElementTray.SelectedMediaElements != null) {
                foreach (MediaElement item in m_MediaElementTray.SelectedMediaElements) {
                    if (item is Image) {
                        results.Add(item as Image);
                    }
                }
            }
            return results;
        }

        public IList<string> GetSelectedImagesPath(bool loadImmediately) {
            IList<Image> selectedImages = GetSelectedImages();

            IList<string> results = new List<string>();

            // One path per selected Image, in the same order as the selection.
            foreach (Image image in selectedImages) {
                results.Add(image.Path);
            }

            return results;
        }


        public IList<string> GetSelectedImagesPath() {
            return GetSelectedImagesPath(true);
        }

        public static ImageFormat ParseImageFormat(string format) {

            // A null format throws at ToLowerInvariant. Matching ignores case: "PDF" becomes "pdf"
            // and maps to Tiff, and an unknown value such as "png" falls to Jpeg.
            switch (format.ToLowerInvariant()) {
                case "bmp":
                    return ImageFormat.Bmp;
                case "jpeg":
                case "jpg":
                    return ImageFormat.Jpeg;
                case "pdf":
                case "rtf":
                case "tiff":
                case "tif":
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Jpeg;
            }
        }

        public static OCRType ParseOcrType(string format)
        {
            // Only pdf and rtf have their own types; every other string, "tif" included, maps to
            // HTML.
            switch (format.ToLowerInvariant())
            {
                case "pdf":
                    return Inkjet.DeviceSettings.OCRType.PDF;
                case "rtf":
                    return Inkjet.DeviceSettings.OCRType.RTF;
                default:
                    return Inkjet.DeviceSettings.OCRType.HTML;
            }
        }

        public bool IsPictureMode() {
            return true;            
        }

        public int GetScanedResolution() {
            IScanData data = ServiceLocator.Current.GetService<IScanData>();
            // The scan service's resolution is used when the service exists; otherwise the result
            // is 300.
            if (data != null) {
                return data.ScanResolution;
            }
            return 300;
        }

        #endregion
    }

}
