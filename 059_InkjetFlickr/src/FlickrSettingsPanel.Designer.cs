namespace Inkjet.Flickr
{
    partial class FlickrSettingsPanel
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FlickrSettingsPanel));
            FlickrLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            m_ServiceGrayLine4 = new System.Windows.Forms.PictureBox();
            m_FlickrConfiguredPanel = new System.Windows.Forms.Panel();
            m_FlickrChangeLabel = new System.Windows.Forms.Label();
            m_FlickrChangeButton = new CommonControls.Button.CustomButton();
            m_FlickrRemoveLabel = new System.Windows.Forms.Label();
            m_FlickrRemoveButton = new CommonControls.Button.CustomButton();
            m_FlickrInconfiguredPanel = new System.Windows.Forms.Panel();
            m_FlickrSetupLabel = new System.Windows.Forms.Label();
            m_FlickrSetupButton = new CommonControls.Button.CustomButton();
            m_FlickrTitlePanel = new System.Windows.Forms.Panel();
            m_ShowFlickrCheckbox = new CommonControls.CheckBox.CustomCheckBox();
            m_FlickrLabel = new System.Windows.Forms.Label();
            m_FlickrIcon = new System.Windows.Forms.PictureBox();
            FlickrLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)m_ServiceGrayLine4).BeginInit();
            m_FlickrConfiguredPanel.SuspendLayout();
            m_FlickrInconfiguredPanel.SuspendLayout();
            m_FlickrTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)m_FlickrIcon).BeginInit();
            SuspendLayout();
            // 
            // FlickrLayoutPanel
            // 
            resources.ApplyResources(FlickrLayoutPanel, "FlickrLayoutPanel");
            FlickrLayoutPanel.Controls.Add(m_ServiceGrayLine4, 0, 3);
            FlickrLayoutPanel.Controls.Add(m_FlickrConfiguredPanel, 0, 2);
            FlickrLayoutPanel.Controls.Add(m_FlickrInconfiguredPanel, 0, 1);
            FlickrLayoutPanel.Controls.Add(m_FlickrTitlePanel, 0, 0);
            FlickrLayoutPanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            FlickrLayoutPanel.Name = "FlickrLayoutPanel";
            // 
            // m_ServiceGrayLine4
            // 
            resources.ApplyResources(m_ServiceGrayLine4, "m_ServiceGrayLine4");
            m_ServiceGrayLine4.Image = Properties.Resources.FooterLine;
            m_ServiceGrayLine4.Name = "m_ServiceGrayLine4";
            m_ServiceGrayLine4.TabStop = false;
            // 
            // m_FlickrConfiguredPanel
            // 
            m_FlickrConfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            m_FlickrConfiguredPanel.Controls.Add(m_FlickrChangeLabel);
            m_FlickrConfiguredPanel.Controls.Add(m_FlickrChangeButton);
            m_FlickrConfiguredPanel.Controls.Add(m_FlickrRemoveLabel);
            m_FlickrConfiguredPanel.Controls.Add(m_FlickrRemoveButton);
            resources.ApplyResources(m_FlickrConfiguredPanel, "m_FlickrConfiguredPanel");
            m_FlickrConfiguredPanel.Name = "m_FlickrConfiguredPanel";
            // 
            // m_FlickrChangeLabel
            // 
            resources.ApplyResources(m_FlickrChangeLabel, "m_FlickrChangeLabel");
            m_FlickrChangeLabel.Name = "m_FlickrChangeLabel";
            // 
            // m_FlickrChangeButton
            // 
            resources.ApplyResources(m_FlickrChangeButton, "m_FlickrChangeButton");
            m_FlickrChangeButton.Name = "m_FlickrChangeButton";
            m_FlickrChangeButton.UseVisualStyleBackColor = false;
            m_FlickrChangeButton.Click += m_FlickrChangeButton_Click;
            // 
            // m_FlickrRemoveLabel
            // 
            resources.ApplyResources(m_FlickrRemoveLabel, "m_FlickrRemoveLabel");
            m_FlickrRemoveLabel.Name = "m_FlickrRemoveLabel";
            // 
            // m_FlickrRemoveButton
            // 
            resources.ApplyResources(m_FlickrRemoveButton, "m_FlickrRemoveButton");
            m_FlickrRemoveButton.Name = "m_FlickrRemoveButton";
            m_FlickrRemoveButton.UseVisualStyleBackColor = false;
            m_FlickrRemoveButton.Click += m_FlickrRemoveButton_Click;
            // 
            // m_FlickrInconfiguredPanel
            // 
            m_FlickrInconfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            m_FlickrInconfiguredPanel.Controls.Add(m_FlickrSetupLabel);
            m_FlickrInconfiguredPanel.Controls.Add(m_FlickrSetupButton);
            resources.ApplyResources(m_FlickrInconfiguredPanel, "m_FlickrInconfiguredPanel");
            m_FlickrInconfiguredPanel.Name = "m_FlickrInconfiguredPanel";
            // 
            // m_FlickrSetupLabel
            // 
            resources.ApplyResources(m_FlickrSetupLabel, "m_FlickrSetupLabel");
            m_FlickrSetupLabel.Name = "m_FlickrSetupLabel";
            // 
            // m_FlickrSetupButton
            // 
            resources.ApplyResources(m_FlickrSetupButton, "m_FlickrSetupButton");
            m_FlickrSetupButton.Name = "m_FlickrSetupButton";
            m_FlickrSetupButton.UseVisualStyleBackColor = false;
            m_FlickrSetupButton.Click += m_FlickrSetupButton_Click;
            // 
            // m_FlickrTitlePanel
            // 
            m_FlickrTitlePanel.BackColor = System.Drawing.Color.Transparent;
            m_FlickrTitlePanel.Controls.Add(m_ShowFlickrCheckbox);
            m_FlickrTitlePanel.Controls.Add(m_FlickrLabel);
            m_FlickrTitlePanel.Controls.Add(m_FlickrIcon);
            resources.ApplyResources(m_FlickrTitlePanel, "m_FlickrTitlePanel");
            m_FlickrTitlePanel.Name = "m_FlickrTitlePanel";
            // 
            // m_ShowFlickrCheckbox
            // 
            resources.ApplyResources(m_ShowFlickrCheckbox, "m_ShowFlickrCheckbox");
            m_ShowFlickrCheckbox.BackColor = System.Drawing.Color.Transparent;
            m_ShowFlickrCheckbox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            m_ShowFlickrCheckbox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            m_ShowFlickrCheckbox.Name = "m_ShowFlickrCheckbox";
            m_ShowFlickrCheckbox.UseVisualStyleBackColor = false;
            m_ShowFlickrCheckbox.CheckedChanged += m_ShowFlickrCheckbox_CheckedChanged;
            // 
            // m_FlickrLabel
            // 
            resources.ApplyResources(m_FlickrLabel, "m_FlickrLabel");
            m_FlickrLabel.Name = "m_FlickrLabel";
            // 
            // m_FlickrIcon
            // 
            resources.ApplyResources(m_FlickrIcon, "m_FlickrIcon");
            m_FlickrIcon.Name = "m_FlickrIcon";
            m_FlickrIcon.TabStop = false;
            // 
            // FlickrSettingsPanel
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            Controls.Add(FlickrLayoutPanel);
            Name = "FlickrSettingsPanel";
            FlickrLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)m_ServiceGrayLine4).EndInit();
            m_FlickrConfiguredPanel.ResumeLayout(false);
            m_FlickrConfiguredPanel.PerformLayout();
            m_FlickrInconfiguredPanel.ResumeLayout(false);
            m_FlickrInconfiguredPanel.PerformLayout();
            m_FlickrTitlePanel.ResumeLayout(false);
            m_FlickrTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)m_FlickrIcon).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel FlickrLayoutPanel;
        private System.Windows.Forms.PictureBox m_ServiceGrayLine4;
        private System.Windows.Forms.Panel m_FlickrConfiguredPanel;
        private System.Windows.Forms.Label m_FlickrChangeLabel;
        private CommonControls.Button.CustomButton m_FlickrChangeButton;
        private System.Windows.Forms.Label m_FlickrRemoveLabel;
        private CommonControls.Button.CustomButton m_FlickrRemoveButton;
        private System.Windows.Forms.Panel m_FlickrInconfiguredPanel;
        private System.Windows.Forms.Label m_FlickrSetupLabel;
        private CommonControls.Button.CustomButton m_FlickrSetupButton;
        private System.Windows.Forms.Panel m_FlickrTitlePanel;
        private CommonControls.CheckBox.CustomCheckBox m_ShowFlickrCheckbox;
        private System.Windows.Forms.Label m_FlickrLabel;
        private System.Windows.Forms.PictureBox m_FlickrIcon;
    }
}
