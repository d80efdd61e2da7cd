/*
 * Modal dialog that collects an email and password and logs in through the shared FenriRelService.
 * A shared TextChanged handler enables OK only while both fields hold text. OK calls the service
 * synchronously, then closes with DialogResult.OK on success, or shows an error label and stays
 * open on failure. While open, the form registers itself with the JumpManager from the
 * ServiceLocator and flags a modal dialog; closing clears both settings. Email, Password and
 * RememberPassword read and write the controls directly.
 */
using System;
using System.Windows.Forms;

using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.FenriRel
{
    [System.ComponentModel.DesignerCategory( "form" )]
    public class GalleryLoginForm : BlackFadeForm
    {
        #region Fields

        private System.ComponentModel.IContainer            components;
        private System.Windows.Forms.Label                  m_EmailLabel;
        private CommonControls.TextBox.CustomTextBox        m_EmailTextBox;
        private System.Windows.Forms.Label                  m_PasswordLabel;
        private CommonControls.TextBox.CustomTextBox        m_PasswordTextBox;
        private CommonControls.CheckBox.CustomCheckBox      m_RememberPasswordCheckBox;
        private CommonControls.Button.CustomButton          m_OkButton;
        private CommonControls.Button.CustomButton          m_CancelButton;
        private System.Windows.Forms.Panel                  m_MainPanel;
        private System.Windows.Forms.Label                  m_WrongCredentialLabel;
        private JumpManager                                 m_JumpManager;

        /// <summary>
        /// Set from FenriRelService.Default in the constructor, so every login goes through that
        /// shared instance.
        /// </summary>
        private readonly FenriRelService    m_FenriRelService;

        #endregion


        #region Init & Dispose

        protected override void  Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Text, positions and sizes come from the form's resources via ApplyResources. Cancel
        /// works through DialogResult and CancelButton rather than a click handler, and
        /// AcceptButton makes Enter trigger OK.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GalleryLoginForm));

            m_EmailLabel                 = new System.Windows.Forms.Label();
            m_EmailTextBox               = new CommonControls.TextBox.CustomTextBox();
            m_PasswordLabel              = new System.Windows.Forms.Label();
            m_PasswordTextBox            = new CommonControls.TextBox.CustomTextBox();
            m_RememberPasswordCheckBox   = new CommonControls.CheckBox.CustomCheckBox();
            m_OkButton                   = new CommonControls.Button.CustomButton();
            m_CancelButton               = new CommonControls.Button.CustomButton();
            m_MainPanel                  = new System.Windows.Forms.Panel();
            m_WrongCredentialLabel       = new System.Windows.Forms.Label();
            m_MainPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_EmailLabel
            // 
            resources.ApplyResources(this.m_EmailLabel, "m_EmailLabel");
            this.m_EmailLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_EmailLabel.Name = "m_EmailLabel";
            //
            //m_EmailTextBox
            //
            this.m_EmailTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_EmailTextBox.AllowedCharacters")));
            this.m_EmailTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_EmailTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_EmailTextBox.CharactersToUse = ((CommonControls.TextBox.CharacterSet)(0));
            resources.ApplyResources(this.m_EmailTextBox, "m_EmailTextBox");
            this.m_EmailTextBox.MaxLength = 32767;
            this.m_EmailTextBox.Name = "m_EmailTextBox";
            this.m_EmailTextBox.PasswordChar = '\0';
            this.m_EmailTextBox.ReadOnly = false;
            this.m_EmailTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_EmailTextBox.RestrictedCharacters")));
            this.m_EmailTextBox.UseSystemPasswordChar = false;
            this.m_EmailTextBox.TextChanged += new System.EventHandler(this.InputTextBox_TextChanged);
            // 
            // m_PasswordLabel
            // 
            resources.ApplyResources(this.m_PasswordLabel, "m_PasswordLabel");
            this.m_PasswordLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PasswordLabel.Name = "m_PasswordLabel";
            // 
            // m_PasswordTextBox
            // 
            this.m_PasswordTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_PasswordTextBox.AllowedCharacters")));
            this.m_PasswordTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PasswordTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_PasswordTextBox.CharactersToUse = ((CommonControls.TextBox.CharacterSet)(0));
            resources.ApplyResources(this.m_PasswordTextBox, "m_PasswordTextBox");
            this.m_PasswordTextBox.MaxLength = 32767;
            this.m_PasswordTextBox.Name = "m_PasswordTextBox";
            this.m_PasswordTextBox.PasswordChar = '●';
            this.m_PasswordTextBox.ReadOnly = false;
            this.m_PasswordTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_PasswordTextBox.RestrictedCharacters")));
            this.m_PasswordTextBox.UseSystemPasswordChar = true;
            this.m_PasswordTextBox.TextChanged += new System.EventHandler(this.InputTextBox_TextChanged);
            // 
            // m_RememberPasswordCheckBox
            // 
            resources.ApplyResources(this.m_RememberPasswordCheckBox, "m_RememberPasswordCheckBox");
            this.m_RememberPasswordCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_RememberPasswordCheckBox.Checked = true;
            this.m_RememberPasswordCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_RememberPasswordCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_RememberPasswordCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_RememberPasswordCheckBox.Name = "m_RememberPasswordCheckBox";
            this.m_RememberPasswordCheckBox.UseVisualStyleBackColor = false;
            // 
            // m_OkButton
            // 
            this.m_OkButton.ButtonStyle = ((CommonControls.Button.ButtonStyle)(1));
            resources.ApplyResources(this.m_OkButton, "m_OkButton");
            this.m_OkButton.Name = "m_OkButton";
            this.m_OkButton.UseVisualStyleBackColor = true;
            this.m_OkButton.Click += new System.EventHandler(this.m_OkButton_Click);
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.ButtonStyle = ((CommonControls.Button.ButtonStyle)(1));
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            //
            //m_MainPanel
            //
            this.m_MainPanel.Controls.Add(this.m_WrongCredentialLabel);
            this.m_MainPanel.Controls.Add(this.m_CancelButton);
            this.m_MainPanel.Controls.Add(this.m_OkButton);
            this.m_MainPanel.Controls.Add(this.m_EmailLabel);
            this.m_MainPanel.Controls.Add(this.m_RememberPasswordCheckBox);
            this.m_MainPanel.Controls.Add(this.m_EmailTextBox);
            this.m_MainPanel.Controls.Add(this.m_PasswordTextBox);
            this.m_MainPanel.Controls.Add(this.m_PasswordLabel);
            resources.ApplyResources(this.m_MainPanel, "m_MainPanel");
            this.m_MainPanel.Name = "m_MainPanel";
            //
            //m_WrongCredentialLabel
            //
            this.m_WrongCredentialLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_WrongCredentialLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(47)))), ((int)(((byte)(36)))));
            resources.ApplyResources(m_WrongCredentialLabel, "m_WrongCredentialLabel");
            this.m_WrongCredentialLabel.Name = "m_WrongCredentialLabel";
            //
            //GalleryLoginForm
            //
            this.AcceptButton = this.m_OkButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.CancelButton = this.m_CancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_MainPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GalleryLoginForm";
            this.ShowInTaskbar = false;
            m_MainPanel.ResumeLayout(false);
            m_MainPanel.PerformLayout();
            ResumeLayout(false);

        }
        #endregion

        public GalleryLoginForm()
        {
            // Assigned before InitializeComponent, so the service is already set if control setup
            // raises TextChanged.
            m_FenriRelService = FenriRelService.Default;
            InitializeComponent();

            // Centers the check box in the gap between the password box's bottom and the OK
            // button's top. For example, OK at Y=150, password box at Y=100 with height 20, and
            // check box height 16 give delta 46, placing the check box at Y=127 with its center at
            // 135, the middle of the 120–150 gap.
            int _deltaHeight = m_OkButton.Location.Y - m_PasswordTextBox.Location.Y - m_PasswordTextBox.Height+ m_RememberPasswordCheckBox.Height;
            m_RememberPasswordCheckBox.Location = new System.Drawing.Point(m_RememberPasswordCheckBox.Location.X, m_OkButton.Location.Y - _deltaHeight / 2);

            // JumpManager is optional. Without a locator or a registered service the form still
            // works, and every later use checks for null.
            if (ServiceLocator.Current != null)
            {
                m_JumpManager = ServiceLocator.Current.GetService<JumpManager>();           
            }

            if (m_JumpManager != null)
            {
                m_JumpManager.isModelForm = true;
            }

            // set icon in order no to display Velneto Image Exchange icon
            Icon = CommonControls.Properties.Resources.AiO;
        }

        #region Events

        /// <summary>
        /// Registers this form as the JumpManager's dialog before the base method raises Load.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (m_JumpManager != null)
            {
                m_JumpManager.DialogInstance = this;
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// Undoes both JumpManager settings made in the constructor and OnLoad.
        /// </summary>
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

        #region Properties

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

        public bool RememberPassword
        {
            get { return m_RememberPasswordCheckBox.Checked; }
            set { m_RememberPasswordCheckBox.Checked = value; }
        }

        #endregion

        #region EventHandlers

        private void InputTextBox_TextChanged(object sender, EventArgs e)
        {
            // Re-evaluated on every change in either box. Whitespace counts as text, so a single
            // space is enough to enable OK.
            bool _hasName = ! string.IsNullOrEmpty( m_EmailTextBox.Text );
            bool _hasPassword = ! string.IsNullOrEmpty( m_PasswordTextBox.Text );

            m_OkButton.Enabled = (_hasName && _hasPassword );

        }

        private void m_OkButton_Click( object sender, EventArgs e )
        {
            Login();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs the login on the UI thread, so the panel is disabled and a wait cursor shows until
        /// the service returns.
        /// </summary>
        private void Login()
        {
            string _email = m_EmailTextBox.Text;
            string _password = m_PasswordTextBox.Text;
            try
            {
                Cursor = Cursors.WaitCursor;
                m_WrongCredentialLabel.Visible = false;
                m_MainPanel.Enabled = false;
                // Same centering as in the constructor, redone here because the error label has
                // just been hidden.
                int _deltaHeight = m_OkButton.Location.Y - m_PasswordTextBox.Location.Y -m_PasswordTextBox.Height + m_RememberPasswordCheckBox.Height;
                m_RememberPasswordCheckBox.Location = new System.Drawing.Point(m_RememberPasswordCheckBox.Location.X, m_OkButton.Location.Y - _deltaHeight / 2);

                bool _success = false;
                try
                {
                    m_FenriRelService.Login( _email, _password );

                    _success = true;                    
                }
                catch( Exception ex )
                {
                    // Any exception, not only rejected credentials, shows the error label. Focus
                    // returns to the email box with its text selected for retyping.
                    m_MainPanel.Enabled = true;
                    m_EmailTextBox.SelectAll();
                    m_EmailTextBox.Focus();
                    m_WrongCredentialLabel.Visible = true;
                    // With the label visible, the check box is centered between the label's bottom
                    // and the OK button instead of the password box.
                    _deltaHeight = m_OkButton.Location.Y - m_WrongCredentialLabel.Location.Y - m_WrongCredentialLabel.Height + m_RememberPasswordCheckBox.Height;
                    m_RememberPasswordCheckBox.Location = new System.Drawing.Point(m_RememberPasswordCheckBox.Location.X, m_OkButton.Location.Y - _deltaHeight / 2);

                    LoggerManager.Write( ex, LogLevels.Error, this );       // do latest as the expression "scares"
                }
                // Closing happens outside the inner try, so an exception from Close is not treated
                // as a failed login.
                if( _success )
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            finally
            {
                // Runs on every path, including success just before closing and any exception that
                // escapes the inner catch.
                m_MainPanel.Enabled = true;
                Cursor = Cursors.Default;
            }

        }

        #endregion

    }

}
