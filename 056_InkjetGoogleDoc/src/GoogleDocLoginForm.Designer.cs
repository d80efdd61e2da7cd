namespace Inkjet.GoogleDoc
{
    partial class GoogleDocLoginForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GoogleDocLoginForm));
            this.m_EmailLabel = new System.Windows.Forms.Label();
            this.m_EmailTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_SignInButton = new CommonControls.Button.CustomButton();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_PasswordLabel = new System.Windows.Forms.Label();
            this.m_PasswordTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_StaySignedInCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_CaptchaPictureBox = new System.Windows.Forms.PictureBox();
            this.m_CaptchaTipLabel = new System.Windows.Forms.Label();
            this.m_CaptchaTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_BasicInputPanel = new System.Windows.Forms.Panel();
            this.m_CaptchaPanel = new System.Windows.Forms.Panel();
            this.m_SubmitPanel = new System.Windows.Forms.Panel();
            this.m_DummyPanel1 = new System.Windows.Forms.Panel();
            this.m_WrongCredentialPanel = new System.Windows.Forms.Panel();
            this.m_NotVerifiedLabel = new System.Windows.Forms.Label();
            this.m_WrongCredentialLabel = new System.Windows.Forms.Label();
            this.m_StaySignInPanel = new System.Windows.Forms.Panel();
            this.m_DummyPanel3 = new System.Windows.Forms.Panel();
            this.m_MainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_DummyPanel4 = new System.Windows.Forms.Panel();
            this.m_DummyPanel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.m_CaptchaPictureBox)).BeginInit();
            this.m_BasicInputPanel.SuspendLayout();
            this.m_CaptchaPanel.SuspendLayout();
            this.m_SubmitPanel.SuspendLayout();
            this.m_WrongCredentialPanel.SuspendLayout();
            this.m_StaySignInPanel.SuspendLayout();
            this.m_MainLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_EmailLabel
            // 
            this.m_EmailLabel.AccessibleDescription = null;
            this.m_EmailLabel.AccessibleName = null;
            resources.ApplyResources(this.m_EmailLabel, "m_EmailLabel");
            this.m_EmailLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_EmailLabel.Font = null;
            this.m_EmailLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_EmailLabel.Name = "m_EmailLabel";
            // 
            // m_EmailTextBox
            // 
            this.m_EmailTextBox.AccessibleDescription = null;
            this.m_EmailTextBox.AccessibleName = null;
            this.m_EmailTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_EmailTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_EmailTextBox, "m_EmailTextBox");
            this.m_EmailTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_EmailTextBox.BackgroundImage = null;
            this.m_EmailTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_EmailTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Undefined;
            this.m_EmailTextBox.MaxLength = 32767;
            this.m_EmailTextBox.Name = "m_EmailTextBox";
            this.m_EmailTextBox.PasswordChar = '\0';
            this.m_EmailTextBox.ReadOnly = false;
            this.m_EmailTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_EmailTextBox.RestrictedCharacters")));
            this.m_EmailTextBox.UseSystemPasswordChar = false;
            this.m_EmailTextBox.TextChanged += new System.EventHandler(this.InputTextBox_TextChanged);
            // 
            // m_SignInButton
            // 
            this.m_SignInButton.AccessibleDescription = null;
            this.m_SignInButton.AccessibleName = null;
            resources.ApplyResources(this.m_SignInButton, "m_SignInButton");
            this.m_SignInButton.BackgroundImage = null;
            this.m_SignInButton.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            this.m_SignInButton.Name = "m_SignInButton";
            this.m_SignInButton.UseVisualStyleBackColor = false;
            this.m_SignInButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.AccessibleDescription = null;
            this.m_CancelButton.AccessibleName = null;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.BackgroundImage = null;
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Dark;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = false;
            // 
            // m_PasswordLabel
            // 
            this.m_PasswordLabel.AccessibleDescription = null;
            this.m_PasswordLabel.AccessibleName = null;
            resources.ApplyResources(this.m_PasswordLabel, "m_PasswordLabel");
            this.m_PasswordLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PasswordLabel.Font = null;
            this.m_PasswordLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_PasswordLabel.Name = "m_PasswordLabel";
            // 
            // m_PasswordTextBox
            // 
            this.m_PasswordTextBox.AccessibleDescription = null;
            this.m_PasswordTextBox.AccessibleName = null;
            this.m_PasswordTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_PasswordTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_PasswordTextBox, "m_PasswordTextBox");
            this.m_PasswordTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PasswordTextBox.BackgroundImage = null;
            this.m_PasswordTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_PasswordTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Undefined;
            this.m_PasswordTextBox.MaxLength = 32767;
            this.m_PasswordTextBox.Name = "m_PasswordTextBox";
            this.m_PasswordTextBox.PasswordChar = '●';
            this.m_PasswordTextBox.ReadOnly = false;
            this.m_PasswordTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_PasswordTextBox.RestrictedCharacters")));
            this.m_PasswordTextBox.UseSystemPasswordChar = true;
            this.m_PasswordTextBox.TextChanged += new System.EventHandler(this.InputTextBox_TextChanged);
            // 
            // m_StaySignedInCheckBox
            // 
            this.m_StaySignedInCheckBox.AccessibleDescription = null;
            this.m_StaySignedInCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_StaySignedInCheckBox, "m_StaySignedInCheckBox");
            this.m_StaySignedInCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_StaySignedInCheckBox.BackgroundImage = null;
            this.m_StaySignedInCheckBox.Checked = true;
            this.m_StaySignedInCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_StaySignedInCheckBox.Font = null;
            this.m_StaySignedInCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_StaySignedInCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_StaySignedInCheckBox.Name = "m_StaySignedInCheckBox";
            this.m_StaySignedInCheckBox.UseVisualStyleBackColor = false;
            this.m_StaySignedInCheckBox.CheckedChanged += new System.EventHandler(this.m_StaySignedInCheckBox_CheckedChanged);
            // 
            // m_CaptchaPictureBox
            // 
            this.m_CaptchaPictureBox.AccessibleDescription = null;
            this.m_CaptchaPictureBox.AccessibleName = null;
            resources.ApplyResources(this.m_CaptchaPictureBox, "m_CaptchaPictureBox");
            this.m_CaptchaPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.m_CaptchaPictureBox.BackgroundImage = null;
            this.m_CaptchaPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_CaptchaPictureBox.Font = null;
            this.m_CaptchaPictureBox.Image = global::Inkjet.GoogleDoc.Properties.Resources.Loading;
            this.m_CaptchaPictureBox.ImageLocation = null;
            this.m_CaptchaPictureBox.Name = "m_CaptchaPictureBox";
            this.m_CaptchaPictureBox.TabStop = false;
            // 
            // m_CaptchaTipLabel
            // 
            this.m_CaptchaTipLabel.AccessibleDescription = null;
            this.m_CaptchaTipLabel.AccessibleName = null;
            resources.ApplyResources(this.m_CaptchaTipLabel, "m_CaptchaTipLabel");
            this.m_CaptchaTipLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_CaptchaTipLabel.Font = null;
            this.m_CaptchaTipLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_CaptchaTipLabel.Name = "m_CaptchaTipLabel";
            // 
            // m_CaptchaTextBox
            // 
            this.m_CaptchaTextBox.AccessibleDescription = null;
            this.m_CaptchaTextBox.AccessibleName = null;
            this.m_CaptchaTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_CaptchaTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_CaptchaTextBox, "m_CaptchaTextBox");
            this.m_CaptchaTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_CaptchaTextBox.BackgroundImage = null;
            this.m_CaptchaTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_CaptchaTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Undefined;
            this.m_CaptchaTextBox.MaxLength = 32767;
            this.m_CaptchaTextBox.Name = "m_CaptchaTextBox";
            this.m_CaptchaTextBox.PasswordChar = '\0';
            this.m_CaptchaTextBox.ReadOnly = false;
            this.m_CaptchaTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_CaptchaTextBox.RestrictedCharacters")));
            this.m_CaptchaTextBox.UseSystemPasswordChar = false;
            this.m_CaptchaTextBox.TextChanged += new System.EventHandler(this.InputTextBox_TextChanged);
            // 
            // m_BasicInputPanel
            // 
            this.m_BasicInputPanel.AccessibleDescription = null;
            this.m_BasicInputPanel.AccessibleName = null;
            resources.ApplyResources(this.m_BasicInputPanel, "m_BasicInputPanel");
            this.m_BasicInputPanel.BackgroundImage = null;
            this.m_BasicInputPanel.Controls.Add(this.m_PasswordLabel);
            this.m_BasicInputPanel.Controls.Add(this.m_EmailLabel);
            this.m_BasicInputPanel.Controls.Add(this.m_PasswordTextBox);
            this.m_BasicInputPanel.Controls.Add(this.m_EmailTextBox);
            this.m_BasicInputPanel.Font = null;
            this.m_BasicInputPanel.Name = "m_BasicInputPanel";
            // 
            // m_CaptchaPanel
            // 
            this.m_CaptchaPanel.AccessibleDescription = null;
            this.m_CaptchaPanel.AccessibleName = null;
            resources.ApplyResources(this.m_CaptchaPanel, "m_CaptchaPanel");
            this.m_CaptchaPanel.BackgroundImage = null;
            this.m_CaptchaPanel.Controls.Add(this.m_CaptchaTextBox);
            this.m_CaptchaPanel.Controls.Add(this.m_CaptchaTipLabel);
            this.m_CaptchaPanel.Controls.Add(this.m_CaptchaPictureBox);
            this.m_CaptchaPanel.Font = null;
            this.m_CaptchaPanel.Name = "m_CaptchaPanel";
            // 
            // m_SubmitPanel
            // 
            this.m_SubmitPanel.AccessibleDescription = null;
            this.m_SubmitPanel.AccessibleName = null;
            resources.ApplyResources(this.m_SubmitPanel, "m_SubmitPanel");
            this.m_SubmitPanel.BackgroundImage = null;
            this.m_SubmitPanel.Controls.Add(this.m_CancelButton);
            this.m_SubmitPanel.Controls.Add(this.m_SignInButton);
            this.m_SubmitPanel.Font = null;
            this.m_SubmitPanel.Name = "m_SubmitPanel";
            // 
            // m_DummyPanel1
            // 
            this.m_DummyPanel1.AccessibleDescription = null;
            this.m_DummyPanel1.AccessibleName = null;
            resources.ApplyResources(this.m_DummyPanel1, "m_DummyPanel1");
            this.m_DummyPanel1.BackgroundImage = null;
            this.m_DummyPanel1.Font = null;
            this.m_DummyPanel1.Name = "m_DummyPanel1";
            // 
            // m_WrongCredentialPanel
            // 
            this.m_WrongCredentialPanel.AccessibleDescription = null;
            this.m_WrongCredentialPanel.AccessibleName = null;
            resources.ApplyResources(this.m_WrongCredentialPanel, "m_WrongCredentialPanel");
            this.m_WrongCredentialPanel.BackgroundImage = null;
            this.m_WrongCredentialPanel.Controls.Add(this.m_NotVerifiedLabel);
            this.m_WrongCredentialPanel.Controls.Add(this.m_WrongCredentialLabel);
            this.m_WrongCredentialPanel.Font = null;
            this.m_WrongCredentialPanel.Name = "m_WrongCredentialPanel";
            // 
            // m_NotVerifiedLabel
            // 
            this.m_NotVerifiedLabel.AccessibleDescription = null;
            this.m_NotVerifiedLabel.AccessibleName = null;
            resources.ApplyResources(this.m_NotVerifiedLabel, "m_NotVerifiedLabel");
            this.m_NotVerifiedLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_NotVerifiedLabel.Font = null;
            this.m_NotVerifiedLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(47)))), ((int)(((byte)(36)))));
            this.m_NotVerifiedLabel.Name = "m_NotVerifiedLabel";
            // 
            // m_WrongCredentialLabel
            // 
            this.m_WrongCredentialLabel.AccessibleDescription = null;
            this.m_WrongCredentialLabel.AccessibleName = null;
            resources.ApplyResources(this.m_WrongCredentialLabel, "m_WrongCredentialLabel");
            this.m_WrongCredentialLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_WrongCredentialLabel.Font = null;
            this.m_WrongCredentialLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(47)))), ((int)(((byte)(36)))));
            this.m_WrongCredentialLabel.Name = "m_WrongCredentialLabel";
            // 
            // m_StaySignInPanel
            // 
            this.m_StaySignInPanel.AccessibleDescription = null;
            this.m_StaySignInPanel.AccessibleName = null;
            resources.ApplyResources(this.m_StaySignInPanel, "m_StaySignInPanel");
            this.m_StaySignInPanel.BackgroundImage = null;
            this.m_StaySignInPanel.Controls.Add(this.m_StaySignedInCheckBox);
            this.m_StaySignInPanel.Font = null;
            this.m_StaySignInPanel.Name = "m_StaySignInPanel";
            // 
            // m_DummyPanel3
            // 
            this.m_DummyPanel3.AccessibleDescription = null;
            this.m_DummyPanel3.AccessibleName = null;
            resources.ApplyResources(this.m_DummyPanel3, "m_DummyPanel3");
            this.m_DummyPanel3.BackgroundImage = null;
            this.m_DummyPanel3.Font = null;
            this.m_DummyPanel3.Name = "m_DummyPanel3";
            // 
            // m_MainLayoutPanel
            // 
            this.m_MainLayoutPanel.AccessibleDescription = null;
            this.m_MainLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.m_MainLayoutPanel, "m_MainLayoutPanel");
            this.m_MainLayoutPanel.BackgroundImage = null;
            this.m_MainLayoutPanel.Controls.Add(this.m_DummyPanel4, 0, 8);
            this.m_MainLayoutPanel.Controls.Add(this.m_SubmitPanel, 0, 7);
            this.m_MainLayoutPanel.Controls.Add(this.m_DummyPanel3, 0, 6);
            this.m_MainLayoutPanel.Controls.Add(this.m_StaySignInPanel, 0, 5);
            this.m_MainLayoutPanel.Controls.Add(this.m_WrongCredentialPanel, 0, 3);
            this.m_MainLayoutPanel.Controls.Add(this.m_CaptchaPanel, 0, 2);
            this.m_MainLayoutPanel.Controls.Add(this.m_BasicInputPanel, 0, 1);
            this.m_MainLayoutPanel.Controls.Add(this.m_DummyPanel1, 0, 0);
            this.m_MainLayoutPanel.Controls.Add(this.m_DummyPanel2, 0, 4);
            this.m_MainLayoutPanel.Font = null;
            this.m_MainLayoutPanel.Name = "m_MainLayoutPanel";
            // 
            // m_DummyPanel4
            // 
            this.m_DummyPanel4.AccessibleDescription = null;
            this.m_DummyPanel4.AccessibleName = null;
            resources.ApplyResources(this.m_DummyPanel4, "m_DummyPanel4");
            this.m_DummyPanel4.BackgroundImage = null;
            this.m_DummyPanel4.Font = null;
            this.m_DummyPanel4.Name = "m_DummyPanel4";
            // 
            // m_DummyPanel2
            // 
            this.m_DummyPanel2.AccessibleDescription = null;
            this.m_DummyPanel2.AccessibleName = null;
            resources.ApplyResources(this.m_DummyPanel2, "m_DummyPanel2");
            this.m_DummyPanel2.BackgroundImage = null;
            this.m_DummyPanel2.Font = null;
            this.m_DummyPanel2.Name = "m_DummyPanel2";
            // 
            // GoogleDocLoginForm
            // 
            this.AcceptButton = this.m_SignInButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.BackgroundImage = null;
            this.CancelButton = this.m_CancelButton;
            this.Controls.Add(this.m_MainLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GoogleDocLoginForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.GoogleDocLoginForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_CaptchaPictureBox)).EndInit();
            this.m_BasicInputPanel.ResumeLayout(false);
            this.m_CaptchaPanel.ResumeLayout(false);
            this.m_SubmitPanel.ResumeLayout(false);
            this.m_WrongCredentialPanel.ResumeLayout(false);
            this.m_StaySignInPanel.ResumeLayout(false);
            this.m_StaySignInPanel.PerformLayout();
            this.m_MainLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_EmailLabel;
        private CommonControls.TextBox.CustomTextBox m_EmailTextBox;
        private CommonControls.Button.CustomButton m_SignInButton;
        private CommonControls.Button.CustomButton m_CancelButton;
        private System.Windows.Forms.Label m_PasswordLabel;
        private CommonControls.TextBox.CustomTextBox m_PasswordTextBox;
        private CommonControls.CheckBox.CustomCheckBox m_StaySignedInCheckBox;
        private System.Windows.Forms.PictureBox m_CaptchaPictureBox;
        private CommonControls.TextBox.CustomTextBox m_CaptchaTextBox;
        private System.Windows.Forms.Label m_CaptchaTipLabel;
        private System.Windows.Forms.Panel m_BasicInputPanel;
        private System.Windows.Forms.Panel m_CaptchaPanel;
        private System.Windows.Forms.Panel m_SubmitPanel;
        private System.Windows.Forms.Panel m_DummyPanel1;
        private System.Windows.Forms.Panel m_WrongCredentialPanel;
        private System.Windows.Forms.Panel m_StaySignInPanel;
        private System.Windows.Forms.Panel m_DummyPanel3;
        private System.Windows.Forms.Label m_WrongCredentialLabel;
        private System.Windows.Forms.TableLayoutPanel m_MainLayoutPanel;
        private System.Windows.Forms.Panel m_DummyPanel2;
        private System.Windows.Forms.Panel m_DummyPanel4;
        private System.Windows.Forms.Label m_NotVerifiedLabel;
    }
}
