namespace Inkjet.GoogleDoc
{
    partial class SendToGoogleDocPanel
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendToGoogleDocPanel));
            this.m_SendToGoogleDocSubPanel = new System.Windows.Forms.Panel();
            this.m_GoogleDocMainLabel = new System.Windows.Forms.Label();
            this.m_GoogleDocsNewAlbumNameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_GoogleDocNewAlbumRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_GoogleDocExistingAlbumRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_OpenGoogleDocCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_GoogleDocsAlbumComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_SendToGoogleDocButton = new CommonControls.Button.CustomButton();
            this.m_SendToGoogleDocSubPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SendToGoogleDocSubPanel
            // 
            this.m_SendToGoogleDocSubPanel.AccessibleDescription = null;
            this.m_SendToGoogleDocSubPanel.AccessibleName = null;
            resources.ApplyResources(this.m_SendToGoogleDocSubPanel, "m_SendToGoogleDocSubPanel");
            this.m_SendToGoogleDocSubPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_SendToGoogleDocSubPanel.BackgroundImage = null;
            this.m_SendToGoogleDocSubPanel.Controls.Add(this.m_GoogleDocMainLabel);
            this.m_SendToGoogleDocSubPanel.Controls.Add(this.m_GoogleDocsNewAlbumNameTextBox);
            this.m_SendToGoogleDocSubPanel.Controls.Add(this.m_GoogleDocNewAlbumRadioButton);
            this.m_SendToGoogleDocSubPanel.Controls.Add(this.m_GoogleDocExistingAlbumRadioButton);
            this.m_SendToGoogleDocSubPanel.Controls.Add(this.m_OpenGoogleDocCheckBox);
            this.m_SendToGoogleDocSubPanel.Controls.Add(this.m_GoogleDocsAlbumComboBox);
            this.m_SendToGoogleDocSubPanel.Controls.Add(this.m_SendToGoogleDocButton);
            this.m_SendToGoogleDocSubPanel.Name = "m_SendToGoogleDocSubPanel";
            // 
            // m_GoogleDocMainLabel
            // 
            this.m_GoogleDocMainLabel.AccessibleDescription = null;
            this.m_GoogleDocMainLabel.AccessibleName = null;
            resources.ApplyResources(this.m_GoogleDocMainLabel, "m_GoogleDocMainLabel");
            this.m_GoogleDocMainLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_GoogleDocMainLabel.Name = "m_GoogleDocMainLabel";
            // 
            // m_GoogleDocsNewAlbumNameTextBox
            // 
            this.m_GoogleDocsNewAlbumNameTextBox.AccessibleDescription = null;
            this.m_GoogleDocsNewAlbumNameTextBox.AccessibleName = null;
            this.m_GoogleDocsNewAlbumNameTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_GoogleDocsNewAlbumNameTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_GoogleDocsNewAlbumNameTextBox, "m_GoogleDocsNewAlbumNameTextBox");
            this.m_GoogleDocsNewAlbumNameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_GoogleDocsNewAlbumNameTextBox.BackgroundImage = null;
            this.m_GoogleDocsNewAlbumNameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_GoogleDocsNewAlbumNameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Normal;
            this.m_GoogleDocsNewAlbumNameTextBox.MaxLength = 200;
            this.m_GoogleDocsNewAlbumNameTextBox.Name = "m_GoogleDocsNewAlbumNameTextBox";
            this.m_GoogleDocsNewAlbumNameTextBox.PasswordChar = '\0';
            this.m_GoogleDocsNewAlbumNameTextBox.ReadOnly = false;
            this.m_GoogleDocsNewAlbumNameTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_GoogleDocsNewAlbumNameTextBox.RestrictedCharacters")));
            this.m_GoogleDocsNewAlbumNameTextBox.UseSystemPasswordChar = false;
            this.m_GoogleDocsNewAlbumNameTextBox.TextChanged += new System.EventHandler(this.m_GoogleDocsNewAlbumNameTextBox_TextChanged);
            // 
            // m_GoogleDocNewAlbumRadioButton
            // 
            this.m_GoogleDocNewAlbumRadioButton.AccessibleDescription = null;
            this.m_GoogleDocNewAlbumRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_GoogleDocNewAlbumRadioButton, "m_GoogleDocNewAlbumRadioButton");
            this.m_GoogleDocNewAlbumRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GoogleDocNewAlbumRadioButton.BackgroundImage = null;
            this.m_GoogleDocNewAlbumRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GoogleDocNewAlbumRadioButton.Name = "m_GoogleDocNewAlbumRadioButton";
            this.m_GoogleDocNewAlbumRadioButton.TabStop = true;
            this.m_GoogleDocNewAlbumRadioButton.UseVisualStyleBackColor = false;
            this.m_GoogleDocNewAlbumRadioButton.CheckedChanged += new System.EventHandler(this.m_GoogleDocNewAlbumRadioButton_CheckedChanged);
            // 
            // m_GoogleDocExistingAlbumRadioButton
            // 
            this.m_GoogleDocExistingAlbumRadioButton.AccessibleDescription = null;
            this.m_GoogleDocExistingAlbumRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_GoogleDocExistingAlbumRadioButton, "m_GoogleDocExistingAlbumRadioButton");
            this.m_GoogleDocExistingAlbumRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GoogleDocExistingAlbumRadioButton.BackgroundImage = null;
            this.m_GoogleDocExistingAlbumRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GoogleDocExistingAlbumRadioButton.Name = "m_GoogleDocExistingAlbumRadioButton";
            this.m_GoogleDocExistingAlbumRadioButton.TabStop = true;
            this.m_GoogleDocExistingAlbumRadioButton.UseVisualStyleBackColor = true;
            this.m_GoogleDocExistingAlbumRadioButton.CheckedChanged += new System.EventHandler(this.m_GoogleDocExistingAlbumRadioButton_CheckedChanged);
            // 
            // m_OpenGoogleDocCheckBox
            // 
            this.m_OpenGoogleDocCheckBox.AccessibleDescription = null;
            this.m_OpenGoogleDocCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_OpenGoogleDocCheckBox, "m_OpenGoogleDocCheckBox");
            this.m_OpenGoogleDocCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_OpenGoogleDocCheckBox.BackgroundImage = null;
            this.m_OpenGoogleDocCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OpenGoogleDocCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_OpenGoogleDocCheckBox.Name = "m_OpenGoogleDocCheckBox";
            this.m_OpenGoogleDocCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_GoogleDocsAlbumComboBox
            // 
            this.m_GoogleDocsAlbumComboBox.AccessibleDescription = null;
            this.m_GoogleDocsAlbumComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_GoogleDocsAlbumComboBox, "m_GoogleDocsAlbumComboBox");
            this.m_GoogleDocsAlbumComboBox.BackgroundImage = null;
            this.m_GoogleDocsAlbumComboBox.MaxDropDownItems = 8;
            this.m_GoogleDocsAlbumComboBox.Name = "m_GoogleDocsAlbumComboBox";
            this.m_GoogleDocsAlbumComboBox.UseVisualStyleBackColor = false;
            // 
            // m_SendToGoogleDocButton
            // 
            this.m_SendToGoogleDocButton.AccessibleDescription = null;
            this.m_SendToGoogleDocButton.AccessibleName = null;
            resources.ApplyResources(this.m_SendToGoogleDocButton, "m_SendToGoogleDocButton");
            this.m_SendToGoogleDocButton.BackgroundImage = null;
            this.m_SendToGoogleDocButton.ButtonStyle = CommonControls.Button.ButtonStyle.Text;
            this.m_SendToGoogleDocButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SendToGoogleDocButton.Name = "m_SendToGoogleDocButton";
            this.m_SendToGoogleDocButton.UseVisualStyleBackColor = true;
            this.m_SendToGoogleDocButton.Click += new System.EventHandler(this.m_SendToGoogleDocButton_Click);
            // 
            // SendToGoogleDocPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_SendToGoogleDocSubPanel);
            this.Name = "SendToGoogleDocPanel";
            this.m_SendToGoogleDocSubPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_SendToGoogleDocSubPanel;
        private System.Windows.Forms.Label m_GoogleDocMainLabel;
        private CommonControls.TextBox.CustomTextBox m_GoogleDocsNewAlbumNameTextBox;
        private CommonControls.RadioButton.CustomRadioButton m_GoogleDocNewAlbumRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_GoogleDocExistingAlbumRadioButton;
        private CommonControls.CheckBox.CustomCheckBox m_OpenGoogleDocCheckBox;
        private CommonControls.ComboBox.CustomComboBox m_GoogleDocsAlbumComboBox;
        private CommonControls.Button.CustomButton m_SendToGoogleDocButton;

    }
}
