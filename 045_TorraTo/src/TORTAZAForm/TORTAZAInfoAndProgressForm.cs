/*
 * Drives the flash step of the wizard by reacting to events from a FlashManager. LoadParameters
 * takes the target printer name from the workflow context and starts the manager. Its INITIALIZED
 * event makes DoStartupWork pick the matching printer and begin flashing, and a confirmation
 * request is answered automatically. Completion, an error or the lack of a suitable printer leads
 * to Shutdown. Every manager event is marshalled onto the UI thread before any control is touched,
 * and the main window's close button stays disabled from LoadParameters until SaveParameters.
 */
using System;
using System.Windows.Forms;

using Inkjet.Localization;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Windows;
using TorraTo.Workflow;

namespace TorraTo.TORTAZAForm
{
    /// <summary>
    /// A workflow form that displays the status of the firmware update.
    /// </summary>
    public partial class TORTAZAInfoAndProgressForm : WorkflowForm
    {
        /// <summary>
        /// Created once per form instance in StartUp; its four event subscriptions stay until
        /// Shutdown removes them.
        /// </summary>
        private FlashManager m_FlashManager;
        /// <summary>
        /// Stays null until DoStartupWork finds an eligible printer; while null, it blocks the
        /// automatic confirmation and routes straight to the complete page.
        /// </summary>
        private PrinterFWInfos toBeFlashed;
        /// <summary>
        /// Must be set by LoadParameters before the manager raises INITIALIZED, because
        /// DoStartupWork matches printers against it with an exact, case-sensitive comparison.
        /// </summary>
        private string m_CurrentPrinterName = string.Empty;

        /// <summary>
        /// Construction happens when the workflow is built and only subscribes to the manager; no
        /// scanning starts until LoadParameters calls StartUp.
        /// </summary>
        public TORTAZAInfoAndProgressForm()
            : base()
        {
            InitializeComponent();
            StartUp();
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void StartUp()
        {
            m_FlashManager = new FlashManager();

            m_FlashManager.EventTaskProgressChanged += new TaskProgressEventHandler(m_FlashManager_TaskProgressChange);
            m_FlashManager.EventErrorOccur += new ErrorEventHandler(m_FlashManager_Error);
            m_FlashManager.EventStatusChanged += new StatusChangeEventHandler(m_FlashManager_StatusChanged);
            m_FlashManager.EventOperationProgress += new OperationProgressEventHandler(m_FlashManager_OperationProgress);
        }

        private void Shutdown()
        {
            // Refresh paints the wait cursor and closing text synchronously, so they are visible
            // while ShutDown runs on this thread.
            this.Cursor = Cursors.WaitCursor;
            m_StatusLabel.Text = Properties.Resources.Closing;
            m_WarningLabel.Hide();
            this.Refresh();

            // Handlers are detached before ShutDown so events raised while the manager stops no
            // longer reach this form; removal by a new delegate works because delegates with the
            // same target and method are equal.
            m_FlashManager.EventTaskProgressChanged -= new TaskProgressEventHandler(m_FlashManager_TaskProgressChange);
            m_FlashManager.EventStatusChanged -= new StatusChangeEventHandler(m_FlashManager_StatusChanged);
            m_FlashManager.EventErrorOccur -= new ErrorEventHandler(m_FlashManager_Error);
            m_FlashManager.EventOperationProgress -= new OperationProgressEventHandler(m_FlashManager_OperationProgress);
            m_FlashManager.ShutDown();
        }

        private void m_FlashManager_TaskProgressChange(TaskProgress taskprogress)
        {
            // Invoke is synchronous, so the manager's thread waits until the UI thread has handled
            // the change; the re-entered call then finds InvokeRequired false and falls through.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { m_FlashManager_TaskProgressChange(taskprogress); }));
                return;
            }
            TaskProgressChange(taskprogress);
        }
        private void TaskProgressChange(TaskProgress taskProgress)
        {
            // States not listed here are ignored.
            switch (taskProgress)
            {
                case TaskProgress.INITIALIZED:
                    DoStartupWork();
                    break;
                case TaskProgress.FLASH_NEED_CONFIRM:
                    // The confirmation is given automatically instead of asking the user, but only
                    // when DoStartupWork chose a printer.
                    if (toBeFlashed != null)
                    {
                        m_FlashManager.FlashPrinterConfirm();
                    }
                    break;
                case TaskProgress.FLASH_RECONNECTING:
                    UpgradeReconnecting();
                    break;
                case TaskProgress.FLASH_COMPLETE:
                    UpgradeComplete();
                    break;
            }

        }

