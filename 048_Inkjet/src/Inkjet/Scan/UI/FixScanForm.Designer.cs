namespace Inkjet.Scan.UI
{
    partial class FixScanForm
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixScanForm));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_MainLabel = new System.Windows.Forms.Label();
            this.m_PerfectPagePanel = new System.Windows.Forms.Panel();
            this.m_PerfectPageCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_ChooseCropboxLabel = new System.Windows.Forms.Label();
            this.m_RevertOriginalButton = new CommonControls.Button.CustomButton();
            this.m_ZoomTrackbar = new CommonControls.Trackbar.HTrackbar();
            this.m_ResolutionComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_RotateSelectionButton = new CommonControls.Button.BitmapButton();
            this.m_RemoveSelectionButton = new CommonControls.Button.BitmapButton();
            this.m_AddSelectionButton = new CommonControls.Button.BitmapButton();
            this.m_SizeComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_ScanThumbnailViewerBorderPanel = new CommonControls.Border.BorderPanel();
            this.m_ScanPreviewPanel = new CommonControls.ScanPreview.ScanPreviewPanel();
            this.m_PerfectPagePanel.SuspendLayout();
            this.m_ScanThumbnailViewerBorderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_MainLabel
            // 
            resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
            this.m_MainLabel.Name = "m_MainLabel";
            // 
            // m_PerfectPagePanel
            // 
            this.m_PerfectPagePanel.Controls.Add(this.m_PerfectPageCheckBox);
            resources.ApplyResources(this.m_PerfectPagePanel, "m_PerfectPagePanel");
            this.m_PerfectPagePanel.Name = "m_PerfectPagePanel";
            // 
            // m_PerfectPageCheckBox
            // 
            resources.ApplyResources(this.m_PerfectPageCheckBox, "m_PerfectPageCheckBox");
            this.m_PerfectPageCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PerfectPageCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PerfectPageCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_PerfectPageCheckBox.Name = "m_PerfectPageCheckBox";
            this.m_PerfectPageCheckBox.UseVisualStyleBackColor = true;
            this.m_PerfectPageCheckBox.CheckedChanged += new System.EventHandler(this.m_PerfectPageCheckBox_CheckedChanged);
            // 
            // m_ChooseCropboxLabel
            // 
            resources.ApplyResources(this.m_ChooseCropboxLabel, "m_ChooseCropboxLabel");
            this.m_ChooseCropboxLabel.Name = "m_ChooseCropboxLabel";
            // 
            // m_RevertOriginalButton
            // 
            this.m_RevertOriginalButton.ButtonStyle = CommonControls.Button.ButtonStyle.Secondary;
            resources.ApplyResources(this.m_RevertOriginalButton, "m_RevertOriginalButton");
            this.m_RevertOriginalButton.Name = "m_RevertOriginalButton";
            this.m_RevertOriginalButton.UseVisualStyleBackColor = true;
            this.m_RevertOriginalButton.Click += new System.EventHandler(this.m_RevertOriginalButton_Click);
            // 
            // m_ZoomTrackbar
            // 
            resources.ApplyResources(this.m_ZoomTrackbar, "m_ZoomTrackbar");
            this.m_ZoomTrackbar.LargeChange = 1;
            this.m_ZoomTrackbar.Maximum = 5;
            this.m_ZoomTrackbar.Minimum = 1;
            this.m_ZoomTrackbar.Name = "m_ZoomTrackbar";
            this.m_ZoomTrackbar.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
            this.m_ZoomTrackbar.Value = 1;
            this.m_ZoomTrackbar.ValueChanged += new System.EventHandler(this.m_ZoomTrackbar_ValueChanged);
            // 
            // m_ResolutionComboBox
            // 
            resources.ApplyResources(this.m_ResolutionComboBox, "m_ResolutionComboBox");
            this.m_ResolutionComboBox.MaxDropDownItems = 8;
            this.m_ResolutionComboBox.Name = "m_ResolutionComboBox";
            this.m_ResolutionComboBox.UseVisualStyleBackColor = false;
            this.m_ResolutionComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.m_ResolutionComboBox_SelectedIndexChanged);
            // 
            // m_RotateSelectionButton
            // 
            this.m_RotateSelectionButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_RotateSelectionButton.DisabledBitmap = global::Inkjet.Scan.Properties.Resources.RotateSelectionRightDisabled;
            this.m_RotateSelectionButton.DownBitmap = null;
            resources.ApplyResources(this.m_RotateSelectionButton, "m_RotateSelectionButton");
            this.m_RotateSelectionButton.HighlightBitmap = null;
            this.m_RotateSelectionButton.Name = "m_RotateSelectionButton";
            this.m_RotateSelectionButton.ShowTooltip = true;
            this.m_RotateSelectionButton.TabStop = false;
            this.m_RotateSelectionButton.UpBitmap = global::Inkjet.Scan.Properties.Resources.RotateSelectionRight;
            this.m_RotateSelectionButton.UseVisualStyleBackColor = true;
            this.m_RotateSelectionButton.Click += new System.EventHandler(this.m_RotateSelectionButton_Click);
            // 
            // m_RemoveSelectionButton
            // 
            this.m_RemoveSelectionButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_RemoveSelectionButton.DisabledBitmap = global::Inkjet.Scan.Properties.Resources.DeleteSelectionDisabled;
            this.m_RemoveSelectionButton.DownBitmap = null;
            resources.ApplyResources(this.m_RemoveSelectionButton, "m_RemoveSelectionButton");
            this.m_RemoveSelectionButton.HighlightBitmap = null;
            this.m_RemoveSelectionButton.Image = global::Inkjet.Scan.Properties.Resources.DeleteSelection;
            this.m_RemoveSelectionButton.Name = "m_RemoveSelectionButton";
            this.m_RemoveSelectionButton.ShowTooltip = true;
            this.m_RemoveSelectionButton.TabStop = false;
            this.m_RemoveSelectionButton.UpBitmap = global::Inkjet.Scan.Properties.Resources.DeleteSelection;
            this.m_RemoveSelectionButton.UseVisualStyleBackColor = true;
            this.m_RemoveSelectionButton.Click += new System.EventHandler(this.m_RemoveSelectionButton_Click);
            // 
            // m_AddSelectionButton
            // 
            this.m_AddSelectionButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_AddSelectionButton.DisabledBitmap = global::Inkjet.Scan.Properties.Resources.AddSelectionGray;
            this.m_AddSelectionButton.DownBitmap = null;
            resources.ApplyResources(this.m_AddSelectionButton, "m_AddSelectionButton");
            this.m_AddSelectionButton.HighlightBitmap = null;
            this.m_AddSelectionButton.Image = global::Inkjet.Scan.Properties.Resources.AddSelection;
            this.m_AddSelectionButton.Name = "m_AddSelectionButton";
            this.m_AddSelectionButton.ShowTooltip = true;
            this.m_AddSelectionButton.TabStop = false;
            this.m_AddSelectionButton.UpBitmap = global::Inkjet.Scan.Properties.Resources.AddSelection;
            this.m_AddSelectionButton.UseVisualStyleBackColor = true;
            this.m_AddSelectionButton.Click += new System.EventHandler(this.m_AddSelectionButton_Click);
            // 
            // m_SizeComboBox
            // 
            resources.ApplyResources(this.m_SizeComboBox, "m_SizeComboBox");
            this.m_SizeComboBox.MaxDropDownItems = 8;
            this.m_SizeComboBox.Name = "m_SizeComboBox";
            this.m_SizeComboBox.UseVisualStyleBackColor = false;
            this.m_SizeComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.m_SizeComboBox_SelectedIndexChanged);
            // 
            // m_ScanThumbnailViewerBorderPanel
            // 
            resources.ApplyResources(this.m_ScanThumbnailViewerBorderPanel, "m_ScanThumbnailViewerBorderPanel");
            this.m_ScanThumbnailViewerBorderPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(82)))), ((int)(((byte)(83)))));
            this.m_ScanThumbnailViewerBorderPanel.BorderWidth = 3;
            this.m_ScanThumbnailViewerBorderPanel.Controls.Add(this.m_ScanPreviewPanel);
            this.m_ScanThumbnailViewerBorderPanel.Name = "m_ScanThumbnailViewerBorderPanel";
            // 
            // m_ScanPreviewPanel
            // 
            resources.ApplyResources(this.m_ScanPreviewPanel, "m_ScanPreviewPanel");
            this.m_ScanPreviewPanel.BackColor = System.Drawing.Color.White;
            this.m_ScanPreviewPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(204)))), ((int)(((byte)(0)))));
            this.m_ScanPreviewPanel.Image = null;
            this.m_ScanPreviewPanel.LockAspectRatio = false;
            this.m_ScanPreviewPanel.Name = "m_ScanPreviewPanel";
            this.m_ScanPreviewPanel.TabStop = false;
            this.m_ScanPreviewPanel.ZoomRatio = 1D;
            this.m_ScanPreviewPanel.CanRotate90Changed += new System.EventHandler(this.m_ScanPreviewPanel_CanRotate90Changed);
            this.m_ScanPreviewPanel.SelectedFrameAreaChanged += new System.EventHandler(this.m_ScanPreviewPanel_SelectedFrameAreaChanged);
            this.m_ScanPreviewPanel.SelectedFrameChanged += new System.EventHandler(this.m_ScanPreviewPanel_SelectedFrameChanged);
            this.m_ScanPreviewPanel.FrameCountChanged += new System.EventHandler(this.m_ScanPreviewPanel_FrameCountChanged);
            // 
            // FixScanForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_ChooseCropboxLabel);
            this.Controls.Add(this.m_RevertOriginalButton);
            this.Controls.Add(this.m_ZoomTrackbar);
            this.Controls.Add(this.m_PerfectPagePanel);
            this.Controls.Add(this.m_MainLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_ResolutionComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_RotateSelectionButton);
            this.Controls.Add(this.m_RemoveSelectionButton);
            this.Controls.Add(this.m_AddSelectionButton);
            this.Controls.Add(this.m_SizeComboBox);
            this.Controls.Add(this.m_ScanThumbnailViewerBorderPanel);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "FixScanForm";
            this.m_PerfectPagePanel.ResumeLayout(false);
            this.m_PerfectPagePanel.PerformLayout();
            this.m_ScanThumbnailViewerBorderPanel.ResumeLayout(false);
            this.m_ScanThumbnailViewerBorderPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CommonControls.ComboBox.CustomComboBox m_SizeComboBox;
        private CommonControls.Button.BitmapButton m_AddSelectionButton;
        private CommonControls.Button.BitmapButton m_RemoveSelectionButton;
        private CommonControls.Button.BitmapButton m_RotateSelectionButton;
        private System.Windows.Forms.Label label2;
        private CommonControls.ComboBox.CustomComboBox m_ResolutionComboBox;
        private System.Windows.Forms.Label label1;
        private CommonControls.Border.BorderPanel m_ScanThumbnailViewerBorderPanel;
        private CommonControls.ScanPreview.ScanPreviewPanel m_ScanPreviewPanel;
        private System.Windows.Forms.Label m_MainLabel;
        private System.Windows.Forms.Panel m_PerfectPagePanel;
        private CommonControls.CheckBox.CustomCheckBox m_PerfectPageCheckBox;
        private CommonControls.Trackbar.HTrackbar m_ZoomTrackbar;
        private CommonControls.Button.CustomButton m_RevertOriginalButton;
        private System.Windows.Forms.Label m_ChooseCropboxLabel;
    }
}
