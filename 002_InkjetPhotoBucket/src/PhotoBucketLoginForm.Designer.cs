using Inkjet.Core;

namespace Inkjet.PhotoBucket
{
    partial class PhotoBucketLoginForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoBucketLoginForm));
            this.m_UsernameLabel = new System.Windows.Forms.Label();
            this.m_UsernameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_PasswordLabel = new System.Windows.Forms.Label();
            this.m_PasswordTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_RememberPasswordCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_OkButton = new CommonControls.Button.CustomButton();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_MainPanel = new System.Windows.Forms.Panel();
            this.m_WrongCredentialLabel = new System.Windows.Forms.Label();
            this.m_MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_UsernameLabel
            // 
            resources.ApplyResources(this.m_UsernameLabel, "m_UsernameLabel");
            this.m_UsernameLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_UsernameLabel.Name = "m_UsernameLabel";
            // 
            // m_UsernameTextBox
            // 
            this.m_UsernameTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_UsernameTextBox.AllowedCharacters")));
            this.m_UsernameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_UsernameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_UsernameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.All;
            resources.ApplyResources(this.m_UsernameTextBox, "m_UsernameTextBox");
            this.m_UsernameTextBox.MaxLength = 32767;
            this.m_UsernameTextBox.Name = "m_UsernameTextBox";
            this.m_UsernameTextBox.PasswordChar = '\0';
            this.m_UsernameTextBox.ReadOnly = false;
            this.m_UsernameTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_UsernameTextBox.RestrictedCharacters")));
            this.m_UsernameTextBox.UseSystemPasswordChar = false;
            this.m_UsernameTextBox.TextChanged += new System.EventHandler(this.InputTextBox_TextChanged);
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
            this.m_PasswordTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.All;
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
            this.m_OkButton.ButtonStyle = CommonControls.Button.ButtonStyle.InvisibleButton;
            resources.ApplyResources(this.m_OkButton, "m_OkButton");
            this.m_OkButton.Name = "m_OkButton";
            this.m_OkButton.UseVisualStyleBackColor = true;
            this.m_OkButton.Click += new System.EventHandler(this.m_OkButton_Click);
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.InvisibleButton;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // m_MainPanel
            // 
            this.m_MainPanel.Controls.Add(this.m_WrongCredentialLabel);
            this.m_MainPanel.Controls.Add(this.m_CancelButton);
            this.m_MainPanel.Controls.Add(this.m_OkButton);
            this.m_MainPanel.Controls.Add(this.m_UsernameLabel);
            this.m_MainPanel.Controls.Add(this.m_RememberPasswordCheckBox);
            this.m_MainPanel.Controls.Add(this.m_UsernameTextBox);
            this.m_MainPanel.Controls.Add(this.m_PasswordTextBox);
            this.m_MainPanel.Controls.Add(this.m_PasswordLabel);
            resources.ApplyResources(this.m_MainPanel, "m_MainPanel");
            this.m_MainPanel.Name = "m_MainPanel";
            // 
            // m_WrongCredentialLabel
            // 
            this.m_WrongCredentialLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_WrongCredentialLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(47)))), ((int)(((byte)(36)))));
            resources.ApplyResources(this.m_WrongCredentialLabel, "m_WrongCredentialLabel");
            this.m_WrongCredentialLabel.Name = "m_WrongCredentialLabel";
            // 
            // PhotoBucketLoginForm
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
            this.Name = "PhotoBucketLoginForm";
            this.ShowInTaskbar = false;
            this.m_MainPanel.ResumeLayout(false);
            this.m_MainPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_UsernameLabel;
        private CommonControls.TextBox.CustomTextBox m_UsernameTextBox;
        private System.Windows.Forms.Label m_PasswordLabel;
        private CommonControls.TextBox.CustomTextBox m_PasswordTextBox;
        private CommonControls.CheckBox.CustomCheckBox m_RememberPasswordCheckBox;
        private CommonControls.Button.CustomButton m_OkButton;
        private CommonControls.Button.CustomButton m_CancelButton;
        private System.Windows.Forms.Panel m_MainPanel;
        private System.Windows.Forms.Label m_WrongCredentialLabel;
    }
}
