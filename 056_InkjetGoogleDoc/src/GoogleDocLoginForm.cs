/*
 * A modal sign-in dialog that collects an email, a password and, when asked for, a captcha answer,
 * and passes them to GoogleDocManager. Login drives the flow: it checks the inputs, locks the
 * panels, calls the manager, then either closes with OK or shows the form again with an error row
 * or a captcha row chosen by SetUiState. A captcha demand stores a token and an image URL in
 * fields. A BackgroundWorker then downloads the image while Sign In stays disabled.
 * UpdateSignInButtonState runs on every text change and also reads the stored token.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Google.GData.Client;
using Inkjet.Core;

namespace Inkjet.GoogleDoc
{
    [System.ComponentModel.DesignerCategory("form")]
    public partial class GoogleDocLoginForm : CommonControls.Forms.BlackFadeForm
    {
        /// <summary>
        /// Created before InitializeComponent. Its DoWork and RunWorkerCompleted handlers are
        /// attached in InitializeCaptchaLoadingWorker.
        /// </summary>
        private readonly System.ComponentModel.BackgroundWorker m_CaptchaLoadingWorker;

        /// <summary>
        /// Filled only from a DocCaptchaRequiredException in Login and cleared before each attempt.
        /// While it is non-empty, the next Login sends the captcha answer, and Sign In needs
        /// captcha text.
        /// </summary>
        private string m_CurrentCaptchaToken;
        /// <summary>
        /// Written by Login before StartLoadingCaptcha runs the worker, and read by DoWork on the
        /// worker thread.
        /// </summary>
        private string m_CurrentCaptchaUrl;
        /// <summary>
        /// Stays null when there is no ServiceLocator or no registered JumpManager, so every use is
        /// null-checked.
        /// </summary>
        private JumpManager m_JumpManager;

        #region  #  Property Getter/Setter

        #region Property Email
        public string Email
        {
            get { return m_EmailTextBox.Text; }
            set { m_EmailTextBox.Text = value; }
        }
        #endregion

        #region Property Password

        public string Password
        {
            get { return m_PasswordTextBox.Text; }
            set { m_PasswordTextBox.Text = value; }
        }

        #endregion

        #region Property StaySignedIn

        public bool StaySignedIn
        {
            get { return m_StaySignedInCheckBox.Checked; }
        }

        #endregion

        #endregion  // Property Getter/Setter


        #region Constructor
        /// <summary>
        /// UpdateSignInButtonState runs after InitializeComponent so the button's first state
        /// matches whatever text the designer put in the boxes.
        /// </summary>
        public GoogleDocLoginForm()
        {
            m_CaptchaLoadingWorker = new System.ComponentModel.BackgroundWorker();
            InitializeComponent();

            if (ServiceLocator.Current != null)
            {
                m_JumpManager = ServiceLocator.Current.GetService<JumpManager>();
            }

            if (m_JumpManager != null)
            {
                m_JumpManager.isModelForm = true;
            }

            InitializeCaptchaLoadingWorker();
            UpdateSignInButtonState();
            Icon = CommonControls.Properties.Resources.AiO;
        }

        #endregion

        #region  #  Events Settings


        #region Event OnLoad

        /// <summary>
        /// The manager points at this dialog only while it is open. OnClosed clears both
        /// DialogInstance and isModelForm.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (m_JumpManager != null)
            {
                m_JumpManager.DialogInstance = this;
            }
            base.OnLoad(e);
        }

        #endregion

        #region Event OnClosed

        protected override void OnClosed(EventArgs e)
        {
            if (m_JumpManager != null)
            {
                m_JumpManager.isModelForm = false;
                m_JumpManager.DialogInstance = null;
            }
            base.OnClosed(e);
        }

        #endregion


        #region Event WorkerCompleted

        /// <summary>
        /// If called off the UI thread, it re-invokes itself through Invoke with the same arguments
        /// and returns. It also re-enables the Sign In button that StartLoadingCaptcha disabled.
        /// </summary>
        private void m_CaptchaLoadingWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // invoke marshalling
            if (InvokeRequired)
            {
                var runWorkerCompletedHandler = new System.ComponentModel.RunWorkerCompletedEventHandler(m_CaptchaLoadingWorker_RunWorkerCompleted);
                object[] paramArray = { sender, e };
                Invoke(runWorkerCompletedHandler, paramArray);
                return;
            }

            m_SignInButton.Enabled = true;

            if (e.Error != null)
            {
                Diagnostics.Logging.LoggerManager.Write(e.Error, Diagnostics.Logging.LogLevel.Error, this);
            }

            // A failed download, or a result that is not an Image, leaves null here, so the
            // picture box shows its ErrorImage instead.
            var downloadedImage = e.Error == null ? e.Result as Image : null;
            m_CaptchaPictureBox.Image = downloadedImage ?? m_CaptchaPictureBox.ErrorImage;
            Cursor = Cursors.Arrow;
        }

        #endregion

        #region Event WorkerLoadComponent

        /// <summary>
        /// Runs on the worker thread. Any exception from the download or from decoding reaches the
        /// completed handler as e.Error, not as a crash here.
        /// </summary>
        private void m_CaptchaLoadingWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var webClient = new WebClient();
            var captchaImageBits = webClient.DownloadData(new Uri(m_CurrentCaptchaUrl));
            var captchaImageStream = new System.IO.MemoryStream(captchaImageBits);
            e.Result = Image.FromStream(captchaImageStream);
        }

        #endregion


        #region Event GoogleDocLoginForm_Load

        /// <summary>
        /// Shows the starting layout: spacer rows on, error and captcha rows hidden, and the window
        /// sized to fit.
        /// </summary>
        private void GoogleDocLoginForm_Load(object sender, EventArgs e)
        {
            SetUiState(false, false, false);
        }

        #endregion

        #region Event m_OKButton_Click

        private void m_OKButton_Click(object sender, EventArgs e)
        {
            Login();
        }

        #endregion

        #region Event m_StaySignedInCheckBox_CheckedChanged

        private void m_StaySignedInCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region Event InputTextBox_TextChanged

        private void InputTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateSignInButtonState();
        }

        #endregion

        #endregion  // Events


        #region Implementation

        private void InitializeCaptchaLoadingWorker()
        {
            m_CaptchaLoadingWorker.WorkerSupportsCancellation = true;
            m_CaptchaLoadingWorker.DoWork += m_CaptchaLoadingWorker_DoWork;
            m_CaptchaLoadingWorker.RunWorkerCompleted += m_CaptchaLoadingWorker_RunWorkerCompleted;
        }

        #region Function Login

        private void Login()
        {
            // These values are read before SetUiState because SetUiState clears the captcha box,
            // which would otherwise lose the answer.
            string userEmail = m_EmailTextBox.Text;
            string userPassword = m_PasswordTextBox.Text;
            string captchaToken = m_CurrentCaptchaToken;
            string captchaAnswer = m_CaptchaTextBox.Text;

            // An empty email or password returns here with focus on that box, leaving the plain
            // layout in place.
            SetUiState(false, false, false);
            if (string.IsNullOrEmpty(userEmail))
            {
                m_EmailTextBox.Focus();
                return;
            }
            if (string.IsNullOrEmpty(userPassword))
            {
                m_PasswordTextBox.Focus();
                return;
            }

            Cursor = Cursors.WaitCursor;
            m_BasicInputPanel.Enabled = false;
            m_SubmitPanel.Enabled = false;
            m_CaptchaPanel.Enabled = false;
            m_StaySignInPanel.Enabled = false;

            bool isLoginSucceeded = false;
            bool isLoginFailed = false;
            bool isCaptchaRequired = false;

            // The captcha token is used for one attempt only. Only a new captcha demand in the
            // catch below fills it again.
            m_CurrentCaptchaToken = string.Empty;
            m_CurrentCaptchaUrl = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(captchaToken))
                {
                    GoogleDocManager.Instance.Login(userEmail, userPassword);
                }
                else
                {
                    GoogleDocManager.Instance.Login(userEmail, userPassword, captchaToken, captchaAnswer);
                }
                // Success comes from IsLoggedIn, not from the call returning without an exception.
                isLoginSucceeded = GoogleDocManager.Instance.IsLoggedIn;
            }
            catch (DocCaptchaRequiredException ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogLevel.Error, this);
                isCaptchaRequired = true;
                m_CurrentCaptchaToken = ex.CaptchaToken;
                m_CurrentCaptchaUrl = ex.CaptchaUrl;
            }
            catch (Exception ex)
            {
                Diagnostics.Logging.LoggerManager.Write(ex, Diagnostics.Logging.LogLevel.Error, this);
                // If an exception occurs while IsLoggedIn is still true, both flags stay false,
                // and the form reopens with no error row.
                isLoginFailed = !GoogleDocManager.Instance.IsLoggedIn;
            }

            Cursor = Cursors.Arrow;

            // Configured is saved as true only when the box is checked and sign-in succeeded. Any
            // failed attempt saves false.
            Properties.Settings.Default.Configured = (m_StaySignedInCheckBox.Checked && isLoginSucceeded);
            Properties.Settings.Default.Save();

            if (isLoginSucceeded)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            m_BasicInputPanel.Enabled = true;
            m_SubmitPanel.Enabled = true;
            m_CaptchaPanel.Enabled = true;
            m_StaySignInPanel.Enabled = true;

            UpdateSignInButtonState();
            // First argument is always true here. A plain failure gives (true, true, false), which
            // shows the error panel with the not-verified label. A captcha gives (true, false,
            // true), which shows the captcha row and hides the error panel.
            SetUiState(true, isLoginFailed, isCaptchaRequired);

            if (isCaptchaRequired)
            {
                // StartLoadingCaptcha disables Sign In until the image worker finishes.
                StartLoadingCaptcha();
                m_CaptchaTextBox.Focus();
            }
            else
            {
                m_EmailTextBox.SelectAll();
                m_EmailTextBox.Focus();
            }
        }

        #endregion

        #region Function StartLoadingCaptcha

        private void StartLoadingCaptcha()
        {
            // If an earlier download is still running, the request is only logged. The picture box
            // keeps its current image, and the running download's result is what appears.
            if (m_CaptchaLoadingWorker.IsBusy)
            {
                Diagnostics.Logging.LoggerManager.Write("Background worker is busy. Can't get captha image now!", Diagnostics.Logging.LogLevel.Error, this);
                return;
            }

            m_SignInButton.Enabled = false;
            m_CaptchaPictureBox.Image = Properties.Resources.Loading;
            m_CaptchaLoadingWorker.RunWorkerAsync();
            // The completed handler sets the cursor back to Arrow.
            Cursor = Cursors.AppStarting;
        }

        #endregion


        #region Function SetUiState

        /// <summary>
        /// Lays out the TableLayoutPanel rows. With no captcha, exactly one of the error panel (row
        /// 3) and spacer 2 (row 4) is visible. With a captcha, every spacer and the error panel are
        /// hidden and only the captcha row is added.
        /// </summary>
        private void SetUiState(bool loginFailed, bool notVerified, bool captchaRequired)
        {
            m_MainLayoutPanel.SuspendLayout();

            m_DummyPanel1.Visible = !captchaRequired;
            m_WrongCredentialPanel.Visible = (!captchaRequired && loginFailed);
            m_NotVerifiedLabel.Visible = notVerified;
            m_WrongCredentialLabel.Visible = !notVerified;
            m_DummyPanel2.Visible = (!captchaRequired && loginFailed == false);
            m_DummyPanel3.Visible = !captchaRequired;
            m_DummyPanel4.Visible = !captchaRequired;

            m_BasicInputPanel.Visible = true;
            m_CaptchaPanel.Visible = captchaRequired;
            m_SubmitPanel.Visible = true;

            // Clears the captcha box on every call, so a stale answer is never resent.
            m_CaptchaTextBox.Text = string.Empty;

            m_MainLayoutPanel.ResumeLayout(true);
            // Runs after ResumeLayout(true) so the window takes the size of the panel once the
            // rows have been laid out.
            ClientSize = m_MainLayoutPanel.Size;
        }

        #endregion

        #region Function UpdateSignInButtonState

        private void UpdateSignInButtonState()
        {
            bool nonEmptyEmail = string.IsNullOrEmpty(m_EmailTextBox.Text) == false;
            bool nonEmptyPassword = string.IsNullOrEmpty(m_PasswordTextBox.Text) == false;
            // Captcha text is required only while a token is stored. With no token this is true.
            // With a token and an empty box it is false, so Sign In stays disabled.
            bool captchaSatisified = !string.IsNullOrEmpty(m_CurrentCaptchaToken)
                                 ? string.IsNullOrEmpty(m_CaptchaTextBox.Text) == false
                                 : true;

            m_SignInButton.Enabled = (nonEmptyEmail && nonEmptyPassword && captchaSatisified);
        }

        #endregion

        #endregion  // Implementation
    }
}
