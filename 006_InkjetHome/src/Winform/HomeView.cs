/*
 * A user control with nine custom radio buttons. Each button is registered in three dictionaries
 * with a preview image, a StartActions value and a task label. When a button becomes checked it is
 * stored as the current selection, and the picture box and label show its entries. Clicking a
 * checked button, or clicking the picture box, executes the command in ViewModel.Commands at the
 * position given by the button's StartActions value as an integer. ViewModel must therefore be
 * assigned before any click.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


namespace Inkjet.Home.Winform
{
    public partial class HomeView : UserControl
    {
    	#region Fields

        private readonly IDictionary<RadioButton, Bitmap> m_DisplayImages = new Dictionary<RadioButton, Bitmap>(); //Dictionary to save each radio button and its display image
        private readonly IDictionary<RadioButton, StartActions> m_Actions = new Dictionary<RadioButton, StartActions>(); //Dictionary to save each radio button and its corresponding actions
        private readonly IDictionary<RadioButton, string> m_DisplayStrings = new Dictionary<RadioButton, string>(); //Dictionary to save each radio button and its corresponding task label
        /// <summary>
        /// Fallback shown when the selected button has no registered image or its image is null.
        /// </summary>
        private readonly Bitmap m_DefaultDisplayImage = Properties.Resources.HomePrintUp; 

        /// <summary>
        /// The current selection, read by the picture-box click and by the image and label updates.
        /// It is set to the edit button during construction.
        /// </summary>
        private RadioButton m_CheckRadioButton;       
        /// <summary>
        /// Null until the presenter assigns ViewModel; the click paths dereference it without a
        /// check.
        /// </summary>
        private HomePresentationModel m_HomeViewModel;

        #endregion

        #region Constructor

        public HomeView()
        {
            // The designer call must run first, because the registration below uses the button
            // fields it creates, and RegisterRadioButton throws on a null button.
            InitializeComponent();
            InitialHomeView();
            InitializeRadioButtons();
            InitPictureBox();
            // Mono lays the buttons out only while they are visible, and a view put back into a
            // shown region (home after a -Scan start) gets no visibility change to do it.
            ParentChanged += (sender, e) => m_HomeActionPanel.PerformLayout();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A plain field setter: assigning a model triggers no refresh of the image or the label.
        /// </summary>
        public HomePresentationModel ViewModel
        {
            get { return m_HomeViewModel; }
            set { m_HomeViewModel = value; }
        }

        #endregion

        #region Private Methods

        private void InitialHomeView()
        {
            Location = Point.Empty;
            // Fill docking stretches the control over its parent. The four-sided anchor keeps the
            // same edges in case the Dock setting is changed.
            Dock = DockStyle.Fill;
            Anchor = (AnchorStyles.Top | AnchorStyles.Bottom |
                                                            AnchorStyles.Left | AnchorStyles.Right);
        }

    	private void InitializeRadioButtons()
        {
            //Register radio button with predefined display image and actions
            RegisterRadioButton(m_EditRadioButton, Properties.Resources.HomePrintUp, StartActions.PrintEdit, Properties.Resources.EditTaskText);
            RegisterRadioButton(m_VideoRadioButton, Properties.Resources.PrintfromVideo, StartActions.PrintVideo, Properties.Resources.VideoTaskText);           
            RegisterRadioButton(m_3DPrintingRadioButton, Properties.Resources.Create3DPictures, StartActions.ThreeDPrinting, Properties.Resources.ThreeDTaskText);
            RegisterRadioButton(m_ScanDocumentRadioButton, Properties.Resources.HomeScanUp, StartActions.Scan, Properties.Resources.ScanTaskText);
            // The template button has a null task string, so selecting it sets the label text to
            // null.
            RegisterRadioButton(m_TemplateRadioButton, Properties.Resources.HomeTemplateUp, StartActions.Templates, null);
            RegisterRadioButton(m_HCToolsRadioButton, Properties.Resources.HomeToolsDocumentUp, StartActions.ToolsDocument, Properties.Resources.HCToolsTaskText);
            RegisterRadioButton(m_PrinterToolsRadioButton, Properties.Resources.HomePrinterToolsUp, StartActions.PrinterTools, Properties.Resources.PrinterToolsTaskText);
            RegisterRadioButton(m_OrderSupplyRadioButton, Properties.Resources.HomeOrderUp, StartActions.OrderSupplies, Properties.Resources.OrderTaskText);
            RegisterRadioButton(m_CloudPrintingRadioButton, Properties.Resources.VelnetoCloudIcon, StartActions.CloudPrintingSetup, Properties.Resources.CloudPrintingSetupTaskText);

            //Register events
            m_EditRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;
            // All buttons share one CheckedChanged handler and one Click handler; the handlers
            // tell the buttons apart by sender.
            m_VideoRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;
            m_3DPrintingRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;
            m_ScanDocumentRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;
            m_TemplateRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;
            m_HCToolsRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;
            m_PrinterToolsRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;
            m_OrderSupplyRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;
            m_CloudPrintingRadioButton.CheckedChanged += m_RadioButton_CheckedChanged;


            m_EditRadioButton.Click += m_RadioButton_Clicked;
            m_VideoRadioButton.Click += m_RadioButton_Clicked;
            m_3DPrintingRadioButton.Click += m_RadioButton_Clicked;
            m_ScanDocumentRadioButton.Click += m_RadioButton_Clicked;
            m_TemplateRadioButton.Click += m_RadioButton_Clicked;
            m_HCToolsRadioButton.Click += m_RadioButton_Clicked;
            m_PrinterToolsRadioButton.Click += m_RadioButton_Clicked;
            m_OrderSupplyRadioButton.Click += m_RadioButton_Clicked;
            m_CloudPrintingRadioButton.Click += m_RadioButton_Clicked;

            // The designer has already checked this button, so this assignment changes nothing and
            // raises no CheckedChanged. That is why the selection field is set directly on the
            // next line.
            m_EditRadioButton.Checked = true;
            m_CheckRadioButton = m_EditRadioButton;
        }

        private void InitPictureBox()
        {
            //Register events
            m_HomePictureBox.MouseHover += m_HomePictureBox_MouseHover;
            m_HomePictureBox.MouseLeave += m_HomePictureBox_MouseLeave;
            m_HomePictureBox.Click += m_HomePictureBox_Click;
        }

        private void m_HomePictureBox_Click(object sender, EventArgs e)
        {
            // The selection is assigned during construction, so after that this guard only matters
            // if the field is cleared.
            if (m_CheckRadioButton != null)
            {
                // The enum value cast to int is used as a list index. Each StartActions value must
                // equal its command's position in Commands, or the wrong command runs or the index
                // is out of range.
                m_HomeViewModel.Commands[(int) m_Actions[m_CheckRadioButton]].Execute(null);
            }
        }

        private void m_HomePictureBox_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void m_HomePictureBox_MouseHover(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void m_RadioButton_MouseLeave(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            Cursor = Cursors.Default;
            radioButton.Checked = false;
        }

        private void m_RadioButton_MouseHover(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            m_CheckRadioButton = radioButton;
            UpdateDisplayImage();
            UpdateDisplayTaskString();
            radioButton.Checked = true;
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// used to register radio button
        /// </summary>
        /// <param name="radioButton">radio button to be registered</param>
        /// <param name="displayImage">display image for the radio button</param>
        /// <param name="action">start action for the radio button</param>
        private void RegisterRadioButton(RadioButton radioButton, Bitmap displayImage, StartActions action, string taskStr)
        {
            if(radioButton == null)
            {
                throw new ArgumentNullException("radioButton");
            }

            // Indexer assignment instead of Add, so registering the same button twice overwrites
            // its entries rather than throwing.
            m_DisplayImages[radioButton] = displayImage;
            m_Actions[radioButton] = action;
            m_DisplayStrings[radioButton] = taskStr;
        }

        /// <summary>
        /// handling the model event
        /// </summary>
        /// <param name="sender">radio button object which is clicked</param>
        /// <param name="e">event arguments</param>
        private void m_RadioButton_Clicked(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // Clicks on an unchecked button are ignored; only a checked button launches its
            // action.
            if (radioButton == null || !radioButton.Checked)
            {
                return;
            }
            LaunchSelectedAction(radioButton);
        }

        /// <summary>
        /// handling select event
        /// </summary>
        /// <param name="sender">radio button object whose state is changed</param>
        /// <param name="e">event arguments</param>
        private void m_RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton checkRadioButton = sender as RadioButton;
            // In a radio group, CheckedChanged fires for the button being unchecked as well as the
            // one being checked. Only the newly checked button updates the selection.
            if (checkRadioButton == null || !checkRadioButton.Checked)
            {
                return;
            }
            m_CheckRadioButton = checkRadioButton;
            UpdateDisplayImage();
            UpdateDisplayTaskString();
        }

        private void LaunchSelectedAction(Object sender)
        {
            // Execute runs synchronously, so the wait cursor stays until the command returns.
            Cursor = Cursors.WaitCursor;
            RadioButton radioButton = sender as RadioButton;
            m_HomeViewModel.Commands[(int)m_Actions[radioButton]].Execute(null);
            Cursor = Cursors.Default;
        }
        /// <summary>
        /// updates display image using selected radio button
        /// </summary>
        private void UpdateDisplayImage()
        {
            Bitmap displayImage = null;
            if (m_CheckRadioButton != null)
            {
                displayImage = GetDisplayImage(m_CheckRadioButton);
            }
            // A null image, whether from an unregistered button or one registered with null, falls
            // back to the default image.
            m_HomePictureBox.Image = displayImage ?? m_DefaultDisplayImage;
        }

        private void UpdateDisplayTaskString()
        {
            if (m_CheckRadioButton != null)
            {
                // The indexer throws KeyNotFoundException for an unregistered button, unlike
                // GetDisplayImage, which uses TryGetValue.
                m_TaskLabel.Text = m_DisplayStrings[m_CheckRadioButton];
            }
        }


        /// <summary>
        /// gets display image for specified radio button
        /// </summary>
        /// <param name="radioButton">radio button which maps to display image</param>
        /// <returns>display image for the radio button</returns>
        private Bitmap GetDisplayImage(RadioButton radioButton)
        {
            Bitmap image;
            // On a miss, TryGetValue leaves the image null, which UpdateDisplayImage replaces with
            // the default.
            m_DisplayImages.TryGetValue(radioButton, out image);
            return image;
        }

        private void HomeView_Load(object sender, EventArgs e)
        {
            // No CheckedChanged fired during construction, so the label first gets the edit
            // button's task text here, when the control loads.
            UpdateDisplayTaskString();
        }
    	#endregion

    }
}
