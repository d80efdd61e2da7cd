/*
 * Shows a sign-in dialog that collects a username and password and starts a session through the
 * default application object. OK is enabled only while both fields hold text. Login disables the
 * panel, calls NewSession and treats any exception as bad credentials: the error label is shown
 * and the username is selected again. On success the dialog result is set to OK and the form
 * closes. While the form exists, the JumpManager from the service locator is flagged as holding a
 * modal form. OnLoad registers the form as its dialog instance, and OnClosed clears both.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CommonControls.Button;
using CommonControls.CheckBox;
using CommonControls.TextBox;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.PhotoBucket
{
    [DesignerCategory("form")]
    public partial class PhotoBucketLoginForm : CommonControls.Forms.BlackFadeForm
    {

        #region Private Field(s)

        private readonly PhotoBucketApplication m_PhotoBucketApplication;

        #endregion

        /// <summary>
        /// Stays null when there is no service locator or no JumpManager service, which is why
        /// every use checks for null.
        /// </summary>
        private JumpManager m_JumpManager;

        protected override void OnLoad(EventArgs e)
        {

            if (m_JumpManager != null)
            {
                m_JumpManager.DialogInstance = this;
            }

            base.OnLoad(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            if (m_JumpManager != null)
            {
                // Clears both values so the JumpManager no longer refers to a form that has
                // closed.
                m_JumpManager.isModelForm = false;
                m_JumpManager.DialogInstance = null;
            }

            base.OnClosed(e);
        }

        #region Constructor(s)

        public PhotoBucketLoginForm()
        {
            // Captured once, before the controls exist; every login attempt uses this application
            // object.
            m_PhotoBucketApplication = PhotoBucketApplication.Default;

            InitializeComponent();

            if (ServiceLocator.Current != null)
            {
                m_JumpManager
                    = ServiceLocator.Current.GetService<JumpManager>();
            }

            // Raised when the form is built, not when it is shown; OnClosed lowers it again.
            if (m_JumpManager != null)
                m_JumpManager.isModelForm = true;

            Icon = CommonControls.Properties.Resources.AiO;

        }

        #endregion

        #region Property(s)

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>The username.</value>
        public string Username
        {
            get { return m_UsernameTextBox.Text; }
            set { m_UsernameTextBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get { return m_PasswordTextBox.Text; }
            set { m_PasswordTextBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether password should be remembered or not.
        /// </summary>
        /// <value><c>true</c> if the password should be remembered; otherwise, <c>false</c>.</value>
        public bool KeepSignedIn
        {
            // The form never reads this value itself; it only exposes the checkbox, which the
            // designer checks by default, to the caller.
            get { return m_RememberPasswordCheckBox.Checked; }
            set { m_RememberPasswordCheckBox.Checked = value; }
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Both text boxes share this handler, so any edit rechecks both fields: "bob" with an
        /// empty password leaves OK disabled.
        /// </summary>
        void InputTextBox_TextChanged(object sender, EventArgs e)
        {
            var validUsername = !String.IsNullOrEmpty(m_UsernameTextBox.Text);
            var validPassword = !String.IsNullOrEmpty(m_PasswordTextBox.Text);

            m_OkButton.Enabled = validUsername && validPassword;
        }

        void m_OkButton_Click(object sender, EventArgs e)
        {
            Login();
        }

        void Login()
        {
            var username = m_UsernameTextBox.Text;
            var password = m_PasswordTextBox.Text;

            try
            {
                Cursor = Cursors.WaitCursor;

                m_WrongCredentialLabel.Visible = false;
                // Disabling the panel blocks edits and repeated clicks while the blocking
                // NewSession call runs.
                m_MainPanel.Enabled = false;

                var successful = false;
                //Start a new session
                try
                {
                    // Any exception counts as failure; the caller does not tell bad credentials
                    // apart from other errors.
                    m_PhotoBucketApplication.NewSession(username, password);

                    successful = true;
                }
                catch (Exception e)
                {
                    // Re-enabled here, before the finally block runs, because a control inside a
                    // disabled panel cannot take the focus that the next lines set.
                    m_MainPanel.Enabled = true;
                    m_UsernameTextBox.SelectAll();
                    m_UsernameTextBox.Focus();

                    m_WrongCredentialLabel.Visible = true;

                    LoggerManager.Write(e, LogType.Error, this);
                }

                // Closing happens outside the inner try, so an exception thrown while closing is
                // not reported as wrong credentials.
                if (successful)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            finally
            {
                // Runs on every path, so the panel and cursor are restored even after a successful
                // close.
                m_MainPanel.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        #endregion
    }
}
