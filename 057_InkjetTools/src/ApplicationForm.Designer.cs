namespace Inkjet.Tools
{
    public partial class ApplicationForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_AppNameLabel;
        private System.Windows.Forms.Label label3;
        private CommonControls.TextBox.CustomTextBox m_NickNameTextBox;
        private CommonControls.Button.CustomButton m_OkButton;
        private CommonControls.Button.CustomButton m_CancelButton;
        private System.Windows.Forms.Label label4;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationForm));
            this.label1 = new System.Windows.Forms.Label();
            this.m_AppNameLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_NickNameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_OkButton = new CommonControls.Button.CustomButton();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.label1.Name = "label1";
            // 
            // m_AppNameLabel
            // 
            resources.ApplyResources(this.m_AppNameLabel, "m_AppNameLabel");
            this.m_AppNameLabel.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_AppNameLabel.Name = "m_AppNameLabel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.label3.Name = "label3";
            // 
            // m_NickNameTextBox
            // 
            this.m_NickNameTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_NickNameTextBox.AllowedCharacters")));
            this.m_NickNameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_NickNameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_NickNameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.All;
            resources.ApplyResources(this.m_NickNameTextBox, "m_NickNameTextBox");
            this.m_NickNameTextBox.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.m_NickNameTextBox.MaxLength = MaxNickNameLength;
            this.m_NickNameTextBox.Name = "m_NickNameTextBox";
            this.m_NickNameTextBox.PasswordChar = '\0';
            this.m_NickNameTextBox.ReadOnly = false;
            this.m_NickNameTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_NickNameTextBox.RestrictedCharacters")));
            this.m_NickNameTextBox.UseSystemPasswordChar = false;
            this.m_NickNameTextBox.TextChanged += new System.EventHandler(this.m_NickNameTextBox_TextChanged);
            this.m_NickNameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_NickNameTextBox_KeyDown);
            // 
            // m_OkButton
            // 
            this.m_OkButton.ButtonStyle = CommonControls.Button.ButtonStyle.Secondary;
            resources.ApplyResources(this.m_OkButton, "m_OkButton");
            this.m_OkButton.Name = "m_OkButton";
            this.m_OkButton.TabStop = false;
            this.m_OkButton.UseVisualStyleBackColor = true;
            this.m_OkButton.Click += new System.EventHandler(this.m_OkButton_Click);
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.Secondary;
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.TabStop = false;
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.FromArgb(198, 196, 196);
            this.label4.Name = "label4";
            // 
            // ApplicationForm
            // 
            this.AcceptButton = this.m_OkButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.m_CancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_OkButton);
            this.Controls.Add(this.m_NickNameTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_AppNameLabel);
            this.Controls.Add(this.label1);
            this.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplicationForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
