/*
 * Dialog that collects an email and password and signs in through PicasaApplication.Default.Login
 * on the UI thread, closing with DialogResult.OK on success. When the service asks for a captcha,
 * Login stores the token and image URL, shows the captcha panel and downloads the image on a
 * BackgroundWorker. The next sign-in then sends the token with the typed text. SetUiState picks
 * which rows of the layout table are visible and resizes the dialog to fit. While it is open, the
 * form registers itself as the modal dialog with the JumpManager from ServiceLocator, and clears
 * that registration when it closes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using CommonControls.Button;
using CommonControls.CheckBox;
using CommonControls.Forms;
using CommonControls.TextBox;
using Google.GData.Client;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;
using Inkjet.Picasa.Properties;
using CommonResources = CommonControls.Properties.Resources;

#endregion

namespace Inkjet.Picasa
{
    [DesignerCategory("form")]
    public class PicasaLoginForm : BlackFadeForm
    {
        #region 控件

        private IContainer components;
        private Label m_EmailLabel;
        private CustomTextBox m_EmailTextBox;
        private CustomButton m_SignInButton;
        private CustomButton m_CancelButton;
        private Label m_PasswordLabel;
        private CustomTextBox m_PasswordTextBox;
        private CustomCheckBox m_StaySignedInCheckBox;
        private PictureBox m_CaptchaPictureBox;
        private CustomTextBox m_CaptchaTextBox;
        private Label m_CaptchaTipLabel;
        private Panel m_BasicInputPanel;
        private Panel m_CaptchaPanel;
        private Panel m_SubmitPanel;
        private Panel m_DummyPanel1;
        private Panel m_WrongCredentialPanel;
        private Panel m_StaySignInPanel;
        private Panel m_DummyPanel3;
        private Label m_WrongCredentialLabel;
        private TableLayoutPanel m_MainLayoutPanel;
        private Panel m_DummyPanel2;
        private Panel m_DummyPanel4;
        private Label m_NotVerifiedLabel;

        /// <summary>
        /// An empty or null value means no captcha is pending. A non-empty value makes Login use
        /// the captcha overload and makes UpdateSignInButtonState require captcha text. It is set
        /// only from a CaptchaRequiredException and cleared before every attempt.
        /// </summary>
        private string m_CurrentCaptchaToken;
        /// <summary>
        /// Written in Login before StartLoadingCaptcha starts the worker, then read by DoWork on
        /// the worker thread.
        /// </summary>
        private string m_CurrentCaptchaUrl;
        private JumpManager m_JumpManager;

        private readonly BackgroundWorker m_CaptchaLoadingWorker;

        #endregion

        #region 构造函数

        public PicasaLoginForm()
        {
            m_CaptchaLoadingWorker = new BackgroundWorker();

            InitializeComponent();

            //设置弹出框属性
            if (ServiceLocator.Current != null)
            {
                m_JumpManager = ServiceLocator.Current.GetService<JumpManager>();
            }
            if (m_JumpManager != null)
            {
                m_JumpManager.isModelForm = true;
            }

            InitializeCaptchaLoadingWorker();
            // Sets the initial Sign In state. Later updates come through InputTextBox_TextChanged,
            // which also fires when the Email or Password setters assign text.
            UpdateSignInButtonState();

            Icon = CommonResources.AiO;
        }

        #endregion

        #region 设计器

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PicasaLoginForm));
            m_EmailLabel = new Label();
            m_EmailTextBox = new CustomTextBox();
            m_SignInButton = new CustomButton();
            m_CancelButton = new CustomButton();
            m_PasswordLabel = new Label();
            m_PasswordTextBox = new CustomTextBox();
            m_StaySignedInCheckBox = new CustomCheckBox();
            m_CaptchaPictureBox = new PictureBox();
            m_CaptchaTipLabel = new Label();
            m_CaptchaTextBox = new CustomTextBox();
            m_BasicInputPanel = new Panel();
            m_CaptchaPanel = new Panel();
            m_SubmitPanel = new Panel();
            m_DummyPanel1 = new Panel();
            m_WrongCredentialPanel = new Panel();
            m_NotVerifiedLabel = new Label();
            m_WrongCredentialLabel = new Label();
            m_StaySignInPanel = new Panel();
            m_DummyPanel3 = new Panel();
            m_MainLayoutPanel = new TableLayoutPanel();
            m_DummyPanel4 = new Panel();
            m_DummyPanel2 = new Panel();
            ((ISupportInitialize)m_CaptchaPictureBox).BeginInit();
            m_BasicInputPanel.SuspendLayout();
            m_CaptchaPanel.SuspendLayout();
            m_SubmitPanel.SuspendLayout();
            m_WrongCredentialPanel.SuspendLayout();
            m_StaySignInPanel.SuspendLayout();
            m_MainLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_EmailLabel
            // 
            m_EmailLabel.BackColor = Color.Transparent;
            m_EmailLabel.ForeColor = Color.FromArgb(198, 196, 196);
            resources.ApplyResources(m_EmailLabel, "m_EmailLabel");
            m_EmailLabel.Name = "m_EmailLabel";
            // 
            // m_EmailTextBox
            // 
            m_EmailTextBox.AllowedCharacters = (List<char>)resources.GetObject("m_EmailTextBox.AllowedCharacters");
            resources.ApplyResources(m_EmailTextBox, "m_EmailTextBox");
            m_EmailTextBox.BackColor = Color.Transparent;
            m_EmailTextBox.BeepIfMaximumLengthExceeded = true;
            m_EmailTextBox.CharactersToUse = CharacterSet.All;
            m_EmailTextBox.MaxLength = 32767;
            m_EmailTextBox.Name = "m_EmailTextBox";
            m_EmailTextBox.PasswordChar = '\0';
            m_EmailTextBox.ReadOnly = false;
            m_EmailTextBox.RestrictedCharacters = (List<char>)resources.GetObject("m_EmailTextBox.RestrictedCharacters");
            m_EmailTextBox.UseSystemPasswordChar = false;
            m_EmailTextBox.TextChanged += InputTextBox_TextChanged;
            // 
            // m_SignInButton
            // 
            resources.ApplyResources(m_SignInButton, "m_SignInButton");
            m_SignInButton.ButtonStyle = ButtonStyle.Normal;
            m_SignInButton.Name = "m_SignInButton";
            m_SignInButton.UseVisualStyleBackColor = false;
            m_SignInButton.Click += m_OKButton_Click;
            // 
            // m_CancelButton
            // 
            resources.ApplyResources(m_CancelButton, "m_CancelButton");
            m_CancelButton.ButtonStyle = ButtonStyle.Normal;
            m_CancelButton.DialogResult = DialogResult.Cancel;
            m_CancelButton.Name = "m_CancelButton";
            m_CancelButton.UseVisualStyleBackColor = false;
            // 
            // m_PasswordLabel
            // 
            m_PasswordLabel.BackColor = Color.Transparent;
            m_PasswordLabel.ForeColor = Color.FromArgb(198, 196, 196);
            resources.ApplyResources(m_PasswordLabel, "m_PasswordLabel");
            m_PasswordLabel.Name = "m_PasswordLabel";
            // 
            // m_PasswordTextBox
            // 
            m_PasswordTextBox.AllowedCharacters = (List<char>)resources.GetObject("m_PasswordTextBox.AllowedCharacters");
            resources.ApplyResources(m_PasswordTextBox, "m_PasswordTextBox");
            m_PasswordTextBox.BackColor = Color.Transparent;
            m_PasswordTextBox.BeepIfMaximumLengthExceeded = true;
            m_PasswordTextBox.CharactersToUse = CharacterSet.All;
            m_PasswordTextBox.MaxLength = 32767;
            m_PasswordTextBox.Name = "m_PasswordTextBox";
            m_PasswordTextBox.PasswordChar = '●';
            m_PasswordTextBox.ReadOnly = false;
            m_PasswordTextBox.RestrictedCharacters = (List<char>)resources.GetObject("m_PasswordTextBox.RestrictedCharacters");
            m_PasswordTextBox.UseSystemPasswordChar = true;
            m_PasswordTextBox.TextChanged += InputTextBox_TextChanged;
            // 
            // m_StaySignedInCheckBox
            // 
            resources.ApplyResources(m_StaySignedInCheckBox, "m_StaySignedInCheckBox");
            m_StaySignedInCheckBox.BackColor = Color.Transparent;
            m_StaySignedInCheckBox.Checked = true;
            m_StaySignedInCheckBox.CheckState = CheckState.Checked;
            m_StaySignedInCheckBox.ForeColor = Color.FromArgb(198, 196, 196);
            m_StaySignedInCheckBox.ForeColorDisabled = Color.FromArgb(77, 77, 77);
            m_StaySignedInCheckBox.Name = "m_StaySignedInCheckBox";
            m_StaySignedInCheckBox.UseVisualStyleBackColor = false;
            // 
            // m_CaptchaPictureBox
            // 
            resources.ApplyResources(m_CaptchaPictureBox, "m_CaptchaPictureBox");
            m_CaptchaPictureBox.BackColor = Color.Transparent;
            m_CaptchaPictureBox.BorderStyle = BorderStyle.FixedSingle;
            m_CaptchaPictureBox.Image = Resources.Loading;
            m_CaptchaPictureBox.Name = "m_CaptchaPictureBox";
            m_CaptchaPictureBox.TabStop = false;
            // 
            // m_CaptchaTipLabel
            // 
            m_CaptchaTipLabel.BackColor = Color.Transparent;
            m_CaptchaTipLabel.ForeColor = Color.FromArgb(198, 196, 196);
            resources.ApplyResources(m_CaptchaTipLabel, "m_CaptchaTipLabel");
            m_CaptchaTipLabel.Name = "m_CaptchaTipLabel";
            // 
            // m_CaptchaTextBox
            // 
            m_CaptchaTextBox.AllowedCharacters = (List<char>)resources.GetObject("m_CaptchaTextBox.AllowedCharacters");
            resources.ApplyResources(m_CaptchaTextBox, "m_CaptchaTextBox");
            m_CaptchaTextBox.BackColor = Color.Transparent;
            m_CaptchaTextBox.BeepIfMaximumLengthExceeded = true;
            m_CaptchaTextBox.CharactersToUse = CharacterSet.All;
            m_CaptchaTextBox.MaxLength = 32767;
            m_CaptchaTextBox.Name = "m_CaptchaTextBox";
            m_CaptchaTextBox.PasswordChar = '\0';
            m_CaptchaTextBox.ReadOnly = false;
            m_CaptchaTextBox.RestrictedCharacters = (List<char>)resources.GetObject("m_CaptchaTextBox.RestrictedCharacters");
            m_CaptchaTextBox.UseSystemPasswordChar = false;
            m_CaptchaTextBox.TextChanged += InputTextBox_TextChanged;
            // 
            // m_BasicInputPanel
            // 
            m_BasicInputPanel.Controls.Add(m_PasswordLabel);
            m_BasicInputPanel.Controls.Add(m_EmailLabel);
            m_BasicInputPanel.Controls.Add(m_PasswordTextBox);
            m_BasicInputPanel.Controls.Add(m_EmailTextBox);
            resources.ApplyResources(m_BasicInputPanel, "m_BasicInputPanel");
            m_BasicInputPanel.Name = "m_BasicInputPanel";
            // 
            // m_CaptchaPanel
            // 
            m_CaptchaPanel.Controls.Add(m_CaptchaTextBox);
            m_CaptchaPanel.Controls.Add(m_CaptchaTipLabel);
            m_CaptchaPanel.Controls.Add(m_CaptchaPictureBox);
            resources.ApplyResources(m_CaptchaPanel, "m_CaptchaPanel");
            m_CaptchaPanel.Name = "m_CaptchaPanel";
            // 
            // m_SubmitPanel
            // 
            m_SubmitPanel.Controls.Add(m_CancelButton);
            m_SubmitPanel.Controls.Add(m_SignInButton);
            resources.ApplyResources(m_SubmitPanel, "m_SubmitPanel");
            m_SubmitPanel.Name = "m_SubmitPanel";
            // 
            // m_DummyPanel1
            // 
            resources.ApplyResources(m_DummyPanel1, "m_DummyPanel1");
            m_DummyPanel1.Name = "m_DummyPanel1";
            // 
            // m_WrongCredentialPanel
            // 
            m_WrongCredentialPanel.Controls.Add(m_NotVerifiedLabel);
            m_WrongCredentialPanel.Controls.Add(m_WrongCredentialLabel);
            resources.ApplyResources(m_WrongCredentialPanel, "m_WrongCredentialPanel");
            m_WrongCredentialPanel.Name = "m_WrongCredentialPanel";
            // 
            // m_NotVerifiedLabel
            // 
            m_NotVerifiedLabel.BackColor = Color.Transparent;
            m_NotVerifiedLabel.ForeColor = Color.FromArgb(239, 47, 36);
            resources.ApplyResources(m_NotVerifiedLabel, "m_NotVerifiedLabel");
            m_NotVerifiedLabel.Name = "m_NotVerifiedLabel";
            // 
            // m_WrongCredentialLabel
            // 
            m_WrongCredentialLabel.BackColor = Color.Transparent;
            m_WrongCredentialLabel.ForeColor = Color.FromArgb(239, 47, 36);
            resources.ApplyResources(m_WrongCredentialLabel, "m_WrongCredentialLabel");
            m_WrongCredentialLabel.Name = "m_WrongCredentialLabel";
            // 
            // m_StaySignInPanel
            // 
            m_StaySignInPanel.Controls.Add(m_StaySignedInCheckBox);
            resources.ApplyResources(m_StaySignInPanel, "m_StaySignInPanel");
            m_StaySignInPanel.Name = "m_StaySignInPanel";
            // 
            // m_DummyPanel3
            // 
            resources.ApplyResources(m_DummyPanel3, "m_DummyPanel3");
            m_DummyPanel3.Name = "m_DummyPanel3";
            // 
            // m_MainLayoutPanel
            // 
            resources.ApplyResources(m_MainLayoutPanel, "m_MainLayoutPanel");
            m_MainLayoutPanel.Controls.Add(m_DummyPanel4, 0, 8);
            m_MainLayoutPanel.Controls.Add(m_SubmitPanel, 0, 7);
            m_MainLayoutPanel.Controls.Add(m_DummyPanel3, 0, 6);
            m_MainLayoutPanel.Controls.Add(m_StaySignInPanel, 0, 5);
            m_MainLayoutPanel.Controls.Add(m_WrongCredentialPanel, 0, 3);
            m_MainLayoutPanel.Controls.Add(m_CaptchaPanel, 0, 2);
            m_MainLayoutPanel.Controls.Add(m_BasicInputPanel, 0, 1);
            m_MainLayoutPanel.Controls.Add(m_DummyPanel1, 0, 0);
            m_MainLayoutPanel.Controls.Add(m_DummyPanel2, 0, 4);
            m_MainLayoutPanel.Name = "m_MainLayoutPanel";
            // 
            // m_DummyPanel4
            // 
            resources.ApplyResources(m_DummyPanel4, "m_DummyPanel4");
            m_DummyPanel4.Name = "m_DummyPanel4";
            // 
            // m_DummyPanel2
            // 
            resources.ApplyResources(m_DummyPanel2, "m_DummyPanel2");
            m_DummyPanel2.Name = "m_DummyPanel2";
            // 
            // PicasaLoginForm
            // 
            AcceptButton = m_SignInButton;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(43, 43, 43);
            CancelButton = m_CancelButton;
            resources.ApplyResources(this, "$this");
            Controls.Add(m_MainLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PicasaLoginForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += PicasaLoginForm_Load;
            ((ISupportInitialize)m_CaptchaPictureBox).EndInit();
            m_BasicInputPanel.ResumeLayout(false);
            m_CaptchaPanel.ResumeLayout(false);
            m_SubmitPanel.ResumeLayout(false);
            m_WrongCredentialPanel.ResumeLayout(false);
            m_StaySignInPanel.ResumeLayout(false);
            m_StaySignInPanel.PerformLayout();
            m_MainLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region 方法

        protected override void OnLoad(EventArgs e)
        {
            if (m_JumpManager != null)
            {
                // Pairs with the reset in OnClosed. It is set before base.OnLoad, so it happens
                // before the Load handler lays out the panels.
                m_JumpManager.DialogInstance = this;
            }
            base.OnLoad(e);
        }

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

        #region 传递的参数

        public string Email
        {
            get { return m_EmailTextBox.Text; }
            set { m_EmailTextBox.Text = value; }
        }

        public string Password
        {
            get { return m_PasswordTextBox.Text; }
            set { m_PasswordTextBox.Text = value; }
        }

        public bool StaySignedIn
        {
            // Read-only; the designer starts the checkbox checked.
            get { return m_StaySignedInCheckBox.Checked; }
        }

        #endregion

        #region 控制验证码请求

        private void InitializeCaptchaLoadingWorker()
        {
            m_CaptchaLoadingWorker.WorkerSupportsCancellation = true;
            m_CaptchaLoadingWorker.DoWork += m_CaptchaLoadingWorker_DoWork;
            m_CaptchaLoadingWorker.RunWorkerCompleted += m_CaptchaLoadingWorker_RunWorkerCompleted;
        }

        #endregion

        #region 登录 方法

        /// <summary>
        /// Captcha text and token are copied into locals first, because SetUiState clears the
        /// captcha box and the token field is reset below before the call that uses them.
        /// </summary>
        private void Login()
        {
            string email = m_EmailTextBox.Text;
            string password = m_PasswordTextBox.Text;
            string captchaToken = m_CurrentCaptchaToken;
            string captchaText = m_CaptchaTextBox.Text;

            // Returns the layout to its initial state and hides any earlier error or captcha row.
            // If email or password is empty, the method stops here and only moves focus.
            SetUiState(false, false, false);

            if (string.IsNullOrEmpty(email))
            {
                m_EmailTextBox.Focus();
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                m_PasswordTextBox.Focus();
                return;
            }

            Cursor = Cursors.WaitCursor;
            m_BasicInputPanel.Enabled = false;
            m_SubmitPanel.Enabled = false;
            m_CaptchaPanel.Enabled = false;
            m_StaySignInPanel.Enabled = false;

            bool loginSucceeded = false;
            bool notVerified = false;
            bool captchaRequired = false;

            // Clearing these means any failure other than a new captcha request leaves captcha
            // mode. UpdateSignInButtonState then stops requiring captcha text.
            m_CurrentCaptchaToken = string.Empty;
            m_CurrentCaptchaUrl = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(captchaToken))
                {
                    // Blocks the UI thread until the service answers. The wait cursor and the
                    // disabled panels are the only feedback meanwhile.
                    PicasaApplication.Default.Login(email, password);
                }
                else
                {
                    PicasaApplication.Default.Login(email, password, captchaToken, captchaText);
                }
                loginSucceeded = true;
            }
            catch (CaptchaRequiredException crie)
            {
                LoggerManager.Write(crie, LogLevel.Warn, this);
                captchaRequired = true;
                m_CurrentCaptchaToken = crie.CaptchaToken;
                m_CurrentCaptchaUrl = crie.CaptchaUrl;
            }
            catch (NotVerifiedException nve)
            {
                LoggerManager.Write(nve, LogLevel.Warn, this);
                notVerified = true;
            }
            catch (Exception ex)
            {
                // Any other failure leaves both flags false, so SetUiState(true, false, false)
                // shows the wrong-credential message.
                LoggerManager.Write(ex, LogLevel.Warn, this);
            }

            Cursor = Cursors.Arrow;

            if (loginSucceeded)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                m_BasicInputPanel.Enabled = true;
                m_SubmitPanel.Enabled = true;
                m_CaptchaPanel.Enabled = true;
                m_StaySignInPanel.Enabled = true;

                UpdateSignInButtonState();
                // For example, captchaRequired true hides the error panel and shows the captcha
                // panel, while notVerified true swaps the wrong-credential label for the
                // not-verified one.
                SetUiState(true, notVerified, captchaRequired);

                if (captchaRequired)
                {
                    // The worker reads m_CurrentCaptchaUrl, which was set from the exception just
                    // above.
                    StartLoadingCaptcha();
                    m_CaptchaTextBox.Focus();
                }
                else
                {
                    //Focus the control with the wrong content.
                    m_EmailTextBox.SelectAll();
                    m_EmailTextBox.Focus();
                }
            }
        }

        private void StartLoadingCaptcha()
        {
            // Keeps Sign In disabled until the completed handler runs, so the captcha cannot be
            // submitted before its image arrives.
            m_SignInButton.Enabled = false;
            m_CaptchaPictureBox.Image = Resources.Loading;
            m_CaptchaLoadingWorker.RunWorkerAsync();
            Cursor = Cursors.AppStarting;
        }

        /// <summary>
        /// Three cases cover the layouts. With no failure, every spacer row is shown and the error
        /// and captcha rows are hidden. With a failed login, the error row replaces spacer 2. When
        /// a captcha is required, every spacer and the error row are hidden and the captcha row is
        /// shown.
        /// </summary>
        private void SetUiState(bool loginFailed, bool notVerified, bool captchaRequired)
        {
            m_MainLayoutPanel.SuspendLayout();

            //captcha 为优先界面.
            m_DummyPanel1.Visible = !captchaRequired;
            m_WrongCredentialPanel.Visible = captchaRequired ? false : loginFailed;
            m_NotVerifiedLabel.Visible = notVerified;
            m_WrongCredentialLabel.Visible = !notVerified;
            m_DummyPanel2.Visible = !captchaRequired && !loginFailed;
            m_DummyPanel3.Visible = !captchaRequired;
            m_DummyPanel4.Visible = !captchaRequired;

            // Basic input and submit panels are always visible
            m_BasicInputPanel.Visible = true;
            m_CaptchaPanel.Visible = captchaRequired;
            m_SubmitPanel.Visible = true;

            //Reset the text of captcha textbox but do not call SetUiState recursively.
            m_CaptchaTextBox.Text = string.Empty;

            m_MainLayoutPanel.ResumeLayout(true);

            // Sizes the dialog to the layout panel after the hidden rows drop out, so it shrinks
            // or grows with the current state.
            ClientSize = m_MainLayoutPanel.Size;
        }

        #endregion

        #region 界面状态控制

        private void UpdateSignInButtonState()
        {
            bool hasEmail = !string.IsNullOrEmpty(m_EmailTextBox.Text);
            bool hasPassword = !string.IsNullOrEmpty(m_PasswordTextBox.Text);
            // With no token, hasCaptcha is true whatever the box holds. With a token and an empty
            // captcha box it is false, which disables Sign In.
            bool hasCaptcha = !string.IsNullOrEmpty(m_CurrentCaptchaToken) ? !string.IsNullOrEmpty(m_CaptchaTextBox.Text) : true;

            m_SignInButton.Enabled = hasEmail && hasPassword && hasCaptcha;
        }

        #endregion

        #region Event处理

        private void PicasaLoginForm_Load(object sender, EventArgs e)
        {
            // Wired to Load in InitializeComponent, so the first display uses the no-error,
            // no-captcha layout.
            SetUiState(false, false, false);
        }

        private void m_OKButton_Click(object sender, EventArgs e)
        {
            Login();
        }

        private void InputTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateSignInButtonState();
        }

        #endregion

        #region 验证码加载

        private void m_CaptchaLoadingWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var client = new WebClient();
            // Runs on the worker thread. A download or decode exception reaches RunWorkerCompleted
            // as e.Error instead of being thrown here.
            byte[] data = client.DownloadData(new Uri(m_CurrentCaptchaUrl));
            // The stream is left open because an Image made by Image.FromStream needs its stream
            // for as long as the image is used.
            var stream = new MemoryStream(data);
            e.Result = Image.FromStream(stream);
        }

        private void m_CaptchaLoadingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Marshals to the UI thread if the event arrives elsewhere, since the controls below
            // must be touched on the thread that created them.
            if (InvokeRequired)
            {
                Invoke(new RunWorkerCompletedEventHandler(m_CaptchaLoadingWorker_RunWorkerCompleted), sender, e);
                return;
            }

            // Enables Sign In directly, without the email, password and captcha check in
            // UpdateSignInButtonState; that check runs again on the next text change.
            m_SignInButton.Enabled = true;

            if (e.Error != null)
            {
                LoggerManager.Write(e.Error, LogLevel.Warn, this);
            }

            // Result is read only when there was no error; on failure captcha is null and
            // the ErrorImage is shown.
            var captcha = e.Error == null ? e.Result as Image : null;
            m_CaptchaPictureBox.Image = captcha ?? m_CaptchaPictureBox.ErrorImage;

            Cursor = Cursors.Arrow;
        }

        #endregion
    }
}
