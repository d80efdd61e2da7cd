namespace Inkjet.Scan.UI
{
  partial class ScanNoImageForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanNoImageForm));
      this.m_IconPictureBox = new System.Windows.Forms.PictureBox();
      this.m_NoPictureLabel = new System.Windows.Forms.Label();
      this.m_ResolutionLabel = new System.Windows.Forms.Label();
      this.m_DpiLabel = new System.Windows.Forms.Label();
      this.m_ScanModePanel = new System.Windows.Forms.Panel();
      this.m_PictureRadioButton = new CommonControls.RadioButton.CustomRadioButton();
      this.m_DocumentRadioButton = new CommonControls.RadioButton.CustomRadioButton();
      this.m_CheckBoxDuplexFeeder = new System.Windows.Forms.CheckBox();
      this.m_NoPictureLabel2 = new System.Windows.Forms.Label();
      this.m_MainLabel = new System.Windows.Forms.Label();
      this.m_PrinterLabel = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.m_ScanTypePanel = new System.Windows.Forms.Panel();
      this.m_GreyscaleRadioButton = new CommonControls.RadioButton.CustomRadioButton();
      this.m_BlackWhiteRadioButton = new CommonControls.RadioButton.CustomRadioButton();
      this.m_ColorRadioButton = new CommonControls.RadioButton.CustomRadioButton();
      this.m_ResolutionPanel = new System.Windows.Forms.Panel();
      this.m_CollageCheckBox = new CommonControls.CheckBox.CustomCheckBox();
      this.m_ResolutionComboBox = new CommonControls.ComboBox.CustomComboBox();
      this.m_PerfectPageCheckBox = new CommonControls.CheckBox.CustomCheckBox();
      this.m_PanelDuplexADF = new System.Windows.Forms.Panel();
      this.m_PrintersComboBox = new CommonControls.ComboBox.CustomComboBox();
      this.m_FixScanButton = new CommonControls.Button.CustomButton();
      this.m_ScanThumbnailViewerBorderPanel = new CommonControls.Border.BorderPanel();
      this.m_ScanThumbnailViewer = new System.Windows.Forms.PictureBox();
      this.m_PreviewScanButton = new CommonControls.Button.CustomButton();
      ((System.ComponentModel.ISupportInitialize)(this.m_IconPictureBox)).BeginInit();
      this.m_ScanModePanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      this.m_tableLayoutPanel.SuspendLayout();
      this.m_ScanTypePanel.SuspendLayout();
      this.m_ResolutionPanel.SuspendLayout();
      this.m_PanelDuplexADF.SuspendLayout();
      this.m_ScanThumbnailViewerBorderPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_ScanThumbnailViewer)).BeginInit();
      this.SuspendLayout();
      // 
      // m_IconPictureBox
      // 
      resources.ApplyResources(this.m_IconPictureBox, "m_IconPictureBox");
      this.m_IconPictureBox.Name = "m_IconPictureBox";
      this.m_IconPictureBox.TabStop = false;
      // 
      // m_NoPictureLabel
      // 
      resources.ApplyResources(this.m_NoPictureLabel, "m_NoPictureLabel");
      this.m_NoPictureLabel.BackColor = System.Drawing.Color.Transparent;
      this.m_NoPictureLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_NoPictureLabel.Name = "m_NoPictureLabel";
      // 
      // m_ResolutionLabel
      // 
      resources.ApplyResources(this.m_ResolutionLabel, "m_ResolutionLabel");
      this.m_ResolutionLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_ResolutionLabel.Name = "m_ResolutionLabel";
      // 
      // m_DpiLabel
      // 
      resources.ApplyResources(this.m_DpiLabel, "m_DpiLabel");
      this.m_DpiLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_DpiLabel.Name = "m_DpiLabel";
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
      // m_CheckBoxDuplexFeeder
      // 
      resources.ApplyResources(this.m_CheckBoxDuplexFeeder, "m_CheckBoxDuplexFeeder");
      this.m_CheckBoxDuplexFeeder.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_CheckBoxDuplexFeeder.Name = "m_CheckBoxDuplexFeeder";
      this.m_CheckBoxDuplexFeeder.UseVisualStyleBackColor = true;
      this.m_CheckBoxDuplexFeeder.CheckedChanged += new System.EventHandler(this.m_CheckBoxDuplexFeeder_CheckedChanged);
      // 
      // m_NoPictureLabel2
      // 
      resources.ApplyResources(this.m_NoPictureLabel2, "m_NoPictureLabel2");
      this.m_NoPictureLabel2.BackColor = System.Drawing.Color.Transparent;
      this.m_NoPictureLabel2.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_NoPictureLabel2.Name = "m_NoPictureLabel2";
      // 
      // m_MainLabel
      // 
      resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
      this.m_MainLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_MainLabel.Name = "m_MainLabel";
      // 
      // m_PrinterLabel
      // 
      resources.ApplyResources(this.m_PrinterLabel, "m_PrinterLabel");
      this.m_PrinterLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_PrinterLabel.Name = "m_PrinterLabel";
      // 
      // pictureBox1
      // 
      this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(92, 92, 92);
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // pictureBox2
      // 
      resources.ApplyResources(this.pictureBox2, "pictureBox2");
      this.pictureBox2.BackColor = System.Drawing.Color.FromArgb(92, 92, 92);
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.TabStop = false;
      // 
      // m_tableLayoutPanel
      // 
      resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
      this.m_tableLayoutPanel.Controls.Add(this.m_ScanModePanel, 0, 0);
      this.m_tableLayoutPanel.Controls.Add(this.m_ScanTypePanel, 0, 2);
      this.m_tableLayoutPanel.Controls.Add(this.m_ResolutionPanel, 0, 3);
      this.m_tableLayoutPanel.Controls.Add(this.m_PanelDuplexADF, 0, 1);
      this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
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
      // m_ResolutionPanel
      // 
      resources.ApplyResources(this.m_ResolutionPanel, "m_ResolutionPanel");
      this.m_ResolutionPanel.Controls.Add(this.pictureBox2);
      this.m_ResolutionPanel.Controls.Add(this.m_ResolutionLabel);
      this.m_ResolutionPanel.Controls.Add(this.m_CollageCheckBox);
      this.m_ResolutionPanel.Controls.Add(this.m_ResolutionComboBox);
      this.m_ResolutionPanel.Controls.Add(this.m_PerfectPageCheckBox);
      this.m_ResolutionPanel.Controls.Add(this.m_DpiLabel);
      this.m_ResolutionPanel.Name = "m_ResolutionPanel";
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
      // m_ResolutionComboBox
      // 
      resources.ApplyResources(this.m_ResolutionComboBox, "m_ResolutionComboBox");
      this.m_ResolutionComboBox.MaxDropDownItems = 8;
      this.m_ResolutionComboBox.Name = "m_ResolutionComboBox";
      this.m_ResolutionComboBox.UseVisualStyleBackColor = false;
      this.m_ResolutionComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.m_ResolutionComboBox_SelectedIndexChanged);
      // 
      // m_PerfectPageCheckBox
      // 
      resources.ApplyResources(this.m_PerfectPageCheckBox, "m_PerfectPageCheckBox");
      this.m_PerfectPageCheckBox.BackColor = System.Drawing.Color.Transparent;
      this.m_PerfectPageCheckBox.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_PerfectPageCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(77, 77, 77);
      this.m_PerfectPageCheckBox.Name = "m_PerfectPageCheckBox";
      this.m_PerfectPageCheckBox.UseVisualStyleBackColor = false;
      this.m_PerfectPageCheckBox.CheckedChanged += new System.EventHandler(this.m_PerfectPageCheckBox_CheckedChanged);
      // 
      // m_PanelDuplexADF
      // 
      resources.ApplyResources(this.m_PanelDuplexADF, "m_PanelDuplexADF");
      this.m_PanelDuplexADF.Controls.Add(this.m_CheckBoxDuplexFeeder);
      this.m_PanelDuplexADF.Name = "m_PanelDuplexADF";
      // 
      // m_PrintersComboBox
      // 
      resources.ApplyResources(this.m_PrintersComboBox, "m_PrintersComboBox");
      this.m_PrintersComboBox.MaxDropDownItems = 8;
      this.m_PrintersComboBox.Name = "m_PrintersComboBox";
      this.m_PrintersComboBox.UseVisualStyleBackColor = true;
      this.m_PrintersComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.m_PrintersComboBox_SelectedIndexChanged);
      // 
      // m_FixScanButton
      // 
      resources.ApplyResources(this.m_FixScanButton, "m_FixScanButton");
      this.m_FixScanButton.ButtonStyle = CommonControls.Button.ButtonStyle.Standard;
      this.m_FixScanButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_FixScanButton.Name = "m_FixScanButton";
      this.m_FixScanButton.UseVisualStyleBackColor = true;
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
      resources.ApplyResources(this.m_ScanThumbnailViewer, "m_ScanThumbnailViewer");
      this.m_ScanThumbnailViewer.BackColor = System.Drawing.Color.Transparent;
      this.m_ScanThumbnailViewer.Name = "m_ScanThumbnailViewer";
      this.m_ScanThumbnailViewer.TabStop = false;
      // 
      // m_PreviewScanButton
      // 
      resources.ApplyResources(this.m_PreviewScanButton, "m_PreviewScanButton");
      this.m_PreviewScanButton.ButtonStyle = CommonControls.Button.ButtonStyle.Standard;
      this.m_PreviewScanButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
      this.m_PreviewScanButton.Name = "m_PreviewScanButton";
      this.m_PreviewScanButton.UseVisualStyleBackColor = true;
      this.m_PreviewScanButton.Click += new System.EventHandler(this.m_PreviewScanButton_Click);
      // 
      // ScanNoImageForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.m_IconPictureBox);
      this.Controls.Add(this.m_tableLayoutPanel);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.m_PrintersComboBox);
      this.Controls.Add(this.m_PrinterLabel);
      this.Controls.Add(this.m_NoPictureLabel2);
      this.Controls.Add(this.m_NoPictureLabel);
      this.Controls.Add(this.m_MainLabel);
      this.Controls.Add(this.m_FixScanButton);
      this.Controls.Add(this.m_ScanThumbnailViewerBorderPanel);
      this.Controls.Add(this.m_PreviewScanButton);
      resources.ApplyResources(this, "$this");
      this.Name = "ScanNoImageForm";
      ((System.ComponentModel.ISupportInitialize)(this.m_IconPictureBox)).EndInit();
      this.m_ScanModePanel.ResumeLayout(false);
      this.m_ScanModePanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      this.m_tableLayoutPanel.ResumeLayout(false);
      this.m_ScanTypePanel.ResumeLayout(false);
      this.m_ScanTypePanel.PerformLayout();
      this.m_ResolutionPanel.ResumeLayout(false);
      this.m_ResolutionPanel.PerformLayout();
      this.m_PanelDuplexADF.ResumeLayout(false);
      this.m_PanelDuplexADF.PerformLayout();
      this.m_ScanThumbnailViewerBorderPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_ScanThumbnailViewer)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private CommonControls.Button.CustomButton m_PreviewScanButton;
    private CommonControls.Button.CustomButton m_FixScanButton;
    private CommonControls.CheckBox.CustomCheckBox m_CollageCheckBox;
    private System.Windows.Forms.PictureBox m_IconPictureBox;
    private System.Windows.Forms.PictureBox m_ScanThumbnailViewer;
    private System.Windows.Forms.Label m_NoPictureLabel;
    private CommonControls.RadioButton.CustomRadioButton m_PictureRadioButton;
    private CommonControls.RadioButton.CustomRadioButton m_DocumentRadioButton;
    private System.Windows.Forms.Label m_ResolutionLabel;
    private CommonControls.ComboBox.CustomComboBox m_ResolutionComboBox;
    private System.Windows.Forms.Label m_DpiLabel;
    private CommonControls.Border.BorderPanel m_ScanThumbnailViewerBorderPanel;
    private System.Windows.Forms.Panel m_ScanModePanel;
    private CommonControls.CheckBox.CustomCheckBox m_PerfectPageCheckBox;
    private System.Windows.Forms.Label m_NoPictureLabel2;
    private System.Windows.Forms.Label m_MainLabel;
    private System.Windows.Forms.Label m_PrinterLabel;
    private CommonControls.ComboBox.CustomComboBox m_PrintersComboBox;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
    private System.Windows.Forms.Panel m_ScanTypePanel;
    private CommonControls.RadioButton.CustomRadioButton m_GreyscaleRadioButton;
    private CommonControls.RadioButton.CustomRadioButton m_BlackWhiteRadioButton;
    private CommonControls.RadioButton.CustomRadioButton m_ColorRadioButton;
    private System.Windows.Forms.Panel m_ResolutionPanel;
    private System.Windows.Forms.CheckBox m_CheckBoxDuplexFeeder;
    private System.Windows.Forms.Panel m_PanelDuplexADF;
  }
}
