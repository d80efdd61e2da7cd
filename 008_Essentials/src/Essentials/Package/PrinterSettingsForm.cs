/*
 * Runs a printer settings screen inside a workflow. On the first switch-in it subscribes to
 * hardware and control events, reads the printer's settings through AiOSettings, fills the combo
 * boxes, copies stored values into the controls and then trims tabs and panels to suit the
 * connected model family. Edits raise a per-tab dirty flag only once m_FormLoaded is true, so
 * values written while loading never count as changes. OK checks that a name was typed and that
 * the same printer is still connected, saves each dirty tab and returns to the home form. Cancel
 * asks for confirmation when anything is dirty, and a change of current printer ends the workflow.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using CommonControls.TextBox;
using CommonControls.Forms;
using CommonControls.ComboBox;
using Inkjet.Core;
using Inkjet.Diagnostics;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Utilities;
using Inkjet.Windows;
using Inkjet.Windows.Action;


namespace Essentials.Package
{
    public partial class PrinterSettingsForm : WorkflowForm
    {
       
        #region Constant / Enumerations

        /// <summary>
        /// Win32 values for the system-command message and its close command.
        /// </summary>
        private const int SC_CLOSE = 0xF060;
        private const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Duration in milliseconds passed to ToolTip.Show for the invalid-name warning.
        /// </summary>
        private const int m_DurationTimeToolTip = 3000;
        
        /// <summary>
        /// Selects which block of SaveSettings runs: All runs every block and each other value runs
        /// one. General2 is the single-name page used when the newer model layout is shown.
        /// </summary>
        private enum AiOPrinterTab {All, General, Printing, Copying, General2};

        #endregion

        #region Variables
            
        /// <summary>
        /// One dirty flag per tab. The change handlers set a flag only after loading, and
        /// SaveSettings clears it after that tab's values were written. OnOKAction saves exactly
        /// the tabs whose flag is set, and OnCancelAction prompts if any flag is set.
        /// </summary>
        private bool m_GeneralControlsChanged = false;
        private bool m_General2ControlsChanged = false;
        private bool m_PrintControlsChanged = false;
        private bool m_CopyingControlsChanged = false;
        /// <summary>
        /// Gates the dirty flags and tells OnFormSwitchingIn whether a full load already succeeded.
        /// It stays false after a failed load, so the next switch-in reloads.
        /// </summary>
        private bool m_FormLoaded = false;
        /// <summary>
        /// Name of the printer that was current at load; every AiOSettings read and write uses it,
        /// even if another printer becomes current later.
        /// </summary>
        private string m_PrinterName = string.Empty;
        /// <summary>
        /// Once true, Cancel leaves without asking. It is set by OnOKAction's finally block and by
        /// a change of current printer.
        /// </summary>
        private bool m_OverrideCancel = false;
        /// <summary>
        /// Set by SetupForm when reading settings fails. It makes OnFormSwitchingIn return false,
        /// and the exception is exposed through SettingsException.
        /// </summary>
        private bool m_ErrorOnGetSettings = false;
        private Exception m_SettingsException = null;
        /// <summary>
        /// True when the model has an LCD or no model map is found. It decides which copy outputs
        /// are offered and whether choosing one updates the size controls.
        /// </summary>
        private bool m_HasLcd = false;
        private Inkjet.Hardware.AiOPrinters m_AiOPrinters = null;
        /// <summary>
        /// Printer that was current at load, compared against the new current printer whenever it
        /// changes.
        /// </summary>
        private Inkjet.Hardware.AiOPrinter m_LastConnectedPrinter = null;
        /// <summary>
        /// Cleared when the current printer changes to a different one; CheckPrinterConnectedStatus
        /// then refuses to save.
        /// </summary>
        private bool m_IsSamePrinterConnected = false;
        /// <summary>
        /// Held while a time sync reads the current printer and talks to it.
        /// </summary>
        private object m_LockObject = new object();
        /// <summary>
        /// The OK and Cancel actions built by InitializeNavigateActions and shown in the navigation
        /// strip.
        /// </summary>
        private INavigateAction m_OKAction = null;
        private INavigateAction m_CancelAction = null;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the trimmed text of whichever name box's tab is still in the tab control,
        /// checking the older General tab first. For example "  Office  " becomes "Office", and a
        /// box holding only spaces gives an empty string, which OnOKAction treats as a missing
        /// name. If neither tab is present it returns empty.
        /// </summary>
        private string PrinterFriendlyName 
        {
            get
            {
                if (m_AiOPrinterTabControl.Controls.Contains(m_GeneralTabPage))
                {
                    return m_NameTextBox.Text.Trim();
                }

                if (m_AiOPrinterTabControl.Controls.Contains(m_GeneralTabPage4NewModel))
                {
                    return m_General2NameTextBox.Text.Trim();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Together with SettingsException, lets the code that switches to this form find out why
        /// loading settings failed.
        /// </summary>
        public bool ErrorOnGetSettings
        {
            get { return m_ErrorOnGetSettings; }
        }

        public Exception SettingsException
        {
            get { return m_SettingsException; }
        }

        #endregion

        #region Constructors / Dispose

        /// <summary>
        /// The designer builds every control. The printer-switching flag set below is later handed
        /// to the navigation strip by InitializeNavigateActions.
        /// </summary>
        public PrinterSettingsForm()
        {
            InitializeComponent();
            // Turn off switching mechanism
            EnablePrinterSwitching = false;
        }

        /// <summary>
        /// Replaces the form's navigation actions with just OK and Cancel and marks them as the
        /// accept and cancel actions. They are pushed into the shared navigation strip only when
        /// the strip service and its strip exist; otherwise they are just stored on the form.
        /// </summary>
        private void InitializeNavigateActions()
        {
            m_OKAction = new CustomAction(OnOKAction);            
            m_OKAction.Text = Properties.Resources.OK;
            m_OKAction.Enabled = true;

            m_CancelAction = new CustomAction(OnCancelAction);
            m_CancelAction.Text = Properties.Resources.Cancel;
            m_CancelAction.Enabled = true;

            NavigateActions.Clear();
            NavigateActions.Add(m_OKAction);
            NavigateActions.Add(m_CancelAction);

            AcceptAction = m_OKAction;
            CancelAction = m_CancelAction;
 
            INavigationStripManager navigationStripManager = ServiceLocator.Current.GetService<INavigationStripManager>();
            if (navigationStripManager != null && navigationStripManager.NavigationStrip != null)
            {
                INavigationStrip navigationStrip = navigationStripManager.NavigationStrip;
                navigationStrip.SetActions(NavigateActions, AcceptAction, CancelAction);
                navigationStrip.EnableSelectPrinter = EnablePrinterSwitching;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs on every dispose path so the hardware printer-changed event no longer reaches
            // this form.
            UnsubscribeEvents();

            base.Dispose(disposing);
        }

        #endregion

        #region WorkflowForm Overloads

        public override bool OnFormSwitchingIn()
        {
            // Later switch-ins only reattach handlers, since the controls still hold the loaded
            // values and any unsaved edits.
            if (m_FormLoaded)
            {
                SubscribeEvents();
                return true;
            }

            this.Cursor = Cursors.WaitCursor;
            
            // Kept false through loading so change events raised while controls are being filled
            // do not mark any tab dirty.
            m_FormLoaded = false;

            // Must come before InitializeProperties, which dereferences m_AiOPrinters that
            // SubscribeEvents assigns.
            SubscribeEvents();
            InitializeProperties();
            SetupForm();

            // On a failed load the help id and navigation actions are left alone and m_FormLoaded
            // stays false, so the next switch-in repeats the full load.
            if (!m_ErrorOnGetSettings)
            {
                SwitchFormHelpId(); 
                InitializeNavigateActions();
                m_FormLoaded = true;
            }

            this.Cursor = Cursors.Arrow;
            
            // False tells the workflow the form could not be shown.
            return !ErrorOnGetSettings;
        }

        public override bool OnFormSwitchingOut()
        {
            // Pairs with SubscribeEvents in OnFormSwitchingIn, so each switch-in attaches one set
            // of handlers rather than one more each time.
            UnsubscribeEvents();
            
            return base.OnFormSwitchingOut();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Mirror of SubscribeEvents. The handlers wired in the designer stay attached; only the
        /// ones added at switch-in are removed here.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if (m_AiOPrinters != null)
            {
                m_AiOPrinters.CurrentPrinterChanged -= Connection_CurrentPrinterChanged;
            }

            
            m_LanguageComboBox.SelectedIndexChanged -= GeneralControlHasChanged;
            m_DuplexerDryComboBox.SelectedIndexChanged -= GeneralControlHasChanged;
            m_NameTextBox.RestrictInput -= m_NameTextBox_RestrictInput;

            m_LayoutComboBox.SelectedIndexChanged -= PrintingControlHasChanged;

            m_CopyOutputComboBox.SelectedIndexChanged -= CopyingControlHasChanged;
            m_CopySizeComboBox.SelectedIndexChanged -= CopyingControlHasChanged;
            // SubscribeEvents adds TextChanged handlers on top of the designer's ValueChanged
            // ones, so both typing and stepping a spinner mark its tab dirty.
            m_CopyQuantityUpDown.TextChanged -= m_CopyQuantityUpDown_ValueChanged;
            m_SizeUpDown.TextChanged -= m_SizeUpDown_ValueChanged;
            m_PrintQuantityUpDown.TextChanged -= m_PrintQuantityUpDownHasChange;
            m_StandbyUpDown.TextChanged -= m_StandbyUpDownHasChange;
            m_General2NameTextBox.RestrictInput -= m_General2NameTextBox_RestrictInput;
       }

        private void SubscribeEvents()
        {
            // Get AiO Printers and set event handler to watch for printer changes.
            IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();
            // If the hardware service is missing, m_AiOPrinters keeps its previous value and no
            // printer-changed handler is added.
            if (hardwareManager != null)
            {
                m_AiOPrinters = hardwareManager.AiOPrinters;
                m_AiOPrinters.CurrentPrinterChanged += Connection_CurrentPrinterChanged;
            }

            // These combo box and name-box handlers are attached at each switch-in, not in the
            // designer.
            m_LanguageComboBox.SelectedIndexChanged += GeneralControlHasChanged;
            m_DuplexerDryComboBox.SelectedIndexChanged += GeneralControlHasChanged;
            m_NameTextBox.RestrictInput += m_NameTextBox_RestrictInput;
            m_LayoutComboBox.SelectedIndexChanged += PrintingControlHasChanged;

            m_CopyOutputComboBox.SelectedIndexChanged += CopyingControlHasChanged;
            m_CopySizeComboBox.SelectedIndexChanged += CopyingControlHasChanged;
            m_CopyQuantityUpDown.TextChanged += m_CopyQuantityUpDown_ValueChanged;
            m_SizeUpDown.TextChanged += m_SizeUpDown_ValueChanged;
            m_PrintQuantityUpDown.TextChanged += m_PrintQuantityUpDownHasChange;
            m_StandbyUpDown.TextChanged += m_StandbyUpDownHasChange;
            m_General2NameTextBox.RestrictInput += m_General2NameTextBox_RestrictInput;
        }

        private void InitializeProperties()
        {
            m_PrinterName = m_AiOPrinters.CurrentPrinter != null ? m_AiOPrinters.CurrentPrinter.PrinterName : string.Empty;

            // Get current printer model
            Inkjet.Configuration.AiO.ModelMapElement modelMap = m_AiOPrinters.CurrentPrinterModel;

            // A missing model map counts as having an LCD, which offers every copy output.
            m_HasLcd = (modelMap == null) || modelMap.Lcd;

            // Reset for this load; Connection_CurrentPrinterChanged may clear it.
            m_IsSamePrinterConnected = true;

            //Allowed characters for the friendly name of the printer.
            List<char> allowedCharList = new List<char>();
            // Builds the name whitelist: digits 0 to 9, lowercase a to z (codes 97 to 122),
            // uppercase A to Z (codes 65 to 90), plus and minus, then code points 1 through 26.
            // This list replaces the one the designer loaded from resources, on both name boxes.
            for (int i = 0; i < 10; i++)
            {
            // i.ToString() yields a one-character string such as "7", and Convert.ToChar turns it
            // into the character '7', not code point 7.
            allowedCharList.Add(Convert.ToChar(i.ToString()));		
            }
            for (int i = 97; i <= 122; i++)
            {
            allowedCharList.Add(Convert.ToChar(i));		
            }
            for (int i = 65; i <= 90; i++)
            {
            allowedCharList.Add(Convert.ToChar(i));		
            }
            allowedCharList.Add(Convert.ToChar("+"));
            allowedCharList.Add(Convert.ToChar("-"));

            // Convert.ToChar(int) gives the character with that code, so this loop adds code
            // points 1 through 26.
            for (int i = 1; i < 27; i++)
            {
            allowedCharList.Add(Convert.ToChar(i));
            }

            m_NameTextBox.AllowedCharacters = allowedCharList;
            m_General2NameTextBox.AllowedCharacters = allowedCharList;
        }

        private void OnOKAction()
        {
            string friendlyName = PrinterFriendlyName;

            // With an empty name nothing is saved. If the user acknowledges the message and a name
            // tab exists, that tab is selected, its box gets focus and the method returns;
            // otherwise execution falls through to the home form.
            if (string.IsNullOrEmpty(friendlyName))
            {
                DialogResult result = MessageForm.Show(Properties.Resources.PrinterNameEmpty,
                                                "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Properties.Resources.AiO);

                if (result == DialogResult.OK)
                {
                    if (m_AiOPrinterTabControl.Controls.Contains(m_GeneralTabPage))
                    {
                        m_AiOPrinterTabControl.SelectedTab = m_GeneralTabPage;
                        m_NameTextBox.Focus();
                        return;
                    }
                    else if (m_AiOPrinterTabControl.Controls.Contains(m_GeneralTabPage4NewModel))
                    {
                        m_AiOPrinterTabControl.SelectedTab = m_GeneralTabPage4NewModel;
                        m_General2NameTextBox.Focus();
                        return;
                    }
                }
            }
            else
            {
                // Only a completed save run leaves this true, and only then is the workflow
                // terminated.
                bool returnHomeForm = true;
                try
                {

                    // True means a message was already shown. The return still runs the finally
                    // block, which sets m_OverrideCancel.
                    if (CheckPrinterConnectedStatus())
                    {
                        returnHomeForm = false;
                        return;
                    }

                    // Tabs are saved in this order, each in its own SaveSettings call with a fresh
                    // settings object, and each call clears its flag after its write. If one call
                    // throws, the later tabs are not saved.
                    if (m_GeneralControlsChanged)
                    {
                        SaveSettings(AiOPrinterTab.General);
                    }

                    if (m_PrintControlsChanged)
                    {
                        SaveSettings(AiOPrinterTab.Printing);
                    }

                    if (m_CopyingControlsChanged)
                    {
                        SaveSettings(AiOPrinterTab.Copying);
                    }

                    if (m_General2ControlsChanged)
                    {
                        SaveSettings(AiOPrinterTab.General2);
                    }
                                
                }
                catch (LockFailedException lockEx)
                {
                    // Show busy message.
                    ErrorHandler.Handle(this, ErrorCode.PRINT_BUSY, Properties.Resources.PrinterBusyTryAgainLater, lockEx);
                    // SaveSettings sets the wait cursor and restores it only at its end, so both
                    // catch blocks reset it themselves.
                    this.Cursor = Cursors.Arrow;
                    returnHomeForm = false;
                    return;
                }
                catch (Exception err)
                {
                    // Unlike the lock case, this catch does not return. After the error message
                    // the user is still taken to the home form, without terminating the workflow.
                    this.Cursor = Cursors.Arrow;
                    returnHomeForm = false;
                    ErrorHandler.Handle(this, ErrorCode.APPLICATION_SETTINGS_ERROR,
                                        Properties.Resources.ErrorOccurredInSettings, err);
                }
                finally
                {
                    // Set on every path, so a later Cancel leaves without the unsaved-changes
                    // prompt.
                    m_OverrideCancel = true;

                    if (returnHomeForm && (Workflow != null) && Workflow.IsRunning)
                    {
                        Workflow.Terminate();
                    }
                }
            }

            // Reached after a successful save, after a failure other than a lock failure, or after
            // an empty-name message that did not lead back to a name box.
            IWindowManager windowManager = ServiceLocator.Current.GetService<IWindowManager>();
            if (windowManager != null)
            {
                windowManager.ShowHomeForm();
            }
        }

        private void OnCancelAction()
        {
            bool settingsChanged = false;

            try
            {
                // Check to see if any settings have been changed and prompt user accordingly, if so.
                if (!m_OverrideCancel && (m_GeneralControlsChanged || m_PrintControlsChanged || m_CopyingControlsChanged || m_General2ControlsChanged))
                {                    
                    // Answering No keeps the user on the form. Answering Yes, having no dirty tab,
                    // or having m_OverrideCancel set leads on to the home form.
                    DialogResult result = MessageForm.Show(Properties.Resources.ConfirmSettingsCancel,
                                                            "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.YesNo, Properties.Resources.AiO);
                    settingsChanged = (result == DialogResult.No);
                }
            }
            catch (Exception err)
            {
                // A failure while prompting is reported and then treated like Yes.
                ErrorHandler.Handle(this, ErrorCode.APPLICATION_CANCEL_ERROR,
                                    Properties.Resources.ErrorOccurredInSettings, err);
            }

            if (settingsChanged)
            {
                return;
            }
            // Stops listening for printer changes before leaving the form.
            m_AiOPrinters.CurrentPrinterChanged -= Connection_CurrentPrinterChanged;
            // Navigate to Main Workflow Form. If user responds Yes to question asked.
            IWindowManager windowManager = ServiceLocator.Current.GetService<IWindowManager>();
            if (windowManager != null)
            {                
                windowManager.ShowHomeForm();
            }
        }

        private void SetupForm()
        {
            try
            {
                bool includesGamut = false;
                // With isNewModel fixed to true, only the friendly name is read from the printer.
                // SetControlsFromHardware then returns right after filling the two name boxes, so
                // the other controls keep their designer defaults.
                bool isNewModel = true;
                AiOSettings.AiOPrinterSettings settings = isNewModel ? AiOSettings.GetAiOPrinterFriendlyName(m_PrinterName) : AiOSettings.GetAiOPrinterSettings(m_PrinterName, m_HasLcd, includesGamut);

                // Combo boxes are filled first because SetControlsFromHardware selects items that
                // must already be in their lists. SetControlState runs last because it may throw
                // for an unknown family and may remove tabs.
                SetComboBoxesFromEnums(settings);
                SetControlsFromHardware(settings, isNewModel);
                SetNumericUpDownFromConfigure();
                
                SetControlState();                
            }
            catch(LockFailedException lockEx)
            {
                // Show busy message.
                ErrorHandler.Handle(this, ErrorCode.PRINT_BUSY, Properties.Resources.PrinterBusyTryAgainLater, lockEx);
                // A lock failure means the printer is busy. It is reported and recorded like any
                // other failure, and OnFormSwitchingIn then refuses the switch.
                m_SettingsException = lockEx;
                m_ErrorOnGetSettings = true;
            }
            catch (Exception err)
            {
                ErrorHandler.Handle(this, ErrorCode.PRINT_GETTING_SETTINGS_FAILED, Properties.Resources.ErrorOccurredInSettings, err);
                m_SettingsException = err;
                m_ErrorOnGetSettings = true;
            }
        }

        private void SetNumericUpDownFromConfigure()
        {
            Inkjet.Configuration.AiO.ModelMapElement modelMap = m_AiOPrinters.CurrentPrinterModel;
            // Without a model map both spinners keep the designer's maximum of 99. Otherwise the
            // copy quantity spinner takes the model's copy-options limit and the print quantity
            // spinner its print-options limit; for example, limits of 50 and 20 give ranges 1 to
            // 50 and 1 to 20.
            int printOptionsMaxQuantity = modelMap != null ? modelMap.CopyOptionsMaxQuantity : 99;
            int copyOptionsMaxQuantity = modelMap != null ? modelMap.PrintOptionsMaxQuantity : 99;

            m_CopyQuantityUpDown.MaxValue = printOptionsMaxQuantity;
            m_PrintQuantityUpDown.MaxValue = copyOptionsMaxQuantity; 
        }

        private void SetComboBoxesFromEnums(AiOSettings.AiOPrinterSettings settings)
        {
            // AddRange appends to whatever each list already holds.
            m_DuplexerDryComboBox.Items.AddRange(LocalizeTypes.GetItemsFromXml(typeof(DuplexerInkDryTime)));
            m_LayoutComboBox.Items.AddRange(LocalizeTypes.GetItemsFromXml(typeof(SPPrinterSDKLib.LayoutTypeEnum)));

            // Language types are filtered by model supported languages in configuration file
            Inkjet.Configuration.AiO.ModelMapElement modelMap = Inkjet.Hardware.ModelConfigurationHelper.GetModelConfiguration(m_AiOPrinters.CurrentPrinter.ModelName);
            // No model map, or no language list in it, leaves the language box empty.
            if (modelMap != null && modelMap.SupportedLanguages != null)
            {
                // The configuration holds comma-separated enum names. Empty entries are dropped,
                // so "A,,B" gives two names. Each name is matched to LanguageTypeEnum ignoring
                // case, and an unknown name throws into SetupForm's catch.
                string[] allowedLanguages = modelMap.SupportedLanguages.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string allowedLanguageString in allowedLanguages)
                {
                    m_LanguageComboBox.Items.Add(LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.LanguageTypeEnum), Enum.Parse(typeof(SPPrinterSDKLib.LanguageTypeEnum), allowedLanguageString, true)));
                }
            }

            // Without an LCD, only the internal-copy and blank-area outputs are offered, in the
            // order they have in the localized list.
            if (!m_HasLcd)
            {
                List<Item> items = LocalizeTypes.GetItemsFromXml(typeof (SPPrinterSDKLib.CopyOutputTypeEnum));
                foreach (Item item in items)
                {
                    if ((SPPrinterSDKLib.CopyOutputTypeEnum) item.Value == SPPrinterSDKLib.CopyOutputTypeEnum.INTERNAL_COPY ||
                        (SPPrinterSDKLib.CopyOutputTypeEnum) item.Value == SPPrinterSDKLib.CopyOutputTypeEnum.BLANK_AREA)
                    {
                        m_CopyOutputComboBox.Items.Add(item);
                    }
                }
            }
            else
            {
                m_CopyOutputComboBox.Items.AddRange(LocalizeTypes.GetItemsFromXml(typeof (SPPrinterSDKLib.CopyOutputTypeEnum)));
            }
            // The copy size box uses the same layout enum as the print layout box.
            m_CopySizeComboBox.Items.AddRange(LocalizeTypes.GetItemsFromXml(typeof(SPPrinterSDKLib.LayoutTypeEnum)));

            // Shows or hides the size controls for the stored output before any item is selected.
            UpdateOutput(settings.CopyOutput);
        }

        private void SetControlsFromHardware(AiOSettings.AiOPrinterSettings settings, Boolean isNewModel)
        {
            // Remembered so a later printer change can be compared with the printer these values
            // came from.
            m_LastConnectedPrinter = m_AiOPrinters.CurrentPrinter;
            string modelName = null;
            if (null != m_LastConnectedPrinter)
            {
                modelName = m_LastConnectedPrinter.ModelName;
            }
            // Both name boxes get the stored name, whichever tab ends up visible. The TextChanged
            // events this raises mark nothing dirty while m_FormLoaded is false.
            m_NameTextBox.Text = settings.FriendlyName;
            m_General2NameTextBox.Text = settings.FriendlyName;
            if(isNewModel)
            {
                return;
            }
            // When a list is still empty, the stored value alone is added so a selection is
            // possible.
            if(m_LanguageComboBox.Items.Count == 0)
            {
                m_LanguageComboBox.Items.Add(LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.LanguageTypeEnum), settings.Language));
            }
            if (m_DuplexerDryComboBox.Items.Count == 0)
            {
                m_DuplexerDryComboBox.Items.Add(settings.DuplexerDryTime.ToString());
            }
            if (m_LayoutComboBox.Items.Count == 0)
            {
                m_LayoutComboBox.Items.Add(settings.Layout.ToString());
            }
            m_AudioFeedbackCheckBox.Checked = settings.AudioFeedback;

            m_LanguageComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.LanguageTypeEnum), settings.Language);
            // Stored dry times 1, 2, 5, 10 and 30 map to the five levels in rising order, and any
            // other value, for example 3, selects Medium_Short. SaveSettings maps back by combo
            // index 0 to 4.
            switch (settings.DuplexerDryTime)
            {
                case 1:
                    m_DuplexerDryComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(DuplexerInkDryTime), DuplexerInkDryTime.Short);
                    break;
                case 2:
                    m_DuplexerDryComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(DuplexerInkDryTime), DuplexerInkDryTime.Medium_Short);
                    break;
                case 5:
                    m_DuplexerDryComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(DuplexerInkDryTime), DuplexerInkDryTime.Medium);
                    break;
                case 10:
                    m_DuplexerDryComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(DuplexerInkDryTime), DuplexerInkDryTime.Medium_Long);
                    break;
                case 30:
                    m_DuplexerDryComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(DuplexerInkDryTime), DuplexerInkDryTime.Long);
                    break;
                default:
                    m_DuplexerDryComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(DuplexerInkDryTime), DuplexerInkDryTime.Medium_Short);
                    break;
            }

            // Printing Tab
            switch (settings.QualityPrint)
            {
                // A print quality outside these three cases leaves the radio buttons as the
                // designer set them.
                case SPPrinterSDKLib.PhotoQualityTypeEnum.PHOTO_QUALITY_DRAFT:
                    m_PrintDraftRadioButton.Checked = true;
                    m_PrintNomalRadioButton.Checked = false;
                    m_PrintBestRadioButton.Checked = false;
                    break;

                case SPPrinterSDKLib.PhotoQualityTypeEnum.PHOTO_QUALITY_NORMAL:
                    m_PrintDraftRadioButton.Checked = false;
                    m_PrintNomalRadioButton.Checked = true;
                    m_PrintBestRadioButton.Checked = false;
                    break;

                case SPPrinterSDKLib.PhotoQualityTypeEnum.PHOTO_QUALITY_BEST:
                    m_PrintDraftRadioButton.Checked = false;
                    m_PrintNomalRadioButton.Checked = false;
                    m_PrintBestRadioButton.Checked = true;
                    break;
            }

            m_PrintPromptOptionsCheckBox.Checked = settings.PromptIfPictureTagged;
            m_LayoutComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.LayoutTypeEnum), settings.Layout);
            m_PrintDateCheckBox.Checked = settings.PrintDateOnFront;
            m_AutoSceneBalanceCheckBox.Checked = settings.AutoSceneBalance;
            m_PrintGrayscaleCheckBox.Checked = settings.GrayscalePrint;

            // Copying Tab
            switch (settings.CopyQuality)
            {
                // A copy quality outside these three cases likewise leaves the copy radio buttons
                // unchanged.
                case SPPrinterSDKLib.CopyQualityTypeEnum.COPY_QUALITY_DRAFT:
                    m_CopyDraftRadioButton.Checked = true;
                    m_CopyNormalRadioButton.Checked = false;
                    m_CopyBestRadioButton.Checked = false;
                    break;

                case SPPrinterSDKLib.CopyQualityTypeEnum.COPY_QUALITY_NORMAL:
                    m_CopyDraftRadioButton.Checked = false;
                    m_CopyNormalRadioButton.Checked = true;
                    m_CopyBestRadioButton.Checked = false;
                    break;

                case SPPrinterSDKLib.CopyQualityTypeEnum.COPY_QUALITY_BEST:
                    m_CopyDraftRadioButton.Checked = false;
                    m_CopyNormalRadioButton.Checked = false;
                    m_CopyBestRadioButton.Checked = true;
                    break;
            }

            m_CopyGrayscaleCheckBox.Checked = settings.CopyGrayscale;

            // If the stored output cannot be selected, blank area is selected instead; the copy
            // size falls back to one-up in the same way.
            try
            {
                m_CopyOutputComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.CopyOutputTypeEnum), settings.CopyOutput);
            }
            catch
            {
                m_CopyOutputComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.CopyOutputTypeEnum), SPPrinterSDKLib.CopyOutputTypeEnum.BLANK_AREA);
            }

            try
            {
                m_CopySizeComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.LayoutTypeEnum), settings.CopySizeLayout);
            }
            catch
            {
                m_CopySizeComboBox.SelectedItem = LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.LayoutTypeEnum), SPPrinterSDKLib.LayoutTypeEnum.ONE_UP);
            }

            // The track bar runs from -3 to 3 and the label mirrors its value. Setting Value also
            // fires the handler, which only updates the label while loading.
            m_CopyBrightnessTrackBar.Value = settings.CopyBrightness;
            m_CopyBrightnessLabel.Text = settings.CopyBrightness.ToString();
        }

        private void UpdateOutput(SPPrinterSDKLib.CopyOutputTypeEnum output)
        {
            switch (output)
            {
                // Internal copy and blank area have no size choice: the layout box stays visible
                // but disabled, and the scale spinner and its label are hidden.
                case SPPrinterSDKLib.CopyOutputTypeEnum.INTERNAL_COPY:
                case SPPrinterSDKLib.CopyOutputTypeEnum.BLANK_AREA:
                    m_CopySizeComboBox.Enabled = false;
                    m_CopySizeComboBox.Visible = true;
                    m_SizeUpDown.Visible = false;
                    m_SizeLayoutLabel.Visible = false;
                    break;

                // Fit to page uses the layout box and labels it Layout; the label's visibility is
                // left as it was.
                case SPPrinterSDKLib.CopyOutputTypeEnum.FIT_TO_PAGE:
                    m_SizeUpDown.Visible = false;
                    m_CopySizeComboBox.Enabled = true;
                    m_CopySizeComboBox.Visible = true;
                    m_SizeLayoutLabel.Text = Properties.Resources.Layout;
                    break;

                // Custom size swaps the layout box for the scale spinner (range 10 to 500, default
                // 100 in the designer) and labels it Size.
                case SPPrinterSDKLib.CopyOutputTypeEnum.CUSTOM_SIZE:
                    m_SizeUpDown.Visible = true;
                    m_CopySizeComboBox.Visible = false;
                    m_SizeLayoutLabel.Visible = true;
                    m_SizeLayoutLabel.Text = Properties.Resources.Size;
                    break;

                // Any other output is treated like internal copy.
                default:
                    m_CopySizeComboBox.Enabled = false;
                    m_CopySizeComboBox.Visible = true;
                    m_SizeUpDown.Visible = false;
                    m_SizeLayoutLabel.Visible = false;
                    break;
            }

        }

        private void SaveSettings(AiOPrinterTab printerTab)
        {                        
            this.Cursor = Cursors.WaitCursor;
            //Modify settings only apply existing printer
            Inkjet.Hardware.AiOSettings.AiOPrinterSettings settings = new Inkjet.Hardware.AiOSettings.AiOPrinterSettings();
            // Each block fills only its own fields of the one settings object and writes them with
            // its own AiOSettings call. With All, the blocks run in the order General, General2,
            // Printing, Copying, so General2's name replaces General's on the shared object before
            // General2 writes.
            if (printerTab == AiOPrinterTab.All || printerTab == AiOPrinterTab.General)
            {
                settings.AudioFeedback = m_AudioFeedbackCheckBox.Checked;

                // A combo box with no selection makes this cast yield null and the next line
                // throw, which leaves the tab dirty; OnOKAction catches the exception.
                Item itemLang = (Item)m_LanguageComboBox.SelectedItem;
                settings.Language = (SPPrinterSDKLib.LanguageTypeEnum)itemLang.Value;

                // Index 0 to 4 maps back to 1, 2, 5, 10 or 30. Any other index, such as -1, leaves
                // the object's default.
                switch (m_DuplexerDryComboBox.SelectedIndex)
                {
                    case 0:
                        settings.DuplexerDryTime = 1;
                        break;
                    case 1:
                        settings.DuplexerDryTime = 2;
                        break;
                    case 2:
                        settings.DuplexerDryTime = 5;
                        break;
                    case 3:
                        settings.DuplexerDryTime = 10;
                        break;
                    case 4:
                        settings.DuplexerDryTime = 30;
                        break;
                }

                settings.FriendlyName = m_NameTextBox.Text.Trim();
                // The designer limits the standby spinner to 1 to 60, which fits a byte.
                settings.StandByTime = (byte)m_StandbyUpDown.Value;

                AiOSettings.SetAiOGeneralSettings(m_PrinterName, settings);

                // Cleared only after the write returned, so a write that throws keeps the tab
                // dirty.
                m_GeneralControlsChanged = false;
            }

            if (printerTab == AiOPrinterTab.All || printerTab == AiOPrinterTab.General2)
            {
                settings.FriendlyName = m_General2NameTextBox.Text.Trim();
                AiOSettings.SetAiOGeneralSettings(m_PrinterName, settings);

                m_General2ControlsChanged = false;
            }



            if (printerTab == AiOPrinterTab.All || printerTab == AiOPrinterTab.Printing)
            {
                // If no quality button is checked, QualityPrint keeps the object's default.
                if (m_PrintDraftRadioButton.Checked)
                {
                    settings.QualityPrint = SPPrinterSDKLib.PhotoQualityTypeEnum.PHOTO_QUALITY_DRAFT;
                }
                else if (m_PrintNomalRadioButton.Checked)
                {
                    settings.QualityPrint = SPPrinterSDKLib.PhotoQualityTypeEnum.PHOTO_QUALITY_NORMAL;
                }
                else if (m_PrintBestRadioButton.Checked)
                {
                    settings.QualityPrint = SPPrinterSDKLib.PhotoQualityTypeEnum.PHOTO_QUALITY_BEST;
                }
                Item itemLay = (Item)m_LayoutComboBox.SelectedItem;
                settings.Layout = (SPPrinterSDKLib.LayoutTypeEnum)itemLay.Value;
                // The quantity spinners are capped at the model's maximum by
                // SetNumericUpDownFromConfigure.
                settings.Copies = (byte)m_PrintQuantityUpDown.Value;

                settings.PrintDateOnFront = m_PrintDateCheckBox.Checked;
                settings.AutoSceneBalance = m_AutoSceneBalanceCheckBox.Checked;
                settings.GrayscalePrint = m_PrintGrayscaleCheckBox.Checked;
                settings.PromptIfPictureTagged = m_PrintPromptOptionsCheckBox.Checked;

                AiOSettings.SetAiOPrintingSettings(m_PrinterName, settings);

                m_PrintControlsChanged = false;
            }

            if (printerTab == AiOPrinterTab.All || printerTab == AiOPrinterTab.Copying)
            {
                if (m_CopyDraftRadioButton.Checked)
                {
                    settings.CopyQuality = SPPrinterSDKLib.CopyQualityTypeEnum.COPY_QUALITY_DRAFT;
                }
                else if (m_CopyNormalRadioButton.Checked)
                {
                    settings.CopyQuality = SPPrinterSDKLib.CopyQualityTypeEnum.COPY_QUALITY_NORMAL;
                }
                else if (m_CopyBestRadioButton.Checked)
                {
                    settings.CopyQuality = SPPrinterSDKLib.CopyQualityTypeEnum.COPY_QUALITY_BEST;
                }

                settings.CopyGrayscale = m_CopyGrayscaleCheckBox.Checked;
                settings.CopyOutput = (SPPrinterSDKLib.CopyOutputTypeEnum)((Item)m_CopyOutputComboBox.SelectedItem).Value;

                // The layout goes with fit to page and the scale with custom size; for other
                // outputs both keep the object's defaults.
                if (settings.CopyOutput == SPPrinterSDKLib.CopyOutputTypeEnum.FIT_TO_PAGE)
                {
                    settings.CopySizeLayout = (SPPrinterSDKLib.LayoutTypeEnum)((Item)m_CopySizeComboBox.SelectedItem).Value;
                }

                if (settings.CopyOutput == SPPrinterSDKLib.CopyOutputTypeEnum.CUSTOM_SIZE)
                {
                    settings.CopySizeScale = (ushort)m_SizeUpDown.Value;
                }

                // The track bar range of -3 to 3 fits an sbyte.
                settings.CopyBrightness = (sbyte)m_CopyBrightnessTrackBar.Value;

                settings.CopyQuantity = (byte)m_CopyQuantityUpDown.Value;

                AiOSettings.SetAiOCopyingSettings(m_PrinterName, settings);

                m_CopyingControlsChanged = false;
            }

            // Not reached when a write throws; the caller then restores the cursor.
            this.Cursor = Cursors.Arrow;
        }

        private void SwitchFormHelpId()
        {
            // Every tab shares this one help id, reapplied on load, on tab change and on help
            // requests.
            HelpId = "11";
        }

        private void SetControlState()
        {
            if (m_AiOPrinters.CurrentPrinter != null)
            {
                string modelName = m_AiOPrinters.CurrentPrinter.ModelName;
            }
            // Throws ArgumentException for a family found in neither list; called from SetupForm,
            // that becomes a load error.
            if (IsConnectedPrinterNewModel())
            {
                ChangeStateNewModel();
                // With the older tabs removed, the name page is the only tab left.
                m_AiOPrinterTabControl.SelectedTab = m_GeneralTabPage4NewModel;
            }
            // Check for print controls to make sure that the Language panel should be visible or not.
            if (Controls.Contains(m_GeneralTabPage) && m_AiOPrinterTabControl.Controls.Contains(m_LanguagePanel))
            {
                // The language row is shown only when there is a real choice: hidden with one
                // language, shown with two or more.
                m_LanguagePanel.Visible = m_LanguageComboBox.Items.Count > 1;
            }
        }

        private void ChangeStateNewModel()
        {
            // After this, PrinterFriendlyName and OnOKAction use the second name box, and only the
            // General2 flag can be set by editing.
            m_AiOPrinterTabControl.Controls.Remove(m_GeneralTabPage);
            m_AiOPrinterTabControl.Controls.Remove(m_PrintingTabPage);
            m_AiOPrinterTabControl.Controls.Remove(m_CopyingTabPage);
        }

        private void ChangeStateESP3()
        {
            // Hides the power save, audio, duplex and language rows and most print options, hides
            // the copy options panel, and drops the newer name page.
            NavigateText = Properties.Resources.PrinterSettingNavigateText;

            m_PowerSavePanel.Visible = false;
            m_GeneralFirstLine.Visible = false;
            m_GeneralPrinterAudioPanel.Visible = false;
            m_DuplexerPanel.Visible = false;
            m_LanguagePanel.Visible = false;
            m_AiOPrinterTabControl.Controls.Remove(m_GeneralTabPage4NewModel);

            m_PrintLayoutLabel.Visible = false;
            m_LayoutComboBox.Visible = false;
            m_PrintQuantityLabel.Visible = false;
            m_PrintQuantityUpDown.Visible = false;
            m_PrintDateCheckBox.Visible = false;
            m_PrintGrayscaleCheckBox.Visible = false;

            m_LinePrintAdvance.Visible = false;
            m_PrintOptionsLabel.Visible = false;
            m_PrintPromptOptionsCheckBox.Visible = false;
            // Locations are read from controls that are already hidden; hiding does not change
            // Location. The auto scene balance box moves up to the layout label's row, and the
            // advanced label takes the options label's place.
            m_AutoSceneBalanceCheckBox.Location = new System.Drawing.Point(m_AutoSceneBalanceCheckBox.Location.X, m_PrintLayoutLabel.Location.Y);
            m_PrintAdvancedLabel.Location = m_PrintOptionsLabel.Location;

            m_CopyOptionsPanel.Visible = false;

            // The brightness panel moves to 15 pixels below the hidden copy options panel's top
            // edge.
            m_BrightnessPanel.Location = new System.Drawing.Point(m_BrightnessPanel.Location.X, m_CopyOptionsPanel.Location.Y + 15);
        }

        private void ChangeStateESP5()
        {
            // Like ChangeStateESP3 but keeps the language row and the prompt box, and removes the
            // copying tab entirely.
            NavigateText = Properties.Resources.PrinterSettingNavigateText;

            m_PowerSavePanel.Visible = false;
            m_GeneralFirstLine.Visible = false;
            m_GeneralPrinterAudioPanel.Visible = false;
            m_DuplexerPanel.Visible = false;
            m_AiOPrinterTabControl.Controls.Remove(m_GeneralTabPage4NewModel);

            m_PrintLayoutLabel.Visible = false;
            m_LayoutComboBox.Visible = false;
            m_PrintQuantityLabel.Visible = false;
            m_PrintQuantityUpDown.Visible = false;
            m_PrintDateCheckBox.Visible = false;
            m_PrintGrayscaleCheckBox.Visible = false;

            m_PrintOptionsLabel.Visible = false;
            m_AutoSceneBalanceCheckBox.Location = new System.Drawing.Point(m_AutoSceneBalanceCheckBox.Location.X, m_PrintLayoutLabel.Location.Y);
            m_PrintAdvancedLabel.Location = m_PrintOptionsLabel.Location;
            // The prompt box sits 10 pixels below auto scene balance, and the line is placed 50
            // pixels below the prompt box and then hidden.
            m_PrintPromptOptionsCheckBox.Location = new System.Drawing.Point(m_PrintPromptOptionsCheckBox.Location.X, m_AutoSceneBalanceCheckBox.Bottom+10);
            m_LinePrintAdvance.Location = new System.Drawing.Point(m_LinePrintAdvance.Location.X, m_PrintPromptOptionsCheckBox.Location.Y+50);
            m_LinePrintAdvance.Visible = false;

            m_AiOPrinterTabControl.Controls.Remove(m_CopyingTabPage);
        }

        private void ChangeState5100()
        {
            // Keeps the General tab whole and keeps the date and prompt boxes, stacking each 30
            // pixels below the one above it; the copy options are hidden as in ChangeStateESP3.
            NavigateText = Properties.Resources.PrinterSettingNavigateText;

            m_AiOPrinterTabControl.Controls.Remove(m_GeneralTabPage4NewModel);

            m_PrintLayoutLabel.Visible = false;
            m_LayoutComboBox.Visible = false;
            m_PrintQuantityLabel.Visible = false;
            m_PrintQuantityUpDown.Visible = false;
            m_PrintGrayscaleCheckBox.Visible = false;

            m_LinePrintAdvance.Visible = false;
            m_PrintOptionsLabel.Visible = false;
            m_AutoSceneBalanceCheckBox.Location = new System.Drawing.Point(m_AutoSceneBalanceCheckBox.Location.X, m_PrintLayoutLabel.Location.Y);
            m_PrintAdvancedLabel.Location = m_PrintOptionsLabel.Location;
            m_PrintPromptOptionsCheckBox.Location = new System.Drawing.Point(m_PrintPromptOptionsCheckBox.Location.X, m_AutoSceneBalanceCheckBox.Location.Y + 30);
            m_PrintDateCheckBox.Location = new System.Drawing.Point(m_PrintPromptOptionsCheckBox.Location.X, m_PrintPromptOptionsCheckBox.Location.Y + 30);
            
            m_CopyOptionsPanel.Visible = false;

            m_BrightnessPanel.Location = new System.Drawing.Point(m_BrightnessPanel.Location.X, m_CopyOptionsPanel.Location.Y + 15);
        }

        private void ChangeState5300()
        {
            // Leaves every older tab as designed and only drops the newer name page.
            NavigateText = Properties.Resources.PrinterSettingNavigateText;
            m_AiOPrinterTabControl.Controls.Remove(m_GeneralTabPage4NewModel);
        }

        // Check connection before changing settings
        private bool CheckPrinterConnectedStatus()
        {
            // Returns true, after showing the reason, when saving must be refused: there is no
            // printer collection or no installed printer, a different printer is now current, or
            // the current printer is not connected. A null current printer passes the last check.
            if (m_AiOPrinters == null || m_AiOPrinters.InstalledPrinters.Count == 0)
            {                
                MessageForm.Show(Properties.Resources.ErrorApplyNoPrinter, "<<VELNETOAiOPrinterTools>>", Properties.Resources.AiO);
                return true;
            }
            if (!m_IsSamePrinterConnected)
            {
                MessageForm.Show(Properties.Resources.ErrorApplyDifferPrinter, "<<VELNETOAiOPrinterTools>>", Properties.Resources.AiO);
                return true;
            }
            if (m_AiOPrinters.CurrentPrinter != null && m_AiOPrinters.CurrentPrinter.ConnectionStatus != ConnectionStatus.CONNECTED)
            {
                MessageForm.Show(Properties.Resources.ErrorApplyDisconnected, "<<VELNETOAiOPrinterTools>>", Properties.Resources.AiO);
                return true;
            }
            return false;
        }

        // Connections are not switchable; a printer change ends the workflow
        private void Connection_CurrentPrinterChanged(object sender, EventArgs args)
        {
            // The event may arrive on another thread. Invoke reruns the handler on the UI thread,
            // and the return ends the original call.
            if (InvokeRequired)
            {
                Invoke(new EventHandler(Connection_CurrentPrinterChanged), new object[] { sender, args });
                return;
            }

            if (!IsDisposed)
            {
            // Any change of current printer ends the workflow and suppresses the Cancel prompt.
            m_OverrideCancel = true;

            if (Workflow != null)
            {
                Workflow.Terminate();
            }
            }
            
            // With no printer now current, or none recorded at load, m_IsSamePrinterConnected
            // keeps its value.
            if (m_AiOPrinters.CurrentPrinter == null || m_LastConnectedPrinter == null)
            {
                return;
            }

            // Compared by Equals, so if the original printer becomes current again the flag
            // returns to true.
            m_IsSamePrinterConnected = m_AiOPrinters.CurrentPrinter.Equals(m_LastConnectedPrinter);
        }

        private bool IsConnectedPrinterNewModel()
        {
            // Check if the current connected printer is a new model family.
            StringCollection newModelCollection = Properties.Settings.Default.NewSettingsFamilyList;
            Inkjet.Configuration.AiO.ModelMapElement modelMap = null;
            modelMap = Inkjet.Hardware.ModelConfigurationHelper.GetModelConfiguration(m_AiOPrinters.CurrentPrinter.ModelName);
            string modelFamily = modelMap == null ? string.Empty : modelMap.Family;
            // The new-family list is checked first, so a family in both lists counts as new. The
            // lookup above dereferences the current printer, so a null printer throws.
            foreach (String newModelFamiy in newModelCollection)
            {
                if (newModelFamiy == modelFamily)
                {
                    return true;
                }
            }
            StringCollection oldModel = Properties.Settings.Default.OldSettingsFamilyList;
             foreach (String oldModelFamiy in oldModel)
            {
                if (oldModelFamiy == modelFamily)
                {
                    return false;
                }
            }
            // A family in neither list stops the load through SetupForm's catch.
            throw new ArgumentException("Current conected printer family is not supported.");
        }

        #endregion

        #region WndProc

        protected override void WndProc(ref Message m)
        {
            // Passes every message to the base window procedure unchanged.
            base.WndProc(ref m);
        }

        #endregion

        #region Events

        private void m_AiOPrinterTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            SwitchFormHelpId();
        }

        private void PrinterSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            SwitchFormHelpId();
        }

        /// <summary>
        /// Synchronize printer time.
        /// </summary>
        private void SynchronizePrinterTime()
        {
            AiOPrinter currentPrinter;

            // The current printer is read inside the lock, so the printer checked for null is the
            // one that gets synchronized.
            lock (m_LockObject)
            {
                currentPrinter = m_AiOPrinters.CurrentPrinter;

                if (currentPrinter == null)
                {
                    ErrorHandler.Handle(this, ErrorCode.PRINT_NO_PRINTERS_FOUND, Properties.Resources.NoConnectedVelnetoPrintersTryAgain);
                    return;
                }

                // The wait cursor shows while AiOSettings sets the printer clock. A false result
                // is reported as printer busy.
                this.Cursor = Cursors.WaitCursor;
                bool success = AiOSettings.SynchronizePrinterTime(currentPrinter.PrinterName);
                this.Cursor = Cursors.Arrow;

                if (success)
                {
                    MessageForm.Show(Properties.Resources.SyncTimeSuccess, "<<VELNETOAiOPrinterTools>>",
                                     MessageBoxButtons.OK, Properties.Resources.AiO);
                }
                else
                {
                    ErrorHandler.Handle(this, ErrorCode.PRINT_BUSY, Properties.Resources.PrinterBusyTryAgainLater);
                }
            }
        }

        private void m_NameTextBox_RestrictInput(object sender, EventArgs e)
        {
            // Raised by the custom text box when it rejects a typed character; the warning appears
            // under the box.
            NotifyUserWithToolTip(Properties.Resources.InvalidPrinterNameWarning, GetControlTooltipPoint(m_NameTextBox));
        }

        //General controls change event
        private void GeneralControlHasChanged(object sender, EventArgs e)
        {
            // Changes made before loading ends are ignored.
            if (m_FormLoaded)
                m_GeneralControlsChanged = true;
        }

        private void m_StandbyUpDownHasChange(object sender, EventArgs e)
        {
            // Standby and name edits both count as General tab changes.
            GeneralControlHasChanged(sender, e);
        }

        private void m_NameTextBox_TextChanged(object sender, EventArgs e)
        {
            GeneralControlHasChanged(sender, e);
        }



        private Point GetControlTooltipPoint(Control control)
        {
            // Takes the control's bottom-left corner in its parent's coordinates, converts it to
            // screen and then to this form's client coordinates, because the tool tip is shown
            // relative to the form. For example, a box at (10, 20) with height 24 gives (10, 44)
            // in the parent first.
            Point p = new Point(control.Location.X, control.Location.Y + control.Height);

            return this.PointToClient(control.Parent.PointToScreen(p));
        }

        private void NotifyUserWithToolTip(string message, Point point)
        {
            // An empty message shows nothing.
            if (!string.IsNullOrEmpty(message))
            {                
                m_ToolTipForWarning.Show(message, this, point, m_DurationTimeToolTip);
            }
        }

        /// <summary>
        /// General sychronize button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_GeneralSynchButton_Click(object sender, EventArgs e)
        {
            // The button is disabled while the sync runs synchronously, so a second click cannot
            // start another one.
            m_GeneralSynchButton.Enabled = false;
            SynchronizePrinterTime();
            m_GeneralSynchButton.Enabled = true;
        }
        
        private void m_PrintQuantityUpDownHasChange(object sender, EventArgs e)
        {
            PrintingControlHasChanged(sender, e);
        }

        //Printing controls change event
        private void PrintingControlHasChanged(object sender, EventArgs e)
        {
            if (m_FormLoaded)
                m_PrintControlsChanged = true;
        }

        private Bitmap GetPrintPictureFromRadioButton()
        {
            // Best, then draft, otherwise normal; normal also covers the case where no button is
            // checked.
            if (m_PrintBestRadioButton.Checked)
                return Properties.Resources.DocumentBest;
            else if (m_PrintDraftRadioButton.Checked)
                return Properties.Resources.DocumentDraft;
            else
                return Properties.Resources.DocumentNormal;
        }

        private void m_PrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Fires for the button being unchecked as well as the one being checked. The picture
            // is recomputed from all three buttons each time, so the final image matches the final
            // state.
            m_PrintQualityPictureBox.Image = GetPrintPictureFromRadioButton();
            PrintingControlHasChanged(sender, e);
        }

        //Copying controls change event
        private void CopyingControlHasChanged(object sender, EventArgs e)
        {
            if (m_FormLoaded)
                m_CopyingControlsChanged = true;
        }

        private void m_CopyOutputComboBox_SelectedIndexChanged(object sender, CommonControls.Menu.PopupMenuItemEventArgs e)
        {
            //If have Lcd, it allow to enable some controls
            if (m_HasLcd && sender.Equals(m_CopyOutputComboBox))
            {
                Item itemCopyOutput = (Item)m_CopyOutputComboBox.SelectedItem;
                SPPrinterSDKLib.CopyOutputTypeEnum value = (SPPrinterSDKLib.CopyOutputTypeEnum)itemCopyOutput.Value;
                // Index 0 hides the scale spinner and its label before UpdateOutput applies the
                // chosen output. Without an LCD the size controls are not touched here, and only
                // the dirty flag is set.
                if (m_CopyOutputComboBox.SelectedIndex == 0)
                {
                    m_SizeUpDown.Visible = false;
                    m_SizeLayoutLabel.Visible = false;
                }
                UpdateOutput(value);
            }
            CopyingControlHasChanged(sender, e);
        }

        private void m_CopyBrightnessTrackBar_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the number beside the track bar in step with its position.
            if (sender == m_CopyBrightnessTrackBar)
                m_CopyBrightnessLabel.Text = m_CopyBrightnessTrackBar.Value.ToString();
            CopyingControlHasChanged(sender, e);
        }

        private void m_SizeUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            CopyingControlHasChanged(sender, e);
        }

        private void m_CopyQuantityUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            CopyingControlHasChanged(sender, e);
        }

        private void m_CopyRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the printing tab: the preview follows the checked copy quality, then the tab
            // is marked dirty.
            m_CopyQualityPictureBox.Image = GetCopyPictureFromRadioButton();
            CopyingControlHasChanged(sender, e);
        }

        private Bitmap GetCopyPictureFromRadioButton()
        {
            if (m_CopyBestRadioButton.Checked)
                return Properties.Resources.DocumentBest;
            else if (m_CopyDraftRadioButton.Checked)
                return Properties.Resources.DocumentDraft;
            else
                return Properties.Resources.DocumentNormal;
        }

        private void m_General2NameTextBox_RestrictInput(object sender, EventArgs e)
        {
            NotifyUserWithToolTip(Properties.Resources.InvalidPrinterNameWarning, GetControlTooltipPoint(m_General2NameTextBox));    
        }

        private void m_General2NameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Marks only the General2 flag, so OK saves the name through the General2 block of
            // SaveSettings.
            General2ControlHasChanged(sender, e);
        }

        //General controls change event
        private void General2ControlHasChanged(object sender, EventArgs e)
        {
            if (m_FormLoaded)
                m_General2ControlsChanged = true;
        }

        private void m_SynchronizeButton_Click(object sender, EventArgs e)
        {
            // As with the General tab's button, it is disabled while the synchronous sync runs.
            m_Gernal2SynchronizeButton.Enabled = false;
            SynchronizePrinterTime();
            m_Gernal2SynchronizeButton.Enabled = true;
        }


        #endregion
    }
}
