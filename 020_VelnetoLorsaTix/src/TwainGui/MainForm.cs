/*
 * The main window of a TWAIN scanner user interface. Main starts the OS services, applies an
 * alternate look when the default small scanner is not in use, builds the form and runs the
 * message loop. The window moves through three stages, Basic, Preview and Adjust: button and tab
 * handlers send requests to the driver and store the returned task ids, and TaskComplete shows the
 * next stage only when the matching task reports "success". Driver reports for labels, values,
 * accesses, windows and images arrive through the Report overrides and update the preview control,
 * tab pages and texts. UpdateProperties and UpdateDocumentTypeControls rebuild the size readouts
 * and the photo or document panels from shared fields such as the current stage, the window count
 * and the current units.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Velneto.LorsaTix.OS;
using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS.XmlTaskInterface;
using Velneto.LorsaTix.UI;
using Velneto.LorsaTix.UI.DriverForms;

using Velneto.LorsaTix.TwainGui.Properties;

namespace Velneto.LorsaTix.TwainGui
{
    /// <summary>
    /// TWAIN user interface.
    /// </summary>
    public class MainForm : DriverFormMain
    {
        /// <summary>
        /// Disposed in Dispose when it is non-null; it starts out null.
        /// </summary>
        private Container m_containerComponents = null;
        /// <summary>
        /// The scanning progress form in use. It points at one of the two instances below, and
        /// DialogShow switches between them depending on whether this form is shown as a child.
        /// ReportLabels writes the window title and cancel text only into the instance held here at
        /// that moment.
        /// </summary>
        private ScanningForm m_scanningform = null;
        /// <summary>
        /// Built with false in the constructor and used while this form is shown as a child.
        /// </summary>
        private ScanningForm m_scanningformNotInTaskbar = null;
        /// <summary>
        /// Built with true in the constructor and used while this form is not shown as a child.
        /// </summary>
        private ScanningForm m_scanningformInTaskbar = null;
        /// <summary>
        /// Shown for the "about" UI mode. Its CloseEvent is wired to RequestCancel, so closing it
        /// ends the session. The About button does not use it; that button opens a separate
        /// temporary instance.
        /// </summary>
        private AboutFormSdsd m_aboutformsdsd = null;
        /// <summary>
        /// Supplies its own label names at construction, and ReportLabels passes each matching
        /// label item back to it.
        /// </summary>
        private SaveProfileForm m_saveprofileform = null;
        /// <summary>
        /// Shown by DialogShow when the driver asks for the "deviceselection" dialog.
        /// </summary>
        private DeviceSelectionForm m_deviceselectionform = null;

        /// <summary>
        /// The stage now on screen. It is set near the end of each ShowStage method, and
        /// UpdateProperties, the Back and Next handlers and the tab handler all branch on it.
        /// Before the first ShowStageBasic it holds Basic, the enum's zero value.
        /// </summary>
        private Stage m_stageCurrent;
        /// <summary>
        /// The stage the user last left through Back or Next. ShowStagePreview reads it to decide
        /// which tab to select.
        /// </summary>
        private Stage m_stageLast;

        /// <summary>
        /// Starts as an empty list and is replaced wholesale by the list in each ReportProfiles
        /// call.
        /// </summary>
        private ArrayList m_arraylistProfiles;

        /// <summary>
        /// The fixed width and height gap between the form and the preview control, measured once
        /// in the constructor. MainForm_Layout subtracts these gaps from the form's current size,
        /// so the preview grows and shrinks together with the window.
        /// </summary>
        private int m_iPreviewWidthDelta;
        private int m_iPreviewHeightDelta;

        /// <summary>
        /// The tab that was selected when Adjust was entered. ShowStagePreview restores it when
        /// m_stageLast is Adjust.
        /// </summary>
        private TabPage m_tabpageLast = null;

        /// <summary>
        /// The number of selection windows in the last non-empty window report. It decides whether
        /// the delete buttons are enabled, which adjustments tab is shown, and whether going
        /// forward needs a driver round trip.
        /// </summary>
        private int m_iWindowCount = 0;

        /// <summary>
        /// Set when the user, not a driver update, checks the photo button. The next TaskComplete
        /// consumes it.
        /// </summary>
        private bool m_blUserSelectedPhoto = false;
        /// <summary>
        /// Set when the user, not a driver update, checks the document button. The next
        /// TaskComplete consumes it.
        /// </summary>
        private bool m_blUserSelectedDocument = false;

        /// <summary>
        /// Scan in "scan" mode and OK in the setup modes. The stage methods, Help and About give
        /// focus back to it. It is null until ShowForm runs.
        /// </summary>
        private Button m_buttonDefault = null;

        /// <summary>
        /// Localized texts filled in by ReportLabels from the label ids registered in the
        /// constructor.
        /// </summary>
        private string m_strProfileOverwriteDeny;
        private string m_strProfileOverwriteConfirm;
        private string m_strProfileDeleteConfirm;
        private string m_strSave;
        private string m_strDelete;
        /// <summary>
        /// The display text and the driver value of the current units, both taken from the
        /// "unitsui" value report. UpdateProperties appends the text to the readouts and uses the
        /// value to pick the conversion unit.
        /// </summary>
        private string m_strCurrentUnitText;
        private string m_strCurrentUnitValue;
        /// <summary>
        /// Taken from the driver's "language" value and used as the base name of the help file.
        /// </summary>
        private string m_strLanguage;

        /// <summary>
        /// The controls below are created in InitializeComponent. The Driver* controls carry a
        /// SettingName, a LabelName and, for check controls, a ValueForChecked, which tie them to
        /// driver settings and localized labels.
        /// </summary>
        private TabControl m_tabcontrolAdvanced;
        private Panel m_panelBasic;
        private Velneto.LorsaTix.UI.DriverForms.DriverPreviewControl m_driverpreviewcontrol;
        private Label m_labelSeparatorMain;
        private Panel m_panelScanWhat;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelScanWhat;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelDocument;
        /// <summary>
        /// The document and photo radio buttons both bind to "documenttype", with the values
        /// "textwithgraphics" and "photo". UpdateDocumentTypeControls shows one set of panels or
        /// the other based on which is checked.
        /// </summary>
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverimageradiobuttonDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelPhoto;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverimageradiobuttonPhoto;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelScanAs;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelColor;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelGrayscalePhoto;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelBitonal;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverimageradiobuttonColorDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverimageradiobuttonGrayscaleDocument;
        private Panel m_panelScanAsPhotos;
        private Panel m_panelScanAsDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverimageradiobuttonColorPhoto;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverimageradiobuttonGrayscalePhoto;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonWindowDelete;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonRotateSelection;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonRulers;
        private Velneto.LorsaTix.UI.DriverForms.DriverButton m_driverbuttonBack;
        private Velneto.LorsaTix.UI.DriverForms.DriverButton m_driverbuttonOK;
        private Velneto.LorsaTix.UI.DriverForms.DriverButton m_driverbuttonScan;
        private Velneto.LorsaTix.UI.DriverForms.DriverButton m_driverbuttonCancel;
        private Velneto.LorsaTix.UI.DriverForms.DriverButton m_driverbuttonPreview;
        private Velneto.LorsaTix.UI.DriverForms.DriverButton m_driverbuttonAdjust;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonHelp;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonAbout;
        private Velneto.LorsaTix.UI.DriverForms.DriverTabPage m_drivertabpageOutput;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelResolution;
        private Velneto.LorsaTix.UI.DriverForms.DriverDropList m_driverdroplistResolution;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelDPI;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonWindowAdd;
        private Velneto.LorsaTix.UI.DriverForms.DriverGroupBox m_drivergroupboxProperties;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelDimensions;
        private Label m_labelDimensions;
        private Velneto.LorsaTix.UI.DriverForms.DriverGroupBox m_drivergroupboxSelectPhotos;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverradiobuttonAutoDetectPhotos;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverradiobuttonManualSelectPhotos;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelNewWindowSizePhotos;
        private Velneto.LorsaTix.UI.DriverForms.DriverDropList m_driverdroplistNewWindowSizePhotos;
        private Velneto.LorsaTix.UI.DriverForms.DriverGroupBox m_drivergroupboxSelectDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverradioruttonAutoDetectDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverRadioButton m_driverradiobuttonManualSelectDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelNewWindowSizeDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverDropList m_driverdroplistNewWindowSizeDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonWindowAddDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonWindowDeleteDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverImageButton m_driverimagebuttonRotateSelectionDocument;
        private Velneto.LorsaTix.UI.DriverForms.DriverTabPage m_drivertabpageEnhancementsColor;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelEnhancementsColor;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelSharpenLevel;
        private Velneto.LorsaTix.UI.DriverForms.DriverDropList m_driverdroplistSharpenLevel;
        private Velneto.LorsaTix.UI.DriverForms.DriverTabPage m_drivertabpageAdjustmentsColor;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelAdjustmentsColor;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelAdjSharpenLevel;
        private Velneto.LorsaTix.UI.DriverForms.DriverDropList m_driverdroplistAdjSharpenLevel;
        private Velneto.LorsaTix.UI.DriverForms.DriverTabPage m_drivertabpageAdjustmentsBitonal;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelAdjustmentsBitonal;
        private Velneto.LorsaTix.UI.DriverForms.DriverCheckBox m_drivercheckboxAutoBinarization;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelContrast;
        private Velneto.LorsaTix.UI.DriverForms.DriverTrackBar m_drivertrackbarContrast;
        private Velneto.LorsaTix.UI.DriverForms.DriverTextBox m_drivertextboxContrast;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelThreshold;
        private Velneto.LorsaTix.UI.DriverForms.DriverTrackBar m_drivertrackbarThreshold;
        private Velneto.LorsaTix.UI.DriverForms.DriverTextBox m_drivertextboxThreshold;
        private Velneto.LorsaTix.UI.DriverForms.DriverCheckBox m_drivercheckboxInvertColors;
        private PictureBox m_pictureboxInvertColors;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelBinarizationThresholdMin;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelBinarizationThresholdMax;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelBinarizationContrastMin;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelBinarizationContrastMax;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelPrintSize;
        private Label m_labelPrintSize;
        private TrackBar m_trackbarZoom;
        private PictureBox m_pictureboxZoomOut;
        private PictureBox m_pictureboxZoomIn;
        private Velneto.LorsaTix.UI.DriverForms.DriverLabel m_driverlabelNoQualityPrints;
        private Panel m_panelButtons;
        private MessageBoxForm m_messageboxform;
        /// <summary>
        /// Bound to "adfmode", sending "duplex" when checked and "simple" when unchecked. It is
        /// enabled only for documents and is cleared whenever the scan UI opens.
        /// </summary>
        private DriverCheckBox m_drivercheckboxDuplexAdf;
        private PictureBox pictureBox1;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Quiet the UI logging until the driver gets through it's initial ce::containerStart().
            try { OsCfg.OsServicesStart("<arguments>\n\t<uniquename>ui</uniquename>\n\t<entity>apputility</entity>\n\t<logEnabled>0</logEnabled>\n\t<loglevel>0</loglevel>\n</arguments>"); }
            catch (Exception e) { Log.WriteDebugMessage("OsServiceStart Exception:" + e.Message); return; }

            // Use the alternate button images, icon and background when not on the default scanner.
            Application.EnableVisualStyles();
            // When the default small scanner is not in use, the button images, the icon and the
            // back color are replaced before any form is built, so every form created afterwards
            // picks them up.
            Application.SetCompatibleTextRenderingDefault(false);
            if (!DriverFormBase.IsDefaultScannerSmall)
            {
				DriverButton.BrandImage(
					Resources.dell_buttonNormal,
					Resources.dell_buttonDown,
					Resources.dell_buttonOver);

                // Uses the application icon when one exists. Otherwise it builds an icon from the
                // small scanner bitmap through GetHicon.
                if (DriverFormBase.AppIcon != null)
                {
                    MainForm.BrandIcon(DriverFormBase.AppIcon);
                }
                else
                {
                    MainForm.BrandIcon(Icon.FromHandle(DriverFormBase.BitmapScannerSmall.GetHicon()));
                }
                MainForm.BrandBackColor(Color.White);
            }

            // Application.Run without a form argument keeps the message loop running after the
            // main form hides or closes. The loop ends only when Application.Exit or ExitThread is
            // called.
            MainForm twainguiMainform = new MainForm();
            twainguiMainform.Run();
            Application.Run();
        }

        /// <summary>
        /// The pending task id that leads to each stage. INVALID_TASK_ID means no stage change is
        /// waiting; TaskComplete resets an id to that value once it has been acted on.
        /// </summary>
        private long m_lTaskShowBasic = Velneto.LorsaTix.OS.XmlTaskInterface.Task.INVALID_TASK_ID;
        private long m_lTaskShowPreview = Velneto.LorsaTix.OS.XmlTaskInterface.Task.INVALID_TASK_ID;
        private long m_lTaskShowAdjust = Velneto.LorsaTix.OS.XmlTaskInterface.Task.INVALID_TASK_ID;
        /// <summary>
        /// Builds the controls, records the preview gaps, sets the zoom range and the driver
        /// connections, creates the child forms and registers them in ChildForms, lists the label
        /// ids to request, and applies the alternate look when needed.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Uses the designer size as the minimum. The form can grow but not shrink below it, so
            // Layout never makes the preview smaller than its designer size.
            this.MinimumSize = Size;

            // For example, a form 668 wide holding a preview 288 wide gives a delta of 380. If the
            // form is widened to 868, Layout makes the preview 488 wide.
            m_iPreviewWidthDelta = this.Width - m_driverpreviewcontrol.Width;
            m_iPreviewHeightDelta = this.Height - m_driverpreviewcontrol.Height;

            // The trackbar value is copied straight into the preview's ZoomLevel, so zoom runs
            // from 1 to 32 in steps of 1. The stage methods reset it to 1.
            m_trackbarZoom.Minimum = 1;
            m_trackbarZoom.Maximum = 32;
            m_trackbarZoom.SmallChange = m_trackbarZoom.LargeChange = 1;

            RequiredDriverConnections = DriverConnection.TaskOut | DriverConnection.TaskIn | DriverConnection.DataIn;

            // The units menu order matters: index 0 is inches and index 1 is centimeters.
            // UnitsChanged maps the clicked item by this index, and ReportLabels relabels the
            // items by the same positions.
            m_driverimagebuttonRulers.ContextMenu = new ContextMenu();
            m_driverimagebuttonRulers.ContextMenu.MenuItems.Add(new MenuItem("in", new EventHandler(UnitsChanged)));
            m_driverimagebuttonRulers.ContextMenu.MenuItems.Add(new MenuItem("cm", new EventHandler(UnitsChanged)));

			m_messageboxform = new MessageBoxForm();
			ChildForms.Add(m_messageboxform);
            // Both scanning forms are built up front and registered as child forms. The
            // not-in-taskbar one is used until DialogShow decides otherwise.
            m_scanningformNotInTaskbar = new ScanningForm(false);
            ChildForms.Add(m_scanningformNotInTaskbar);
            m_scanningformInTaskbar = new ScanningForm(true);
            ChildForms.Add(m_scanningformInTaskbar);
            m_scanningform = m_scanningformNotInTaskbar;
            m_aboutformsdsd = new AboutFormSdsd("AiO 5000");
            ChildForms.Add(m_aboutformsdsd);
            // Closing the about form shown for the "about" UI mode requests a cancel from the
            // driver.
            m_aboutformsdsd.CloseEvent = new AboutFormSdsd.CloseEventDelegate(m_aboutformsdsd_CloseEvent);
            m_aboutformsdsd.CenteringMode = DriverFormBase.DriverWindowCenteringMode.ApplicationScreen;
            m_saveprofileform = new SaveProfileForm();
            m_deviceselectionform = new DeviceSelectionForm();
            ChildForms.Add(m_deviceselectionform);

            m_arraylistProfiles = new ArrayList();

            // These ids are requested from the driver, and ReportLabels stores or applies each
            // returned text.
            RegisteredLabels.Add("profiles_overwriteconfirm");
            RegisteredLabels.Add("profiles_overwritedeny");
            RegisteredLabels.Add("profiles_deleteconfirm");
            RegisteredLabels.Add("enum_units_inches");
            RegisteredLabels.Add("enum_units_centimeters");
            RegisteredLabels.Add("profilessave_title");
            RegisteredLabels.Add("profilesdelete_title");
            RegisteredLabels.Add("mainform");
            RegisteredLabels.Add("tooltip_zoom");

            RegisteredLabels.Add("deviceselection_title");
            RegisteredLabels.Add("deviceselection_message");
            RegisteredLabels.Add("deviceselection_name");
            RegisteredLabels.Add("deviceselection_model");
            RegisteredLabels.Add("deviceselection_serialnumber");
            RegisteredLabels.Add("deviceselection_connection");

            RegisteredLabels.Add("ok");
            RegisteredLabels.Add("button_cancel");
            RegisteredLabels.Add("yes");
            RegisteredLabels.Add("no");

            // Adds the save profile form's own label names, so their texts come back through
            // ReportLabels and are passed to that form.
            RegisteredLabels.AddRange(m_saveprofileform.LabelNames);

            // The alternate look needs all the tabs and panels to be white also.
            if (!DriverFormBase.IsDefaultScannerSmall)
            {
                // The alternate look needs the basic panel and every tab page to be white as well.
                m_panelBasic.BackColor = Color.White;
                m_drivertabpageAdjustmentsBitonal.BackColor = Color.White;
                m_drivertabpageAdjustmentsColor.BackColor = Color.White;
                m_drivertabpageEnhancementsColor.BackColor = Color.White;
                m_drivertabpageOutput.BackColor = Color.White;

                // Reaches directly into the device selection form's label so that form also has
                // the white background.
                m_deviceselectionform.m_labelDeviceSelection.BackColor = Color.White;

                // The preview area and the button strip turn light gray, and the separator line is
                // hidden because the gray strip already divides the areas.
                m_driverpreviewcontrol.BackColor = Color.LightGray;
                m_labelSeparatorMain.Visible = false;
                m_panelButtons.BackColor = Color.LightGray;

                // Move the zoom controls and use the alternate about and help images.
                m_trackbarZoom.Location = new Point(436, 23);
                // The zoom picture boxes move together with the trackbar so they keep framing it
                // at its new position.
                m_pictureboxZoomOut.Location = new Point(428, 34);
                m_pictureboxZoomIn.Location = new Point(548, 32);
                // Assigns the full image set for every button state, so no state shows the
                // designer images.
                m_driverimagebuttonAbout.Image = Resources.aboutUp;
                m_driverimagebuttonAbout.ImageDisabled = Resources.aboutDs;
                m_driverimagebuttonAbout.ImageDown = Resources.aboutDn;
                m_driverimagebuttonAbout.ImageOver = Resources.aboutHi;
                m_driverimagebuttonAbout.ImageUp = Resources.aboutUp;
                m_driverimagebuttonAbout.Location = new Point(590, 23);
                m_driverimagebuttonAbout.Size = new Size(25, 24);

                m_driverimagebuttonHelp.Image = Resources.helpUp;
                m_driverimagebuttonHelp.ImageDisabled = Resources.helpDs;
                m_driverimagebuttonHelp.ImageDown = Resources.helpDn;
                m_driverimagebuttonHelp.ImageOver = Resources.helpHi;
                m_driverimagebuttonHelp.ImageUp = Resources.helpUp;
                m_driverimagebuttonHelp.Location = new Point(620, 23);
                m_driverimagebuttonHelp.Size = new Size(25, 24);
            }
        }

        /// <summary>
        /// Disposes the owned child forms only on an explicit dispose. Each field is null-checked
        /// and then set to null, so a repeat call skips what is already gone. m_scanningform refers
        /// to one of the two scanning forms, so that instance is reached through two fields.
        /// </summary>
        protected override void Dispose(bool a_blDisposing)
        {
            if (a_blDisposing)
            {
                if (m_containerComponents != null)
                {
                    m_containerComponents.Dispose();
                    m_containerComponents = null;
                }
                if (m_scanningform != null)
                {
                    m_scanningform.Dispose();
                    m_scanningform = null;
                }
                if (m_aboutformsdsd != null)
                {
                    m_aboutformsdsd.Dispose();
                    m_aboutformsdsd = null;
                }
                if (m_saveprofileform != null)
                {
                    m_saveprofileform.Dispose();
                    m_saveprofileform = null;
                }
                if (m_deviceselectionform != null)
                {
                    m_deviceselectionform.Dispose();
                    m_deviceselectionform = null;
                }
                if (m_scanningformNotInTaskbar != null)
                {
                    m_scanningformNotInTaskbar.Dispose();
                    m_scanningformNotInTaskbar = null;
                }
                if (m_scanningformInTaskbar != null)
                {
                    m_scanningformInTaskbar.Dispose();
                    m_scanningformInTaskbar = null;
                }
            }

            base.Dispose(a_blDisposing);
        }

        /// <summary>
        /// While still connected to the driver, a close from the title bar or Alt+F4 is cancelled
        /// and sent down the same path as the Cancel button. Once disconnected, the close goes
        /// ahead unchanged.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs a_canceleventargs)
        {
            // Don't close via the extra corner x/close/alt+f4 functions if still connected.
            if (DriverFormBase.ConnectedToDriver == false)
            {
                // Since we are disconnected, just let the form close.
                Log.WriteDebugMessage("no longer connected, which is OK");
                return;
            }

            // Cancel is set before the disabled check, so a close attempt on a disabled form is
            // simply dropped, with no cancel request sent.
            a_canceleventargs.Cancel = true;

            if (IsFormDisabled()) return;

            // Close the form via cancel, because we still have a driver to talk to.
            m_driverbuttonCancel_Click(new object(), new System.EventArgs());
        }

        /// <summary>
        /// Runs the base handling first. It then applies any pending user choice of document type,
        /// and advances the stage only when the task id matches a pending one and the status is
        /// exactly "success". On any other status the stage stays as it is and the pending id is
        /// kept.
        /// </summary>
        protected override void TaskComplete(long a_lTaskId, string a_strStatus)
        {
            base.TaskComplete(a_lTaskId, a_strStatus);

            // After the user picks photo, the color photo format is checked again.
            if (m_blUserSelectedPhoto)
            {
                m_driverimageradiobuttonColorPhoto.Checked = true;
                m_blUserSelectedPhoto = false;
            }
            // After the user picks document, a grayscale photo choice carries over to grayscale
            // document. A color choice leaves the document format as it was.
            if (m_blUserSelectedDocument)
            {
                if (m_driverimageradiobuttonGrayscalePhoto.Checked)
                {
                    m_driverimageradiobuttonGrayscaleDocument.Checked = true;
                }
                m_blUserSelectedDocument = false;
            }

            // The three checks are independent. Each pending id is reset once used, so a later
            // completion with the same id does not switch the stage again. For example,
            // RequestScan returns 42 and it is stored; when task 42 completes with "success",
            // ShowStageBasic runs and the id is cleared.
            if (a_lTaskId == m_lTaskShowBasic && a_strStatus == "success")
            {
                ShowStageBasic();
                m_lTaskShowBasic = Velneto.LorsaTix.OS.XmlTaskInterface.Task.INVALID_TASK_ID;
            }
            if (a_lTaskId == m_lTaskShowPreview && a_strStatus == "success")
            {
                ShowStagePreview();
                m_lTaskShowPreview = Velneto.LorsaTix.OS.XmlTaskInterface.Task.INVALID_TASK_ID;
            }
            if (a_lTaskId == m_lTaskShowAdjust && a_strStatus == "success")
            {
                ShowStageAdjust();
                m_lTaskShowAdjust = Velneto.LorsaTix.OS.XmlTaskInterface.Task.INVALID_TASK_ID;
            }
        }

        /// <summary>
        /// Clears the previous image from the preview before assigning the new one.
        /// </summary>
        protected override void ReportImage(Image a_image)
        {
            base.ReportImage(a_image);
            m_driverpreviewcontrol.ClearImage();
            m_driverpreviewcontrol.Image = a_image;
        }

        /// <summary>
        /// An empty window list is ignored, so m_iWindowCount keeps the last non-empty count.
        /// Delete is enabled only with more than one window, so one selection always remains. For
        /// example, 2 windows enable delete and 1 disables it.
        /// </summary>
        protected override void ReportWindows(ReportWindowsArgs a_reportwindowsargs)
        {
            base.ReportWindows(a_reportwindowsargs);

            // ignore empty window lists 
            if (a_reportwindowsargs.Windows.Count == 0) return;

            m_iWindowCount = a_reportwindowsargs.Windows.Count;
            m_driverimagebuttonWindowDelete.Enabled = m_iWindowCount > 1;
            m_driverimagebuttonWindowDeleteDocument.Enabled = m_iWindowCount > 1;
        }

        /// <summary>
        /// Hides the current scanning form for the "scanning" and "powerup" dialog types. Other
        /// types are neither handled here nor passed to the base.
        /// </summary>
        public override void DialogClear(DialogClearArgs a_dialogclearargs)
        {
            if (a_dialogclearargs == null) { Log.WriteMessage("Null argument: a_dialogclearargs"); throw new ArgumentNullException(); }

            switch (a_dialogclearargs.DialogType)
            {
                case "scanning":
                case "powerup":
                    m_scanningform.Hide();
                    break;
            }
        }

        /// <summary>
        /// Picks the scanning form to match how this form is shown, then dispatches on the dialog
        /// type. Any type not handled here goes to the base.
        /// </summary>
        public override void DialogShow(DialogShowArgs a_dialogshowargs)
        {
            if (a_dialogshowargs == null) { Log.WriteMessage("Null argument: a_dialogshowargs"); throw new ArgumentNullException(); }

            // Pick the scanning progress window, depending on visibility of the scanner window.
            if (this.FormShownAsChild(this))
            {
                // When switching from one scanning form to the other, the new one first copies its
                // settings from the one that was in use, so the progress display carries over.
                if (m_scanningform == m_scanningformInTaskbar)
                {
                    m_scanningformNotInTaskbar.UpdateSettings(m_scanningformInTaskbar);
                }
                m_scanningform = m_scanningformNotInTaskbar;
            }
            else
            {
                if (m_scanningform == m_scanningformNotInTaskbar)
                {
                    m_scanningformInTaskbar.UpdateSettings(m_scanningformNotInTaskbar);
                }
                m_scanningform = m_scanningformInTaskbar;
            }

            // Having a specialized power up progress window is a market requirement.
            switch (a_dialogshowargs.DialogType)
            {
                case "scanning":
                case "powerup":
                    // The progress form is shown only when MessageType is "none". Scanning or
                    // power-up requests with any other message type do nothing here.
                    if (a_dialogshowargs.MessageType == "none")
                    {
                        m_scanningform.ShowForm(this, a_dialogshowargs.DialogType);
                    }
                    break;

                case "deviceselection":
                    m_deviceselectionform.ShowForm(this);
                    m_deviceselectionform.Refresh();
                    break;

                default:
                    base.DialogShow(a_dialogshowargs);
                    break;
            }
        }

        /// <summary>
        /// Runs the base first. Each label item is then passed to the save profile form if it owns
        /// that id, and is also checked against the ids this form handles, so one item can update
        /// both.
        /// </summary>
        protected override void ReportLabels(ReportLabelsArgs a_reportlabelsargs)
        {
            base.ReportLabels(a_reportlabelsargs);

            foreach (LabelItem labelitem in a_reportlabelsargs.LabelItems)
            {
                // A null entry is logged and stops the loop with ArgumentException, so labels
                // after it are not applied.
                if (labelitem == null) { Log.WriteMessage("Non LabelItem was in a_reportlabelsargs.LabelItems"); throw new ArgumentException(); }

                if (m_saveprofileform.LabelNames.Contains(labelitem.ID))
                {
                    m_saveprofileform.SetLabel(labelitem);
                }

                switch (labelitem.ID)
                {
                    // Relies on the menu order set in the constructor: index 1 is centimeters and
                    // index 0 is inches.
                    case "enum_units_centimeters":
                        m_driverimagebuttonRulers.ContextMenu.MenuItems[1].Text = labelitem.Text;
                        break;

                    case "enum_units_inches":
                        m_driverimagebuttonRulers.ContextMenu.MenuItems[0].Text = labelitem.Text;
                        break;

                    case "profiles_overwritedeny":
                        m_strProfileOverwriteDeny = labelitem.Text;
                        break;

                    case "profiles_overwriteconfirm":
                        m_strProfileOverwriteConfirm = labelitem.Text;
                        break;

                    case "profiles_deleteconfirm":
                        m_strProfileDeleteConfirm = labelitem.Text;
                        break;

                    case "profilessave_title":
                        m_strSave = labelitem.Text;
                        break;

                    case "profilesdelete_title":
                        m_strDelete = labelitem.Text;
                        break;

                    // The window title is copied to the scanning form in use only. The other
                    // scanning form keeps its previous title until it becomes the current one and
                    // a new "mainform" label arrives.
                    case "mainform":
                        this.Text = labelitem.Text;
                        m_scanningform.Text = labelitem.Text;
                        break;

                    case "tooltip_zoom":
                        ToolTip.SetToolTip(m_trackbarZoom, labelitem.Text);
                        break;

                    case "button_cancel":
                        m_scanningform.m_szButtonCancel = labelitem.Text;
                        break;
                }
            }
        }

        /// <summary>
        /// Rewrites some access values before the base sees them, then runs the base, then
        /// refreshes the document type controls.
        /// </summary>
        protected override void ReportAccesses(ReportAccessesArgs a_reportaccessesargs)
        {
            if (a_reportaccessesargs == null) { Log.WriteMessage("Null argument: a_reportaccessesargs"); throw new ArgumentNullException(); }
            if (a_reportaccessesargs.AccessItems == null) { Log.WriteMessage("a_reportaccessesargs.AccessItems is null"); throw new ArgumentException(); }

            // see if we need to adjust specific user interface items
            foreach (AccessItem accessitem in a_reportaccessesargs.AccessItems)
            {
                if (accessitem == null) { Log.WriteMessage("Non AccessItem was in a_reportaccessesargs.AccessItems"); throw new ArgumentException(); }

                switch (accessitem.ID)
                {
                    // Binarization, contrast and the listed enhancement settings all fall through
                    // to the same rule: the driver's "disabled" becomes "hidden", so these
                    // controls disappear instead of turning gray.
                    case "binarizationthreshold":
                    case "contrast":

                    case "anselhighlight":
                    case "anselmidtone":
                    case "anselremoveredeye":
                    case "anselrestorecolor":
                    case "anselsaturatecolors":
                    case "anselshadow":
                    case "anselshasta":
                        if (accessitem.Access == "disabled") // The twain driver uses the term 'disabled' where this UI uses 'hidden'
                        {
                            Log.WriteDebugMessage("Changing access for " + accessitem.ID + " from disabled to hidden");
                            accessitem.Access = "hidden";
                        }
                        break;

                    // The invert-colors picture is enabled only for "readwrite". Any other access
                    // value disables it.
                    case "invertcolors":
                        if (accessitem.Access == "readwrite") m_pictureboxInvertColors.Enabled = true;
                        else m_pictureboxInvertColors.Enabled = false;
                        break;
                }
            }

            // The base runs after the rewrite, so it works with the changed access values.
            base.ReportAccesses(a_reportaccessesargs);

            // this entire screen depends on certain data being in the driver
            // wait until we have everything to work with, then do a complete update
            UpdateDocumentTypeControls();
        }

        /// <summary>
        /// Rejects a null argument or a null list with a logged exception. Otherwise it keeps the
        /// driver's list as it stands.
        /// </summary>
        protected override void ReportProfiles(ReportProfilesArgs a_reportprofilesargs)
        {
            if (a_reportprofilesargs == null) { Log.WriteMessage("Null argument: a_reportprofilesargs"); throw new ArgumentNullException(); }
            if (a_reportprofilesargs.Profiles == null) { Log.WriteMessage("a_reportprofilesargs.Profiles is null"); throw new ArgumentException(); }

            m_arraylistProfiles = a_reportprofilesargs.Profiles;
        }

        protected override void ReportValues(ReportValuesArgs a_reportvaluesargs)
        {
            base.ReportValues(a_reportvaluesargs);

            // see if we need to adjust specific user interface items
            foreach (ValueItem valueitem in a_reportvaluesargs.ValueItems)
            {
                if (valueitem == null) { Log.WriteMessage("Non ValueItem was in a_reportvaluesargs.ValueItems"); throw new ArgumentException(); }

                switch (valueitem.ID)
                {
                    case "documenttype":
                        // Both accepted document types refresh the same controls, which read the
                        // radio buttons rather than this value. Any other value is only logged.
                        switch (valueitem.Value)
                        {
                            case "textwithgraphics":
                                UpdateDocumentTypeControls();
                                break;

                            case "photo":
                                UpdateDocumentTypeControls();
                                break;

                            default:
                                Log.WriteMessage("Unexpected documenttype: " + valueitem.Value);
                                break;
                        }
                        break;

                    // A resolution change alters the print-size estimate, so the readouts are
                    // recomputed.
                    case "imageresolutionx":
                        UpdateProperties();
                        break;

                    case "language":
                        m_strLanguage = valueitem.Value;
                        break;

                    // The check mark goes to the menu item whose text equals the reported display
                    // text, so matching is by text, not by index. If the localized menu texts
                    // differ from the value text, no item ends up checked.
                    case "unitsui":
                        foreach (MenuItem menuitem in m_driverimagebuttonRulers.ContextMenu.MenuItems)
                        {
                            menuitem.Checked = false;
                            if (menuitem.Text == valueitem.Text) menuitem.Checked = true;
                        }

                        m_strCurrentUnitText = valueitem.Text;
                        m_strCurrentUnitValue = valueitem.Value;
                        // The unit text and value are stored before UpdateProperties, which uses
                        // both.
                        UpdateProperties();
                        break;
                }
            }
        }

        /// <summary>
        /// The base runs first, then the image and all selections are cleared from the preview.
        /// </summary>
        protected override void UIDestroy()
        {
            // free previous image we were showing
            base.UIDestroy();
            m_driverpreviewcontrol.ClearImage();
            m_driverpreviewcontrol.ClearSelections();
        }

        /// <summary>
        /// Sets up the buttons for the UI mode, shows the Basic stage, and then shows the form. An
        /// unknown mode is logged and no form is shown.
        /// </summary>
        protected override void ShowForm()
        {
            switch (UIMode)
            {
                case "about":
                    m_aboutformsdsd.ShowForm(this);
                    m_aboutformsdsd.Refresh();
                    break;

                case "scan":
                    // contrary to what you'd expect, you can't enable the same button in more than once place at a time
                    m_driverbuttonScan.Visible = true;
                    m_driverbuttonOK.Visible = false;
                    // Each scan session starts with the two-sided option cleared.
                    m_drivercheckboxDuplexAdf.Checked = false;
                    this.CancelButton = m_driverbuttonCancel;
                    this.AcceptButton = m_driverbuttonScan;
                    // The default button is set before ShowStageBasic, which focuses it, and
                    // focused again after base.ShowForm once the form is visible.
                    m_buttonDefault = m_driverbuttonScan;

                    ShowStageBasic();

                    base.ShowForm();

                    m_buttonDefault.Focus();
                    break;

                // The setup modes show OK instead of Scan, so confirming saves the setup rather
                // than starting a scan.
                case "setup":
                case "setupeol":
                case "setupservice":
                    // contrary to what you'd expect, you can't enable the same button in more than once place at a time
                    m_driverbuttonScan.Visible = false;
                    m_driverbuttonOK.Visible = true;
                    this.CancelButton = m_driverbuttonCancel;
                    this.AcceptButton = m_driverbuttonOK;
                    m_buttonDefault = m_driverbuttonOK;

                    ShowStageBasic();

                    base.ShowForm();

                    m_buttonDefault.Focus();
                    break;

                default:
                    Log.WriteMessage("Unexpected UIMode: " + UIMode);
                    break;
            }
        }


        /// <summary>
        /// KeyPreview is on, so the form sees Delete before the focused control. A selection is
        /// deleted only when both delete buttons are enabled; both follow the same window count.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs a_keyeventargs)
        {
            base.OnKeyDown(a_keyeventargs);

            if (a_keyeventargs.KeyCode == Keys.Delete && m_driverimagebuttonWindowDelete.Enabled && m_driverimagebuttonWindowDeleteDocument.Enabled == true)
            {
                m_driverimagebuttonWindowDelete_Click(this, new System.EventArgs());
            }
        }

        #region event handlers

        /// <summary>
        /// Wired to the Closing event. It cancels every close and sends it down the Cancel path,
        /// whatever the connection state.
        /// </summary>
        private void MainForm_Closing(object a_objectSender, CancelEventArgs a_canceleventargs)
        {
            a_canceleventargs.Cancel = true;
            m_driverbuttonCancel_Click(a_objectSender, new System.EventArgs());
        }

        /// <summary>
        /// Every designer-wired SettingChanged event from the driver controls comes through here to
        /// the base SettingChanged.
        /// </summary>
        protected void MainForm_SettingChanged(object a_objectSender, SettingChangedEventArgs a_settingchangedeventargs)
        {
            SettingChanged(a_objectSender, a_settingchangedeventargs);
        }

        /// <summary>
        /// Builds the help path as &lt;assembly folder&gt;\help\&lt;language&gt;.chm and falls back
        /// to en_usa.chm. If neither file exists, it returns without showing anything. A null
        /// language joins as an empty string, giving "\help\.chm", which leads to the fallback.
        /// </summary>
        private void m_driverimagebuttonHelp_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            string szExecutingPath = Assembly.GetExecutingAssembly().Location;
            szExecutingPath = Path.GetDirectoryName(szExecutingPath);

            // loading .chm helps is easier than writing the web viewer and helper functions for many languages...
            string szHelpPath = szExecutingPath + @"\help\" + m_strLanguage + ".chm";
            if (File.Exists(szHelpPath) == false)
            {
                // Fall back to the US English help file.
                szHelpPath = szExecutingPath + @"\help\en_usa.chm";
                if (File.Exists(szHelpPath) == false)
                {
                    return;
                }
            }

            // Each screen has a help entry point.
            string szEntryPoint;
            // The basic panel opens the controls topic. Every other state opens the preview topic.
            if (m_panelBasic.Visible)
            {
                szEntryPoint = "Scan_Controls.htm";
            }
            else if (m_tabcontrolAdvanced.SelectedTab == m_drivertabpageOutput)
            {
                szEntryPoint = "scan_preview.htm";
            }
            else if (m_tabcontrolAdvanced.SelectedTab == m_drivertabpageEnhancementsColor)
            {
                szEntryPoint = "scan_preview.htm";
            }
            else
            {
                szEntryPoint = "scan_preview.htm";
            }

            Help.ShowHelp(this, szHelpPath, szEntryPoint);
            // Gives focus back to the default button after the help viewer opens.
            this.ActiveControl = m_buttonDefault;
        }

        /// <summary>
        /// True only when the photo button becomes checked by the user, not by a driver update.
        /// Unchecking it clears the flag.
        /// </summary>
        private void m_driverimageradiobuttonPhoto_CheckedChanged(object a_objectSender, System.EventArgs a_eventargs)
        {
            m_blUserSelectedPhoto = m_driverimageradiobuttonPhoto.Checked && !UpdatingFromDriver;
        }

        private void m_driverimageradiobuttonDocument_CheckedChanged(object a_objectSender, System.EventArgs a_eventargs)
        {
            m_blUserSelectedDocument = m_driverimageradiobuttonDocument.Checked && !UpdatingFromDriver;
        }

        /// <summary>
        /// Recomputes the readouts for the new selection. It then enables the rotate button of the
        /// visible document type only when the selection can flip and selections are shown.
        /// </summary>
        private void m_driverpreviewcontrol_SelectionChanged(object a_objectSender, SelectionChangedEventArgs a_selectionchangedeventargs)
        {
            // many things are related to the selected selection
            UpdateProperties();

            if (m_driverimageradiobuttonPhoto.Checked)
            {
                m_driverimagebuttonRotateSelection.Enabled = m_driverpreviewcontrol.CurrentSelectionCanFlip && m_driverpreviewcontrol.ShowSelections;
                m_driverimagebuttonRotateSelection.Refresh();
            }
            if (m_driverimageradiobuttonDocument.Checked)
            {
                m_driverimagebuttonRotateSelectionDocument.Enabled = m_driverpreviewcontrol.CurrentSelectionCanFlip && m_driverpreviewcontrol.ShowSelections;
                m_driverimagebuttonRotateSelectionDocument.Refresh();
            }
        }

        /// <summary>
        /// Opens a new about form each time, titled with this form's text, as a modal dialog that
        /// the using block disposes. It is separate from m_aboutformsdsd, which serves the "about"
        /// UI mode.
        /// </summary>
        private void m_driverimagebuttonAbout_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            using (AboutFormSdsd aboutform = new AboutFormSdsd(this.Text))
            {
                aboutform.ShowDialog((Form)this);
            }

            // Make sure the focus goes back to the default button.
            this.ActiveControl = m_buttonDefault;
        }

        /// <summary>
        /// In Preview with exactly one window, it asks the driver to move on, and Adjust appears
        /// when that task succeeds. With any other count it shows Adjust at once. In Adjust, any
        /// tab change asks the driver to go back, and Preview appears when that task succeeds.
        /// </summary>
        private void m_tabcontrolAdvanced_SelectedIndexChanged(object a_objectSender, System.EventArgs a_eventargs)
        {
            switch (m_stageCurrent)
            {
                case Stage.Preview:
                    if (m_iWindowCount == 1)
                    {
                        m_lTaskShowAdjust = RequestPreviewNext();
                    }
                    else
                    {
                        ShowStageAdjust();
                        m_lTaskShowAdjust = Velneto.LorsaTix.OS.XmlTaskInterface.Task.INVALID_TASK_ID;
                    }
                    break;

                case Stage.Adjust:
                    m_lTaskShowPreview = RequestPreviewBack();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the units menu at an offset of 8,8 inside the button.
        /// </summary>
        private void m_driverimagebuttonRulers_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            m_driverimagebuttonRulers.ContextMenu.Show(m_driverimagebuttonRulers, new Point(8, 8));
        }

        private void m_driverimagebuttonRotateSelection_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            m_driverpreviewcontrol.RotateSelection();
        }

        /// <summary>
        /// Both add buttons are wired here.
        /// </summary>
        private void m_imagedriverbuttonWindowAdd_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            WindowAdd();
        }

        private void m_driverimagebuttonWindowDelete_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            WindowDelete();
        }

        private void m_driverimagebuttonWindowDeleteDocument_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            WindowDelete();
        }

        /// <summary>
        /// Back from Preview or Adjust cancels the preview; Basic is shown when that task succeeds.
        /// Both cases record Preview as the last stage. From Basic it only logs.
        /// </summary>
        private void m_driverbuttonBack_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            switch (m_stageCurrent)
            {
                case Stage.Preview:
                    m_stageLast = Stage.Preview;
                    m_lTaskShowBasic = RequestPreviewCancel();
                    break;

                case Stage.Adjust:
                    m_stageLast = Stage.Preview;
                    m_lTaskShowBasic = RequestPreviewCancel();
                    break;

                default:
                    Log.WriteMessage("Can't go 'back' from stage: " + m_stageCurrent.ToString());
                    break;
            }
        }

        /// <summary>
        /// Wired to both the Preview and the Adjust buttons. From Basic it requests a preview and
        /// waits for the task. From Preview, a count of one or fewer requests the next step from
        /// the driver, while more windows show Adjust at once.
        /// </summary>
        private void m_driverbuttonNext_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            switch (m_stageCurrent)
            {
                case Stage.Basic:
                    m_stageLast = Stage.Basic;
                    m_lTaskShowPreview = RequestPreview(true, "(none)");
                    break;

                case Stage.Preview:
                    m_stageLast = Stage.Preview;
                    if (m_iWindowCount <= 1)
                    {
                        m_lTaskShowAdjust = RequestPreviewNext();
                    }
                    else
                    {
                        ShowStageAdjust();
                        m_lTaskShowAdjust = Velneto.LorsaTix.OS.XmlTaskInterface.Task.INVALID_TASK_ID;
                    }
                    break;

                default:
                    Log.WriteMessage("Can't go 'next' from stage: " + m_stageCurrent.ToString());
                    break;
            }
        }

        /// <summary>
        /// The returned task id goes into the Basic slot, so the window returns to the Basic stage
        /// once the scan task succeeds.
        /// </summary>
        private void m_driverbuttonScan_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            m_lTaskShowBasic = RequestScan();
        }

        /// <summary>
        /// No task id is kept, so the stage does not change after OK.
        /// </summary>
        private void m_driverbuttonOK_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            RequestOK();
        }

        private void m_driverbuttonCancel_Click(object a_objectSender, System.EventArgs a_eventargs)
        {
            RequestCancel();
        }

        #endregion

        #region stage functionality

        /// <summary>
        /// Layout is suspended while many controls change, to avoid repeated relayouts. Zoom goes
        /// back to 1, the selection tools and rulers are disabled, the preview is cleared and
        /// disabled, Back is disabled, and only the Preview button is shown.
        /// </summary>
        private void ShowStageBasic()
        {
            this.SuspendAllLayouts(this);
            m_panelBasic.Visible = true;
            m_tabcontrolAdvanced.Visible = false;

            m_driverpreviewcontrol.ZoomLevel = 1;
            m_trackbarZoom.Value = 1;
            m_trackbarZoom.Enabled = false;
            m_pictureboxZoomIn.Enabled = false;
            m_pictureboxZoomOut.Enabled = false;

            m_driverimagebuttonWindowDelete.Enabled = false;
            m_driverimagebuttonRotateSelection.Enabled = false;
            m_driverimagebuttonWindowDeleteDocument.Enabled = false;
            m_driverimagebuttonRotateSelectionDocument.Enabled = false;
            m_driverimagebuttonRulers.Enabled = false;

            m_driverpreviewcontrol.ClearImage();
            m_driverpreviewcontrol.ShowSelections = false;
            m_driverpreviewcontrol.Enabled = false;

            m_driverbuttonBack.Enabled = false;
            m_driverbuttonPreview.Visible = true;
            m_driverbuttonAdjust.Visible = false;

            m_stageCurrent = Stage.Basic;

            // m_buttonDefault is null until ShowForm sets it, so the focus step is skipped in that
            // case.
            if (m_buttonDefault != null)
            {
                this.ActiveControl = m_buttonDefault; // fallback focus
                m_buttonDefault.Focus();
            }
            this.ResumeAllLayouts(this);
        }

        /// <summary>
        /// Makes sure the Output tab exists, then removes the adjustment tabs and adds one back:
        /// more than one window adds the enhancements tab, and one or fewer adds the color
        /// adjustments tab. The bitonal tab is not added back here.
        /// </summary>
        private void ShowStagePreview()
        {
            this.SuspendAllLayouts(this);

            if (!m_tabcontrolAdvanced.TabPages.Contains(m_drivertabpageOutput))
            {
                m_tabcontrolAdvanced.TabPages.Add(m_drivertabpageOutput);
            }
            m_drivergroupboxSelectDocument.Enabled = true;
            m_drivergroupboxSelectPhotos.Enabled = true;

            m_tabcontrolAdvanced.TabPages.Remove(m_drivertabpageEnhancementsColor);
            m_tabcontrolAdvanced.TabPages.Remove(m_drivertabpageAdjustmentsBitonal);
            m_tabcontrolAdvanced.TabPages.Remove(m_drivertabpageAdjustmentsColor);
            m_tabcontrolAdvanced.TabPages.Remove(m_drivertabpageEnhancementsColor);
            if (m_iWindowCount > 1)
            {
                m_tabcontrolAdvanced.TabPages.Add(m_drivertabpageEnhancementsColor);
            }
            else
            {
                m_tabcontrolAdvanced.TabPages.Add(m_drivertabpageAdjustmentsColor);
            }

            m_driverpreviewcontrol.ZoomLevel = 1;
            m_trackbarZoom.Value = 1;
            // Returning from Adjust restores the remembered tab, and coming from Basic selects
            // Output. For any other last stage the selection is left as it is.
            switch(m_stageLast)
            {
                case Stage.Adjust:
                    m_tabcontrolAdvanced.SelectedTab = m_tabpageLast;
                    break;

                case Stage.Basic:
                    m_tabcontrolAdvanced.SelectedTab = m_drivertabpageOutput;
                    break;
            }
            m_trackbarZoom.Enabled = true;
            m_pictureboxZoomIn.Enabled = true;
            m_pictureboxZoomOut.Enabled = true;

            // Delete needs more than one window. Rotate follows only CanFlip here, because
            // selections are switched on a few lines below.
            m_driverimagebuttonWindowDelete.Enabled = m_iWindowCount > 1;
            m_driverimagebuttonRotateSelection.Enabled = m_driverpreviewcontrol.CurrentSelectionCanFlip;
            m_driverimagebuttonWindowDeleteDocument.Enabled = m_iWindowCount > 1;
            m_driverimagebuttonRotateSelectionDocument.Enabled = m_driverpreviewcontrol.CurrentSelectionCanFlip;
            m_driverimagebuttonRulers.Enabled = true;

            m_driverpreviewcontrol.Enabled = true;
            m_driverpreviewcontrol.ShowSelections = true;
            m_panelBasic.Visible = false;
            m_tabcontrolAdvanced.Visible = true;

            m_driverbuttonBack.Enabled = true;
            m_driverbuttonPreview.Visible = false;
            m_driverbuttonAdjust.Visible = false;

            // The stage is set before UpdateProperties, which branches on it.
            m_stageCurrent = Stage.Preview;

            UpdateProperties();
            if (m_buttonDefault != null)
            {
                this.ActiveControl = m_buttonDefault; // fallback focus
                m_buttonDefault.Focus();
            }
            this.ResumeAllLayouts(this);
        }

        /// <summary>
        /// Remembers the tab in use first, so Preview can restore it. One window shows the color
        /// adjustments tab and more windows show the enhancements tab; the tab is selected only
        /// when it has just been added.
        /// </summary>
        private void ShowStageAdjust()
        {
            this.SuspendAllLayouts(this);

            m_tabpageLast = m_tabcontrolAdvanced.SelectedTab;
            if (m_iWindowCount == 1)
            {
                m_tabcontrolAdvanced.TabPages.Remove(m_drivertabpageAdjustmentsBitonal);
                m_tabcontrolAdvanced.TabPages.Remove(m_drivertabpageEnhancementsColor);
                if (!m_tabcontrolAdvanced.TabPages.Contains(m_drivertabpageAdjustmentsColor))
                {
                    m_tabcontrolAdvanced.TabPages.Add(m_drivertabpageAdjustmentsColor);
                    m_tabcontrolAdvanced.SelectedTab = m_drivertabpageAdjustmentsColor;
                }
            }
            else
            {
                m_tabcontrolAdvanced.TabPages.Remove(m_drivertabpageAdjustmentsBitonal);
                m_tabcontrolAdvanced.TabPages.Remove(m_drivertabpageAdjustmentsColor);
                if (!m_tabcontrolAdvanced.TabPages.Contains(m_drivertabpageEnhancementsColor))
                {
                    m_tabcontrolAdvanced.TabPages.Add(m_drivertabpageEnhancementsColor);
                    m_tabcontrolAdvanced.SelectedTab = m_drivertabpageEnhancementsColor;
                }
            }

            // The selection group boxes are disabled, so crop mode and windows cannot be changed
            // in Adjust.
            m_drivergroupboxSelectDocument.Enabled = false;
            m_drivergroupboxSelectPhotos.Enabled = false;

            m_driverbuttonBack.Enabled = true;
            m_driverbuttonPreview.Visible = false;

            // Set before UpdateProperties, so the size readout switches to the scanned image's
            // dimensions.
            m_stageCurrent = Stage.Adjust;

            UpdateProperties();
            if (m_buttonDefault != null)
            {
                m_buttonDefault.Focus();
            }
            this.ResumeAllLayouts(this);
        }

        #endregion


        /// <summary>
        /// Maps the clicked menu index to "inches" or "centimeters" and sends it as "unitsui".
        /// Check marks and unit text change only when the driver reports the value back. Any other
        /// index is logged and nothing is sent.
        /// </summary>
        private void UnitsChanged(object a_objectSender, System.EventArgs a_eventargs)
        {
            MenuItem itemSender = a_objectSender as MenuItem;
            if (itemSender != null
                && m_driverimagebuttonRulers.ContextMenu != null
                && m_driverimagebuttonRulers.ContextMenu.MenuItems != null)
            {
                string szSettingValue = null;
                switch(itemSender.Index)
                {
                    case 0:
                        szSettingValue = "inches";
                        break;

                    case 1:
                        szSettingValue = "centimeters";
                        break;

                    default:
                        Velneto.LorsaTix.OS.Logging.Log.WriteMessage("Unexpected index for Units menu: " + itemSender.Index);
                        break;
                }
                if (szSettingValue != null)
                {
                    SettingChanged(this, new SettingChangedEventArgs("unitsui", szSettingValue));
                }
            }
        }

        /// <summary>
        /// Keeps the preview at the fixed gaps from the form edges. The tab control reuses the
        /// height gap so it lines up with the preview and leaves room for the button strip.
        /// </summary>
        private void MainForm_Layout(object a_objectSender, LayoutEventArgs a_layouteventargs)
        {
            // resize the viewer control as needed
            m_driverpreviewcontrol.Size = new Size(this.Width - m_iPreviewWidthDelta, this.Height - m_iPreviewHeightDelta);

            // make the tab control more compact
            m_tabcontrolAdvanced.Height = this.Height - m_iPreviewHeightDelta; // leave space for the twain gui buttons
        }

        /// <summary>
        /// Closing the about form in "about" mode ends the session with a cancel request.
        /// </summary>
        private void m_aboutformsdsd_CloseEvent()
        {
            RequestCancel();
        }

        /// <summary>
        /// Asks the driver to stop the scan in progress.
        /// </summary>
        private void m_scanningform_CancelEvent()
        {
            RequestScanCancel();
        }

        /// <summary>
        /// Shows either the document or the photo panels, enables the two-sided option only for
        /// documents, and picks the sample picture from the checked color or grayscale button. If
        /// neither type is checked, it only logs.
        /// </summary>
        private void UpdateDocumentTypeControls()
        {
            if (m_driverimageradiobuttonDocument.Checked)
            {
                m_drivergroupboxSelectDocument.Visible = true;
                m_drivergroupboxSelectPhotos.Visible = false;

                m_panelScanAsDocument.Visible = true;
                m_panelScanAsPhotos.Visible = false;

                m_drivercheckboxDuplexAdf.Enabled = true;

                m_driverlabelBitonal.Visible = true;
                m_driverlabelGrayscalePhoto.Visible = false;

                if (m_driverimageradiobuttonGrayscaleDocument.Checked)
                {
                    pictureBox1.Image = Resources.DocumentsGrayscale;
                }
                else
                {
                    pictureBox1.Image = Resources.DocumentsColor;
                }
            }
            else if (m_driverimageradiobuttonPhoto.Checked)
            {
                m_drivergroupboxSelectDocument.Visible = false;
                m_drivergroupboxSelectPhotos.Visible = true;

                m_panelScanAsDocument.Visible = false;
                m_panelScanAsPhotos.Visible = true;

                m_drivercheckboxDuplexAdf.Enabled = false;

                m_driverlabelBitonal.Visible = false;
                m_driverlabelGrayscalePhoto.Visible = true;

                if (m_driverimageradiobuttonGrayscalePhoto.Checked)
                {
                    pictureBox1.Image = Resources.PictureGray;
                }
                else
                {
                    pictureBox1.Image = Resources.PictureColor;
                }
            }
            else { Log.WriteMessage("Neither document or photo are selected"); }
        }

        /// <summary>
        /// In Adjust, with an image present, the size comes from the image's pixel size and its own
        /// horizontal and vertical resolution, converted to the current unit. Otherwise it uses the
        /// current selection's size. The print-size estimate then uses the chosen resolution.
        /// </summary>
        private void UpdateProperties()
        {
            double dWidth;
            double dHeight;

            if (m_stageCurrent == Stage.Adjust && m_driverpreviewcontrol.Image != null)
            {
                dWidth = Velneto.LorsaTix.OS.Units.Convert(Velneto.LorsaTix.OS.Units.Unit.Pixels, Velneto.LorsaTix.OS.Units.UnitFromName(m_strCurrentUnitValue), m_driverpreviewcontrol.Image.Width, m_driverpreviewcontrol.Image.HorizontalResolution);
                dHeight = Velneto.LorsaTix.OS.Units.Convert(Velneto.LorsaTix.OS.Units.Unit.Pixels, Velneto.LorsaTix.OS.Units.UnitFromName(m_strCurrentUnitValue), m_driverpreviewcontrol.Image.Height, m_driverpreviewcontrol.Image.VerticalResolution);
            }
            else
            {
                dWidth = m_driverpreviewcontrol.CurrentSelectionWidth;
                dHeight = m_driverpreviewcontrol.CurrentSelectionHeight;
            }

            // "F" formats with the culture's default number of decimals. With two decimals and
            // unit text "in", 8.5 and 11 read "8.50 x 11.00 in".
            string szText = dWidth.ToString("F") + " x " + dHeight.ToString("F") + " " + m_strCurrentUnitText;
            // Rewrites and repaints the label only when the text has changed.
            if (m_labelDimensions.Text != szText)
            {
                m_labelDimensions.Text = szText;
                m_labelDimensions.Refresh();
            }

            // The resolution is parsed from the drop-down text, so empty or non-numeric text
            // throws FormatException. The unit passed here comes from the preview control, not
            // from the unit value stored from the driver.
            MaxPrintSize maxprintsize = MaxPrintSize.FromScanSize(dWidth, dHeight, m_driverpreviewcontrol.Unit, Convert.ToDouble(m_driverdroplistResolution.Text));
            // A zero maximum in either direction hides the print-size readout and shows the
            // too-small message instead.
            if (maxprintsize.MaxHeight == 0 || maxprintsize.MaxWidth == 0)
            {
                m_driverlabelPrintSize.Visible = false;
                m_labelPrintSize.Visible = false;

                m_driverlabelNoQualityPrints.Visible = true;
            }
            else
            {
                m_driverlabelPrintSize.Visible = true;
                m_labelPrintSize.Visible = true;

                m_driverlabelNoQualityPrints.Visible = false;
                szText = maxprintsize.MaxWidth.ToString("F") + " x " + maxprintsize.MaxHeight.ToString("F") + " " + m_strCurrentUnitText;
                if (m_labelPrintSize.Text != szText)
                {
                    m_labelPrintSize.Text = szText;
                    m_labelPrintSize.Refresh();
                }
            }
        }

        /// <summary>
        /// The trackbar value goes straight to ZoomLevel, within the range of 1 to 32 set in the
        /// constructor.
        /// </summary>
        private void m_trackbarZoom_Scroll(object a_objectSender, System.EventArgs a_eventargs)
        {
            m_driverpreviewcontrol.ZoomLevel = m_trackbarZoom.Value;
        }

        /// <summary>
        /// Creates and places every control, sets the driver bindings through SettingName,
        /// LabelName and the ValueFor values, and wires the events. Several controls share a
        /// position (the photo and document group boxes, the scan-as panels, and the contrast and
        /// threshold rows), and code toggles their visibility. Both the Preview and the Adjust
        /// buttons are wired to the Next handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.m_driverlabelResolution = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverdroplistResolution = new Velneto.LorsaTix.UI.DriverForms.DriverDropList();
            this.m_tabcontrolAdvanced = new System.Windows.Forms.TabControl();
            this.m_drivertabpageOutput = new Velneto.LorsaTix.UI.DriverForms.DriverTabPage();
            this.m_drivergroupboxProperties = new Velneto.LorsaTix.UI.DriverForms.DriverGroupBox();
            this.m_driverlabelNoQualityPrints = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_labelDimensions = new System.Windows.Forms.Label();
            this.m_driverlabelDimensions = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelDPI = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelPrintSize = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_labelPrintSize = new System.Windows.Forms.Label();
            this.m_drivergroupboxSelectPhotos = new Velneto.LorsaTix.UI.DriverForms.DriverGroupBox();
            this.m_driverimagebuttonWindowAdd = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_driverdroplistNewWindowSizePhotos = new Velneto.LorsaTix.UI.DriverForms.DriverDropList();
            this.m_driverradiobuttonAutoDetectPhotos = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_driverradiobuttonManualSelectPhotos = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_driverlabelNewWindowSizePhotos = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverimagebuttonWindowDelete = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_driverimagebuttonRotateSelection = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_drivergroupboxSelectDocument = new Velneto.LorsaTix.UI.DriverForms.DriverGroupBox();
            this.m_driverimagebuttonWindowAddDocument = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_driverdroplistNewWindowSizeDocument = new Velneto.LorsaTix.UI.DriverForms.DriverDropList();
            this.m_driverimagebuttonWindowDeleteDocument = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_driverimagebuttonRotateSelectionDocument = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_driverradioruttonAutoDetectDocument = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_driverradiobuttonManualSelectDocument = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_driverlabelNewWindowSizeDocument = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_drivertabpageEnhancementsColor = new Velneto.LorsaTix.UI.DriverForms.DriverTabPage();
            this.m_driverlabelSharpenLevel = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverdroplistSharpenLevel = new Velneto.LorsaTix.UI.DriverForms.DriverDropList();
            this.m_driverlabelEnhancementsColor = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_drivertabpageAdjustmentsColor = new Velneto.LorsaTix.UI.DriverForms.DriverTabPage();
            this.m_driverlabelAdjustmentsColor = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelAdjSharpenLevel = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverdroplistAdjSharpenLevel = new Velneto.LorsaTix.UI.DriverForms.DriverDropList();
            this.m_drivertabpageAdjustmentsBitonal = new Velneto.LorsaTix.UI.DriverForms.DriverTabPage();
            this.m_pictureboxInvertColors = new System.Windows.Forms.PictureBox();
            this.m_drivercheckboxInvertColors = new Velneto.LorsaTix.UI.DriverForms.DriverCheckBox();
            this.m_drivercheckboxAutoBinarization = new Velneto.LorsaTix.UI.DriverForms.DriverCheckBox();
            this.m_driverlabelAdjustmentsBitonal = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelContrast = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelThreshold = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_drivertrackbarContrast = new Velneto.LorsaTix.UI.DriverForms.DriverTrackBar();
            this.m_driverlabelBinarizationContrastMax = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelBinarizationContrastMin = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_drivertextboxContrast = new Velneto.LorsaTix.UI.DriverForms.DriverTextBox();
            this.m_drivertrackbarThreshold = new Velneto.LorsaTix.UI.DriverForms.DriverTrackBar();
            this.m_driverlabelBinarizationThresholdMax = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelBinarizationThresholdMin = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_drivertextboxThreshold = new Velneto.LorsaTix.UI.DriverForms.DriverTextBox();
            this.m_driverbuttonScan = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_driverbuttonCancel = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_driverbuttonBack = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_driverimagebuttonHelp = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_driverimagebuttonAbout = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_driverimagebuttonRulers = new Velneto.LorsaTix.UI.DriverForms.DriverImageButton();
            this.m_driverbuttonOK = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_panelBasic = new System.Windows.Forms.Panel();
            this.m_driverlabelColor = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_driverlabelScanWhat = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelBitonal = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelScanAs = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_panelScanWhat = new System.Windows.Forms.Panel();
            this.m_drivercheckboxDuplexAdf = new Velneto.LorsaTix.UI.DriverForms.DriverCheckBox();
            this.m_driverlabelDocument = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverlabelPhoto = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_driverimageradiobuttonPhoto = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_driverimageradiobuttonDocument = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_driverlabelGrayscalePhoto = new Velneto.LorsaTix.UI.DriverForms.DriverLabel();
            this.m_panelScanAsPhotos = new System.Windows.Forms.Panel();
            this.m_driverimageradiobuttonColorPhoto = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_driverimageradiobuttonGrayscalePhoto = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_panelScanAsDocument = new System.Windows.Forms.Panel();
            this.m_driverimageradiobuttonColorDocument = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_driverimageradiobuttonGrayscaleDocument = new Velneto.LorsaTix.UI.DriverForms.DriverRadioButton();
            this.m_labelSeparatorMain = new System.Windows.Forms.Label();
            this.m_driverbuttonPreview = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_driverbuttonAdjust = new Velneto.LorsaTix.UI.DriverForms.DriverButton();
            this.m_driverpreviewcontrol = new Velneto.LorsaTix.UI.DriverForms.DriverPreviewControl();
            this.m_trackbarZoom = new System.Windows.Forms.TrackBar();
            this.m_pictureboxZoomOut = new System.Windows.Forms.PictureBox();
            this.m_pictureboxZoomIn = new System.Windows.Forms.PictureBox();
            this.m_panelButtons = new System.Windows.Forms.Panel();
            this.m_tabcontrolAdvanced.SuspendLayout();
            this.m_drivertabpageOutput.SuspendLayout();
            this.m_drivergroupboxProperties.SuspendLayout();
            this.m_drivergroupboxSelectPhotos.SuspendLayout();
            this.m_drivergroupboxSelectDocument.SuspendLayout();
            this.m_drivertabpageEnhancementsColor.SuspendLayout();
            this.m_drivertabpageAdjustmentsColor.SuspendLayout();
            this.m_drivertabpageAdjustmentsBitonal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureboxInvertColors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_drivertrackbarContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_drivertrackbarThreshold)).BeginInit();
            this.m_panelBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.m_panelScanWhat.SuspendLayout();
            this.m_panelScanAsPhotos.SuspendLayout();
            this.m_panelScanAsDocument.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_trackbarZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureboxZoomOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureboxZoomIn)).BeginInit();
            this.m_panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_driverlabelResolution
            // 
            this.m_driverlabelResolution.Access = null;
            this.m_driverlabelResolution.LabelName = "imageresolutionx";
            this.m_driverlabelResolution.Location = new System.Drawing.Point(8, 20);
            this.m_driverlabelResolution.Name = "m_driverlabelResolution";
            this.m_driverlabelResolution.SettingName = "imageresolutionx";
            this.m_driverlabelResolution.Size = new System.Drawing.Size(308, 16);
            this.m_driverlabelResolution.TabIndex = 0;
            this.m_driverlabelResolution.Text = "Resolution:";
            // 
            // m_driverdroplistResolution
            // 
            this.m_driverdroplistResolution.Access = null;
            this.m_driverdroplistResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_driverdroplistResolution.Location = new System.Drawing.Point(8, 36);
            this.m_driverdroplistResolution.Name = "m_driverdroplistResolution";
            this.m_driverdroplistResolution.SettingName = "imageresolutionx";
            this.m_driverdroplistResolution.Size = new System.Drawing.Size(64, 21);
            this.m_driverdroplistResolution.TabIndex = 1;
            this.m_driverdroplistResolution.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_tabcontrolAdvanced
            // 
            this.m_tabcontrolAdvanced.Controls.Add(this.m_drivertabpageOutput);
            this.m_tabcontrolAdvanced.Controls.Add(this.m_drivertabpageEnhancementsColor);
            this.m_tabcontrolAdvanced.Controls.Add(this.m_drivertabpageAdjustmentsColor);
            this.m_tabcontrolAdvanced.Controls.Add(this.m_drivertabpageAdjustmentsBitonal);
            this.m_tabcontrolAdvanced.Location = new System.Drawing.Point(12, 32);
            this.m_tabcontrolAdvanced.Name = "m_tabcontrolAdvanced";
            this.m_tabcontrolAdvanced.SelectedIndex = 0;
            this.m_tabcontrolAdvanced.Size = new System.Drawing.Size(344, 429);
            this.m_tabcontrolAdvanced.TabIndex = 5;
            this.m_tabcontrolAdvanced.SelectedIndexChanged += new System.EventHandler(this.m_tabcontrolAdvanced_SelectedIndexChanged);
            // 
            // m_drivertabpageOutput
            // 
            this.m_drivertabpageOutput.Access = null;
            this.m_drivertabpageOutput.BackColor = System.Drawing.Color.White;
            this.m_drivertabpageOutput.Controls.Add(this.m_drivergroupboxProperties);
            this.m_drivertabpageOutput.Controls.Add(this.m_drivergroupboxSelectPhotos);
            this.m_drivertabpageOutput.Controls.Add(this.m_drivergroupboxSelectDocument);
            this.m_drivertabpageOutput.HelpContext = null;
            this.m_drivertabpageOutput.LabelName = "output_tab";
            this.m_drivertabpageOutput.Location = new System.Drawing.Point(4, 22);
            this.m_drivertabpageOutput.Name = "m_drivertabpageOutput";
            this.m_drivertabpageOutput.SettingName = null;
            this.m_drivertabpageOutput.Size = new System.Drawing.Size(336, 403);
            this.m_drivertabpageOutput.TabIndex = 0;
            this.m_drivertabpageOutput.Text = "Output";
            // 
            // m_drivergroupboxProperties
            // 
            this.m_drivergroupboxProperties.Access = null;
            this.m_drivergroupboxProperties.Controls.Add(this.m_driverlabelNoQualityPrints);
            this.m_drivergroupboxProperties.Controls.Add(this.m_labelDimensions);
            this.m_drivergroupboxProperties.Controls.Add(this.m_driverlabelDimensions);
            this.m_drivergroupboxProperties.Controls.Add(this.m_driverdroplistResolution);
            this.m_drivergroupboxProperties.Controls.Add(this.m_driverlabelResolution);
            this.m_drivergroupboxProperties.Controls.Add(this.m_driverlabelDPI);
            this.m_drivergroupboxProperties.Controls.Add(this.m_driverlabelPrintSize);
            this.m_drivergroupboxProperties.Controls.Add(this.m_labelPrintSize);
            this.m_drivergroupboxProperties.LabelName = "properties";
            this.m_drivergroupboxProperties.Location = new System.Drawing.Point(8, 180);
            this.m_drivergroupboxProperties.Name = "m_drivergroupboxProperties";
            this.m_drivergroupboxProperties.SettingName = null;
            this.m_drivergroupboxProperties.Size = new System.Drawing.Size(320, 155);
            this.m_drivergroupboxProperties.TabIndex = 4;
            this.m_drivergroupboxProperties.TabStop = false;
            this.m_drivergroupboxProperties.Text = "Properties";
            // 
            // m_driverlabelNoQualityPrints
            // 
            this.m_driverlabelNoQualityPrints.Access = null;
            this.m_driverlabelNoQualityPrints.LabelName = "noqualityprints";
            this.m_driverlabelNoQualityPrints.Location = new System.Drawing.Point(7, 116);
            this.m_driverlabelNoQualityPrints.Name = "m_driverlabelNoQualityPrints";
            this.m_driverlabelNoQualityPrints.SettingName = null;
            this.m_driverlabelNoQualityPrints.Size = new System.Drawing.Size(307, 32);
            this.m_driverlabelNoQualityPrints.TabIndex = 4;
            this.m_driverlabelNoQualityPrints.Text = "Resolution and crop size are too small for quality prints";
            // 
            // m_labelDimensions
            // 
            this.m_labelDimensions.Location = new System.Drawing.Point(208, 72);
            this.m_labelDimensions.Name = "m_labelDimensions";
            this.m_labelDimensions.Size = new System.Drawing.Size(108, 32);
            this.m_labelDimensions.TabIndex = 1;
            this.m_labelDimensions.Text = "W x H units";
            // 
            // m_driverlabelDimensions
            // 
            this.m_driverlabelDimensions.Access = null;
            this.m_driverlabelDimensions.LabelName = "size";
            this.m_driverlabelDimensions.Location = new System.Drawing.Point(8, 72);
            this.m_driverlabelDimensions.Name = "m_driverlabelDimensions";
            this.m_driverlabelDimensions.SettingName = null;
            this.m_driverlabelDimensions.Size = new System.Drawing.Size(200, 16);
            this.m_driverlabelDimensions.TabIndex = 0;
            this.m_driverlabelDimensions.Text = "Size:";
            // 
            // m_driverlabelDPI
            // 
            this.m_driverlabelDPI.Access = null;
            this.m_driverlabelDPI.LabelName = "dpi";
            this.m_driverlabelDPI.Location = new System.Drawing.Point(76, 40);
            this.m_driverlabelDPI.Name = "m_driverlabelDPI";
            this.m_driverlabelDPI.SettingName = "imageresolutionx";
            this.m_driverlabelDPI.Size = new System.Drawing.Size(240, 16);
            this.m_driverlabelDPI.TabIndex = 2;
            this.m_driverlabelDPI.Text = "dpi";
            // 
            // m_driverlabelPrintSize
            // 
            this.m_driverlabelPrintSize.Access = null;
            this.m_driverlabelPrintSize.LabelName = "printsize";
            this.m_driverlabelPrintSize.Location = new System.Drawing.Point(8, 116);
            this.m_driverlabelPrintSize.Name = "m_driverlabelPrintSize";
            this.m_driverlabelPrintSize.SettingName = null;
            this.m_driverlabelPrintSize.Size = new System.Drawing.Size(200, 16);
            this.m_driverlabelPrintSize.TabIndex = 2;
            this.m_driverlabelPrintSize.Text = "Quality prints up to:";
            // 
            // m_labelPrintSize
            // 
            this.m_labelPrintSize.Location = new System.Drawing.Point(208, 116);
            this.m_labelPrintSize.Name = "m_labelPrintSize";
            this.m_labelPrintSize.Size = new System.Drawing.Size(108, 32);
            this.m_labelPrintSize.TabIndex = 3;
            this.m_labelPrintSize.Text = "W x H units";
            // 
            // m_drivergroupboxSelectPhotos
            // 
            this.m_drivergroupboxSelectPhotos.Access = null;
            this.m_drivergroupboxSelectPhotos.Controls.Add(this.m_driverimagebuttonWindowAdd);
            this.m_drivergroupboxSelectPhotos.Controls.Add(this.m_driverdroplistNewWindowSizePhotos);
            this.m_drivergroupboxSelectPhotos.Controls.Add(this.m_driverradiobuttonAutoDetectPhotos);
            this.m_drivergroupboxSelectPhotos.Controls.Add(this.m_driverradiobuttonManualSelectPhotos);
            this.m_drivergroupboxSelectPhotos.Controls.Add(this.m_driverlabelNewWindowSizePhotos);
            this.m_drivergroupboxSelectPhotos.Controls.Add(this.m_driverimagebuttonWindowDelete);
            this.m_drivergroupboxSelectPhotos.Controls.Add(this.m_driverimagebuttonRotateSelection);
            this.m_drivergroupboxSelectPhotos.LabelName = "enum_documenttype_photo";
            this.m_drivergroupboxSelectPhotos.Location = new System.Drawing.Point(8, 8);
            this.m_drivergroupboxSelectPhotos.Name = "m_drivergroupboxSelectPhotos";
            this.m_drivergroupboxSelectPhotos.SettingName = "";
            this.m_drivergroupboxSelectPhotos.Size = new System.Drawing.Size(320, 166);
            this.m_drivergroupboxSelectPhotos.TabIndex = 3;
            this.m_drivergroupboxSelectPhotos.TabStop = false;
            this.m_drivergroupboxSelectPhotos.Text = "Pictures";
            // 
            // m_driverimagebuttonWindowAdd
            // 
            this.m_driverimagebuttonWindowAdd.Access = null;
            this.m_driverimagebuttonWindowAdd.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxUp;
            this.m_driverimagebuttonWindowAdd.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxDs;
            this.m_driverimagebuttonWindowAdd.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxDn;
            this.m_driverimagebuttonWindowAdd.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxUp;
            this.m_driverimagebuttonWindowAdd.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxUp;
            this.m_driverimagebuttonWindowAdd.Location = new System.Drawing.Point(43, 135);
            this.m_driverimagebuttonWindowAdd.Name = "m_driverimagebuttonWindowAdd";
            this.m_driverimagebuttonWindowAdd.SettingName = "newwindowsize";
            this.m_driverimagebuttonWindowAdd.Size = new System.Drawing.Size(25, 24);
            this.m_driverimagebuttonWindowAdd.TabIndex = 4;
            this.m_driverimagebuttonWindowAdd.TabStop = false;
            this.m_driverimagebuttonWindowAdd.ToolTipName = "tooltip_windowadd";
            this.m_driverimagebuttonWindowAdd.Click += new System.EventHandler(this.m_imagedriverbuttonWindowAdd_Click);
            // 
            // m_driverdroplistNewWindowSizePhotos
            // 
            this.m_driverdroplistNewWindowSizePhotos.Access = null;
            this.m_driverdroplistNewWindowSizePhotos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_driverdroplistNewWindowSizePhotos.Enabled = false;
            this.m_driverdroplistNewWindowSizePhotos.Items.AddRange(new object[] {
            "Free form",
            "Letter - 8.5\" X 11\"",
            "Legal - 8.5\" X 14\""});
            this.m_driverdroplistNewWindowSizePhotos.Location = new System.Drawing.Point(8, 108);
            this.m_driverdroplistNewWindowSizePhotos.Name = "m_driverdroplistNewWindowSizePhotos";
            this.m_driverdroplistNewWindowSizePhotos.SettingName = "newwindowsize";
            this.m_driverdroplistNewWindowSizePhotos.Size = new System.Drawing.Size(176, 21);
            this.m_driverdroplistNewWindowSizePhotos.TabIndex = 3;
            this.m_driverdroplistNewWindowSizePhotos.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverradiobuttonAutoDetectPhotos
            // 
            this.m_driverradiobuttonAutoDetectPhotos.Access = null;
            this.m_driverradiobuttonAutoDetectPhotos.BackColor = System.Drawing.Color.Transparent;
            this.m_driverradiobuttonAutoDetectPhotos.Checked = true;
            this.m_driverradiobuttonAutoDetectPhotos.LabelName = "autodetect_photos";
            this.m_driverradiobuttonAutoDetectPhotos.Location = new System.Drawing.Point(8, 20);
            this.m_driverradiobuttonAutoDetectPhotos.Name = "m_driverradiobuttonAutoDetectPhotos";
            this.m_driverradiobuttonAutoDetectPhotos.SettingName = "imagecroppingmode";
            this.m_driverradiobuttonAutoDetectPhotos.Size = new System.Drawing.Size(307, 32);
            this.m_driverradiobuttonAutoDetectPhotos.TabIndex = 0;
            this.m_driverradiobuttonAutoDetectPhotos.TabStop = true;
            this.m_driverradiobuttonAutoDetectPhotos.Text = "Automatically detect multiple pictures";
            this.m_driverradiobuttonAutoDetectPhotos.UseVisualStyleBackColor = true;
            this.m_driverradiobuttonAutoDetectPhotos.ValueForChecked = "multipleaggressive";
            this.m_driverradiobuttonAutoDetectPhotos.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverradiobuttonManualSelectPhotos
            // 
            this.m_driverradiobuttonManualSelectPhotos.Access = null;
            this.m_driverradiobuttonManualSelectPhotos.BackColor = System.Drawing.Color.Transparent;
            this.m_driverradiobuttonManualSelectPhotos.LabelName = "manualselect_photos";
            this.m_driverradiobuttonManualSelectPhotos.Location = new System.Drawing.Point(8, 56);
            this.m_driverradiobuttonManualSelectPhotos.Name = "m_driverradiobuttonManualSelectPhotos";
            this.m_driverradiobuttonManualSelectPhotos.SettingName = "imagecroppingmode";
            this.m_driverradiobuttonManualSelectPhotos.Size = new System.Drawing.Size(308, 32);
            this.m_driverradiobuttonManualSelectPhotos.TabIndex = 1;
            this.m_driverradiobuttonManualSelectPhotos.Text = "Manually select pictures";
            this.m_driverradiobuttonManualSelectPhotos.UseVisualStyleBackColor = true;
            this.m_driverradiobuttonManualSelectPhotos.ValueForChecked = "fixed";
            this.m_driverradiobuttonManualSelectPhotos.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverlabelNewWindowSizePhotos
            // 
            this.m_driverlabelNewWindowSizePhotos.Access = null;
            this.m_driverlabelNewWindowSizePhotos.LabelName = "newwindowsize";
            this.m_driverlabelNewWindowSizePhotos.Location = new System.Drawing.Point(8, 92);
            this.m_driverlabelNewWindowSizePhotos.Name = "m_driverlabelNewWindowSizePhotos";
            this.m_driverlabelNewWindowSizePhotos.SettingName = "newwindowsize";
            this.m_driverlabelNewWindowSizePhotos.Size = new System.Drawing.Size(288, 16);
            this.m_driverlabelNewWindowSizePhotos.TabIndex = 2;
            this.m_driverlabelNewWindowSizePhotos.Tag = "";
            this.m_driverlabelNewWindowSizePhotos.Text = "New selection box:";
            // 
            // m_driverimagebuttonWindowDelete
            // 
            this.m_driverimagebuttonWindowDelete.Access = null;
            this.m_driverimagebuttonWindowDelete.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxUp;
            this.m_driverimagebuttonWindowDelete.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxDs;
            this.m_driverimagebuttonWindowDelete.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxDn;
            this.m_driverimagebuttonWindowDelete.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxHi;
            this.m_driverimagebuttonWindowDelete.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxUp;
            this.m_driverimagebuttonWindowDelete.Location = new System.Drawing.Point(74, 135);
            this.m_driverimagebuttonWindowDelete.Name = "m_driverimagebuttonWindowDelete";
            this.m_driverimagebuttonWindowDelete.SettingName = null;
            this.m_driverimagebuttonWindowDelete.Size = new System.Drawing.Size(25, 24);
            this.m_driverimagebuttonWindowDelete.TabIndex = 8;
            this.m_driverimagebuttonWindowDelete.ToolTipName = "tooltip_windowdelete";
            this.m_driverimagebuttonWindowDelete.Click += new System.EventHandler(this.m_driverimagebuttonWindowDelete_Click);
            // 
            // m_driverimagebuttonRotateSelection
            // 
            this.m_driverimagebuttonRotateSelection.Access = null;
            this.m_driverimagebuttonRotateSelection.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxUp;
            this.m_driverimagebuttonRotateSelection.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxDs;
            this.m_driverimagebuttonRotateSelection.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxDn;
            this.m_driverimagebuttonRotateSelection.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxHi;
            this.m_driverimagebuttonRotateSelection.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxUp;
            this.m_driverimagebuttonRotateSelection.Location = new System.Drawing.Point(105, 135);
            this.m_driverimagebuttonRotateSelection.Name = "m_driverimagebuttonRotateSelection";
            this.m_driverimagebuttonRotateSelection.SettingName = null;
            this.m_driverimagebuttonRotateSelection.Size = new System.Drawing.Size(25, 24);
            this.m_driverimagebuttonRotateSelection.TabIndex = 9;
            this.m_driverimagebuttonRotateSelection.ToolTipName = "tooltip_windowrotate";
            this.m_driverimagebuttonRotateSelection.Click += new System.EventHandler(this.m_driverimagebuttonRotateSelection_Click);
            // 
            // m_drivergroupboxSelectDocument
            // 
            this.m_drivergroupboxSelectDocument.Access = null;
            this.m_drivergroupboxSelectDocument.Controls.Add(this.m_driverimagebuttonWindowAddDocument);
            this.m_drivergroupboxSelectDocument.Controls.Add(this.m_driverdroplistNewWindowSizeDocument);
            this.m_drivergroupboxSelectDocument.Controls.Add(this.m_driverimagebuttonWindowDeleteDocument);
            this.m_drivergroupboxSelectDocument.Controls.Add(this.m_driverimagebuttonRotateSelectionDocument);
            this.m_drivergroupboxSelectDocument.Controls.Add(this.m_driverradioruttonAutoDetectDocument);
            this.m_drivergroupboxSelectDocument.Controls.Add(this.m_driverradiobuttonManualSelectDocument);
            this.m_drivergroupboxSelectDocument.Controls.Add(this.m_driverlabelNewWindowSizeDocument);
            this.m_drivergroupboxSelectDocument.LabelName = "enum_documenttype_textwithgraphics";
            this.m_drivergroupboxSelectDocument.Location = new System.Drawing.Point(8, 8);
            this.m_drivergroupboxSelectDocument.Name = "m_drivergroupboxSelectDocument";
            this.m_drivergroupboxSelectDocument.SettingName = "";
            this.m_drivergroupboxSelectDocument.Size = new System.Drawing.Size(320, 166);
            this.m_drivergroupboxSelectDocument.TabIndex = 3;
            this.m_drivergroupboxSelectDocument.TabStop = false;
            this.m_drivergroupboxSelectDocument.Text = "Document";
            // 
            // m_driverimagebuttonWindowAddDocument
            // 
            this.m_driverimagebuttonWindowAddDocument.Access = null;
            this.m_driverimagebuttonWindowAddDocument.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxUp;
            this.m_driverimagebuttonWindowAddDocument.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxDs;
            this.m_driverimagebuttonWindowAddDocument.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxDn;
            this.m_driverimagebuttonWindowAddDocument.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxHi;
            this.m_driverimagebuttonWindowAddDocument.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.addSelectionBoxUp;
            this.m_driverimagebuttonWindowAddDocument.Location = new System.Drawing.Point(47, 136);
            this.m_driverimagebuttonWindowAddDocument.Name = "m_driverimagebuttonWindowAddDocument";
            this.m_driverimagebuttonWindowAddDocument.SettingName = "newwindowsize";
            this.m_driverimagebuttonWindowAddDocument.Size = new System.Drawing.Size(25, 24);
            this.m_driverimagebuttonWindowAddDocument.TabIndex = 4;
            this.m_driverimagebuttonWindowAddDocument.ToolTipName = "tooltip_windowadd";
            this.m_driverimagebuttonWindowAddDocument.Click += new System.EventHandler(this.m_imagedriverbuttonWindowAdd_Click);
            // 
            // m_driverdroplistNewWindowSizeDocument
            // 
            this.m_driverdroplistNewWindowSizeDocument.Access = null;
            this.m_driverdroplistNewWindowSizeDocument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_driverdroplistNewWindowSizeDocument.Enabled = false;
            this.m_driverdroplistNewWindowSizeDocument.Items.AddRange(new object[] {
            "Free form",
            "Letter - 8.5\" X 11\"",
            "Legal - 8.5\" X 14\""});
            this.m_driverdroplistNewWindowSizeDocument.Location = new System.Drawing.Point(8, 108);
            this.m_driverdroplistNewWindowSizeDocument.Name = "m_driverdroplistNewWindowSizeDocument";
            this.m_driverdroplistNewWindowSizeDocument.SettingName = "newwindowsize";
            this.m_driverdroplistNewWindowSizeDocument.Size = new System.Drawing.Size(176, 21);
            this.m_driverdroplistNewWindowSizeDocument.TabIndex = 3;
            this.m_driverdroplistNewWindowSizeDocument.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverimagebuttonWindowDeleteDocument
            // 
            this.m_driverimagebuttonWindowDeleteDocument.Access = null;
            this.m_driverimagebuttonWindowDeleteDocument.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxUp;
            this.m_driverimagebuttonWindowDeleteDocument.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxDs;
            this.m_driverimagebuttonWindowDeleteDocument.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxDn;
            this.m_driverimagebuttonWindowDeleteDocument.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxHi;
            this.m_driverimagebuttonWindowDeleteDocument.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.deleteSelectionBoxUp;
            this.m_driverimagebuttonWindowDeleteDocument.Location = new System.Drawing.Point(74, 135);
            this.m_driverimagebuttonWindowDeleteDocument.Name = "m_driverimagebuttonWindowDeleteDocument";
            this.m_driverimagebuttonWindowDeleteDocument.SettingName = null;
            this.m_driverimagebuttonWindowDeleteDocument.Size = new System.Drawing.Size(25, 24);
            this.m_driverimagebuttonWindowDeleteDocument.TabIndex = 8;
            this.m_driverimagebuttonWindowDeleteDocument.ToolTipName = "tooltip_windowdelete";
            this.m_driverimagebuttonWindowDeleteDocument.Click += new System.EventHandler(this.m_driverimagebuttonWindowDeleteDocument_Click);
            // 
            // m_driverimagebuttonRotateSelectionDocument
            // 
            this.m_driverimagebuttonRotateSelectionDocument.Access = null;
            this.m_driverimagebuttonRotateSelectionDocument.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxUp;
            this.m_driverimagebuttonRotateSelectionDocument.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxDs;
            this.m_driverimagebuttonRotateSelectionDocument.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxDn;
            this.m_driverimagebuttonRotateSelectionDocument.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxHi;
            this.m_driverimagebuttonRotateSelectionDocument.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.rotateSelectionBoxUp;
            this.m_driverimagebuttonRotateSelectionDocument.Location = new System.Drawing.Point(105, 135);
            this.m_driverimagebuttonRotateSelectionDocument.Name = "m_driverimagebuttonRotateSelectionDocument";
            this.m_driverimagebuttonRotateSelectionDocument.SettingName = null;
            this.m_driverimagebuttonRotateSelectionDocument.Size = new System.Drawing.Size(25, 24);
            this.m_driverimagebuttonRotateSelectionDocument.TabIndex = 9;
            this.m_driverimagebuttonRotateSelectionDocument.ToolTipName = "tooltip_windowrotate";
            this.m_driverimagebuttonRotateSelectionDocument.Click += new System.EventHandler(this.m_driverimagebuttonRotateSelection_Click);
            // 
            // m_driverradioruttonAutoDetectDocument
            // 
            this.m_driverradioruttonAutoDetectDocument.Access = null;
            this.m_driverradioruttonAutoDetectDocument.BackColor = System.Drawing.Color.Transparent;
            this.m_driverradioruttonAutoDetectDocument.Checked = true;
            this.m_driverradioruttonAutoDetectDocument.LabelName = "autodetect_document";
            this.m_driverradioruttonAutoDetectDocument.Location = new System.Drawing.Point(8, 20);
            this.m_driverradioruttonAutoDetectDocument.Name = "m_driverradioruttonAutoDetectDocument";
            this.m_driverradioruttonAutoDetectDocument.SettingName = "imagecroppingmode";
            this.m_driverradioruttonAutoDetectDocument.Size = new System.Drawing.Size(308, 32);
            this.m_driverradioruttonAutoDetectDocument.TabIndex = 0;
            this.m_driverradioruttonAutoDetectDocument.TabStop = true;
            this.m_driverradioruttonAutoDetectDocument.Text = "Automatically detect document";
            this.m_driverradioruttonAutoDetectDocument.UseVisualStyleBackColor = true;
            this.m_driverradioruttonAutoDetectDocument.ValueForChecked = "aggressive";
            this.m_driverradioruttonAutoDetectDocument.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverradiobuttonManualSelectDocument
            // 
            this.m_driverradiobuttonManualSelectDocument.Access = null;
            this.m_driverradiobuttonManualSelectDocument.BackColor = System.Drawing.Color.Transparent;
            this.m_driverradiobuttonManualSelectDocument.LabelName = "manualselect_document";
            this.m_driverradiobuttonManualSelectDocument.Location = new System.Drawing.Point(8, 56);
            this.m_driverradiobuttonManualSelectDocument.Name = "m_driverradiobuttonManualSelectDocument";
            this.m_driverradiobuttonManualSelectDocument.SettingName = "imagecroppingmode";
            this.m_driverradiobuttonManualSelectDocument.Size = new System.Drawing.Size(308, 32);
            this.m_driverradiobuttonManualSelectDocument.TabIndex = 1;
            this.m_driverradiobuttonManualSelectDocument.Text = "Manually select document";
            this.m_driverradiobuttonManualSelectDocument.UseVisualStyleBackColor = true;
            this.m_driverradiobuttonManualSelectDocument.ValueForChecked = "fixed";
            this.m_driverradiobuttonManualSelectDocument.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverlabelNewWindowSizeDocument
            // 
            this.m_driverlabelNewWindowSizeDocument.Access = null;
            this.m_driverlabelNewWindowSizeDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_driverlabelNewWindowSizeDocument.LabelName = "newwindowsize";
            this.m_driverlabelNewWindowSizeDocument.Location = new System.Drawing.Point(8, 92);
            this.m_driverlabelNewWindowSizeDocument.Name = "m_driverlabelNewWindowSizeDocument";
            this.m_driverlabelNewWindowSizeDocument.SettingName = "newwindowsize";
            this.m_driverlabelNewWindowSizeDocument.Size = new System.Drawing.Size(288, 16);
            this.m_driverlabelNewWindowSizeDocument.TabIndex = 2;
            this.m_driverlabelNewWindowSizeDocument.Tag = "";
            this.m_driverlabelNewWindowSizeDocument.Text = "New selection box:";
            // 
            // m_drivertabpageEnhancementsColor
            // 
            this.m_drivertabpageEnhancementsColor.Access = null;
            this.m_drivertabpageEnhancementsColor.BackColor = System.Drawing.Color.White;
            this.m_drivertabpageEnhancementsColor.Controls.Add(this.m_driverlabelSharpenLevel);
            this.m_drivertabpageEnhancementsColor.Controls.Add(this.m_driverdroplistSharpenLevel);
            this.m_drivertabpageEnhancementsColor.Controls.Add(this.m_driverlabelEnhancementsColor);
            this.m_drivertabpageEnhancementsColor.HelpContext = null;
            this.m_drivertabpageEnhancementsColor.LabelName = "adjustments_tab";
            this.m_drivertabpageEnhancementsColor.Location = new System.Drawing.Point(4, 22);
            this.m_drivertabpageEnhancementsColor.Name = "m_drivertabpageEnhancementsColor";
            this.m_drivertabpageEnhancementsColor.SettingName = null;
            this.m_drivertabpageEnhancementsColor.Size = new System.Drawing.Size(336, 403);
            this.m_drivertabpageEnhancementsColor.TabIndex = 4;
            this.m_drivertabpageEnhancementsColor.Text = "Adjustments";
            // 
            // m_driverlabelSharpenLevel
            // 
            this.m_driverlabelSharpenLevel.Access = null;
            this.m_driverlabelSharpenLevel.LabelName = "anselsharpenimage";
            this.m_driverlabelSharpenLevel.Location = new System.Drawing.Point(8, 41);
            this.m_driverlabelSharpenLevel.Name = "m_driverlabelSharpenLevel";
            this.m_driverlabelSharpenLevel.SettingName = "anselsharpenimage";
            this.m_driverlabelSharpenLevel.Size = new System.Drawing.Size(320, 16);
            this.m_driverlabelSharpenLevel.TabIndex = 1;
            this.m_driverlabelSharpenLevel.Text = "Sharpen level:";
            this.m_driverlabelSharpenLevel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_driverdroplistSharpenLevel
            // 
            this.m_driverdroplistSharpenLevel.Access = null;
            this.m_driverdroplistSharpenLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_driverdroplistSharpenLevel.Location = new System.Drawing.Point(11, 69);
            this.m_driverdroplistSharpenLevel.Name = "m_driverdroplistSharpenLevel";
            this.m_driverdroplistSharpenLevel.SettingName = "anselsharpenimage";
            this.m_driverdroplistSharpenLevel.Size = new System.Drawing.Size(160, 21);
            this.m_driverdroplistSharpenLevel.TabIndex = 2;
            this.m_driverdroplistSharpenLevel.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverlabelEnhancementsColor
            // 
            this.m_driverlabelEnhancementsColor.Access = null;
            this.m_driverlabelEnhancementsColor.LabelName = "adjustments";
            this.m_driverlabelEnhancementsColor.Location = new System.Drawing.Point(8, 12);
            this.m_driverlabelEnhancementsColor.Name = "m_driverlabelEnhancementsColor";
            this.m_driverlabelEnhancementsColor.SettingName = null;
            this.m_driverlabelEnhancementsColor.Size = new System.Drawing.Size(320, 26);
            this.m_driverlabelEnhancementsColor.TabIndex = 0;
            this.m_driverlabelEnhancementsColor.Text = "Enhancements apply to all scanned items.";
            // 
            // m_drivertabpageAdjustmentsColor
            // 
            this.m_drivertabpageAdjustmentsColor.Access = null;
            this.m_drivertabpageAdjustmentsColor.BackColor = System.Drawing.Color.White;
            this.m_drivertabpageAdjustmentsColor.Controls.Add(this.m_driverlabelAdjustmentsColor);
            this.m_drivertabpageAdjustmentsColor.Controls.Add(this.m_driverlabelAdjSharpenLevel);
            this.m_drivertabpageAdjustmentsColor.Controls.Add(this.m_driverdroplistAdjSharpenLevel);
            this.m_drivertabpageAdjustmentsColor.HelpContext = null;
            this.m_drivertabpageAdjustmentsColor.LabelName = "adjustments_tab";
            this.m_drivertabpageAdjustmentsColor.Location = new System.Drawing.Point(4, 22);
            this.m_drivertabpageAdjustmentsColor.Name = "m_drivertabpageAdjustmentsColor";
            this.m_drivertabpageAdjustmentsColor.SettingName = null;
            this.m_drivertabpageAdjustmentsColor.Size = new System.Drawing.Size(336, 403);
            this.m_drivertabpageAdjustmentsColor.TabIndex = 3;
            this.m_drivertabpageAdjustmentsColor.Text = "Adjustments";
            // 
            // m_driverlabelAdjustmentsColor
            // 
            this.m_driverlabelAdjustmentsColor.Access = null;
            this.m_driverlabelAdjustmentsColor.LabelName = "adjustments";
            this.m_driverlabelAdjustmentsColor.Location = new System.Drawing.Point(8, 12);
            this.m_driverlabelAdjustmentsColor.Name = "m_driverlabelAdjustmentsColor";
            this.m_driverlabelAdjustmentsColor.SettingName = null;
            this.m_driverlabelAdjustmentsColor.Size = new System.Drawing.Size(320, 26);
            this.m_driverlabelAdjustmentsColor.TabIndex = 0;
            this.m_driverlabelAdjustmentsColor.Text = "Adjustments apply to all scanned items.";
            // 
            // m_driverlabelAdjSharpenLevel
            // 
            this.m_driverlabelAdjSharpenLevel.Access = null;
            this.m_driverlabelAdjSharpenLevel.LabelName = "anselsharpenimage";
            this.m_driverlabelAdjSharpenLevel.Location = new System.Drawing.Point(17, 41);
            this.m_driverlabelAdjSharpenLevel.Name = "m_driverlabelAdjSharpenLevel";
            this.m_driverlabelAdjSharpenLevel.SettingName = "anselsharpenimage";
            this.m_driverlabelAdjSharpenLevel.Size = new System.Drawing.Size(100, 23);
            this.m_driverlabelAdjSharpenLevel.TabIndex = 0;
            this.m_driverlabelAdjSharpenLevel.Text = "Sharpening Level:";
            // 
            // m_driverdroplistAdjSharpenLevel
            // 
            this.m_driverdroplistAdjSharpenLevel.Access = null;
            this.m_driverdroplistAdjSharpenLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_driverdroplistAdjSharpenLevel.Location = new System.Drawing.Point(20, 67);
            this.m_driverdroplistAdjSharpenLevel.Name = "m_driverdroplistAdjSharpenLevel";
            this.m_driverdroplistAdjSharpenLevel.SettingName = "anselsharpenimage";
            this.m_driverdroplistAdjSharpenLevel.Size = new System.Drawing.Size(161, 21);
            this.m_driverdroplistAdjSharpenLevel.TabIndex = 1;
            this.m_driverdroplistAdjSharpenLevel.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_drivertabpageAdjustmentsBitonal
            // 
            this.m_drivertabpageAdjustmentsBitonal.Access = null;
            this.m_drivertabpageAdjustmentsBitonal.BackColor = System.Drawing.Color.White;
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_pictureboxInvertColors);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_drivercheckboxInvertColors);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_drivercheckboxAutoBinarization);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_driverlabelAdjustmentsBitonal);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_driverlabelContrast);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_driverlabelThreshold);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_drivertrackbarContrast);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_drivertrackbarThreshold);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_drivertextboxContrast);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_drivertextboxThreshold);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_driverlabelBinarizationContrastMin);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_driverlabelBinarizationContrastMax);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_driverlabelBinarizationThresholdMin);
            this.m_drivertabpageAdjustmentsBitonal.Controls.Add(this.m_driverlabelBinarizationThresholdMax);
            this.m_drivertabpageAdjustmentsBitonal.HelpContext = null;
            this.m_drivertabpageAdjustmentsBitonal.LabelName = "adjustments_tab";
            this.m_drivertabpageAdjustmentsBitonal.Location = new System.Drawing.Point(4, 22);
            this.m_drivertabpageAdjustmentsBitonal.Name = "m_drivertabpageAdjustmentsBitonal";
            this.m_drivertabpageAdjustmentsBitonal.SettingName = null;
            this.m_drivertabpageAdjustmentsBitonal.Size = new System.Drawing.Size(336, 403);
            this.m_drivertabpageAdjustmentsBitonal.TabIndex = 1;
            this.m_drivertabpageAdjustmentsBitonal.Text = "Adjustments";
            // 
            // m_pictureboxInvertColors
            // 
            this.m_pictureboxInvertColors.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.m_pictureboxInvertColors.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.invertColor;
            this.m_pictureboxInvertColors.Location = new System.Drawing.Point(252, 174);
            this.m_pictureboxInvertColors.Name = "m_pictureboxInvertColors";
            this.m_pictureboxInvertColors.Size = new System.Drawing.Size(76, 27);
            this.m_pictureboxInvertColors.TabIndex = 6;
            this.m_pictureboxInvertColors.TabStop = false;
            // 
            // m_drivercheckboxInvertColors
            // 
            this.m_drivercheckboxInvertColors.Access = null;
            this.m_drivercheckboxInvertColors.LabelName = "invertcolor";
            this.m_drivercheckboxInvertColors.Location = new System.Drawing.Point(8, 180);
            this.m_drivercheckboxInvertColors.Name = "m_drivercheckboxInvertColors";
            this.m_drivercheckboxInvertColors.SettingName = "invertcolor";
            this.m_drivercheckboxInvertColors.Size = new System.Drawing.Size(160, 24);
            this.m_drivercheckboxInvertColors.TabIndex = 7;
            this.m_drivercheckboxInvertColors.Text = "Invert colors";
            this.m_drivercheckboxInvertColors.UseVisualStyleBackColor = true;
            this.m_drivercheckboxInvertColors.ValueForChecked = "true";
            this.m_drivercheckboxInvertColors.ValueForHiden = null;
            this.m_drivercheckboxInvertColors.ValueForIndeterminate = null;
            this.m_drivercheckboxInvertColors.ValueForShown = null;
            this.m_drivercheckboxInvertColors.ValueForUnchecked = "false";
            this.m_drivercheckboxInvertColors.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_drivercheckboxAutoBinarization
            // 
            this.m_drivercheckboxAutoBinarization.Access = null;
            this.m_drivercheckboxAutoBinarization.LabelName = "autobinarization";
            this.m_drivercheckboxAutoBinarization.Location = new System.Drawing.Point(8, 52);
            this.m_drivercheckboxAutoBinarization.Name = "m_drivercheckboxAutoBinarization";
            this.m_drivercheckboxAutoBinarization.SettingName = "binarizationmode";
            this.m_drivercheckboxAutoBinarization.Size = new System.Drawing.Size(320, 24);
            this.m_drivercheckboxAutoBinarization.TabIndex = 1;
            this.m_drivercheckboxAutoBinarization.Text = "Perform automatic binarization";
            this.m_drivercheckboxAutoBinarization.UseVisualStyleBackColor = true;
            this.m_drivercheckboxAutoBinarization.ValueForChecked = "ithresholding";
            this.m_drivercheckboxAutoBinarization.ValueForHiden = null;
            this.m_drivercheckboxAutoBinarization.ValueForIndeterminate = null;
            this.m_drivercheckboxAutoBinarization.ValueForShown = null;
            this.m_drivercheckboxAutoBinarization.ValueForUnchecked = "fixed";
            this.m_drivercheckboxAutoBinarization.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverlabelAdjustmentsBitonal
            // 
            this.m_driverlabelAdjustmentsBitonal.Access = null;
            this.m_driverlabelAdjustmentsBitonal.LabelName = "adjustments";
            this.m_driverlabelAdjustmentsBitonal.Location = new System.Drawing.Point(8, 12);
            this.m_driverlabelAdjustmentsBitonal.Name = "m_driverlabelAdjustmentsBitonal";
            this.m_driverlabelAdjustmentsBitonal.SettingName = null;
            this.m_driverlabelAdjustmentsBitonal.Size = new System.Drawing.Size(320, 36);
            this.m_driverlabelAdjustmentsBitonal.TabIndex = 0;
            this.m_driverlabelAdjustmentsBitonal.Text = "Adjustments apply to all scanned items.";
            // 
            // m_driverlabelContrast
            // 
            this.m_driverlabelContrast.Access = null;
            this.m_driverlabelContrast.LabelName = "contrast";
            this.m_driverlabelContrast.Location = new System.Drawing.Point(8, 108);
            this.m_driverlabelContrast.Name = "m_driverlabelContrast";
            this.m_driverlabelContrast.SettingName = "contrast";
            this.m_driverlabelContrast.Size = new System.Drawing.Size(120, 16);
            this.m_driverlabelContrast.TabIndex = 4;
            this.m_driverlabelContrast.Text = "Contrast:";
            // 
            // m_driverlabelThreshold
            // 
            this.m_driverlabelThreshold.Access = null;
            this.m_driverlabelThreshold.LabelName = "binarizationthreshold";
            this.m_driverlabelThreshold.Location = new System.Drawing.Point(8, 108);
            this.m_driverlabelThreshold.Name = "m_driverlabelThreshold";
            this.m_driverlabelThreshold.SettingName = "binarizationthreshold";
            this.m_driverlabelThreshold.Size = new System.Drawing.Size(120, 16);
            this.m_driverlabelThreshold.TabIndex = 4;
            this.m_driverlabelThreshold.Text = "Threshold:";
            // 
            // m_drivertrackbarContrast
            // 
            this.m_drivertrackbarContrast.Access = null;
            this.m_drivertrackbarContrast.AutoSize = false;
            this.m_drivertrackbarContrast.CheckBoxDisabled = null;
            this.m_drivertrackbarContrast.LargeChange = 1;
            this.m_drivertrackbarContrast.Location = new System.Drawing.Point(140, 104);
            this.m_drivertrackbarContrast.MaxLabel = this.m_driverlabelBinarizationContrastMax;
            this.m_drivertrackbarContrast.MinLabel = this.m_driverlabelBinarizationContrastMin;
            this.m_drivertrackbarContrast.Name = "m_drivertrackbarContrast";
            this.m_drivertrackbarContrast.NumericUpDown = null;
            this.m_drivertrackbarContrast.SettingName = "contrast";
            this.m_drivertrackbarContrast.Size = new System.Drawing.Size(152, 32);
            this.m_drivertrackbarContrast.TabIndex = 5;
            this.m_drivertrackbarContrast.TextBox = this.m_drivertextboxContrast;
            this.m_drivertrackbarContrast.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.m_drivertrackbarContrast.UseGroupAccess = false;
            this.m_drivertrackbarContrast.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverlabelBinarizationContrastMax
            // 
            this.m_driverlabelBinarizationContrastMax.Access = null;
            this.m_driverlabelBinarizationContrastMax.LabelName = null;
            this.m_driverlabelBinarizationContrastMax.Location = new System.Drawing.Point(262, 84);
            this.m_driverlabelBinarizationContrastMax.Name = "m_driverlabelBinarizationContrastMax";
            this.m_driverlabelBinarizationContrastMax.SettingName = "contrast";
            this.m_driverlabelBinarizationContrastMax.Size = new System.Drawing.Size(32, 16);
            this.m_driverlabelBinarizationContrastMax.TabIndex = 3;
            this.m_driverlabelBinarizationContrastMax.Text = "9999";
            this.m_driverlabelBinarizationContrastMax.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_driverlabelBinarizationContrastMin
            // 
            this.m_driverlabelBinarizationContrastMin.Access = null;
            this.m_driverlabelBinarizationContrastMin.LabelName = null;
            this.m_driverlabelBinarizationContrastMin.Location = new System.Drawing.Point(136, 84);
            this.m_driverlabelBinarizationContrastMin.Name = "m_driverlabelBinarizationContrastMin";
            this.m_driverlabelBinarizationContrastMin.SettingName = "contrast";
            this.m_driverlabelBinarizationContrastMin.Size = new System.Drawing.Size(32, 16);
            this.m_driverlabelBinarizationContrastMin.TabIndex = 2;
            this.m_driverlabelBinarizationContrastMin.Text = "9999";
            this.m_driverlabelBinarizationContrastMin.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_drivertextboxContrast
            // 
            this.m_drivertextboxContrast.Access = null;
            this.m_drivertextboxContrast.Location = new System.Drawing.Point(296, 106);
            this.m_drivertextboxContrast.Name = "m_drivertextboxContrast";
            this.m_drivertextboxContrast.SettingName = "contrast";
            this.m_drivertextboxContrast.Size = new System.Drawing.Size(32, 20);
            this.m_drivertextboxContrast.TabIndex = 6;
            this.m_drivertextboxContrast.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_drivertrackbarThreshold
            // 
            this.m_drivertrackbarThreshold.Access = null;
            this.m_drivertrackbarThreshold.AutoSize = false;
            this.m_drivertrackbarThreshold.CheckBoxDisabled = null;
            this.m_drivertrackbarThreshold.LargeChange = 1;
            this.m_drivertrackbarThreshold.Location = new System.Drawing.Point(140, 104);
            this.m_drivertrackbarThreshold.MaxLabel = this.m_driverlabelBinarizationThresholdMax;
            this.m_drivertrackbarThreshold.MinLabel = this.m_driverlabelBinarizationThresholdMin;
            this.m_drivertrackbarThreshold.Name = "m_drivertrackbarThreshold";
            this.m_drivertrackbarThreshold.NumericUpDown = null;
            this.m_drivertrackbarThreshold.SettingName = "binarizationthreshold";
            this.m_drivertrackbarThreshold.Size = new System.Drawing.Size(152, 32);
            this.m_drivertrackbarThreshold.TabIndex = 5;
            this.m_drivertrackbarThreshold.TextBox = this.m_drivertextboxThreshold;
            this.m_drivertrackbarThreshold.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.m_drivertrackbarThreshold.UseGroupAccess = false;
            this.m_drivertrackbarThreshold.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverlabelBinarizationThresholdMax
            // 
            this.m_driverlabelBinarizationThresholdMax.Access = null;
            this.m_driverlabelBinarizationThresholdMax.LabelName = null;
            this.m_driverlabelBinarizationThresholdMax.Location = new System.Drawing.Point(262, 84);
            this.m_driverlabelBinarizationThresholdMax.Name = "m_driverlabelBinarizationThresholdMax";
            this.m_driverlabelBinarizationThresholdMax.SettingName = "binarizationthreshold";
            this.m_driverlabelBinarizationThresholdMax.Size = new System.Drawing.Size(32, 16);
            this.m_driverlabelBinarizationThresholdMax.TabIndex = 3;
            this.m_driverlabelBinarizationThresholdMax.Text = "9999";
            this.m_driverlabelBinarizationThresholdMax.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_driverlabelBinarizationThresholdMin
            // 
            this.m_driverlabelBinarizationThresholdMin.Access = null;
            this.m_driverlabelBinarizationThresholdMin.LabelName = null;
            this.m_driverlabelBinarizationThresholdMin.Location = new System.Drawing.Point(136, 84);
            this.m_driverlabelBinarizationThresholdMin.Name = "m_driverlabelBinarizationThresholdMin";
            this.m_driverlabelBinarizationThresholdMin.SettingName = "binarizationthreshold";
            this.m_driverlabelBinarizationThresholdMin.Size = new System.Drawing.Size(32, 16);
            this.m_driverlabelBinarizationThresholdMin.TabIndex = 2;
            this.m_driverlabelBinarizationThresholdMin.Text = "9999";
            this.m_driverlabelBinarizationThresholdMin.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_drivertextboxThreshold
            // 
            this.m_drivertextboxThreshold.Access = null;
            this.m_drivertextboxThreshold.Location = new System.Drawing.Point(296, 106);
            this.m_drivertextboxThreshold.Name = "m_drivertextboxThreshold";
            this.m_drivertextboxThreshold.SettingName = "binarizationthreshold";
            this.m_drivertextboxThreshold.Size = new System.Drawing.Size(32, 20);
            this.m_drivertextboxThreshold.TabIndex = 6;
            this.m_drivertextboxThreshold.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverbuttonScan
            // 
            this.m_driverbuttonScan.Access = null;
            this.m_driverbuttonScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_driverbuttonScan.LabelName = "scan";
            this.m_driverbuttonScan.Location = new System.Drawing.Point(413, 4);
            this.m_driverbuttonScan.Name = "m_driverbuttonScan";
            this.m_driverbuttonScan.SettingName = null;
            this.m_driverbuttonScan.Size = new System.Drawing.Size(112, 23);
            this.m_driverbuttonScan.TabIndex = 14;
            this.m_driverbuttonScan.Text = "Scan Now";
            this.m_driverbuttonScan.ToolTipName = null;
            this.m_driverbuttonScan.UseVisualStyleBackColor = true;
            this.m_driverbuttonScan.Click += new System.EventHandler(this.m_driverbuttonScan_Click);
            // 
            // m_driverbuttonCancel
            // 
            this.m_driverbuttonCancel.Access = null;
            this.m_driverbuttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_driverbuttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_driverbuttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_driverbuttonCancel.LabelName = "button_cancel";
            this.m_driverbuttonCancel.Location = new System.Drawing.Point(532, 4);
            this.m_driverbuttonCancel.Name = "m_driverbuttonCancel";
            this.m_driverbuttonCancel.SettingName = null;
            this.m_driverbuttonCancel.Size = new System.Drawing.Size(112, 23);
            this.m_driverbuttonCancel.TabIndex = 15;
            this.m_driverbuttonCancel.Text = "Cancel";
            this.m_driverbuttonCancel.ToolTipName = null;
            this.m_driverbuttonCancel.UseVisualStyleBackColor = true;
            this.m_driverbuttonCancel.Click += new System.EventHandler(this.m_driverbuttonCancel_Click);
            // 
            // m_driverbuttonBack
            // 
            this.m_driverbuttonBack.Access = null;
            this.m_driverbuttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_driverbuttonBack.LabelName = "back";
            this.m_driverbuttonBack.Location = new System.Drawing.Point(293, 3);
            this.m_driverbuttonBack.Name = "m_driverbuttonBack";
            this.m_driverbuttonBack.SettingName = null;
            this.m_driverbuttonBack.Size = new System.Drawing.Size(112, 23);
            this.m_driverbuttonBack.TabIndex = 12;
            this.m_driverbuttonBack.Text = "< Back";
            this.m_driverbuttonBack.ToolTipName = null;
            this.m_driverbuttonBack.Click += new System.EventHandler(this.m_driverbuttonBack_Click);
            // 
            // m_driverimagebuttonHelp
            // 
            this.m_driverimagebuttonHelp.Access = null;
            this.m_driverimagebuttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_driverimagebuttonHelp.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.helpUp;
            this.m_driverimagebuttonHelp.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.helpDs;
            this.m_driverimagebuttonHelp.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.helpDn;
            this.m_driverimagebuttonHelp.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.helpHi;
            this.m_driverimagebuttonHelp.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.helpUp;
            this.m_driverimagebuttonHelp.Location = new System.Drawing.Point(620, 23);
            this.m_driverimagebuttonHelp.Name = "m_driverimagebuttonHelp";
            this.m_driverimagebuttonHelp.SettingName = null;
            this.m_driverimagebuttonHelp.Size = new System.Drawing.Size(25, 24);
            this.m_driverimagebuttonHelp.TabIndex = 28;
            this.m_driverimagebuttonHelp.TabStop = false;
            this.m_driverimagebuttonHelp.ToolTipName = "tooltip_help";
            this.m_driverimagebuttonHelp.Click += new System.EventHandler(this.m_driverimagebuttonHelp_Click);
            // 
            // m_driverimagebuttonAbout
            // 
            this.m_driverimagebuttonAbout.Access = null;
            this.m_driverimagebuttonAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_driverimagebuttonAbout.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.aboutUp;
            this.m_driverimagebuttonAbout.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.aboutDs;
            this.m_driverimagebuttonAbout.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.aboutDn;
            this.m_driverimagebuttonAbout.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.aboutHi;
            this.m_driverimagebuttonAbout.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.aboutUp;
            this.m_driverimagebuttonAbout.Location = new System.Drawing.Point(590, 23);
            this.m_driverimagebuttonAbout.Name = "m_driverimagebuttonAbout";
            this.m_driverimagebuttonAbout.SettingName = null;
            this.m_driverimagebuttonAbout.Size = new System.Drawing.Size(25, 24);
            this.m_driverimagebuttonAbout.TabIndex = 28;
            this.m_driverimagebuttonAbout.TabStop = false;
            this.m_driverimagebuttonAbout.ToolTipName = "tooltip_about";
            this.m_driverimagebuttonAbout.Click += new System.EventHandler(this.m_driverimagebuttonAbout_Click);
            // 
            // m_driverimagebuttonRulers
            // 
            this.m_driverimagebuttonRulers.Access = null;
            this.m_driverimagebuttonRulers.BackColor = System.Drawing.SystemColors.Control;
            this.m_driverimagebuttonRulers.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.changeUnitsUp;
            this.m_driverimagebuttonRulers.ImageDisabled = global::Velneto.LorsaTix.TwainGui.Properties.Resources.changeUnitsDs;
            this.m_driverimagebuttonRulers.ImageDown = global::Velneto.LorsaTix.TwainGui.Properties.Resources.changeUnitsDn;
            this.m_driverimagebuttonRulers.ImageOver = global::Velneto.LorsaTix.TwainGui.Properties.Resources.changeUnitsHi;
            this.m_driverimagebuttonRulers.ImageUp = global::Velneto.LorsaTix.TwainGui.Properties.Resources.changeUnitsUp;
            this.m_driverimagebuttonRulers.Location = new System.Drawing.Point(359, 56);
            this.m_driverimagebuttonRulers.Name = "m_driverimagebuttonRulers";
            this.m_driverimagebuttonRulers.SettingName = null;
            this.m_driverimagebuttonRulers.Size = new System.Drawing.Size(16, 16);
            this.m_driverimagebuttonRulers.TabIndex = 10;
            this.m_driverimagebuttonRulers.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_driverimagebuttonRulers.ToolTipName = "tooltip_units";
            this.m_driverimagebuttonRulers.UseVisualStyleBackColor = false;
            this.m_driverimagebuttonRulers.Click += new System.EventHandler(this.m_driverimagebuttonRulers_Click);
            // 
            // m_driverbuttonOK
            // 
            this.m_driverbuttonOK.Access = null;
            this.m_driverbuttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_driverbuttonOK.LabelName = "ok";
            this.m_driverbuttonOK.Location = new System.Drawing.Point(414, 4);
            this.m_driverbuttonOK.Name = "m_driverbuttonOK";
            this.m_driverbuttonOK.SettingName = null;
            this.m_driverbuttonOK.Size = new System.Drawing.Size(112, 23);
            this.m_driverbuttonOK.TabIndex = 14;
            this.m_driverbuttonOK.Text = "OK";
            this.m_driverbuttonOK.ToolTipName = null;
            this.m_driverbuttonOK.Click += new System.EventHandler(this.m_driverbuttonOK_Click);
            // 
            // m_panelBasic
            // 
            this.m_panelBasic.BackColor = System.Drawing.Color.Transparent;
            this.m_panelBasic.Controls.Add(this.m_driverlabelColor);
            this.m_panelBasic.Controls.Add(this.pictureBox1);
            this.m_panelBasic.Controls.Add(this.m_driverlabelScanWhat);
            this.m_panelBasic.Controls.Add(this.m_driverlabelBitonal);
            this.m_panelBasic.Controls.Add(this.m_driverlabelScanAs);
            this.m_panelBasic.Controls.Add(this.m_panelScanWhat);
            this.m_panelBasic.Controls.Add(this.m_driverlabelGrayscalePhoto);
            this.m_panelBasic.Controls.Add(this.m_panelScanAsPhotos);
            this.m_panelBasic.Controls.Add(this.m_panelScanAsDocument);
            this.m_panelBasic.Location = new System.Drawing.Point(8, 56);
            this.m_panelBasic.Name = "m_panelBasic";
            this.m_panelBasic.Size = new System.Drawing.Size(344, 440);
            this.m_panelBasic.TabIndex = 5;
            // 
            // m_driverlabelColor
            // 
            this.m_driverlabelColor.Access = null;
            this.m_driverlabelColor.LabelName = "enum_imageformat_rgb_24";
            this.m_driverlabelColor.Location = new System.Drawing.Point(167, 171);
            this.m_driverlabelColor.Name = "m_driverlabelColor";
            this.m_driverlabelColor.SettingName = "";
            this.m_driverlabelColor.Size = new System.Drawing.Size(120, 20);
            this.m_driverlabelColor.TabIndex = 7;
            this.m_driverlabelColor.Text = "Color";
            this.m_driverlabelColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.PictureColor;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(23, 68);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(54, 50);
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // m_driverlabelScanWhat
            // 
            this.m_driverlabelScanWhat.Access = null;
            this.m_driverlabelScanWhat.LabelName = "documenttype";
            this.m_driverlabelScanWhat.Location = new System.Drawing.Point(8, 8);
            this.m_driverlabelScanWhat.Name = "m_driverlabelScanWhat";
            this.m_driverlabelScanWhat.SettingName = null;
            this.m_driverlabelScanWhat.Size = new System.Drawing.Size(333, 19);
            this.m_driverlabelScanWhat.TabIndex = 0;
            this.m_driverlabelScanWhat.Text = "What are you scanning?";
            this.m_driverlabelScanWhat.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_driverlabelBitonal
            // 
            this.m_driverlabelBitonal.Access = null;
            this.m_driverlabelBitonal.LabelName = "enum_imageformat_bw";
            this.m_driverlabelBitonal.Location = new System.Drawing.Point(167, 201);
            this.m_driverlabelBitonal.Name = "m_driverlabelBitonal";
            this.m_driverlabelBitonal.SettingName = "";
            this.m_driverlabelBitonal.Size = new System.Drawing.Size(120, 20);
            this.m_driverlabelBitonal.TabIndex = 10;
            this.m_driverlabelBitonal.Text = "Black && White";
            this.m_driverlabelBitonal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_driverlabelScanAs
            // 
            this.m_driverlabelScanAs.Access = null;
            this.m_driverlabelScanAs.LabelName = "imageformat";
            this.m_driverlabelScanAs.Location = new System.Drawing.Point(20, 238);
            this.m_driverlabelScanAs.Name = "m_driverlabelScanAs";
            this.m_driverlabelScanAs.SettingName = null;
            this.m_driverlabelScanAs.Size = new System.Drawing.Size(288, 20);
            this.m_driverlabelScanAs.TabIndex = 4;
            this.m_driverlabelScanAs.Text = "Scan as?";
            this.m_driverlabelScanAs.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.m_driverlabelScanAs.Visible = false;
            // 
            // m_panelScanWhat
            // 
            this.m_panelScanWhat.Controls.Add(this.m_drivercheckboxDuplexAdf);
            this.m_panelScanWhat.Controls.Add(this.m_driverlabelDocument);
            this.m_panelScanWhat.Controls.Add(this.m_driverlabelPhoto);
            this.m_panelScanWhat.Controls.Add(this.m_driverimageradiobuttonPhoto);
            this.m_panelScanWhat.Controls.Add(this.m_driverimageradiobuttonDocument);
            this.m_panelScanWhat.Location = new System.Drawing.Point(102, 30);
            this.m_panelScanWhat.Name = "m_panelScanWhat";
            this.m_panelScanWhat.Size = new System.Drawing.Size(206, 103);
            this.m_panelScanWhat.TabIndex = 1;
            // 
            // m_drivercheckboxDuplexAdf
            // 
            this.m_drivercheckboxDuplexAdf.Access = null;
            this.m_drivercheckboxDuplexAdf.LabelName = "duplexadf";
            this.m_drivercheckboxDuplexAdf.Location = new System.Drawing.Point(68, 59);
            this.m_drivercheckboxDuplexAdf.Name = "m_drivercheckboxDuplexAdf";
            this.m_drivercheckboxDuplexAdf.SettingName = "adfmode";
            this.m_drivercheckboxDuplexAdf.Size = new System.Drawing.Size(150, 41);
            this.m_drivercheckboxDuplexAdf.TabIndex = 8;
            this.m_drivercheckboxDuplexAdf.Text = "2-sided original in document feeder!";
            this.m_drivercheckboxDuplexAdf.UseVisualStyleBackColor = true;
            this.m_drivercheckboxDuplexAdf.ValueForChecked = "duplex";
            this.m_drivercheckboxDuplexAdf.ValueForHiden = null;
            this.m_drivercheckboxDuplexAdf.ValueForIndeterminate = null;
            this.m_drivercheckboxDuplexAdf.ValueForShown = null;
            this.m_drivercheckboxDuplexAdf.ValueForUnchecked = "simple";
            this.m_drivercheckboxDuplexAdf.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverlabelDocument
            // 
            this.m_driverlabelDocument.Access = null;
            this.m_driverlabelDocument.LabelName = "enum_documenttype_textwithgraphics";
            this.m_driverlabelDocument.Location = new System.Drawing.Point(65, 40);
            this.m_driverlabelDocument.Name = "m_driverlabelDocument";
            this.m_driverlabelDocument.SettingName = "documenttype";
            this.m_driverlabelDocument.Size = new System.Drawing.Size(120, 20);
            this.m_driverlabelDocument.TabIndex = 3;
            this.m_driverlabelDocument.Text = "Document";
            this.m_driverlabelDocument.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_driverlabelPhoto
            // 
            this.m_driverlabelPhoto.Access = null;
            this.m_driverlabelPhoto.LabelName = "enum_documenttype_photo";
            this.m_driverlabelPhoto.Location = new System.Drawing.Point(65, 17);
            this.m_driverlabelPhoto.Name = "m_driverlabelPhoto";
            this.m_driverlabelPhoto.SettingName = "documenttype";
            this.m_driverlabelPhoto.Size = new System.Drawing.Size(120, 20);
            this.m_driverlabelPhoto.TabIndex = 2;
            this.m_driverlabelPhoto.Text = "Photo";
            this.m_driverlabelPhoto.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_driverimageradiobuttonPhoto
            // 
            this.m_driverimageradiobuttonPhoto.Access = null;
            this.m_driverimageradiobuttonPhoto.BackColor = System.Drawing.Color.Transparent;
            this.m_driverimageradiobuttonPhoto.Checked = true;
            this.m_driverimageradiobuttonPhoto.LabelName = null;
            this.m_driverimageradiobuttonPhoto.Location = new System.Drawing.Point(25, 15);
            this.m_driverimageradiobuttonPhoto.Name = "m_driverimageradiobuttonPhoto";
            this.m_driverimageradiobuttonPhoto.SettingName = "documenttype";
            this.m_driverimageradiobuttonPhoto.Size = new System.Drawing.Size(33, 22);
            this.m_driverimageradiobuttonPhoto.TabIndex = 0;
            this.m_driverimageradiobuttonPhoto.TabStop = true;
            this.m_driverimageradiobuttonPhoto.UseVisualStyleBackColor = false;
            this.m_driverimageradiobuttonPhoto.ValueForChecked = "photo";
            this.m_driverimageradiobuttonPhoto.CheckedChanged += new System.EventHandler(this.m_driverimageradiobuttonPhoto_CheckedChanged);
            this.m_driverimageradiobuttonPhoto.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverimageradiobuttonDocument
            // 
            this.m_driverimageradiobuttonDocument.Access = null;
            this.m_driverimageradiobuttonDocument.BackColor = System.Drawing.Color.Transparent;
            this.m_driverimageradiobuttonDocument.LabelName = null;
            this.m_driverimageradiobuttonDocument.Location = new System.Drawing.Point(25, 39);
            this.m_driverimageradiobuttonDocument.Name = "m_driverimageradiobuttonDocument";
            this.m_driverimageradiobuttonDocument.SettingName = "documenttype";
            this.m_driverimageradiobuttonDocument.Size = new System.Drawing.Size(33, 22);
            this.m_driverimageradiobuttonDocument.TabIndex = 1;
            this.m_driverimageradiobuttonDocument.UseVisualStyleBackColor = false;
            this.m_driverimageradiobuttonDocument.ValueForChecked = "textwithgraphics";
            this.m_driverimageradiobuttonDocument.CheckedChanged += new System.EventHandler(this.m_driverimageradiobuttonDocument_CheckedChanged);
            this.m_driverimageradiobuttonDocument.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverlabelGrayscalePhoto
            // 
            this.m_driverlabelGrayscalePhoto.Access = null;
            this.m_driverlabelGrayscalePhoto.LabelName = "enum_imageformat_bw";
            this.m_driverlabelGrayscalePhoto.Location = new System.Drawing.Point(167, 201);
            this.m_driverlabelGrayscalePhoto.Name = "m_driverlabelGrayscalePhoto";
            this.m_driverlabelGrayscalePhoto.SettingName = "";
            this.m_driverlabelGrayscalePhoto.Size = new System.Drawing.Size(120, 20);
            this.m_driverlabelGrayscalePhoto.TabIndex = 8;
            this.m_driverlabelGrayscalePhoto.Text = "Black && White";
            this.m_driverlabelGrayscalePhoto.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_panelScanAsPhotos
            // 
            this.m_panelScanAsPhotos.Controls.Add(this.m_driverimageradiobuttonColorPhoto);
            this.m_panelScanAsPhotos.Controls.Add(this.m_driverimageradiobuttonGrayscalePhoto);
            this.m_panelScanAsPhotos.Location = new System.Drawing.Point(99, 166);
            this.m_panelScanAsPhotos.Name = "m_panelScanAsPhotos";
            this.m_panelScanAsPhotos.Size = new System.Drawing.Size(58, 100);
            this.m_panelScanAsPhotos.TabIndex = 6;
            // 
            // m_driverimageradiobuttonColorPhoto
            // 
            this.m_driverimageradiobuttonColorPhoto.Access = null;
            this.m_driverimageradiobuttonColorPhoto.BackColor = System.Drawing.Color.Transparent;
            this.m_driverimageradiobuttonColorPhoto.Checked = true;
            this.m_driverimageradiobuttonColorPhoto.LabelName = null;
            this.m_driverimageradiobuttonColorPhoto.Location = new System.Drawing.Point(25, 8);
            this.m_driverimageradiobuttonColorPhoto.Name = "m_driverimageradiobuttonColorPhoto";
            this.m_driverimageradiobuttonColorPhoto.SettingName = "imageformat";
            this.m_driverimageradiobuttonColorPhoto.Size = new System.Drawing.Size(20, 16);
            this.m_driverimageradiobuttonColorPhoto.TabIndex = 0;
            this.m_driverimageradiobuttonColorPhoto.TabStop = true;
            this.m_driverimageradiobuttonColorPhoto.UseVisualStyleBackColor = false;
            this.m_driverimageradiobuttonColorPhoto.ValueForChecked = "rgb_24";
            this.m_driverimageradiobuttonColorPhoto.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverimageradiobuttonGrayscalePhoto
            // 
            this.m_driverimageradiobuttonGrayscalePhoto.Access = null;
            this.m_driverimageradiobuttonGrayscalePhoto.BackColor = System.Drawing.Color.Transparent;
            this.m_driverimageradiobuttonGrayscalePhoto.LabelName = null;
            this.m_driverimageradiobuttonGrayscalePhoto.Location = new System.Drawing.Point(25, 36);
            this.m_driverimageradiobuttonGrayscalePhoto.Name = "m_driverimageradiobuttonGrayscalePhoto";
            this.m_driverimageradiobuttonGrayscalePhoto.SettingName = "imageformat";
            this.m_driverimageradiobuttonGrayscalePhoto.Size = new System.Drawing.Size(20, 16);
            this.m_driverimageradiobuttonGrayscalePhoto.TabIndex = 1;
            this.m_driverimageradiobuttonGrayscalePhoto.UseVisualStyleBackColor = false;
            this.m_driverimageradiobuttonGrayscalePhoto.ValueForChecked = "gray_8";
            this.m_driverimageradiobuttonGrayscalePhoto.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_panelScanAsDocument
            // 
            this.m_panelScanAsDocument.Controls.Add(this.m_driverimageradiobuttonColorDocument);
            this.m_panelScanAsDocument.Controls.Add(this.m_driverimageradiobuttonGrayscaleDocument);
            this.m_panelScanAsDocument.Location = new System.Drawing.Point(99, 166);
            this.m_panelScanAsDocument.Name = "m_panelScanAsDocument";
            this.m_panelScanAsDocument.Size = new System.Drawing.Size(58, 100);
            this.m_panelScanAsDocument.TabIndex = 5;
            // 
            // m_driverimageradiobuttonColorDocument
            // 
            this.m_driverimageradiobuttonColorDocument.Access = null;
            this.m_driverimageradiobuttonColorDocument.BackColor = System.Drawing.Color.Transparent;
            this.m_driverimageradiobuttonColorDocument.Checked = true;
            this.m_driverimageradiobuttonColorDocument.LabelName = null;
            this.m_driverimageradiobuttonColorDocument.Location = new System.Drawing.Point(25, 8);
            this.m_driverimageradiobuttonColorDocument.Name = "m_driverimageradiobuttonColorDocument";
            this.m_driverimageradiobuttonColorDocument.SettingName = "imageformat";
            this.m_driverimageradiobuttonColorDocument.Size = new System.Drawing.Size(20, 16);
            this.m_driverimageradiobuttonColorDocument.TabIndex = 0;
            this.m_driverimageradiobuttonColorDocument.TabStop = true;
            this.m_driverimageradiobuttonColorDocument.UseVisualStyleBackColor = false;
            this.m_driverimageradiobuttonColorDocument.ValueForChecked = "rgb_24";
            this.m_driverimageradiobuttonColorDocument.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_driverimageradiobuttonGrayscaleDocument
            // 
            this.m_driverimageradiobuttonGrayscaleDocument.Access = null;
            this.m_driverimageradiobuttonGrayscaleDocument.BackColor = System.Drawing.Color.Transparent;
            this.m_driverimageradiobuttonGrayscaleDocument.LabelName = null;
            this.m_driverimageradiobuttonGrayscaleDocument.Location = new System.Drawing.Point(25, 36);
            this.m_driverimageradiobuttonGrayscaleDocument.Name = "m_driverimageradiobuttonGrayscaleDocument";
            this.m_driverimageradiobuttonGrayscaleDocument.SettingName = "imageformat";
            this.m_driverimageradiobuttonGrayscaleDocument.Size = new System.Drawing.Size(20, 16);
            this.m_driverimageradiobuttonGrayscaleDocument.TabIndex = 1;
            this.m_driverimageradiobuttonGrayscaleDocument.UseVisualStyleBackColor = false;
            this.m_driverimageradiobuttonGrayscaleDocument.ValueForChecked = "gray_8";
            this.m_driverimageradiobuttonGrayscaleDocument.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_labelSeparatorMain
            // 
            this.m_labelSeparatorMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_labelSeparatorMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_labelSeparatorMain.Location = new System.Drawing.Point(8, 496);
            this.m_labelSeparatorMain.Name = "m_labelSeparatorMain";
            this.m_labelSeparatorMain.Size = new System.Drawing.Size(636, 3);
            this.m_labelSeparatorMain.TabIndex = 16;
            // 
            // m_driverbuttonPreview
            // 
            this.m_driverbuttonPreview.Access = null;
            this.m_driverbuttonPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_driverbuttonPreview.LabelName = "preview";
            this.m_driverbuttonPreview.Location = new System.Drawing.Point(293, 4);
            this.m_driverbuttonPreview.Name = "m_driverbuttonPreview";
            this.m_driverbuttonPreview.SettingName = null;
            this.m_driverbuttonPreview.Size = new System.Drawing.Size(112, 23);
            this.m_driverbuttonPreview.TabIndex = 13;
            this.m_driverbuttonPreview.Text = "Preview >";
            this.m_driverbuttonPreview.ToolTipName = null;
            this.m_driverbuttonPreview.Visible = false;
            this.m_driverbuttonPreview.Click += new System.EventHandler(this.m_driverbuttonNext_Click);
            // 
            // m_driverbuttonAdjust
            // 
            this.m_driverbuttonAdjust.Access = null;
            this.m_driverbuttonAdjust.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_driverbuttonAdjust.LabelName = "adjust";
            this.m_driverbuttonAdjust.Location = new System.Drawing.Point(294, 4);
            this.m_driverbuttonAdjust.Name = "m_driverbuttonAdjust";
            this.m_driverbuttonAdjust.SettingName = null;
            this.m_driverbuttonAdjust.Size = new System.Drawing.Size(112, 23);
            this.m_driverbuttonAdjust.TabIndex = 13;
            this.m_driverbuttonAdjust.Text = "Adjust >";
            this.m_driverbuttonAdjust.ToolTipName = null;
            this.m_driverbuttonAdjust.Visible = false;
            this.m_driverbuttonAdjust.Click += new System.EventHandler(this.m_driverbuttonNext_Click);
            // 
            // m_driverpreviewcontrol
            // 
            this.m_driverpreviewcontrol.ActiveSelectionBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(182)))));
            this.m_driverpreviewcontrol.ActiveSelectionGripRotateColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(215)))), ((int)(((byte)(40)))));
            this.m_driverpreviewcontrol.ActiveSelectionGripRotateOutlineColor = System.Drawing.Color.Black;
            this.m_driverpreviewcontrol.ActiveSelectionGripSizeColor = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(204)))), ((int)(((byte)(255)))));
            this.m_driverpreviewcontrol.ActiveSelectionGripSizeOutlineColor = System.Drawing.Color.Black;
            this.m_driverpreviewcontrol.AllowUserInput = true;
            this.m_driverpreviewcontrol.AllowUserRotate = true;
            this.m_driverpreviewcontrol.CurrentSelection = null;
            this.m_driverpreviewcontrol.CurrentSelectionFrame = null;
            this.m_driverpreviewcontrol.Image = null;
            this.m_driverpreviewcontrol.InactiveSelectionBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(205)))), ((int)(((byte)(182)))));
            this.m_driverpreviewcontrol.InactiveSelectionGripRotateColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.m_driverpreviewcontrol.InactiveSelectionGripRotateOutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.m_driverpreviewcontrol.InactiveSelectionGripSizeColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.m_driverpreviewcontrol.InactiveSelectionGripSizeOutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.m_driverpreviewcontrol.Location = new System.Drawing.Point(359, 56);
            this.m_driverpreviewcontrol.Name = "m_driverpreviewcontrol";
            this.m_driverpreviewcontrol.OutlinePhysicalArea = false;
            this.m_driverpreviewcontrol.PhysicalHeight = 0D;
            this.m_driverpreviewcontrol.PhysicalWidth = 0D;
            this.m_driverpreviewcontrol.Resolution = 200;
            this.m_driverpreviewcontrol.RulerBackColor = System.Drawing.Color.White;
            this.m_driverpreviewcontrol.RulerBackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_driverpreviewcontrol.RulerFont = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_driverpreviewcontrol.RulerTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.m_driverpreviewcontrol.RulerTextColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(207)))), ((int)(((byte)(207)))));
            this.m_driverpreviewcontrol.SelectionGripSize = 8;
            this.m_driverpreviewcontrol.SelectionMinHeight = 0;
            this.m_driverpreviewcontrol.SelectionMinWidth = 0;
            this.m_driverpreviewcontrol.ShowSelections = true;
            this.m_driverpreviewcontrol.Size = new System.Drawing.Size(288, 436);
            this.m_driverpreviewcontrol.TabIndex = 11;
            this.m_driverpreviewcontrol.Unit = Velneto.LorsaTix.OS.Units.Unit.Inches;
            this.m_driverpreviewcontrol.UpdatingFromDriver = false;
            this.m_driverpreviewcontrol.ZoomLevel = 1D;
            this.m_driverpreviewcontrol.SelectionChanged += new Velneto.LorsaTix.UI.SelectionChangedEventHandler(this.m_driverpreviewcontrol_SelectionChanged);
            this.m_driverpreviewcontrol.SettingChanged += new Velneto.LorsaTix.UI.DriverForms.SettingChangedEventHandler(this.MainForm_SettingChanged);
            // 
            // m_trackbarZoom
            // 
            this.m_trackbarZoom.AutoSize = false;
            this.m_trackbarZoom.Location = new System.Drawing.Point(448, 23);
            this.m_trackbarZoom.Name = "m_trackbarZoom";
            this.m_trackbarZoom.Size = new System.Drawing.Size(112, 24);
            this.m_trackbarZoom.TabIndex = 29;
            this.m_trackbarZoom.TickStyle = System.Windows.Forms.TickStyle.None;
            this.m_trackbarZoom.Scroll += new System.EventHandler(this.m_trackbarZoom_Scroll);
            // 
            // m_pictureboxZoomOut
            // 
            this.m_pictureboxZoomOut.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.zoomMinus;
            this.m_pictureboxZoomOut.Location = new System.Drawing.Point(440, 34);
            this.m_pictureboxZoomOut.Name = "m_pictureboxZoomOut";
            this.m_pictureboxZoomOut.Size = new System.Drawing.Size(8, 8);
            this.m_pictureboxZoomOut.TabIndex = 30;
            this.m_pictureboxZoomOut.TabStop = false;
            // 
            // m_pictureboxZoomIn
            // 
            this.m_pictureboxZoomIn.Image = global::Velneto.LorsaTix.TwainGui.Properties.Resources.zoomPlus;
            this.m_pictureboxZoomIn.Location = new System.Drawing.Point(560, 32);
            this.m_pictureboxZoomIn.Name = "m_pictureboxZoomIn";
            this.m_pictureboxZoomIn.Size = new System.Drawing.Size(8, 8);
            this.m_pictureboxZoomIn.TabIndex = 30;
            this.m_pictureboxZoomIn.TabStop = false;
            // 
            // m_panelButtons
            // 
            this.m_panelButtons.Controls.Add(this.m_driverbuttonCancel);
            this.m_panelButtons.Controls.Add(this.m_driverbuttonScan);
            this.m_panelButtons.Controls.Add(this.m_driverbuttonOK);
            this.m_panelButtons.Controls.Add(this.m_driverbuttonPreview);
            this.m_panelButtons.Controls.Add(this.m_driverbuttonBack);
            this.m_panelButtons.Controls.Add(this.m_driverbuttonAdjust);
            this.m_panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_panelButtons.Location = new System.Drawing.Point(0, 498);
            this.m_panelButtons.Name = "m_panelButtons";
            this.m_panelButtons.Size = new System.Drawing.Size(652, 31);
            this.m_panelButtons.TabIndex = 31;
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(652, 529);
            this.Controls.Add(this.m_pictureboxZoomOut);
            this.Controls.Add(this.m_trackbarZoom);
            this.Controls.Add(this.m_driverimagebuttonRulers);
            this.Controls.Add(this.m_driverimagebuttonHelp);
            this.Controls.Add(this.m_driverimagebuttonAbout);
            this.Controls.Add(this.m_driverpreviewcontrol);
            this.Controls.Add(this.m_pictureboxZoomIn);
            this.Controls.Add(this.m_labelSeparatorMain);
            this.Controls.Add(this.m_panelButtons);
            this.Controls.Add(this.m_tabcontrolAdvanced);
            this.Controls.Add(this.m_panelBasic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "<Sample Scanner Software>";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.MainForm_Layout);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.m_tabcontrolAdvanced.ResumeLayout(false);
            this.m_drivertabpageOutput.ResumeLayout(false);
            this.m_drivergroupboxProperties.ResumeLayout(false);
            this.m_drivergroupboxSelectPhotos.ResumeLayout(false);
            this.m_drivergroupboxSelectDocument.ResumeLayout(false);
            this.m_drivertabpageEnhancementsColor.ResumeLayout(false);
            this.m_drivertabpageAdjustmentsColor.ResumeLayout(false);
            this.m_drivertabpageAdjustmentsBitonal.ResumeLayout(false);
            this.m_drivertabpageAdjustmentsBitonal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureboxInvertColors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_drivertrackbarContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_drivertrackbarThreshold)).EndInit();
            this.m_panelBasic.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.m_panelScanWhat.ResumeLayout(false);
            this.m_panelScanAsPhotos.ResumeLayout(false);
            this.m_panelScanAsDocument.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_trackbarZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureboxZoomOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureboxZoomIn)).EndInit();
            this.m_panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Calls UpdateSuspend and then UpdateResume straight after, with nothing in between.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            UpdateSuspend();
            UpdateResume();
        }

        /// <summary>
        /// The stages in wizard order. Basic is 0, so it is also the value of a stage field before
        /// any stage is shown.
        /// </summary>
        private enum Stage
        {
            Basic = 0,
            Preview = 1,
            Adjust = 2,
        }
    }
}
