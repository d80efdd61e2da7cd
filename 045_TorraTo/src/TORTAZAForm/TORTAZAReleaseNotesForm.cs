/*
 * Shows a firmware release-notes page inside a workflow. The title names the printer and the web
 * firmware version, and the body shows an RTF file downloaded from a per-language address into the
 * download folder. LoadParameters copies the printer, versions, assembly path and release-notes
 * address from the workflow's property parameter, then calls StartUp. StartUp raises a workflow
 * error when no printer name arrived and fetches the notes. OnLoad fetches them as well, so the
 * notes appear whichever of the two runs after the address is known.
 */
using System;
using System.Drawing;
using System.Net;
using System.IO;
using System.Windows.Forms;

using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Localization;
using Inkjet.Statistics;
using Inkjet.Utilities;
using Inkjet.Windows;
using Inkjet.Diagnostics;

using TorraTo.Workflow;
using TorraTo.Properties;

namespace TorraTo.TORTAZAForm
{
    /// <summary>
    /// Class Implements TORTAZA Release Notes form
    /// </summary>
    public class TORTAZAReleaseNotesForm : WorkflowForm
    {
        #region nested types and constants
        /// <summary>
        /// Fixed file name inside the download folder; every download overwrites this same file.
        /// </summary>
        private const string RTFName = "RleaseNote.rtf";
        private double m_UpgradeVersion;
        private double m_DeviceVersion;
        private bool m_ErrorExists;
        private string m_FWReleaseNoteUri;
        private string m_currentPrinter = "";
        private readonly  string m_path;
        #endregion

        #region designer fields
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_confirmUpdateInfo;
        private System.Windows.Forms.RichTextBox m_RNoteRichTextBox;
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TORTAZAReleaseNotesForm"/> class.
        /// </summary>
        public TORTAZAReleaseNotesForm()
        {
            InitializeComponent();
            // Uses the same DownloadFolderManager whose ClearDownloadFolder runs in the finally
            // block of EVRERALaunchFWUpdater.Execute after the dialog closes.
            m_path = Path.Combine(DownloadFolderManager.Initalize(), RTFName); 
            this.m_RNoteRichTextBox.ReadOnly = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Repeats the fetch in StartUp; when both run with the address set, the file is
            // downloaded twice.
            if (!string.IsNullOrEmpty(this.m_FWReleaseNoteUri))
            {
                CheckFWReleaseNotes(this.m_FWReleaseNoteUri);
            }
        }
        #endregion

        #region properties

        public string AssemblyPath { get { return m_AssesmblyPath; } set { m_AssesmblyPath = value; } }
        private string m_AssesmblyPath = string.Empty;
        
        public bool UpdateFW { get { return m_UpdateFW; } }
        private bool m_UpdateFW = true;

        public double DeviceFwVersion { get { return m_DeviceVersion; } set { m_DeviceVersion = value; } }
        public double WebFwVersion { get { return m_UpgradeVersion; } set { m_UpgradeVersion = value; } }
        public string CurrentPrinter { get { return m_currentPrinter; } set { m_currentPrinter = value; } }
        public bool ErrorExists { get { return m_ErrorExists; } }
        #endregion
        #region public methods

        /// <summary>
        /// Load parameters. This method provides a way to get parameters from workflow.
        /// </summary>
        public override void LoadParameters()
        {
            // Parameter index 0 is the only TORTAZAPropertyParameter read; when it is absent every
            // property keeps its default and StartUp still runs, so the missing-printer error is
            // raised.
            TORTAZAPropertyParameter param = WorkflowContext.GetParameter(typeof(TORTAZAPropertyParameter), 0) as TORTAZAPropertyParameter;
            if (param != null)
            {
                LoggerManager.Default.WriteLog("Get TORTAZAPropertyParameter successfully.", (int)LogPriority.Critical, LogCategory.Debug, this);

                CurrentPrinter = param.Properties["DriverInstance"] as string;
                // These casts unbox, so they succeed only when the stored value is a boxed double;
                // a boxed int or a string throws InvalidCastException, which this method does not
                // catch.
                DeviceFwVersion = (double)(param.Properties["DeviceFwVersion"]);
                WebFwVersion = (double)(param.Properties["WebFwVersion"]);
                AssemblyPath = param.Properties["AssemblyPath"] as string;
                this.m_FWReleaseNoteUri = param.Properties["FwReleaseNoteUri"] as string;
            }
            else
            {
                LoggerManager.Default.WriteLog("Get TORTAZAPropertyParameter failed.", (int)LogPriority.Critical, LogCategory.Failure, this);
            }

            this.StartUp();
        }

        /// <summary>
        /// Save parameters. This method provides a way to set to workflow.
        /// </summary>
        public override void SaveParameters()
        { 
        }
        #endregion

        #region event handler

