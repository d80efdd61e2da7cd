/*
 * Binds a scan-settings panel to a ScanPreviewPresentationModel. The controls show the model's
 * ScanData (mode, colour type, resolution, collage and perfect-page options, duplex feeder), and
 * user input is written back into ScanData, whose PropertyChanged event then refreshes the
 * matching controls. The model is attached through SetModel or the PresentationModel property.
 * Initial then fills the controls and subscribes to the model's own events, while SubscribEvents
 * and UnsubscribEvents attach and detach the ScanData listener separately. Events raised on other
 * threads are marshaled onto the UI thread before any control is touched, and the model's cancel
 * and high-resolution events open dialogs that call back into the model's commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Inkjet.Scan.PresentationModel;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Scanning;
using Inkjet.Core.Tray;

using Convert = System.Convert;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Inkjet.Utilities;
using Inkjet.Localization;


namespace Inkjet.Scan.UI
{
    public partial class ScanPreviewForm : UserControl, IScanView
    {
        private Point m_PictureBoxLocation;
        private Point m_ResolutionLocation;
        /// <summary>
        /// Set only by SetModel or the PresentationModel setter; it stays null if SetModel receives
        /// a model of another type, and in that case the filling methods return early.
        /// </summary>
        private ScanPreviewPresentationModel m_PresentationModel;
        /// <summary>
        /// False while Initial fills the controls, so CheckedChanged and SelectedIndexChanged
        /// events raised by that programmatic filling are ignored by the handlers instead of being
        /// copied into ScanData.
        /// </summary>
        private bool m_HasInitialized;
        private bool m_IsChangedFromUI;
        private IMediaElementTray m_MediaElementTray;

        public ScanPreviewForm()
        {
            InitializeComponent();
            // Read after InitializeComponent has applied the resource layout, so it holds the
            // label's resource-defined position.
            m_ResolutionLocation = m_ResolutionLabel.Location;
        }

        #region IScanView Members

        /// <summary>
        /// Expects the presentation model to be assigned beforehand; without it no controls are
        /// filled and no model events are subscribed, yet m_HasInitialized still ends up true.
        /// </summary>
        public void Initial()
        {
            this.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right);

            // Cleared before filling so the guarded handlers stay silent during
            // InitializeControlState.
            m_HasInitialized = false;
            InitializeControlState();

            if (m_PresentationModel != null)
            {
                m_PresentationModel.PropertyChanged += new PropertyChangedEventHandler(m_PresentationModel_PropertyChanged);
                m_ImageCount.Text = m_PresentationModel.ImageCountString;
                // The cancel and high-resolution events come from the model rather than ScanData,
                // so they are hooked here and not in SubscribEvents.
                m_PresentationModel.m_CancelScanEventHandler += new EventHandler(m_PresentationModel_CancelScanEventHandler);
                m_PresentationModel.m_HightResolutionEventHandler += new ScanPreviewPresentationModel.HightResolutionEventHandler(m_PresentationModel_HightResolutionEventHandler);

            }

            m_HasInitialized = true;

        }
        /// <summary>
        /// Dereferences the model without a check, so PresentationModel must be set before this is
        /// called; each call adds one more handler, so calls should pair with UnsubscribEvents.
        /// </summary>
        public void SubscribEvents()
        {
            m_PresentationModel.ScanData.PropertyChanged += new PropertyChangedEventHandler(ScanData_PropertyChanged);

        }
        public void UnsubscribEvents()
        {
            // Removing works with a new delegate because delegate equality compares the target and
            // method, so this detaches the handler that SubscribEvents added.
            m_PresentationModel.ScanData.PropertyChanged -= new PropertyChangedEventHandler(ScanData_PropertyChanged);


        }

        /// <summary>
        /// Refreshes every control from ScanData; unlike InitializeControlState it also decides
        /// whether the duplex feeder panel is shown.
        /// </summary>
        public void SetUI()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run SetUI, so the
                // controls are up to date when a background caller continues.
                this.Invoke(new MethodInvoker(this.SetUI));
                return;
            }
            if (m_PresentationModel == null)
            {
                return;
            }


            // scan mode
            m_PictureRadioButton.Checked = m_PresentationModel.ScanData.ScanMode == ScanMode.Photo;
            m_DocumentRadioButton.Checked = m_PresentationModel.ScanData.ScanMode == ScanMode.Document;
            // The duplex panel belongs only to document mode, so photo mode hides it
            // unconditionally.
            if (m_PictureRadioButton.Checked )
            {
                m_PanelDuplexADF.Hide();
            }
            else
            {
                SetDuplexFeederADF();
            }

            // scan type
            m_ColorRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.Color;
            m_BlackWhiteRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.Lineart;

            // perfect page and collage
            m_PerfectPageCheckBox.Checked = m_PresentationModel.ScanData.IsPerfectPageChecked;
            m_CollageCheckBox.Checked = m_PresentationModel.ScanData.IsCombineChecked;
            m_PerfectPageCheckBox.Visible = m_PresentationModel.ScanData.IsPerfectPageVisible;
            m_CollageCheckBox.Visible = m_PresentationModel.ScanData.IsCombineVisible;

            // image
            m_IconPictureBox.Image = m_PresentationModel.ScanTypeImage;

            //resolution
            m_ResolutionComboBox.Items.Clear();
            List<int> nResolutionList = m_PresentationModel.ScanData.Resolutions;
            m_ResolutionComboBox.Items.AddRange(nResolutionList);
            // CurrentResolution is kept as a string while the combo items are ints, so it is
            // converted back to select a matching item; for example "300" becomes 300 and selects
            // the item 300. A non-numeric string would make Convert.ToInt32 throw.
            m_ResolutionComboBox.SelectedItem = Convert.ToInt32(m_PresentationModel.ScanData.CurrentResolution);

            // fix scan button
            m_FixScanButton.Enabled = m_PresentationModel.ScanData.ScanImageFileList.Count > 0;

        }

        /// <summary>
        /// init the UI data
        /// </summary>
        private void InitializeControlState()
        {
            if (m_PresentationModel == null)
            {
                return;
            }

            // scan mode
            m_PictureRadioButton.Checked = m_PresentationModel.ScanData.ScanMode == ScanMode.Photo;
            m_DocumentRadioButton.Checked = m_PresentationModel.ScanData.ScanMode == ScanMode.Document;

            // scan type
            m_ColorRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.Color;
            m_BlackWhiteRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.Lineart;

            // perfect page and collage
            m_PerfectPageCheckBox.Checked = m_PresentationModel.ScanData.IsPerfectPageChecked;
            m_CollageCheckBox.Checked = m_PresentationModel.ScanData.IsCombineChecked;
            m_PerfectPageCheckBox.Visible = m_PresentationModel.ScanData.IsPerfectPageVisible;
            m_CollageCheckBox.Visible = m_PresentationModel.ScanData.IsCombineVisible;

            // image
            m_IconPictureBox.Image = m_PresentationModel.ScanTypeImage;

            //resolution
            m_ResolutionComboBox.Items.Clear();
            List<int> nResolutionList = m_PresentationModel.ScanData.Resolutions;
            m_ResolutionComboBox.Items.AddRange(nResolutionList);
            m_ResolutionComboBox.SelectedItem = Convert.ToInt32(m_PresentationModel.ScanData.CurrentResolution);

            // fix scan button
            m_FixScanButton.Enabled = m_PresentationModel.ScanData.ScanImageFileList.Count > 0;

        }
        #endregion

        #region event handler

        /// <summary>
        /// Runs with no initialization guard, so it depends on the model being set before the user
        /// can click.
        /// </summary>
        private void m_FixScanButton_Click(object sender, EventArgs e)
        {
            m_PresentationModel.ExecuteFixScanCommand();
        }

        
        private void m_PictureRadioButton_Click(object sender, EventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }
            // Only ScanData changes here; the icon and duplex panel update later when ScanData
            // raises PropertyChanged with "ScanMode".
            m_PresentationModel.ScanData.ScanMode =ScanMode.Photo;

        }

        private void m_DocumentRadioButton_Click(object sender, EventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }
            m_PresentationModel.ScanData.ScanMode = ScanMode.Document;

        }

        

        private void m_ColorRadioButton_Click(object sender, EventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }

            // The radio check state is refreshed through the "ScanType" case of
            // ScanData_PropertyChanged, which follows this assignment.
            m_PresentationModel.ScanData.ScanType = ScanType.Color;

        }

        private void m_BlackWhiteRadioButton4_Click(object sender, EventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }

            m_PresentationModel.ScanData.ScanType = ScanType.Lineart;

        }

        private void m_GreyscaleRadioButton_Click(object sender, EventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }

            m_PresentationModel.ScanData.ScanType = ScanType.Lineart;

        }

        private void m_PreviewScanButton_Click(object sender, EventArgs e)
        {
            m_PresentationModel.ExecutePreviewScanCommand();
        }
       

        private void m_ResolutionComboBox_SelectedIndexChanged(object sender, CommonControls.Menu.PopupMenuItemEventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }

            if (m_IsChangedFromUI)
            {
                return;
            }

            // Stored as the item's text, for example the item 600 becomes "600"; the
            // "CurrentResolution" case of ScanData_PropertyChanged converts it back to an int.
            m_PresentationModel.ScanData.CurrentResolution = m_ResolutionComboBox.SelectedItem.ToString();

        }

        private void m_CollageCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }
            // After initialization, programmatic Checked changes made by SetUI or
            // ScanData_PropertyChanged also reach this handler and copy the value back into
            // ScanData.
            m_PresentationModel.ScanData.IsCombineChecked = m_CollageCheckBox.Checked;
        }

        private void m_PerfectPageCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }
            m_PresentationModel.ScanData.IsPerfectPageChecked = m_PerfectPageCheckBox.Checked;

        }

        private void m_CheckBoxDuplexFeeder_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_HasInitialized)
            {
                return;
            }

            // The checkbox is only reachable while SetDuplexFeederADF shows its panel, which needs
            // document mode and a printer reporting duplex ADF support.
            m_PresentationModel.ScanData.IsDuplexADF = m_CheckBoxDuplexFeeder.Checked;
        }


        #endregion

        public ScanPreviewPresentationModel PresentationModel
        {
            get
            {
                return m_PresentationModel;
            }
            set
            {
                // Assigning the model does not subscribe to any of its events; Initial and
                // SubscribEvents do that afterwards.
                if (m_PresentationModel == value)
                {
                    return;
                }
                m_PresentationModel = value;

            }
        }


        /// <summary>
        /// Matches ScanData property names as string literals, so renaming a ScanData property
        /// silently stops the corresponding control update.
        /// </summary>
        private void ScanData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // if not running in the UI thread, marshal the call onto the UI thread
            if (this.InvokeRequired)
            {
                PropertyChangedEventHandler d = new PropertyChangedEventHandler(this.ScanData_PropertyChanged);
                // BeginInvoke queues the call and returns at once, so the background thread that
                // raised the change does not wait for the UI to update.
                this.BeginInvoke(d, new object[] { sender, e });
                return;
            }

            switch (e.PropertyName)
            {
                case "ScanType"://scan type, image
                    // The icon depends on the scan type, so it is replaced along with the two
                    // radio buttons.
                    m_IconPictureBox.Image = m_PresentationModel.ScanTypeImage;
                    m_ColorRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.Color;
                    m_BlackWhiteRadioButton.Checked = m_PresentationModel.ScanData.ScanType == ScanType.Lineart;
                    break;
                case "ScanMode"://scan mode

                    m_IconPictureBox.Image = m_PresentationModel.ScanTypeImage;
                    switch (m_PresentationModel.ScanData.ScanMode)
                    {
                        case ScanMode.Photo:
                            m_PanelDuplexADF.Hide();
                            break;

                        case ScanMode.Document:
                            // Document mode shows the duplex panel only when the current printer
                            // supports it; otherwise the panel is hidden.
                            SetDuplexFeederADF();
                            break;

                    }
                    break;

                case "IsCombineVisible":

                    m_CollageCheckBox.Visible = m_PresentationModel.ScanData.IsCombineVisible;
                    break;

                case "IsPerfectPageVisible":

                    m_PerfectPageCheckBox.Visible = m_PresentationModel.ScanData.IsPerfectPageVisible;
                    break;

                case "IsCombineChecked":

                    m_CollageCheckBox.Checked = m_PresentationModel.ScanData.IsCombineChecked;
                    break;

                case "IsPerfectPageChecked":

                    m_PerfectPageCheckBox.Checked = m_PresentationModel.ScanData.IsPerfectPageChecked;
                    break;

                case "IsGrayscaleVisible":
                    break;

                case "CurrentResolution":

                    // The list is rebuilt from Resolutions before selecting, because the available
                    // resolutions may differ from those already loaded in the combo.
                    m_ResolutionComboBox.Items.Clear();
                    m_ResolutionComboBox.Items.AddRange(m_PresentationModel.ScanData.Resolutions);
                    m_ResolutionComboBox.SelectedItem = Convert.ToInt32(m_PresentationModel.ScanData.CurrentResolution);

                    break;

                case "Resolutions":


                    break;

                case "ScanImageFileList":
                    // media elements
                    this.DispalyMediaElement();
                    // fix scan
                    if (m_PresentationModel.ScanData.ScanImageList.Count>0)
                    {
                        m_FixScanButton.Enabled = true;
                    }

                    // image count
                    m_ImageCount.Text = m_PresentationModel.ImageCountString;
                    break;

            }
        }

        /// <summary>
        /// Shows the panel only when a model, its ScanData and a current printer all exist, picture
        /// mode is not selected, and the printer reports duplex ADF support; in every other case
        /// the panel is hidden.
        /// </summary>
        private void SetDuplexFeederADF()
        {
            if ((m_PresentationModel != null) && (m_PresentationModel.ScanData != null) &&
                m_PresentationModel.ScanData.CurrentPrinter != null &&
                !m_PictureRadioButton.Checked && m_PresentationModel.ScanData.CurrentPrinter.IsSupportDuplexADF)
            {
                m_PanelDuplexADF.Show();
                if(m_PresentationModel.ScanData != null)
                {
                    // The checkbox reflects the stored ScanData value each time the panel is
                    // shown.
                    m_CheckBoxDuplexFeeder.Checked = m_PresentationModel.ScanData.IsDuplexADF;

                }
                else
                {
                    m_CheckBoxDuplexFeeder.Checked = true;
                }
            }
            else
            {
                m_PanelDuplexADF.Hide();

            }
        }
        /// <summary>
        /// Receives property changes raised by the presentation model itself, not by ScanData, and
        /// moves them onto the UI thread the same way ScanData_PropertyChanged does.
        /// </summary>
        private void m_PresentationModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // if not running in the UI thread, marshal the call onto the UI thread
            if (this.InvokeRequired)
            {
                PropertyChangedEventHandler d = new PropertyChangedEventHandler(this.m_PresentationModel_PropertyChanged);
                this.BeginInvoke(d, new object[] { sender, e });
                return;
            }

            switch (e.PropertyName)
            {
                case "CurrentPrinter":
                    Inkjet.Hardware.AiOPrinter printer = m_PresentationModel.ScanData.CurrentPrinter;
                    
                    break;
                case "AiOPrinters":
                    break;
                case "IsPrinterInstalled":
                    break;
            }
        }

        public void SetModel(ScanPresentationModel model)
        {
            // The as cast yields null for any model that is not a ScanPreviewPresentationModel,
            // which leaves the view unbound.
            m_PresentationModel = model as ScanPreviewPresentationModel;

        }

        /// <summary>
        /// Must run on the UI thread because it edits the viewer's items; ScanData_PropertyChanged
        /// calls it only after marshaling there.
        /// </summary>
        public void DispalyMediaElement()
        {
            CommonControls.ThumbnailViewer.ThumbnailItem thumbnailitem;
            // Cleared before the null check, so a null file list leaves the viewer empty instead
            // of showing stale thumbnails.
            m_ScanThumbnailViewer.Items.Clear();

            // add new
            IList<MediaFile> mediaList = m_PresentationModel.ScanData.ScanImageFileList;
            if (mediaList == null)
            {
                return;
            }
            else
            {
                foreach (MediaFile media in mediaList)
                {
                    // Each MediaFile is wrapped in its own GeneralThumbnailItem, in list order.
                    thumbnailitem = new CommonControls.ThumbnailViewer.GeneralThumbnailItem(media);
                    m_ScanThumbnailViewer.Items.Add(thumbnailitem);
                }

            }
        }
        private void m_PresentationModel_CancelScanEventHandler(object sender, EventArgs e)
        {
           
            // Asks the user to confirm; the cancel command runs only when the user answers Yes,
            // and any other answer leaves the scan untouched.
            DialogResult result = CommonControls.Forms.MessageForm.Show (this, Inkjet.Scan.Properties.Resources.ScanWarningContent, "<<ProductName>>", MessageBoxButtons.YesNo);

            if (result == DialogResult.Yes)
            {
                m_PresentationModel.DoCancelScanCommand();
            }

        }

        private void m_PresentationModel_HightResolutionEventHandler(object sender, BoolFlagEventArgs e)
        {
            // The media tray is looked up through the service locator each time the event fires.
            IMediaElementTray mediaTray = Inkjet.Core.ServiceLocator.Current.GetService<IMediaElementTray>();
            // When the tray already holds media elements, the user only sees an OK warning and no
            // scan command runs.
            if (mediaTray.MediaElements.Count > 0)
            {
                CommonControls.Forms.MessageForm.Show(this, Properties.Resources.HighResolutionOKWarningContent, "<<ProductName>>", MessageBoxButtons.OK);
                return;
            }

            HighResolutionWarningForm dlgHRWarning = new HighResolutionWarningForm();

            DialogResult dlgResult = Window.ShowDialog(dlgHRWarning, this);

            if (dlgResult == System.Windows.Forms.DialogResult.Yes)
            {
                // e.Flag selects the command once the user confirms: true runs the preview scan,
                // false runs the full scan.
                if (e.Flag)
                {
                    m_PresentationModel.DoPreviewScanCommand();

                }
                else
                {
                    m_PresentationModel.DoExcuteScanCommand();
                }
                // The dialog is closed here only on the Yes path, after the chosen command has
                // been started.
                dlgHRWarning.Close();


            }
        }
    }
}
