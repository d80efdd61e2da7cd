namespace Inkjet.PhotoBucket
{
    partial class PhotoBucketSettingsPanel
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoBucketSettingsPanel));
            this.PhotoBucketLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ServiceGrayLine5 = new System.Windows.Forms.PictureBox();
            this.m_PhotoBucketConfiguredPanel = new System.Windows.Forms.Panel();
            this.m_PhotoBucketChangeLabel = new System.Windows.Forms.Label();
            this.m_PhotoBucketChangeButton = new CommonControls.Button.CustomButton();
            this.m_PhotoBucketRemoveLabel = new System.Windows.Forms.Label();
            this.m_PhotoBucketRemoveButton = new CommonControls.Button.CustomButton();
            this.m_PhotoBucketInconfiguredPanel = new System.Windows.Forms.Panel();
            this.m_PhotoBucketSetupLabel = new System.Windows.Forms.Label();
            this.m_PhotoBucketSetupButton = new CommonControls.Button.CustomButton();
            this.m_PhotoBucketTitlePanel = new System.Windows.Forms.Panel();
            this.m_ShowPhotoBucketCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PhotoBucketLabel = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.PhotoBucketLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine5)).BeginInit();
            this.m_PhotoBucketConfiguredPanel.SuspendLayout();
            this.m_PhotoBucketInconfiguredPanel.SuspendLayout();
            this.m_PhotoBucketTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // PhotoBucketLayoutPanel
            // 
            resources.ApplyResources(this.PhotoBucketLayoutPanel, "PhotoBucketLayoutPanel");
            this.PhotoBucketLayoutPanel.Controls.Add(this.m_ServiceGrayLine5, 0, 3);
            this.PhotoBucketLayoutPanel.Controls.Add(this.m_PhotoBucketConfiguredPanel, 0, 2);
            this.PhotoBucketLayoutPanel.Controls.Add(this.m_PhotoBucketInconfiguredPanel, 0, 1);
            this.PhotoBucketLayoutPanel.Controls.Add(this.m_PhotoBucketTitlePanel, 0, 0);
            this.PhotoBucketLayoutPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.PhotoBucketLayoutPanel.Name = "PhotoBucketLayoutPanel";
            // 
            // m_ServiceGrayLine5
            // 
            resources.ApplyResources(this.m_ServiceGrayLine5, "m_ServiceGrayLine5");
            this.m_ServiceGrayLine5.Image = global::Inkjet.PhotoBucket.Properties.Resources.FooterLine;
            this.m_ServiceGrayLine5.Name = "m_ServiceGrayLine5";
            this.m_ServiceGrayLine5.TabStop = false;
            // 
            // m_PhotoBucketConfiguredPanel
            // 
            this.m_PhotoBucketConfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_PhotoBucketConfiguredPanel.Controls.Add(this.m_PhotoBucketChangeLabel);
            this.m_PhotoBucketConfiguredPanel.Controls.Add(this.m_PhotoBucketChangeButton);
            this.m_PhotoBucketConfiguredPanel.Controls.Add(this.m_PhotoBucketRemoveLabel);
            this.m_PhotoBucketConfiguredPanel.Controls.Add(this.m_PhotoBucketRemoveButton);
            resources.ApplyResources(this.m_PhotoBucketConfiguredPanel, "m_PhotoBucketConfiguredPanel");
            this.m_PhotoBucketConfiguredPanel.Name = "m_PhotoBucketConfiguredPanel";
            // 
            // m_PhotoBucketChangeLabel
            // 
            resources.ApplyResources(this.m_PhotoBucketChangeLabel, "m_PhotoBucketChangeLabel");
            this.m_PhotoBucketChangeLabel.Name = "m_PhotoBucketChangeLabel";
            // 
            // m_PhotoBucketChangeButton
            // 
            resources.ApplyResources(this.m_PhotoBucketChangeButton, "m_PhotoBucketChangeButton");
            this.m_PhotoBucketChangeButton.Name = "m_PhotoBucketChangeButton";
            this.m_PhotoBucketChangeButton.UseVisualStyleBackColor = false;
            this.m_PhotoBucketChangeButton.Click += new System.EventHandler(this.m_PhotoBucketChangeButton_Click);
            // 
            // m_PhotoBucketRemoveLabel
            // 
            resources.ApplyResources(this.m_PhotoBucketRemoveLabel, "m_PhotoBucketRemoveLabel");
            this.m_PhotoBucketRemoveLabel.Name = "m_PhotoBucketRemoveLabel";
            // 
            // m_PhotoBucketRemoveButton
            // 
            resources.ApplyResources(this.m_PhotoBucketRemoveButton, "m_PhotoBucketRemoveButton");
            this.m_PhotoBucketRemoveButton.Name = "m_PhotoBucketRemoveButton";
            this.m_PhotoBucketRemoveButton.UseVisualStyleBackColor = false;
            this.m_PhotoBucketRemoveButton.Click += new System.EventHandler(this.m_PhotoBucketRemoveButton_Click);
            // 
            // m_PhotoBucketInconfiguredPanel
            // 
            this.m_PhotoBucketInconfiguredPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_PhotoBucketInconfiguredPanel.Controls.Add(this.m_PhotoBucketSetupLabel);
            this.m_PhotoBucketInconfiguredPanel.Controls.Add(this.m_PhotoBucketSetupButton);
            resources.ApplyResources(this.m_PhotoBucketInconfiguredPanel, "m_PhotoBucketInconfiguredPanel");
            this.m_PhotoBucketInconfiguredPanel.Name = "m_PhotoBucketInconfiguredPanel";
            // 
            // m_PhotoBucketSetupLabel
            // 
            resources.ApplyResources(this.m_PhotoBucketSetupLabel, "m_PhotoBucketSetupLabel");
            this.m_PhotoBucketSetupLabel.Name = "m_PhotoBucketSetupLabel";
            // 
            // m_PhotoBucketSetupButton
            // 
            resources.ApplyResources(this.m_PhotoBucketSetupButton, "m_PhotoBucketSetupButton");
            this.m_PhotoBucketSetupButton.Name = "m_PhotoBucketSetupButton";
            this.m_PhotoBucketSetupButton.UseVisualStyleBackColor = false;
            this.m_PhotoBucketSetupButton.Click += new System.EventHandler(this.m_PhotoBucketSetupButton_Click);
            // 
            // m_PhotoBucketTitlePanel
            // 
            this.m_PhotoBucketTitlePanel.BackColor = System.Drawing.Color.Transparent;
            this.m_PhotoBucketTitlePanel.Controls.Add(this.m_ShowPhotoBucketCheckBox);
            this.m_PhotoBucketTitlePanel.Controls.Add(this.m_PhotoBucketLabel);
            this.m_PhotoBucketTitlePanel.Controls.Add(this.pictureBox2);
            resources.ApplyResources(this.m_PhotoBucketTitlePanel, "m_PhotoBucketTitlePanel");
            this.m_PhotoBucketTitlePanel.Name = "m_PhotoBucketTitlePanel";
            // 
            // m_ShowPhotoBucketCheckBox
            // 
            resources.ApplyResources(this.m_ShowPhotoBucketCheckBox, "m_ShowPhotoBucketCheckBox");
            this.m_ShowPhotoBucketCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_ShowPhotoBucketCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_ShowPhotoBucketCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_ShowPhotoBucketCheckBox.Name = "m_ShowPhotoBucketCheckBox";
            this.m_ShowPhotoBucketCheckBox.UseVisualStyleBackColor = false;
            this.m_ShowPhotoBucketCheckBox.CheckedChanged += new System.EventHandler(this.m_ShowPhotoBucketCheckBox_CheckedChanged);
            // 
            // m_PhotoBucketLabel
            // 
            resources.ApplyResources(this.m_PhotoBucketLabel, "m_PhotoBucketLabel");
            this.m_PhotoBucketLabel.Name = "m_PhotoBucketLabel";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // PhotoBucketSettingsPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.PhotoBucketLayoutPanel);
            this.Name = "PhotoBucketSettingsPanel";
            this.PhotoBucketLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ServiceGrayLine5)).EndInit();
            this.m_PhotoBucketConfiguredPanel.ResumeLayout(false);
            this.m_PhotoBucketConfiguredPanel.PerformLayout();
            this.m_PhotoBucketInconfiguredPanel.ResumeLayout(false);
            this.m_PhotoBucketInconfiguredPanel.PerformLayout();
            this.m_PhotoBucketTitlePanel.ResumeLayout(false);
            this.m_PhotoBucketTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel PhotoBucketLayoutPanel;
        private System.Windows.Forms.Panel m_PhotoBucketConfiguredPanel;
        private System.Windows.Forms.Label m_PhotoBucketChangeLabel;
        private CommonControls.Button.CustomButton m_PhotoBucketChangeButton;
        private System.Windows.Forms.Label m_PhotoBucketRemoveLabel;
        private CommonControls.Button.CustomButton m_PhotoBucketRemoveButton;
        private System.Windows.Forms.Panel m_PhotoBucketInconfiguredPanel;
        private System.Windows.Forms.Label m_PhotoBucketSetupLabel;
        private CommonControls.Button.CustomButton m_PhotoBucketSetupButton;
        private System.Windows.Forms.Panel m_PhotoBucketTitlePanel;
        private CommonControls.CheckBox.CustomCheckBox m_ShowPhotoBucketCheckBox;
        private System.Windows.Forms.Label m_PhotoBucketLabel;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox m_ServiceGrayLine5;
    }
}
