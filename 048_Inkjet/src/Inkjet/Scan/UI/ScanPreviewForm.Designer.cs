namespace Inkjet.Scan.UI
{
    partial class ScanPreviewForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanPreviewForm));
            this.m_ImageCount = new System.Windows.Forms.Label();
            this.m_IconPictureBox = new System.Windows.Forms.PictureBox();
            this.m_DpiLabel = new System.Windows.Forms.Label();
            this.m_ResolutionLabel = new System.Windows.Forms.Label();
            this.m_ScanModePanel = new System.Windows.Forms.Panel();
            this.m_PictureRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_DocumentRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_ScanTypePanel = new System.Windows.Forms.Panel();
            this.m_GreyscaleRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_BlackWhiteRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_ColorRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_MainLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_ResolutionPanel = new System.Windows.Forms.Panel();
            this.m_ResolutionComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_CollageCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PerfectPageCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PanelDuplexADF = new System.Windows.Forms.Panel();
            this.m_CheckBoxDuplexFeeder = new System.Windows.Forms.CheckBox();
            this.m_PreviewScanButton = new CommonControls.Button.CustomButton();
            this.m_ScanThumbnailViewerBorderPanel = new CommonControls.Border.BorderPanel();
            this.m_ScanThumbnailViewer = new CommonControls.ThumbnailViewer.ThumbnailView();
            this.m_FixScanButton = new CommonControls.Button.CustomButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_IconPictureBox)).BeginInit();
            this.m_ScanModePanel.SuspendLayout();
            this.m_ScanTypePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.m_TableLayoutPanel.SuspendLayout();
            this.m_ResolutionPanel.SuspendLayout();
            this.m_PanelDuplexADF.SuspendLayout();
            this.m_ScanThumbnailViewerBorderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ImageCount
            // 
            resources.ApplyResources(this.m_ImageCount, "m_ImageCount");
            this.m_ImageCount.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ImageCount.Name = "m_ImageCount";
            // 
            // m_IconPictureBox
            // 
            resources.ApplyResources(this.m_IconPictureBox, "m_IconPictureBox");
            this.m_IconPictureBox.Name = "m_IconPictureBox";
            this.m_IconPictureBox.TabStop = false;
            // 
            // m_DpiLabel
            // 
            resources.ApplyResources(this.m_DpiLabel, "m_DpiLabel");
            this.m_DpiLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_DpiLabel.Name = "m_DpiLabel";
            // 
            // m_ResolutionLabel
            // 
            resources.ApplyResources(this.m_ResolutionLabel, "m_ResolutionLabel");
            this.m_ResolutionLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ResolutionLabel.Name = "m_ResolutionLabel";
            // 
            // m_ScanModePanel
            // 
            resources.ApplyResources(this.m_ScanModePanel, "m_ScanModePanel");
            this.m_ScanModePanel.Controls.Add(this.m_PictureRadioButton);
            this.m_ScanModePanel.Controls.Add(this.m_DocumentRadioButton);
            this.m_ScanModePanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ScanModePanel.Name = "m_ScanModePanel";
            // 
            // m_PictureRadioButton
            // 
            resources.ApplyResources(this.m_PictureRadioButton, "m_PictureRadioButton");
            this.m_PictureRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_PictureRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_PictureRadioButton.Name = "m_PictureRadioButton";
            this.m_PictureRadioButton.TabStop = true;
            this.m_PictureRadioButton.UseVisualStyleBackColor = true;
            this.m_PictureRadioButton.Click += new System.EventHandler(this.m_PictureRadioButton_Click);
            // 
            // m_DocumentRadioButton
            // 
            resources.ApplyResources(this.m_DocumentRadioButton, "m_DocumentRadioButton");
            this.m_DocumentRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_DocumentRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_DocumentRadioButton.Name = "m_DocumentRadioButton";
            this.m_DocumentRadioButton.TabStop = true;
            this.m_DocumentRadioButton.UseVisualStyleBackColor = true;
            this.m_DocumentRadioButton.Click += new System.EventHandler(this.m_DocumentRadioButton_Click);
            // 
            // m_ScanTypePanel
            // 
            resources.ApplyResources(this.m_ScanTypePanel, "m_ScanTypePanel");
            this.m_ScanTypePanel.Controls.Add(this.m_GreyscaleRadioButton);
            this.m_ScanTypePanel.Controls.Add(this.m_BlackWhiteRadioButton);
            this.m_ScanTypePanel.Controls.Add(this.m_ColorRadioButton);
            this.m_ScanTypePanel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ScanTypePanel.Name = "m_ScanTypePanel";
            // 
            // m_GreyscaleRadioButton
            // 
            resources.ApplyResources(this.m_GreyscaleRadioButton, "m_GreyscaleRadioButton");
            this.m_GreyscaleRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GreyscaleRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_GreyscaleRadioButton.Name = "m_GreyscaleRadioButton";
            this.m_GreyscaleRadioButton.TabStop = true;
            this.m_GreyscaleRadioButton.UseVisualStyleBackColor = true;
            this.m_GreyscaleRadioButton.Click += new System.EventHandler(this.m_GreyscaleRadioButton_Click);
            // 
            // m_BlackWhiteRadioButton
            // 
            resources.ApplyResources(this.m_BlackWhiteRadioButton, "m_BlackWhiteRadioButton");
            this.m_BlackWhiteRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_BlackWhiteRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_BlackWhiteRadioButton.Name = "m_BlackWhiteRadioButton";
            this.m_BlackWhiteRadioButton.TabStop = true;
            this.m_BlackWhiteRadioButton.UseVisualStyleBackColor = true;
            this.m_BlackWhiteRadioButton.Click += new System.EventHandler(this.m_BlackWhiteRadioButton4_Click);
            // 
            // m_ColorRadioButton
            // 
            resources.ApplyResources(this.m_ColorRadioButton, "m_ColorRadioButton");
            this.m_ColorRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_ColorRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ColorRadioButton.Name = "m_ColorRadioButton";
            this.m_ColorRadioButton.TabStop = true;
            this.m_ColorRadioButton.UseVisualStyleBackColor = true;
            this.m_ColorRadioButton.Click += new System.EventHandler(this.m_ColorRadioButton_Click);
            // 
            // m_MainLabel
            // 
            resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
            this.m_MainLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_MainLabel.Name = "m_MainLabel";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(92, 92, 92);
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // m_TableLayoutPanel
            // 
            resources.ApplyResources(this.m_TableLayoutPanel, "m_TableLayoutPanel");
            this.m_TableLayoutPanel.Controls.Add(this.m_ResolutionPanel, 0, 3);
            this.m_TableLayoutPanel.Controls.Add(this.m_ScanModePanel, 0, 0);
            this.m_TableLayoutPanel.Controls.Add(this.m_ScanTypePanel, 0, 2);
            this.m_TableLayoutPanel.Controls.Add(this.m_PanelDuplexADF, 0, 1);
            this.m_TableLayoutPanel.Name = "m_TableLayoutPanel";
            // 
            // m_ResolutionPanel
            // 
            resources.ApplyResources(this.m_ResolutionPanel, "m_ResolutionPanel");
            this.m_ResolutionPanel.Controls.Add(this.pictureBox1);
            this.m_ResolutionPanel.Controls.Add(this.m_ResolutionComboBox);
            this.m_ResolutionPanel.Controls.Add(this.m_ResolutionLabel);
            this.m_ResolutionPanel.Controls.Add(this.m_CollageCheckBox);
            this.m_ResolutionPanel.Controls.Add(this.m_DpiLabel);
            this.m_ResolutionPanel.Controls.Add(this.m_PerfectPageCheckBox);
            this.m_ResolutionPanel.Name = "m_ResolutionPanel";
            // 
            // m_ResolutionComboBox
            // 
            resources.ApplyResources(this.m_ResolutionComboBox, "m_ResolutionComboBox");
            this.m_ResolutionComboBox.MaxDropDownItems = 8;
            this.m_ResolutionComboBox.Name = "m_ResolutionComboBox";
            this.m_ResolutionComboBox.UseVisualStyleBackColor = false;
            this.m_ResolutionComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.m_ResolutionComboBox_SelectedIndexChanged);
            // 
            // m_CollageCheckBox
            // 
            resources.ApplyResources(this.m_CollageCheckBox, "m_CollageCheckBox");
            this.m_CollageCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_CollageCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_CollageCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_CollageCheckBox.Name = "m_CollageCheckBox";
            this.m_CollageCheckBox.UseVisualStyleBackColor = true;
            this.m_CollageCheckBox.CheckedChanged += new System.EventHandler(this.m_CollageCheckBox_CheckedChanged);
            // 
            // m_PerfectPageCheckBox
            // 
            resources.ApplyResources(this.m_PerfectPageCheckBox, "m_PerfectPageCheckBox");
            this.m_PerfectPageCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PerfectPageCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_PerfectPageCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_PerfectPageCheckBox.Name = "m_PerfectPageCheckBox";
            this.m_PerfectPageCheckBox.UseVisualStyleBackColor = true;
            this.m_PerfectPageCheckBox.CheckedChanged += new System.EventHandler(this.m_PerfectPageCheckBox_CheckedChanged);
            // 
            // m_PanelDuplexADF
            // 
            resources.ApplyResources(this.m_PanelDuplexADF, "m_PanelDuplexADF");
            this.m_PanelDuplexADF.Controls.Add(this.m_CheckBoxDuplexFeeder);
            this.m_PanelDuplexADF.Name = "m_PanelDuplexADF";
            // 
            // m_CheckBoxDuplexFeeder
            // 
            resources.ApplyResources(this.m_CheckBoxDuplexFeeder, "m_CheckBoxDuplexFeeder");
            this.m_CheckBoxDuplexFeeder.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_CheckBoxDuplexFeeder.Name = "m_CheckBoxDuplexFeeder";
            this.m_CheckBoxDuplexFeeder.UseVisualStyleBackColor = true;
            this.m_CheckBoxDuplexFeeder.CheckedChanged += new System.EventHandler(this.m_CheckBoxDuplexFeeder_CheckedChanged);
            // 
            // m_PreviewScanButton
            // 
            resources.ApplyResources(this.m_PreviewScanButton, "m_PreviewScanButton");
            this.m_PreviewScanButton.ButtonStyle = CommonControls.Button.ButtonStyle.Highlight;
            this.m_PreviewScanButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_PreviewScanButton.Name = "m_PreviewScanButton";
            this.m_PreviewScanButton.UseVisualStyleBackColor = true;
            this.m_PreviewScanButton.Click += new System.EventHandler(this.m_PreviewScanButton_Click);
            // 
            // m_ScanThumbnailViewerBorderPanel
            // 
            resources.ApplyResources(this.m_ScanThumbnailViewerBorderPanel, "m_ScanThumbnailViewerBorderPanel");
            this.m_ScanThumbnailViewerBorderPanel.BorderColor = System.Drawing.Color.FromArgb(83, 82, 83);
            this.m_ScanThumbnailViewerBorderPanel.BorderWidth = 3;
            this.m_ScanThumbnailViewerBorderPanel.Controls.Add(this.m_ScanThumbnailViewer);
            this.m_ScanThumbnailViewerBorderPanel.Name = "m_ScanThumbnailViewerBorderPanel";
            // 
            // m_ScanThumbnailViewer
            // 
            this.m_ScanThumbnailViewer.AllowDrop = true;
            resources.ApplyResources(this.m_ScanThumbnailViewer, "m_ScanThumbnailViewer");
            this.m_ScanThumbnailViewer.AsyncThumbnailLoading = false;
            this.m_ScanThumbnailViewer.BackColor = System.Drawing.Color.White;
            this.m_ScanThumbnailViewer.CanDoSelectAll = true;
            this.m_ScanThumbnailViewer.EnableHoverPopup = false;
            this.m_ScanThumbnailViewer.EnableSelection = false;
            this.m_ScanThumbnailViewer.MaxSelectedNumber = int.MaxValue;
            this.m_ScanThumbnailViewer.Name = "m_ScanThumbnailViewer";
            this.m_ScanThumbnailViewer.SelectionDuringRegionSelection = true;
            this.m_ScanThumbnailViewer.ShowDisableMask = false;
            this.m_ScanThumbnailViewer.ShowFocusedRectangle = false;
            this.m_ScanThumbnailViewer.ShowHoverEffect = false;
            this.m_ScanThumbnailViewer.ThumbnailItemDistance = new System.Drawing.Size(10, 10);
            // 
            // m_FixScanButton
            // 
            resources.ApplyResources(this.m_FixScanButton, "m_FixScanButton");
            this.m_FixScanButton.ButtonStyle = CommonControls.Button.ButtonStyle.Highlight;
            this.m_FixScanButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_FixScanButton.Name = "m_FixScanButton";
            this.m_FixScanButton.UseVisualStyleBackColor = true;
            this.m_FixScanButton.Click += new System.EventHandler(this.m_FixScanButton_Click);
            // 
            // ScanPreviewForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_IconPictureBox);
            this.Controls.Add(this.m_TableLayoutPanel);
            this.Controls.Add(this.m_MainLabel);
            this.Controls.Add(this.m_PreviewScanButton);
            this.Controls.Add(this.m_ImageCount);
            this.Controls.Add(this.m_ScanThumbnailViewerBorderPanel);
            this.Controls.Add(this.m_FixScanButton);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(142, 142, 142);
            this.Name = "ScanPreviewForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_IconPictureBox)).EndInit();
            this.m_ScanModePanel.ResumeLayout(false);
            this.m_ScanModePanel.PerformLayout();
            this.m_ScanTypePanel.ResumeLayout(false);
            this.m_ScanTypePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.m_TableLayoutPanel.ResumeLayout(false);
            this.m_TableLayoutPanel.PerformLayout();
            this.m_ResolutionPanel.ResumeLayout(false);
            this.m_ResolutionPanel.PerformLayout();
            this.m_PanelDuplexADF.ResumeLayout(false);
            this.m_PanelDuplexADF.PerformLayout();
            this.m_ScanThumbnailViewerBorderPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_ImageCount;
        private CommonControls.Button.CustomButton m_PreviewScanButton;
        private CommonControls.Button.CustomButton m_FixScanButton;
        private CommonControls.RadioButton.CustomRadioButton m_ColorRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_BlackWhiteRadioButton;
        private CommonControls.CheckBox.CustomCheckBox m_CollageCheckBox;
        private System.Windows.Forms.PictureBox m_IconPictureBox;
        private CommonControls.RadioButton.CustomRadioButton m_PictureRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_DocumentRadioButton;
        private System.Windows.Forms.Label m_DpiLabel;
        private CommonControls.ComboBox.CustomComboBox m_ResolutionComboBox;
        private System.Windows.Forms.Label m_ResolutionLabel;
        private CommonControls.RadioButton.CustomRadioButton m_GreyscaleRadioButton;
        private CommonControls.Border.BorderPanel m_ScanThumbnailViewerBorderPanel;
        private System.Windows.Forms.Panel m_ScanModePanel;
        private System.Windows.Forms.Panel m_ScanTypePanel;
        private CommonControls.CheckBox.CustomCheckBox m_PerfectPageCheckBox;
        private System.Windows.Forms.Label m_MainLabel;
        private CommonControls.ThumbnailViewer.ThumbnailView m_ScanThumbnailViewer;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel;
        private System.Windows.Forms.Panel m_ResolutionPanel;
        private System.Windows.Forms.CheckBox m_CheckBoxDuplexFeeder;
        private System.Windows.Forms.Panel m_PanelDuplexADF;
    }
}