        /// <summary>
        /// Takes the first printer whose name matches exactly, provided it is on USB or supports
        /// direct firmware update. The loop stops at that first match even when it is not eligible,
        /// so a later entry with the same name is never considered. Example: a network printer with
        /// SupportDirectFWUpdate false leaves toBeFlashed null, and the page jumps to the complete
        /// form.
        /// </summary>
        private void DoStartupWork()
        {
            // printer selected to flash so do the flash/install
            foreach (PrinterFWInfos pp in m_FlashManager.PrinterFWInfos)
            {
                if (pp.PrinterName.Equals(m_CurrentPrinterName))
                {
                    if (pp.IsUSB || (!pp.IsUSB && pp.SupportDirectFWUpdate))
                    {
                        toBeFlashed = pp;  
                    }
                    break;
                }
            }

            //no printer to be update firmware
            if (toBeFlashed != null)
            {
                m_FlashManager.FlashPrinterStart(toBeFlashed.PrinterName);
            }
            else
            {
                // Nothing to flash is treated like a finished update: the manager is stopped and
                // the wizard moves to the complete page.
                Shutdown();
                NavigateTo(typeof(TORTAZAUpdateCompleteForm));
            }
        }

        /// <summary>
        /// Shutdown runs before navigation so the manager is stopped and its handlers detached
        /// before this page is left.
        /// </summary>
        private void UpgradeComplete()
        {
            Shutdown();
            NavigateTo(typeof(TORTAZAUpdateCompleteForm));
        }
        private void UpgradeReconnecting()
        {
            m_TitleText.Text = Properties.Resources.TitleClosing;
        }
        private void m_FlashManager_StatusChanged(string message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { m_FlashManager_StatusChanged(message); }));
                return;
            }
            StatusChanged(message);
        }

        /// <summary>
        /// Each status text is logged and shown, and the title is reset to the updating text on
        /// every message, which replaces the closing title set by UpgradeReconnecting.
        /// </summary>
        private void StatusChanged(string message)
        {
            try
            {
                #region Logging
                LoggerManager.Default.WriteLog(message, Inkjet.Diagnostics.Logging.LogLevel.DEBUG, LogCategory.INFO, null);
                #endregion

                m_StatusLabel.Text = message;
                m_TitleText.Text = Properties.Resources.TitleUpdating;
            }
            catch (Exception ex)
            {
                // Any failure while updating the labels is reported to the workflow as a flashing
                // error.
                LoggerManager.Write(ex, LogLevel.DEBUG, this);
                ErrorHandler(Properties.Resources.ErrorWhileFlashingPrinter, ErrorType.APPLICATION, ErrorCode.APP_ERROR_BASE);
            }
        }

        private void m_FlashManager_OperationProgress(int progress)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { m_FlashManager_OperationProgress(progress); }));
                return;
            }
            OperationProgressChange(progress);
        }

        private void OperationProgressChange(int progress)
        {
        }


        /// <summary>
        /// After marshalling, the error is logged and passed to the workflow's ErrorHandler, and
        /// then the manager is shut down; this handler does not navigate.
        /// </summary>
        private void m_FlashManager_Error(string message, ErrorType errortype, ErrorCode errorCode)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { m_FlashManager_Error(message, errortype, errorCode); }));
                return;
            }

            LoggerManager.Default.WriteLog(string.Format("Flash Manager error --> {0}", message), LogLevel.DEBUG, LogCategory.FIRMWARE, this);
            ErrorHandler(message, errortype, errorCode);

            Shutdown();
        }

        #region Implemented virtual method from Inkjet.Windows.WorkflowForm

        /// <summary>
        /// Reads the first TobeUpdatePrinterInfo parameter from the workflow context; if it is
        /// missing, or there is no manager, an application error is raised and the manager is not
        /// started.
        /// </summary>
        public override void LoadParameters()
        {
            TobeUpdatePrinterInfo param = WorkflowContext.GetParameter(typeof(TobeUpdatePrinterInfo), 0) as TobeUpdatePrinterInfo;
            if (param != null && m_FlashManager != null)  
            {
                //get the name of the printer whose firmware is to be updated
                m_CurrentPrinterName = param.PrinterName;

                //launch flash manager to start scanning printer and try to update firmware
                m_FlashManager.StartUp();
            }
            else
            {
                ErrorHandler(Properties.Resources.PrinterNameMissedError, ErrorType.APPLICATION, ErrorCode.APP_LAUNCH_FWUPDATER_FAILED);
            }

            // The main window's close button is disabled whether or not the start succeeded, and
            // only SaveParameters enables it again.
            IWindowManager windowManager = ApplicationManager.ServiceProvider.GetService(typeof(IWindowManager)) as IWindowManager;
            if (windowManager != null && windowManager.MainForm != null)
            {
                CommonControls.Utility.WinMenuUtility.DisableCloseMenuButton(windowManager.MainForm);
            }
        }

        /// <summary>
        /// Restores the close button disabled in LoadParameters; no parameters are saved.
        /// </summary>
        public override void SaveParameters()
        {
            IWindowManager windowManager = ApplicationManager.ServiceProvider.GetService(typeof(IWindowManager)) as IWindowManager;
            if (windowManager != null && windowManager.MainForm != null)
            {
                CommonControls.Utility.WinMenuUtility.EnableCloseMenuButton(windowManager.MainForm);
            }
        }
        #endregion
    }
}
