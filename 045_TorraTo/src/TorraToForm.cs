/*
 * Runs a firmware update window as a set of pages on one tab control, driven by events from a
 * FlashManager that may arrive on worker threads. Progress, status and error handlers move onto
 * the UI thread before touching controls, then switch pages: status, printer list, confirmation,
 * completion or error. In auto-update mode the window shows remind-later and never-remind buttons,
 * and uses the saved LastUpdateType, LastRemindTime and NeverRemindUpdate settings to exit early
 * or to drop printers whose latest version was dismissed. Silent start keeps the window minimized
 * and off the taskbar until the user is needed; otherwise the run shuts down. The first error
 * shown latches, and every exit goes through Shutdown, which detaches the handlers before stopping
 * the manager.
 */
using CommonControls.Button;
using CommonControls.ListView;
using CommonControls.Utility;
using Inkjet.Automation.LaunchUpdator;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Utilities;
using TorraTo.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TorraTo
{
    /// <summary>
    /// Firmware update window built on BlackFadeForm; IsAutoUpdate must be set after construction
    /// and before Load, because StartUp reads it.
    /// </summary>
    [DesignerCategory("form")]
    public class TorraToForm : CommonControls.Forms.BlackFadeForm
    {
        /// <summary>
        /// Parameterless delegate used to BeginInvoke the step methods (ConfirmUpdate,
        /// UpgradeComplete, StepToFirmwareNotAvailable) back onto the UI thread.
        /// </summary>
        public delegate void TaskCompleteEventHandler();
        /// <summary>
        /// Set to true by the first error handled on the UI thread; after that both error handlers
        /// return at once, so only the first error reaches the error page. Nothing in this class
        /// clears it.
        /// </summary>
        private bool m_ErrorExists = false;
        /// <summary>
        /// Changed only by SetSemiSilentMode. While true, errors and "nothing to do" outcomes call
        /// Shutdown instead of showing a page.
        /// </summary>
        private bool m_SilentStart = false;

        /// <summary>
        /// Same signature as the FlashManager error event, so one delegate type serves m_Error and
        /// the re-posting of both error handlers.
        /// </summary>
        public delegate void ErrorEventHandler(string message, ErrorType errortype, ErrorCode errorCode);
        /// <summary>
        /// ErrorHandler is attached in StartUp and removed again in Shutdown.
        /// </summary>
        private event ErrorEventHandler m_Error;
       
        /// <summary>
        /// Created in InitializeFlashManager; supplies the printer list, the selected printer's
        /// details and all progress, status, error and download events.
        /// </summary>
        private FlashManager m_FlashManager;
        /// <summary>
        /// Non-null only between DownloadStart and DownloadFinished; download progress is forwarded
        /// only while it exists.
        /// </summary>
        private WebDownloadForm m_WebDownloadForm;
        private FirmwareRleaseNoteForm m_FirmwareRleaseNoteForm;

        public delegate void StatusChangeEventHandler(string message);
        public string CurrentPrint { get; set; }
        /// <summary>
        /// Read from settings only in auto-update mode (CheckLastUpdateOption);
        /// GetToBeUpdatePrinterInfos filters printers only when it is Never.
        /// </summary>
        private AutoUpdateType m_LastUpdateType;
        /// <summary>
        /// One shared timer that SetSemiSilentMode starts with a 20 ms interval; its Tick handler
        /// stops it after one pass.
        /// </summary>
        private Timer delayTimer = new Timer();
        /// <summary>
        /// The ignore map and error URL are initialized before InitializeComponent, the
        /// FlashManager is created and subscribed here, and it is started later by StartUp from
        /// Load. IsAutoUpdate starts false, which means normal, non-auto mode.
        /// </summary>
        public TorraToForm()
        {
            m_ErrorURL = string.Empty;
            m_IgnoreModelVersionMap = new Dictionary<string, string>();
            InitializeComponent();
            
            // The columns are added after InitializeComponent because that is where columnHeader1
            // and columnHeader2 are created.
            m_selectPrinterListview.Columns.AddRange(new CustomColumn[] { columnHeader1, columnHeader2 });
            InitializeFlashManager();         
            IsAutoUpdate = false;
            this.Icon = Resources.AiO;
        }

        /// <summary>
        /// Read-only view of the latch; both error handlers test it before marshaling and again on
        /// the UI thread.
        /// </summary>
        public bool ErrorExists
        {
            get {
                return m_ErrorExists;                
            }
        }

        /// <summary>
        /// Subscribes five FlashManager events; Shutdown removes the same five, so any event added
        /// here needs a matching removal there.
        /// </summary>
        private void InitializeFlashManager()
        {
            m_FlashManager = new FlashManager();
            m_FlashManager.EventTaskProgressChanged += new TaskProgressEventHandler(m_FlashManager_TaskProgressChange);            
            m_FlashManager.EventErrorOccur += new TorraTo.ErrorEventHandler(m_FlashManager_EventErrorOccur);
            m_FlashManager.EventStatusChanged += new TorraTo.StatusChangeEventHandler(m_FlashManager_StatusChanged);
            m_FlashManager.EventOperationProgress += new OperationProgressEventHandler(m_FlashManager_OperationProgress);
            m_FlashManager.EventDownloadProgress += new DownloadProgressEvnetHandler(m_FlashManager_EventDownloadProgress);
        }

        /// <summary>
        /// CheckLastUpdateOption runs first because it may call Application.Exit or fill the ignore
        /// map before any printer list exists. Then the status page is shown, ErrorHandler is
        /// attached, and FlashManager.StartUp begins the work that later reports INITIALIZED.
        /// </summary>
        private void StartUp()
        {
            CheckLastUpdateOption();
            m_tabControl.SelectedIndex = 0;
            m_Error += new ErrorEventHandler(ErrorHandler);           
            m_FlashManager.StartUp();
        }

        /// <summary>
        /// In normal mode, shows Cancel and hides both remind buttons. In auto mode it does the
        /// reverse, then applies the saved choice. Now continues with no checks. Tomorrow exits if
        /// under 1 day has passed, and OneWeek if under 7 days (for example, 3 days after "remind
        /// in a week" gives TotalDays 3 &lt; 7, so exit). Never loads the ignore map.
        /// </summary>
        private void CheckLastUpdateOption()
        {
            if (!IsAutoUpdate)
            {
                LoggerManager.Write("Set remind buttons visiable to false, the form shall in normal state.", LogLevel.Debug, LogCategory.UI, this);
                m_NeverRemindButton.Visible = false;
                m_RemindAWeekButton.Visible = false;
                m_SelectCancenButton.Visible = true;
                return;
            }

            LoggerManager.Write("Set remind buttons visiable to true, the form shall in auto update state.", LogLevel.Debug, LogCategory.UI, this);
            m_NeverRemindButton.Visible = true;
            m_RemindAWeekButton.Visible = true;
            m_SelectCancenButton.Visible = false;
            // The setting is stored as an int; a value matching no enum case falls to the default
            // branch and continues like Now.
            m_LastUpdateType = (AutoUpdateType)Settings.Default.LastUpdateType;
            LoggerManager.Write("Last set auto update type is:" + m_LastUpdateType, LogLevel.Debug, LogCategory.ApplicationStatistics, this);
            if (m_LastUpdateType == AutoUpdateType.Now)
                return;

            // Uses local time. If the saved time is later than now, the interval is negative, so
            // both the 1-day and 7-day tests pass and the application exits.
            DateTime lastRemindTime = Settings.Default.LastRemindTime;
            TimeSpan interval = DateTime.Now - lastRemindTime;
            switch (m_LastUpdateType)
            {
                case AutoUpdateType.Tomorrow:
                    if (interval.TotalDays < 1)
                    {
                        Application.Exit();
                        return;
                    }
                    break;
                case AutoUpdateType.OneWeek:
                    if (interval.TotalDays < 7)
                    {
                        Application.Exit();
                        return;
                    }
                    break;
                case AutoUpdateType.Never:
                    foreach (string item in Settings.Default.NeverRemindUpdate)
                    {
                        // Entries are "version#model", as written by m_NeverRemindButton_Click.
                        // For example, "2.5#ModelX" gives map["ModelX"] = "2.5". Entries without
                        // '#' are skipped, fields after the second are ignored, and a repeated
                        // model keeps its last version.
                        string[] infos = item.Split('#');
                        if (infos.Length > 1)
                            m_IgnoreModelVersionMap[infos[1]] = infos[0];
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides the window, shows the Closing status and repaints at once so the text is drawn
        /// before the slower manager shutdown. Handlers are detached before ShutDown, so events
        /// raised while the manager stops no longer reach this form. Every button, error path and
        /// FormClosing funnels here.
        /// </summary>
        private void Shutdown()
        {
            Hide();
            Cursor = Cursors.WaitCursor;
            m_tabControl.SelectedIndex = 0;
            m_StatusLabel.Text = Properties.Resources.Closing;
            m_WarningLabel.Hide();
            this.Refresh();

            // Removing with a new delegate instance works because delegates compare equal when
            // target and method match.
            m_Error -= new ErrorEventHandler(ErrorHandler);
            m_FlashManager.EventTaskProgressChanged -= new TaskProgressEventHandler(m_FlashManager_TaskProgressChange);
            m_FlashManager.EventStatusChanged -= m_FlashManager_StatusChanged;
            m_FlashManager.EventErrorOccur -= m_FlashManager_EventErrorOccur;
            m_FlashManager.EventOperationProgress -= m_FlashManager_OperationProgress;
            m_FlashManager.EventDownloadProgress -= m_FlashManager_EventDownloadProgress;
            m_FlashManager.ShutDown();

            Application.Exit();
        }

        /// <summary>
        /// Runs on INITIALIZED, on the UI thread. Adds only printers with HasUpdate to the list. If
        /// any remain, it shows the list page; in silent start it first waits for AutomaticUpdate
        /// and shuts down unless a prompt is needed. If none remain, silent start shuts down and
        /// normal mode shows the not-available page. Exceptions are only logged.
        /// </summary>
        private void StepToSelectPrinter()
        {
            try
            {
                List<PrinterFWInfos> toBeUpdateInfo = GetToBeUpdatePrinterInfos();
                foreach (PrinterFWInfos item in toBeUpdateInfo)
                {
                    if (item.HasUpdate)
                    {
                        ListViewItem lvi = m_selectPrinterListview.Items.Add(item.PrinterName);
                        // The Tag holds the PrinterFWInfos; selection handling, Next, FlashStart
                        // and never-remind all cast it back from here.
                        lvi.Tag = item;
                        lvi.SubItems.Add(item.IsUSB ? Properties.Resources.USB : Properties.Resources.Network);
                    }
                }
                if (m_selectPrinterListview.Items.Count > 0)
                {
                    m_tabControl.SelectedIndex = 1;
                    if (m_SilentStart)
                    {
                        // Blocks this thread until WaitOne returns; NeedToPrompt is read only
                        // afterwards. The caller reached here through a synchronous Invoke, so the
                        // FlashManager thread that raised INITIALIZED waits too.
                        AutomaticUpdate.Instance.WaitOne();
                        bool needToPrompt = AutomaticUpdate.Instance.NeedToPrompt;
                        if (!needToPrompt)
                        {
                            Shutdown();
                            return;
                        }
                    }
                    // Leaving silent mode here makes the window visible, raised and in the taskbar
                    // before the user picks a printer.
                    SetSemiSilentMode(false);

                    //attempt to select the current printer if it is in the list
                    ListViewItem item = m_selectPrinterListview.FindItemWithText(m_FlashManager.CurrentPrinterName);
                    // If the current printer is not listed, the first row is selected instead.
                    // Either way a selection exists, and SelectedIndexChanged then decides whether
                    // Next is enabled.
                    if (item != null)
                    {
                        m_selectPrinterListview.Items[item.Index].Selected = true;
                    }
                    else if (m_selectPrinterListview.Items.Count != 0)
                    {
                        m_selectPrinterListview.Items[0].Selected = true;
                    }
                }
                else
                {
                    if (m_SilentStart)
                    {
                        Shutdown();
                    }
                    else
                    {
                        LoggerManager.Default.WriteLog("No updates available.", LogLevel.Debug, LogCategory.UI, this);
                        TaskProgressChange(TaskProgress.UPDATE_NOTAVAILABLE);
                    }
                }                
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Debug, this);
            }
        }

        /// <summary>
        /// Reached on FLASH_NEED_CONFIRM. In silent start, a selected printer with no update ends
        /// the run; one with an update brings the window up. Versions use the custom format
        /// "##.000000" on a numeric value: 1.5 gives "1.500000", 12.25 gives "12.250000", and 0.5
        /// gives ".500000" because '#' drops a leading zero.
        /// </summary>
        private void ConfirmUpdate()
        {
            StatusChanged(Properties.Resources.ConnectedToPrinter);
            if (InvokeRequired)
            {
                BeginInvoke(new TaskCompleteEventHandler(ConfirmUpdate));
                return;
            }

            if (m_SilentStart)
            {
                if (m_FlashManager.CurrentSelectedPrinterInfos.HasUpdate)
                {
                    SetSemiSilentMode(false);
                }
                else
                {
                    Shutdown();
                    return;
                }               
            }
            m_confirmUpdateInfo.Text = string.Format(Properties.Resources.UpdateBegin, m_FlashManager.CurrentSelectedPrinterInfos.PrinterName);

            m_confirmUpdateCurrentFirmwareVersion.Text = m_FlashManager.CurrentSelectedPrinterInfos.PaddedVersion.ToString("##.000000");

            m_confirmUpdateLatestFirmwareVersion.Text = m_FlashManager.CurrentSelectedPrinterInfos.LatestWebVersion.ToString("##.000000");
            // The confirmation page; the close button is enabled again so the user can back out
            // before flashing.
            m_tabControl.SelectedIndex = 2;
            WinMenuUtility.EnableCloseMenuButton(this);
        }

        /// <summary>
        /// The bool passed to WebDownloadForm is the negation of silent start. Localization runs
        /// before Show so the form never appears untranslated. This window is hidden while the
        /// download form is shown, then the download form is moved to sit centred over it and the
        /// status page is selected behind it.
        /// </summary>
        private void DownloadStart()
        {
            m_WebDownloadForm = new WebDownloadForm(!m_SilentStart);
            Inkjet.Localization.UILocalizationService.Instance.Localize(m_WebDownloadForm);
            if (m_SilentStart)
            {
                m_WebDownloadForm.StartPosition = FormStartPosition.CenterScreen;
            }
            Visible = false;
            m_WebDownloadForm.Show();
            BackupMainToDownloadForm();
            m_tabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Does nothing when no download form exists, which lets the error and not-available paths
        /// call it unconditionally. Otherwise it closes that form and makes this window visible
        /// again.
        /// </summary>
        private void DownloadFinished()
        {
            if (m_WebDownloadForm != null)
            {
                m_WebDownloadForm.Close();
                m_WebDownloadForm = null;
                BackupDownloadToMainForm();
                Visible = true;
            }
        }

        /// <summary>
        /// Reached on FLASH_COMPLETE, possibly from a worker thread, so it re-posts itself. It then
        /// shows the completion page and re-enables closing.
        /// </summary>
        private void UpgradeComplete()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new TaskCompleteEventHandler(UpgradeComplete));
                return;
            }
            LoggerManager.Default.WriteLog("Upgrade Complete", LogLevel.Debug, LogCategory.ApplicationStatistics, null);
            m_StatusLabel.Text = Properties.Resources.FirmwareUpgradeComplete;
            m_tabControl.SelectedIndex = 3;
            WinMenuUtility.EnableCloseMenuButton(this);
        }

        /// <summary>
        /// Centres the download form on this form's centre. For example, this form at (100,100)
        /// sized 400x300 has centre (300,250), so a 200x100 download form goes to (200,200).
        /// </summary>
        private void BackupMainToDownloadForm()
        {
            Point mainCenter = this.Location;
            mainCenter = new Point(mainCenter.X + this.Width / 2, this.Location.Y + this.Height / 2);
            if (m_WebDownloadForm != null)
            {
                m_WebDownloadForm.Location = new Point(mainCenter.X - m_WebDownloadForm.Width / 2, mainCenter.Y - m_WebDownloadForm.Height / 2);
            }
        }

        /// <summary>
        /// Inverse of BackupMainToDownloadForm: moves this form so its centre matches the download
        /// form's centre.
        /// </summary>
        private void BackupDownloadToMainForm()
        {
            if (m_WebDownloadForm != null)
            {
                Point downloadCenter = m_WebDownloadForm.Location;
                downloadCenter = new Point(downloadCenter.X + m_WebDownloadForm.Width / 2, m_WebDownloadForm.Location.Y + m_WebDownloadForm.Height / 2);
                this.Location = new Point(downloadCenter.X - this.Width / 2, downloadCenter.Y - this.Height / 2);
            }
        }

        /// <summary>
        /// Filters only in auto mode with a Never choice. A printer is dropped when its model is in
        /// the ignore map with a version string equal to LatestWebVersion.ToString(). With
        /// map["ModelX"] = "2.5", latest 2.5 is dropped and latest 2.6 is kept, so a newer release
        /// prompts again. In all other cases every printer is copied; the HasUpdate check happens
        /// in StepToSelectPrinter.
        /// </summary>
        private List<PrinterFWInfos> GetToBeUpdatePrinterInfos()
        {
            ICollection<PrinterFWInfos> before = m_FlashManager.PrinterFWInfos;
            List<PrinterFWInfos> after = new List<PrinterFWInfos>();
            if (IsAutoUpdate && m_LastUpdateType == AutoUpdateType.Never)
            {
                foreach (PrinterFWInfos item in before)
                {
                    if (m_IgnoreModelVersionMap.ContainsKey(item.ModelName))
                    {
                        // The stored version came from string.Format("{0}") and this side uses
                        // ToString(); both use the current culture, which is why the two strings
                        // can match.
                        if (m_IgnoreModelVersionMap[item.ModelName] == item.LatestWebVersion.ToString())
                        {
                            continue;
                        }
                    }
                    after.Add(item);
                }
            }
            else
            {
                after.AddRange(before);
            }
            return after;
        }

        /// <summary>
        /// Reuses the completion page with the no-update text and an Exit caption, and closes any
        /// open download form.
        /// </summary>
        private void StepToFirmwareNotAvailable()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new TaskCompleteEventHandler(StepToFirmwareNotAvailable));
                return;
            }
            m_upgradeCompleteInfo.Text = Properties.Resources.NoUpdateAvailable;
            m_upgradeCompleteOK.Text = Properties.Resources.Exit;
            m_tabControl.SelectedIndex = 3;
            DownloadFinished();
        }

        /// <summary>
        /// Closing is disabled while flashing; ConfirmUpdate and UpgradeComplete turn it back on.
        /// </summary>
        private void StepToFlashing()
        {
            WinMenuUtility.DisableCloseMenuButton(this);
        }

        private void TorraTo_Load(object sender, EventArgs e)
        {
            // Mono raises Load again on each new handle (SetSemiSilentMode's ShowInTaskbar makes
            // one); the updater starts once, as on Windows.
            Load -= TorraTo_Load;
            StartUp();
        }

        private void TorraTo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window goes through the same shutdown path as the buttons do. Mono's
            // Application.Exit (which Shutdown calls) raises FormClosing again where .NET ignores
            // the nested call; the handler runs once, or the two recurse until the stack overflows.
            FormClosing -= TorraTo_FormClosing;
            Shutdown();
        }

        /// <summary>
        /// Handler attached to m_Error. The re-posted call runs the ErrorExists check again on the
        /// UI thread, so a second error queued before the first is shown still returns early.
        /// VERIFY_FAILED and DEVICE_MONITOR messages get the Error heading. Any exception here is
        /// logged and ends the application.
        /// </summary>
        private void ErrorHandler(string message, ErrorType errortype, ErrorCode errorCode)
        {
            try
            {
                if (ErrorExists)
                {
                    LoggerManager.Write("ErrorHandler just return in Line 1077",LogLevel.Debug,LogCategory.UI,this);
                    return;
                }
                if (InvokeRequired)
                {                    
                    BeginInvoke(new ErrorEventHandler(ErrorHandler), new object[] { message, errortype,errorCode });
                }
                else
                {
                    m_ErrorExists = true;
                    LoggerManager.Default.WriteLog(message, LogLevel.Debug, LogCategory.ApplicationStatistics, null);
                    if (!m_SilentStart)
                    {
                        string displayInfo = message;
                        if (errortype == ErrorType.VERIFY_FAILED || errortype == ErrorType.DEVICE_MONITOR)
                        {
                            displayInfo = Properties.Resources.Error + "\n\n" + displayInfo;
                        }
                        m_tabControl.SelectedIndex = 4;
                        m_infoTabInfo.Text = displayInfo;
                        m_ErrorURL = ErrorManager.Default.GetErrorURL((int)errorCode);
                        string errorCodeStr = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
                        // The label's current text is used as the format string, so its
                        // placeholder is filled only once; the error latch keeps this to one error
                        // per run.
                        m_ErrorCodeLabel.Text = string.Format(m_ErrorCodeLabel.Text, errorCodeStr);
                        SetErrorCodeLinkCenter();
                    }
                    else
                    {
                        Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteLog(ex.ToString(), LogLevel.Debug, LogCategory.None, null);
                Application.Exit();
            }
        }
        
        /// <summary>
        /// Repeats the raise-and-focus steps once the window has settled after leaving silent mode,
        /// then stops the timer so it fires once per Start.
        /// </summary>
        private void delayTimer_Tick(object sender, EventArgs e)
        {
            this.TopLevel = true;
            this.TopMost = true;
            this.BringToFront();
            this.Activate();
            this.Focus();
            delayTimer.Stop();
        }

        /// <summary>
        /// true: marks silent start, takes the window out of the taskbar and minimizes it. false:
        /// restores it, shows it in the taskbar, makes it topmost and focused now, then schedules
        /// one more raise 20 ms later through delayTimer.
        /// </summary>
        public void SetSemiSilentMode(bool enabled)
        {
            if (enabled)
            {
                m_SilentStart = true;
                ShowInTaskbar = false;
                WindowState = FormWindowState.Minimized;
            }
            else
            {
                m_SilentStart = false;
                StartPosition = FormStartPosition.CenterParent;
                WindowState = FormWindowState.Normal;
                ShowInTaskbar = true;
                this.TopLevel = true;
                this.TopMost = true;
                this.BringToFront();
                this.Activate();
                this.Focus();
                delayTimer.Interval = 20;
                delayTimer.Tick += delayTimer_Tick;
                delayTimer.Start();
            }
        }

        /// <summary>
        /// Chooses between auto-update and normal mode; CheckLastUpdateOption and
        /// GetToBeUpdatePrinterInfos read it.
        /// </summary>
        public bool IsAutoUpdate { get; set; }

        /// <summary>
        /// Returns to the status page with closing disabled. Printers that support it are updated
        /// directly by name; others are switched into upgrade mode. Later steps arrive as
        /// FlashManager events.
        /// </summary>
        private void m_confirmUpdateOK_Click(object sender, EventArgs e)
        {
            m_tabControl.SelectedIndex = 0;
            WinMenuUtility.DisableCloseMenuButton(this);
            if (m_FlashManager.CurrentSelectedPrinterInfos.SupportDirectFWUpdate)
            {
                m_FlashManager.UpgradeFW(m_FlashManager.CurrentSelectedPrinterInfos.PrinterName);
            }
            else
            {
                m_FlashManager.EnterUpgradeMode();
            }
        }

        private void m_confirmUpdateCancel_Click(object sender, EventArgs e)
        {
            Shutdown();
        }

        /// <summary>
        /// Relies on a selected row; SelectedIndexChanged leaves Next disabled without one. When
        /// the release notes can be shown, this window hides and waits for the note form's Next,
        /// Cancel or Close event. Otherwise flashing starts at once.
        /// </summary>
        private void m_SelectNextButton_Click(object sender, EventArgs e)
        {
            PrinterFWInfos item = (PrinterFWInfos)m_selectPrinterListview.SelectedItems[0].Tag;
            bool displayReleaseNote = false;
            if (item.HasReleaseNotes)
            {
                string rnNote = item.LatestWebVersionInfo.NOTES;
                FirmwareRleaseNoteForm frm = new FirmwareRleaseNoteForm(item.ModelName, item.LatestWebVersionInfo.FW_VERSION);
                if (!frm.CanDisplayReleaseNote(rnNote))
                {
                    displayReleaseNote = false;
                }
                else
                {
                    RegisterReleaseNoteForm(frm);
                    displayReleaseNote = true;
                    frm.DisplayReleaseNote(rnNote);
                    Visible = false;
                }
            }
            if (!displayReleaseNote)
            {
                FlashStart();
            }
        }

        /// <summary>
        /// Pairs with UnRegisterReleaseNoteForm, which removes the same three handlers and closes
        /// the form.
        /// </summary>
        private void RegisterReleaseNoteForm(FirmwareRleaseNoteForm frm)
        {
            frm.NextEventHandler += new FirmwareRleaseNoteForm.ReleaseNotesFromNext(Next2DisplayReleaseNote);
            frm.CancelEventHandler += new FirmwareRleaseNoteForm.ReleaseNotesFromCancel(Cancel2DisplayReleaseNote);
            frm.CloseEventHandler += new FirmwareRleaseNoteForm.ReleaseNotesFromClose(Close2DisplayReleaseNote);
        }

        private void UnRegisterReleaseNoteForm(FirmwareRleaseNoteForm frm)
        {
            frm.NextEventHandler -= new FirmwareRleaseNoteForm.ReleaseNotesFromNext(Next2DisplayReleaseNote);
            frm.CancelEventHandler -= new FirmwareRleaseNoteForm.ReleaseNotesFromCancel(Cancel2DisplayReleaseNote);
            frm.CloseEventHandler -= new FirmwareRleaseNoteForm.ReleaseNotesFromClose(Close2DisplayReleaseNote);
            frm.Close();
        }


        /// <summary>
        /// Cancel brings this window back and disposes of the note form; the user stays on the
        /// printer list.
        /// </summary>
        private void Cancel2DisplayReleaseNote(Object obj)
        {
            Visible = true;
            UnRegisterReleaseNoteForm(obj as FirmwareRleaseNoteForm);
        }

        /// <summary>
        /// Close only brings this window back; the note form's handlers stay attached.
        /// </summary>
        private void Close2DisplayReleaseNote(Object obj)
        {
            Visible = true;
        }

        /// <summary>
        /// Closes the note form first, then starts flashing with the row still selected in the
        /// list.
        /// </summary>
        private void Next2DisplayReleaseNote(Object obj)
        {
            UnRegisterReleaseNoteForm(obj as FirmwareRleaseNoteForm);
            FlashStart();
        }

        /// <summary>
        /// Saves Now as the last update type before flashing, so a later auto run skips the
        /// remind-date checks. It reads the selected row again, so a row must still be selected.
        /// </summary>
        private void FlashStart()
        {
            PrinterFWInfos item = (PrinterFWInfos)m_selectPrinterListview.SelectedItems[0].Tag;

            Settings.Default.LastUpdateType = (int)AutoUpdateType.Now;
            Settings.Default.Save();
            m_FlashManager.FlashPrinterStart(item.PrinterName);
        }

        private void m_SelectCancenButton_Click(object sender, EventArgs e)
        {
            Shutdown();
        }

        /// <summary>
        /// USB printers can always go Next. Network printers can only when they support direct
        /// update; otherwise Next is disabled and m_selectPrinterInfo2 is shown. With no selection,
        /// which also happens briefly while the selection moves, Next is disabled.
        /// </summary>
        private void m_selectPrinterListview_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_selectPrinterListview.SelectedItems.Count > 0)
            {
                PrinterFWInfos item = (PrinterFWInfos)m_selectPrinterListview.SelectedItems[0].Tag;

                if (item.IsUSB)
                {
                    m_SelectNextButton.Enabled = true;
                    m_selectPrinterInfo2.Visible = false;
                }
                else
                {
                    if (item.SupportDirectFWUpdate)
                    {
                        m_SelectNextButton.Enabled = true;
                        m_selectPrinterInfo2.Visible = false;
                    }
                    else
                    {
                        m_SelectNextButton.Enabled = false;
                        m_selectPrinterInfo2.Visible = true;
                    }
                }
            }
            else
            {
                m_SelectNextButton.Enabled = false;
            }
        }

        private void m_upgradeCompleteOK_Click(object sender, EventArgs e)
        {
            Shutdown();
        }

        private void m_infoTabOK_Click(object sender, EventArgs e)
        {
            Shutdown();
        }

        /// <summary>
        /// The second column takes the remaining width; for a 300-pixel display area and a
        /// 120-pixel first column it becomes 180.
        /// </summary>
        private void m_selectPrinterListview_ClientSizeChanged(object sender, EventArgs e)
        {
            columnHeader2.Width = m_selectPrinterListview.DisplayRectangle.Width - columnHeader1.Width;
        }

        /// <summary>
        /// The URL is set only by the error handlers; with none set, the click does nothing. A
        /// failure to open it is only logged.
        /// </summary>
        private void m_ErrorLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (string.IsNullOrEmpty(m_ErrorURL))
            {
                return;
            }
            try
            {
                WebUtility.OpenURL(m_ErrorURL);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Debug, this);
            }
        }

        /// <summary>
        /// Stores OneWeek with the current time, so a later auto run within 7 days exits in
        /// CheckLastUpdateOption. The launcher is told before shutdown.
        /// </summary>
        private void m_RemindAWeekButton_Click(object sender, EventArgs e)
        {
            Settings.Default.LastUpdateType = (int)AutoUpdateType.OneWeek;
            Settings.Default.LastRemindTime = DateTime.Now;
            Settings.Default.Save();

            LaunchFWUpdator.RemindMeLater();
            Shutdown();
        }

        /// <summary>
        /// Replaces the saved list with one "version#model" entry per listed printer; only printers
        /// with updates are listed. A later auto run then hides a printer only while its latest
        /// version is unchanged.
        /// </summary>
        private void m_NeverRemindButton_Click(object sender, EventArgs e)
        {
            Settings.Default.LastUpdateType = (int)AutoUpdateType.Never;
            Settings.Default.NeverRemindUpdate.Clear();
            foreach (ListViewItem item in m_selectPrinterListview.Items)
            {
                PrinterFWInfos info = item.Tag as PrinterFWInfos;
                if (info == null)
                {
                    LoggerManager.Write("The tag of item listed in the PrinterSelectTab should be a PrinterFWInfos", LogLevel.Debug, LogCategory.General, this);
                    continue;
                }
                string printer = string.Format("{0}#{1}",info.LatestWebVersion,info.ModelName);
                Settings.Default.NeverRemindUpdate.Add(printer);
            }

            // Mono saves a collection setting only when it is assigned (.NET also saves one changed in place).
            Settings.Default.NeverRemindUpdate = Settings.Default.NeverRemindUpdate;
            Settings.Default.Save();
            Shutdown();
        }

        /// <summary>
        /// Paints a vertical gradient from (104,104,102) to (26,26,26). The blend reaches the dark
        /// colour at 28% of the height and stays flat below; on a 400-pixel-high form the fade ends
        /// at 112 pixels.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            Rectangle rectangleArea = new Rectangle(0, 0, Width, Height);
            Color fromColor = Color.FromArgb(104, 104, 102);
            Color toColor = Color.FromArgb(26, 26, 26);
            LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangleArea, fromColor, toColor, LinearGradientMode.Vertical);
            Blend blend = new Blend();
            blend.Factors = new float[]{0.0f,1.0f,1.0f};
            blend.Positions = new float[] { 0f, 0.28f, 1.0f };
            linearGradientBrush.Blend = blend;
            g.FillRectangle(linearGradientBrush, rectangleArea);
        }

        /// <summary>
        /// Unlike ErrorHandler, the error code label and help URL are set only for VERIFY_FAILED
        /// and DEVICE_MONITOR; for other errors the code label is hidden and the URL keeps its
        /// earlier value. It also closes any download form before showing the error page.
        /// </summary>
        void m_FlashManager_EventErrorOccur(string message, ErrorType errortype, ErrorCode errorCode)
        {
            try
            {
                if (ErrorExists)
                {
                    return;
                }
                if (InvokeRequired)
                {
                    // A call from a worker thread is re-queued into this method on the UI thread,
                    // so it follows the same display rules.
                    BeginInvoke(new ErrorEventHandler(m_FlashManager_EventErrorOccur), new object[] { message, errortype, errorCode });
                }
                else
                {
                    m_ErrorExists = true;
                    LoggerManager.Default.WriteLog(message, LogLevel.Debug, LogCategory.ApplicationStatistics, null);
                    if (!m_SilentStart)
                    {
                        m_ErrorCodeLabel.Visible = false;                        
                        string displayInfo = message;
                        if (errortype == ErrorType.VERIFY_FAILED || errortype == ErrorType.DEVICE_MONITOR)
                        {
                            m_ErrorCodeLabel.Visible = true;
                            string errorCodeStr = ErrorManager.Default.GetErrorCodeStr((int)errorCode);
                            m_ErrorURL = ErrorManager.Default.GetErrorURL((int)errorCode);
                            m_ErrorCodeLabel.Text = string.Format(m_ErrorCodeLabel.Text, errorCodeStr);
                            displayInfo = Properties.Resources.Error + "\n\n" + displayInfo;
                            SetErrorCodeLinkCenter();
                        }
                        DownloadFinished();
                        m_tabControl.SelectedIndex = 4;
                        m_infoTabInfo.Text = displayInfo;
                    }
                    else
                    {
                        Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteLog(ex.ToString(), LogLevel.Debug, LogCategory.None, null);
                Application.Exit();
            }
        }

        /// <summary>
        /// Uses synchronous Invoke, so the raising thread waits until the matching UI step,
        /// including StepToSelectPrinter's wait, has finished.
        /// </summary>
        void m_FlashManager_TaskProgressChange(TorraTo.TaskProgress taskprogress)
        {
            MethodInvoker mi = null;
            if (this.InvokeRequired)
            {
                if (mi == null)
                {
                    mi = delegate() { m_FlashManager_TaskProgressChange(taskprogress); };
                }
                Invoke(mi);
                return;
            }
            TaskProgressChange(taskprogress);
        }

        /// <summary>
        /// Maps FlashManager progress to page steps. FLASH_CONFIRMED, FLASH_FLASHING,
        /// FLASH_RECONNECTING and FLASH_CANCELED change nothing here, and unlisted values are
        /// ignored.
        /// </summary>
        void TaskProgressChange(TorraTo.TaskProgress taskProgress)
        {
            switch (taskProgress)
            {
                case TorraTo.TaskProgress.INITIALIZED:
                    StepToSelectPrinter();
                    break;
                case TorraTo.TaskProgress.FLASH_STARTED:
                    StepToFlashing();
                    break;
                case TorraTo.TaskProgress.DOWNLOAD_STARTED:
                    DownloadStart();
                    break;
                case TorraTo.TaskProgress.DOWNLOAD_FINISHED:
                    DownloadFinished();
                    break;
                case TorraTo.TaskProgress.FLASH_NEED_CONFIRM:
                    ConfirmUpdate();
                    break;
                case TorraTo.TaskProgress.FLASH_COMPLETE:
                    UpgradeComplete();
                    break;
                case TorraTo.TaskProgress.UPDATE_NOTAVAILABLE:
                    StepToFirmwareNotAvailable();
                    break;
                case TorraTo.TaskProgress.FLASH_CONFIRMED:
                    break;
                case TorraTo.TaskProgress.FLASH_FLASHING:
                    break;
                case TorraTo.TaskProgress.FLASH_RECONNECTING:
                    break;
                case TorraTo.TaskProgress.FLASH_CANCELED:
                    break;          
            }
        }

        /// <summary>
        /// Marshals synchronously like the progress handler, then logs the message and shows it in
        /// the status label.
        /// </summary>
        void m_FlashManager_StatusChanged(string message)
        {
            MethodInvoker mi = null;
            if (this.InvokeRequired)
            {
                if (mi == null)
                {
                    mi = delegate() { m_FlashManager_StatusChanged(message); };
                }
                Invoke(mi);
                return;
            }
            StatusChanged(message);
        }

        void StatusChanged(string message)
        {
            LoggerManager.Default.WriteLog(message,LogLevel.Debug,LogCategory.ApplicationStatistics,null);
            m_StatusLabel.Text = message;
        }

        /// <summary>
        /// Marshals synchronously, then hands the value to OperationProgressChange on the UI
        /// thread.
        /// </summary>
        void m_FlashManager_OperationProgress(int progress)
        {
            MethodInvoker mi = null;
            if (this.InvokeRequired)
            {
                if (mi == null)
                {
                    mi = delegate () { m_FlashManager_OperationProgress(progress); };
                }
                Invoke(mi);
                return;
            }
            OperationProgressChange(progress);
        }

        void OperationProgressChange(int progress)
        {
        }

        /// <summary>
        /// Download progress is passed straight to the open download form and dropped when none
        /// exists.
        /// </summary>
        void m_FlashManager_EventDownloadProgress(string message, int progress)
        {
            if (m_WebDownloadForm != null)
            {
                m_WebDownloadForm.UpdateProgress(message, progress);
            }
        }

        /// <summary>
        /// Centres both error controls across m_tabInfo and keeps their Y positions. A 150-pixel
        /// label in a 400-pixel tab goes to X = 125. Both callers run it after setting the label
        /// text.
        /// </summary>
        private void SetErrorCodeLinkCenter()
        {
            m_ErrorCodeLabel.Location = new Point((m_tabInfo.Width - m_ErrorCodeLabel.Width) / 2, m_ErrorCodeLabel.Location.Y);
            m_ErrorURLLink.Location = new Point((m_tabInfo.Width - m_ErrorURLLink.Width) / 2, m_ErrorURLLink.Location.Y);
        }

        /// <summary>
        /// Disposes the designer container when present, then lets the base form dispose itself and
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls under SuspendLayout and BeginInit and restores layout at the end.
        /// ApplyResources loads each control's localized size, position and text by name from the
        /// form's resources. The pages are added in order: printer list, confirmation, completion,
        /// info, status. Load and FormClosing are wired last.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TorraToForm));
            this.m_StatusLabel = new Label();
            this.m_StatusProgressBar = new ProgressBar();
            this.m_WarningLabel = new Label();
            this.m_panelMain = new Panel();
            this.m_tabControl = new CommonControls.TabControlPanel();
            this.m_tabSelectPrinter = new CommonControls.TabPages();
            this.m_RemindAWeekButton = new CustomButton();
            this.m_NeverRemindButton = new CustomButton();
            this.pictureBox1 = new PictureBox();
            this.m_selectPrinterListview = new BlackFadeListView();
            this.m_selectPrinterInfo = new Label();
            this.m_SelectCancenButton = new CustomButton();
            this.m_SelectNextButton = new CustomButton();
            this.m_selectPrinterInfo2 = new Label();
            this.m_tabConfirmUpdate = new CommonControls.TabPages();
            this.m_confirmUpdateLatestFirmwareVersion = new Label();
            this.m_confirmUpdateCurrentFirmwareVersion = new Label();
            this.m_confirmUpdateLatestFirmware = new Label();
            this.m_confirmUpdateCurrentFirmware = new Label();
            this.m_confirmUpdateInfo = new Label();
            this.m_confirmUpdateWarning = new Label();
            this.m_confirmUpdateCancel = new CustomButton();
            this.m_confirmUpdateOK = new CustomButton();
            this.m_tabUpgradeComplete = new CommonControls.TabPages();
            this.m_upgradeCompleteOK = new CustomButton();
            this.m_upgradeCompleteInfo = new Label();
            this.m_tabInfo = new CommonControls.TabPages();
            this.m_ErrorURLLink = new LinkLabel();
            this.m_ErrorCodeLabel = new Label();
            this.m_infoTabBack = new CustomButton();
            this.m_infoTabInfo = new Label();
            this.m_infoTabOK = new CustomButton();
            this.m_tabMain = new CommonControls.TabPages();
            this.columnHeader1 = new CustomColumn();
            this.columnHeader2 = new CustomColumn();
            this.m_NavigatePicture = new PictureBox();
            this.m_VerticalLine = new PictureBox();
            this.m_NavigateTextLabel = new Label();
            this.m_panelMain.SuspendLayout();
            this.m_tabControl.SuspendLayout();
            this.m_tabSelectPrinter.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.m_tabConfirmUpdate.SuspendLayout();
            this.m_tabUpgradeComplete.SuspendLayout();
            this.m_tabInfo.SuspendLayout();
            this.m_tabMain.SuspendLayout();
            ((ISupportInitialize)(this.m_NavigatePicture)).BeginInit();
            ((ISupportInitialize)(this.m_VerticalLine)).BeginInit();
            this.SuspendLayout();
            // 
            // m_StatusLabel
            // 
            this.m_StatusLabel.BackColor = Color.Transparent;
            resources.ApplyResources(this.m_StatusLabel, "m_StatusLabel");
            this.m_StatusLabel.Name = "m_StatusLabel";
            // 
            // m_StatusProgressBar
            // 
            resources.ApplyResources(this.m_StatusProgressBar, "m_StatusProgressBar");
            this.m_StatusProgressBar.Maximum = 50;
            this.m_StatusProgressBar.Name = "m_StatusProgressBar";
            this.m_StatusProgressBar.Style = ProgressBarStyle.Marquee;
            // 
            // m_WarningLabel
            // 
            resources.ApplyResources(this.m_WarningLabel, "m_WarningLabel");
            this.m_WarningLabel.Name = "m_WarningLabel";
            // 
            // m_panelMain
            // 
            this.m_panelMain.BackColor = Color.Transparent;
            this.m_panelMain.Controls.Add(this.m_tabControl);
            resources.ApplyResources(this.m_panelMain, "m_panelMain");
            this.m_panelMain.Name = "m_panelMain";
            // 
            // m_tabControl
            // 
            resources.ApplyResources(this.m_tabControl, "m_tabControl");
            this.m_tabControl.Controls.Add(this.m_tabSelectPrinter);
            this.m_tabControl.Controls.Add(this.m_tabConfirmUpdate);
            this.m_tabControl.Controls.Add(this.m_tabUpgradeComplete);
            this.m_tabControl.Controls.Add(this.m_tabInfo);
            this.m_tabControl.Controls.Add(this.m_tabMain);
            this.m_tabControl.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.ScrollButtonStyle = CommonControls.ScrollButtonStyle.Always;
            this.m_tabControl.TabControlStyle = CommonControls.TabControlStyle.NoTabs;
            this.m_tabControl.TabDockStyle = DockStyle.Left;
            this.m_tabControl.TabStop = false;
            this.m_tabControl.TabStyle = CommonControls.TabStyle.Normal;
            // 
            // m_tabSelectPrinter
            // 
            resources.ApplyResources(this.m_tabSelectPrinter, "m_tabSelectPrinter");
            this.m_tabSelectPrinter.BackColor = Color.Transparent;
            this.m_tabSelectPrinter.Controls.Add(this.m_RemindAWeekButton);
            this.m_tabSelectPrinter.Controls.Add(this.m_NeverRemindButton);
            this.m_tabSelectPrinter.Controls.Add(this.pictureBox1);
            this.m_tabSelectPrinter.Controls.Add(this.m_selectPrinterListview);
            this.m_tabSelectPrinter.Controls.Add(this.m_selectPrinterInfo);
            this.m_tabSelectPrinter.Controls.Add(this.m_SelectCancenButton);
            this.m_tabSelectPrinter.Controls.Add(this.m_SelectNextButton);
            this.m_tabSelectPrinter.Controls.Add(this.m_selectPrinterInfo2);
            this.m_tabSelectPrinter.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_tabSelectPrinter.Image = null;
            this.m_tabSelectPrinter.Name = "m_tabSelectPrinter";
            this.m_tabSelectPrinter.SequenceId = 1;
            this.m_tabSelectPrinter.ToolTipText = null;
            // 
            // m_RemindAWeekButton
            // 
            resources.ApplyResources(this.m_RemindAWeekButton, "m_RemindAWeekButton");
            this.m_RemindAWeekButton.ButtonStyle = ButtonStyle.Standard;
            this.m_RemindAWeekButton.DialogResult = DialogResult.No;
            this.m_RemindAWeekButton.Name = "m_RemindAWeekButton";
            this.m_RemindAWeekButton.UseVisualStyleBackColor = true;
            this.m_RemindAWeekButton.Click += new EventHandler(this.m_RemindAWeekButton_Click);
            // 
            // m_NeverRemindButton
            // 
            resources.ApplyResources(this.m_NeverRemindButton, "m_NeverRemindButton");
            this.m_NeverRemindButton.ButtonStyle = ButtonStyle.Standard;
            this.m_NeverRemindButton.DialogResult = DialogResult.No;
            this.m_NeverRemindButton.Name = "m_NeverRemindButton";
            this.m_NeverRemindButton.UseVisualStyleBackColor = true;
            this.m_NeverRemindButton.Click += new EventHandler(this.m_NeverRemindButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.printer;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // m_selectPrinterListview
            // 
            resources.ApplyResources(this.m_selectPrinterListview, "m_selectPrinterListview");
            this.m_selectPrinterListview.BackColor = Color.FromArgb(92, 92, 92);
            this.m_selectPrinterListview.BoderColor = Color.FromArgb(92, 92, 92);
            this.m_selectPrinterListview.HeaderBackColor = SystemColors.Control;
            this.m_selectPrinterListview.HeaderBackImage = Resources.ListView_Head_Background;
            this.m_selectPrinterListview.HeaderBorderColor = Color.Gray;
            this.m_selectPrinterListview.HeaderFont = new Font("Arial", 10F);
            this.m_selectPrinterListview.HeaderForeColor = Color.FromArgb(189, 188, 188);
            this.m_selectPrinterListview.ImageList = null;
            this.m_selectPrinterListview.IncreaseHeaderHeight = 4;
            this.m_selectPrinterListview.MutiSelect = false;
            this.m_selectPrinterListview.Name = "m_selectPrinterListview";
            this.m_selectPrinterListview.OwnerDrawHeader = true;
            this.m_selectPrinterListview.RowBackColor = Color.Black;
            this.m_selectPrinterListview.RowFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.m_selectPrinterListview.RowForeColor = Color.White;
            this.m_selectPrinterListview.RowHeight = 20;
            this.m_selectPrinterListview.SelectRowBackColor = Color.Blue;
            this.m_selectPrinterListview.SelectRowBackImage = Resources.ItemSelected;
            this.m_selectPrinterListview.ShowHGrid = false;
            this.m_selectPrinterListview.ShowVGrid = true;
            this.m_selectPrinterListview.Style = View.Details;
            this.m_selectPrinterListview.TextShiftRightLength = 10;
            this.m_selectPrinterListview.ClientSizeChanged += new EventHandler(this.m_selectPrinterListview_ClientSizeChanged);
            this.m_selectPrinterListview.SelectedIndexChanged += new EventHandler(this.m_selectPrinterListview_SelectedIndexChanged);
            // 
            // m_selectPrinterInfo
            // 
            resources.ApplyResources(this.m_selectPrinterInfo, "m_selectPrinterInfo");
            this.m_selectPrinterInfo.Name = "m_selectPrinterInfo";
            // 
            // m_SelectCancenButton
            // 
            resources.ApplyResources(this.m_SelectCancenButton, "m_SelectCancenButton");
            this.m_SelectCancenButton.ButtonStyle = ButtonStyle.Standard;
            this.m_SelectCancenButton.DialogResult = DialogResult.No;
            this.m_SelectCancenButton.Name = "m_SelectCancenButton";
            this.m_SelectCancenButton.UseVisualStyleBackColor = true;
            this.m_SelectCancenButton.Click += new EventHandler(this.m_SelectCancenButton_Click);
            // 
            // m_SelectNextButton
            // 
            resources.ApplyResources(this.m_SelectNextButton, "m_SelectNextButton");
            this.m_SelectNextButton.ButtonStyle = ButtonStyle.Standard;
            this.m_SelectNextButton.DialogResult = DialogResult.Yes;
            this.m_SelectNextButton.Name = "m_SelectNextButton";
            this.m_SelectNextButton.UseVisualStyleBackColor = true;
            this.m_SelectNextButton.Click += new EventHandler(this.m_SelectNextButton_Click);
            // 
            // m_selectPrinterInfo2
            // 
            resources.ApplyResources(this.m_selectPrinterInfo2, "m_selectPrinterInfo2");
            this.m_selectPrinterInfo2.Name = "m_selectPrinterInfo2";
            // 
            // m_tabConfirmUpdate
            // 
            resources.ApplyResources(this.m_tabConfirmUpdate, "m_tabConfirmUpdate");
            this.m_tabConfirmUpdate.BackColor = Color.Transparent;
            this.m_tabConfirmUpdate.Controls.Add(this.m_confirmUpdateLatestFirmwareVersion);
            this.m_tabConfirmUpdate.Controls.Add(this.m_confirmUpdateCurrentFirmwareVersion);
            this.m_tabConfirmUpdate.Controls.Add(this.m_confirmUpdateLatestFirmware);
            this.m_tabConfirmUpdate.Controls.Add(this.m_confirmUpdateCurrentFirmware);
            this.m_tabConfirmUpdate.Controls.Add(this.m_confirmUpdateInfo);
            this.m_tabConfirmUpdate.Controls.Add(this.m_confirmUpdateWarning);
            this.m_tabConfirmUpdate.Controls.Add(this.m_confirmUpdateCancel);
            this.m_tabConfirmUpdate.Controls.Add(this.m_confirmUpdateOK);
            this.m_tabConfirmUpdate.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_tabConfirmUpdate.Image = null;
            this.m_tabConfirmUpdate.Name = "m_tabConfirmUpdate";
            this.m_tabConfirmUpdate.SequenceId = 2;
            this.m_tabConfirmUpdate.ToolTipText = null;
            // 
            // m_confirmUpdateLatestFirmwareVersion
            // 
            resources.ApplyResources(this.m_confirmUpdateLatestFirmwareVersion, "m_confirmUpdateLatestFirmwareVersion");
            this.m_confirmUpdateLatestFirmwareVersion.Name = "m_confirmUpdateLatestFirmwareVersion";
            // 
            // m_confirmUpdateCurrentFirmwareVersion
            // 
            resources.ApplyResources(this.m_confirmUpdateCurrentFirmwareVersion, "m_confirmUpdateCurrentFirmwareVersion");
            this.m_confirmUpdateCurrentFirmwareVersion.Name = "m_confirmUpdateCurrentFirmwareVersion";
            // 
            // m_confirmUpdateLatestFirmware
            // 
            resources.ApplyResources(this.m_confirmUpdateLatestFirmware, "m_confirmUpdateLatestFirmware");
            this.m_confirmUpdateLatestFirmware.Name = "m_confirmUpdateLatestFirmware";
            // 
            // m_confirmUpdateCurrentFirmware
            // 
            resources.ApplyResources(this.m_confirmUpdateCurrentFirmware, "m_confirmUpdateCurrentFirmware");
            this.m_confirmUpdateCurrentFirmware.Name = "m_confirmUpdateCurrentFirmware";
            // 
            // m_confirmUpdateInfo
            // 
            resources.ApplyResources(this.m_confirmUpdateInfo, "m_confirmUpdateInfo");
            this.m_confirmUpdateInfo.Name = "m_confirmUpdateInfo";
            // 
            // m_confirmUpdateWarning
            // 
            resources.ApplyResources(this.m_confirmUpdateWarning, "m_confirmUpdateWarning");
            this.m_confirmUpdateWarning.Name = "m_confirmUpdateWarning";
            // 
            // m_confirmUpdateCancel
            // 
            resources.ApplyResources(this.m_confirmUpdateCancel, "m_confirmUpdateCancel");
            this.m_confirmUpdateCancel.ButtonStyle = ButtonStyle.Standard;
            this.m_confirmUpdateCancel.DialogResult = DialogResult.No;
            this.m_confirmUpdateCancel.Name = "m_confirmUpdateCancel";
            this.m_confirmUpdateCancel.UseVisualStyleBackColor = true;
            this.m_confirmUpdateCancel.Click += new EventHandler(this.m_confirmUpdateCancel_Click);
            // 
            // m_confirmUpdateOK
            // 
            resources.ApplyResources(this.m_confirmUpdateOK, "m_confirmUpdateOK");
            this.m_confirmUpdateOK.ButtonStyle = ButtonStyle.Standard;
            this.m_confirmUpdateOK.DialogResult = DialogResult.Yes;
            this.m_confirmUpdateOK.Name = "m_confirmUpdateOK";
            this.m_confirmUpdateOK.UseVisualStyleBackColor = true;
            this.m_confirmUpdateOK.Click += new EventHandler(this.m_confirmUpdateOK_Click);
            // 
            // m_tabUpgradeComplete
            // 
            resources.ApplyResources(this.m_tabUpgradeComplete, "m_tabUpgradeComplete");
            this.m_tabUpgradeComplete.BackColor = Color.Transparent;
            this.m_tabUpgradeComplete.Controls.Add(this.m_upgradeCompleteOK);
            this.m_tabUpgradeComplete.Controls.Add(this.m_upgradeCompleteInfo);
            this.m_tabUpgradeComplete.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_tabUpgradeComplete.Image = null;
            this.m_tabUpgradeComplete.Name = "m_tabUpgradeComplete";
            this.m_tabUpgradeComplete.SequenceId = 3;
            this.m_tabUpgradeComplete.ToolTipText = null;
            // 
            // m_upgradeCompleteOK
            // 
            resources.ApplyResources(this.m_upgradeCompleteOK, "m_upgradeCompleteOK");
            this.m_upgradeCompleteOK.ButtonStyle = ButtonStyle.Standard;
            this.m_upgradeCompleteOK.DialogResult = DialogResult.Yes;
            this.m_upgradeCompleteOK.Name = "m_upgradeCompleteOK";
            this.m_upgradeCompleteOK.UseVisualStyleBackColor = true;
            this.m_upgradeCompleteOK.Click += new EventHandler(this.m_upgradeCompleteOK_Click);
            // 
            // m_upgradeCompleteInfo
            // 
            resources.ApplyResources(this.m_upgradeCompleteInfo, "m_upgradeCompleteInfo");
            this.m_upgradeCompleteInfo.Name = "m_upgradeCompleteInfo";
            // 
            // m_tabInfo
            // 
            resources.ApplyResources(this.m_tabInfo, "m_tabInfo");
            this.m_tabInfo.BackColor = Color.Transparent;
            this.m_tabInfo.Controls.Add(this.m_ErrorURLLink);
            this.m_tabInfo.Controls.Add(this.m_ErrorCodeLabel);
            this.m_tabInfo.Controls.Add(this.m_infoTabBack);
            this.m_tabInfo.Controls.Add(this.m_infoTabInfo);
            this.m_tabInfo.Controls.Add(this.m_infoTabOK);
            this.m_tabInfo.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_tabInfo.Image = null;
            this.m_tabInfo.Name = "m_tabInfo";
            this.m_tabInfo.SequenceId = 4;
            this.m_tabInfo.ToolTipText = null;
            // 
            // m_ErrorURLLink
            // 
            this.m_ErrorURLLink.ActiveLinkColor = Color.FromArgb(0, 96, 253);
            resources.ApplyResources(this.m_ErrorURLLink, "m_ErrorURLLink");
            this.m_ErrorURLLink.DisabledLinkColor = Color.FromArgb(0, 96, 253);
            this.m_ErrorURLLink.ForeColor = Color.FromArgb(0, 96, 253);
            this.m_ErrorURLLink.LinkColor = Color.FromArgb(0, 96, 253);
            this.m_ErrorURLLink.Name = "m_ErrorURLLink";
            this.m_ErrorURLLink.TabStop = true;
            this.m_ErrorURLLink.VisitedLinkColor = Color.FromArgb(0, 96, 253);
            this.m_ErrorURLLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.m_ErrorLinkLabel_LinkClicked);
            // 
            // m_ErrorCodeLabel
            // 
            resources.ApplyResources(this.m_ErrorCodeLabel, "m_ErrorCodeLabel");
            this.m_ErrorCodeLabel.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_ErrorCodeLabel.Name = "m_ErrorCodeLabel";
            this.m_ErrorCodeLabel.TabStop = true;
            // 
            // m_infoTabBack
            // 
            this.m_infoTabBack.ButtonStyle = ButtonStyle.Standard;
            resources.ApplyResources(this.m_infoTabBack, "m_infoTabBack");
            this.m_infoTabBack.Name = "m_infoTabBack";
            this.m_infoTabBack.UseVisualStyleBackColor = true;
            // 
            // m_infoTabInfo
            // 
            this.m_infoTabInfo.BackColor = Color.Transparent;
            resources.ApplyResources(this.m_infoTabInfo, "m_infoTabInfo");
            this.m_infoTabInfo.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_infoTabInfo.Name = "m_infoTabInfo";
            // 
            // m_infoTabOK
            // 
            this.m_infoTabOK.ButtonStyle = ButtonStyle.Standard;
            resources.ApplyResources(this.m_infoTabOK, "m_infoTabOK");
            this.m_infoTabOK.Name = "m_infoTabOK";
            this.m_infoTabOK.UseVisualStyleBackColor = true;
            this.m_infoTabOK.Click += new EventHandler(this.m_infoTabOK_Click);
            // 
            // m_tabMain
            // 
            resources.ApplyResources(this.m_tabMain, "m_tabMain");
            this.m_tabMain.BackColor = Color.Transparent;
            this.m_tabMain.Controls.Add(this.m_StatusProgressBar);
            this.m_tabMain.Controls.Add(this.m_StatusLabel);
            this.m_tabMain.Controls.Add(this.m_WarningLabel);
            this.m_tabMain.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_tabMain.Image = null;
            this.m_tabMain.Name = "m_tabMain";
            this.m_tabMain.ToolTipText = null;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // m_NavigatePicture
            // 
            this.m_NavigatePicture.BackColor = Color.Transparent;
            this.m_NavigatePicture.Image = Resources.Velneto;
            resources.ApplyResources(this.m_NavigatePicture, "m_NavigatePicture");
            this.m_NavigatePicture.Name = "m_NavigatePicture";
            this.m_NavigatePicture.TabStop = false;
            // 
            // m_VerticalLine
            // 
            this.m_VerticalLine.BackColor = Color.Transparent;
            this.m_VerticalLine.Image = Resources.HeadVerticalLine;
            resources.ApplyResources(this.m_VerticalLine, "m_VerticalLine");
            this.m_VerticalLine.Name = "m_VerticalLine";
            this.m_VerticalLine.TabStop = false;
            // 
            // m_NavigateTextLabel
            // 
            this.m_NavigateTextLabel.BackColor = Color.Transparent;
            resources.ApplyResources(this.m_NavigateTextLabel, "m_NavigateTextLabel");
            this.m_NavigateTextLabel.ForeColor = Color.White;
            this.m_NavigateTextLabel.Name = "m_NavigateTextLabel";
            // 
            // TorraToForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Black;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_VerticalLine);
            this.Controls.Add(this.m_NavigatePicture);
            this.Controls.Add(this.m_panelMain);
            this.Controls.Add(this.m_NavigateTextLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TorraToForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new EventHandler(this.TorraTo_Load);
            this.FormClosing += new FormClosingEventHandler(this.TorraTo_FormClosing);
            this.m_panelMain.ResumeLayout(false);
            this.m_tabControl.ResumeLayout(false);
            this.m_tabSelectPrinter.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.m_tabConfirmUpdate.ResumeLayout(false);
            this.m_tabUpgradeComplete.ResumeLayout(false);
            this.m_tabInfo.ResumeLayout(false);
            this.m_tabInfo.PerformLayout();
            this.m_tabMain.ResumeLayout(false);
            ((ISupportInitialize)(this.m_NavigatePicture)).EndInit();
            ((ISupportInitialize)(this.m_VerticalLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private Label m_StatusLabel;
        private ProgressBar m_StatusProgressBar;
        private Label m_WarningLabel;
        private Panel m_panelMain;
        /// <summary>
        /// Pages are chosen by SelectedIndex: 0 while work runs or closes, 1 for the printer list,
        /// 2 for confirmation, 3 for completion or no update, 4 for errors.
        /// </summary>
        private CommonControls.TabControlPanel m_tabControl;
        private CommonControls.TabPages m_tabMain;
        private CommonControls.TabPages m_tabConfirmUpdate;
        private Label m_confirmUpdateWarning;
        private Label m_confirmUpdateLatestFirmware;
        private Label m_confirmUpdateCurrentFirmware;
        private Label m_confirmUpdateInfo;
        private CustomButton m_confirmUpdateOK;
        private CustomButton m_confirmUpdateCancel;
        private CommonControls.TabPages m_tabUpgradeComplete;
        private CustomButton m_upgradeCompleteOK;
        private Label m_upgradeCompleteInfo;
        private CommonControls.TabPages m_tabSelectPrinter;
        private CustomButton m_SelectNextButton;
        private CustomButton m_SelectCancenButton;
        private Label m_selectPrinterInfo2;
        private Label m_selectPrinterInfo;
        private Label m_confirmUpdateCurrentFirmwareVersion;
        private Label m_confirmUpdateLatestFirmwareVersion;
        private CommonControls.TabPages m_tabInfo;
        private CustomButton m_infoTabBack;
        private Label m_infoTabInfo;
        private CustomButton m_infoTabOK;
        /// <summary>
        /// MutiSelect is off in InitializeComponent, so SelectedItems[0] is the single chosen
        /// printer.
        /// </summary>
        private BlackFadeListView m_selectPrinterListview;
        private CustomColumn columnHeader1;
        private CustomColumn columnHeader2;
        private PictureBox m_NavigatePicture;
        private PictureBox m_VerticalLine;
        private Label m_NavigateTextLabel;
        private PictureBox pictureBox1;
        private Label m_ErrorCodeLabel;
        private CustomButton m_RemindAWeekButton;
        private CustomButton m_NeverRemindButton;
        private LinkLabel m_ErrorURLLink;

        /// <summary>
        /// Help link for the shown error; empty until an error handler looks one up from the error
        /// code.
        /// </summary>
        private string m_ErrorURL;
        /// <summary>
        /// Model name to dismissed version string; filled only when the saved choice is Never.
        /// </summary>
        private Dictionary<string, string> m_IgnoreModelVersionMap;

        /// <summary>
        /// Flags enum whose members combine with bitwise OR; some share a value (WS_TILEDWINDOW and
        /// WS_OVERLAPPEDWINDOW, for example), so converting a combined value back to a name can
        /// give either.
        /// </summary>
        [Flags]
        public enum WindowStyle : int
        {
            WS_OVERLAPPED = 0x00000000,
            WS_POPUP = unchecked((int)0x80000000),
            WS_CHILD = 0x40000000,
            WS_MINIMIZE = 0x20000000,
            WS_VISIBLE = 0x10000000,
            WS_DISABLED = 0x08000000,
            WS_CLIPSIBLINGS = 0x04000000,
            WS_CLIPCHILDREN = 0x02000000,
            WS_MAXIMIZE = 0x01000000,
            WS_CAPTION = 0x00C00000,
            WS_BORDER = 0x00800000,
            WS_DLGFRAME = 0x00400000,
            WS_VSCROLL = 0x00200000,
            WS_HSCROLL = 0x00100000,
            WS_SYSMENU = 0x00080000,
            WS_THICKFRAME = 0x00040000,
            WS_GROUP = 0x00020000,
            WS_TABSTOP = 0x00010000,
            WS_MINIMIZEBOX = 0x00020000,
            WS_MAXIMIZEBOX = 0x00010000,
            WS_TILED = 0x00000000,
            WS_ICONIC = 0x20000000,
            WS_SIZEBOX = 0x00040000,
            WS_TILEDWINDOW = 0x00CF0000,
            WS_OVERLAPPEDWINDOW = 0x00CF0000,
            WS_POPUPWINDOW = unchecked((int)0x80880000),
            WS_CHILDWINDOW = 0x40000000
        }
    }
}
