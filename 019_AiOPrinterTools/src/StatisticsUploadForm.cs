namespace AiOPrinterTools
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    using Inkjet.Configuration;
    using Inkjet.Core;
    using Inkjet.Diagnostics;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Hardware;
    using Inkjet.Utilities;
    using BackgroundWorker = System.ComponentModel.BackgroundWorker;

    /// <summary>
    /// The form that is used to upload the Diagnostics Statistics.
    /// </summary>
    [DesignerCategory("Form")]
    public partial class StatisticsUploadForm : CommonControls.Forms.BlackFadeForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsUploadForm"/> class.
        /// </summary>
        public StatisticsUploadForm()
        {
            // The field is readonly, so the worker has to be created in the constructor;
            // InitializeUploadWorker then attaches the handlers before Load starts it.
            this.m_UploadWorker = new BackgroundWorker();
            this.InitializeComponent();
            this.InitializeUploadWorker();
            this.Icon = Properties.Resources.AiO;
        }

        /// <summary>
        /// The worker that runs the upload in the background.
        /// </summary>
        private readonly BackgroundWorker m_UploadWorker;

        /// <summary>
        /// Gets the error code that may be encountered during the upload.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public ErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// Handles the FormClosed event of the StatisticsUploadForm control.
        /// </summary>
        private void StatisticsUploadForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // CancelAsync only raises a cancellation request; the worker keeps running until
            // DoWork returns.
            if (this.m_UploadWorker.IsBusy)
            {
                this.m_UploadWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Handles the Load event of the StatisticsUploadForm control.
        /// </summary>
        private void StatisticsUploadForm_Load(object sender, System.EventArgs e)
        {
            // Starting on Load means the window handle already exists when DoWork calls Invoke
            // through AdvanceProgress.
            this.m_UploadWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Advances the progress bar by the specified unit.
        /// </summary>
        /// <param name="unit">The value by which the completion scale should be advanced.</param>
        private void AdvanceProgress(int unit)
        {
            // DoWork runs on a pool thread, and the progress bar may only be touched on the UI
            // thread. Invoke blocks the worker until the update is done.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.AdvanceProgress(unit)));
                return;
            }

            // The value is clamped so the bar never goes past Maximum (100). For example, 95 + 10
            // gives 100, not 105.
            int progress = this.m_UploadProgressBar.Value + unit;
            this.m_UploadProgressBar.Value = System.Math.Min(progress, this.m_UploadProgressBar.Maximum);
        }

        /// <summary>
        /// Initializes the upload worker.
        /// </summary>
        private void InitializeUploadWorker()
        {
            this.m_UploadWorker.WorkerSupportsCancellation = true;
            this.m_UploadWorker.DoWork += this.m_UploadWorker_DoWork;
            this.m_UploadWorker.RunWorkerCompleted += this.m_UploadWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Escapes a value so that it is passed as a single quoted command line argument.
        /// </summary>
        /// <param name="value">The value to escape.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeArgument(string value)
        {
            // Backslashes that come right before a quote are doubled and the quote is escaped, so
            // the value stays one argument. For example, a\"b becomes a\\\"b. A null value becomes
            // an empty argument.
            string escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled because the caller follows the value with a closing
            // quote. For example, C:\dir\ becomes C:\dir\\.
            return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
        }

        /// <summary>
        /// Handles the DoWork event of the UploadWorker control.
        /// </summary>
        private void m_UploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            this.AdvanceProgress(10);
            // Each early return leaves its ErrorCode set, and RunWorkerCompleted still closes the
            // form with OK. Callers must read ErrorCode rather than DialogResult.
            bool isConnected = InternetStatus.IsConnectedToInternetRequest();
            if (!isConnected)
            {
                this.ErrorCode = ErrorCode.DiagnosticsUploadFailedNoInternetConnection;
                return;
            }

            this.AdvanceProgress(10);

            // If the setting is empty, Path.Combine returns the startup directory itself.
            // File.Exists is false for a directory, so this is reported as utility not found.
            string uploadUtilityFilename = ProductConfigService.Instance.GetStringValue("StatisticsFilename", string.Empty);
            string uploadFullFilename = Path.Combine(Application.StartupPath, uploadUtilityFilename);
            if (!File.Exists(uploadFullFilename))
            {
                this.ErrorCode = ErrorCode.DiagnosticsUploadUtilityNotFound;
                return;
            }

            this.AdvanceProgress(10);

            try
            {
                IHardwareManager? hardwareManager = ServiceLocator.Current.GetService<IHardwareManager>();
                AiOPrinters? aioPrinters = hardwareManager?.AiOPrinters;
                AiOPrinter? aioPrinter = aioPrinters?.CurrentPrinter;

                if (aioPrinter == null)
                {
                    this.ErrorCode = ErrorCode.DiagnosticsUploadFailure;
                    LoggerManager.Write("No printer selected.", LogType.Error, LogCategory.None, this);
                    // The bar is filled before the form closes on failure.
                    this.AdvanceProgress(100);
                    return;
                }

                string arguments = string.Format("-name \"{0}\"", EscapeArgument(aioPrinter.PrinterName));
                ProcessStartInfo startInfo = new ProcessStartInfo(uploadFullFilename, arguments);
                // Process.Start can return null when it starts no new process.
                Process? uploadProcess = Process.Start(startInfo);

                if (uploadProcess == null)
                {
                    this.ErrorCode = ErrorCode.DiagnosticsUploadFailure;
                    LoggerManager.Write("Unable to start Diangostics Upload Utility.", LogType.Error, LogCategory.None, this);
                    this.AdvanceProgress(100);
                    return;
                }

                // At this point the bar stands at 40. Each poll adds 5, so it reaches 100 after 12
                // polls (about 4.8 s) and then stays there.
                this.AdvanceProgress(10);

                // Polling instead of WaitForExit keeps the bar moving while the utility runs.
                while (!uploadProcess.HasExited)
                {
                    Thread.Sleep(400);
                    if (this.m_UploadWorker.CancellationPending)
                    {
                        if (!uploadProcess.HasExited)
                        {
                            uploadProcess.Kill();
                        }

                        e.Cancel = true;
                        return;
                    }

                    this.AdvanceProgress(5);
                }

                // Only an exit code of zero counts as success.
                this.ErrorCode = uploadProcess.ExitCode == 0 ? ErrorCode.Success : ErrorCode.DiagnosticsUploadFailure;
            }
            catch (System.Exception ex)
            {
                // Any exception is mapped to a failure code, whether it comes from the service
                // lookup or from starting or querying the process.
                this.ErrorCode = ErrorCode.DiagnosticsUploadFailure;
                LoggerManager.Write(ex, LogType.Error, this);
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the UploadWorker control.
        /// </summary>
        private void m_UploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The result is OK whatever the outcome; the real outcome is carried in ErrorCode.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
