/*
 * Shows a printer's fax settings and its phone book, and writes them back to the printer. On the
 * first switch-in, OnFormSwitchingIn gets AiOPrinters from the hardware manager. SetupForm and
 * SetControlsFromHardware then fill the text boxes, combo boxes and list view from
 * AiOSettings.GetFaxSettings. Control events run through ControlHasChanged, which sets
 * m_SettingsChanged only once m_FormLoaded is true. Each phone book row holds a name, a fax number
 * and a quick-dial slot. Rows come from the printer, from the entry dialog or from dropped text,
 * and there can be at most MaxFaxEntries of them. On OK, CheckPrinterConnectedStatus must pass
 * before SaveSettings turns the rows back into arrays for AiOSettings.SetFaxSettings.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Inkjet.Hardware;
using Inkjet.Windows.Action;
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Localization;
using Inkjet.Core;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.ExceptionHandling;
using Inkjet.Diagnostics.Logging;
using Inkjet.DeviceSettings;
using Inkjet.Utilities;

using System.Drawing.Drawing2D;

using CommonControls.ListView;
using CommonControls.Menu;
using CommonControls.Forms;
using CommonControls.TextBox;
using CommonControls;

using Essentials.Package.Properties;

namespace Essentials.Package
{
    public partial class FaxSettingsForm : WorkflowForm
    {
        /// <summary>
        /// In Task-Specific project, the message "printer is busy.... try again later." pops up after clicking on each button in the Fax Menu
        /// To check defect with the UI.
        /// Adding code that maintains the settings during form switching.
        /// </summary>
        bool m_ErrorOnGetSettings = false;
        Exception m_SettingsException = null; // when m_ErrorOnGetSettings is true, this will be the exception that caused the problem

        /// <summary>
        /// Set by ControlHasChanged once the form is loaded, and set directly by phone book edits.
        /// OK saves only when this is true, and Cancel asks for confirmation only when it is true.
        /// </summary>
        private bool m_SettingsChanged = false;
        /// <summary>
        /// Becomes true at the end of the first OnFormSwitchingIn whose settings read succeeded.
        /// While it is false, ControlHasChanged ignores events, so filling controls from the
        /// printer is not taken as a user edit. Once it is true, later switch-ins skip the reload.
        /// </summary>
        private bool m_FormLoaded = false;
        /// <summary>
        /// Printer collection taken from the hardware manager. Its CurrentPrinterChanged handler is
        /// added on switch-in and removed in UnSubscribEvents and Dispose.
        /// </summary>
        private AiOPrinters m_AiOPrinters;
        /// <summary>
        /// Applied to the sender's name box in SetupForm for the listed models. It equals the
        /// designer's MaxLength of 24, so the limit stays the same.
        /// </summary>
        private const int SenderNameMaxLenOldModel = 24;
        private const int SenderNameMaxLenNewModel = 24;
        /// <summary>
        /// Tooltip display time in milliseconds, passed to ToolTip.Show, so warnings disappear
        /// after three seconds.
        /// </summary>
        private const int DurationTimeToolTip = 3000;

        private bool m_EventTrigeredByUserAction = true;
       
        /// <summary>
        /// Printer whose settings were loaded. Compared with the current printer to decide whether
        /// OK may save.
        /// </summary>
        private AiOPrinter m_LastConnectedPrinter = null;
        private ModelMapElement m_LastConnectedModelMapElement = null;

        /// <summary>
        /// Read by CheckPrinterConnectedStatus to refuse saving to a printer other than the loaded
        /// one. Set to true after a load, and recomputed on printer change and on later switch-ins.
        /// </summary>
        private bool m_IsSamePrinterConnected = false;
        
        /// <summary>
        /// Process launched by OpenWAB. SetupForm sets its file name and turns on
        /// EnableRaisingEvents before any start.
        /// </summary>
        private readonly Process m_WindowsAddressBook = new Process();
        /// <summary>
        /// Characters accepted by both the fax and phone number boxes, filled once by
        /// InitializeRestrictedChars.
        /// </summary>
        private readonly List<char> m_DigitalCharacters = new List<char>();
        private  Inkjet.Windows.INavigateAction m_OKAction;
        private Inkjet.Windows.INavigateAction m_CancelAction;
      
        /// <summary>
        /// Upper bound on phone book rows, checked by OpalAddEntry, AddFromWAB and
        /// UpdateOpalButtonState.
        /// </summary>
        private const int MaxFaxEntries = 60;

        /// <summary>
        /// Construcor of the Fax setting Form
        /// </summary>
        public FaxSettingsForm()
            : base()
        {
            // Must run first, because the helpers below use the controls created here.
            InitializeComponent();

            InitializeListView();
            InitializeRestrictedChars();
            InitializeImportFunction();
            // Kept false here. InitializeNavigateActions later pushes this value to the navigation
            // strip, so the printer selector is disabled while this form is shown.
            EnablePrinterSwitching = false;
        }

        /// <summary>
        /// Only the three phone book columns are added, in the order name, fax number, quick dial.
        /// The rest of the form reads SubItems[1] as the fax number and SubItems[2] as the
        /// quick-dial text, so this order must not change.
        /// </summary>
        private void InitializeListView()
        {
            m_NameHeader.MinimumWidth = 20;
            m_FaxNumberHeader.MinimumWidth = 20;
           
            m_OpalNameHeader.MinimumWidth = 20;
            m_OpalFaxNumHeader.MinimumWidth = 20;
            m_OpalQuickDialHeader.MinimumWidth = 20;
            m_OpalPhonebookListView.Columns.AddRange(new CustomColumn[] { m_OpalNameHeader, m_OpalFaxNumHeader, m_OpalQuickDialHeader });
        }

        /// <summary>
        /// Builds a 17-character allow list: the digits 0 to 9, then # * ( ) , - and space.
        /// </summary>
        private void InitializeRestrictedChars()
        {
            // For i from 0 to 9, i.ToString() is a one-character string, so Convert.ToChar gives
            // the characters '0' to '9'.
            for (int i = 0; i < 10; i++)
                m_DigitalCharacters.Add(Convert.ToChar(i.ToString()));

            // Punctuation that dialing strings may contain, accepted along with the digits.
            m_DigitalCharacters.Add(Convert.ToChar("#"));
            m_DigitalCharacters.Add(Convert.ToChar("*"));
            m_DigitalCharacters.Add(Convert.ToChar("("));
            m_DigitalCharacters.Add(Convert.ToChar(")"));
            m_DigitalCharacters.Add(Convert.ToChar(","));
            m_DigitalCharacters.Add(Convert.ToChar("-"));
            m_DigitalCharacters.Add(Convert.ToChar(" "));

            // Assigning allowed characters for fax numbers and phone numbers
            m_FaxNumberTextBox.AllowedCharacters = m_DigitalCharacters;
            // Replaces the allow lists the designer loaded from resources with the list built
            // above.
            m_PhoneNumberTextBox.AllowedCharacters = m_DigitalCharacters;
        }

        /// <summary>
        /// InitializeNavigateActions: Is used for initializing Navigation actions for
        /// Fax Form
        /// </summary>
        private void InitializeNavigateActions()
        {
            // Creates the OK and Cancel actions, bound to OnOKAction and OnCancelAction. They also
            // become the form's accept and cancel actions, so Enter and Escape reach the same
            // handlers.
            m_OKAction = new CustomAction(new CustomeActionDelegate(OnOKAction));
            m_OKAction.Text = Resources.OK;
            m_OKAction.Enabled = true;

            m_CancelAction = new CustomAction(new CustomeActionDelegate(OnCancelAction));
            m_CancelAction.Text = Resources.Cancel;
            m_CancelAction.Enabled = true;

            // Clearing first leaves exactly these two actions in the list.
            NavigateActions.Clear();
            NavigateActions.Add(m_OKAction);
            NavigateActions.Add(m_CancelAction);

            AcceptAction = m_OKAction;
            CancelAction = m_CancelAction;

            // If the service or its strip is missing, the actions are set only on the form and the
            // strip is left untouched.
            Inkjet.Windows.INavigationStripManager navigationStripManager = ServiceLocator.Current.GetService<Inkjet.Windows.INavigationStripManager>();
            if (navigationStripManager != null && navigationStripManager.NavigationStrip != null)
            {
                Inkjet.Windows.INavigationStrip navigationStrip = navigationStripManager.NavigationStrip;

                navigationStrip.SetActions(NavigateActions, AcceptAction, CancelAction);
                // Passes on the false set in the constructor, which disables the printer selector
                // for this form.
                navigationStrip.EnableSelectPrinter = EnablePrinterSwitching;
            }
        }

        /// <summary>
        /// The import button is enabled only when OperatingSystemUtility reports a system older
        /// than Vista. Otherwise the only way to import is by dragging text onto the list.
        /// </summary>
        private void InitializeImportFunction()
        {
            // Enable phonebook import only for XP
            if (!OperatingSystemUtility.IsVistaOrLater)
            {
                m_PhoneBookImportButton.Enabled = true;
            }
            else
            {
                m_PhoneBookImportButton.Enabled = false;
            }
        }

        /// <summary>
        /// Checks the connection, saves when something changed, then returns to the home form. Any
        /// exception shows a message and keeps the form open with the user's edits.
        /// </summary>
        private void OnOKAction()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The check shows its own message when it fails. Returning here saves nothing and
                // keeps the form open.
                if (CheckPrinterConnectedStatus())
                    return;

                // With no pending changes, OK just leaves the form without contacting the printer.
                if (m_SettingsChanged)
                {
                    SaveSettings();
                }
                this.Cursor = Cursors.Arrow;
            }
            catch (Inkjet.Hardware.LockFailedException exception)
            {
                // A failed printer lock is reported as busy. m_SettingsChanged stays true because
                // SaveSettings clears it only after success, so pressing OK again retries the
                // save.
                ErrorHandler.Handle(this,
                    Inkjet.Diagnostics.ErrorCode.PrinterBusy,
                    Resources.PrinterBusyTryAgainLater, exception);

                this.Cursor = Cursors.Arrow;

                return;
            }
            catch (Exception exc)
            {
                // Any other failure is reported as a settings error, and the form stays open.
                ErrorHandler.Handle(this,
                    Inkjet.Diagnostics.ErrorCode.GenericError,
                    Resources.ErrorOccurredInSettings, exc);

                this.Cursor = Cursors.Arrow;

                return;
            }

            // get out of form
            Inkjet.Windows.IWindowManager wm = ServiceLocator.Current.GetService<Inkjet.Windows.IWindowManager>();
            // Reached only after a passed check and either a successful save or no changes.
            if (wm != null)
                wm.ShowHomeForm();
        }

        /// <summary>
        /// Leaves without saving. When there are unsaved changes it asks first, and answering No
        /// keeps the form open. Also called when the current printer changes.
        /// </summary>
        private void OnCancelAction()
        {
            if (m_SettingsChanged)
            {
                DialogResult resultDialog = MessageForm.Show(Resources.ConfirmSettingsCancel, 
                    "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.YesNo, Resources.AiO);

                if (DialogResult.No == resultDialog)
                    return;
            }

            // The service can be null; in that case Cancel does nothing visible after the prompt.
            Inkjet.Windows.IWindowManager wm = ServiceLocator.Current.GetService<Inkjet.Windows.IWindowManager>();
            if (wm != null)
                wm.ShowHomeForm();
        }

       #region Event Handler
        /// <summary>
        /// The printer collection can raise this event off the UI thread. The handler re-invokes
        /// itself through Invoke so that controls are touched only on the form's thread.
        /// </summary>
        private void Connection_CurrentFamilyPrinterChanged(object sender, EventArgs args)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(Connection_CurrentFamilyPrinterChanged), new object[] { sender, args });
                return;
            }

            // Before the first load there is no remembered printer, so a printer change is
            // ignored.
            if (m_LastConnectedPrinter == null || m_AiOPrinters == null || m_AiOPrinters.CurrentPrinter == null)
                return;

            // Records whether the newly current printer is the one the settings came from.
            // CheckPrinterConnectedStatus uses this flag.
            m_IsSamePrinterConnected = m_AiOPrinters.CurrentPrinter.Equals(m_LastConnectedPrinter);

            // Any change of current printer, even back to the same one, runs the cancel path with
            // its unsaved-changes prompt.
            if(!this.IsDisposed)
                OnCancelAction();
        }
       #endregion
                   
        #region Setting control from hardware
        /// <summary>
        /// Set form to initial state (for first time)
        /// </summary>
        private void SetupForm()
        {
            // Called from OnFormSwitchingIn while the form is not yet loaded. For four model
            // checks it trims the layout, then loads values from the printer and clears
            // m_SettingsChanged. A failure stores the exception and sets m_ErrorOnGetSettings,
            // which makes the switch-in return false and leaves m_FormLoaded false so the next
            // switch-in retries.
            try
            {
                // Only configures the process. OpenWAB starts it later.
                m_WindowsAddressBook.StartInfo.FileName = "wab";
                m_WindowsAddressBook.EnableRaisingEvents = true;

                // If there is no hardware manager or current printer, this access throws. The
                // general catch below then reports it and marks the load as failed.
                string modelName = m_AiOPrinters.CurrentPrinter.ModelName;
                
                // Make some changes for 2150
                if (BRAVOVANConfigurationHelper.Is2150(modelName) || 
                     BRAVOVANConfigurationHelper.Is2170(modelName)   ||
                      BRAVOVANConfigurationHelper.Is9_1(modelName) ||
                        BRAVOVANConfigurationHelper.Is6_1(modelName))
                {
                    // For these models the sender name limit is set, the data and
                    // sending/receiving panels and divider lines are hidden, and dropping onto the
                    // list is turned off.
                    m_SendersNameTextBox.MaxLength = SenderNameMaxLenOldModel;
                    m_DataPanel.Visible = false;
                    m_SendingReceivingPanel.Visible = false;
                    m_FaxSettingLine1.Visible = false;
                    m_FaxSettingLine2.Visible = false;
                    // Add takes the Import button's position, so no gap is left where the hidden
                    // Import button was.
                    m_OpalAddButton.Location = m_PhoneBookImportButton.Location;
                    m_PhoneBookImportButton.Visible = false;
                    m_OpalPhonebookListView.AllowDrop = false;
                }
                //Show this tab by default
                m_FaxSettingsTabControl.SelectedTab = m_FaxSettingsTabPage;

                // m_FormLoaded is still false here, so the change events raised while filling the
                // controls do not mark the form changed.
                SetControlsFromHardware();

                // Cleared so that the form starts with no pending changes, even if phone book
                // filling set the flag directly.
                m_SettingsChanged = false;

                m_SendersNameTextBox.Enabled = true;
                m_PhoneNumberTextBox.Enabled = true;
                m_FaxNumberTextBox.Enabled = true;
            }
            catch (Inkjet.Hardware.LockFailedException exc)
            {
                // Printer busy: the user sees a message, and callers can read the exception
                // through SettingsException.
                ErrorHandler.Handle(this,
                    Inkjet.Diagnostics.ErrorCode.PrinterBusy,
                    Resources.PrinterBusyTryAgainLater,exc);

                // In Task-Specific project, the message "printer is busy.... try again later." pops up after clicking on each button in the Fax Menu
                // To check defect with the UI.
                m_SettingsException = exc;
                m_ErrorOnGetSettings = true;
            }
            catch (Exception exception)
            {
                // Any other read failure is reported with CouldNotObtainFaxNumber and recorded the
                // same way.
                ErrorHandler.Handle(this, 
                    Inkjet.Diagnostics.ErrorCode.CouldNotObtainFaxNumber, 
                    Resources.ErrorOccurredInSettings, exception);

                // In Task-Specific project, the message "printer is busy.... try again later." pops up after clicking on each button in the Fax Menu
                // To check defect with the UI.
                m_SettingsException = exception;
                m_ErrorOnGetSettings = true;
            }
        }

        /// <summary>
        /// Starts the process configured in SetupForm. On failure it shows a message and re-enables
        /// the form.
        /// </summary>
        private void OpenWAB()
        {
            try
            {
                m_WindowsAddressBook.Start();
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                // Process.Start raises Win32Exception when the file cannot be started, for example
                // when it is not found.
                ErrorHandler.Handle(this,
                    Inkjet.Diagnostics.ErrorCode.UnsupportedCharacter,
                    Resources.WABError, exception);

                Enabled = true;
            }
            catch (Exception exception)
            {
                // For any other exception the process is killed before the error is reported.
                m_WindowsAddressBook.Kill();

                ErrorHandler.Handle(this,
                    Inkjet.Diagnostics.ErrorCode.UnsupportedCharacter,
                    Resources.WABError, exception);

                Enabled = true;
            }
        }
    
        /// <summary>
        /// Set controls from hardware settings
        /// </summary>
        private void SetControlsFromHardware()
        {
            // Remembers the printer the values come from, so later printer changes and OK can
            // compare against it.
            m_LastConnectedPrinter = m_AiOPrinters.CurrentPrinter;
            m_LastConnectedModelMapElement = m_AiOPrinters.CurrentPrinter.ModelConfiguration;

            string printerName = m_LastConnectedPrinter.PrinterName;
            // True for the same four model checks used in SetupForm. Passed to GetFaxSettings to
            // choose how the settings are read.
            bool isGoya = BRAVOVANConfigurationHelper.Is2150(m_LastConnectedPrinter.ModelName) || 
                            BRAVOVANConfigurationHelper.Is2170(m_LastConnectedPrinter.ModelName) ||
                             BRAVOVANConfigurationHelper.Is6_1(m_LastConnectedPrinter.ModelName) ||
                              BRAVOVANConfigurationHelper.Is9_1(m_LastConnectedPrinter.ModelName);
            
            // if we have Modem the AIO setting
            bool goya = false;

            // AiOSettings is the interface that will get the settings. Generally AiOSettings will
            // handle all sorts of communication. All communication with Maple shall be handled by 
            // AiOSettings, which is in PackageBase. All the Optimzer/WakeUp etc, is taken care by 
            // AiOSettings. SWs should never do it in the application level. Applicaiton shall blindly
            // use AiOSettings
            AiOSettings.FaxSettings settings = AiOSettings.GetFaxSettings(printerName, goya || isGoya); 
            
            // Each combo box gets only the item for the current value, and only while it is empty,
            // so a reload does not add duplicates.
            if (m_FaxModeComboBox.Items.Count == 0) 
                m_FaxModeComboBox.Items.Add(LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.FaxModeTypeEnum), settings.FaxMode));

            if (m_SpeedComboBox.Items.Count == 0)
                m_SpeedComboBox.Items.Add(LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.FaxSpeedTypeEnum), settings.TxRxSpeed));

            if (m_DialingComboBox.Items.Count == 0)
                m_DialingComboBox.Items.Add(LocalizeTypes.GetItem(typeof(SPPrinterSDKLib.FaxDialingTypeEnum), settings.Dialing));

            // These assignments raise TextChanged, but ControlHasChanged ignores the events
            // because the form is not yet loaded.
            m_SendersNameTextBox.Text = settings.SendersName;
            m_PhoneNumberTextBox.Text = settings.PhoneNumber;
            m_FaxNumberTextBox.Text = settings.FaxNumber;
            
            m_PrintDateCheckBox.Checked = settings.PrintDate;

            // Fill the fax Quick dial buttons
            FillFaxQuickButtons(settings.QuickDialButtons, false);

            //// Fill the Fax Phone book with Quick dial Numbers
            FillFaxPhoneBook(settings.QuickDialNumbers);
        }

        private void SetComboBoxesFromEnums()
        {
            List<Item> xmlItems = LocalizeTypes.GetItemsFromXml(typeof(SPPrinterSDKLib.FaxModeTypeEnum));
            foreach(Item loItem in xmlItems)
                m_FaxModeComboBox.Items.Add(loItem);
            xmlItems.Clear();

            xmlItems = LocalizeTypes.GetItemsFromXml(typeof(SPPrinterSDKLib.FaxSpeedTypeEnum));
            foreach(Item loItem in xmlItems)
                m_SpeedComboBox.Items.Add(loItem);
            xmlItems.Clear();

            xmlItems = LocalizeTypes.GetItemsFromXml(typeof(SPPrinterSDKLib.FaxDialingTypeEnum));
            foreach(Item loItem in xmlItems)
                m_DialingComboBox.Items.Add(loItem);
        }
       
        /// <summary>
        /// Walks the button array in order and passes each index to SetQuickDialNumber, which turns
        /// it into a panel slot for the new row. Any exception, including one from a null array, is
        /// only logged, so a bad array leaves the phone book partly filled.
        /// </summary>
        private void FillFaxQuickButtons(BRADERIA5000AddrType[] quickDialButtons, bool isGoya)
        {           
           
            try
            {
                int length = quickDialButtons.Length;
                for (int index = 0; index < length; index++)
                {
                    BRADERIA5000AddrType quickDialButton = quickDialButtons[index];
                    // Slots whose address is the literal "(null)" are skipped and produce no row.
                    if (quickDialButton.Addr != "(null)")
                    {
                        SetQuickDialNumber(quickDialButton, index, isGoya);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionEntry ee = new ExceptionEntry(ex, string.Empty);
                string exceptionMessage = ExceptionFormatter.FormatMessage(ee);
                LoggerManager.Default.WriteLog(exceptionMessage, LogCategory.Error, LogCategory.All, typeof(FaxSettingsForm));
            }
        }
        
        /// <summary>
        /// Fill FAx the entries from the printer into the Phone Book
        /// </summary>
        /// <param name="quickDialNumbers"></param>
        private void FillFaxPhoneBook(IEnumerable<BRADERIA5000AddrType> quickDialNumbers )
        {
            
            // Image and text format are not considered
            // Null is not considered - as the FAxNumber and Name shall be present
            // Emails are not considered
            if (quickDialNumbers != null)
            {
                // An entry is added only when its type, name and address are all set. Each one
                // goes through OpalAddEntry without a quick-dial location, so the 60-row cap and
                // the duplicate-name check apply, and either can show a message box during
                // loading.
                foreach (BRADERIA5000AddrType addrType in quickDialNumbers)
                {
                    if (addrType.Type != BRADERIA5000AddrTypeEnum.BRADERIA5000_ADDRTYPE_NULL 
                        && addrType.Name != "(null)"&& addrType.Addr != "(null)")
                    {
                        FaxEntry faxEntry = new FaxEntry();
                        string[] discardCharacter = {","};
                        faxEntry.Name = addrType.Name;
                        faxEntry.FaxNumber = addrType.Addr;
                        OpalAddEntry(faxEntry);
                    }
                }
                // Scrolls back to the top after filling, because each add scrolls to the row it
                // added.
                if (m_OpalPhonebookListView.Items.Count > 0)
                {
                    m_OpalPhonebookListView.Items[0].EnsureVisible();
                }
            }
        }

        #endregion
        #region Setting Hardware from Controls 
        // User has made changes in control so set the flag
        private void ControlHasChanged()
        {
            // Edits count only after a successful first load, so values set from the printer are
            // not treated as user changes.
            if (m_FormLoaded == true)
            {
                m_SettingsChanged = true;
            }
        }
        #endregion

        #region Save settings to hardware
        /// <summary>
        /// Save settings in 2150 controls into hardware
        /// </summary>
        private void SaveSettings()
        {
            // Builds a new FaxSettings from the controls and the phone book, and sends it with
            // AiOSettings.SetFaxSettings. Exceptions are not caught here; they reach OnOKAction,
            // which reports them.
            try
            {
                // Tolerates a missing collection or printer. An empty printer name is then sent.
                AiOPrinter printer = m_AiOPrinters != null ? m_AiOPrinters.CurrentPrinter : null;

                string modemType = printer != null ? printer.ModelName: string.Empty;

                bool goya = false;  
                
                // Restored to the arrow only after a successful save; OnOKAction restores it on
                // failure.
                this.Cursor = Cursors.WaitCursor;

                AiOSettings.FaxSettings settings = new AiOSettings.FaxSettings();

                settings.SendersName = m_SendersNameTextBox.Text;
                settings.PhoneNumber = m_PhoneNumberTextBox.Text;
                settings.FaxNumber = m_FaxNumberTextBox.Text;
                settings.PrintDate = m_PrintDateCheckBox.Checked;
                // Quick-dial buttons come from rows whose third column holds a slot number.
                settings.QuickDialButtons = GetQuickDialButtons(goya); //CLOSED MODEM ENTRY
                // Phone book numbers come from rows whose third column is empty, so each row goes
                // to exactly one of the two arrays.
                settings.QuickDialNumbers = GetPhoneBook();

                // Save the data and sending/receiving settings only for goya
                if (goya)
                {
                    settings.FaxMode = (SPPrinterSDKLib.FaxModeTypeEnum)((Item)m_FaxModeComboBox.SelectedItem).Value;
                    settings.ErrorCorrection = m_ErrorCorrectionCheckBox.Checked;
                    settings.DisableCallWaiting = m_DisableCallWaitingCheckBox.Checked;
                    settings.AudiblePhoneSignals = m_AudibleSignalCheckBox.Checked;
                    settings.Redials = (byte)m_BusyRedialAttemptUpDown.Value;
                    settings.RingsToAnswer = (byte)m_RingsToAnswerUpDown.Value;
                    settings.AnswerMachineMode = m_AnswerMachineCheckBox.Checked;
                    settings.TxRxSpeed = (SPPrinterSDKLib.FaxSpeedTypeEnum)((Item)m_SpeedComboBox.SelectedItem).Value;
                    settings.Dialing = (SPPrinterSDKLib.FaxDialingTypeEnum)((Item)m_DialingComboBox.SelectedItem).Value;
                    settings.PrintConfirmPage = m_PrintConfirmCheckBox.Checked;
                    settings.NoAnswerRedial = m_NoAnswerRedialCheckBox.Checked;
                }

                // The same printer's name is used for the write as for the model lookup above.
                String stringOfprinterName = (printer != null) ? printer.PrinterName : string.Empty;
                
                // Sends the value to maple through SPPrinterSDK dll
                AiOSettings.SetFaxSettings(stringOfprinterName, settings, !goya);
                
                // The flag is cleared only after the save succeeds, so a second OK after a
                // failure tries to save again.
                m_SettingsChanged = false;
                this.Cursor = Cursors.Arrow;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Allocates a fixed array of ComSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA slots and lets
        /// GetOpalQuickDialButtons fill the used ones. Unused slots keep the array's default
        /// element. On an exception the log gets the error and the partly filled array is still
        /// returned.
        /// </summary>
        private BRADERIA5000AddrType[] GetQuickDialButtons(bool isGoya)
        {
            BRADERIA5000AddrType[] quickDialButtons = new BRADERIA5000AddrType[ComSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA];
                         
            try
            {
                
                GetOpalQuickDialButtons(quickDialButtons, isGoya);
                
            }
            catch (Exception e)
            {
                ExceptionEntry ee = new ExceptionEntry(e, string.Empty);
                string exceptionMessage = ExceptionFormatter.FormatMessage(ee);
                LoggerManager.Default.WriteLog(exceptionMessage, LogCategory.Error, LogCategory.All, typeof(FaxSettingsForm));
            }
            return quickDialButtons;
        }
        
        /// <summary>
        /// Predicate for Array.FindIndex. After trimming, a line matches only when it starts with
        /// "Fax:" with that exact capitalization.
        /// </summary>
        private bool StartsWithFax(string s)
        {
            s = s.Trim();
            if (s.StartsWith("Fax:"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// To check whether the name is already in the Phonebook
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool ExistsInPhoneBook(string name, out int index)
        {
            // Compares the trimmed name with each row's text, ignoring case, and skips the
            // selected row so that an edited entry does not clash with itself. index counts the
            // rows visited. With rows A, B (selected) and C, a search for "c" skips B and returns
            // true with index 2, which callers pass to RemoveAt.
            index = 0;
            foreach (ListViewItem listViewItem in m_OpalPhonebookListView.Items)
            {
                if (!m_OpalPhonebookListView.SelectedItems.Count.Equals(0) && listViewItem.Equals(m_OpalPhonebookListView.SelectedItems[0]))
                {
                    index++;
                    continue; ;
                }
                string itemName = name.Trim();
                
                // Only the search name is trimmed, so a row whose text has extra spaces does not
                // match.
                if (listViewItem.Text.ToLower() == itemName.ToLower())
                {
                    return true;
                }
                index++;
            }
            return false;
        }
      
        /// <summary>
        /// Collects the rows without a quick-dial slot into an array of
        /// ComSDK.BRADERIA5000_MAX_QUICKDIAL_NUMBERS entries, in list order, trimming field lengths
        /// to fit the printer's format.
        /// </summary>
        private BRADERIA5000AddrType[] GetPhoneBook()
        {
            BRADERIA5000AddrType[] quickDialNumbers = new BRADERIA5000AddrType[ComSDK.BRADERIA5000_MAX_QUICKDIAL_NUMBERS];
             
            int index = 0;
            for (int i = 0; i < m_OpalPhonebookListView.Items.Count; i++ )
            {
                if (string.IsNullOrEmpty(m_OpalPhonebookListView.Items[i].SubItems[2].Text))
                {
                    string name = m_OpalPhonebookListView.Items[i].Text;
                    // Names longer than 39 characters keep their first 39. A 45-character name
                    // loses its last 6.
                    if (name.Length > 39)
                    {
                        name = name.Substring(0, 39);
                    }
                    // The array is filled from index 0 with no gaps, so unused slots keep their
                    // default values. With more qualifying items than
                    // BRADERIA5000_MAX_QUICKDIAL_NUMBERS this line would throw
                    // IndexOutOfRangeException.
                    quickDialNumbers[index].Name = name;
                    string faxNumber = m_OpalPhonebookListView.Items[i].SubItems[1].Text;

                    // Fax numbers are cut to 49 characters in the same way.
                    if (faxNumber.Length > 49)
                    {
                        faxNumber = faxNumber.Substring(0, 49);
                    }
                    quickDialNumbers[index].Addr = faxNumber;

                    // Marks the slot as a quick-dial number. Slots that are never reached keep
                    // their default type.
                    quickDialNumbers[index].Type = BRADERIA5000AddrTypeEnum.BRADERIA5000_ADDRTYPE_QUICKDIAL_NUMBER;
                    index++;
                }
            }
            return quickDialNumbers;
        }

        /// <summary>
        /// Splits the dropped text into non-empty lines and counts those starting with "Fax:",
        /// stopping at two, so the result is 0, 1 or 2. For "Ann", "Fax: 1", "Fax: 2", "Fax: 3" it
        /// returns 2.
        /// </summary>
        private int GetNumberOfEntries(String allData)
        {
            string[] newLine = { Environment.NewLine };
            string[] data = allData.Split(newLine, StringSplitOptions.RemoveEmptyEntries);
            int index = Array.FindIndex(data, StartsWithFax);
            if (index == -1)
                return 0;

            int i = Array.FindIndex(data, index + 1, StartsWithFax);
            if (i == -1)
                return 1;
            else
                return 2;
        }

        /// <summary>
        /// If all the entries available on WAB can  be accomodated in the Phone Book, then directly add them to the phone book
        /// else, notify the user, that we only support about 60 entries in the phonebook    
        /// </summary>
        /// <param name="allData"></param>
        private void AddFromWAB(String allData)
        {
            // Refuses the drop when the rows plus the expected new entries would exceed
            // MaxFaxEntries. With 59 rows and two fax lines, 59 > 58, so nothing is added. With 58
            // rows, 58 > 58 is false and the drop goes ahead.
            if (m_OpalPhonebookListView.Items.Count > (MaxFaxEntries - GetNumberOfEntries(allData)))
            {
                MessageForm.Show(string.Format(Resources.MaxPhoneBookEntries, ComSDK.BRADERIA5000_MAX_QUICKDIAL_NUMBERS), "<<VELNETOAiOPrinterTools>>",
                    MessageBoxButtons.OK, Resources.AiO);
                return;
            }
            
            // Parsing can return fewer entries than counted, or none, when an entry has no fax
            // line. In that case no branch below runs.
            List<FaxEntry> importedEntries = ParseDataFromWAB(allData);
            
            // A single entry becomes a row with a blank quick-dial column. An existing row with
            // the same text, other than the selected one, is removed first so the entry is
            // replaced rather than duplicated.
            if (importedEntries.Count == 1)
            {
                ListViewItem newListViewItem = new ListViewItem();

                ListViewItem.ListViewSubItem faxNumber = new ListViewItem.ListViewSubItem();

                ListViewItem.ListViewSubItem blank = new ListViewItem.ListViewSubItem();

                newListViewItem.Text = importedEntries[0].ToString();
                faxNumber.Text = importedEntries[0].FaxNumber;

                newListViewItem.SubItems.Add(faxNumber);
                newListViewItem.SubItems.Add(blank);
                newListViewItem.Tag = importedEntries[0];
                int itemIndex;
                if (ExistsInPhoneBook(importedEntries[0].ToString(), out itemIndex))
                {
                    m_OpalPhonebookListView.Items.RemoveAt(itemIndex);
                }
                // The row's Tag refers to this same entry object, so clearing the quick-dial
                // location here is also seen through the row.
                importedEntries[0].QuickDialLocation = FaxEntry.QuickDialValue.Unset;
                m_OpalPhonebookListView.Items.Add(newListViewItem);
                newListViewItem.EnsureVisible();
            }
            else if (importedEntries.Count == 2)
            {
                // Two entries: any row matching either name is removed, and then both rows are
                // added. ExistsInPhoneBook scans again for the second name, so the index is
                // correct after the first removal.
                int itemIndex;
                //Merging the Phone and Fax entries makes the Name same but actually the entries will be different

                if (ExistsInPhoneBook(importedEntries[0].ToString(), out itemIndex))
                {
                    m_OpalPhonebookListView.Items.RemoveAt(itemIndex);                  
                }
                if (ExistsInPhoneBook(importedEntries[1].ToString(), out itemIndex))
                {
                    m_OpalPhonebookListView.Items.RemoveAt(itemIndex);
                }
                
                ListViewItem newListViewItem = new ListViewItem();
                ListViewItem.ListViewSubItem faxNumber = new ListViewItem.ListViewSubItem();

                newListViewItem.Text = importedEntries[0].Name;
                faxNumber.Text = importedEntries[0].FaxNumber;

                newListViewItem.SubItems.Add(faxNumber);
                newListViewItem.SubItems.Add(new ListViewItem.ListViewSubItem());
                newListViewItem.Tag = importedEntries[0];
                m_OpalPhonebookListView.Items.Add(newListViewItem);
                ListViewItem anotherItem = new ListViewItem();
                ListViewItem.ListViewSubItem phoneNumber = new ListViewItem.ListViewSubItem();

                anotherItem.Text = importedEntries[1].Name;
                phoneNumber.Text = importedEntries[1].FaxNumber;
                
                anotherItem.Tag = importedEntries[1];
                anotherItem.SubItems.Add(phoneNumber);
                anotherItem.SubItems.Add(new ListViewItem.ListViewSubItem());
                m_OpalPhonebookListView.Items.Add(anotherItem);
                anotherItem.EnsureVisible();
            }
            // Set directly so a drop counts as a change even when the form is not marked loaded.
            m_SettingsChanged = true;
            ControlHasChanged();
        }

        /// <summary>
        /// Splits the text into entries at blank lines. In each entry the first line is the name,
        /// and the first "Fax:" line gives the number after its first five characters are removed,
        /// so "Fax: 555-0100" becomes "555-0100". At the first entry without a fax line it shows a
        /// message and returns only the entries parsed before it.
        /// </summary>
        private List<FaxEntry> ParseDataFromWAB(String allData)
        {
            string[] entryNewLine = { Environment.NewLine + Environment.NewLine };
            string[] entries = allData.Split(entryNewLine, StringSplitOptions.None);
            List<FaxEntry> importedEntries = new List<FaxEntry>();

            foreach (string entry in entries)
            {
                if (!string.IsNullOrEmpty(entry))
                {
                    // Splits on the first character of Environment.NewLine only. On Windows that
                    // is '\r', so each following line keeps a leading '\n', which the Trim calls
                    // remove.
                    string[] lines = entry.Split(Environment.NewLine[0]);
                    FaxEntry faxEntry = new FaxEntry();
                    //This is name associated with all phone numbers & fax numbers
                    faxEntry.Name = lines[0].Trim();
                    //Find the line with fax number
                    int faxLine = Array.FindIndex(lines, StartsWithFax);
                    if (faxLine == -1)
                    {
                        MessageForm.Show(string.Format(Resources.NoFaxNumbersAssociatedWith, faxEntry),
                            "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);                     
                        return importedEntries;
                    }
                    else
                    {
                        faxEntry.FaxNumber = (lines[faxLine]).Trim().Remove(0,5);
                        importedEntries.Add(faxEntry);
                    }  
                }
            }
            return importedEntries;
        }
        #endregion

        #region UI Event Handler

        /// <summary>
        /// Set helpid to the current tab in the page
        /// </summary>
        private void SwitchFormHelpId()
        {
            // Every tab index, including unknown ones, maps to help id "7", so switching tabs does
            // not change the help topic.
            switch (m_FaxSettingsTabControl.SelectedIndex)
            {
                case 0:
                    HelpId = "7";
                    break;
                case 1:
                    HelpId = "7";
                    break;
                default:
                    HelpId = "7";
                    break;
            }
        }

        /// <summary>
        /// Returns true after showing a message when saving must not go ahead. The checks run in
        /// this order: no printers installed, a different printer selected since load, then the
        /// current printer not Online. Only the first failing check's message appears.
        /// </summary>
        private bool CheckPrinterConnectedStatus()
        {
            if (m_AiOPrinters == null || m_AiOPrinters.InstalledPrinters.Count == 0)
            {
                MessageForm.Show(Resources.ErrorApplyNoPrinter, "<<VELNETOAiOPrinterTools>>", Resources.AiO);
                return true;
            }

            if (!m_IsSamePrinterConnected)
            {
                MessageForm.Show(Resources.ErrorApplyDifferPrinter, "<<VELNETOAiOPrinterTools>>", Resources.AiO);
                return true;
            }

            // A null current printer passes this check.
            if (m_AiOPrinters.CurrentPrinter != null && 
                m_AiOPrinters.CurrentPrinter.ConnectionStatus != Inkjet.Hardware.ConnectionStatus.Online)
            {
                MessageForm.Show(Resources.ErrorApplyDisconnected, "<<VELNETOAiOPrinterTools>>", Resources.AiO);
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Sets quick dial numbers to the applicable buttons on the printer panel
        /// </summary>
        /// <param name="quickDialNumber"></param>
        /// <param name="index"></param>
        /// <param name="isGoya"></param>
        private void SetQuickDialNumber(BRADERIA5000AddrType quickDialNumber, int index, bool isGoya)
        {
            // Skips empty entries, turns the array index into a panel slot number, and adds a row
            // with that quick-dial location.
            if (quickDialNumber.Type == BRADERIA5000AddrTypeEnum.BRADERIA5000_ADDRTYPE_NULL
                        || quickDialNumber.Name == "(null)" || quickDialNumber.Addr == "(null)")
            {
                return;
            }
            
            if (!isGoya) 
            {
                // When not isGoya, indexes 0 to 8 become 1 to 9 and index 9 becomes 0.
                // GetOpalQuickDialButtons reverses this mapping when saving.
                const int quickDialNine = 9;
                index = index == quickDialNine ? 0 : index + 1;
            }
            else
            {
                // When isGoya, every slot number is simply one above its index.
                index++;
            }

            FaxEntry faxEntry = new FaxEntry();
            string[] discardCharacter = { "," };
            faxEntry.Name = quickDialNumber.Name;
            faxEntry.FaxNumber = quickDialNumber.Addr;
            faxEntry.QuickDialLocation = OpalPhonebookEntryForm.GetQuickDialLocation(index.ToString());
            OpalAddEntry(faxEntry);
        }

        /// <summary>
        /// Notifies the user with a tooltip
        /// </summary>
        /// <param name="message"></param>
        /// <param name="point"></param>
        private void NotifyUserWithToolTip(string message, Point point)
        {
            // An empty or null message shows no tooltip.
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            // Coordinates are relative to the form, because the tooltip is shown on the form
            // rather than on the control.
            m_ToolTipForWarning.Show(message, this, point, DurationTimeToolTip);
        }

        /// <summary>
        /// Used to get the point for the tooltip with respect to the control
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private Point GetControlTooltipPoint(Control control)
        {
            // Takes a point 5 pixels right of the control's left edge at its bottom, in the
            // parent's coordinates, and converts it through screen coordinates into form client
            // coordinates. A control at (100, 40) with height 20 gives (105, 60) in its parent.
            Point offsetPoint = new Point(control.Location.X + 5, control.Location.Y + control.Height);
            return PointToClient(control.Parent.PointToScreen(offsetPoint));
        }
        #region Overrided methods
        /// <summary>
        /// On the first entry, or after a failed load, it gets the printers, loads settings, wires
        /// events and navigation, and returns false if the read failed. On later entries it only
        /// re-adds the handlers and recomputes whether the same printer is selected.
        /// </summary>
        public override bool OnFormSwitchingIn()
        {
            // Once the form has loaded, switching back in keeps the user's unsaved edits and
            // does not reread the printer.
            if (m_FormLoaded == true)
            {
                if (m_AiOPrinters != null)
                {
                    // UnSubscribEvents removes this handler on switch-out, so re-adding it here
                    // keeps a single subscription while the form is shown.
                    m_AiOPrinters.CurrentPrinterChanged += Connection_CurrentFamilyPrinterChanged;
                    if (m_AiOPrinters.CurrentPrinter != null && m_LastConnectedPrinter != null)
                        m_IsSamePrinterConnected = m_AiOPrinters.CurrentPrinter.Equals(m_LastConnectedPrinter);
                }
                SubscribEvents();
                return true;
            }
            
            this.Cursor = Cursors.WaitCursor;
            // If the service is missing, m_AiOPrinters stays null and SetupForm's read fails,
            // which marks the load as failed.
            IHardwareManager hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();
            
            if (hardwareManager != null)
            {
                m_AiOPrinters = hardwareManager.AiOPrinters;
                // The handler is removed in both UnSubscribEvents and Dispose. Once the form is
                // loaded, switching back in subscribes it again in the branch above.
                m_AiOPrinters.CurrentPrinterChanged += Connection_CurrentFamilyPrinterChanged;
            }

            // Reset before loading so that a previous failure does not carry over.
            m_ErrorOnGetSettings = false;
            SetupForm();
            SwitchFormHelpId();

            // Added after SetupForm, so filling the combo boxes and up-down controls does not
            // reach these handlers.
            SubscribEvents();

            InitializeNavigateActions();
            
            // A failed load leaves the form unloaded, so the next switch-in tries the full load
            // again.
            m_FormLoaded = !m_ErrorOnGetSettings;
            // The printer just loaded from is the current one, so OK is allowed until the printer
            // changes.
            m_IsSamePrinterConnected = true;
            // No row is selected after loading, so deleting starts disabled.
            this.m_OpalDeleteButton.Enabled = false;
            this.Cursor = Cursors.Arrow;
            // In Task-Specific project, the message "printer is busy.... try again later." pops up after clicking on each button in the Fax Menu
            // To check defect with the UI.
            return !ErrorOnGetSettings;
        }

        /// <summary>
        /// Removes every handler added on switch-in, including the printer-change one, before the
        /// base class runs.
        /// </summary>
        public override bool OnFormSwitchingOut()
        {
            UnSubscribEvents();
            return base.OnFormSwitchingOut();
        }
       
        #region  Subscribe and Unsubscribe Events
        /// <summary>
        /// Must stay paired with UnSubscribEvents, because each switch-in calls this again and
        /// unmatched additions would attach the handlers more than once.
        /// </summary>
        private void SubscribEvents()
        {
            //fax combo box events
            m_FaxModeComboBox.SelectedIndexChanged += new EventHandler<PopupMenuItemEventArgs>(ControlChanged);
            m_SpeedComboBox.SelectedIndexChanged += new EventHandler<PopupMenuItemEventArgs>(ControlChanged);
            m_DialingComboBox.SelectedIndexChanged += new EventHandler<PopupMenuItemEventArgs>(ControlChanged);

            //fax numeric combo botton events
            m_BusyRedialAttemptUpDown.TextChanged += new EventHandler(NumericUpDown_ValueChanged);
            // The designer already wires ValueChanged to the same handler. Both paths end in
            // ControlHasChanged, which only sets a flag, so a second call changes nothing.
            m_RingsToAnswerUpDown.TextChanged += new EventHandler(NumericUpDown_ValueChanged);

            //Restricted Only Digits will be allowed
            m_FaxNumberTextBox.RestrictInput += new EventHandler(m_FaxNumberTextBox_RestrictPasted);
            m_PhoneNumberTextBox.RestrictInput += new EventHandler(m_PhoneNumberTextBox_RestrictPasted);

        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal when they
        /// have the same target and method.
        /// </summary>
        private void UnSubscribEvents()
        {
            //fax combo box events
            m_FaxModeComboBox.SelectedIndexChanged -= new EventHandler<PopupMenuItemEventArgs>(ControlChanged);
            m_SpeedComboBox.SelectedIndexChanged -= new EventHandler<PopupMenuItemEventArgs>(ControlChanged);
            m_DialingComboBox.SelectedIndexChanged -= new EventHandler<PopupMenuItemEventArgs>(ControlChanged);

            //fax numeric combo botton events
            m_BusyRedialAttemptUpDown.TextChanged -= new EventHandler(NumericUpDown_ValueChanged);
            m_RingsToAnswerUpDown.TextChanged -= new EventHandler(NumericUpDown_ValueChanged);

            m_FaxNumberTextBox.RestrictInput -= new EventHandler(m_FaxNumberTextBox_RestrictPasted);
            m_PhoneNumberTextBox.RestrictInput -= new EventHandler(m_PhoneNumberTextBox_RestrictPasted);
            if (m_AiOPrinters != null)
            {
                m_AiOPrinters.CurrentPrinterChanged -= Connection_CurrentFamilyPrinterChanged;
            }
        }
        
        #endregion

        #endregion

        #region LocalMethodHandlers

        /// <summary>
        /// Right now this method is not used. It is disabled in the designer as well.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_PhoneBookListView_ItemDrag(object sender, ItemDragEventArgs e)
        {
        }

        /// <summary>
        /// Accepts a copy whenever the dragged data offers text, and otherwise refuses it. Any
        /// exception is reported through ErrorHandler.
        /// </summary>
        private void m_PhoneBookListView_DragEnter(object sender, DragEventArgs e)
        {
            //Irrespective of whether DND works or not, OS fills the clipboard with data in Text format everytime
            //User performs a Drag event(even not between Fax Phonebook and the WAB).
            try
            {
                string message = string.Format("m_PhoneBookListView_DragEnter:{0},{1},{2}", e, e.Effect, e.Data.GetFormats());                
                LoggerManager.Default.WriteLog(message, LogCategory.Diagnostic, LogCategory.UI, typeof(FaxSettingsForm));
                string[] formats;
                formats = e.Data.GetFormats();
                LoggerManager.Write(formats.ToString(), LogCategory.Trace, LogCategory.UI, this);
                // The actual content is checked only on drop, in AddFromWAB.
                if (e.Data.GetDataPresent(DataFormats.Text))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception exception)
            {
                ErrorHandler.Handle(this, Inkjet.Diagnostics.ErrorCode.DragDropError,
                    Resources.GenericError, exception);
            }
        }

        /// <summary>
        /// Reads the dropped text. Text starting with "FromPhoneBook" is ignored, and anything else
        /// is parsed as address book text.
        /// </summary>
        private void m_PhoneBookListView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // If the data has no text, GetData returns null and ToString throws; the catch
                // below reports it.
                string s = e.Data.GetData(DataFormats.Text).ToString();
                if (s.StartsWith("FromPhoneBook"))
                    return;       
                AddFromWAB(s);
            }
            catch (Exception exception)
            {
                ErrorHandler.Handle(this,
                    Inkjet.Diagnostics.ErrorCode.DragDropProcessingError,
                    Resources.GenericError, exception);
            }
        }

        #endregion

        #region UIHandlers

        /// <summary>
        /// Shared handler for checkboxes, the sender name box and combo boxes. It only flags a
        /// change.
        /// </summary>
        private void ControlChanged(object sender, EventArgs e)
        {
            ControlHasChanged();
        }

        private void m_FaxSettingsTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            SwitchFormHelpId();
        }

        /// <summary>
        /// Notify the user that only digits are allowed in the fax number text box
        /// by showing a tooltip.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_FaxNumberTextBox_RestrictPasted(object sender, EventArgs e)
        {
            // RestrictInput comes from the custom text box when input outside its allow list is
            // blocked. The tooltip appears just below the box.
            NotifyUserWithToolTip(Resources.FaxShallBeNumberWarning, GetControlTooltipPoint(m_FaxNumberTextBox));
        }


        /// <summary>
        /// Notify the user that only digits are allowed in the phone number text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_PhoneNumberTextBox_RestrictPasted(object sender, EventArgs e)
        {
            NotifyUserWithToolTip(Resources.PhoneNumberNumberNumeral, GetControlTooltipPoint(m_PhoneNumberTextBox));
        }

        /// <summary>
        /// Like the fax box, this just flags a change once the form is loaded.
        /// </summary>
        private void m_PhoneNumberTextBox_TextChanged(object sender, EventArgs e)
        {
            ControlHasChanged();
        }

        private void m_FaxNumberTextBox_TextChanged(object sender, EventArgs e)
        {
            ControlHasChanged();
        }

        private void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ControlHasChanged();
        }

        #endregion

        #region Opal Phonebook related methods
        private void m_OpalDeleteButton_Click(object sender, EventArgs e)
        {
            OpalRemoveSelectedItem();
        }

        private void m_PhonebookOpalListView_ClientSizeChanged(object sender, EventArgs e)
        {
            // Splits the width left over after the quick-dial column equally between name and
            // number. A 400-pixel list with a 100-pixel quick-dial column gives 150 pixels each.
            m_OpalNameHeader.Width = (m_OpalPhonebookListView.Width - m_OpalQuickDialHeader.Width)/2;
            m_OpalFaxNumHeader.Width = m_OpalNameHeader.Width;
        }

        private void m_PhonebookOpalListView_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData must equal Delete exactly, so Delete with Shift or Ctrl held does not remove
            // rows.
            if (e.KeyData == Keys.Delete)
            {
                OpalRemoveSelectedItem();
            }
        }
        
        /// <summary>
        /// used to remove items from the phonebook
        /// </summary>
        private void OpalRemoveSelectedItem()
        {
            // Needs a selection and asks for confirmation, then removes the first selected row.
            // Exceptions are logged rather than shown.
            try
            {
                if (m_OpalPhonebookListView.SelectedItems.Count == 0)
                {
                    MessageForm.Show(Resources.NoItemsSelected, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);
                    return;
                }

                FaxEntry fxtItem;
                // Every row added by this form has a FaxEntry Tag, so this cast succeeds for rows
                // created here.
                fxtItem = (FaxEntry)m_OpalPhonebookListView.SelectedItems[0].Tag;
                string o=fxtItem.ToString();
                DialogResult result = MessageForm.Show(Resources.Delete, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.YesNo, Resources.AiO);

                if (result == DialogResult.No)
                {
                    m_OpalPhonebookListView.SelectedItems.Clear();
                    ControlHasChanged();
                    return;
                }

                if (result == DialogResult.Yes)
                {
                    m_OpalPhonebookListView.Items.Remove(m_OpalPhonebookListView.SelectedItems[0]);
                    m_SettingsChanged = true;
                    ControlHasChanged();
                }                                           
                // Clearing the selection before updating the buttons leaves Delete disabled after
                // each removal.
                m_OpalPhonebookListView.SelectedItems.Clear();
                UpdateOpalButtonState();
            }
            catch (Exception e)
            {
                ExceptionEntry ee = new ExceptionEntry(e, string.Empty);
                string exceptionMessage = ExceptionFormatter.FormatMessage(ee);
                LoggerManager.Default.WriteLog(exceptionMessage, LogCategory.Error, LogCategory.All, typeof(FaxSettingsForm));
            }
        }
       
        private void m_OpalPhonebookListView_DoubleClick(object sender, EventArgs e)
        {
            EditOpalPhoneBookItem();
        }

        private void m_OpalPhonebookListView_SelectedIndexChanged(object sender, EventArgs e)
        {
          UpdateOpalButtonState();
        }

        /// <summary>
        /// Get the List of entries already existing in the Phone book
        /// If New is selected we are getting all the entries from the list,
        /// else we are ignoring the current active listview item
        /// </summary>
        /// <param name="isNew"></param>
        /// <returns></returns>
        private List<FaxEntry> GetExsitFaxEntries(bool isNew)
        {
            // Builds entries from each row's displayed text rather than its Tag. The selected row
            // is left out unless isNew is set or nothing is selected, so the edit dialog does not
            // see the entry being edited as a conflict.
            List<FaxEntry> exsitEntries = new List<FaxEntry>();
            //add in the FaxEntrySearchCriteria the entries that exists already
            foreach (ListViewItem item in m_OpalPhonebookListView.Items)
            {
                if (isNew || m_OpalPhonebookListView.SelectedItems.Count == 0 || !item.Equals(m_OpalPhonebookListView.SelectedItems[0]))
                {
                    FaxEntry faxEntry = GetFaxEntryByItem(item);
                    exsitEntries.Add(faxEntry);
                }
            }
            return exsitEntries;
        }

        /// <summary>
        /// If there's no entry associated with the selected item for edit
        /// notify the user and return else go ahead with Editing the items
        /// in the Phonebook
        /// </summary>
        private void EditOpalPhoneBookItem()
        {
            // Editing needs a selected row. Otherwise the user gets a message and nothing happens.
            if (0 == m_OpalPhonebookListView.SelectedItems.Count )
            {
                MessageForm.Show(Resources.NoItemsSelected, "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);
                return;
            }

            bool isNew = false;

            ListViewItem selectedItem = m_OpalPhonebookListView.SelectedItems[0];
            FaxEntry faxEntry = GetFaxEntryByItem(selectedItem);
            // The dialog starts from the row's displayed values and receives the other rows so it
            // can check against them.
            OpalPhonebookEntryForm editForm = new OpalPhonebookEntryForm(Resources.EditEntry, faxEntry, isNew);
            editForm.ExsitFaxEntries = GetExsitFaxEntries(false);
            DialogResult dr;
            dr = Inkjet.Utilities.Window.ShowDialog(editForm);
            if (dr != DialogResult.OK)
            {
                return;
            }
            int itemIndex;
            // The selected row is skipped in this search, so keeping the same name is allowed. A
            // clash with any other row stops the edit with a message.
            if (ExistsInPhoneBook(editForm.FaxEntry.ToString(), out itemIndex))
            {
                MessageForm.Show(string.Format(Resources.FaxEntryAlreadyExists, editForm.FaxEntry) 
                    + Environment.NewLine
                    +Resources.ToEditEntryDoubleClick,
                    "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);
                return;
            }
            
            selectedItem.Text = editForm.FaxEntry.ToString();
            selectedItem.SubItems[1].Text = editForm.FaxEntry.FaxNumber;
            selectedItem.SubItems[2].Text = OpalPhonebookEntryForm.GetQuickDialNumber(editForm.FaxEntry.QuickDialLocation);
            selectedItem.Tag = editForm.FaxEntry;
            // If the edited row now has a slot held by another row, that other row loses it.
            ReplaceQuickDial(selectedItem, isNew);
            // Resorts the list because the edited name may change the row's position.
            m_OpalPhonebookListView.Sort();
            m_SettingsChanged = true;
        }
        
        /// <summary>
        /// Clears the selection first, so the duplicate check in OpalAddEntry compares against
        /// every row and none is skipped.
        /// </summary>
        private void m_OpalAddButton_Click(object sender, EventArgs e)
        {
            if( m_OpalPhonebookListView != null && m_OpalPhonebookListView.SelectedItems.Count > 0)
                m_OpalPhonebookListView.SelectedItems.Clear();
            bool isNew = false;

            OpalPhonebookEntryForm newEntryForm = new OpalPhonebookEntryForm(Resources.AddNewEntry, new FaxEntry(), isNew);
            newEntryForm.ExsitFaxEntries = GetExsitFaxEntries(true);
            DialogResult dr;
            dr = Inkjet.Utilities.Window.ShowDialog(newEntryForm, this);                        
            if (dr == DialogResult.OK)
            {
                OpalAddEntry(newEntryForm.FaxEntry);                
                ControlHasChanged();
            }
        }

        /// <summary>
        /// The shared add path for entries loaded from the printer, quick-dial buttons and the Add
        /// dialog. At exactly MaxFaxEntries rows, or when another row has the same display name, it
        /// shows a message and adds nothing.
        /// </summary>
        private void OpalAddEntry(FaxEntry faxEntry)
        {
            if (m_OpalPhonebookListView.Items.Count == MaxFaxEntries)
            {
                MessageForm.Show(string.Format(Resources.MaxPhoneBookEntries, MaxFaxEntries), "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);
                return;
            }
                        
            int itemIndex;
            if (ExistsInPhoneBook(faxEntry.ToString(), out itemIndex))
            {
                MessageForm.Show(string.Format(Resources.FaxEntryAlreadyExists, faxEntry) + Environment.NewLine +
                    Resources.ToEditEntryDoubleClick,
                    "<<VELNETOAiOPrinterTools>>", MessageBoxButtons.OK, Resources.AiO);
                return;
            }
            // The Faxentry is unique only because of the name, so while displaying both will have same
            // name,just to make them distinguish we cant the name and FaxNumber in the list item

            ListViewItem newListViewItem = new ListViewItem();
            
            newListViewItem.Text = faxEntry.ToString();
            ListViewItem.ListViewSubItem faxNumber = new ListViewItem.ListViewSubItem();
            
            faxNumber.Text = faxEntry.FaxNumber;
            newListViewItem.SubItems.Add(faxNumber);

            ListViewItem.ListViewSubItem quickDialNumber = new ListViewItem.ListViewSubItem();
            // The quick-dial column holds the location's text form. GetOpalQuickDialButtons later
            // parses it back into a slot.
            quickDialNumber.Text = OpalPhonebookEntryForm.GetQuickDialNumber(faxEntry.QuickDialLocation);
            newListViewItem.SubItems.Add(quickDialNumber);
            newListViewItem.Tag = faxEntry;

            m_OpalPhonebookListView.Items.Add(newListViewItem);
            // The new row keeps its slot, and an older row holding the same slot text loses it.
            ReplaceQuickDial(newListViewItem, true);
           
            newListViewItem.EnsureVisible();
            // Set directly. While the form is loading, SetupForm clears it again afterwards.
            m_SettingsChanged = true;
            UpdateOpalButtonState();
        }

        /// <summary>
        /// Parses each row's quick-dial text into a slot number and maps it back to an array index.
        /// When not isGoya, "1" becomes 0, "5" becomes 4 and "0" becomes 9; when isGoya, "1"
        /// becomes 0. Text that does not parse, including an empty string, is logged and leaves
        /// 100.
        /// </summary>
        private void GetOpalQuickDialButtons(BRADERIA5000AddrType[] quickDialButtons, bool isGoya)
        {
            foreach (ListViewItem item in m_OpalPhonebookListView.Items)
            {
                string name = item.Text;
                string faxNumber = item.SubItems[1].Text;
                string quickDial = item.SubItems[2].Text;
                int quickDialLocation = 100;
                try
                {
                    quickDialLocation = Int32.Parse(quickDial);
                    if (!isGoya)
                    {
                        const int quickDialNine = 9;
                        quickDialLocation = quickDialLocation == 0 ? quickDialNine : quickDialLocation - 1;
                    }
                    else
                    {
                        quickDialLocation--;            
                    }
                }
                catch (Exception ee)
                {
                    LoggerManager.Write(ee, LogCategory.Trace, this);
                }
                // Only indexes 0 to 9 are stored, so the 100 left by a failed parse is dropped. If
                // two rows map to the same index, the later row wins.
                if (quickDialLocation >= 0 && quickDialLocation <= 9)
                {
                    quickDialButtons[quickDialLocation] = GetOpalQuickDialButton(name, faxNumber);
                }
            }
        }

        /// <summary>
        /// Trims the name and cuts the name and number to ComSDK's maximum lengths. The number is
        /// cut but not trimmed.
        /// </summary>
        private BRADERIA5000AddrType GetOpalQuickDialButton(string name, string faxNumber)
        {
            BRADERIA5000AddrType quickDialButton = new BRADERIA5000AddrType();

            name = name.Trim();
            if (name.Length > ComSDK.BRADERIA5000_MAX_NAME_LENGTH)
            {
                name = name.Substring(0, (int)ComSDK.BRADERIA5000_MAX_NAME_LENGTH);
            }
            quickDialButton.Name = name;

            string number = faxNumber;
            if (number.Length > ComSDK.BRADERIA5000_MAX_PHONE_NUMBER_LENGTH)
            {
                number = number.Substring(0, (int)ComSDK.BRADERIA5000_MAX_PHONE_NUMBER_LENGTH);
            } 
            quickDialButton.Addr = number;
                    
            return quickDialButton;
        }

        /// <summary>
        /// This method is used to retrieve tFax Entry for a particular list item which is present in the PhoneBook
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private FaxEntry GetFaxEntryByItem(ListViewItem item)
        {
            // Built from the row's displayed text, so Name is the text that OpalAddEntry set from
            // the entry's ToString(), not the original Name.
            return new FaxEntry
            {
                Name = item.Text,
                FaxNumber = item.SubItems[1].Text,
                QuickDialLocation = OpalPhonebookEntryForm.GetQuickDialLocation(item.SubItems[2].Text)
            };
        }

        /// <summary>
        /// (1)If a same Quick Dial number is in another entry, the entry with
        /// same quick dial number is cleared. 
        /// </summary>
        private void ReplaceQuickDial(ListViewItem listViewItem, bool isNew)
        {            
            //Iterate through all the items
            foreach (ListViewItem item in m_OpalPhonebookListView.Items)
            {
                //If the item is not the item we are dealing with
                if (!item.Equals(listViewItem))
                {
                    //If there's another item with the same Quick Dial number as our item's unset it
                    if (item.SubItems[2].Text.Equals(listViewItem.SubItems[2].Text))
                    {
                        // Only the first other row with matching text is cleared, then the loop
                        // stops. With rows X "3" and Y "", a new row Z "3" clears X to "".
                        item.SubItems[2].Text = string.Empty;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Add stays enabled below MaxFaxEntries rows. Delete needs both rows and a selection.
        /// </summary>
        private void UpdateOpalButtonState()
        {
            if (m_OpalPhonebookListView.Items != null)
            {
                m_OpalAddButton.Enabled = (m_OpalPhonebookListView.Items.Count < MaxFaxEntries);
                m_OpalDeleteButton.Enabled = (m_OpalPhonebookListView.Items.Count > 0 && m_OpalPhonebookListView.SelectedItems.Count > 0);
            }
        }

        private void m_PhoneBookImportButton_Click_1(object sender, EventArgs e)
        {
            OpenWAB();
        }

        #endregion

        // In Task-Specific project, the message "printer is busy.... try again later." pops up after clicking on each button in the Fax Menu
        // To check defect with the UI.
        // following code added to return settings: if Error has been triggered by last query
        #region "Return error - if generated"
        public bool ErrorOnGetSettings
        {
            // The value of the most recent load attempt, read by OnFormSwitchingIn's return and by
            // callers.
            get { return m_ErrorOnGetSettings; }
        }
        public System.Exception SettingsException
        {
            // Non-null only after a failed load, and holds the exception caught in SetupForm.
            get { return m_SettingsException; }
        }
        #endregion
    }
}