        /// <summary>
        /// Called when the form is switched in.
        /// </summary>
        public override void OnFormSwitchedIn()
        {
            // Disables the close button on the hosting form when this page becomes active.
            CommonControls.Utility.WinMenuUtility.DisableCloseMenuButton(ParentForm);
        }
        #endregion

        #region private or protected methods
        /// <summary>
        /// Starts the up.
        /// </summary>
        private void StartUp()
        {
            CheckCurrentPrinterName();

            // Runs even after CheckCurrentPrinterName reported an error, and String.Format then
            // renders a null or empty printer name as nothing.
            this.m_confirmUpdateInfo.Text = String.Format(Resources.ReleaseNotesTitle, CurrentPrinter, WebFwVersion.ToString());
            if (!string.IsNullOrEmpty(this.m_FWReleaseNoteUri))
            {
                CheckFWReleaseNotes(this.m_FWReleaseNoteUri);
            }
        }

        /// <summary>
        /// Checks the current printer.
        /// </summary>
        private void CheckCurrentPrinterName()
        {
            if (string.IsNullOrEmpty(CurrentPrinter))
            {
                ErrorHandler(Resources.PrinterNameMissedError, ErrorType.APPLICATION, ErrorCode.MissingDeviceName);
                return;
            }
        }

        /// <summary>
        /// Checks the FW release notes.
        /// </summary>
        private bool CheckFWReleaseNotes(string uri)
        {
            // Also true when the machine is offline and nothing was downloaded; the check below
            // then shows whatever file an earlier download left at m_path, if any.
            bool result = DownloadReleaseNotesRTF(uri);  
            if (result)
            {
                if (!string.IsNullOrEmpty(this.m_path) && File.Exists(this.m_path))
                {
                    // The Rtf setter expects RTF markup, and a file that is not valid RTF makes it
                    // throw ArgumentException.
                    this.m_RNoteRichTextBox.Rtf = File.ReadAllText(this.m_path);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Downloads the release notes RTF.
        /// </summary>
        /// <param name="uri">The URI.</param>
        private bool DownloadReleaseNotesRTF(string uri)
        {
            try
            {
                // When offline, no request is made and the method still reports success.
                if (InternetStatus.IsConnectedToInternet())
                {
                    var fileWeb = new WebClient();
                    // The address is a format string whose {0} receives the language code:
                    // "notes_{0}.rtf" with a German UI culture becomes "notes_de.rtf". Unbalanced
                    // braces throw FormatException, which the catch below reports as a failed
                    // download.
                    uri = String.Format(uri, GetLocalization());
                    var webFile = new Uri(uri);

                    // DownloadFile overwrites any earlier file at m_path.
                    fileWeb.DownloadFile(webFile, this.m_path);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, (int)LogPriority.High, this);
                // Every failure, including a malformed URI or a network error, is logged and ends
                // as false.
                return false;
            }
            return true;
        }

        private string GetLocalization()
        {
            string localization = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            if (!string.IsNullOrEmpty(localization))
            {
                // Norwegian Nynorsk (nn) and Bokmål (nb) both map to "no", so both request the
                // address formatted with "no"; every other culture passes its two-letter code
                // unchanged.
                if (localization.Equals("nn") || localization.Equals("nb"))
                {
                    localization = "no";
                }
            }

            return localization;
        }
        /// <summary>
        /// Checks the SDK version.
        /// </summary>
        private void CheckSDKVersion()
        {
            try
            {
                IAiOSDK sdk = SDKService.SelectUsingPrinterName(this.CurrentPrinter);
                uint version = sdk.GetSDKVersion();
                // Versions 0 through 5 raise the MinimumSDKVersion error; any exception from
                // selecting the device or reading its version is only logged.
                if (version < (uint)6)
                {
                    ErrorHandler(Resources.MinimumSDKVersion, ErrorType.APPLICATION, ErrorCode.InvalidSDKVersion);
                }
            }
            catch (Exception ex)
            {               
                LoggerManager.Write(ex, (int)LogPriority.Critical, this);
            }
        }
        #endregion

        private void m_UpdateConfirmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
           
        }

        #region designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAReleaseNotesForm));
            this.m_confirmUpdateInfo = new System.Windows.Forms.Label();
            this.m_RNoteRichTextBox = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // m_confirmUpdateInfo
            // 
            resources.ApplyResources(this.m_confirmUpdateInfo, "m_confirmUpdateInfo");
            this.m_confirmUpdateInfo.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_confirmUpdateInfo.Name = "m_confirmUpdateInfo";
            // 
            // m_RNoteRichTextBox
            // 
            resources.ApplyResources(this.m_RNoteRichTextBox, "m_RNoteRichTextBox");
            this.m_RNoteRichTextBox.Name = "m_RNoteRichTextBox";
            // 
            // TORTAZAReleaseNotesForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_RNoteRichTextBox);
            this.Controls.Add(this.m_confirmUpdateInfo);
            this.Name = "TORTAZAReleaseNotesForm";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion
    }
}
