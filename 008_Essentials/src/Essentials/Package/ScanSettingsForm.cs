/*
 * Lets the user edit picture and document scan settings, the default scan destination on older
 * printer models, and a list of scan-to programs on newer models. OnFormSwitchingIn builds the
 * form once: it subscribes to printer changes, records panel positions, fills the combo boxes,
 * loads values from the settings store, from the printer hardware and from the saved program list,
 * and then installs the OK and Cancel actions. Control events set a dirty flag, but only after
 * loading has finished. OK checks that the same printer is still connected, validates the
 * controls, and then writes the settings store, the program list and the hardware, in that order.
 * A printer change ends the workflow and blocks a later save. Save folders are shown as display
 * names in the text boxes and stored as real paths, and the form converts between the two.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Collections.Specialized;
using System.Collections.ObjectModel;

using Inkjet.Core;
using Inkjet.DeviceSettings;
using Inkjet.Hardware;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using Inkjet.Localization;
using Inkjet.Windows;
using Inkjet.Windows.Action;

using GetAppTreeNodes = Inkjet.DeviceSettings.GetApplications;
using Application = Inkjet.DeviceSettings.Application;

using Essentials.Package.Properties;
using CustomMessageBox = CommonControls.Forms.MessageForm;
using SPPrinterSDKLib;
using Inkjet.Configuration.AiO;
using System.ComponentModel;

namespace Essentials.Package
{
    /// <summary>
    /// One instance is reused across switches in and out of the workflow; m_FormLoaded makes the
    /// full setup run only on the first switch-in, and later switch-ins only re-subscribe the
    /// printer event.
    /// </summary>
    public class ScanSettingsForm : WorkflowForm
    {
        /// <summary>
        /// Win32 system-command code for the window Close command, compared against WParam in
        /// WndProc.
        /// </summary>
        private const int SC_CLOSE = 0xF060;
        /// <summary>
        /// Win32 message sent for title-bar and system-menu commands; WndProc watches it to notice
        /// a Close request.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Cap on the saved scan-to program list; SetScanToApplications and the Browse handler trim
        /// to this size, and it also serves as the index where the trim logic looks for the entry
        /// that must be kept.
        /// </summary>
        private const int MAX_ApplicationNum = 10;
        /// <summary>
        /// Tooltip display time in milliseconds, passed to ToolTip.Show by NotifyUserWithToolTip.
        /// </summary>
        private const int m_DurationTimeToolTip = 3000;

        /// <summary>
        /// A browsed program whose friendly name matches this, ignoring case, has its nickname
        /// replaced by the localized resource string of the same key.
        /// </summary>
        private const string NodepadApplication = "Notepad";

        /// <summary>
        /// Stays false while SetupForm fills the controls, so that programmatic changes don't mark
        /// the settings as changed; once it is true, OnFormSwitchingIn skips the full setup.
        /// </summary>
        private bool m_FormLoaded = false;
        /// <summary>
        /// Dirty flag set by SettingsHasChanged; OK saves only when it is set, and Cancel asks for
        /// confirmation only when it is set.
        /// </summary>
        private bool m_IsSettingsChanged = false;
        /// <summary>
        /// Set when SetupForm catches an exception; OnFormSwitchingIn then returns false, so the
        /// caller knows the setup failed.
        /// </summary>
        private bool m_ErrorOnGetSettings = false;
        /// <summary>
        /// Raised briefly while the program combo is set back to its previous selection, so that
        /// this restore doesn't count as a user change.
        /// </summary>
        private bool m_SurpressSettingsChanged = false;
        /// <summary>
        /// The exception SetupForm caught, exposed through SettingsException for the caller.
        /// </summary>
        private Exception m_SettingsException = null;
        /// <summary>
        /// Set by SaveSettings when validation fails, which keeps OnOKAction from navigating home;
        /// a successful save or a window Close command clears it.
        /// </summary>
        private bool m_CancelClose = false;
        /// <summary>
        /// When true, Cancel leaves without the confirmation prompt; it is set after a successful
        /// save or a printer change and cleared after a failed validation.
        /// </summary>
        private bool m_OverrideCancel = false;
        /// <summary>
        /// Characters that the base-name text boxes refuse; the constructor fills it and both boxes
        /// share this one list.
        /// </summary>
        private List<char> m_RestrictedCharacters = new List<char>();
        /// <summary>
        /// Candidate programs from the application tree, plus the entry from Installed.HomeCenter
        /// at the front when it isn't already there; used to top up the saved list.
        /// </summary>
        private List<Application> m_ScanToApplications = new List<Application>();
        /// <summary>
        /// The persisted program list shown in the combo; the most recently chosen program sits at
        /// index 0.
        /// </summary>
        private Collection<Application> m_SavedApplications = new Collection<Application>();
        private AiOPrinters m_AiOPrinters = null;
        /// <summary>
        /// Recorded only for older models in SetControlsFromHardware; stays null for newer models,
        /// so the printer-change handler never compares against it for them.
        /// </summary>
        private AiOPrinter m_LastConnectedPrinter = null;
        /// <summary>
        /// False after a printer change to a different printer; OK then refuses to save, because
        /// the loaded values belong to the previous printer.
        /// </summary>
        private bool m_IsSamePrinterConnected = false;
        /// <summary>
        /// Real file-system folder behind the document location text box, as opposed to the
        /// localized text shown in the box.
        /// </summary>
        private string m_DocumentSavePath = null;
        /// <summary>
        /// Real file-system folder behind the picture location text box.
        /// </summary>
        private string m_PictureSavePath = null;
        private INavigateAction m_OKAction = null;
        private INavigateAction m_CancelAction = null;

        /// <summary>
        /// The seven Point fields hold the designer positions of the Scan As, File Format,
        /// Resolution and Quality rows, so the rows can be shifted up for some models and put back
        /// later.
        /// </summary>
        private Point m_ScanAsPanelDocLocation = new Point();
        private Point m_FileFormatPanelDocLoaction = new Point();
        private Point m_ResolutionPanelDocLocation = new Point();
        private Point m_ScanAsPanelPicLocation = new Point();
        private Point m_FileFormatPanelPicLoaction = new Point();
        private Point m_ResolutionPanelPicLocation = new Point();
        private Point m_QualityPanelPicLocation = new Point();

        /// <summary>
        /// Last real program chosen in the combo; restored when the user cancels the Browse dialog.
        /// </summary>
        private Application m_LastSelectedApp = null;
        /// <summary>
        /// Snapshot of the stored settings taken at load time; when auto-save is off,
        /// SaveSettingsToXML writes the base name and location from this snapshot instead of from
        /// the disabled controls.
        /// </summary>
        private ScanSettingsToFile m_InitialScanSettings = new ScanSettingsToFile();
        /// <summary>
        /// Static, so the value is shared by every instance in the process: the first
        /// SetScanToApplications call saves the computed defaults, and later calls don't save
        /// again.
        /// </summary>
        private static bool m_InitilizeScanToApp = false;

        #region Public Properties
        /// <summary>
        /// Checked by the caller after a switch-in to learn whether loading the settings failed.
        /// </summary>
        public bool ErrorOnGetSettings
        {
            get
            {
                return m_ErrorOnGetSettings;
            }
        }

        public Exception SettingsException
        {
            get
            {
                return m_SettingsException;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// InitializeComponent must run first, because InitializeRestrictChars assigns the list to
        /// text boxes that InitializeComponent creates.
        /// </summary>
        public ScanSettingsForm()
        {
            this.InitializeComponent();
            this.InitializeRestrictChars();

            // Turns off printer switching for this form; InitializeNavigateActions passes the
            // value on to the navigation strip.
            this.EnablePrinterSwitching = false;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Replaces every navigation action with this form's OK and Cancel actions and marks them
        /// as the accept and cancel actions. When the navigation strip manager service and its
        /// strip exist, the same actions are pushed to the strip; otherwise they are only set on
        /// the form.
        /// </summary>
        private void InitializeNavigateActions()
        {
            m_OKAction = new CustomAction(new CustomeActionDelegate(this.OnOKAction));
            m_OKAction.Text = Resources.OK;
            m_OKAction.Enabled = true;

            m_CancelAction = new CustomAction(new CustomeActionDelegate(this.OnCancelAction));
            m_CancelAction.Text = Resources.Cancel;
            m_CancelAction.Enabled = true;

            this.NavigateActions.Clear();
            this.NavigateActions.Add(m_OKAction);
            this.NavigateActions.Add(m_CancelAction);
            this.AcceptAction = m_OKAction;
            this.CancelAction = m_CancelAction;

            INavigationStripManager navManager =
                ServiceLocator.Current.GetService<INavigationStripManager>() as INavigationStripManager;

            if ((navManager != null) && (navManager.NavigationStrip != null))
            {
                INavigationStrip navStrip = navManager.NavigationStrip;

                navStrip.SetActions(this.NavigateActions, this.AcceptAction, this.CancelAction);
                navStrip.EnableSelectPrinter = this.EnablePrinterSwitching;
            }
        }

        /// <summary>
        /// Builds the list of characters that Windows doesn't allow in file names and gives it to
        /// both base-name text boxes, replacing the restricted lists the designer loaded from
        /// resources.
        /// </summary>
        private void InitializeRestrictChars()
        {
            m_RestrictedCharacters.Add(@"\"[0]);
            m_RestrictedCharacters.Add(@"/"[0]);
            m_RestrictedCharacters.Add(@":"[0]);
            m_RestrictedCharacters.Add(@"*"[0]);
            m_RestrictedCharacters.Add(@"?"[0]);
            // The verbatim literal "" is a one-character string holding a double quote; [0] takes
            // that character.
            m_RestrictedCharacters.Add(@""""[0]);
            m_RestrictedCharacters.Add(@"<"[0]);
            m_RestrictedCharacters.Add(@">"[0]);
            m_RestrictedCharacters.Add(@"|"[0]);

            m_BaseNameDocTextBox.RestrictedCharacters = m_RestrictedCharacters;
            m_BaseNamePicTextBox.RestrictedCharacters = m_RestrictedCharacters;
        }

        /// <summary>
        /// Takes the printer collection from the hardware manager service and subscribes to
        /// current-printer changes so the form can react when the user switches printers.
        /// </summary>
        private void InitializeConnectedPrinters()
        {
            IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>() as IHardwareManager;
            if (hardwareManager != null)
            {
                m_AiOPrinters = hardwareManager.AiOPrinters;
            }

            m_AiOPrinters.CurrentPrinterChanged += new EventHandler(this.Connection_CurrentPrinterChanged);
        }

        /// <summary>
        /// On the first call, runs the full setup under a wait cursor and returns false if loading
        /// failed. On later calls it only re-subscribes the printer event; removing the handler
        /// before adding it keeps it attached exactly once, because removing a delegate that isn't
        /// attached does nothing.
        /// </summary>
        public override bool OnFormSwitchingIn()
        {
            if (m_FormLoaded)
            {
                if (m_AiOPrinters != null)
                {
                    m_AiOPrinters.CurrentPrinterChanged -= new EventHandler(this.Connection_CurrentPrinterChanged);
                    m_AiOPrinters.CurrentPrinterChanged += new EventHandler(this.Connection_CurrentPrinterChanged);
                }

                return true;
            }

            this.Cursor = Cursors.WaitCursor;

            // Keeps the flag false while the controls are filled, so their change events don't set
            // m_IsSettingsChanged.
            m_FormLoaded = false;   //avoid triggering onChange event

            // Printers must be known first, because SetupForm asks the current printer for its
            // model family. Panel positions are recorded before SetupForm, because
            // InitializeControlState may move those panels.
            this.InitializeConnectedPrinters();
            this.InitializeBackupLocation();
            this.SetupForm();
            this.InitializeNavigateActions();

            m_FormLoaded = true;
            // A fresh load matches the printer now connected, so OK is allowed until a printer
            // change says otherwise.
            m_IsSamePrinterConnected = true;

            this.Cursor = Cursors.Arrow;

            return !this.ErrorOnGetSettings;
        }

        /// <summary>
        /// Fetches the printer collection again and detaches the printer handler, so the hidden
        /// form no longer terminates the workflow on a printer change.
        /// </summary>
        public override bool OnFormSwitchingOut()
        {
            IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>() as IHardwareManager;
            if (hardwareManager != null)
            {
                m_AiOPrinters = hardwareManager.AiOPrinters;
            }

            m_AiOPrinters.CurrentPrinterChanged -= new EventHandler(this.Connection_CurrentPrinterChanged);

            return base.OnFormSwitchingOut();
        }

        /// <summary>
        /// Records the designer positions of the optional rows before SetScanAsControl can move
        /// them.
        /// </summary>
        private void InitializeBackupLocation()
        {
            m_ScanAsPanelDocLocation = m_ScanAsPanelDoc.Location;
            m_FileFormatPanelDocLoaction = m_FileFormatPanelDoc.Location;
            m_ResolutionPanelDocLocation = m_ResolutionPanelDoc.Location;
            m_ScanAsPanelPicLocation = m_ScanAsPanelPic.Location;
            m_FileFormatPanelPicLoaction = m_FileFormatPanelPic.Location;
            m_ResolutionPanelPicLocation = m_ResolutionPanelPic.Location;
            m_QualityPanelPicLocation = m_QualityPanelPic.Location;
        }

        /// <summary>
        /// The file-name panels are enabled only when prompting is off. Newer models hide the
        /// destination panel and the program-list button panel; older models hide the program combo
        /// panel. The Scan As layout then follows the connected model.
        /// </summary>
        private void InitializeControlState(bool isNewModel)
        {
            m_PicturesPanel.Enabled = !m_PromptForFilenamePicRadioButton.Checked;
            m_DocumentsPanel.Enabled = !m_PromptForFilenameDocRadioButton.Checked;

            m_ScanSettingsTabControl.SelectedTab = m_TabGeneral;

            if (isNewModel)
            {
                this.m_GeneralDefaultPanel.Visible = false;
                this.m_GeneralProgramListOldPanel.Visible = false;
            }
            else
            {
                this.m_GeneralProgramNewPanel.Visible = false;
            }

            // With no current printer the model name is null, and SetScanAsControl leaves the
            // layout as it is.
            string modelName = (m_AiOPrinters != null && m_AiOPrinters.CurrentPrinter != null) ? m_AiOPrinters.CurrentPrinter.ModelName : null;

            SetScanAsControl(modelName);
        }

        private void SetDefaultScantoApp(Collection<Application> scanToAppList)
        {
        }

        /// <summary>
        /// For models matched by the configuration helper, hides the Scan As rows and moves the
        /// rows below them up; for all other models it restores the original layout.
        /// </summary>
        private void SetScanAsControl(string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
            {
                return;
            }

            bool remover = BRAVOVANConfigurationHelper.Is2150(modelName)
                || BRAVOVANConfigurationHelper.Is2170(modelName)
                || BRAVOVANConfigurationHelper.Is6_1(modelName);

            if (remover)
            {
                SetNoScanAsControlState();
            }
            else
            {
                SetScanAsControlState();
            }
        }

        /// <summary>
        /// Saves and then goes home. A printer-status problem or a LockFailedException keeps the
        /// form open. Other exceptions are reported, but the form still closes. A failed validation
        /// sets m_CancelClose inside SaveSettings, and the finally block then stays on the form.
        /// </summary>
        private void OnOKAction()
        {
            bool closeForm = true;
            try
            {
                // A true result means the save is blocked; the return still runs the finally
                // block, and there closeForm being false keeps the form open.
                if (CheckPrinterConnectedStatus())
                {
                    //If the printer is disconnected or switched, do NOT save current settings
                    closeForm = false;
                    return;
                }

                // When nothing changed, nothing is written, but the finally block still goes home.
                if (m_IsSettingsChanged == true)
                {
                    SaveSettings();
                }
            }
            catch (LockFailedException ex)
            {
                ErrorHandler.Handle(this, ErrorCode.SettingsLockFailed, Resources.PrinterBusyTryAgainLater, ex);
                this.Cursor = Cursors.Arrow;
                // Keeps the form open so the user can retry once the printer is no longer busy.
                closeForm = false;
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(this, ErrorCode.SettingsSaveFailed, Resources.ErrorOccurredInSettings, ex);
            }
            finally
            {
                if ((closeForm) && (!m_CancelClose))
                {
                    IWindowManager navigationManager = ServiceLocator.Current.GetService<IWindowManager>() as IWindowManager;
                    if (navigationManager != null)
                    {
                        navigationManager.ShowHomeForm();
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation only when there are unsaved changes and no save or printer change
        /// has already overridden the prompt. Answering No keeps the form. If showing the prompt
        /// throws, cancelClose stays false, so the form still leaves.
        /// </summary>
        private void OnCancelAction()
        {
            bool cancelClose = false;

            try
            {
                if (!m_OverrideCancel && m_IsSettingsChanged)
                {
                    DialogResult result = CustomMessageBox.Show(Resources.ConfirmSettingsCancel,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.YesNo, Resources.AiO);

                    cancelClose = (result == DialogResult.No);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(this, ErrorCode.SettingsCancelFailed, Resources.ErrorOccurredInSettings, ex);
            }
            finally
            {
                if (!cancelClose)
                {
                    // Detaches the printer handler before leaving, as OnFormSwitchingOut does.
                    m_AiOPrinters.CurrentPrinterChanged -= new EventHandler(Connection_CurrentPrinterChanged);

                    IWindowManager navigationManager = ServiceLocator.Current.GetService<IWindowManager>() as IWindowManager;
                    if (navigationManager != null)
                    {
                        navigationManager.ShowHomeForm();
                    }
                }
            }
        }

        /// <summary>
        /// May be raised on a non-UI thread, so the handler re-invokes itself synchronously on the
        /// form's thread before it touches any controls.
        /// </summary>
        private void Connection_CurrentPrinterChanged(object sender, EventArgs args)
        {
            if (InvokeRequired)
            {
                this.Invoke(new EventHandler(Connection_CurrentPrinterChanged), new object[] { sender, args });
                return;
            }

            if (!IsDisposed)
            {
                // After a printer change the workflow is terminated and Cancel must not prompt
                // about unsaved changes.
                m_OverrideCancel = true;

                if (Workflow != null)
                {
                    this.Workflow.Terminate();
                }
            }

            // Adjusts the Scan As layout to the newly connected model, even after the workflow was
            // terminated.
            string modelName = (m_AiOPrinters != null && m_AiOPrinters.CurrentPrinter != null) ? m_AiOPrinters.CurrentPrinter.ModelName : null;
            SetScanAsControl(modelName);
            // Without a recorded printer (newer models, or no hardware load yet),
            // m_IsSamePrinterConnected keeps its current value.
            if (m_AiOPrinters == null || m_AiOPrinters.CurrentPrinter == null || m_LastConnectedPrinter == null)
            {
                return;
            }

            // For older models, switching back to the original printer sets the flag to true
            // again, so OK can save.
            m_IsSamePrinterConnected = m_AiOPrinters.CurrentPrinter.Equals(m_LastConnectedPrinter);
        }

        /// <summary>
        /// The order matters: the model type decides which controls are filled; combos are filled
        /// before values are selected from the store; the hardware and program lists follow; events
        /// are subscribed last. An unsupported printer family throws from
        /// IsConnectedPrinterNewModel and lands in the general catch.
        /// </summary>
        private void SetupForm()
        {
            try
            {
                bool isNewModel = IsConnectedPrinterNewModel();

                SetComboBoxesFromEnums(isNewModel);
                SetControlsFromXML();
                SetControlsFromHardware(isNewModel);
                SetScanToApplications(isNewModel);

                this.InitializeControlState(isNewModel);

                UpdateCheckBtnImage();
                SubscribEvents();
            }
            catch (LockFailedException ex)
            {
                ErrorHandler.Handle(this, ErrorCode.SettingsLockFailed, Resources.PrinterBusyTryAgainLater, ex);
                m_SettingsException = ex;
                // OnFormSwitchingIn returns the negation of this flag, so the caller learns that
                // loading failed.
                m_ErrorOnGetSettings = true;
                this.Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(this, ErrorCode.SettingsFormSetupFailed, Resources.ErrorOccurredInSettings, ex);
                m_SettingsException = ex;
                m_ErrorOnGetSettings = true;
            }
        }

        /// <summary>
        /// Newer models only. Merges the saved list with the entry from Installed.HomeCenter, Paint
        /// and the tree candidates, up to MAX_ApplicationNum entries, and drops invalid programs.
        /// Example with that entry installed: 3 saved programs without it become 4 after it is
        /// appended, 5 after Paint, and then tree candidates fill the list up to 10.
        /// </summary>
        private void SetScanToApplications(bool isNewModel)
        {
            if (!isNewModel)
            {
                return;
            }

            List<TreeNode> nodes;
            GetAppTreeNodes.GetAppTreeViewNodes(out nodes);
            foreach (TreeNode topNode in nodes)
            {
                TreeNodeCollection children = topNode.Nodes;
                foreach (TreeNode child in children)
                {
                    // Each child node's Tag holds an Application; top-level nodes are only groups.
                    this.m_ScanToApplications.Add(child.Tag as Application);
                }
            }

            string defaultApp = string.Empty;
            string installPath = string.Empty;
            bool isHCInstalled = Installed.HomeCenter(ref defaultApp, ref installPath);
            Application app = new Application();
            if (isHCInstalled)
            {
                app.Path = defaultApp;
                app.Nickname = GetAppTreeNodes.GetFriendlyName(defaultApp);
                app.Filename = Path.GetFileName(defaultApp);

                // Contains relies on Application's equality, so the entry is inserted at the front
                // only when no equal program is already listed.
                if (!m_ScanToApplications.Contains(app))
                {
                    m_ScanToApplications.Insert(0, app);
                }
            }

            m_SavedApplications = Inkjet.DeviceSettings.DeviceSettings.GetScanToApplications();
            // When the saved list is full and lacks app, the tenth entry is dropped and app goes
            // to the front, so the count stays 10. Example: 10 saved entries become 9 after
            // RemoveAt(9) and 10 again after Insert(0).
            if ((m_SavedApplications.Count >= MAX_ApplicationNum) && (!m_SavedApplications.Contains(app)))
            {
                m_SavedApplications.RemoveAt(MAX_ApplicationNum - 1);
                m_SavedApplications.Insert(0, app);
            }

            // True only when app is still missing and the list has room; the selection further
            // down checks this flag.
            bool bUsedHCAsDefault = isHCInstalled && !m_SavedApplications.Contains(app) && (m_SavedApplications.Count < MAX_ApplicationNum);
            // Home Center is installed but not saved yet, add it as the default one
            if (bUsedHCAsDefault)
            {
                m_SavedApplications.Add(app);
            }

            // Paint is offered only while the list has room; AddPaintToScanToApplication itself
            // skips a duplicate.
            if (m_SavedApplications.Count < MAX_ApplicationNum)
            {
                AddPaintToScanToApplication(m_SavedApplications);
            }

            // Tops up with candidates in tree order and stops as soon as the cap is reached.
            foreach (Application application in m_ScanToApplications)
            {
                if (m_SavedApplications.Count >= MAX_ApplicationNum)
                {
                    break;
                }

                if (!m_SavedApplications.Contains(application))
                {
                    m_SavedApplications.Add(application);
                }
            }

            // Walks backwards so that RemoveAt doesn't shift entries that haven't been checked
            // yet.
            for (int i = m_SavedApplications.Count - 1; i >= 0; i--)
            {
                if (!m_SavedApplications[i].IsValidApp())
                {
                    m_SavedApplications.RemoveAt(i);
                }
            }

            SetScanToApplicationCombo(m_SavedApplications);
            bool isHCInSavedApplications = false;
            isHCInSavedApplications = CheckHCIsInSavedApplications(m_SavedApplications);
            // On the first run in the process, when app was just appended and a saved entry
            // carries the nickname that CheckHCIsInSavedApplications looks for, the first
            // candidate is selected; otherwise the first saved program is. An empty list after
            // filtering makes the indexer throw, and SetupForm catches that.
            Application defaultApp2Show = (bUsedHCAsDefault && !m_InitilizeScanToApp && isHCInSavedApplications != false) ? m_ScanToApplications[0] : m_SavedApplications[0];
            this.m_ScanToAppliactionCombo.SelectedItem = defaultApp2Show;
            m_LastSelectedApp = defaultApp2Show;
            // The first setup in the process writes the computed defaults through SaveSettings.
            // That call sets m_OverrideCancel, which is then cleared so that a later Cancel still
            // prompts about the user's own changes.
            if (!m_InitilizeScanToApp)
            {
                //Set default value for next time.
                SaveSettings();
                m_OverrideCancel = false;
                m_InitilizeScanToApp = true;
            }
        }


        /// <summary>
        /// Returns true as soon as a saved entry's nickname equals the fixed literal; an empty list
        /// returns false.
        /// </summary>
        private bool CheckHCIsInSavedApplications(Collection<Application> savedApplications)
        {
            bool isHCInSavedApplications = false;
            foreach (Application application in savedApplications)
            {
                if (application.Nickname.Equals("VELNETO AiO Home Center"))
                {
                    isHCInSavedApplications = true;
                    break;
                }
                else
                {
                    isHCInSavedApplications = false;
                }
            }
            return isHCInSavedApplications;
        }

        /// <summary>
        /// Builds the Paint entry from the system folder path and adds it only when no equal entry
        /// is present.
        /// </summary>
        private void AddPaintToScanToApplication(Collection<Application> applications)
        {
            Application app = new Application();
            app.Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mspaint.exe");
            app.Nickname = GetAppTreeNodes.GetFriendlyName(app.Path);
            app.Filename = Path.GetFileName(app.Path);
            if (!applications.Contains(app))
            {
                applications.Add(app);
            }
        }

        /// <summary>
        /// The last combo item is always the Browse string, not an Application; the selection
        /// handler treats the last index as the request to open the file dialog.
        /// </summary>
        private void SetScanToApplicationCombo(Collection<Application> applications)
        {
            // remove all items before adding new items
            m_ScanToAppliactionCombo.Items.Clear();
            //add the applications to the combobox
            foreach (Application application in applications)
            {
                m_ScanToAppliactionCombo.Items.Add(application);
            }

            //add last entry as "Browse..."
            m_ScanToAppliactionCombo.Items.Add(Resources.Browse);
        }
        
        /// <summary>
        /// Fills the combos with localized Item objects before any value is selected. Resolutions
        /// are stored as ints parsed from the item names, so SetControlsFromXML can select them
        /// with the stored int values. Newer models leave out 1200 and 2400: a list holding 300,
        /// 600 and 1200 gives 300 and 600.
        /// </summary>
        private void SetComboBoxesFromEnums(bool isNewModel)
        {            
            m_ScanPicAsComboBox.Items.Add(LocalizeTypes.GetItem(typeof(ScanAs), ScanAs.UserSelect));
            m_ScanPicAsComboBox.Items.Add(LocalizeTypes.GetItem(typeof(ScanAs), ScanAs.Picture));
            
            m_FileFormatPicComboBox.Items.AddRange(LocalizeTypes.GetItemsFromXml(typeof(FileFormatPicEnum)));
            m_QualityComboBox.Items.AddRange(LocalizeTypes.GetItemsFromXml(typeof(ScanPictureQualityEnum)));

            List<Item> resolutionItems = LocalizeTypes.GetItemsFromXml(typeof(ResolutionPicEnum));
            foreach (Item item in resolutionItems)
            {
                if (!isNewModel || (!item.FriendlyName.Equals("1200") && !item.FriendlyName.Equals("2400")))
                {
                    m_ResolutionPicComboBox.Items.Add(int.Parse(item.FriendlyName));
                }
            }

            m_ScanAsDocComboBox.Items.Add(LocalizeTypes.GetItem(typeof(ScanAs), ScanAs.Document));
            m_ScanAsDocComboBox.Items.Add(LocalizeTypes.GetItem(typeof(ScanAs), ScanAs.DocumentSU));

            m_FileFormatDocComboBox.Items.AddRange(LocalizeTypes.GetItemsFromXml(typeof(FileFormatDocEnum)));

            // Without OCR, the first two document formats are removed; index 0 is removed twice
            // because each removal shifts the next item to the front. Example: [A, B, C, D]
            // becomes [C, D].
            if (!Installed.Ocr())
            {
                m_FileFormatDocComboBox.Items.RemoveAt(0);
                m_FileFormatDocComboBox.Items.RemoveAt(0);
            }

            resolutionItems.Clear();
            resolutionItems = LocalizeTypes.GetItemsFromXml(typeof(ResolutionDocEnum));
            foreach (Item item in resolutionItems)
            {
                if (!isNewModel || (!item.FriendlyName.Equals("1200") && !item.FriendlyName.Equals("2400")))
                {
                    m_ResolutionDocComboBox.Items.Add(int.Parse(item.FriendlyName));
                }
            }

            // The destination list exists only for older models; the card-reader entry appears
            // only when the current model's configuration allows scanning to a card.
            if (!isNewModel)
            {
                resolutionItems.Clear();
                resolutionItems = LocalizeTypes.GetItemsFromXml(typeof(ScanToTypeEnum));
                foreach (Item item in resolutionItems)
                {
                    if (ScanToTypeEnum.CardReader == (ScanToTypeEnum)item.Value)
                    {
                        ModelMapElement config = m_AiOPrinters.CurrentPrinterModel;
                        if (config != null && config.ScanToCard)
                        {
                            m_GeneralScanDestinationComboBox.Items.Add(item);
                        }
                    }
                    else
                    {
                        m_GeneralScanDestinationComboBox.Items.Add(item);
                    }
                }
            }
            
        }

        /// <summary>
        /// Older models only: reads the scan target and the default type from the printer by name,
        /// and records the printer so that later printer changes can be compared with it.
        /// </summary>
        private void SetControlsFromHardware(bool isNewModel)
        {
            if (isNewModel)
            {
                return;
            }

            m_LastConnectedPrinter = m_AiOPrinters.CurrentPrinter;
            string printerName = m_LastConnectedPrinter.PrinterName;
            AiOSettings.ScanSettingsToHardWare hwScanSettings = AiOSettings.GetScanSettings(printerName);

            if (hwScanSettings.ScanWhat == ScanWhatTypeEnum.Document)
            {
                m_GeneralDocumentRadioButton.Checked = true;
                m_GeneralPictureRadioButton.Checked = false;
            }
            else
            {
                m_GeneralDocumentRadioButton.Checked = false;
                m_GeneralPictureRadioButton.Checked = true;
            }

            // Selection depends on Item equality with the entry built by GetItem.
            m_GeneralScanDestinationComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(ScanToTypeEnum), hwScanSettings.ScanTo);
        }

        /// <summary>
        /// Copies the stored settings into the controls. A resolution that isn't among the combo
        /// items falls back to 300 dpi for pictures or 200 dpi for documents; for example, a stored
        /// 1200 on a newer model, whose list leaves 1200 out.
        /// </summary>
        private void SetControlsFromXML()
        {
            ScanSettingsToFile scanSettings = Inkjet.DeviceSettings.DeviceSettings.GetScanSettings();

            m_ScanPicAsComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(ScanAs), scanSettings.PictureScanAs);
            m_FileFormatPicComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(FileFormatPicEnum), scanSettings.PictureFileType);
            m_AutoDetectPicPictureCheckBox.Checked = scanSettings.PictureAutoDetect;
            m_QualityComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(ScanPictureQualityEnum), scanSettings.PictureQuality);

            m_ResolutionPicComboBox.SelectedItem = scanSettings.PictureResolution;
            if (m_ResolutionPicComboBox.SelectedItem == null)
            {
                m_ResolutionPicComboBox.SelectedItem = 300;
            }

            m_PromptForFilenamePicRadioButton.Checked = scanSettings.PicturePromptForFilename;
            m_AutoSavePicRadioButton.Checked = scanSettings.PictureAutoSave;
            m_BaseNamePicTextBox.Text = scanSettings.PictureBaseName;
            // GetDisplayPicturePath first stores the real path. Setting Text then raises
            // TextChanged, and ControlChanged recomputes m_PictureSavePath from the display text
            // with GetRealPath.
            m_LocationPicTextBox.Text = this.GetDisplayPicturePath(scanSettings.PictureLocation);
            m_SaveNewFolderCheckBox.Checked = scanSettings.PictureSaveInNewFolder;

            m_ScanAsDocComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(ScanAs), scanSettings.DocumentScanAs);
            m_FileFormatDocComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(FileFormatDocEnum), scanSettings.DocumentFileType);

            m_ResolutionDocComboBox.SelectedItem = scanSettings.DocumentResolution;
            if (m_ResolutionDocComboBox.SelectedItem == null)
            {
                m_ResolutionDocComboBox.SelectedItem = 200;
            }

            m_PromptForFilenameDocRadioButton.Checked = scanSettings.DocumentPromptForFilename;
            m_AutoSaveDocRadioButton.Checked = scanSettings.DocumentAutoSave;
            m_BaseNameDocTextBox.Text = scanSettings.DocumentBaseName;
            m_LocationDocTextBox.Text = this.GetDisplayDocumentPath(scanSettings.DocumentLocation);
            m_SaveInNewFolderDocCheckBox.Checked = scanSettings.DocumentSaveInNewFolder;

            // Quality applies only to JPG, matching the rule in ComboBox_SelectedIndexChanged.
            if (scanSettings.PictureFileType == FileFormatPicEnum.Jpg)
            {
                m_QualityComboBox.Enabled = true;
            }
            else
            {
                m_QualityComboBox.Enabled = false;
            }

            //Record init scan settings to ensure it is the same as current setting(in this form) after
            // user modifies the settings and cancel to save
            m_InitialScanSettings = scanSettings;
        }

        /// <summary>
        /// A Close command from the system menu or title bar clears m_CancelClose before the
        /// default handling runs.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SYSCOMMAND)
            {
                // (61536)For Close, (61472)For Minimize
                if (m.WParam.ToInt32() == SC_CLOSE)
                {
                    m_CancelClose = false;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Builds a new settings object from the controls and writes it to the store. Combo items
        /// are Items whose Value casts to the matching enum, and resolution items are ints. When
        /// auto-save is off, the base name and location come from the load-time snapshot.
        /// </summary>
        private void SaveSettingsToXML()
        {
            ScanSettingsToFile xmlSettings = new ScanSettingsToFile();

            xmlSettings.PictureScanAs = (ScanAs)((Item)m_ScanPicAsComboBox.SelectedItem).Value;
            xmlSettings.PictureFileType = (FileFormatPicEnum)((Item)m_FileFormatPicComboBox.SelectedItem).Value;
            xmlSettings.PictureAutoDetect = m_AutoDetectPicPictureCheckBox.Checked;
            xmlSettings.PictureQuality = (ScanPictureQualityEnum)((Item)m_QualityComboBox.SelectedItem).Value;
            // The combo holds ints, so ToString and TryParse turn the item back into the number; a
            // parse failure would leave 0.
            int.TryParse(m_ResolutionPicComboBox.SelectedItem.ToString(), out xmlSettings.PictureResolution);
            xmlSettings.PicturePreviewOnComputer = false;
            xmlSettings.PicturePromptForFilename = m_PromptForFilenamePicRadioButton.Checked;
            xmlSettings.PictureAutoSave = m_AutoSavePicRadioButton.Checked;
            // Example: with auto-save off, a base name typed into the disabled box is ignored and
            // the stored name is kept.
            xmlSettings.PictureBaseName = xmlSettings.PictureAutoSave ? m_BaseNamePicTextBox.Text : m_InitialScanSettings.PictureBaseName;
            xmlSettings.PictureLocation = xmlSettings.PictureAutoSave ? m_PictureSavePath : m_InitialScanSettings.PictureLocation;
            xmlSettings.PictureSaveInNewFolder = m_SaveNewFolderCheckBox.Checked;

            xmlSettings.DocumentScanAs = (ScanAs)((Item)m_ScanAsDocComboBox.SelectedItem).Value;
            xmlSettings.DocumentFileType = (FileFormatDocEnum)((Item)m_FileFormatDocComboBox.SelectedItem).Value;
            // OCR mode follows the format: Text gives text only, SearchablePdf gives text with
            // pictures, and every other format gives no OCR.
            if (xmlSettings.DocumentFileType == FileFormatDocEnum.Text)
            {
                xmlSettings.DocumentOcrType = OCRType.TextOnly;
            }
            else if (xmlSettings.DocumentFileType == FileFormatDocEnum.SearchablePdf)
            {
                xmlSettings.DocumentOcrType = OCRType.TextWithPicture;
            }
            else
            {
                xmlSettings.DocumentOcrType = OCRType.NoOCR;
            }

            int.TryParse(m_ResolutionDocComboBox.SelectedItem.ToString(), out xmlSettings.DocumentResolution);
            xmlSettings.DocumentPromptForFilename = m_PromptForFilenameDocRadioButton.Checked;
            xmlSettings.DocumentAutoSave = m_AutoSaveDocRadioButton.Checked;
            xmlSettings.DocumentBaseName = xmlSettings.DocumentAutoSave ? m_BaseNameDocTextBox.Text : m_InitialScanSettings.DocumentBaseName;
            xmlSettings.DocumentLocation = xmlSettings.DocumentAutoSave ? m_DocumentSavePath : m_InitialScanSettings.DocumentLocation;
            xmlSettings.DocumentSaveInNewFolder = m_SaveInNewFolderDocCheckBox.Checked;

            Inkjet.DeviceSettings.DeviceSettings.SetScanSettings(xmlSettings);
        }

        /// <summary>
        /// Older models only: sends the scan destination and the default scan type to the current
        /// printer by name.
        /// </summary>
        private void SaveSettingsToHardware(bool isNewModel)
        {
            if (isNewModel)
            {
                return;
            }

            AiOSettings.ScanSettingsToHardWare settings = new AiOSettings.ScanSettingsToHardWare();
            settings.ScanTo = (ScanToTypeEnum)((Item)m_GeneralScanDestinationComboBox.SelectedItem).Value;

            if (m_GeneralPictureRadioButton.Checked == true)
            {
                settings.ScanWhat = ScanWhatTypeEnum.Picture;
            }
            else
            {
                settings.ScanWhat = ScanWhatTypeEnum.Document;
            }

            AiOSettings.SetScanSettings(m_AiOPrinters.CurrentPrinter.PrinterName, settings);
        }

        /// <summary>
        /// Writes nothing unless validation passes. After a successful save, m_OverrideCancel skips
        /// the Cancel prompt; after a failure, m_CancelClose keeps the form open. Exceptions from
        /// the writes reach OnOKAction.
        /// </summary>
        private void SaveSettings()
        {
            if (this.ValidateControls())
            {
                this.Cursor = Cursors.WaitCursor;

                bool isNewModel = IsConnectedPrinterNewModel();

                // The store is written first, then the program list, then the hardware; a hardware
                // failure leaves the first two already written.
                SaveSettingsToXML();
                SaveScanToApplications(isNewModel);
                SaveSettingsToHardware(isNewModel);

                m_CancelClose = false;
                this.Cursor = Cursors.Arrow;
                m_OverrideCancel = true;
            }
            else
            {
                m_CancelClose = true;
                m_OverrideCancel = false;
            }
        }

        /// <summary>
        /// Newer models only: moves the selected program to index 0 and persists the list. The
        /// Browse string isn't an Application, so the as cast yields null when it is selected, and
        /// nothing is saved.
        /// </summary>
        private void SaveScanToApplications(bool isNewModel)
        {
            if (!isNewModel)
            {
                return;
            }

            Application app = m_ScanToAppliactionCombo.SelectedItem as Application;
            if (app != null)
            {
                Collection<Application> appCollection = this.m_SavedApplications;
                if (appCollection != null)
                {
                    if (appCollection.Contains(app))
                    {
                        appCollection.RemoveAt(appCollection.IndexOf(app));
                    }

                    appCollection.Insert(0, app);

                    Inkjet.DeviceSettings.DeviceSettings.SetScanToApplications(appCollection);
                }
            }
        }

        private void SwitchFormHelpId()
        {
            HelpId = "12";
        }

        /// <summary>
        /// Checks each section whose auto-save radio is on: the base name must not be empty or a
        /// reserved device name, the location must not be empty, and the target folder must be
        /// creatable. A missing folder is created only for the test and deleted again in finally,
        /// whether the test passes or fails.
        /// </summary>
        private bool ValidateControls()
        {
            if (m_AutoSaveDocRadioButton.Checked)
            {
                if (m_BaseNameDocTextBox.Text.Trim().Length == 0)
                {
                    CommonControls.Forms.MessageForm.Show(Resources.DocumentBaseNameEmpty,
                       "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }

                if (!IsFileNameValid(m_BaseNameDocTextBox.Text))
                {
                    CommonControls.Forms.MessageForm.Show(Resources.ErrorMsgReservedDocName,
                    "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK);
                    return false;
                }

                if (string.IsNullOrEmpty(m_LocationDocTextBox.Text.Trim()))
                {
                    CommonControls.Forms.MessageForm.Show(Resources.ErrorMsgDocumentLocationEmpty,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }
                
                bool isFolderNewCreated = false;
                string docFolderPathTobeCheck = string.Empty;
                string firstExistingPath = string.Empty;
                try
                {
                    // Includes the date-named subfolder when that option is checked, so the path
                    // that actually gets used is the one tested.
                    docFolderPathTobeCheck = GetDocumentSavePath();
                    firstExistingPath = docFolderPathTobeCheck;
                    if (!IsValidPath(docFolderPathTobeCheck))
                    {
                        throw new ArgumentException("The folder contains invalid characters.");
                    }

                    // Walks up the tree to the topmost missing folder so that cleanup removes
                    // everything this test created. Example: with only C:\ present, C:\X\Y\Z ends
                    // the loop holding C:\X.
                    if (!Directory.Exists(docFolderPathTobeCheck))
                    {
                        //find which folder do not exist, to clean them if error occur in following actions
                        firstExistingPath = docFolderPathTobeCheck;
                        while (!Directory.Exists(firstExistingPath))
                        {
                            string tempPath = Path.GetDirectoryName(firstExistingPath);
                            if (string.IsNullOrEmpty(tempPath) || Directory.Exists(tempPath))
                            {
                                break;
                            }

                            firstExistingPath = tempPath;
                        }

                        DirectoryInfo info = Directory.CreateDirectory(docFolderPathTobeCheck);
                        // FullName gives the normalized absolute path for the checks that follow.
                        docFolderPathTobeCheck = info.FullName;
                        isFolderNewCreated = true;
                        //change the m_DocumentSavePath because the XML settings need to be refreshed
                        m_DocumentSavePath = GetXMLSavePaths(info.FullName, true);
                    }

                    // The length of the selected format's text is passed with the folder and base
                    // name, so the helper can check the whole file path.
                    FileOperator.ValidateSaveFilePathAndName(docFolderPathTobeCheck, m_BaseNameDocTextBox.Text.Trim(),
                        m_FileFormatDocComboBox.SelectedItem.ToString().Length);
                }
                catch (PathTooLongException)
                {
                    CommonControls.Forms.MessageForm.Show(Resources.DocumentPathToolLong,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }
                catch (ExceptionFullPathTooLong)
                {
                    CommonControls.Forms.MessageForm.Show(Resources.DocumentPathToolLong,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, Category.Error, this);
                    CommonControls.Forms.MessageForm.Show(Resources.ErrorMsgDocLocationInvalid,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }
                finally
                {
                    // Deletes the created tree recursively on every exit path, including the
                    // returns in the catch blocks; a failed delete is ignored.
                    if (isFolderNewCreated && !string.IsNullOrEmpty(firstExistingPath) && Directory.Exists(firstExistingPath))
                    {
                        try
                        {
                            Directory.Delete(firstExistingPath, true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

            }

            // Same checks as the document section, using the picture controls and messages.
            if (m_AutoSavePicRadioButton.Checked)
            {
                if (m_BaseNamePicTextBox.Text.Trim().Length == 0)
                {
                    CommonControls.Forms.MessageForm.Show(Resources.PictureBaseNameEmpty,
                       "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }

                if (!IsFileNameValid(m_BaseNamePicTextBox.Text))
                {
                    CommonControls.Forms.MessageForm.Show(Resources.ErrorMsgReservedPicName,
                    "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK);
                    return false;
                }

                if (string.IsNullOrEmpty(m_LocationPicTextBox.Text.Trim()))
                {   
                    CommonControls.Forms.MessageForm.Show(Resources.ErrorMsgPictureLocationEmpty,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }

                bool isFolderNewCreated = false;
                string picFolderPathTobeCheck = string.Empty;
                string firstExistingPath = string.Empty;
                try
                {
                    picFolderPathTobeCheck = this.GetPictureSavePath();
                    firstExistingPath = picFolderPathTobeCheck;
                    if (!IsValidPath(picFolderPathTobeCheck))
                    {
                        throw new ArgumentException("The folder contains invalid characters.");
                    }

                    if (!Directory.Exists(picFolderPathTobeCheck))
                    {
                        //find which folder do not exist, to clean them if error occur in following actions
                        firstExistingPath = picFolderPathTobeCheck;
                        while (!Directory.Exists(firstExistingPath))
                        {
                            string tempPath = Path.GetDirectoryName(firstExistingPath);
                            if (string.IsNullOrEmpty(tempPath) || Directory.Exists(tempPath))
                            {
                                break;
                            }

                            firstExistingPath = tempPath;
                        }

                        DirectoryInfo info = Directory.CreateDirectory(picFolderPathTobeCheck);
                        isFolderNewCreated = true;
                        picFolderPathTobeCheck = info.FullName;
                        //change the m_PictureSavePath because the XML settings need to be refreshed
                        m_PictureSavePath = GetXMLSavePaths(info.FullName, false);

                    }

                    FileOperator.ValidateSaveFilePathAndName(picFolderPathTobeCheck, m_BaseNamePicTextBox.Text.Trim(),
                        m_FileFormatPicComboBox.SelectedItem.ToString().Length);
                }
                catch (PathTooLongException)
                {
                    CommonControls.Forms.MessageForm.Show(Resources.PicturePathTooLong,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }
                catch (ExceptionFullPathTooLong)
                {
                    CommonControls.Forms.MessageForm.Show(Resources.PicturePathTooLong,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, Category.Error, this);
                    CommonControls.Forms.MessageForm.Show(Resources.ErrorMsgPicLocationInvalid,
                        "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);

                    return false;
                }
                finally
                {
                    if (isFolderNewCreated && !string.IsNullOrEmpty(firstExistingPath) && Directory.Exists(firstExistingPath))
                    {
                        try
                        {
                            Directory.Delete(firstExistingPath, true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shared by the text boxes, check boxes and radios. Marks the settings as changed, enables
        /// each file-name panel when its auto-save radio is on, and turns an edited location's
        /// display text back into a real path. Errors are reported instead of being thrown.
        /// </summary>
        private void ControlChanged(object sender, EventArgs e)
        {
            try
            {
                SettingsHasChanged();

                if (sender.Equals(m_AutoSavePicRadioButton) || sender.Equals(m_PromptForFilenamePicRadioButton))
                {
                    // The two radios form a pair, so checking Prompt clears Auto Save and disables
                    // the panel.
                    m_PicturesPanel.Enabled = m_AutoSavePicRadioButton.Checked;
                }

                if (sender.Equals(m_AutoSaveDocRadioButton) || sender.Equals(m_PromptForFilenamePicRadioButton))
                {
                    m_DocumentsPanel.Enabled = m_AutoSaveDocRadioButton.Checked;
                }

                if (sender.Equals(m_LocationDocTextBox))
                {
                    // The text box holds display names, so the real path is rebuilt from it.
                    string imageDocFolder = GetRealPath(m_LocationDocTextBox.Text);
                    m_DocumentSavePath = imageDocFolder;
                }

                if (sender.Equals(m_LocationPicTextBox))
                {
                    string imagePicFolder = GetRealPath(m_LocationPicTextBox.Text);
                    m_PictureSavePath = imagePicFolder;
                }

                UpdateCheckBtnImage();
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(this, ErrorCode.SettingsChangeFailed, Resources.GenericError, ex);
            }
        }
        
        /// <summary>
        /// Counts a change only after loading has finished and while no restore is in progress.
        /// </summary>
        private void SettingsHasChanged()
        {
            if (m_FormLoaded && !m_SurpressSettingsChanged)
            {
                m_IsSettingsChanged = true;
            }
        }
        
        /// <summary>
        /// Returns true when saving must be blocked, after telling the user why. The checks run in
        /// this order: no installed printers, a different printer than the one loaded, then a
        /// printer that isn't connected. A null current printer passes the last check.
        /// </summary>
        private bool CheckPrinterConnectedStatus()
        {
            if (m_AiOPrinters == null || m_AiOPrinters.InstalledPrinters.Count == 0)
            {
                CustomMessageBox.Show(Resources.ErrorApplyNoPrinter, "<<VELNETOAiOPrinterTools>>", Resources.AiO);
                return true;
            }

            if (!m_IsSamePrinterConnected)
            {
                CustomMessageBox.Show(Resources.ErrorApplyDifferPrinter, "<<VELNETOAiOPrinterTools>>", Resources.AiO);
                return true;
            }

            if (m_AiOPrinters.CurrentPrinter != null)
            {
                ConnectionStatus connStatus = m_AiOPrinters.CurrentPrinter.ConnectionStatus;
                if (connStatus != ConnectionStatus.Connected)
                {
                    CustomMessageBox.Show(Resources.ErrorApplyDisconnected, "<<VELNETOAiOPrinterTools>>", Resources.AiO);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the document or photo icon for the selected default type when the General tab is
        /// present.
        /// </summary>
        private void UpdateCheckBtnImage()
        {
            if (this.m_ScanSettingsTabControl.TabPages.Contains(this.m_TabGeneral))
            {
                this.m_GeneralDefaultItemPictureBox.Image = m_GeneralDocumentRadioButton.Checked ? 
                    Resources.ColorDocument_small : Resources.ColorPhoto_small;
            }
        }

        #region Combine real path and display path for particle folders
        /// <summary>
        /// Also stores the real path as a side effect, so callers get both the display text and the
        /// stored path.
        /// </summary>
        private string GetDisplayDocumentPath(string realPath)
        {
            string displayText = realPath;
            m_DocumentSavePath = realPath;
            displayText = this.GetDisplayPath(realPath);

            return displayText;
        }

        private string GetDisplayPicturePath(string realPath)
        {
            string displayPath = realPath;
            m_PictureSavePath = realPath;
            displayPath = this.GetDisplayPath(realPath);

            return displayPath;
        }

        /// <summary>
        /// Returns an empty string for null or empty input and a drive root unchanged. Known
        /// personal folders, with or without a trailing backslash, become their display names; any
        /// other path goes through PathOperator's localization. A failure is logged and the raw
        /// path is returned.
        /// </summary>
        private string GetDisplayPath(string realPath)
        {
            if (string.IsNullOrEmpty(realPath))
            {
                return string.Empty;
            }

            string displayPath = realPath;
            DirectoryInfo info = new DirectoryInfo(realPath);
            DirectoryInfo rootInfo = info.Root;

            // For a drive root such as C:\, the directory's Name equals its root's Name.
            if (info.Name.Equals(rootInfo.Name))
            {
                return displayPath;
            }

            try
            {
                string musicPath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                string picturePath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                string computerPath = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                string homePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if ((realPath.Equals(musicPath)) || (realPath.Equals(musicPath + "\\"))
                    || (realPath.Equals(picturePath)) || (realPath.Equals(picturePath + "\\"))
                    || (realPath.Equals(computerPath)) || (realPath.Equals(computerPath + "\\"))
                    || (realPath.Equals(desktopPath)) || (realPath.Equals(desktopPath + "\\"))
                    || (realPath.Equals(homePath)) || (realPath.Equals(homePath + "\\")))
                {
                    displayPath = PathOperator.GetFolderDisplayName(realPath);
                }
                else
                {
                    displayPath = PathOperator.GetLocalizedFolderPath(realPath);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, Category.Error, this);
            }

            return displayPath;
        }

        /// <summary>
        /// Reverses GetDisplayPath for four folders in this order: music, pictures, desktop and
        /// personal. If any of those folders is missing, the input is returned unchanged without
        /// checking the rest. Example: if the pictures folder's display name is P, then "P\Scans"
        /// becomes the real pictures path combined with "Scans".
        /// </summary>
        private string GetRealPath(string displayPath)
        {
            string libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            if (string.IsNullOrEmpty(libraryPath) || !Directory.Exists(libraryPath))
            {
                return displayPath;
            }
            
            string libraryDisplayName = PathOperator.GetFolderDisplayName(libraryPath);
            // Accepting only an exact match or the name plus a backslash keeps a name such as
            // "P2\x" from matching "P".
            if ((displayPath.Equals(libraryDisplayName)) || (displayPath.StartsWith(libraryDisplayName + @"\")))
            {
                string addedPath = GetAddedPath(displayPath, libraryDisplayName);
                libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                return Path.Combine(libraryPath, addedPath);
            }

            libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (string.IsNullOrEmpty(libraryPath) || !Directory.Exists(libraryPath))
            {
                return displayPath;
            }

            libraryDisplayName = PathOperator.GetFolderDisplayName(libraryPath);
            if ((displayPath.Equals(libraryDisplayName)) || (displayPath.StartsWith(libraryDisplayName + @"\")))
            {
                string addedPath = GetAddedPath(displayPath, libraryDisplayName);
                libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                return Path.Combine(libraryPath, addedPath);
            }

            libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); 
            if ( string.IsNullOrEmpty(libraryPath) || !Directory.Exists(libraryPath))
            {
                return displayPath;
            }

            libraryDisplayName = PathOperator.GetFolderDisplayName(libraryPath);
            if ((displayPath.Equals(libraryDisplayName)) || (displayPath.StartsWith(libraryDisplayName + @"\")))
            {
                string addedPath = GetAddedPath(displayPath, libraryDisplayName);
                libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                return Path.Combine(libraryPath, addedPath);
            }

            libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (string.IsNullOrEmpty(libraryPath) || !Directory.Exists(libraryPath))
            {
                return displayPath;
            }

            libraryDisplayName = PathOperator.GetFolderDisplayName(libraryPath);
            if ((displayPath.Equals(libraryDisplayName)) || (displayPath.StartsWith(libraryDisplayName + @"\")))
            {
                string addedPath = GetAddedPath(displayPath, libraryDisplayName);
                libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                return Path.Combine(libraryPath, addedPath);
            }

            return displayPath;
        }

        /// <summary>
        /// Strips the display name from the path and then leading backslashes. Example: "P\Scans"
        /// minus "P" gives "\Scans", and then "Scans".
        /// </summary>
        private string GetAddedPath(string fullPath, string displayText)
        {
            string addedPath = fullPath.Replace(displayText, string.Empty);
            if (!string.IsNullOrEmpty(addedPath) && addedPath.StartsWith(@"\"))
            {
                addedPath = addedPath.TrimStart('\\');
            }

            return addedPath;
        }
        #endregion

        /// <summary>
        /// Looks up the current model's family and returns true for the new-family list or false
        /// for the old one; the new list is checked first, so a family in both lists counts as new.
        /// A family in neither list throws, and SetupForm reports that.
        /// </summary>
        private bool IsConnectedPrinterNewModel()
        {
            StringCollection newSeries = Settings.Default.NewSettingsFamilyList;
            ModelMapElement config = null;
            config = ModelConfigurationHelper.GetModelConfiguration(m_AiOPrinters.CurrentPrinter.ModelName);
            string currentFamilyName = config != null ? config.Family : string.Empty;
            foreach (String family in newSeries)
            {
                if (family == currentFamilyName)
                {
                    return true;
                }
            }

            StringCollection oldSeries = Settings.Default.OldSettingsFamilyList;
            foreach (String family in oldSeries)
            {
                if (family == currentFamilyName)
                {
                    return false;
                }
            }

            throw new ArgumentException("Current conected printer family is not supported.");
        }

        /// <summary>
        /// Shows the Scan As rows and puts every row back at its recorded position.
        /// </summary>
        private void SetScanAsControlState()
        {
            m_ScanAsPanelDoc.Visible = true;
            m_ScanAsPanelPic.Visible = true;

            m_ScanAsPanelDoc.Location = m_ScanAsPanelDocLocation;
            m_FileFormatPanelDoc.Location = m_FileFormatPanelDocLoaction;
            m_ResolutionPanelDoc.Location = m_ResolutionPanelDocLocation;

            m_ScanAsPanelPic.Location = m_ScanAsPanelDocLocation;                        
            m_FileFormatPanelPic.Location = m_FileFormatPanelPicLoaction;
            m_ResolutionPanelPic.Location = m_ResolutionPanelPicLocation;
            m_QualityPanelPic.Location = m_QualityPanelPicLocation;
        }

        /// <summary>
        /// Hides Scan As and moves each lower row into the slot of the row above it. Example: the
        /// document File Format row moves to the Scan As slot and Resolution to the File Format
        /// slot; picture Quality ends up in the Resolution slot.
        /// </summary>
        private void SetNoScanAsControlState()
        {
            m_ScanAsPanelDoc.Visible = false;
            m_ScanAsPanelPic.Visible = false;

            m_FileFormatPanelDoc.Location = m_ScanAsPanelDocLocation;
            m_ResolutionPanelDoc.Location = m_FileFormatPanelDocLoaction;

            m_FileFormatPanelPic.Location = m_ScanAsPanelPicLocation;
            m_ResolutionPanelPic.Location = m_FileFormatPanelPicLoaction;
            m_QualityPanelPic.Location = m_ResolutionPanelPicLocation;
        }

        /// <summary>
        /// Adds a subfolder named after the current short date, with dashes, when the
        /// save-in-new-folder box is checked.
        /// </summary>
        private string GetDocumentSavePath()
        {
            string docFolderPath = m_DocumentSavePath;

            if (m_SaveInNewFolderDocCheckBox.Checked)
            {
                string newFolderName = Localization.GetShortDateStringWithDashes(); //per the US CHANGE
                docFolderPath = Path.Combine(docFolderPath, newFolderName);
            }

            docFolderPath.Replace('/', '\\'); //per the US CHANGE

            return docFolderPath;
        }

        private string GetPictureSavePath()
        {
            string picFolderPath = m_PictureSavePath;
            if (m_SaveNewFolderCheckBox.Checked)
            {
                string newFolderName = Localization.GetShortDateStringWithDashes(); //per the US CHANGE
                picFolderPath = Path.Combine(picFolderPath, newFolderName);
            }

            return picFolderPath;
        }

        /// <summary>
        /// Undoes the dated subfolder: when the option is on and the path contains today's folder
        /// name, everything from its last occurrence onward is cut off. Example:
        /// D:\Scans\&lt;today&gt; becomes D:\Scans\ with the trailing separator kept.
        /// </summary>
        private string GetXMLSavePaths(string fullPath, bool isDocument)
        {
            bool isNeedRemoveSaveInNewfolder = isDocument ? m_SaveInNewFolderDocCheckBox.Checked : m_SaveNewFolderCheckBox.Checked;
            if (isNeedRemoveSaveInNewfolder)
            {
                string newFolderName = Localization.GetShortDateStringWithDashes(); //per the US CHANGE
                if (fullPath.Contains(newFolderName))
                {
                    int index = fullPath.LastIndexOf(newFolderName);
                    fullPath = fullPath.Remove(index);
                }
            }

            return fullPath;
        }

        /// <summary>
        /// Shows a warning tooltip when a base-name box rejects a typed character; UnSubscribEvents
        /// detaches the same handlers in Dispose.
        /// </summary>
        private void SubscribEvents()
        {
            m_BaseNamePicTextBox.RestrictInput += new EventHandler(this.m_BaseNamePicTextBox_RestrictInput);
            m_BaseNameDocTextBox.RestrictInput += new EventHandler(this.m_BaseNameDocTextBox_RestrictInput);
        }

        private void UnSubscribEvents()
        {
            m_BaseNamePicTextBox.RestrictInput -= new EventHandler(this.m_BaseNamePicTextBox_RestrictInput);
            m_BaseNameDocTextBox.RestrictInput -= new EventHandler(this.m_BaseNameDocTextBox_RestrictInput);
        }

        /// <summary>
        /// An empty message shows nothing; otherwise the tooltip stays up for m_DurationTimeToolTip
        /// milliseconds.
        /// </summary>
        private void NotifyUserWithToolTip(string message, Point point)
        {
            if (!string.IsNullOrEmpty(message))
            {
                this.m_ToolTipForWarning.Show(message, this, point, m_DurationTimeToolTip);
            }
        }

        /// <summary>
        /// The control's Location is relative to its parent, so the point just below it is mapped
        /// through screen coordinates into the form's client coordinates.
        /// </summary>
        private Point GetControlTooltipPoint(Control control)
        {
            Point controlPoint = new Point(control.Location.X, control.Location.Y + control.Height);
            return this.PointToClient(control.Parent.PointToScreen(controlPoint));
        }

        /// <summary>
        /// Only the part before the first dot is checked, after trimming and lowercasing. Example:
        /// "Con.txt" gives "con", which is rejected.
        /// </summary>
        private bool IsFileNameValid(string fileName)//per the US CHANGE
        {
            fileName = fileName.Trim().ToLower();
            string[] nameStrs = fileName.Split('.');
            return IsFileNameDirectValid(nameStrs[0]);             
        }

        /// <summary>
        /// Rejects Windows reserved device names: com or lpt followed by one digit, and aux, con,
        /// prn and nul. Example: "com1" fails, while "com10" has five characters and passes.
        /// </summary>
        private bool IsFileNameDirectValid(string fileName)
        {
            if ( (fileName.StartsWith("com") && fileName.Length == 4 
                && (fileName[3]>='0' && fileName[3]<='9')) )
            {
                return false;
            }

            if ((fileName.StartsWith("lpt") && fileName.Length == 4
                && (fileName[3] >= '0' && fileName[3] <= '9')))
            {
                return false;
            }

            if ( fileName.Equals("aux") || fileName.Equals("con") 
                || fileName.Equals("prn") || fileName.Equals("nul") )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves an existing entry to index 0 by shifting the entries before it down by one; a new
        /// entry is inserted at index 0 and the list is trimmed to the configured maximum. Example:
        /// moving C in [A, B, C, D] gives [C, A, B, D].
        /// </summary>
        private Collection<Application> SetAppToTop(Application defaultApp, Collection<Application> applications)
        {
            if (applications.Contains(defaultApp))
            {
                int index = applications.IndexOf(defaultApp);
                for (int i = index; i > 0; i--)
                {
                    applications[i] = applications[i - 1];
                }
                applications[0] = defaultApp;
            }
            else
            {
                applications.Insert(0, defaultApp);
                while (applications.Count > Settings.Default.MaxApplicationListCount)
                {
                    applications.RemoveAt(applications.Count - 1);
                }
            }

            return applications;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Setting Text raises ControlChanged, which derives a path from the display text; the raw
        /// selected path is assigned afterwards so that it is the one kept.
        /// </summary>
        private void m_btnBrowse_Click(object sender, EventArgs e)
        {
            DialogResult result = this.ShowBrowseDialog();

            if (result == DialogResult.OK)
            {
                m_LocationPicTextBox.Text = this.GetDisplayPicturePath(m_LocationBrowserDialog.SelectedPath);
                m_PictureSavePath = m_LocationBrowserDialog.SelectedPath;
            }
        }

        private void m_BrowseDoc_Click(object sender, EventArgs e)
        {
            DialogResult result = this.ShowBrowseDialog();
            if (result == DialogResult.OK)
            {
                m_LocationDocTextBox.Text = this.GetDisplayDocumentPath(m_LocationBrowserDialog.SelectedPath);
                m_DocumentSavePath = m_LocationBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Runs the folder dialog on a new STA thread and blocks on Join until it closes; the
        /// closure carries the result back. The calling thread stays blocked for that time.
        /// </summary>
        private DialogResult ShowBrowseDialog()
        {
            DialogResult result = DialogResult.None;
            ThreadStart ts = new ThreadStart(delegate()
                {
                    result = m_LocationBrowserDialog.ShowDialog(this);
                });

            Thread newThread = new Thread(ts);
            newThread.SetApartmentState(ApartmentState.STA);

            newThread.Start();
            newThread.Join();

            return result;
        }

        private void ScanSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.SwitchFormHelpId();
        }

        /// <summary>
        /// Both radios of the pair raise this handler, and the icon follows whichever one is
        /// checked.
        /// </summary>
        private void m_GeneralRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_GeneralDefaultItemPictureBox.Image = GetPictureFromRadioButton();
            SettingsHasChanged();
        }

        private Bitmap GetPictureFromRadioButton()
        {
            if (!m_GeneralDocumentRadioButton.Checked)
            {
                return Resources.ColorPhoto_small;
            }

            return Resources.ColorDocument_small;
        }

        private void m_ScanSettingsTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.SwitchFormHelpId();
        }

        /// <summary>
        /// Shared by every settings combo. Only the picture format combo has its own rule: any
        /// format except JPG forces quality to the second entry and disables it. Every change marks
        /// the settings as changed.
        /// </summary>
        private void ComboBox_SelectedIndexChanged(object sender, CommonControls.Menu.PopupMenuItemEventArgs e)
        {
            if (sender.Equals(m_FileFormatPicComboBox))
            {
                Item item = (Item)m_FileFormatPicComboBox.SelectedItem;
                FileFormatPicEnum fileFormatPicEnum = (FileFormatPicEnum)item.Value;

                if (fileFormatPicEnum == FileFormatPicEnum.Jpg)
                {
                    m_QualityComboBox.Enabled = true;
                }
                else
                {
                    m_QualityComboBox.SelectedIndex = 1;
                    m_QualityComboBox.Refresh();
                    m_QualityComboBox.Enabled = false;
                }
            }

            SettingsHasChanged();
        }

        private void m_BaseNamePicTextBox_RestrictInput(object sender, EventArgs e)
        {
            NotifyUserWithToolTip(Resources.BaseNameInvalidWarning, this.GetControlTooltipPoint(m_BaseNamePicTextBox));
        }

        private void m_BaseNameDocTextBox_RestrictInput(object sender, EventArgs e)
        {
            NotifyUserWithToolTip(Resources.BaseNameInvalidWarning, this.GetControlTooltipPoint(m_BaseNameDocTextBox));
        }

        private void m_ProgramListButton_Click(object sender, EventArgs e)
        {
            using (GetApplicationsForm dlg = new GetApplicationsForm())
            {
                Window.ShowDialog(dlg);
            }
        }

        /// <summary>
        /// Selecting the last item, Browse, opens the program dialog. On OK, the chosen executable
        /// goes to the front of the saved list, the list is trimmed to the cap, and the program is
        /// selected. On cancel, the previous program is selected again without marking a change.
        /// Any other selection just marks a change.
        /// </summary>
        private void m_ScanToAppliactionCombo_SelectedIndexChanged(object sender, CommonControls.Menu.PopupMenuItemEventArgs e)
        {
            if (m_ScanToAppliactionCombo.Items.Count > 0 && m_ScanToAppliactionCombo.SelectedIndex == m_ScanToAppliactionCombo.Items.Count - 1)
            {
                //Open the application dialog
                DialogResult result = this.ShowOpenApplicationDialog();
                //If an application has been selected, put it on top of the list and select it,
                //otherwise restore the last selected item
                if (result == DialogResult.OK)
                {
                    string path = m_OpenApplicationDialog.FileName;
                    Application app = new Application();
                    app.Path = path;
                    app.Nickname = GetAppTreeNodes.GetFriendlyName(path);

                    string applicationNameTmp;
                    // Comparison ignores case, so "notepad" and "NOTEPAD" both get the localized
                    // nickname.
                    if (app.Nickname.ToLower() == NodepadApplication.ToLower())
                    {
                        applicationNameTmp = ProductResourceService.Instance.GetString(NodepadApplication);
                        app.Nickname = applicationNameTmp;
                    }

                    Collection<Application> appCollection = this.m_SavedApplications;
                    // Only an existing file is added; an entry that is already listed is moved to
                    // the front instead of duplicated.
                    if (File.Exists(app.Path))
                    {
                        if (!appCollection.Contains(app))
                        {
                            appCollection.Insert(0, app);
                        }
                        else
                        {
                            appCollection.RemoveAt(appCollection.IndexOf(app));
                            appCollection.Insert(0, app);
                        }
                    }
                    
                    string defaultApp = string.Empty;
                    string installPath = string.Empty;
                    bool isHCInstalled = Installed.HomeCenter(ref defaultApp, ref installPath);
                    Application appHC = new Application();
                    if (isHCInstalled)
                    {
                        appHC.Path = defaultApp;
                        appHC.Nickname = GetAppTreeNodes.GetFriendlyName(defaultApp);
                        appHC.Filename = Path.GetFileName(defaultApp);
                    }
                    // After the insert the list can hold MAX_ApplicationNum + 1 entries. If the
                    // entry from Installed.HomeCenter sits last, at index 10, the second-to-last
                    // entry is removed so that it stays; otherwise the last entry is removed.
                    // Example: with it at index 9 of 10, a new program shifts it to index 10, so
                    // index 9 is removed.
                    if (appCollection.Count > MAX_ApplicationNum)
                    {
                        int addHCIndex = appCollection.IndexOf(appHC);
                        if (isHCInstalled && appCollection.Contains(appHC) && addHCIndex == MAX_ApplicationNum)
                        {
                            appCollection.RemoveAt(appCollection.Count - 2);
                        }
                        else
                        {
                            appCollection.RemoveAt(appCollection.Count - 1);
                        }
                    }

                    SetScanToApplicationCombo(appCollection);
                    m_ScanToAppliactionCombo.SelectedItem = app;
                    SettingsHasChanged();
                }
                else 
                {
                    if (m_LastSelectedApp != null)
                    {
                        // Suppression keeps this programmatic restore from setting the dirty flag.
                        m_SurpressSettingsChanged = true;
                        m_ScanToAppliactionCombo.SelectedItem = m_LastSelectedApp;
                        m_SurpressSettingsChanged = false;
                    }
                }
            }
            else
            {
                SettingsHasChanged();
            }
            
            // Records the current selection; if the Browse string is still selected, the as cast
            // stores null.
            m_LastSelectedApp = m_ScanToAppliactionCombo.SelectedItem as Application;
        }
        
        /// <summary>
        /// Copies at most MAX_ApplicationNum entries in order; an empty input returns null, not an
        /// empty list.
        /// </summary>
        private List<Application> GetPrevious10Applications(Collection<Application> savedApplications)
        {
            List<Application> apps = new List<Application>();
            if (savedApplications.Count > 0)
            {
                foreach (Application app in savedApplications)
                {
                    if (apps.Count >= MAX_ApplicationNum)
                    {
                        break;
                    }
                    apps.Add(app);
                }
            }
            else
            {
                apps = null;
            }

            return apps;
        }

        //Used to show openFiledialog
        private DialogResult ShowOpenApplicationDialog()
        {
            // The dialog starts in Program Files, lists only .exe files and allows a single
            // selection; as with the folder dialog, it runs on a separate STA thread that the
            // caller waits on.
            DialogResult result = DialogResult.None;
            ThreadStart ts = new ThreadStart(delegate()
            {
                m_OpenApplicationDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                m_OpenApplicationDialog.Filter = @"(*.exe)|*.exe";
                m_OpenApplicationDialog.Multiselect = false;
                result = m_OpenApplicationDialog.ShowDialog(this);

            });

            Thread newThread = new Thread(ts);
            newThread.SetApartmentState(ApartmentState.STA);

            newThread.Start();
            newThread.Join();

            return result;
        }

        /// <summary>
        /// Checks only Path.GetInvalidPathChars; that set doesn't contain the colon or backslash,
        /// so ordinary full paths pass.
        /// </summary>
        private bool IsValidPath(string path)
        {
            IList<char> invalidPathChars = new List<char>(Path.GetInvalidPathChars());
            
            foreach (char x in path)
            {
                if (invalidPathChars.Contains(x))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Detaches the printer handler and the RestrictInput handlers; removing handlers that
        /// aren't attached does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (m_AiOPrinters != null)
            {
                m_AiOPrinters.CurrentPrinterChanged -= new EventHandler(Connection_CurrentPrinterChanged);
            }

            UnSubscribEvents();

            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Owns designer components such as the warning tooltip, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CommonControls.TabControlPanel m_ScanSettingsTabControl;
        private CommonControls.TabPages m_TabDoc;
        private CommonControls.TabPages m_TabPic;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel m_PicturesPanel;
        private CommonControls.Button.CustomButton m_btnBrowse;
        private CommonControls.TextBox.CustomTextBox m_BaseNamePicTextBox;
        private CommonControls.TextBox.CustomTextBox m_LocationPicTextBox;
        private CommonControls.CheckBox.CustomCheckBox m_SaveNewFolderCheckBox;
        private CommonControls.RadioButton.CustomRadioButton m_AutoSavePicRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_PromptForFilenamePicRadioButton;
        private CommonControls.CheckBox.CustomCheckBox m_AutoDetectPicPictureCheckBox;
        private CommonControls.ComboBox.CustomComboBox m_FileFormatPicComboBox;
        private CommonControls.ComboBox.CustomComboBox m_QualityComboBox;
        private CommonControls.ComboBox.CustomComboBox m_ResolutionPicComboBox;
        private CommonControls.ComboBox.CustomComboBox m_ScanPicAsComboBox;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel m_DocumentsPanel;
        private CommonControls.Button.CustomButton m_BrowseDoc;
        private CommonControls.TextBox.CustomTextBox m_BaseNameDocTextBox;
        private CommonControls.TextBox.CustomTextBox m_LocationDocTextBox;
        private CommonControls.CheckBox.CustomCheckBox m_SaveInNewFolderDocCheckBox;
        private CommonControls.RadioButton.CustomRadioButton m_AutoSaveDocRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_PromptForFilenameDocRadioButton;
        private CommonControls.ComboBox.CustomComboBox m_FileFormatDocComboBox;
        private CommonControls.ComboBox.CustomComboBox m_ResolutionDocComboBox;
        private CommonControls.ComboBox.CustomComboBox m_ScanAsDocComboBox;
        /// <summary>
        /// Configured and shown by ShowOpenApplicationDialog on its own STA thread.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog m_OpenApplicationDialog;
        /// <summary>
        /// Shown by ShowBrowseDialog; its SelectedPath is read after the worker thread ends.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog m_LocationBrowserDialog;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private CommonControls.TabPages m_TabGeneral;
        private System.Windows.Forms.Panel m_ScanDestinationPanel;
        private System.Windows.Forms.Label label21;
        /// <summary>
        /// Filled only for older models, with Items whose Value is a ScanToTypeEnum.
        /// </summary>
        private CommonControls.ComboBox.CustomComboBox m_GeneralScanDestinationComboBox;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.PictureBox m_GeneralDefaultItemPictureBox;
        private System.Windows.Forms.Panel panel2;
        private CommonControls.RadioButton.CustomRadioButton m_GeneralPictureRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_GeneralDocumentRadioButton;
        private System.Windows.Forms.Panel m_ScanAsPanelPic;
        private System.Windows.Forms.Panel m_FileFormatPanelPic;
        private System.Windows.Forms.Panel m_ResolutionPanelPic;
        private System.Windows.Forms.Panel m_QualityPanelPic;
        private System.Windows.Forms.Panel m_ScanAsPanelDoc;
        private System.Windows.Forms.Panel m_FileFormatPanelDoc;
        private System.Windows.Forms.Panel m_ResolutionPanelDoc;
        private System.Windows.Forms.PictureBox Line;
        private System.Windows.Forms.PictureBox label22;
        /// <summary>
        /// Used for the base-name warnings shown by NotifyUserWithToolTip, as well as for the
        /// designer's per-control tooltips.
        /// </summary>
        private System.Windows.Forms.ToolTip m_ToolTipForWarning;
        private System.Windows.Forms.PictureBox m_GeneralSplitLine;
        private System.Windows.Forms.Label m_ProgramListLabel;
        private CommonControls.Button.CustomButton m_ProgramListButton;
        private System.Windows.Forms.Label m_ProgramListDescLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel m_GeneralDefaultPanel;
        private System.Windows.Forms.Panel m_GeneralProgrameLabelPanel;
        private System.Windows.Forms.Panel m_GeneralProgramListOldPanel;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label14;
        private CommonControls.ComboBox.CustomComboBox customComboBox1;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel6;
        private CommonControls.RadioButton.CustomRadioButton customRadioButton1;
        private CommonControls.RadioButton.CustomRadioButton customRadioButton2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel m_GeneralProgramNewPanel;
        private System.Windows.Forms.Label m_ProgramListChooseText;
        /// <summary>
        /// Holds Application items followed by the Browse string as the last entry.
        /// </summary>
        private CommonControls.ComboBox.CustomComboBox m_ScanToAppliactionCombo;

        /// <summary>
        /// Creates and lays out the controls from resources and wires them up: text boxes, check
        /// boxes and file-name radios go to ControlChanged, settings combos go to
        /// ComboBox_SelectedIndexChanged, the program combo has its own handler, and the
        /// default-type radios update the icon. The restricted-character lists loaded here are
        /// replaced by InitializeRestrictChars.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanSettingsForm));
            this.m_OpenApplicationDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_LocationBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.m_ScanSettingsTabControl = new CommonControls.TabControlPanel();
            this.m_TabPic = new CommonControls.TabPages();
            this.label22 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_PicturesPanel = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.m_btnBrowse = new CommonControls.Button.CustomButton();
            this.m_BaseNamePicTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_LocationPicTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_SaveNewFolderCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.m_AutoSavePicRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_PromptForFilenamePicRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_AutoDetectPicPictureCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ScanAsPanelPic = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_ScanPicAsComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_FileFormatPanelPic = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.m_FileFormatPicComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_ResolutionPanelPic = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.m_ResolutionPicComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_QualityPanelPic = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.m_QualityComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_TabGeneral = new CommonControls.TabPages();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_GeneralDefaultPanel = new System.Windows.Forms.Panel();
            this.label23 = new System.Windows.Forms.Label();
            this.m_GeneralSplitLine = new System.Windows.Forms.PictureBox();
            this.m_ScanDestinationPanel = new System.Windows.Forms.Panel();
            this.label21 = new System.Windows.Forms.Label();
            this.m_GeneralScanDestinationComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.m_GeneralPictureRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_GeneralDocumentRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_GeneralDefaultItemPictureBox = new System.Windows.Forms.PictureBox();
            this.m_GeneralProgrameLabelPanel = new System.Windows.Forms.Panel();
            this.m_ProgramListLabel = new System.Windows.Forms.Label();
            this.m_GeneralProgramListOldPanel = new System.Windows.Forms.Panel();
            this.m_ProgramListDescLabel = new System.Windows.Forms.Label();
            this.m_ProgramListButton = new CommonControls.Button.CustomButton();
            this.m_GeneralProgramNewPanel = new System.Windows.Forms.Panel();
            this.m_ProgramListChooseText = new System.Windows.Forms.Label();
            this.m_ScanToAppliactionCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_TabDoc = new CommonControls.TabPages();
            this.Line = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_DocumentsPanel = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.m_BrowseDoc = new CommonControls.Button.CustomButton();
            this.m_BaseNameDocTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_LocationDocTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_SaveInNewFolderDocCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.m_AutoSaveDocRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_PromptForFilenameDocRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.label18 = new System.Windows.Forms.Label();
            this.m_ScanAsPanelDoc = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.m_ScanAsDocComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_FileFormatPanelDoc = new System.Windows.Forms.Panel();
            this.label15 = new System.Windows.Forms.Label();
            this.m_FileFormatDocComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_ResolutionPanelDoc = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.m_ResolutionDocComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.m_ToolTipForWarning = new System.Windows.Forms.ToolTip(this.components);
            this.panel5 = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.customComboBox1 = new CommonControls.ComboBox.CustomComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.customRadioButton1 = new CommonControls.RadioButton.CustomRadioButton();
            this.customRadioButton2 = new CommonControls.RadioButton.CustomRadioButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.m_ScanSettingsTabControl.SuspendLayout();
            this.m_TabPic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label22)).BeginInit();
            this.panel1.SuspendLayout();
            this.m_PicturesPanel.SuspendLayout();
            this.m_ScanAsPanelPic.SuspendLayout();
            this.m_FileFormatPanelPic.SuspendLayout();
            this.m_ResolutionPanelPic.SuspendLayout();
            this.m_QualityPanelPic.SuspendLayout();
            this.m_TabGeneral.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_GeneralDefaultPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GeneralSplitLine)).BeginInit();
            this.m_ScanDestinationPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GeneralDefaultItemPictureBox)).BeginInit();
            this.m_GeneralProgrameLabelPanel.SuspendLayout();
            this.m_GeneralProgramListOldPanel.SuspendLayout();
            this.m_GeneralProgramNewPanel.SuspendLayout();
            this.m_TabDoc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Line)).BeginInit();
            this.panel3.SuspendLayout();
            this.m_DocumentsPanel.SuspendLayout();
            this.m_ScanAsPanelDoc.SuspendLayout();
            this.m_FileFormatPanelDoc.SuspendLayout();
            this.m_ResolutionPanelDoc.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_OpenApplicationDialog
            // 
            resources.ApplyResources(this.m_OpenApplicationDialog, "m_OpenApplicationDialog");
            // 
            // m_LocationBrowserDialog
            // 
            resources.ApplyResources(this.m_LocationBrowserDialog, "m_LocationBrowserDialog");
            // 
            // m_ScanSettingsTabControl
            // 
            this.m_ScanSettingsTabControl.AccessibleDescription = null;
            this.m_ScanSettingsTabControl.AccessibleName = null;
            resources.ApplyResources(this.m_ScanSettingsTabControl, "m_ScanSettingsTabControl");
            this.m_ScanSettingsTabControl.BackgroundImage = null;
            this.m_ScanSettingsTabControl.Controls.Add(this.m_TabPic);
            this.m_ScanSettingsTabControl.Controls.Add(this.m_TabGeneral);
            this.m_ScanSettingsTabControl.Controls.Add(this.m_TabDoc);
            this.m_ScanSettingsTabControl.Name = "m_ScanSettingsTabControl";
            this.m_ScanSettingsTabControl.ScrollButtonStyle = default(CommonControls.ScrollButtonStyle);
            this.m_ScanSettingsTabControl.TabControlStyle = CommonControls.TabControlStyle.Custom;
            this.m_ScanSettingsTabControl.TabDockStyle = System.Windows.Forms.DockStyle.Left;
            this.m_ScanSettingsTabControl.TabStop = false;
            this.m_ScanSettingsTabControl.TabStyle = default(CommonControls.TabStyle);
            this.m_ToolTipForWarning.SetToolTip(this.m_ScanSettingsTabControl, resources.GetString("m_ScanSettingsTabControl.ToolTip"));
            this.m_ScanSettingsTabControl.TabChanged += new System.EventHandler(this.m_ScanSettingsTabControl_SelectedIndexChanged);
            // 
            // m_TabPic
            // 
            this.m_TabPic.AccessibleDescription = null;
            this.m_TabPic.AccessibleName = null;
            resources.ApplyResources(this.m_TabPic, "m_TabPic");
            this.m_TabPic.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.m_TabPic.BackgroundImage = null;
            this.m_TabPic.Controls.Add(this.label22);
            this.m_TabPic.Controls.Add(this.panel1);
            this.m_TabPic.Controls.Add(this.m_AutoDetectPicPictureCheckBox);
            this.m_TabPic.Controls.Add(this.label1);
            this.m_TabPic.Controls.Add(this.m_ScanAsPanelPic);
            this.m_TabPic.Controls.Add(this.m_FileFormatPanelPic);
            this.m_TabPic.Controls.Add(this.m_ResolutionPanelPic);
            this.m_TabPic.Controls.Add(this.m_QualityPanelPic);
            this.m_TabPic.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TabPic.Image = null;
            this.m_TabPic.Name = "m_TabPic";
            this.m_TabPic.SequenceId = 2;
            this.m_ToolTipForWarning.SetToolTip(this.m_TabPic, resources.GetString("m_TabPic.ToolTip"));
            this.m_TabPic.ToolTipText = null;
            // 
            // label22
            // 
            this.label22.AccessibleDescription = null;
            this.label22.AccessibleName = null;
            resources.ApplyResources(this.label22, "label22");
            this.label22.BackgroundImage = null;
            this.label22.Font = null;
            this.label22.Image = Resources.FooterLine;
            this.label22.ImageLocation = null;
            this.label22.Name = "label22";
            this.label22.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.label22, resources.GetString("label22.ToolTip"));
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.m_PicturesPanel);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.m_AutoSavePicRadioButton);
            this.panel1.Controls.Add(this.m_PromptForFilenamePicRadioButton);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            this.m_ToolTipForWarning.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // m_PicturesPanel
            // 
            this.m_PicturesPanel.AccessibleDescription = null;
            this.m_PicturesPanel.AccessibleName = null;
            resources.ApplyResources(this.m_PicturesPanel, "m_PicturesPanel");
            this.m_PicturesPanel.BackgroundImage = null;
            this.m_PicturesPanel.Controls.Add(this.label7);
            this.m_PicturesPanel.Controls.Add(this.m_btnBrowse);
            this.m_PicturesPanel.Controls.Add(this.m_BaseNamePicTextBox);
            this.m_PicturesPanel.Controls.Add(this.m_LocationPicTextBox);
            this.m_PicturesPanel.Controls.Add(this.m_SaveNewFolderCheckBox);
            this.m_PicturesPanel.Controls.Add(this.label8);
            this.m_PicturesPanel.Controls.Add(this.label9);
            this.m_PicturesPanel.Font = null;
            this.m_PicturesPanel.Name = "m_PicturesPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_PicturesPanel, resources.GetString("m_PicturesPanel.ToolTip"));
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.m_ToolTipForWarning.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // m_btnBrowse
            // 
            this.m_btnBrowse.AccessibleDescription = null;
            this.m_btnBrowse.AccessibleName = null;
            resources.ApplyResources(this.m_btnBrowse, "m_btnBrowse");
            this.m_btnBrowse.BackgroundImage = null;
            this.m_btnBrowse.ForeColor = System.Drawing.Color.Black;
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_ToolTipForWarning.SetToolTip(this.m_btnBrowse, resources.GetString("m_btnBrowse.ToolTip"));
            this.m_btnBrowse.UseVisualStyleBackColor = false;
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // m_BaseNamePicTextBox
            // 
            this.m_BaseNamePicTextBox.AccessibleDescription = null;
            this.m_BaseNamePicTextBox.AccessibleName = null;
            this.m_BaseNamePicTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_BaseNamePicTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_BaseNamePicTextBox, "m_BaseNamePicTextBox");
            this.m_BaseNamePicTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_BaseNamePicTextBox.BackgroundImage = null;
            this.m_BaseNamePicTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_BaseNamePicTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Restricted;
            this.m_BaseNamePicTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_BaseNamePicTextBox.MaxLength = 255;
            this.m_BaseNamePicTextBox.Name = "m_BaseNamePicTextBox";
            this.m_BaseNamePicTextBox.PasswordChar = '\0';
            this.m_BaseNamePicTextBox.ReadOnly = false;
            this.m_BaseNamePicTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_BaseNamePicTextBox.RestrictedCharacters")));
            this.m_ToolTipForWarning.SetToolTip(this.m_BaseNamePicTextBox, resources.GetString("m_BaseNamePicTextBox.ToolTip"));
            this.m_BaseNamePicTextBox.UseSystemPasswordChar = false;
            this.m_BaseNamePicTextBox.TextChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_LocationPicTextBox
            // 
            this.m_LocationPicTextBox.AccessibleDescription = null;
            this.m_LocationPicTextBox.AccessibleName = null;
            this.m_LocationPicTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_LocationPicTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_LocationPicTextBox, "m_LocationPicTextBox");
            this.m_LocationPicTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_LocationPicTextBox.BackgroundImage = null;
            this.m_LocationPicTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_LocationPicTextBox.CharactersToUse = default(CommonControls.TextBox.CharacterSet);
            this.m_LocationPicTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_LocationPicTextBox.MaxLength = 247;
            this.m_LocationPicTextBox.Name = "m_LocationPicTextBox";
            this.m_LocationPicTextBox.PasswordChar = '\0';
            this.m_LocationPicTextBox.ReadOnly = false;
            this.m_LocationPicTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_LocationPicTextBox.RestrictedCharacters")));
            this.m_ToolTipForWarning.SetToolTip(this.m_LocationPicTextBox, resources.GetString("m_LocationPicTextBox.ToolTip"));
            this.m_LocationPicTextBox.UseSystemPasswordChar = false;
            this.m_LocationPicTextBox.TextChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_SaveNewFolderCheckBox
            // 
            this.m_SaveNewFolderCheckBox.AccessibleDescription = null;
            this.m_SaveNewFolderCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_SaveNewFolderCheckBox, "m_SaveNewFolderCheckBox");
            this.m_SaveNewFolderCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SaveNewFolderCheckBox.BackgroundImage = null;
            this.m_SaveNewFolderCheckBox.Checked = true;
            this.m_SaveNewFolderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_SaveNewFolderCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_SaveNewFolderCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_SaveNewFolderCheckBox.Name = "m_SaveNewFolderCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_SaveNewFolderCheckBox, resources.GetString("m_SaveNewFolderCheckBox.ToolTip"));
            this.m_SaveNewFolderCheckBox.UseVisualStyleBackColor = false;
            this.m_SaveNewFolderCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.m_ToolTipForWarning.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.m_ToolTipForWarning.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.m_ToolTipForWarning.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // m_AutoSavePicRadioButton
            // 
            this.m_AutoSavePicRadioButton.AccessibleDescription = null;
            this.m_AutoSavePicRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_AutoSavePicRadioButton, "m_AutoSavePicRadioButton");
            this.m_AutoSavePicRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_AutoSavePicRadioButton.BackgroundImage = null;
            this.m_AutoSavePicRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_AutoSavePicRadioButton.Name = "m_AutoSavePicRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_AutoSavePicRadioButton, resources.GetString("m_AutoSavePicRadioButton.ToolTip"));
            this.m_AutoSavePicRadioButton.UseVisualStyleBackColor = false;
            this.m_AutoSavePicRadioButton.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_PromptForFilenamePicRadioButton
            // 
            this.m_PromptForFilenamePicRadioButton.AccessibleDescription = null;
            this.m_PromptForFilenamePicRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_PromptForFilenamePicRadioButton, "m_PromptForFilenamePicRadioButton");
            this.m_PromptForFilenamePicRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_PromptForFilenamePicRadioButton.BackgroundImage = null;
            this.m_PromptForFilenamePicRadioButton.Checked = true;
            this.m_PromptForFilenamePicRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_PromptForFilenamePicRadioButton.Name = "m_PromptForFilenamePicRadioButton";
            this.m_PromptForFilenamePicRadioButton.TabStop = true;
            this.m_ToolTipForWarning.SetToolTip(this.m_PromptForFilenamePicRadioButton, resources.GetString("m_PromptForFilenamePicRadioButton.ToolTip"));
            this.m_PromptForFilenamePicRadioButton.UseVisualStyleBackColor = false;
            this.m_PromptForFilenamePicRadioButton.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_AutoDetectPicPictureCheckBox
            // 
            this.m_AutoDetectPicPictureCheckBox.AccessibleDescription = null;
            this.m_AutoDetectPicPictureCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_AutoDetectPicPictureCheckBox, "m_AutoDetectPicPictureCheckBox");
            this.m_AutoDetectPicPictureCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_AutoDetectPicPictureCheckBox.BackgroundImage = null;
            this.m_AutoDetectPicPictureCheckBox.Checked = true;
            this.m_AutoDetectPicPictureCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_AutoDetectPicPictureCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_AutoDetectPicPictureCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_AutoDetectPicPictureCheckBox.Name = "m_AutoDetectPicPictureCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_AutoDetectPicPictureCheckBox, resources.GetString("m_AutoDetectPicPictureCheckBox.ToolTip"));
            this.m_AutoDetectPicPictureCheckBox.UseVisualStyleBackColor = false;
            this.m_AutoDetectPicPictureCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.m_ToolTipForWarning.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // m_ScanAsPanelPic
            // 
            this.m_ScanAsPanelPic.AccessibleDescription = null;
            this.m_ScanAsPanelPic.AccessibleName = null;
            resources.ApplyResources(this.m_ScanAsPanelPic, "m_ScanAsPanelPic");
            this.m_ScanAsPanelPic.BackgroundImage = null;
            this.m_ScanAsPanelPic.Controls.Add(this.label2);
            this.m_ScanAsPanelPic.Controls.Add(this.m_ScanPicAsComboBox);
            this.m_ScanAsPanelPic.Font = null;
            this.m_ScanAsPanelPic.Name = "m_ScanAsPanelPic";
            this.m_ToolTipForWarning.SetToolTip(this.m_ScanAsPanelPic, resources.GetString("m_ScanAsPanelPic.ToolTip"));
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.m_ToolTipForWarning.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // m_ScanPicAsComboBox
            // 
            this.m_ScanPicAsComboBox.AccessibleDescription = null;
            this.m_ScanPicAsComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_ScanPicAsComboBox, "m_ScanPicAsComboBox");
            this.m_ScanPicAsComboBox.BackgroundImage = null;
            this.m_ScanPicAsComboBox.MaxDropDownItems = 8;
            this.m_ScanPicAsComboBox.Name = "m_ScanPicAsComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_ScanPicAsComboBox, resources.GetString("m_ScanPicAsComboBox.ToolTip"));
            this.m_ScanPicAsComboBox.UseVisualStyleBackColor = false;
            this.m_ScanPicAsComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // m_FileFormatPanelPic
            // 
            this.m_FileFormatPanelPic.AccessibleDescription = null;
            this.m_FileFormatPanelPic.AccessibleName = null;
            resources.ApplyResources(this.m_FileFormatPanelPic, "m_FileFormatPanelPic");
            this.m_FileFormatPanelPic.BackgroundImage = null;
            this.m_FileFormatPanelPic.Controls.Add(this.label4);
            this.m_FileFormatPanelPic.Controls.Add(this.m_FileFormatPicComboBox);
            this.m_FileFormatPanelPic.Font = null;
            this.m_FileFormatPanelPic.Name = "m_FileFormatPanelPic";
            this.m_ToolTipForWarning.SetToolTip(this.m_FileFormatPanelPic, resources.GetString("m_FileFormatPanelPic.ToolTip"));
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.m_ToolTipForWarning.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // m_FileFormatPicComboBox
            // 
            this.m_FileFormatPicComboBox.AccessibleDescription = null;
            this.m_FileFormatPicComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_FileFormatPicComboBox, "m_FileFormatPicComboBox");
            this.m_FileFormatPicComboBox.BackgroundImage = null;
            this.m_FileFormatPicComboBox.MaxDropDownItems = 8;
            this.m_FileFormatPicComboBox.Name = "m_FileFormatPicComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_FileFormatPicComboBox, resources.GetString("m_FileFormatPicComboBox.ToolTip"));
            this.m_FileFormatPicComboBox.UseVisualStyleBackColor = false;
            this.m_FileFormatPicComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // m_ResolutionPanelPic
            // 
            this.m_ResolutionPanelPic.AccessibleDescription = null;
            this.m_ResolutionPanelPic.AccessibleName = null;
            resources.ApplyResources(this.m_ResolutionPanelPic, "m_ResolutionPanelPic");
            this.m_ResolutionPanelPic.BackgroundImage = null;
            this.m_ResolutionPanelPic.Controls.Add(this.label3);
            this.m_ResolutionPanelPic.Controls.Add(this.label20);
            this.m_ResolutionPanelPic.Controls.Add(this.m_ResolutionPicComboBox);
            this.m_ResolutionPanelPic.Font = null;
            this.m_ResolutionPanelPic.Name = "m_ResolutionPanelPic";
            this.m_ToolTipForWarning.SetToolTip(this.m_ResolutionPanelPic, resources.GetString("m_ResolutionPanelPic.ToolTip"));
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.m_ToolTipForWarning.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // label20
            // 
            this.label20.AccessibleDescription = null;
            this.label20.AccessibleName = null;
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            this.m_ToolTipForWarning.SetToolTip(this.label20, resources.GetString("label20.ToolTip"));
            // 
            // m_ResolutionPicComboBox
            // 
            this.m_ResolutionPicComboBox.AccessibleDescription = null;
            this.m_ResolutionPicComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_ResolutionPicComboBox, "m_ResolutionPicComboBox");
            this.m_ResolutionPicComboBox.BackgroundImage = null;
            this.m_ResolutionPicComboBox.MaxDropDownItems = 8;
            this.m_ResolutionPicComboBox.Name = "m_ResolutionPicComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_ResolutionPicComboBox, resources.GetString("m_ResolutionPicComboBox.ToolTip"));
            this.m_ResolutionPicComboBox.UseVisualStyleBackColor = false;
            this.m_ResolutionPicComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // m_QualityPanelPic
            // 
            this.m_QualityPanelPic.AccessibleDescription = null;
            this.m_QualityPanelPic.AccessibleName = null;
            resources.ApplyResources(this.m_QualityPanelPic, "m_QualityPanelPic");
            this.m_QualityPanelPic.BackgroundImage = null;
            this.m_QualityPanelPic.Controls.Add(this.label5);
            this.m_QualityPanelPic.Controls.Add(this.m_QualityComboBox);
            this.m_QualityPanelPic.Font = null;
            this.m_QualityPanelPic.Name = "m_QualityPanelPic";
            this.m_ToolTipForWarning.SetToolTip(this.m_QualityPanelPic, resources.GetString("m_QualityPanelPic.ToolTip"));
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.m_ToolTipForWarning.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // m_QualityComboBox
            // 
            this.m_QualityComboBox.AccessibleDescription = null;
            this.m_QualityComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_QualityComboBox, "m_QualityComboBox");
            this.m_QualityComboBox.BackgroundImage = null;
            this.m_QualityComboBox.MaxDropDownItems = 8;
            this.m_QualityComboBox.Name = "m_QualityComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_QualityComboBox, resources.GetString("m_QualityComboBox.ToolTip"));
            this.m_QualityComboBox.UseVisualStyleBackColor = false;
            this.m_QualityComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // m_TabGeneral
            // 
            this.m_TabGeneral.AccessibleDescription = null;
            this.m_TabGeneral.AccessibleName = null;
            resources.ApplyResources(this.m_TabGeneral, "m_TabGeneral");
            this.m_TabGeneral.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.m_TabGeneral.BackgroundImage = null;
            this.m_TabGeneral.Controls.Add(this.tableLayoutPanel1);
            this.m_TabGeneral.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TabGeneral.Image = null;
            this.m_TabGeneral.Name = "m_TabGeneral";
            this.m_ToolTipForWarning.SetToolTip(this.m_TabGeneral, resources.GetString("m_TabGeneral.ToolTip"));
            this.m_TabGeneral.ToolTipText = null;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.m_GeneralDefaultPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_GeneralProgrameLabelPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_GeneralProgramListOldPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_GeneralProgramNewPanel, 0, 3);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.m_ToolTipForWarning.SetToolTip(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.ToolTip"));
            // 
            // m_GeneralDefaultPanel
            // 
            this.m_GeneralDefaultPanel.AccessibleDescription = null;
            this.m_GeneralDefaultPanel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralDefaultPanel, "m_GeneralDefaultPanel");
            this.m_GeneralDefaultPanel.BackgroundImage = null;
            this.m_GeneralDefaultPanel.Controls.Add(this.label23);
            this.m_GeneralDefaultPanel.Controls.Add(this.m_GeneralSplitLine);
            this.m_GeneralDefaultPanel.Controls.Add(this.m_ScanDestinationPanel);
            this.m_GeneralDefaultPanel.Controls.Add(this.panel2);
            this.m_GeneralDefaultPanel.Controls.Add(this.m_GeneralDefaultItemPictureBox);
            this.m_GeneralDefaultPanel.Font = null;
            this.m_GeneralDefaultPanel.Name = "m_GeneralDefaultPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralDefaultPanel, resources.GetString("m_GeneralDefaultPanel.ToolTip"));
            // 
            // label23
            // 
            this.label23.AccessibleDescription = null;
            this.label23.AccessibleName = null;
            resources.ApplyResources(this.label23, "label23");
            this.label23.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.label23.Name = "label23";
            this.m_ToolTipForWarning.SetToolTip(this.label23, resources.GetString("label23.ToolTip"));
            // 
            // m_GeneralSplitLine
            // 
            this.m_GeneralSplitLine.AccessibleDescription = null;
            this.m_GeneralSplitLine.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralSplitLine, "m_GeneralSplitLine");
            this.m_GeneralSplitLine.BackgroundImage = null;
            this.m_GeneralSplitLine.Font = null;
            this.m_GeneralSplitLine.Image = Resources.FooterLine;
            this.m_GeneralSplitLine.ImageLocation = null;
            this.m_GeneralSplitLine.Name = "m_GeneralSplitLine";
            this.m_GeneralSplitLine.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralSplitLine, resources.GetString("m_GeneralSplitLine.ToolTip"));
            // 
            // m_ScanDestinationPanel
            // 
            this.m_ScanDestinationPanel.AccessibleDescription = null;
            this.m_ScanDestinationPanel.AccessibleName = null;
            resources.ApplyResources(this.m_ScanDestinationPanel, "m_ScanDestinationPanel");
            this.m_ScanDestinationPanel.BackgroundImage = null;
            this.m_ScanDestinationPanel.Controls.Add(this.label21);
            this.m_ScanDestinationPanel.Controls.Add(this.m_GeneralScanDestinationComboBox);
            this.m_ScanDestinationPanel.Font = null;
            this.m_ScanDestinationPanel.Name = "m_ScanDestinationPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_ScanDestinationPanel, resources.GetString("m_ScanDestinationPanel.ToolTip"));
            // 
            // label21
            // 
            this.label21.AccessibleDescription = null;
            this.label21.AccessibleName = null;
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            this.m_ToolTipForWarning.SetToolTip(this.label21, resources.GetString("label21.ToolTip"));
            // 
            // m_GeneralScanDestinationComboBox
            // 
            this.m_GeneralScanDestinationComboBox.AccessibleDescription = null;
            this.m_GeneralScanDestinationComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralScanDestinationComboBox, "m_GeneralScanDestinationComboBox");
            this.m_GeneralScanDestinationComboBox.BackgroundImage = null;
            this.m_GeneralScanDestinationComboBox.MaxDropDownItems = 8;
            this.m_GeneralScanDestinationComboBox.Name = "m_GeneralScanDestinationComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralScanDestinationComboBox, resources.GetString("m_GeneralScanDestinationComboBox.ToolTip"));
            this.m_GeneralScanDestinationComboBox.UseVisualStyleBackColor = false;
            this.m_GeneralScanDestinationComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.m_GeneralPictureRadioButton);
            this.panel2.Controls.Add(this.m_GeneralDocumentRadioButton);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            this.m_ToolTipForWarning.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // m_GeneralPictureRadioButton
            // 
            this.m_GeneralPictureRadioButton.AccessibleDescription = null;
            this.m_GeneralPictureRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralPictureRadioButton, "m_GeneralPictureRadioButton");
            this.m_GeneralPictureRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GeneralPictureRadioButton.BackgroundImage = null;
            this.m_GeneralPictureRadioButton.Font = null;
            this.m_GeneralPictureRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_GeneralPictureRadioButton.Name = "m_GeneralPictureRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralPictureRadioButton, resources.GetString("m_GeneralPictureRadioButton.ToolTip"));
            this.m_GeneralPictureRadioButton.UseVisualStyleBackColor = true;
            this.m_GeneralPictureRadioButton.CheckedChanged += new System.EventHandler(this.m_GeneralRadioButton_CheckedChanged);
            // 
            // m_GeneralDocumentRadioButton
            // 
            this.m_GeneralDocumentRadioButton.AccessibleDescription = null;
            this.m_GeneralDocumentRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralDocumentRadioButton, "m_GeneralDocumentRadioButton");
            this.m_GeneralDocumentRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GeneralDocumentRadioButton.BackgroundImage = null;
            this.m_GeneralDocumentRadioButton.Font = null;
            this.m_GeneralDocumentRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_GeneralDocumentRadioButton.Name = "m_GeneralDocumentRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralDocumentRadioButton, resources.GetString("m_GeneralDocumentRadioButton.ToolTip"));
            this.m_GeneralDocumentRadioButton.UseVisualStyleBackColor = true;
            this.m_GeneralDocumentRadioButton.CheckedChanged += new System.EventHandler(this.m_GeneralRadioButton_CheckedChanged);
            // 
            // m_GeneralDefaultItemPictureBox
            // 
            this.m_GeneralDefaultItemPictureBox.AccessibleDescription = null;
            this.m_GeneralDefaultItemPictureBox.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralDefaultItemPictureBox, "m_GeneralDefaultItemPictureBox");
            this.m_GeneralDefaultItemPictureBox.BackgroundImage = null;
            this.m_GeneralDefaultItemPictureBox.Font = null;
            this.m_GeneralDefaultItemPictureBox.Image = Resources.ColorPhoto_small;
            this.m_GeneralDefaultItemPictureBox.ImageLocation = null;
            this.m_GeneralDefaultItemPictureBox.InitialImage = Resources.ColorPhoto_small;
            this.m_GeneralDefaultItemPictureBox.Name = "m_GeneralDefaultItemPictureBox";
            this.m_GeneralDefaultItemPictureBox.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralDefaultItemPictureBox, resources.GetString("m_GeneralDefaultItemPictureBox.ToolTip"));
            // 
            // m_GeneralProgrameLabelPanel
            // 
            this.m_GeneralProgrameLabelPanel.AccessibleDescription = null;
            this.m_GeneralProgrameLabelPanel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralProgrameLabelPanel, "m_GeneralProgrameLabelPanel");
            this.m_GeneralProgrameLabelPanel.BackgroundImage = null;
            this.m_GeneralProgrameLabelPanel.Controls.Add(this.m_ProgramListLabel);
            this.m_GeneralProgrameLabelPanel.Font = null;
            this.m_GeneralProgrameLabelPanel.Name = "m_GeneralProgrameLabelPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralProgrameLabelPanel, resources.GetString("m_GeneralProgrameLabelPanel.ToolTip"));
            // 
            // m_ProgramListLabel
            // 
            this.m_ProgramListLabel.AccessibleDescription = null;
            this.m_ProgramListLabel.AccessibleName = null;
            resources.ApplyResources(this.m_ProgramListLabel, "m_ProgramListLabel");
            this.m_ProgramListLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_ProgramListLabel.Font = null;
            this.m_ProgramListLabel.Name = "m_ProgramListLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_ProgramListLabel, resources.GetString("m_ProgramListLabel.ToolTip"));
            // 
            // m_GeneralProgramListOldPanel
            // 
            this.m_GeneralProgramListOldPanel.AccessibleDescription = null;
            this.m_GeneralProgramListOldPanel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralProgramListOldPanel, "m_GeneralProgramListOldPanel");
            this.m_GeneralProgramListOldPanel.BackgroundImage = null;
            this.m_GeneralProgramListOldPanel.Controls.Add(this.m_ProgramListDescLabel);
            this.m_GeneralProgramListOldPanel.Controls.Add(this.m_ProgramListButton);
            this.m_GeneralProgramListOldPanel.Font = null;
            this.m_GeneralProgramListOldPanel.Name = "m_GeneralProgramListOldPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralProgramListOldPanel, resources.GetString("m_GeneralProgramListOldPanel.ToolTip"));
            // 
            // m_ProgramListDescLabel
            // 
            this.m_ProgramListDescLabel.AccessibleDescription = null;
            this.m_ProgramListDescLabel.AccessibleName = null;
            resources.ApplyResources(this.m_ProgramListDescLabel, "m_ProgramListDescLabel");
            this.m_ProgramListDescLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_ProgramListDescLabel.Font = null;
            this.m_ProgramListDescLabel.Name = "m_ProgramListDescLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_ProgramListDescLabel, resources.GetString("m_ProgramListDescLabel.ToolTip"));
            // 
            // m_ProgramListButton
            // 
            this.m_ProgramListButton.AccessibleDescription = null;
            this.m_ProgramListButton.AccessibleName = null;
            resources.ApplyResources(this.m_ProgramListButton, "m_ProgramListButton");
            this.m_ProgramListButton.BackgroundImage = null;
            this.m_ProgramListButton.Name = "m_ProgramListButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_ProgramListButton, resources.GetString("m_ProgramListButton.ToolTip"));
            this.m_ProgramListButton.UseVisualStyleBackColor = true;
            this.m_ProgramListButton.Click += new System.EventHandler(this.m_ProgramListButton_Click);
            // 
            // m_GeneralProgramNewPanel
            // 
            this.m_GeneralProgramNewPanel.AccessibleDescription = null;
            this.m_GeneralProgramNewPanel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralProgramNewPanel, "m_GeneralProgramNewPanel");
            this.m_GeneralProgramNewPanel.BackgroundImage = null;
            this.m_GeneralProgramNewPanel.Controls.Add(this.m_ProgramListChooseText);
            this.m_GeneralProgramNewPanel.Controls.Add(this.m_ScanToAppliactionCombo);
            this.m_GeneralProgramNewPanel.Font = null;
            this.m_GeneralProgramNewPanel.Name = "m_GeneralProgramNewPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralProgramNewPanel, resources.GetString("m_GeneralProgramNewPanel.ToolTip"));
            // 
            // m_ProgramListChooseText
            // 
            this.m_ProgramListChooseText.AccessibleDescription = null;
            this.m_ProgramListChooseText.AccessibleName = null;
            resources.ApplyResources(this.m_ProgramListChooseText, "m_ProgramListChooseText");
            this.m_ProgramListChooseText.Font = null;
            this.m_ProgramListChooseText.Name = "m_ProgramListChooseText";
            this.m_ToolTipForWarning.SetToolTip(this.m_ProgramListChooseText, resources.GetString("m_ProgramListChooseText.ToolTip"));
            // 
            // m_ScanToAppliactionCombo
            // 
            this.m_ScanToAppliactionCombo.AccessibleDescription = null;
            this.m_ScanToAppliactionCombo.AccessibleName = null;
            resources.ApplyResources(this.m_ScanToAppliactionCombo, "m_ScanToAppliactionCombo");
            this.m_ScanToAppliactionCombo.BackgroundImage = null;
            this.m_ScanToAppliactionCombo.IsMenuKeepParentSize = false;
            this.m_ScanToAppliactionCombo.IsMenuSepLineShow = false;
            this.m_ScanToAppliactionCombo.MaxDropDownItems = 8;
            this.m_ScanToAppliactionCombo.Name = "m_ScanToAppliactionCombo";
            this.m_ToolTipForWarning.SetToolTip(this.m_ScanToAppliactionCombo, resources.GetString("m_ScanToAppliactionCombo.ToolTip"));
            this.m_ScanToAppliactionCombo.UseVisualStyleBackColor = true;
            this.m_ScanToAppliactionCombo.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.m_ScanToAppliactionCombo_SelectedIndexChanged);
            // 
            // m_TabDoc
            // 
            this.m_TabDoc.AccessibleDescription = null;
            this.m_TabDoc.AccessibleName = null;
            resources.ApplyResources(this.m_TabDoc, "m_TabDoc");
            this.m_TabDoc.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.m_TabDoc.BackgroundImage = null;
            this.m_TabDoc.Controls.Add(this.Line);
            this.m_TabDoc.Controls.Add(this.panel3);
            this.m_TabDoc.Controls.Add(this.label18);
            this.m_TabDoc.Controls.Add(this.m_ScanAsPanelDoc);
            this.m_TabDoc.Controls.Add(this.m_FileFormatPanelDoc);
            this.m_TabDoc.Controls.Add(this.m_ResolutionPanelDoc);
            this.m_TabDoc.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TabDoc.Image = null;
            this.m_TabDoc.Name = "m_TabDoc";
            this.m_TabDoc.SequenceId = 1;
            this.m_ToolTipForWarning.SetToolTip(this.m_TabDoc, resources.GetString("m_TabDoc.ToolTip"));
            this.m_TabDoc.ToolTipText = null;
            // 
            // Line
            // 
            this.Line.AccessibleDescription = null;
            this.Line.AccessibleName = null;
            resources.ApplyResources(this.Line, "Line");
            this.Line.BackgroundImage = null;
            this.Line.Font = null;
            this.Line.Image = Resources.FooterLine;
            this.Line.ImageLocation = null;
            this.Line.Name = "Line";
            this.Line.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.Line, resources.GetString("Line.ToolTip"));
            // 
            // panel3
            // 
            this.panel3.AccessibleDescription = null;
            this.panel3.AccessibleName = null;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.BackgroundImage = null;
            this.panel3.Controls.Add(this.m_DocumentsPanel);
            this.panel3.Controls.Add(this.label13);
            this.panel3.Controls.Add(this.m_AutoSaveDocRadioButton);
            this.panel3.Controls.Add(this.m_PromptForFilenameDocRadioButton);
            this.panel3.Font = null;
            this.panel3.Name = "panel3";
            this.m_ToolTipForWarning.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // m_DocumentsPanel
            // 
            this.m_DocumentsPanel.AccessibleDescription = null;
            this.m_DocumentsPanel.AccessibleName = null;
            resources.ApplyResources(this.m_DocumentsPanel, "m_DocumentsPanel");
            this.m_DocumentsPanel.BackgroundImage = null;
            this.m_DocumentsPanel.Controls.Add(this.label10);
            this.m_DocumentsPanel.Controls.Add(this.m_BrowseDoc);
            this.m_DocumentsPanel.Controls.Add(this.m_BaseNameDocTextBox);
            this.m_DocumentsPanel.Controls.Add(this.m_LocationDocTextBox);
            this.m_DocumentsPanel.Controls.Add(this.m_SaveInNewFolderDocCheckBox);
            this.m_DocumentsPanel.Controls.Add(this.label11);
            this.m_DocumentsPanel.Controls.Add(this.label12);
            this.m_DocumentsPanel.Font = null;
            this.m_DocumentsPanel.Name = "m_DocumentsPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_DocumentsPanel, resources.GetString("m_DocumentsPanel.ToolTip"));
            // 
            // label10
            // 
            this.label10.AccessibleDescription = null;
            this.label10.AccessibleName = null;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Font = null;
            this.label10.Name = "label10";
            this.m_ToolTipForWarning.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // m_BrowseDoc
            // 
            this.m_BrowseDoc.AccessibleDescription = null;
            this.m_BrowseDoc.AccessibleName = null;
            resources.ApplyResources(this.m_BrowseDoc, "m_BrowseDoc");
            this.m_BrowseDoc.BackgroundImage = null;
            this.m_BrowseDoc.ForeColor = System.Drawing.Color.Black;
            this.m_BrowseDoc.Name = "m_BrowseDoc";
            this.m_BrowseDoc.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_BrowseDoc, resources.GetString("m_BrowseDoc.ToolTip"));
            this.m_BrowseDoc.UseVisualStyleBackColor = false;
            this.m_BrowseDoc.Click += new System.EventHandler(this.m_BrowseDoc_Click);
            // 
            // m_BaseNameDocTextBox
            // 
            this.m_BaseNameDocTextBox.AccessibleDescription = null;
            this.m_BaseNameDocTextBox.AccessibleName = null;
            this.m_BaseNameDocTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_BaseNameDocTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_BaseNameDocTextBox, "m_BaseNameDocTextBox");
            this.m_BaseNameDocTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_BaseNameDocTextBox.BackgroundImage = null;
            this.m_BaseNameDocTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_BaseNameDocTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Restricted;
            this.m_BaseNameDocTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_BaseNameDocTextBox.MaxLength = 255;
            this.m_BaseNameDocTextBox.Name = "m_BaseNameDocTextBox";
            this.m_BaseNameDocTextBox.PasswordChar = '\0';
            this.m_BaseNameDocTextBox.ReadOnly = false;
            this.m_BaseNameDocTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_BaseNameDocTextBox.RestrictedCharacters")));
            this.m_ToolTipForWarning.SetToolTip(this.m_BaseNameDocTextBox, resources.GetString("m_BaseNameDocTextBox.ToolTip"));
            this.m_BaseNameDocTextBox.UseSystemPasswordChar = false;
            this.m_BaseNameDocTextBox.TextChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_LocationDocTextBox
            // 
            this.m_LocationDocTextBox.AccessibleDescription = null;
            this.m_LocationDocTextBox.AccessibleName = null;
            this.m_LocationDocTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_LocationDocTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_LocationDocTextBox, "m_LocationDocTextBox");
            this.m_LocationDocTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_LocationDocTextBox.BackgroundImage = null;
            this.m_LocationDocTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_LocationDocTextBox.CharactersToUse = default(CommonControls.TextBox.CharacterSet);
            this.m_LocationDocTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_LocationDocTextBox.MaxLength = 247;
            this.m_LocationDocTextBox.Name = "m_LocationDocTextBox";
            this.m_LocationDocTextBox.PasswordChar = '\0';
            this.m_LocationDocTextBox.ReadOnly = false;
            this.m_LocationDocTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_LocationDocTextBox.RestrictedCharacters")));
            this.m_ToolTipForWarning.SetToolTip(this.m_LocationDocTextBox, resources.GetString("m_LocationDocTextBox.ToolTip"));
            this.m_LocationDocTextBox.UseSystemPasswordChar = false;
            this.m_LocationDocTextBox.TextChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_SaveInNewFolderDocCheckBox
            // 
            this.m_SaveInNewFolderDocCheckBox.AccessibleDescription = null;
            this.m_SaveInNewFolderDocCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_SaveInNewFolderDocCheckBox, "m_SaveInNewFolderDocCheckBox");
            this.m_SaveInNewFolderDocCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SaveInNewFolderDocCheckBox.BackgroundImage = null;
            this.m_SaveInNewFolderDocCheckBox.Font = null;
            this.m_SaveInNewFolderDocCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_SaveInNewFolderDocCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_SaveInNewFolderDocCheckBox.Name = "m_SaveInNewFolderDocCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_SaveInNewFolderDocCheckBox, resources.GetString("m_SaveInNewFolderDocCheckBox.ToolTip"));
            this.m_SaveInNewFolderDocCheckBox.UseVisualStyleBackColor = false;
            this.m_SaveInNewFolderDocCheckBox.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Font = null;
            this.label11.Name = "label11";
            this.m_ToolTipForWarning.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Font = null;
            this.label12.Name = "label12";
            this.m_ToolTipForWarning.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // label13
            // 
            this.label13.AccessibleDescription = null;
            this.label13.AccessibleName = null;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.m_ToolTipForWarning.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // m_AutoSaveDocRadioButton
            // 
            this.m_AutoSaveDocRadioButton.AccessibleDescription = null;
            this.m_AutoSaveDocRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_AutoSaveDocRadioButton, "m_AutoSaveDocRadioButton");
            this.m_AutoSaveDocRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_AutoSaveDocRadioButton.BackgroundImage = null;
            this.m_AutoSaveDocRadioButton.Font = null;
            this.m_AutoSaveDocRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_AutoSaveDocRadioButton.Name = "m_AutoSaveDocRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_AutoSaveDocRadioButton, resources.GetString("m_AutoSaveDocRadioButton.ToolTip"));
            this.m_AutoSaveDocRadioButton.UseVisualStyleBackColor = false;
            this.m_AutoSaveDocRadioButton.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // m_PromptForFilenameDocRadioButton
            // 
            this.m_PromptForFilenameDocRadioButton.AccessibleDescription = null;
            this.m_PromptForFilenameDocRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_PromptForFilenameDocRadioButton, "m_PromptForFilenameDocRadioButton");
            this.m_PromptForFilenameDocRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_PromptForFilenameDocRadioButton.BackgroundImage = null;
            this.m_PromptForFilenameDocRadioButton.Checked = true;
            this.m_PromptForFilenameDocRadioButton.Font = null;
            this.m_PromptForFilenameDocRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_PromptForFilenameDocRadioButton.Name = "m_PromptForFilenameDocRadioButton";
            this.m_PromptForFilenameDocRadioButton.TabStop = true;
            this.m_ToolTipForWarning.SetToolTip(this.m_PromptForFilenameDocRadioButton, resources.GetString("m_PromptForFilenameDocRadioButton.ToolTip"));
            this.m_PromptForFilenameDocRadioButton.UseVisualStyleBackColor = false;
            this.m_PromptForFilenameDocRadioButton.CheckedChanged += new System.EventHandler(this.ControlChanged);
            // 
            // label18
            // 
            this.label18.AccessibleDescription = null;
            this.label18.AccessibleName = null;
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            this.m_ToolTipForWarning.SetToolTip(this.label18, resources.GetString("label18.ToolTip"));
            // 
            // m_ScanAsPanelDoc
            // 
            this.m_ScanAsPanelDoc.AccessibleDescription = null;
            this.m_ScanAsPanelDoc.AccessibleName = null;
            resources.ApplyResources(this.m_ScanAsPanelDoc, "m_ScanAsPanelDoc");
            this.m_ScanAsPanelDoc.BackgroundImage = null;
            this.m_ScanAsPanelDoc.Controls.Add(this.label17);
            this.m_ScanAsPanelDoc.Controls.Add(this.m_ScanAsDocComboBox);
            this.m_ScanAsPanelDoc.Font = null;
            this.m_ScanAsPanelDoc.Name = "m_ScanAsPanelDoc";
            this.m_ToolTipForWarning.SetToolTip(this.m_ScanAsPanelDoc, resources.GetString("m_ScanAsPanelDoc.ToolTip"));
            // 
            // label17
            // 
            this.label17.AccessibleDescription = null;
            this.label17.AccessibleName = null;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Font = null;
            this.label17.Name = "label17";
            this.m_ToolTipForWarning.SetToolTip(this.label17, resources.GetString("label17.ToolTip"));
            // 
            // m_ScanAsDocComboBox
            // 
            this.m_ScanAsDocComboBox.AccessibleDescription = null;
            this.m_ScanAsDocComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_ScanAsDocComboBox, "m_ScanAsDocComboBox");
            this.m_ScanAsDocComboBox.BackgroundImage = null;
            this.m_ScanAsDocComboBox.MaxDropDownItems = 8;
            this.m_ScanAsDocComboBox.Name = "m_ScanAsDocComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_ScanAsDocComboBox, resources.GetString("m_ScanAsDocComboBox.ToolTip"));
            this.m_ScanAsDocComboBox.UseVisualStyleBackColor = false;
            this.m_ScanAsDocComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // m_FileFormatPanelDoc
            // 
            this.m_FileFormatPanelDoc.AccessibleDescription = null;
            this.m_FileFormatPanelDoc.AccessibleName = null;
            resources.ApplyResources(this.m_FileFormatPanelDoc, "m_FileFormatPanelDoc");
            this.m_FileFormatPanelDoc.BackgroundImage = null;
            this.m_FileFormatPanelDoc.Controls.Add(this.label15);
            this.m_FileFormatPanelDoc.Controls.Add(this.m_FileFormatDocComboBox);
            this.m_FileFormatPanelDoc.Font = null;
            this.m_FileFormatPanelDoc.Name = "m_FileFormatPanelDoc";
            this.m_ToolTipForWarning.SetToolTip(this.m_FileFormatPanelDoc, resources.GetString("m_FileFormatPanelDoc.ToolTip"));
            // 
            // label15
            // 
            this.label15.AccessibleDescription = null;
            this.label15.AccessibleName = null;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Font = null;
            this.label15.Name = "label15";
            this.m_ToolTipForWarning.SetToolTip(this.label15, resources.GetString("label15.ToolTip"));
            // 
            // m_FileFormatDocComboBox
            // 
            this.m_FileFormatDocComboBox.AccessibleDescription = null;
            this.m_FileFormatDocComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_FileFormatDocComboBox, "m_FileFormatDocComboBox");
            this.m_FileFormatDocComboBox.BackgroundImage = null;
            this.m_FileFormatDocComboBox.MaxDropDownItems = 8;
            this.m_FileFormatDocComboBox.Name = "m_FileFormatDocComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_FileFormatDocComboBox, resources.GetString("m_FileFormatDocComboBox.ToolTip"));
            this.m_FileFormatDocComboBox.UseVisualStyleBackColor = false;
            this.m_FileFormatDocComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // m_ResolutionPanelDoc
            // 
            this.m_ResolutionPanelDoc.AccessibleDescription = null;
            this.m_ResolutionPanelDoc.AccessibleName = null;
            resources.ApplyResources(this.m_ResolutionPanelDoc, "m_ResolutionPanelDoc");
            this.m_ResolutionPanelDoc.BackgroundImage = null;
            this.m_ResolutionPanelDoc.Controls.Add(this.label16);
            this.m_ResolutionPanelDoc.Controls.Add(this.m_ResolutionDocComboBox);
            this.m_ResolutionPanelDoc.Controls.Add(this.label19);
            this.m_ResolutionPanelDoc.Font = null;
            this.m_ResolutionPanelDoc.Name = "m_ResolutionPanelDoc";
            this.m_ToolTipForWarning.SetToolTip(this.m_ResolutionPanelDoc, resources.GetString("m_ResolutionPanelDoc.ToolTip"));
            // 
            // label16
            // 
            this.label16.AccessibleDescription = null;
            this.label16.AccessibleName = null;
            resources.ApplyResources(this.label16, "label16");
            this.label16.Font = null;
            this.label16.Name = "label16";
            this.m_ToolTipForWarning.SetToolTip(this.label16, resources.GetString("label16.ToolTip"));
            // 
            // m_ResolutionDocComboBox
            // 
            this.m_ResolutionDocComboBox.AccessibleDescription = null;
            this.m_ResolutionDocComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_ResolutionDocComboBox, "m_ResolutionDocComboBox");
            this.m_ResolutionDocComboBox.BackgroundImage = null;
            this.m_ResolutionDocComboBox.MaxDropDownItems = 8;
            this.m_ResolutionDocComboBox.Name = "m_ResolutionDocComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_ResolutionDocComboBox, resources.GetString("m_ResolutionDocComboBox.ToolTip"));
            this.m_ResolutionDocComboBox.UseVisualStyleBackColor = false;
            this.m_ResolutionDocComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // label19
            // 
            this.label19.AccessibleDescription = null;
            this.label19.AccessibleName = null;
            resources.ApplyResources(this.label19, "label19");
            this.label19.Font = null;
            this.label19.Name = "label19";
            this.m_ToolTipForWarning.SetToolTip(this.label19, resources.GetString("label19.ToolTip"));
            // 
            // panel5
            // 
            this.panel5.AccessibleDescription = null;
            this.panel5.AccessibleName = null;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackgroundImage = null;
            this.panel5.Controls.Add(this.label14);
            this.panel5.Controls.Add(this.customComboBox1);
            this.panel5.Font = null;
            this.panel5.Name = "panel5";
            this.m_ToolTipForWarning.SetToolTip(this.panel5, resources.GetString("panel5.ToolTip"));
            // 
            // label14
            // 
            this.label14.AccessibleDescription = null;
            this.label14.AccessibleName = null;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.m_ToolTipForWarning.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // customComboBox1
            // 
            this.customComboBox1.AccessibleDescription = null;
            this.customComboBox1.AccessibleName = null;
            resources.ApplyResources(this.customComboBox1, "customComboBox1");
            this.customComboBox1.BackgroundImage = null;
            this.customComboBox1.MaxDropDownItems = 8;
            this.customComboBox1.Name = "customComboBox1";
            this.m_ToolTipForWarning.SetToolTip(this.customComboBox1, resources.GetString("customComboBox1.ToolTip"));
            this.customComboBox1.UseVisualStyleBackColor = false;
            this.customComboBox1.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.ComboBox_SelectedIndexChanged);
            // 
            // label24
            // 
            this.label24.AccessibleDescription = null;
            this.label24.AccessibleName = null;
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.label24.Name = "label24";
            this.m_ToolTipForWarning.SetToolTip(this.label24, resources.GetString("label24.ToolTip"));
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = Resources.ColorPhoto_small;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.InitialImage = Resources.ColorPhoto_small;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // panel6
            // 
            this.panel6.AccessibleDescription = null;
            this.panel6.AccessibleName = null;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.BackgroundImage = null;
            this.panel6.Controls.Add(this.customRadioButton1);
            this.panel6.Controls.Add(this.customRadioButton2);
            this.panel6.Font = null;
            this.panel6.Name = "panel6";
            this.m_ToolTipForWarning.SetToolTip(this.panel6, resources.GetString("panel6.ToolTip"));
            // 
            // customRadioButton1
            // 
            this.customRadioButton1.AccessibleDescription = null;
            this.customRadioButton1.AccessibleName = null;
            resources.ApplyResources(this.customRadioButton1, "customRadioButton1");
            this.customRadioButton1.BackColor = System.Drawing.Color.Transparent;
            this.customRadioButton1.BackgroundImage = null;
            this.customRadioButton1.Font = null;
            this.customRadioButton1.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.customRadioButton1.Name = "customRadioButton1";
            this.m_ToolTipForWarning.SetToolTip(this.customRadioButton1, resources.GetString("customRadioButton1.ToolTip"));
            this.customRadioButton1.UseVisualStyleBackColor = true;
            this.customRadioButton1.CheckedChanged += new System.EventHandler(this.m_GeneralRadioButton_CheckedChanged);
            // 
            // customRadioButton2
            // 
            this.customRadioButton2.AccessibleDescription = null;
            this.customRadioButton2.AccessibleName = null;
            resources.ApplyResources(this.customRadioButton2, "customRadioButton2");
            this.customRadioButton2.BackColor = System.Drawing.Color.Transparent;
            this.customRadioButton2.BackgroundImage = null;
            this.customRadioButton2.Font = null;
            this.customRadioButton2.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.customRadioButton2.Name = "customRadioButton2";
            this.m_ToolTipForWarning.SetToolTip(this.customRadioButton2, resources.GetString("customRadioButton2.ToolTip"));
            this.customRadioButton2.UseVisualStyleBackColor = true;
            this.customRadioButton2.CheckedChanged += new System.EventHandler(this.m_GeneralRadioButton_CheckedChanged);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AccessibleDescription = null;
            this.tableLayoutPanel2.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackgroundImage = null;
            this.tableLayoutPanel2.Font = null;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.m_ToolTipForWarning.SetToolTip(this.tableLayoutPanel2, resources.GetString("tableLayoutPanel2.ToolTip"));
            // 
            // panel7
            // 
            this.panel7.AccessibleDescription = null;
            this.panel7.AccessibleName = null;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.BackgroundImage = null;
            this.panel7.Font = null;
            this.panel7.Name = "panel7";
            this.m_ToolTipForWarning.SetToolTip(this.panel7, resources.GetString("panel7.ToolTip"));
            // 
            // ScanSettingsForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.m_ScanSettingsTabControl);
            this.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.Name = "ScanSettingsForm";
            this.m_ToolTipForWarning.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScanSettingsForm_HelpRequested);
            this.m_ScanSettingsTabControl.ResumeLayout(false);
            this.m_TabPic.ResumeLayout(false);
            this.m_TabPic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label22)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.m_PicturesPanel.ResumeLayout(false);
            this.m_PicturesPanel.PerformLayout();
            this.m_ScanAsPanelPic.ResumeLayout(false);
            this.m_ScanAsPanelPic.PerformLayout();
            this.m_FileFormatPanelPic.ResumeLayout(false);
            this.m_FileFormatPanelPic.PerformLayout();
            this.m_ResolutionPanelPic.ResumeLayout(false);
            this.m_ResolutionPanelPic.PerformLayout();
            this.m_QualityPanelPic.ResumeLayout(false);
            this.m_QualityPanelPic.PerformLayout();
            this.m_TabGeneral.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_GeneralDefaultPanel.ResumeLayout(false);
            this.m_GeneralDefaultPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GeneralSplitLine)).EndInit();
            this.m_ScanDestinationPanel.ResumeLayout(false);
            this.m_ScanDestinationPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GeneralDefaultItemPictureBox)).EndInit();
            this.m_GeneralProgrameLabelPanel.ResumeLayout(false);
            this.m_GeneralProgrameLabelPanel.PerformLayout();
            this.m_GeneralProgramListOldPanel.ResumeLayout(false);
            this.m_GeneralProgramNewPanel.ResumeLayout(false);
            this.m_TabDoc.ResumeLayout(false);
            this.m_TabDoc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Line)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.m_DocumentsPanel.ResumeLayout(false);
            this.m_DocumentsPanel.PerformLayout();
            this.m_ScanAsPanelDoc.ResumeLayout(false);
            this.m_ScanAsPanelDoc.PerformLayout();
            this.m_FileFormatPanelDoc.ResumeLayout(false);
            this.m_FileFormatPanelDoc.PerformLayout();
            this.m_ResolutionPanelDoc.ResumeLayout(false);
            this.m_ResolutionPanelDoc.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
