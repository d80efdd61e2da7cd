/*
 * Shows a printer's paper-loading picture and, when Print is pressed, sends a list of images as
 * one single-copy, borderless 4.0 by 6.0 job to the chosen printer. The image-list constructor
 * lists every installed printer, while the printer-name constructor lists only that name and never
 * prints, because Print returns at once in that mode. Initial fills the combo; choosing an entry
 * maps the printer's driver to a model, loads that model's picture and enables Print. An empty
 * combo makes the form show NoPrinterWarning and close itself, and a single entry hides the picker
 * and selects that printer automatically. During the job the document fetches and releases bitmaps
 * through static Document events that this form handles by matching image paths in
 * m_PrintImageList.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Forms;
using CommonControls.ComboBox;
using CommonControls.Menu;
using CommonControls.Button;
using Inkjet.Hardware;
using Inkjet._3DPrinting.Properties;
using Inkjet.Printing;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Statistics;
using Inkjet.Utilities;
using CommonControls;
using CommonControls.Crop;
using Inkjet.Diagnostics.Logging;
using Inkjet.Configuration.AiO;
using Inkjet.Localization;

namespace Inkjet._3DPrinting
{
    [System.ComponentModel.DesignerCategory("form")]
    public class LoadPaper3DPrinting : BlackFadeForm
    {
        /// <summary>
        /// Compared with each image's DisplayName in Print to tell the statistics collector whether
        /// that image is the 3D sample.
        /// </summary>
        public static readonly string ThreeD_Image_ID = "3D"; 
        public static readonly string TwoD_Image_ID = "2D"; 

        /// <summary>
        /// Set only by the constructors; decides how Initial fills the printer list, whether Print
        /// sends a job and whether OnClosing reports statistics.
        /// </summary>
        private enum WorkModel
        {
            Reserved = 0,
            AfterInstall = 1,
            InDestination = 2
        };

        private System.ComponentModel.IContainer components = null;
#region Window Component Variables

        private System.Windows.Forms.Label m_IntroductionLabel;
        private CommonControls.Button.CustomButton m_PrintButton;
        private CommonControls.Crop.EnhancedPictureBox m_PictureBox;
        private System.Windows.Forms.Label m_SelectPrinterLabel;
        private CommonControls.ComboBox.CustomComboBox m_PrinterListCombo;
        private CommonControls.CheckBox.CustomCheckBox m_DonotShowCheckBox;
        #endregion

        private WorkModel m_WorkModel;
        /// <summary>
        /// Written by Print in AfterInstall mode and reported from OnClosing; if Print never runs,
        /// the enum's default value is reported.
        /// </summary>
        private Print3DSampleType m_Print3DSampleType;
        private AiOPrinters m_AiOPrinters;
        /// <summary>
        /// Images to print and the lookup table for the bitmap request and release handlers; stays
        /// null in InDestination mode.
        /// </summary>
        private List<Inkjet.Core.Media.Image> m_PrintImageList;
        /// <summary>
        /// Set only when a combo selection maps to a known model, so the Print handler does nothing
        /// while it is null.
        /// </summary>
        private String m_PrinterName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadPaper3DPrinting));
            this.m_IntroductionLabel = new System.Windows.Forms.Label();
            this.m_PrintButton = new CommonControls.Button.CustomButton();
            this.m_PictureBox = new CommonControls.Crop.EnhancedPictureBox();
            this.m_SelectPrinterLabel = new System.Windows.Forms.Label();
            this.m_PrinterListCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_DonotShowCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.SuspendLayout();
            // 
            // m_IntroductionLabel
            // 
            this.m_IntroductionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            resources.ApplyResources(this.m_IntroductionLabel, "m_IntroductionLabel");
            this.m_IntroductionLabel.Name = "m_IntroductionLabel";
            // 
            // m_PrintButton
            // 
            this.m_PrintButton.ButtonStyle = CommonControls.Button.ButtonStyle.EditWindow;
            resources.ApplyResources(this.m_PrintButton, "m_PrintButton");
            this.m_PrintButton.Name = "m_PrintButton";
            this.m_PrintButton.UseVisualStyleBackColor = true;
            this.m_PrintButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_PictureBox
            // 
            this.m_PictureBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PictureBox.CropOriginalPosition = ((System.Drawing.PointF)(resources.GetObject("m_PictureBox.CropOriginalPosition")));
            this.m_PictureBox.CropRotateAngle = 0F;
            this.m_PictureBox.CropSize = new System.Drawing.SizeF(0F, 0F);
            this.m_PictureBox.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.m_PictureBox, "m_PictureBox");
            this.m_PictureBox.LockAspectRatio = true;
            this.m_PictureBox.MinimumCropSize = new System.Drawing.SizeF(0F, 0F);
            this.m_PictureBox.Name = "m_PictureBox";
            this.m_PictureBox.ZoomRatio = 1F;
            // 
            // m_SelectPrinterLabel
            // 
            this.m_SelectPrinterLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            resources.ApplyResources(this.m_SelectPrinterLabel, "m_SelectPrinterLabel");
            this.m_SelectPrinterLabel.Name = "m_SelectPrinterLabel";
            // 
            // m_PrinterListCombo
            // 
            resources.ApplyResources(this.m_PrinterListCombo, "m_PrinterListCombo");
            this.m_PrinterListCombo.MaxDropDownItems = 8;
            this.m_PrinterListCombo.Name = "m_PrinterListCombo";
            this.m_PrinterListCombo.UseVisualStyleBackColor = true;
            // 
            // m_DonotShowCheckBox
            // 
            resources.ApplyResources(this.m_DonotShowCheckBox, "m_DonotShowCheckBox");
            this.m_DonotShowCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_DonotShowCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_DonotShowCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_DonotShowCheckBox.Name = "m_DonotShowCheckBox";
            this.m_DonotShowCheckBox.UseVisualStyleBackColor = true;
            this.m_DonotShowCheckBox.CheckedChanged += new System.EventHandler(this.m_DonotShowCheckBox_CheckedChanged);
            // 
            // LoadPaper3DPrinting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_DonotShowCheckBox);
            this.Controls.Add(this.m_PrinterListCombo);
            this.Controls.Add(this.m_SelectPrinterLabel);
            this.Controls.Add(this.m_PictureBox);
            this.Controls.Add(this.m_PrintButton);
            this.Controls.Add(this.m_IntroductionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadPaper3DPrinting";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// AfterInstall mode. Initial runs before the image list is stored, so a self-close on an
        /// empty printer list happens while m_PrintImageList is still null.
        /// </summary>
        public LoadPaper3DPrinting(List<Inkjet.Core.Media.Image> imageList)
        {
            this.InitializeComponent();
            m_WorkModel = WorkModel.AfterInstall;
            m_PrintButton.Enabled = false;
            m_PictureBox.BackColor = Color.Black;
            Initial(null);

            m_PrintImageList = imageList;
            this.Icon = CommonControls.Properties.Resources.AiO;
            // With a single printer, Initial's automatic selection has already made the box
            // Transparent, and this assignment replaces that with the form's own background
            // colour.
            m_PictureBox.BackColor = this.BackColor;
        }

        /// <summary>
        /// InDestination mode: only the given name is listed, and the picture loads only if that
        /// name matches an installed printer.
        /// </summary>
        public LoadPaper3DPrinting(String printerName)
        {
            this.InitializeComponent();
            m_WorkModel = WorkModel.InDestination;
            m_PrintButton.Enabled = false;
            Initial(printerName);
            this.Icon = CommonControls.Properties.Resources.AiO;
        }

        /// <summary>
        /// Callers can read this after construction, because with no printers the constructor has
        /// already shown the warning and closed the form.
        /// </summary>
        public bool AnyPrinterInstalled
        {
            get
            {
                return m_PrinterListCombo.Items.Count > 0;
            }
        }
        private void Initial(String printerName)
        {
            // Uses the shared hardware manager's printer collection when one is registered,
            // otherwise builds a new collection locally.
            IHardwareManager hardwareManager = Inkjet.Core.ServiceLocator.Current.GetService<IHardwareManager>();
            if (hardwareManager != null)
            {
                m_AiOPrinters = hardwareManager.AiOPrinters;
            }
            else
            {
                m_AiOPrinters = new AiOPrinters();
            }

            if (m_AiOPrinters == null)
            {
                return;
            }
            m_AiOPrinters.Initialize(String.Empty);

            if (m_WorkModel == WorkModel.InDestination)
            {
                // A null name leaves the combo empty, which leads to the no-printer warning below.
                if (printerName != null)
                {
                    m_PrinterListCombo.Items.Add(printerName);
                    m_DonotShowCheckBox.Visible = true;
                }
            }
            else if (m_WorkModel == WorkModel.AfterInstall)
            {
                foreach (AiOPrinter printerInstance in m_AiOPrinters.InstalledPrinters)
                {
                    m_PrinterListCombo.Items.Add(printerInstance.PrinterName);
                }
            }

            // Hooked before the single-printer branch sets SelectedIndex, so that automatic
            // selection loads the picture through the handler.
            m_PrinterListCombo.SelectedIndexChanged += new EventHandler<PopupMenuItemEventArgs>(this.m_PrinterListCombo_SelectedIndexChanged);

            // One printer: the picker is hidden and everything below it moves up into its space.
            if (m_PrinterListCombo.Items.Count == 1)
            {
                m_SelectPrinterLabel.Hide();
                m_PrinterListCombo.Hide();

                // Example: intro label at Y=60 and picker label at Y=20 give spacing 40; the intro
                // label moves to Y=20, and the picture box moves up 40 and grows 40 taller, so its
                // bottom edge stays put.
                int spacing = m_IntroductionLabel.Location.Y - m_SelectPrinterLabel.Location.Y;
                m_IntroductionLabel.Location = m_SelectPrinterLabel.Location;
                m_PictureBox.Location = new Point(m_PictureBox.Location.X, m_PictureBox.Location.Y - spacing);
                m_PictureBox.Size = new Size(m_PictureBox.Width, m_PictureBox.Height + spacing);

                m_PrinterListCombo.SelectedIndex = 0;
            }
            else if (m_PrinterListCombo.Items.Count == 0)
            {
                // No printers: the JumpManager is told a modal dialog is up while the warning
                // shows, is reset afterwards, and then this form closes.
                NoPrinterWarning warning = new NoPrinterWarning();
                JumpManager jumpMgr = ServiceLocator.Current.GetService<JumpManager>();
                if (jumpMgr != null)
                {
                    jumpMgr.DialogInstance = warning;
                    jumpMgr.isPreviewForm = true;
                }
                Inkjet.Utilities.Window.ShowDialog(warning);
                if (jumpMgr != null)
                {
                    jumpMgr.DialogInstance = null;
                    jumpMgr.isPreviewForm = false;
                }
                this.Close();
            }
        }

        /// <summary>
        /// Finds the selected name among installed printers to get its driver, then maps the driver
        /// to a model name.
        /// </summary>
        private void m_PrinterListCombo_SelectedIndexChanged(object sender, PopupMenuItemEventArgs e)
        {
            if (m_AiOPrinters == null)
            {
                return;
            }

            if (m_PrinterListCombo.SelectedItem != null)
            {
                String printerName = m_PrinterListCombo.SelectedItem as String;
                String modelName = null;
                String driverName;
                foreach (AiOPrinter printerInstance in m_AiOPrinters.InstalledPrinters)
                {
                    if (printerName == printerInstance.PrinterName)
                    {
                        driverName = printerInstance.DriverName;
                        modelName = Inkjet.Hardware.ModelConfigurationHelper.GetModelConfigurationByDriverName(driverName).Name;
                        break;
                    }
                }

                // Name not installed: the picture, m_PrinterName and the disabled Print button all
                // stay as they were.
                if (modelName == null)
                {
                    return;
                }

                m_PictureBox.BackColor = Color.Transparent;
                m_PrinterName = printerName;

                m_PictureBox.Image = GetPaperLoadingImage(modelName);
                    
                m_PrintButton.Enabled = true;
            }
        }

        //Print
        private void m_OKButton_Click(object sender, EventArgs e)
        {
            // No printer has resolved to a model yet, so there is nothing to print.
            if (m_PrinterName == null)
            {
                return;
            }
            try
            {
                Print();
                this.DialogResult = DialogResult.OK;
                this.Close();
                // Removes the static handlers that Print added; in InDestination mode Print added
                // none, and removing a handler that was never added does nothing.
                Document.EventRequestImageBitmap -= new Document.RequestImageBitmapHandler(Document_EventRequestImageBitmap);
                Document.EventReleaseImageBitmap -= new Document.ReleaseImageBitmapHandler(Document_EventReleaseImageBitmap);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
        }

        private void Print()
        {
            // Nothing to send without images, and InDestination mode only shows the loading
            // picture.
            if (m_PrintImageList == null ||
                m_PrintImageList.Count == 0 ||
                m_WorkModel == WorkModel.InDestination)
                return;

            Document doc = new Document(Inkjet.Printing.Utilities.GetDefaultPrintTemplatesXML());
            try
            {
                DataCollector statisticsCollector = new DataCollector();
                // Suppresses change events while the settings and image list are filled in; they
                // are turned back on before PerformLayout.
                doc.StopFireChangedEvent = true;
                doc.DocumentSettings.Copies = (ushort)1;
                doc.DocumentSettings.PaperSize = new SizeF(4.0F, 6.0F);
                doc.DocumentSettings.PrintSize = new SizeF(4.0F, 6.0F);
                doc.DocumentSettings.PaperTray = PaperTray.Auto;
                doc.DocumentSettings.AddBorder = false;
                doc.DocumentSettings.OptimizedForCutting = false;

                // Each image adds one statistics entry, flagged as 3D when its DisplayName equals
                // ThreeD_Image_ID, and its Name becomes one document image ID.
                List<String> imageIDs = new List<String>();
                foreach (Inkjet.Core.Media.Image image in m_PrintImageList)
                {
                    if (statisticsCollector != null)
                    {
                        statisticsCollector.Dump3DSamplePrintJob(image.DisplayName.Equals(ThreeD_Image_ID));
                    }
                    imageIDs.Add(image.Name);
                }

                if (m_WorkModel == WorkModel.AfterInstall)
                {
                    // Two or more images record 3 and Print2D3DImage; a single image records 2 and
                    // Print3DImage.
                    if (m_PrintImageList.Count > 1)
                    {
                        statisticsCollector.DumpPrint3DSampleImage(3);
                        m_Print3DSampleType = Print3DSampleType.Print2D3DImage;
                    }
                    else
                    {
                        statisticsCollector.DumpPrint3DSampleImage(2);
                        m_Print3DSampleType = Print3DSampleType.Print3DImage;
                    }
                }

                doc.SetImages(imageIDs);
                doc.StopFireChangedEvent = false;
                doc.PerformLayout();

                doc.Name = Properties.Resources.PrintQueueDefaultNamePicture;
                // Subscribed before printing so the document can fetch each image's bitmap by path
                // during the job.
                Document.EventRequestImageBitmap += new Document.RequestImageBitmapHandler(Document_EventRequestImageBitmap);
                Document.EventReleaseImageBitmap += new Document.ReleaseImageBitmapHandler(Document_EventReleaseImageBitmap);
                PrintManager printMgr = new PrintManager(m_PrinterName, null);
                printMgr.ForceNoDuplexing = false;
                printMgr.Print(doc);

            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
            // Reached even when printing throws, because the catch above logs the exception and
            // returns control here; the setter saves the setting at once.
            ShowNavigationForm = false;
	    }

        /// <summary>
        /// Returns the bitmap of the first image whose Path matches, or null when no image matches.
        /// </summary>
        private Bitmap Document_EventRequestImageBitmap(string imagePath, RequestImageBitmapType type)
        {
            Bitmap bitmap = null;
            foreach (Inkjet.Core.Media.Image image in m_PrintImageList)
            {
                if (image.Path == imagePath)
                {
                    bitmap = image.Bitmap;
                    break;
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Disposes and clears the bitmap of the first matching image that still holds one; the
        /// result is true whether or not anything was released.
        /// </summary>
        private bool Document_EventReleaseImageBitmap(string imagePath, RequestImageBitmapType type)
        {
            foreach (Inkjet.Core.Media.Image image in m_PrintImageList)
            {
                if (image.Path == imagePath && image.Bitmap != null)
                {
                    image.Bitmap.Dispose();
                    image.Bitmap = null;
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Backed by application settings, and each write is saved at once.
        /// </summary>
        public bool ShowNavigationForm
        {
            get
            {
                return Properties.Settings.Default.ShowNavigationForm;
            }
            set
            {
                Properties.Settings.Default.ShowNavigationForm = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Returns null without logging when the model has no picture path, and logs and returns
        /// null when the model or the bitmap cannot be found.
        /// </summary>
        private Bitmap GetPaperLoadingImage(String modelName)
        {
            // Get paper loading image file
            String imagePath = String.Empty;
            Bitmap image = null;
            ModelMapElement modelMapElement = ModelConfigurationService.Instance.GetModelElement(modelName);
            if (modelMapElement != null)
            {
                imagePath = modelMapElement.PaperLoadingImage;
                if (!String.IsNullOrEmpty(imagePath))
                {
                    image = ProductResourceService.Instance.GetBitmap(imagePath);
                    if (image == null)
                    {
                        String errorMsg = String.Format("Can not get the image '{0}' form package.", imagePath);
                        LoggerManager.Write(errorMsg, 3, LogCategory.Debug, typeof(Inkjet.Hardware.ModelConfigurationHelper));
                    }
                }
            }
            else
            {
                String errorMsg = String.Format("Could not get the ModelElement when try getting the Paper loading Image of {0}", modelName);
                LoggerManager.Write(errorMsg, 3, LogCategory.Debug, typeof(Inkjet.Hardware.ModelConfigurationHelper));
            }
            return image;
        }

        private void m_DonotShowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox means "don't show", so its value is inverted before it is stored and
            // saved.
            Properties.Settings.Default.ShowLoadPaper = !m_DonotShowCheckBox.Checked;
            Properties.Settings.Default.Save();
        }

        #region Overrides

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Reports the sample type however the form closes, including Cancel.
            if (m_WorkModel == WorkModel.AfterInstall)
            {
                ThreeDPrintingAfterInstall.CollectHC3DSamplePrintData(m_Print3DSampleType, this);
            }
            base.OnClosing(e);
        }
        #endregion
    }
}
