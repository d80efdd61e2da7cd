/*
 * Lets the user adjust crop frames on the first scanned image before the scan is used. A
 * ScanFixPresentationModel is supplied through SetModel or PresentationModel, then Initial or
 * InitalizeForms fills the resolution list and hooks the model's events, DispalyMediaElement loads
 * the first scanned image into the preview panel, and LoadUiParamters places the stored frames on
 * it. Every later add, remove, rotate or resize in the preview panel is copied back into the
 * model's Frames list once m_HasInitialized is true, and enables the revert button. The size combo
 * and the selected frame drive each other, with m_SuspendReticalAspectRatioAdjustment stopping the
 * loop between them.
 */
namespace Inkjet.Scan.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using Inkjet.Configuration;
    using Inkjet.Core.Media;
    using Inkjet.Core.Tray;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Localization;
    using Inkjet.Printing;
    using Inkjet.Scan.PresentationModel;
    using Inkjet.Scan.Properties;
    using Inkjet.Scanning;
    using Inkjet.Utilities;
    using CommonControls.Forms;

    /// <summary>
    /// FixScanForm
    /// </summary>
    public partial class FixScanForm : UserControl, IScanView
    {
        /// <summary>
        /// The Add button stays enabled only while the model's frame list holds fewer than this
        /// many frames, e.g. 10 frames keeps it enabled and 11 disables it.
        /// </summary>
        const int m_MaxFramesCount = 11;

        /// <summary>
        /// Set through SetModel or PresentationModel; most members below dereference it without a
        /// null check, so it must be assigned before SetUI, DispalyMediaElement or any button
        /// handler runs.
        /// </summary>
        ScanFixPresentationModel m_PresentationModel;

        IMediaElementTray m_MediaElementTray;
        int m_Resolution4Doc = 200;
        int m_Resolution4Pic = 300;
        ScanJobSettings m_ScanSettings;

        /// <summary>
        /// Raised while SelectedFrameChanged writes the size combo, so the combo's own
        /// SelectedIndexChanged handler returns early instead of writing the index back into the
        /// model.
        /// </summary>
        bool m_SuspendReticalAspectRatioAdjustment = false;
        /// <summary>
        /// While false, frame count and area changes and resolution picks are not written to the
        /// model; Initial sets it true at its end, and IsInitialized lets the host set it directly.
        /// </summary>
        bool m_HasInitialized = false;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the FixScanForm class.
        /// </summary>
        public FixScanForm()
        {
            // Must run first, because SetReverState touches the designer-created revert button.
            InitializeComponent();

            m_ScanSettings = new ScanJobSettings();

            // Nothing has been edited yet, so there is nothing to revert to.
            this.SetReverState(false);
        }
        #endregion

        #region IScanView Members

        /// <summary>
        /// Subscribes the events.
        /// </summary>
        public void SubscribEvents()
        {
            // Each call adds one more subscription, so calls must be balanced with
            // UnsubscribEvents.
            this.m_PresentationModel.ScanData.PropertyChanged += new PropertyChangedEventHandler(ScanData_PropertyChanged);
        }

        /// <summary>
        /// Unsubscribes the events.
        /// </summary>
        public void UnsubscribEvents()
        {
            // Removing with a new delegate instance works because delegates compare equal when
            // their target and method match.
            this.m_PresentationModel.ScanData.PropertyChanged -= new PropertyChangedEventHandler(ScanData_PropertyChanged);
            //Crash after scan a few or many pages, and Print Preview shown different of previous page when go back:
            //These issue cause by don't clear the frames. After navigation to the next page, the ScanFixPresentationModel.ScanData will not clear. If some issue will happen.
            m_PresentationModel.Frames.Clear();
        }
        #endregion

        #region IView Members

        /// <summary>
        /// Initials this instance.
        /// </summary>
        public void Initial()
        {
            // Anchoring to all four sides makes the control stretch with its parent.
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Cleared first so combo events raised while InitializeControlState fills the
            // resolution list are not written back to the model.
            m_HasInitialized = false;

            // With no model, only the anchor and the flag are set and no model events are hooked.
            if (m_PresentationModel != null)
            {
                InitializeControlState();
                // Otherwise Add/Remove functions still can be operate after cancel
                m_PresentationModel.PropertyChanged += new PropertyChangedEventHandler(m_PresentationModel_PropertyChanged);

                // Each call of Initial or InitalizeForms adds these handlers again; nothing in
                // this class removes them.
                m_PresentationModel.HightResolutionEventHandler += new EventHandler(m_PresentationModel_HightResolutionEventHandler);
                m_PresentationModel.CancelScanEventHandler += new EventHandler(m_PresentationModel_CancelScanEventHandler);
            }
            m_HasInitialized = true;
        }

        /// <summary>
        /// Sets the UI value.
        /// </summary>
        public void SetUI()
        {
            #region Scan resolution
            this.m_ResolutionComboBox.Items.Clear();
            List<int> resList = this.m_PresentationModel.ScanData.Resolutions;
            this.m_ResolutionComboBox.Items.AddRange(resList);

            // Convert.ToInt32 turns the model's resolution into an int so it can match the int
            // items, e.g. "300" selects 300.
            this.m_ResolutionComboBox.SelectedItem = Convert.ToInt32(this.m_PresentationModel.ScanData.CurrentResolution);
            #endregion

            #region Size combobox
            this.m_SizeComboBox.Items.Clear();
            List<string> sizeList = this.m_PresentationModel.SizeList;
            this.m_SizeComboBox.Items.AddRange(sizeList);

            // An empty size list leaves the size combo with no selection.
            if (this.m_PresentationModel.SizeList.Count > 0)
            {
                // Index 0 is the entry that SelectedFrameChanged and revert use for a frame with
                // no fixed size.
                this.m_SizeComboBox.SelectedItem = this.m_PresentationModel.SizeList[0];
            }
            #endregion

            #region Perfect page
            // Visibility and checked state both come from ScanData, and the checkbox handler
            // writes the checked state straight back.
            this.m_PerfectPageCheckBox.Visible = this.m_PresentationModel.ScanData.IsPerfectPageVisible;
            this.m_PerfectPageCheckBox.Checked = this.m_PresentationModel.ScanData.IsPerfectPageChecked;
            #endregion
        }
        #endregion

        #region private functions and methods

        /// <summary>
        /// Initializes the UI.
        /// </summary>
        void InitializeUI()
        {
            // Refills the size combo one item at a time and sets no selection.
            this.m_SizeComboBox.Items.Clear();
            foreach (string item in m_PresentationModel.SizeList)
            {
                m_SizeComboBox.Items.Add(item);
            }
        }
        /// <summary>
        /// Handles the PropertyChanged event of the ScanData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        void ScanData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentResolution":
                    break;
                case "ScanImageList":
                    break;
                case "Frames":
                    break;
                default:
                    break;
            }
        }

        void m_PresentationModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Model events may arrive on another thread; the call is re-posted to the UI thread
            // with BeginInvoke and this invocation returns at once.
            if (this.InvokeRequired)
            {
                PropertyChangedEventHandler crossThreadMethod = m_PresentationModel_PropertyChanged;
                this.BeginInvoke(crossThreadMethod, new object[] { sender, e });
                return;
            }
            switch (e.PropertyName)
            {
                case "CurrentResolution":
                    break;
                case "ScanImageList":
                    break;
                case "Frames":
                    break;
                case "SizeSelectIndex":
                    bool isKnownSize;
                    // isKnownSize tells whether the current size entry has a fixed width and
                    // height.
                    SizeF sizef = this.m_PresentationModel.GetFrameSize(out isKnownSize);

                    if (isKnownSize)
                    {
                        // A known size locks every frame's width-to-height ratio to that size.
                        this.m_ScanPreviewPanel.SetFrameAspectRatio(sizef.Width, sizef.Height);
                    }
                    else
                    {
                        // An unknown size lets frames be resized freely.
                        this.m_ScanPreviewPanel.FreeAspectRatio();

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the scan parameters.
        /// </summary>
        void LoadScanParameters()
        {
            // Frames are placed only once an image is loaded; with no image nothing is added.
            if (m_ScanPreviewPanel.Image != null)
            {
                m_ScanPreviewPanel.AddFrames(m_PresentationModel.ScanData.Frames);
            }
        }

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        void InitializeProperties()
        {
        }

        /// <summary>
        /// Sets the reverse enable state.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        void SetReverState(bool enable)
        {
            this.m_RevertOriginalButton.Enabled = enable;
        }

        /// <summary>
        /// Gets the current resolution.
        /// </summary>
        /// <returns></returns>
        int GetCurrentResolution()
        {
            // Parses the selected item's text back to an int, e.g. item 300 becomes 300.
            return Int32.Parse(this.m_ResolutionComboBox.SelectedItem.ToString());
        }

        /// <summary>
        /// The event of add frame.
        /// </summary>
        /// <param name="sender">the source of event.</param>
        /// <param name="e">event parameters.</param>
        void m_AddSelectionButton_Click(object sender, EventArgs e)
        {
            bool isKnownSize;
            // The new frame takes the size currently chosen in the model, and isKnownSize tells
            // the panel whether to keep its aspect ratio fixed.
            SizeF sizef = this.m_PresentationModel.GetFrameSize(out isKnownSize);
            LoggerManager.Write("Select frame size: " + sizef, 3, LogCategory.General, this);
            this.m_ScanPreviewPanel.AddFrame(sizef.Width, sizef.Height, isKnownSize);
            SetReverState(true);
        }

        /// <summary>
        /// The event of delete frame.
        /// </summary>
        /// <param name="sender">the source of event.</param>
        /// <param name="e">event parameters.</param>
        void m_RemoveSelectionButton_Click(object sender, EventArgs e)
        {
            this.m_ScanPreviewPanel.RemoveSelectedFrame();
            SetReverState(true);
        }

        void m_ScanPreviewPanel_FrameCountChanged(object sender, EventArgs e)
        {
            // Removal is allowed only while more than one frame exists, so the button can never
            // remove the last frame; the Delete key in ProcessCmdKey keeps the same rule.
            this.m_RemoveSelectionButton.Enabled = this.m_ScanPreviewPanel.FrameCount > 1;
            //the m_ScanPreviewPanel is adjusted in this.m_ScanPreviewPanel.FrameCountChanged. crop size change with paper size.
            //This change should be prevented when initializing.
            if(m_HasInitialized)
            {
                // The model's list is replaced wholesale with the panel's frames, so the two stay
                // in the same order.
                m_PresentationModel.Frames.Clear();
                m_PresentationModel.Frames.AddRange(m_ScanPreviewPanel.Frames);
            }
            // Uses the model's count after syncing; before initialization the model list is not
            // refreshed, so its previous count decides.
            this.m_AddSelectionButton.Enabled = m_PresentationModel.Frames.Count < m_MaxFramesCount;
        }

        void m_RotateSelectionButton_Click(object sender, EventArgs e)
        {
            this.m_ScanPreviewPanel.RotateSelectedFrame90();
            SetReverState(true);
        }

        void m_ZoomTrackbar_ValueChanged(object sender, EventArgs e)
        {
            // The trackbar runs from 1 to 5 in steps of 1, so value 3 gives ZoomRatio 3.0.
            double zoom = this.m_ZoomTrackbar.Value;
            this.m_ScanPreviewPanel.ZoomRatio = zoom;
        }

        void m_ScanPreviewPanel_CanRotate90Changed(object sender, EventArgs e)
        {
            // The panel reports whether the selected frame can be turned by 90 degrees; the button
            // follows it.
            this.m_RotateSelectionButton.Enabled = this.m_ScanPreviewPanel.CanRotate90;
        }

        private void m_ResolutionComboBox_SelectedIndexChanged(object sender, CommonControls.Menu.PopupMenuItemEventArgs e)
        {
            // Ignored while the resolution list is being filled, so setting SelectedItem during
            // initialization does not write back to the model.
            if (!m_HasInitialized)
                return;

            if (this.m_PresentationModel != null)
            {
                // Stored as text, e.g. item 300 becomes "300", which SetUI and
                // InitializeControlState convert back with Convert.ToInt32.
                this.m_PresentationModel.ScanData.CurrentResolution = this.m_ResolutionComboBox.SelectedItem.ToString();
            }
        }

        void m_SizeComboBox_SelectedIndexChanged(object sender, CommonControls.Menu.PopupMenuItemEventArgs e)
        {
            //Otherwise can't delete frame:
            //if the focus focuses on the combobox, the event will be raised when inserting frames
            if (m_SuspendReticalAspectRatioAdjustment)
                return;
            
            //When switch to invisible form, retical will not be create at this time.
            if (this.m_ScanPreviewPanel.SelectedRetical == null)
                return;
            
            // The same index is written to both the model and its ScanData.
            this.m_PresentationModel.SizeSelectIndex = m_SizeComboBox.SelectedIndex;
            this.m_PresentationModel.ScanData.SizeSelectIndex = m_SizeComboBox.SelectedIndex;
            return;
        }

        void m_ScanPreviewPanel_SelectedFrameChanged(object sender, EventArgs e)
        {
            //When switch to invisible form, retical will not be create at this time.
            if (this.m_ScanPreviewPanel.SelectedRetical == null)
                return;
            // The selected frame's aspect width and height decide which size entry the combo
            // should show.
            SizeF size = new SizeF(this.m_ScanPreviewPanel.SelectedRetical.CurrentAspectWidth, this.m_ScanPreviewPanel.SelectedRetical.CurrentAspectHeight);
            // Keeps the combo handler from feeding this programmatic change back into the model.
            this.m_SuspendReticalAspectRatioAdjustment = true;//otherwise can't delete frame

            // A frame with no aspect (zero width and height) maps to entry 0.
            if (size.IsEmpty)
            {
                m_SizeComboBox.SelectedIndex = 0;
            }
            else
            {
                // The frame's size is mapped to a print size enum; e.g. enum value 0 selects combo
                // index 1.
                PrintSizeEnum sizeEnum = PaperPrintSizes.PrintActualSizeToSizeEnum(size);
                m_SizeComboBox.SelectedIndex = (int)sizeEnum + 1;//+1 because first one "Custom" must be added
            }
            this.m_SuspendReticalAspectRatioAdjustment = false;
        }

        private void m_RevertOriginalButton_Click(object sender, EventArgs e)
        {
            // Edited frames are discarded and the frames stored in ScanData are put back, if an
            // image is loaded.
            this.m_ScanPreviewPanel.ClearFrames();
            if (m_ScanPreviewPanel.Image != null)
            {
                m_ScanPreviewPanel.AddFrames(m_PresentationModel.ScanData.Frames);
            }
            // Size returns to entry 0 in both the combo and the model, and revert is disabled
            // again because the frames now match the stored ones.
            this.m_SizeComboBox.SelectedIndex = 0;
            this.m_PresentationModel.SizeSelectIndex = 0;
            SetReverState(false);
        }

        void m_ScanPreviewPanel_SelectedFrameAreaChanged(object sender, EventArgs e)
        {
            // Resizing or moving a frame syncs the model and enables revert only after
            // initialization.
            if (m_HasInitialized)
            {
                m_PresentationModel.Frames.Clear();
                m_PresentationModel.Frames.AddRange(m_ScanPreviewPanel.Frames);
                SetReverState(true);
            }
        }

        private void m_PerfectPageCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The checked state goes straight into ScanData.
            this.m_PresentationModel.ScanData.IsPerfectPageChecked = this.m_PerfectPageCheckBox.Checked;
        }

        #endregion

        #region public members
        /// <summary>
        /// Gets or sets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        public bool IsInitialized
        {
            // Lets the host read or force the gate that controls whether panel changes are copied
            // into the model.
            get
            {
                return m_HasInitialized;
            }
            set
            {
                m_HasInitialized = value;
            }
        }

        /// <summary>
        /// Loads the UI paramters.
        /// </summary>
        public void LoadUiParamters()
        {
            // Call after DispalyMediaElement, because frames are added only when the preview
            // already has an image.
            if (m_ScanPreviewPanel.Image != null)
            {
                m_ScanPreviewPanel.AddFrames(m_PresentationModel.ScanData.Frames);
            }
            // The rotate button is synced directly here, since adding frames may not have changed
            // the panel's rotate state.
            this.m_RotateSelectionButton.Enabled = this.m_ScanPreviewPanel.CanRotate90;

            // Freshly loaded frames match the stored ones, so revert starts disabled.
            SetReverState(false);
        }

        /// <summary>
        /// Dispalys the media element.
        /// </summary>
        public void DispalyMediaElement()
        {
            #region reset zoom ratio
            // Resetting to 1 raises ValueChanged when the value actually changes, which puts
            // ZoomRatio back to 1.0.
            this.m_ZoomTrackbar.Value = 1;
            #endregion

            #region display the image element
            // Only the first scanned image is shown; with an empty list the preview is left as it
            // was.
            if (this.m_PresentationModel.ScanData.ScanImageList.Count > 0)
            {
                BitmapElementRenderer renderer = new BitmapElementRenderer();
                Bitmap bitmap;
                MediaElement tempMediaElement = m_PresentationModel.ScanData.ScanImageList[0];
                // The element is used as an Image; when it has no Bitmap in memory,
                // GetOriginBitmap supplies one.
                if ((tempMediaElement as Inkjet.Core.Media.Image).Bitmap == null)
                {
                    bitmap = (tempMediaElement as Inkjet.Core.Media.Image).GetOriginBitmap();
                }
                else
                {
                    bitmap = (tempMediaElement as Inkjet.Core.Media.Image).Bitmap;
                }
                // The preview gets its own Bitmap copy, and SetResolution carries the source's
                // horizontal and vertical DPI onto it.
                Bitmap bmp = new Bitmap(bitmap);
                bmp.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
                this.m_ScanPreviewPanel.Image = (System.Drawing.Image)bmp;
                // The model's FixImage and the preview share this same Bitmap instance.
                m_PresentationModel.FixImage = (m_ScanPreviewPanel.Image as Bitmap);
            }
            #endregion
        }

        /// <summary>
        /// Initializes the state of the control.
        /// </summary>
        void InitializeControlState()
        {
            #region Scan resolution
            // Same resolution setup as in SetUI; the combo's change handler ignores it while
            // m_HasInitialized is false.
            this.m_ResolutionComboBox.Items.Clear();
            List<int> resList = this.m_PresentationModel.ScanData.Resolutions;
            this.m_ResolutionComboBox.Items.AddRange(resList);

            this.m_ResolutionComboBox.SelectedItem = Convert.ToInt32(this.m_PresentationModel.ScanData.CurrentResolution);
            #endregion
        }

        /// <summary>
        /// Inits the forms.
        /// </summary>
        public void InitalizeForms()
        {
            #region Scan Preview Configuration
            // Does the same model hookup as Initial but changes neither the anchor nor
            // m_HasInitialized.
            if (m_PresentationModel != null)
            {
                InitializeControlState();
                //Otherwise Add/Remove functions still can be operate after cancel
                m_PresentationModel.PropertyChanged += new PropertyChangedEventHandler(m_PresentationModel_PropertyChanged);

                m_PresentationModel.HightResolutionEventHandler += new EventHandler(m_PresentationModel_HightResolutionEventHandler);
                m_PresentationModel.CancelScanEventHandler += new EventHandler(m_PresentationModel_CancelScanEventHandler);
            }
            #endregion
        }


        void m_PresentationModel_CancelScanEventHandler(object sender, EventArgs e)
        {
            // The cancel command runs only if the user answers Yes.
            DialogResult result = MessageForm.Show(this, Resources.ScanWarningContent, ProductConfigurationData.CustomizedProductName, MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                m_PresentationModel.DoCancelScanCommand();
            }
        }

        void m_PresentationModel_HightResolutionEventHandler(object sender, EventArgs e)
        {
            // When the tray already holds media elements, only an OK warning is shown and no scan
            // starts.
            IMediaElementTray tray = Inkjet.Core.ServiceLocator.Current.GetService<IMediaElementTray>();
            if (tray.MediaElements.Count > 0)
            {
                MessageForm.Show(this, Resources.HighResolutionOKWarningContent, ProductConfigurationData.CustomizedProductName, MessageBoxButtons.OK);
                return;
            }
            HighResolutionWarningForm highResolutionForm = new HighResolutionWarningForm();
            // The warning form is shown modally; only a Yes answer starts the scan.
            DialogResult result = Inkjet.Utilities.Window.ShowDialog(highResolutionForm, this);
            if (result == DialogResult.Yes)
            {
                m_PresentationModel.DoExcuteScanCommand();
                //Scanning must not continue after switching to another page while the high resolution warning window is still open
                highResolutionForm.Close();
            }
        }

        /// <summary>
        /// Gets or sets the presentation model.
        /// </summary>
        /// <value>The presentation model.</value>
        public ScanFixPresentationModel PresentationModel
        {
            get
            {
                return m_PresentationModel;
            }
            set
            {
                // Only the field changes; handlers hooked on a previous model stay attached to it
                // until Initial or InitalizeForms hooks the new one.
                if (m_PresentationModel != value)
                {
                    m_PresentationModel = value;
                }
            }
        }
        #endregion

        public void SetModel(ScanPresentationModel model)
        {
            // A model of any other type leaves the field null, so Initial and InitalizeForms skip
            // their model setup.
            m_PresentationModel = model as ScanFixPresentationModel;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Delete removes the selected frame only while more than one frame exists, matching
            // the Remove button.
            if (keyData == Keys.Delete && m_ScanPreviewPanel.FrameCount > 1)
            {
                this.m_ScanPreviewPanel.RemoveSelectedFrame();
                SetReverState(true);
            }
            // The key is still handed to the base class after any removal.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
