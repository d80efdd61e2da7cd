namespace Inkjet.Picasa
{
    partial class PicasaSettingsPanel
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PicasaSettingsPanel));
            this.PicasaLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ServiceGrayLine = new System.Windows.Forms.PictureBox();
            this.m_PicasaConfiguredPanel = new System.Windows.Forms.Panel();
            this.m_PicasaChangeLabel = new System.Windows.Forms.Label();
            this.m_PicasaChangeButton = new CommonControls.Button.CustomButton();
            this.m_PicasaRemoveLabel = new System.Windows.Forms.Label();
            this.m_PicasaRemoveButton = new CommonControls.Button.CustomButton();
            this.m_PicasaInconfiguredPanel = new System.Windows.Forms.Panel();
            this.m_PicasaSetupLabel = new System.Windows.Forms.Label();
            this.m_PicasaSetupButton = new CommonControls.Button.CustomButton();
            this.m_PicasaTitlePanel = new System.Windows.Forms.Panel();
            this.m_ShowPicasaCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PicasaLabel = new System.Windows.Forms.Label();
            this.m_PicasaIcon = new System.Windows.Forms.PictureBox();
            this.PicasaLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine)).BeginInit();
            this.m_PicasaConfiguredPanel.SuspendLayout();
            this.m_PicasaInconfiguredPanel.SuspendLayout();
            this.m_PicasaTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicasaIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // PicasaLayoutPanel
            // 
            resources.ApplyResources(this.PicasaLayoutPanel, "PicasaLayoutPanel");
            this.PicasaLayoutPanel.Controls.Add(this.m_ServiceGrayLine, 0, 3);
            this.PicasaLayoutPanel.Controls.Add(this.m_PicasaConfiguredPanel, 0, 2);
            this.PicasaLayoutPanel.Controls.Add(this.m_PicasaInconfiguredPanel, 0, 1);
            this.PicasaLayoutPanel.Controls.Add(this.m_PicasaTitlePanel, 0, 0);
            this.PicasaLayoutPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.PicasaLayoutPanel.Name = "PicasaLayoutPanel";
            // 
            // m_ServiceGrayLine
            // 
            resources.ApplyResources(this.m_ServiceGrayLine, "m_ServiceGrayLine");
            this.m_ServiceGrayLine.Image = global::Inkjet.Picasa.Properties.Resources.FooterLine;
            this.m_ServiceGrayLine.Name = "m_ServiceGrayLine";
            this.m_ServiceGrayLine.TabStop = false;
            // 
            // m_PicasaConfiguredPanel
            // 
            this.m_PicasaConfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_PicasaConfiguredPanel.Controls.Add(this.m_PicasaChangeLabel);
            this.m_PicasaConfiguredPanel.Controls.Add(this.m_PicasaChangeButton);
            this.m_PicasaConfiguredPanel.Controls.Add(this.m_PicasaRemoveLabel);
            this.m_PicasaConfiguredPanel.Controls.Add(this.m_PicasaRemoveButton);
            resources.ApplyResources(this.m_PicasaConfiguredPanel, "m_PicasaConfiguredPanel");
            this.m_PicasaConfiguredPanel.Name = "m_PicasaConfiguredPanel";
            // 
            // m_PicasaChangeLabel
            // 
            resources.ApplyResources(this.m_PicasaChangeLabel, "m_PicasaChangeLabel");
            this.m_PicasaChangeLabel.Name = "m_PicasaChangeLabel";
            // 
            // m_PicasaChangeButton
            // 
            resources.ApplyResources(this.m_PicasaChangeButton, "m_PicasaChangeButton");
            this.m_PicasaChangeButton.Name = "m_PicasaChangeButton";
            this.m_PicasaChangeButton.UseVisualStyleBackColor = false;
            this.m_PicasaChangeButton.Click += new System.EventHandler(this.m_PicasaChangeButton_Click);
            // 
            // m_PicasaRemoveLabel
            // 
            resources.ApplyResources(this.m_PicasaRemoveLabel, "m_PicasaRemoveLabel");
            this.m_PicasaRemoveLabel.Name = "m_PicasaRemoveLabel";
            // 
            // m_PicasaRemoveButton
            // 
            resources.ApplyResources(this.m_PicasaRemoveButton, "m_PicasaRemoveButton");
            this.m_PicasaRemoveButton.Name = "m_PicasaRemoveButton";
            this.m_PicasaRemoveButton.UseVisualStyleBackColor = false;
            this.m_PicasaRemoveButton.Click += new System.EventHandler(this.m_PicasaRemoveButton_Click);
            // 
            // m_PicasaInconfiguredPanel
            // 
            this.m_PicasaInconfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_PicasaInconfiguredPanel.Controls.Add(this.m_PicasaSetupLabel);
            this.m_PicasaInconfiguredPanel.Controls.Add(this.m_PicasaSetupButton);
            resources.ApplyResources(this.m_PicasaInconfiguredPanel, "m_PicasaInconfiguredPanel");
            this.m_PicasaInconfiguredPanel.Name = "m_PicasaInconfiguredPanel";
            // 
            // m_PicasaSetupLabel
            // 
            resources.ApplyResources(this.m_PicasaSetupLabel, "m_PicasaSetupLabel");
            this.m_PicasaSetupLabel.Name = "m_PicasaSetupLabel";
            // 
            // m_PicasaSetupButton
            // 
            resources.ApplyResources(this.m_PicasaSetupButton, "m_PicasaSetupButton");
            this.m_PicasaSetupButton.Name = "m_PicasaSetupButton";
            this.m_PicasaSetupButton.UseVisualStyleBackColor = false;
            this.m_PicasaSetupButton.Click += new System.EventHandler(this.m_PicasaSetupButton_Click);
            // 
            // m_PicasaTitlePanel
            // 
            this.m_PicasaTitlePanel.BackColor = System.Drawing.Color.Transparent;
            this.m_PicasaTitlePanel.Controls.Add(this.m_ShowPicasaCheckBox);
            this.m_PicasaTitlePanel.Controls.Add(this.m_PicasaLabel);
            this.m_PicasaTitlePanel.Controls.Add(this.m_PicasaIcon);
            resources.ApplyResources(this.m_PicasaTitlePanel, "m_PicasaTitlePanel");
            this.m_PicasaTitlePanel.Name = "m_PicasaTitlePanel";
            // 
            // m_ShowPicasaCheckBox
            // 
            resources.ApplyResources(this.m_ShowPicasaCheckBox, "m_ShowPicasaCheckBox");
            this.m_ShowPicasaCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_ShowPicasaCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ShowPicasaCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_ShowPicasaCheckBox.Name = "m_ShowPicasaCheckBox";
            this.m_ShowPicasaCheckBox.UseVisualStyleBackColor = false;
            this.m_ShowPicasaCheckBox.CheckedChanged += new System.EventHandler(this.m_ShowPicasaCheckBox_CheckedChanged);
            // 
            // m_PicasaLabel
            // 
            resources.ApplyResources(this.m_PicasaLabel, "m_PicasaLabel");
            this.m_PicasaLabel.Name = "m_PicasaLabel";
            // 
            // m_PicasaIcon
            // 
            resources.ApplyResources(this.m_PicasaIcon, "m_PicasaIcon");
            this.m_PicasaIcon.Name = "m_PicasaIcon";
            this.m_PicasaIcon.TabStop = false;
            // 
            // PicasaSettingsPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.PicasaLayoutPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.Name = "PicasaSettingsPanel";
            this.PicasaLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine)).EndInit();
            this.m_PicasaConfiguredPanel.ResumeLayout(false);
            this.m_PicasaConfiguredPanel.PerformLayout();
            this.m_PicasaInconfiguredPanel.ResumeLayout(false);
            this.m_PicasaInconfiguredPanel.PerformLayout();
            this.m_PicasaTitlePanel.ResumeLayout(false);
            this.m_PicasaTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicasaIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel PicasaLayoutPanel;
        private System.Windows.Forms.Panel m_PicasaTitlePanel;
        private CommonControls.CheckBox.CustomCheckBox m_ShowPicasaCheckBox;
        private System.Windows.Forms.Label m_PicasaLabel;
        private System.Windows.Forms.PictureBox m_PicasaIcon;
        private System.Windows.Forms.PictureBox m_ServiceGrayLine;
        private System.Windows.Forms.Panel m_PicasaConfiguredPanel;
        private System.Windows.Forms.Label m_PicasaChangeLabel;
        private CommonControls.Button.CustomButton m_PicasaChangeButton;
        private System.Windows.Forms.Label m_PicasaRemoveLabel;
        private CommonControls.Button.CustomButton m_PicasaRemoveButton;
        private System.Windows.Forms.Panel m_PicasaInconfiguredPanel;
        private System.Windows.Forms.Label m_PicasaSetupLabel;
        private CommonControls.Button.CustomButton m_PicasaSetupButton;
    }
}
