namespace TorraTo
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Net;
    using System.Windows.Forms;

    using CommonControls.Forms;
    using CommonControls.Scroll;
    using Inkjet.Diagnostics.Logging;
    using Inkjet.Utilities;
    using TorraTo.Properties;

    /// <summary>
    /// A class for display the Firmware Release Note in rtf format.
    /// </summary>
    [System.ComponentModel.DesignerCategory("form")]
    public partial class FirmwareRleaseNoteForm : BlackFadeForm
    {
        /// <summary>
        /// The Firmware rtf name.
        /// </summary>
        private const string RTFName = "RleaseNote.rtf";

        /// <summary>
        /// To initalize the forms.
        /// </summary>
        /// <param name="printerName">The printer name.</param>
        /// <param name="firmwareVer">the firmware version</param>
        public FirmwareRleaseNoteForm(string printerName, string firmwareVer)
        {
            // Starts true and is never changed in the code shown here, so it does not affect how
            // the form behaves.
            m_ShowForm = true;

            InitializeComponent();

            this.Icon = Resources.AiO;

            // Displays the firmware version of the printer
            this.label1.Text = string.Format(this.label1.Text, printerName, firmwareVer);

            m_Scrollbars = new InternalScrollbars(this.richTextBox1);

            this.richTextBox1.ReadOnly = true;

            m_path = Path.Combine(DownloadFolderManager.Initalize(), RTFName);

            // Subscription the closed event of the form
            this.Closed += new EventHandler(this.FirmwareRleaseNoteForm_Closed);
        }

        /// <summary>
        /// An event handler for when back buttom is pressed in this form.
        /// </summary>
        /// <param name="obj">The form that raised the event.</param>
        public delegate void ReleaseNotesFromCancel(object obj);

        /// <summary>
        /// An event handler for when the form is closed.
        /// </summary>
        /// <param name="obj">The form that raised the event.</param>
        public delegate void ReleaseNotesFromClose(object obj);

        /// <summary>
        /// An event handler for when next buttom is pressed in this form.
        /// </summary>
        /// <param name="obj">The form that raised the event.</param>
        public delegate void ReleaseNotesFromNext(object obj);

        /// <summary>
        /// The event delegator of the Release Note form.
        /// </summary>
        public event ReleaseNotesFromCancel CancelEventHandler;
        
        /// <summary>
        /// The event delegator of the Release Note form.
        /// </summary>
        public event ReleaseNotesFromNext NextEventHandler;

        /// <summary>
        /// The event delegator of the Release Note form.
        /// </summary>
        public event ReleaseNotesFromClose CloseEventHandler;

        /// <summary>
        /// To determine the form need to forcing close.
        /// </summary>
        private bool m_ShowForm;

        /// <summary>
        /// The path of the rtf.
        /// </summary>
        private readonly string m_path;

        /// <summary>
        /// The scrollbar of the form.
        /// </summary>
        private InternalScrollbars m_Scrollbars;

        /// <summary>
        /// Overrides the form closing to notify the subscribers that the form is closing.
        /// </summary>
        /// <param name="e">The class that contain information with the event</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Informs the subscribers of the closing
            if (this.CloseEventHandler != null)
            {
                // Subscribers receive null instead of this form, so they cannot tell which form is
                // closing from the argument. This runs before base.OnClosing, so it fires even if
                // a Closing handler then cancels the close.
                this.CloseEventHandler(null);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Removes the downloaded notes after the form has closed, so the next download starts
        /// without a stale file. This only works because m_path is the same fixed name in the
        /// download folder each time.
        /// </summary>
        private void FirmwareRleaseNoteForm_Closed(object sender, EventArgs e)
        {
            // A delete failure, such as the file being locked, is logged and swallowed so that
            // closing the form never throws.
            try
            {
                // To delete the temporary rtf file
                if (!string.IsNullOrEmpty(m_path) && File.Exists(m_path))
                {
                    File.Delete(m_path);
                }
            }
            catch (Exception)
            {
                // Log that the temporary file could not be cleared
                LoggerManager.Default.WriteLog("Fail to delete the temporary firmware release note", Inkjet.Diagnostics.Logging.LogLevel.Error, LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Download the rtf base on the language.
        /// </summary>
        /// <param name="uri">The directory to download the rtf</param>
        private bool DownloadReleaseNotesRTF(string uri)
        {
            WebClient client = null;

            try
            {
                // Only download when the internet is available
                if (InternetStatus.IsConnectedToInternet())
                {
                    // The download happens only when the connection check passes. Otherwise
                    // nothing is downloaded and the method still returns true.
                    client = new WebClient();

                    // Adding the file extension and the direction of the file to be download.
                    uri = string.Format(uri, this.GetLocalization());

                    // The URI to be download
                    Uri url = new Uri(uri);

                    // Initize the client to begin the download
                    client.DownloadFile(url, m_path);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Default.WriteException(ex, Inkjet.Diagnostics.Logging.LogLevel.Error, this);
                return false;
            }

            // True means the download did not throw, not that a file was fetched. With no
            // connection this returns true without downloading anything.
            return true;
        }

        /// <summary>
        /// Download the rtf base on the language and load it into the form.
        /// </summary>
        /// <param name="uri">The directory to download the rtf</param>
        public bool CanDisplayReleaseNote(string uri)
        {
            bool status = DownloadReleaseNotesRTF(uri);

            if (status)
            {
                // Read the file as test into the richtextbox lable
                if (!string.IsNullOrEmpty(m_path) && File.Exists(m_path))
                {
                    // Setting Rtf throws ArgumentException if the file is not valid RTF. The
                    // exception is not caught here, so it reaches the caller.
                    this.richTextBox1.Rtf = File.ReadAllText(m_path);
                }
                
                // This also returns true when no file exists, for example when there was no
                // connection. In that case the form shows an empty text box.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the form on top of the other windows.
        /// </summary>
        public void DisplayReleaseNote(string uri)
        {
            // The uri parameter is ignored here. The content has to be loaded beforehand through
            // CanDisplayReleaseNote.
            this.Show();
            this.TopMost = true;
        }

        /// <summary>
        /// CancelEventHandler is invoked without a null check, so clicking Cancel throws
        /// NullReferenceException if nothing has subscribed.
        /// </summary>
        private void customButtonCancel_Click(object sender, EventArgs e)
        {
            // The event hanlder till the main form to close RleaseForm
            this.CancelEventHandler(this);
        }

        /// <summary>
        /// NextEventHandler has the same requirement. It must be subscribed before the form is
        /// shown.
        /// </summary>
        private void customButtonNext_Click(object sender, EventArgs e)
        {
            // The event hanlder till the main form to call the AlertForm
            this.NextEventHandler(this);
        }

        /// <summary>
        /// Gets the localization.
        /// </summary>
        private string GetLocalization()
        {
            // The two-letter ISO code is used as-is, so the server must host a file for every UI
            // language that can occur.
            string language = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

            // 2 letters for current UI language is guaranteed
            if (!string.IsNullOrEmpty(language))
            {
                // .net Norwegian interpret as nn but server use "no"
                if (language.Equals("nn") || language.Equals("nb"))
                {
                    // Both Norwegian variants, Nynorsk and Bokmål, map to the single "no" file
                    // that the server provides.
                    language = "no";
                }
            }

            return language;
        }

        #region virtual method
        /// <summary>
        /// Overrides the painting routine to handle the background aesthetics.
        /// </summary>
        /// <param name="e">The class that contain information with the event</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle formRect = new Rectangle(0, 0, this.Width, this.Height);

            // Specify the gradient colors.
            Color startColor = Color.FromArgb(104, 104, 102);
            Color endColor = Color.FromArgb(26, 26, 26);

            // Paint the form background with a linear gradient.
            LinearGradientBrush gradBrush = new LinearGradientBrush(formRect, startColor, endColor, LinearGradientMode.Vertical);
            Blend blend = new Blend();
            // The colour reaches endColor at 28% of the height and stays flat below that, so only
            // the top band shows a gradient.
            blend.Factors = new float[] { 0.0F, 1.0F, 1.0F };
            blend.Positions = new float[] { 0.0F, 0.28F, 1.0F };
            gradBrush.Blend = blend;
            // A new brush is created on every paint and is not disposed here.
            g.FillRectangle(gradBrush, formRect);
        }
        #endregion
    }
}
