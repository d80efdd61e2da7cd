namespace Inkjet.Destination.Winform.UI
{
    partial class DestinationView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DestinationView));
            this.m_PrintPanel = new CommonControls.Panel.CollapsiblePanel();
            this.m_PrintSubPanel = new System.Windows.Forms.Panel();
            this.m_PrintTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_PrintButton = new CommonControls.Button.CustomButton();
            this.m_PrintAddBorderPanel = new System.Windows.Forms.Panel();
            this.m_AddBorderCheck = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PrintPrinterPanel = new System.Windows.Forms.Panel();
            this.m_PrinterCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_PrinterLabel = new System.Windows.Forms.Label();
            this.m_PrintOptimizePanel = new System.Windows.Forms.Panel();
            this.m_OptimizeForCutCheck = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PrintPaperSizePanel = new System.Windows.Forms.Panel();
            this.m_PaperSizeCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_PaperSizeLabel = new System.Windows.Forms.Label();
            this.m_PrintCopiesPanel = new System.Windows.Forms.Panel();
            this.m_CopiesLabel = new System.Windows.Forms.Label();
            this.m_CopiesNumber = new CommonControls.TextBox.CustomNumericUpDown();
            this.m_PrintPrintSizePanel = new System.Windows.Forms.Panel();
            this.m_PrintSizeCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_PrintSizeLabel = new System.Windows.Forms.Label();
            this.m_PrintPaperTrayPanel = new System.Windows.Forms.Panel();
            this.m_PaperTrayCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_PaperTrayLabel = new System.Windows.Forms.Label();
            this.m_PrintDescLabel = new System.Windows.Forms.Label();
            this.m_SavePanel = new CommonControls.Panel.CollapsiblePanel();
            this.m_SaveSubPanel = new System.Windows.Forms.Panel();
            this.m_SaveCombineMultiplePagesCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_FilenameText = new CommonControls.TextBox.CustomTextBox();
            this.m_FolderPathText = new CommonControls.TextBox.CustomTextBox();
            this.m_SaveButton = new CommonControls.Button.CustomButton();
            this.m_SaveSaveTypeCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_SaveSaveTypeLabel = new System.Windows.Forms.Label();
            this.m_FilenameLabel = new System.Windows.Forms.Label();
            this.m_BrowseButton = new CommonControls.Button.CustomButton();
            this.m_FolderLabel = new System.Windows.Forms.Label();
            this.m_SaveCompressionPanel = new System.Windows.Forms.Panel();
            this.m_SaveCompression = new CommonControls.Trackbar.HTrackbar();
            this.m_SaveCompressionLabel = new System.Windows.Forms.Label();
            this.m_SaveCompressionMinlLabel = new System.Windows.Forms.Label();
            this.m_SaveCompressionMaxlLabel = new System.Windows.Forms.Label();
            this.m_EmailPanel = new CommonControls.Panel.CollapsiblePanel();
            this.m_EmailSubPanel = new System.Windows.Forms.Panel();
            this.m_EmailCombineCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_EmailOptimizeForEmailCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_EmailButton = new CommonControls.Button.CustomButton();
            this.m_EmailSaveTypeCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_SaveTypeLabel = new System.Windows.Forms.Label();
            this.m_EmailDescriptionLabel = new System.Windows.Forms.Label();
            this.m_OpenFilePanel = new CommonControls.Panel.CollapsiblePanel();
            this.m_OpenFileSubPanel = new System.Windows.Forms.Panel();
            this.m_OpenCombineCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_OpenSaveTypeLabel = new System.Windows.Forms.Label();
            this.m_OpenCompressionPanel = new System.Windows.Forms.Panel();
            this.m_OpenCompressionMinlLabel = new System.Windows.Forms.Label();
            this.m_OpenCompressionLabel = new System.Windows.Forms.Label();
            this.m_OpenCompression = new CommonControls.Trackbar.HTrackbar();
            this.m_OpenCompressionMaxlLabel = new System.Windows.Forms.Label();
            this.m_ProgramListView = new CommonControls.ListBox.CustomListBox();
            this.m_OpenButton = new CommonControls.Button.CustomButton();
            this.m_OpenSaveTypeCombo = new CommonControls.ComboBox.CustomComboBox();
            this.m_FindProgramButton = new CommonControls.Button.CustomButton();
            this.m_OpenDescriptionLabel = new System.Windows.Forms.Label();
            this.m_EasySharePanel = new CommonControls.Panel.CollapsiblePanel();
            this.m_EasyShareSubPanel = new System.Windows.Forms.Panel();
            this.m_SendToESSDescLabel = new System.Windows.Forms.Label();
            this.m_EasyShareNewAlbumTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_EasyShareOpenSoftwareCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_AlbumsComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_EasyShareDoButton = new CommonControls.Button.CustomButton();
            this.m_EasyShareCreateNewRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_EasyShareSelectExistRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_SendToGalleryPanel = new CommonControls.Panel.CollapsiblePanel();
            this.m_SendToGallerySubPanel = new System.Windows.Forms.Panel();
            this.m_GalleryMainLabel = new System.Windows.Forms.Label();
            this.m_GalleryNewAlbumNameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_GalleryNewAlbumRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_GalleryExistingAlbumRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_OpenGalleryCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_GalleryAlbumComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_SendToGalleryButton = new CommonControls.Button.CustomButton();
            this.m_UpperSplitterPanel = new System.Windows.Forms.SplitContainer();
            this.m_DestinationMethodScrollPanel = new System.Windows.Forms.Panel();
            this.m_DestinationMethodPanel = new CommonControls.Panel.CollapsiblePanelControl();
            this.m_PicturePreviewBox = new CommonControls.Picture.PictureListPreviewBox();
            this.m_NoPreviewLabel = new System.Windows.Forms.Label();
            this.m_DocumentPreviewer = new CommonControls.PrintLayout.DocumentViewer();
            this.m_VerticalSplitter = new System.Windows.Forms.PictureBox();
            this.m_TopPanel = new System.Windows.Forms.Panel();
            this.m_SendImageProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_SplitterShadow = new System.Windows.Forms.PictureBox();
            this.m_PicBinContextMenu = new CommonControls.Menu.CustomMenuStrip(this.components);
            this.m_SelectAllPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_DeselectPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_DeselectAllPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_RemoveSelectPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_RemoveAllPictureBinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ToolTipForWarning = new System.Windows.Forms.ToolTip(this.components);
            this.m_PrintPanel.ContentPanel.SuspendLayout();
            this.m_PrintSubPanel.SuspendLayout();
            this.m_PrintTableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.m_PrintAddBorderPanel.SuspendLayout();
            this.m_PrintPrinterPanel.SuspendLayout();
            this.m_PrintOptimizePanel.SuspendLayout();
            this.m_PrintPaperSizePanel.SuspendLayout();
            this.m_PrintCopiesPanel.SuspendLayout();
            this.m_PrintPrintSizePanel.SuspendLayout();
            this.m_PrintPaperTrayPanel.SuspendLayout();
            this.m_SavePanel.ContentPanel.SuspendLayout();
            this.m_SaveSubPanel.SuspendLayout();
            this.m_SaveCompressionPanel.SuspendLayout();
            this.m_EmailPanel.ContentPanel.SuspendLayout();
            this.m_EmailSubPanel.SuspendLayout();
            this.m_OpenFilePanel.ContentPanel.SuspendLayout();
            this.m_OpenFileSubPanel.SuspendLayout();
            this.m_OpenCompressionPanel.SuspendLayout();
            this.m_EasySharePanel.ContentPanel.SuspendLayout();
            this.m_EasyShareSubPanel.SuspendLayout();
            this.m_SendToGalleryPanel.ContentPanel.SuspendLayout();
            this.m_SendToGallerySubPanel.SuspendLayout();
            this.m_UpperSplitterPanel.Panel1.SuspendLayout();
            this.m_UpperSplitterPanel.Panel2.SuspendLayout();
            this.m_UpperSplitterPanel.SuspendLayout();
            this.m_DestinationMethodScrollPanel.SuspendLayout();
            this.m_DestinationMethodPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalSplitter)).BeginInit();
            this.m_TopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitterShadow)).BeginInit();
            this.m_PicBinContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_PrintPanel
            // 
            // 
            // m_PrintPanel.ContentPanel
            // 
            this.m_PrintPanel.ContentPanel.Controls.Add(this.m_PrintSubPanel);
            resources.ApplyResources(this.m_PrintPanel.ContentPanel, "m_PrintPanel.ContentPanel");
            this.m_PrintPanel.ContentPanel.Name = "ContentPanel";
            resources.ApplyResources(this.m_PrintPanel, "m_PrintPanel");
            this.m_PrintPanel.Icon = Inkjet.Destination.Properties.Resources.SPrintPictureIcon;
            this.m_PrintPanel.IconDisabled = Inkjet.Destination.Properties.Resources.SPrintPictureIcon;
            this.m_PrintPanel.Name = "m_PrintPanel";
            this.m_PrintPanel.SequenceId = 1;
            this.m_PrintPanel.WrapContent = true;
            // 
            // m_PrintSubPanel
            // 
            this.m_PrintSubPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintSubPanel.Controls.Add(this.m_PrintTableLayoutPanel);
            this.m_PrintSubPanel.Controls.Add(this.m_PrintDescLabel);
            resources.ApplyResources(this.m_PrintSubPanel, "m_PrintSubPanel");
            this.m_PrintSubPanel.Name = "m_PrintSubPanel";
            // 
            // m_PrintTableLayoutPanel
            // 
            resources.ApplyResources(this.m_PrintTableLayoutPanel, "m_PrintTableLayoutPanel");
            this.m_PrintTableLayoutPanel.Controls.Add(this.panel1, 0, 7);
            this.m_PrintTableLayoutPanel.Controls.Add(this.m_PrintAddBorderPanel, 0, 6);
            this.m_PrintTableLayoutPanel.Controls.Add(this.m_PrintPrinterPanel, 0, 0);
            this.m_PrintTableLayoutPanel.Controls.Add(this.m_PrintOptimizePanel, 0, 5);
            this.m_PrintTableLayoutPanel.Controls.Add(this.m_PrintPaperSizePanel, 0, 2);
            this.m_PrintTableLayoutPanel.Controls.Add(this.m_PrintCopiesPanel, 0, 4);
            this.m_PrintTableLayoutPanel.Controls.Add(this.m_PrintPrintSizePanel, 0, 1);
            this.m_PrintTableLayoutPanel.Controls.Add(this.m_PrintPaperTrayPanel, 0, 3);
            this.m_PrintTableLayoutPanel.Name = "m_PrintTableLayoutPanel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_PrintButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // m_PrintButton
            // 
            this.m_PrintButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            resources.ApplyResources(this.m_PrintButton, "m_PrintButton");
            this.m_PrintButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintButton.Name = "m_PrintButton";
            this.m_PrintButton.UseVisualStyleBackColor = true;
            // 
            // m_PrintAddBorderPanel
            // 
            this.m_PrintAddBorderPanel.Controls.Add(this.m_AddBorderCheck);
            resources.ApplyResources(this.m_PrintAddBorderPanel, "m_PrintAddBorderPanel");
            this.m_PrintAddBorderPanel.Name = "m_PrintAddBorderPanel";
            // 
            // m_AddBorderCheck
            // 
            resources.ApplyResources(this.m_AddBorderCheck, "m_AddBorderCheck");
            this.m_AddBorderCheck.BackColor = System.Drawing.Color.Transparent;
            this.m_AddBorderCheck.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_AddBorderCheck.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_AddBorderCheck.Name = "m_AddBorderCheck";
            this.m_AddBorderCheck.UseVisualStyleBackColor = true;
            // 
            // m_PrintPrinterPanel
            // 
            this.m_PrintPrinterPanel.Controls.Add(this.m_PrinterCombo);
            this.m_PrintPrinterPanel.Controls.Add(this.m_PrinterLabel);
            resources.ApplyResources(this.m_PrintPrinterPanel, "m_PrintPrinterPanel");
            this.m_PrintPrinterPanel.Name = "m_PrintPrinterPanel";
            // 
            // m_PrinterCombo
            // 
            resources.ApplyResources(this.m_PrinterCombo, "m_PrinterCombo");
            this.m_PrinterCombo.MaxDropDownItems = 8;
            this.m_PrinterCombo.Name = "m_PrinterCombo";
            this.m_PrinterCombo.UseVisualStyleBackColor = false;
            // 
            // m_PrinterLabel
            // 
            resources.ApplyResources(this.m_PrinterLabel, "m_PrinterLabel");
            this.m_PrinterLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PrinterLabel.Name = "m_PrinterLabel";
            // 
            // m_PrintOptimizePanel
            // 
            this.m_PrintOptimizePanel.Controls.Add(this.m_OptimizeForCutCheck);
            resources.ApplyResources(this.m_PrintOptimizePanel, "m_PrintOptimizePanel");
            this.m_PrintOptimizePanel.Name = "m_PrintOptimizePanel";
            // 
            // m_OptimizeForCutCheck
            // 
            resources.ApplyResources(this.m_OptimizeForCutCheck, "m_OptimizeForCutCheck");
            this.m_OptimizeForCutCheck.BackColor = System.Drawing.Color.Transparent;
            this.m_OptimizeForCutCheck.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OptimizeForCutCheck.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_OptimizeForCutCheck.Name = "m_OptimizeForCutCheck";
            this.m_OptimizeForCutCheck.UseVisualStyleBackColor = true;
            // 
            // m_PrintPaperSizePanel
            // 
            this.m_PrintPaperSizePanel.Controls.Add(this.m_PaperSizeCombo);
            this.m_PrintPaperSizePanel.Controls.Add(this.m_PaperSizeLabel);
            resources.ApplyResources(this.m_PrintPaperSizePanel, "m_PrintPaperSizePanel");
            this.m_PrintPaperSizePanel.Name = "m_PrintPaperSizePanel";
            // 
            // m_PaperSizeCombo
            // 
            resources.ApplyResources(this.m_PaperSizeCombo, "m_PaperSizeCombo");
            this.m_PaperSizeCombo.MaxDropDownItems = 8;
            this.m_PaperSizeCombo.Name = "m_PaperSizeCombo";
            this.m_PaperSizeCombo.UseVisualStyleBackColor = false;
            // 
            // m_PaperSizeLabel
            // 
            resources.ApplyResources(this.m_PaperSizeLabel, "m_PaperSizeLabel");
            this.m_PaperSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PaperSizeLabel.Name = "m_PaperSizeLabel";
            // 
            // m_PrintCopiesPanel
            // 
            this.m_PrintCopiesPanel.Controls.Add(this.m_CopiesLabel);
            this.m_PrintCopiesPanel.Controls.Add(this.m_CopiesNumber);
            resources.ApplyResources(this.m_PrintCopiesPanel, "m_PrintCopiesPanel");
            this.m_PrintCopiesPanel.Name = "m_PrintCopiesPanel";
            // 
            // m_CopiesLabel
            // 
            resources.ApplyResources(this.m_CopiesLabel, "m_CopiesLabel");
            this.m_CopiesLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_CopiesLabel.Name = "m_CopiesLabel";
            // 
            // m_CopiesNumber
            // 
            this.m_CopiesNumber.DecrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_CopiesNumber.DownButtonRectangle = new System.Drawing.Rectangle(33, 10, 17, 8);
            resources.ApplyResources(this.m_CopiesNumber, "m_CopiesNumber");
            this.m_CopiesNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(132)))));
            this.m_CopiesNumber.IncrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_CopiesNumber.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.m_CopiesNumber.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_CopiesNumber.Name = "m_CopiesNumber";
            this.m_CopiesNumber.UpButtonRectangle = new System.Drawing.Rectangle(33, 0, 17, 9);
            this.m_CopiesNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_PrintPrintSizePanel
            // 
            this.m_PrintPrintSizePanel.Controls.Add(this.m_PrintSizeCombo);
            this.m_PrintPrintSizePanel.Controls.Add(this.m_PrintSizeLabel);
            resources.ApplyResources(this.m_PrintPrintSizePanel, "m_PrintPrintSizePanel");
            this.m_PrintPrintSizePanel.Name = "m_PrintPrintSizePanel";
            // 
            // m_PrintSizeCombo
            // 
            resources.ApplyResources(this.m_PrintSizeCombo, "m_PrintSizeCombo");
            this.m_PrintSizeCombo.MaxDropDownItems = 8;
            this.m_PrintSizeCombo.Name = "m_PrintSizeCombo";
            this.m_PrintSizeCombo.UseVisualStyleBackColor = false;
            // 
            // m_PrintSizeLabel
            // 
            resources.ApplyResources(this.m_PrintSizeLabel, "m_PrintSizeLabel");
            this.m_PrintSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintSizeLabel.Name = "m_PrintSizeLabel";
            // 
            // m_PrintPaperTrayPanel
            // 
            this.m_PrintPaperTrayPanel.Controls.Add(this.m_PaperTrayCombo);
            this.m_PrintPaperTrayPanel.Controls.Add(this.m_PaperTrayLabel);
            resources.ApplyResources(this.m_PrintPaperTrayPanel, "m_PrintPaperTrayPanel");
            this.m_PrintPaperTrayPanel.Name = "m_PrintPaperTrayPanel";
            // 
            // m_PaperTrayCombo
            // 
            resources.ApplyResources(this.m_PaperTrayCombo, "m_PaperTrayCombo");
            this.m_PaperTrayCombo.MaxDropDownItems = 8;
            this.m_PaperTrayCombo.Name = "m_PaperTrayCombo";
            this.m_PaperTrayCombo.UseVisualStyleBackColor = false;
            // 
            // m_PaperTrayLabel
            // 
            resources.ApplyResources(this.m_PaperTrayLabel, "m_PaperTrayLabel");
            this.m_PaperTrayLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PaperTrayLabel.Name = "m_PaperTrayLabel";
            // 
            // m_PrintDescLabel
            // 
            resources.ApplyResources(this.m_PrintDescLabel, "m_PrintDescLabel");
            this.m_PrintDescLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintDescLabel.Name = "m_PrintDescLabel";
            // 
            // m_SavePanel
            // 
            // 
            // m_SavePanel.ContentPanel
            // 
            this.m_SavePanel.ContentPanel.Controls.Add(this.m_SaveSubPanel);
            resources.ApplyResources(this.m_SavePanel.ContentPanel, "m_SavePanel.ContentPanel");
            this.m_SavePanel.ContentPanel.Name = "ContentPanel";
            resources.ApplyResources(this.m_SavePanel, "m_SavePanel");
            this.m_SavePanel.Icon = Inkjet.Destination.Properties.Resources.SaveToFileIcon;
            this.m_SavePanel.IconDisabled = Inkjet.Destination.Properties.Resources.SaveToFileIconDisabled;
            this.m_SavePanel.Name = "m_SavePanel";
            this.m_SavePanel.SequenceId = 2;
            this.m_SavePanel.WrapContent = true;
            // 
            // m_SaveSubPanel
            // 
            this.m_SaveSubPanel.Controls.Add(this.m_SaveCombineMultiplePagesCheckBox);
            this.m_SaveSubPanel.Controls.Add(this.m_FilenameText);
            this.m_SaveSubPanel.Controls.Add(this.m_FolderPathText);
            this.m_SaveSubPanel.Controls.Add(this.m_SaveButton);
            this.m_SaveSubPanel.Controls.Add(this.m_SaveSaveTypeCombo);
            this.m_SaveSubPanel.Controls.Add(this.m_SaveSaveTypeLabel);
            this.m_SaveSubPanel.Controls.Add(this.m_FilenameLabel);
            this.m_SaveSubPanel.Controls.Add(this.m_BrowseButton);
            this.m_SaveSubPanel.Controls.Add(this.m_FolderLabel);
            this.m_SaveSubPanel.Controls.Add(this.m_SaveCompressionPanel);
            resources.ApplyResources(this.m_SaveSubPanel, "m_SaveSubPanel");
            this.m_SaveSubPanel.Name = "m_SaveSubPanel";
            // 
            // m_SaveCombineMultiplePagesCheckBox
            // 
            resources.ApplyResources(this.m_SaveCombineMultiplePagesCheckBox, "m_SaveCombineMultiplePagesCheckBox");
            this.m_SaveCombineMultiplePagesCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SaveCombineMultiplePagesCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SaveCombineMultiplePagesCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_SaveCombineMultiplePagesCheckBox.Name = "m_SaveCombineMultiplePagesCheckBox";
            this.m_SaveCombineMultiplePagesCheckBox.UseVisualStyleBackColor = false;
            // 
            // m_FilenameText
            // 
            this.m_FilenameText.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FilenameText.AllowedCharacters")));
            resources.ApplyResources(this.m_FilenameText, "m_FilenameText");
            this.m_FilenameText.BackColor = System.Drawing.Color.Transparent;
            this.m_FilenameText.BeepIfMaximumLengthExceeded = true;
            this.m_FilenameText.CharactersToUse = CommonControls.TextBox.CharacterSet.FileName;
            this.m_FilenameText.MaxLength = 255;
            this.m_FilenameText.Name = "m_FilenameText";
            this.m_FilenameText.PasswordChar = '\0';
            this.m_FilenameText.ReadOnly = false;
            this.m_FilenameText.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FilenameText.RestrictedCharacters")));
            this.m_FilenameText.UseSystemPasswordChar = false;
            // 
            // m_FolderPathText
            // 
            this.m_FolderPathText.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FolderPathText.AllowedCharacters")));
            resources.ApplyResources(this.m_FolderPathText, "m_FolderPathText");
            this.m_FolderPathText.BackColor = System.Drawing.Color.Transparent;
            this.m_FolderPathText.BeepIfMaximumLengthExceeded = true;
            this.m_FolderPathText.CharactersToUse = CommonControls.TextBox.CharacterSet.All;
            this.m_FolderPathText.MaxLength = 247;
            this.m_FolderPathText.Name = "m_FolderPathText";
            this.m_FolderPathText.PasswordChar = '\0';
            this.m_FolderPathText.ReadOnly = false;
            this.m_FolderPathText.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_FolderPathText.RestrictedCharacters")));
            this.m_FolderPathText.UseSystemPasswordChar = false;
            // 
            // m_SaveButton
            // 
            this.m_SaveButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            resources.ApplyResources(this.m_SaveButton, "m_SaveButton");
            this.m_SaveButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SaveButton.Name = "m_SaveButton";
            this.m_SaveButton.UseVisualStyleBackColor = false;
            // 
            // m_SaveSaveTypeCombo
            // 
            resources.ApplyResources(this.m_SaveSaveTypeCombo, "m_SaveSaveTypeCombo");
            this.m_SaveSaveTypeCombo.MaxDropDownItems = 8;
            this.m_SaveSaveTypeCombo.Name = "m_SaveSaveTypeCombo";
            this.m_SaveSaveTypeCombo.UseVisualStyleBackColor = false;
            // 
            // m_SaveSaveTypeLabel
            // 
            resources.ApplyResources(this.m_SaveSaveTypeLabel, "m_SaveSaveTypeLabel");
            this.m_SaveSaveTypeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_SaveSaveTypeLabel.Name = "m_SaveSaveTypeLabel";
            // 
            // m_FilenameLabel
            // 
            resources.ApplyResources(this.m_FilenameLabel, "m_FilenameLabel");
            this.m_FilenameLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_FilenameLabel.Name = "m_FilenameLabel";
            // 
            // m_BrowseButton
            // 
            resources.ApplyResources(this.m_BrowseButton, "m_BrowseButton");
            this.m_BrowseButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_BrowseButton.Name = "m_BrowseButton";
            this.m_BrowseButton.UseVisualStyleBackColor = false;
            // 
            // m_FolderLabel
            // 
            resources.ApplyResources(this.m_FolderLabel, "m_FolderLabel");
            this.m_FolderLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_FolderLabel.Name = "m_FolderLabel";
            // 
            // m_SaveCompressionPanel
            // 
            resources.ApplyResources(this.m_SaveCompressionPanel, "m_SaveCompressionPanel");
            this.m_SaveCompressionPanel.Controls.Add(this.m_SaveCompression);
            this.m_SaveCompressionPanel.Controls.Add(this.m_SaveCompressionLabel);
            this.m_SaveCompressionPanel.Controls.Add(this.m_SaveCompressionMinlLabel);
            this.m_SaveCompressionPanel.Controls.Add(this.m_SaveCompressionMaxlLabel);
            this.m_SaveCompressionPanel.Name = "m_SaveCompressionPanel";
            // 
            // m_SaveCompression
            // 
            this.m_SaveCompression.LargeChange = 25;
            resources.ApplyResources(this.m_SaveCompression, "m_SaveCompression");
            this.m_SaveCompression.Maximum = 100;
            this.m_SaveCompression.Name = "m_SaveCompression";
            this.m_SaveCompression.SmallChange = 25;
            this.m_SaveCompression.TickFrequency = 25;
            this.m_SaveCompression.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
            // 
            // m_SaveCompressionLabel
            // 
            resources.ApplyResources(this.m_SaveCompressionLabel, "m_SaveCompressionLabel");
            this.m_SaveCompressionLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_SaveCompressionLabel.Name = "m_SaveCompressionLabel";
            // 
            // m_SaveCompressionMinlLabel
            // 
            resources.ApplyResources(this.m_SaveCompressionMinlLabel, "m_SaveCompressionMinlLabel");
            this.m_SaveCompressionMinlLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_SaveCompressionMinlLabel.Name = "m_SaveCompressionMinlLabel";
            // 
            // m_SaveCompressionMaxlLabel
            // 
            this.m_SaveCompressionMaxlLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.m_SaveCompressionMaxlLabel, "m_SaveCompressionMaxlLabel");
            this.m_SaveCompressionMaxlLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_SaveCompressionMaxlLabel.Name = "m_SaveCompressionMaxlLabel";
            // 
            // m_EmailPanel
            // 
            // 
            // m_EmailPanel.ContentPanel
            // 
            this.m_EmailPanel.ContentPanel.Controls.Add(this.m_EmailSubPanel);
            resources.ApplyResources(this.m_EmailPanel.ContentPanel, "m_EmailPanel.ContentPanel");
            this.m_EmailPanel.ContentPanel.Name = "ContentPanel";
            resources.ApplyResources(this.m_EmailPanel, "m_EmailPanel");
            this.m_EmailPanel.Icon = Inkjet.Destination.Properties.Resources.EmailPictureIcon;
            this.m_EmailPanel.IconDisabled = Inkjet.Destination.Properties.Resources.EmailPictureIconDisabled;
            this.m_EmailPanel.Name = "m_EmailPanel";
            this.m_EmailPanel.SequenceId = 3;
            this.m_EmailPanel.WrapContent = true;
            // 
            // m_EmailSubPanel
            // 
            this.m_EmailSubPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_EmailSubPanel.Controls.Add(this.m_EmailCombineCheckBox);
            this.m_EmailSubPanel.Controls.Add(this.m_EmailOptimizeForEmailCheckBox);
            this.m_EmailSubPanel.Controls.Add(this.m_EmailButton);
            this.m_EmailSubPanel.Controls.Add(this.m_EmailSaveTypeCombo);
            this.m_EmailSubPanel.Controls.Add(this.m_SaveTypeLabel);
            this.m_EmailSubPanel.Controls.Add(this.m_EmailDescriptionLabel);
            resources.ApplyResources(this.m_EmailSubPanel, "m_EmailSubPanel");
            this.m_EmailSubPanel.Name = "m_EmailSubPanel";
            // 
            // m_EmailCombineCheckBox
            // 
            resources.ApplyResources(this.m_EmailCombineCheckBox, "m_EmailCombineCheckBox");
            this.m_EmailCombineCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_EmailCombineCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EmailCombineCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_EmailCombineCheckBox.Name = "m_EmailCombineCheckBox";
            this.m_EmailCombineCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_EmailOptimizeForEmailCheckBox
            // 
            resources.ApplyResources(this.m_EmailOptimizeForEmailCheckBox, "m_EmailOptimizeForEmailCheckBox");
            this.m_EmailOptimizeForEmailCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_EmailOptimizeForEmailCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EmailOptimizeForEmailCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_EmailOptimizeForEmailCheckBox.Name = "m_EmailOptimizeForEmailCheckBox";
            this.m_EmailOptimizeForEmailCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_EmailButton
            // 
            this.m_EmailButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            resources.ApplyResources(this.m_EmailButton, "m_EmailButton");
            this.m_EmailButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EmailButton.Name = "m_EmailButton";
            this.m_EmailButton.UseVisualStyleBackColor = true;
            // 
            // m_EmailSaveTypeCombo
            // 
            resources.ApplyResources(this.m_EmailSaveTypeCombo, "m_EmailSaveTypeCombo");
            this.m_EmailSaveTypeCombo.MaxDropDownItems = 8;
            this.m_EmailSaveTypeCombo.Name = "m_EmailSaveTypeCombo";
            this.m_EmailSaveTypeCombo.UseVisualStyleBackColor = false;
            // 
            // m_SaveTypeLabel
            // 
            resources.ApplyResources(this.m_SaveTypeLabel, "m_SaveTypeLabel");
            this.m_SaveTypeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_SaveTypeLabel.Name = "m_SaveTypeLabel";
            // 
            // m_EmailDescriptionLabel
            // 
            resources.ApplyResources(this.m_EmailDescriptionLabel, "m_EmailDescriptionLabel");
            this.m_EmailDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_EmailDescriptionLabel.Name = "m_EmailDescriptionLabel";
            // 
            // m_OpenFilePanel
            // 
            // 
            // m_OpenFilePanel.ContentPanel
            // 
            this.m_OpenFilePanel.ContentPanel.Controls.Add(this.m_OpenFileSubPanel);
            resources.ApplyResources(this.m_OpenFilePanel.ContentPanel, "m_OpenFilePanel.ContentPanel");
            this.m_OpenFilePanel.ContentPanel.Name = "ContentPanel";
            resources.ApplyResources(this.m_OpenFilePanel, "m_OpenFilePanel");
            this.m_OpenFilePanel.Icon = Inkjet.Destination.Properties.Resources.OpenPictureIcon;
            this.m_OpenFilePanel.IconDisabled = Inkjet.Destination.Properties.Resources.OpenPictureIconDisabled;
            this.m_OpenFilePanel.Name = "m_OpenFilePanel";
            this.m_OpenFilePanel.SequenceId = 4;
            this.m_OpenFilePanel.WrapContent = true;
            // 
            // m_OpenFileSubPanel
            // 
            this.m_OpenFileSubPanel.Controls.Add(this.m_OpenCombineCheckBox);
            this.m_OpenFileSubPanel.Controls.Add(this.m_OpenSaveTypeLabel);
            this.m_OpenFileSubPanel.Controls.Add(this.m_OpenCompressionPanel);
            this.m_OpenFileSubPanel.Controls.Add(this.m_ProgramListView);
            this.m_OpenFileSubPanel.Controls.Add(this.m_OpenButton);
            this.m_OpenFileSubPanel.Controls.Add(this.m_OpenSaveTypeCombo);
            this.m_OpenFileSubPanel.Controls.Add(this.m_FindProgramButton);
            this.m_OpenFileSubPanel.Controls.Add(this.m_OpenDescriptionLabel);
            resources.ApplyResources(this.m_OpenFileSubPanel, "m_OpenFileSubPanel");
            this.m_OpenFileSubPanel.Name = "m_OpenFileSubPanel";
            // 
            // m_OpenCombineCheckBox
            // 
            resources.ApplyResources(this.m_OpenCombineCheckBox, "m_OpenCombineCheckBox");
            this.m_OpenCombineCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_OpenCombineCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OpenCombineCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_OpenCombineCheckBox.Name = "m_OpenCombineCheckBox";
            this.m_OpenCombineCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_OpenSaveTypeLabel
            // 
            resources.ApplyResources(this.m_OpenSaveTypeLabel, "m_OpenSaveTypeLabel");
            this.m_OpenSaveTypeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_OpenSaveTypeLabel.Name = "m_OpenSaveTypeLabel";
            // 
            // m_OpenCompressionPanel
            // 
            this.m_OpenCompressionPanel.Controls.Add(this.m_OpenCompressionMinlLabel);
            this.m_OpenCompressionPanel.Controls.Add(this.m_OpenCompressionLabel);
            this.m_OpenCompressionPanel.Controls.Add(this.m_OpenCompression);
            this.m_OpenCompressionPanel.Controls.Add(this.m_OpenCompressionMaxlLabel);
            resources.ApplyResources(this.m_OpenCompressionPanel, "m_OpenCompressionPanel");
            this.m_OpenCompressionPanel.Name = "m_OpenCompressionPanel";
            // 
            // m_OpenCompressionMinlLabel
            // 
            resources.ApplyResources(this.m_OpenCompressionMinlLabel, "m_OpenCompressionMinlLabel");
            this.m_OpenCompressionMinlLabel.Name = "m_OpenCompressionMinlLabel";
            // 
            // m_OpenCompressionLabel
            // 
            resources.ApplyResources(this.m_OpenCompressionLabel, "m_OpenCompressionLabel");
            this.m_OpenCompressionLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_OpenCompressionLabel.Name = "m_OpenCompressionLabel";
            // 
            // m_OpenCompression
            // 
            this.m_OpenCompression.LargeChange = 25;
            resources.ApplyResources(this.m_OpenCompression, "m_OpenCompression");
            this.m_OpenCompression.Maximum = 100;
            this.m_OpenCompression.Name = "m_OpenCompression";
            this.m_OpenCompression.SmallChange = 25;
            this.m_OpenCompression.TickFrequency = 25;
            this.m_OpenCompression.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
            // 
            // m_OpenCompressionMaxlLabel
            // 
            resources.ApplyResources(this.m_OpenCompressionMaxlLabel, "m_OpenCompressionMaxlLabel");
            this.m_OpenCompressionMaxlLabel.Name = "m_OpenCompressionMaxlLabel";
            // 
            // m_ProgramListView
            // 
            this.m_ProgramListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.m_ProgramListView.DrawStyle = CommonControls.ListBox.ListBoxStyle.IconList;
            this.m_ProgramListView.ForeColor = System.Drawing.Color.Black;
            this.m_ProgramListView.ImageList = null;
            resources.ApplyResources(this.m_ProgramListView, "m_ProgramListView");
            this.m_ProgramListView.MultiSelect = false;
            this.m_ProgramListView.Name = "m_ProgramListView";
            this.m_ProgramListView.ShowIcon = true;
            this.m_ProgramListView.TextStartPoint = new System.Drawing.Point(10, 2);
            this.m_ProgramListView.TopItem = null;
            this.m_ProgramListView.SelectedIndexChanged += new System.EventHandler(this.m_ProgramListView_SelectedIndexChanged);
            // 
            // m_OpenButton
            // 
            resources.ApplyResources(this.m_OpenButton, "m_OpenButton");
            this.m_OpenButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            this.m_OpenButton.Name = "m_OpenButton";
            this.m_OpenButton.UseVisualStyleBackColor = true;
            // 
            // m_OpenSaveTypeCombo
            // 
            resources.ApplyResources(this.m_OpenSaveTypeCombo, "m_OpenSaveTypeCombo");
            this.m_OpenSaveTypeCombo.MaxDropDownItems = 8;
            this.m_OpenSaveTypeCombo.Name = "m_OpenSaveTypeCombo";
            this.m_OpenSaveTypeCombo.UseVisualStyleBackColor = false;
            // 
            // m_FindProgramButton
            // 
            resources.ApplyResources(this.m_FindProgramButton, "m_FindProgramButton");
            this.m_FindProgramButton.ForeColor = System.Drawing.Color.Black;
            this.m_FindProgramButton.Name = "m_FindProgramButton";
            this.m_FindProgramButton.UseVisualStyleBackColor = true;
            // 
            // m_OpenDescriptionLabel
            // 
            resources.ApplyResources(this.m_OpenDescriptionLabel, "m_OpenDescriptionLabel");
            this.m_OpenDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_OpenDescriptionLabel.Name = "m_OpenDescriptionLabel";
            // 
            // m_EasySharePanel
            // 
            // 
            // m_EasySharePanel.ContentPanel
            // 
            this.m_EasySharePanel.ContentPanel.Controls.Add(this.m_EasyShareSubPanel);
            resources.ApplyResources(this.m_EasySharePanel.ContentPanel, "m_EasySharePanel.ContentPanel");
            this.m_EasySharePanel.ContentPanel.Name = "ContentPanel";
            resources.ApplyResources(this.m_EasySharePanel, "m_EasySharePanel");
            this.m_EasySharePanel.Name = "m_EasySharePanel";
            this.m_EasySharePanel.SequenceId = 4;
            this.m_EasySharePanel.WrapContent = true;
            // 
            // m_EasyShareSubPanel
            // 
            this.m_EasyShareSubPanel.Controls.Add(this.m_SendToESSDescLabel);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareNewAlbumTextBox);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareOpenSoftwareCheckBox);
            this.m_EasyShareSubPanel.Controls.Add(this.m_AlbumsComboBox);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareDoButton);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareCreateNewRadioButton);
            this.m_EasyShareSubPanel.Controls.Add(this.m_EasyShareSelectExistRadioButton);
            resources.ApplyResources(this.m_EasyShareSubPanel, "m_EasyShareSubPanel");
            this.m_EasyShareSubPanel.Name = "m_EasyShareSubPanel";
            // 
            // m_SendToESSDescLabel
            // 
            resources.ApplyResources(this.m_SendToESSDescLabel, "m_SendToESSDescLabel");
            this.m_SendToESSDescLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_SendToESSDescLabel.Name = "m_SendToESSDescLabel";
            // 
            // m_EasyShareNewAlbumTextBox
            // 
            this.m_EasyShareNewAlbumTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_EasyShareNewAlbumTextBox.AllowedCharacters")));
            this.m_EasyShareNewAlbumTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareNewAlbumTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_EasyShareNewAlbumTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.All;
            resources.ApplyResources(this.m_EasyShareNewAlbumTextBox, "m_EasyShareNewAlbumTextBox");
            this.m_EasyShareNewAlbumTextBox.MaxLength = 1024;
            this.m_EasyShareNewAlbumTextBox.Name = "m_EasyShareNewAlbumTextBox";
            this.m_EasyShareNewAlbumTextBox.PasswordChar = '\0';
            this.m_EasyShareNewAlbumTextBox.ReadOnly = false;
            this.m_EasyShareNewAlbumTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_EasyShareNewAlbumTextBox.RestrictedCharacters")));
            this.m_EasyShareNewAlbumTextBox.UseSystemPasswordChar = false;
            // 
            // m_EasyShareOpenSoftwareCheckBox
            // 
            resources.ApplyResources(this.m_EasyShareOpenSoftwareCheckBox, "m_EasyShareOpenSoftwareCheckBox");
            this.m_EasyShareOpenSoftwareCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareOpenSoftwareCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareOpenSoftwareCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_EasyShareOpenSoftwareCheckBox.Name = "m_EasyShareOpenSoftwareCheckBox";
            this.m_EasyShareOpenSoftwareCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_AlbumsComboBox
            // 
            resources.ApplyResources(this.m_AlbumsComboBox, "m_AlbumsComboBox");
            this.m_AlbumsComboBox.MaxDropDownItems = 8;
            this.m_AlbumsComboBox.Name = "m_AlbumsComboBox";
            this.m_AlbumsComboBox.UseVisualStyleBackColor = false;
            // 
            // m_EasyShareDoButton
            // 
            this.m_EasyShareDoButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            resources.ApplyResources(this.m_EasyShareDoButton, "m_EasyShareDoButton");
            this.m_EasyShareDoButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareDoButton.Name = "m_EasyShareDoButton";
            this.m_EasyShareDoButton.UseVisualStyleBackColor = true;
            // 
            // m_EasyShareCreateNewRadioButton
            // 
            resources.ApplyResources(this.m_EasyShareCreateNewRadioButton, "m_EasyShareCreateNewRadioButton");
            this.m_EasyShareCreateNewRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareCreateNewRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareCreateNewRadioButton.Name = "m_EasyShareCreateNewRadioButton";
            this.m_EasyShareCreateNewRadioButton.TabStop = true;
            this.m_EasyShareCreateNewRadioButton.UseVisualStyleBackColor = false;
            // 
            // m_EasyShareSelectExistRadioButton
            // 
            resources.ApplyResources(this.m_EasyShareSelectExistRadioButton, "m_EasyShareSelectExistRadioButton");
            this.m_EasyShareSelectExistRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_EasyShareSelectExistRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EasyShareSelectExistRadioButton.Name = "m_EasyShareSelectExistRadioButton";
            this.m_EasyShareSelectExistRadioButton.TabStop = true;
            this.m_EasyShareSelectExistRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_SendToGalleryPanel
            // 
            // 
            // m_SendToGalleryPanel.ContentPanel
            // 
            this.m_SendToGalleryPanel.ContentPanel.Controls.Add(this.m_SendToGallerySubPanel);
            resources.ApplyResources(this.m_SendToGalleryPanel.ContentPanel, "m_SendToGalleryPanel.ContentPanel");
            this.m_SendToGalleryPanel.ContentPanel.Name = "ContentPanel";
            resources.ApplyResources(this.m_SendToGalleryPanel, "m_SendToGalleryPanel");
            this.m_SendToGalleryPanel.Name = "m_SendToGalleryPanel";
            this.m_SendToGalleryPanel.SequenceId = 5;
            // 
            // m_SendToGallerySubPanel
            // 
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryMainLabel);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryNewAlbumNameTextBox);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryNewAlbumRadioButton);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryExistingAlbumRadioButton);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_OpenGalleryCheckBox);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_GalleryAlbumComboBox);
            this.m_SendToGallerySubPanel.Controls.Add(this.m_SendToGalleryButton);
            resources.ApplyResources(this.m_SendToGallerySubPanel, "m_SendToGallerySubPanel");
            this.m_SendToGallerySubPanel.Name = "m_SendToGallerySubPanel";
            // 
            // m_GalleryMainLabel
            // 
            resources.ApplyResources(this.m_GalleryMainLabel, "m_GalleryMainLabel");
            this.m_GalleryMainLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryMainLabel.Name = "m_GalleryMainLabel";
            // 
            // m_GalleryNewAlbumNameTextBox
            // 
            this.m_GalleryNewAlbumNameTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_GalleryNewAlbumNameTextBox.AllowedCharacters")));
            this.m_GalleryNewAlbumNameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryNewAlbumNameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_GalleryNewAlbumNameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.All;
            resources.ApplyResources(this.m_GalleryNewAlbumNameTextBox, "m_GalleryNewAlbumNameTextBox");
            this.m_GalleryNewAlbumNameTextBox.MaxLength = 200;
            this.m_GalleryNewAlbumNameTextBox.Name = "m_GalleryNewAlbumNameTextBox";
            this.m_GalleryNewAlbumNameTextBox.PasswordChar = '\0';
            this.m_GalleryNewAlbumNameTextBox.ReadOnly = false;
            this.m_GalleryNewAlbumNameTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_GalleryNewAlbumNameTextBox.RestrictedCharacters")));
            this.m_GalleryNewAlbumNameTextBox.UseSystemPasswordChar = false;
            // 
            // m_GalleryNewAlbumRadioButton
            // 
            resources.ApplyResources(this.m_GalleryNewAlbumRadioButton, "m_GalleryNewAlbumRadioButton");
            this.m_GalleryNewAlbumRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryNewAlbumRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GalleryNewAlbumRadioButton.Name = "m_GalleryNewAlbumRadioButton";
            this.m_GalleryNewAlbumRadioButton.TabStop = true;
            this.m_GalleryNewAlbumRadioButton.UseVisualStyleBackColor = false;
            // 
            // m_GalleryExistingAlbumRadioButton
            // 
            resources.ApplyResources(this.m_GalleryExistingAlbumRadioButton, "m_GalleryExistingAlbumRadioButton");
            this.m_GalleryExistingAlbumRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_GalleryExistingAlbumRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GalleryExistingAlbumRadioButton.Name = "m_GalleryExistingAlbumRadioButton";
            this.m_GalleryExistingAlbumRadioButton.TabStop = true;
            this.m_GalleryExistingAlbumRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_OpenGalleryCheckBox
            // 
            resources.ApplyResources(this.m_OpenGalleryCheckBox, "m_OpenGalleryCheckBox");
            this.m_OpenGalleryCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_OpenGalleryCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OpenGalleryCheckBox.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(77)))), ((int)(((byte)(77)))));
            this.m_OpenGalleryCheckBox.Name = "m_OpenGalleryCheckBox";
            this.m_OpenGalleryCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_GalleryAlbumComboBox
            // 
            resources.ApplyResources(this.m_GalleryAlbumComboBox, "m_GalleryAlbumComboBox");
            this.m_GalleryAlbumComboBox.MaxDropDownItems = 8;
            this.m_GalleryAlbumComboBox.Name = "m_GalleryAlbumComboBox";
            this.m_GalleryAlbumComboBox.UseVisualStyleBackColor = false;
            // 
            // m_SendToGalleryButton
            // 
            this.m_SendToGalleryButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            resources.ApplyResources(this.m_SendToGalleryButton, "m_SendToGalleryButton");
            this.m_SendToGalleryButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_SendToGalleryButton.Name = "m_SendToGalleryButton";
            this.m_SendToGalleryButton.UseVisualStyleBackColor = true;
            // 
            // m_UpperSplitterPanel
            // 
            resources.ApplyResources(this.m_UpperSplitterPanel, "m_UpperSplitterPanel");
            this.m_UpperSplitterPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_UpperSplitterPanel.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_UpperSplitterPanel.Name = "m_UpperSplitterPanel";
            // 
            // m_UpperSplitterPanel.Panel1
            // 
            this.m_UpperSplitterPanel.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.m_UpperSplitterPanel.Panel1.Controls.Add(this.m_DestinationMethodScrollPanel);
            // 
            // m_UpperSplitterPanel.Panel2
            // 
            this.m_UpperSplitterPanel.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.m_UpperSplitterPanel.Panel2.Controls.Add(this.m_PicturePreviewBox);
            this.m_UpperSplitterPanel.Panel2.Controls.Add(this.m_NoPreviewLabel);
            this.m_UpperSplitterPanel.Panel2.Controls.Add(this.m_DocumentPreviewer);
            this.m_UpperSplitterPanel.Panel2.Controls.Add(this.m_VerticalSplitter);
            // 
            // m_DestinationMethodScrollPanel
            // 
            resources.ApplyResources(this.m_DestinationMethodScrollPanel, "m_DestinationMethodScrollPanel");
            this.m_DestinationMethodScrollPanel.Controls.Add(this.m_DestinationMethodPanel);
            this.m_DestinationMethodScrollPanel.Name = "m_DestinationMethodScrollPanel";
            // 
            // m_DestinationMethodPanel
            // 
            resources.ApplyResources(this.m_DestinationMethodPanel, "m_DestinationMethodPanel");
            this.m_DestinationMethodPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_DestinationMethodPanel.Controls.Add(this.m_PrintPanel);
            this.m_DestinationMethodPanel.Controls.Add(this.m_SavePanel);
            this.m_DestinationMethodPanel.Controls.Add(this.m_EmailPanel);
            this.m_DestinationMethodPanel.Controls.Add(this.m_OpenFilePanel);
            this.m_DestinationMethodPanel.HighLightLength = 60;
            this.m_DestinationMethodPanel.Name = "m_DestinationMethodPanel";
            this.m_DestinationMethodPanel.ExpandedPanelChanged += new System.EventHandler(this.m_DestinationMethodPanel_ExpandedPanelChanged);
            // 
            // m_PicturePreviewBox
            // 
            resources.ApplyResources(this.m_PicturePreviewBox, "m_PicturePreviewBox");
            this.m_PicturePreviewBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PicturePreviewBox.Name = "m_PicturePreviewBox";
            this.m_PicturePreviewBox.OperationButtonsEnabled = false;
            this.m_PicturePreviewBox.RefreshPreviewMediaElement = false;
            // 
            // m_NoPreviewLabel
            // 
            resources.ApplyResources(this.m_NoPreviewLabel, "m_NoPreviewLabel");
            this.m_NoPreviewLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_NoPreviewLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_NoPreviewLabel.Name = "m_NoPreviewLabel";
            // 
            // m_DocumentPreviewer
            // 
            resources.ApplyResources(this.m_DocumentPreviewer, "m_DocumentPreviewer");
            this.m_DocumentPreviewer.BackColor = System.Drawing.Color.Transparent;
            this.m_DocumentPreviewer.BorderColor = System.Drawing.Color.Black;
            this.m_DocumentPreviewer.BorderWidth = 3;
            this.m_DocumentPreviewer.InnerBorderColor = System.Drawing.Color.Black;
            this.m_DocumentPreviewer.InnerBorderWidth = 2;
            this.m_DocumentPreviewer.Name = "m_DocumentPreviewer";
            this.m_DocumentPreviewer.PaperColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(21)))), ((int)(((byte)(21)))));
            this.m_DocumentPreviewer.ShowBorder = true;
            this.m_DocumentPreviewer.TabStop = false;
            // 
            // m_VerticalSplitter
            // 
            resources.ApplyResources(this.m_VerticalSplitter, "m_VerticalSplitter");
            this.m_VerticalSplitter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(92)))), ((int)(((byte)(92)))));
            this.m_VerticalSplitter.Name = "m_VerticalSplitter";
            this.m_VerticalSplitter.TabStop = false;
            // 
            // m_TopPanel
            // 
            resources.ApplyResources(this.m_TopPanel, "m_TopPanel");
            this.m_TopPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_TopPanel.Controls.Add(this.m_SendImageProgressBar);
            this.m_TopPanel.Controls.Add(this.m_UpperSplitterPanel);
            this.m_TopPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_TopPanel.Name = "m_TopPanel";
            this.m_TopPanel.TabStop = true;
            // 
            // m_SendImageProgressBar
            // 
            resources.ApplyResources(this.m_SendImageProgressBar, "m_SendImageProgressBar");
            this.m_SendImageProgressBar.Name = "m_SendImageProgressBar";
            // 
            // m_SplitterShadow
            // 
            resources.ApplyResources(this.m_SplitterShadow, "m_SplitterShadow");
            this.m_SplitterShadow.Name = "m_SplitterShadow";
            this.m_SplitterShadow.TabStop = false;
            // 
            // m_PicBinContextMenu
            // 
            resources.ApplyResources(this.m_PicBinContextMenu, "m_PicBinContextMenu");
            this.m_PicBinContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_SelectAllPictureBinMenuItem,
            this.m_DeselectPictureBinMenuItem,
            this.m_DeselectAllPictureBinMenuItem,
            this.m_RemoveSelectPictureBinMenuItem,
            this.m_RemoveAllPictureBinMenuItem});
            this.m_PicBinContextMenu.Name = "m_PicBinContextMenu";
            this.m_PicBinContextMenu.SelectedItem = null;
            this.m_PicBinContextMenu.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_SelectAllPictureBinMenuItem
            // 
            this.m_SelectAllPictureBinMenuItem.Name = "m_SelectAllPictureBinMenuItem";
            resources.ApplyResources(this.m_SelectAllPictureBinMenuItem, "m_SelectAllPictureBinMenuItem");
            // 
            // m_DeselectPictureBinMenuItem
            // 
            this.m_DeselectPictureBinMenuItem.Name = "m_DeselectPictureBinMenuItem";
            resources.ApplyResources(this.m_DeselectPictureBinMenuItem, "m_DeselectPictureBinMenuItem");
            // 
            // m_DeselectAllPictureBinMenuItem
            // 
            this.m_DeselectAllPictureBinMenuItem.Name = "m_DeselectAllPictureBinMenuItem";
            resources.ApplyResources(this.m_DeselectAllPictureBinMenuItem, "m_DeselectAllPictureBinMenuItem");
            // 
            // m_RemoveSelectPictureBinMenuItem
            // 
            this.m_RemoveSelectPictureBinMenuItem.Name = "m_RemoveSelectPictureBinMenuItem";
            resources.ApplyResources(this.m_RemoveSelectPictureBinMenuItem, "m_RemoveSelectPictureBinMenuItem");
            // 
            // m_RemoveAllPictureBinMenuItem
            // 
            this.m_RemoveAllPictureBinMenuItem.Name = "m_RemoveAllPictureBinMenuItem";
            resources.ApplyResources(this.m_RemoveAllPictureBinMenuItem, "m_RemoveAllPictureBinMenuItem");
            // 
            // DestinationView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_TopPanel);
            this.Controls.Add(this.m_SplitterShadow);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "DestinationView";
            this.m_PrintPanel.ContentPanel.ResumeLayout(false);
            this.m_PrintSubPanel.ResumeLayout(false);
            this.m_PrintSubPanel.PerformLayout();
            this.m_PrintTableLayoutPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.m_PrintAddBorderPanel.ResumeLayout(false);
            this.m_PrintAddBorderPanel.PerformLayout();
            this.m_PrintPrinterPanel.ResumeLayout(false);
            this.m_PrintPrinterPanel.PerformLayout();
            this.m_PrintOptimizePanel.ResumeLayout(false);
            this.m_PrintOptimizePanel.PerformLayout();
            this.m_PrintPaperSizePanel.ResumeLayout(false);
            this.m_PrintPaperSizePanel.PerformLayout();
            this.m_PrintCopiesPanel.ResumeLayout(false);
            this.m_PrintCopiesPanel.PerformLayout();
            this.m_PrintPrintSizePanel.ResumeLayout(false);
            this.m_PrintPrintSizePanel.PerformLayout();
            this.m_PrintPaperTrayPanel.ResumeLayout(false);
            this.m_PrintPaperTrayPanel.PerformLayout();
            this.m_SavePanel.ContentPanel.ResumeLayout(false);
            this.m_SaveSubPanel.ResumeLayout(false);
            this.m_SaveSubPanel.PerformLayout();
            this.m_SaveCompressionPanel.ResumeLayout(false);
            this.m_SaveCompressionPanel.PerformLayout();
            this.m_EmailPanel.ContentPanel.ResumeLayout(false);
            this.m_EmailSubPanel.ResumeLayout(false);
            this.m_EmailSubPanel.PerformLayout();
            this.m_OpenFilePanel.ContentPanel.ResumeLayout(false);
            this.m_OpenFileSubPanel.ResumeLayout(false);
            this.m_OpenFileSubPanel.PerformLayout();
            this.m_OpenCompressionPanel.ResumeLayout(false);
            this.m_OpenCompressionPanel.PerformLayout();
            this.m_EasySharePanel.ContentPanel.ResumeLayout(false);
            this.m_EasyShareSubPanel.ResumeLayout(false);
            this.m_EasyShareSubPanel.PerformLayout();
            this.m_SendToGalleryPanel.ContentPanel.ResumeLayout(false);
            this.m_SendToGallerySubPanel.ResumeLayout(false);
            this.m_SendToGallerySubPanel.PerformLayout();
            this.m_UpperSplitterPanel.Panel1.ResumeLayout(false);
            this.m_UpperSplitterPanel.Panel2.ResumeLayout(false);
            this.m_UpperSplitterPanel.Panel2.PerformLayout();
            this.m_UpperSplitterPanel.ResumeLayout(false);
            this.m_DestinationMethodScrollPanel.ResumeLayout(false);
            this.m_DestinationMethodScrollPanel.PerformLayout();
            this.m_DestinationMethodPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_VerticalSplitter)).EndInit();
            this.m_TopPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitterShadow)).EndInit();
            this.m_PicBinContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_SendToESSDescLabel;
        private System.Windows.Forms.Panel m_EasyShareSubPanel;
        private CommonControls.TextBox.CustomTextBox m_EasyShareNewAlbumTextBox;
        private CommonControls.CheckBox.CustomCheckBox m_EasyShareOpenSoftwareCheckBox;
        private CommonControls.ComboBox.CustomComboBox m_AlbumsComboBox;
        private CommonControls.Button.CustomButton m_EasyShareDoButton;
        private CommonControls.RadioButton.CustomRadioButton m_EasyShareCreateNewRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_EasyShareSelectExistRadioButton;
        private CommonControls.Panel.CollapsiblePanel m_EasySharePanel;
        private System.Windows.Forms.Panel m_OpenCompressionPanel;
        private System.Windows.Forms.Label m_OpenCompressionMinlLabel;
        private System.Windows.Forms.Label m_OpenCompressionLabel;
        private CommonControls.Trackbar.HTrackbar m_OpenCompression;
        private System.Windows.Forms.Label m_OpenCompressionMaxlLabel;
        private System.Windows.Forms.Label m_OpenSaveTypeLabel;
        private CommonControls.ListBox.CustomListBox m_ProgramListView;
        private CommonControls.CheckBox.CustomCheckBox m_EmailCombineCheckBox;
        private CommonControls.CheckBox.CustomCheckBox m_EmailOptimizeForEmailCheckBox;
        private CommonControls.Button.CustomButton m_EmailButton;
        private CommonControls.ComboBox.CustomComboBox m_EmailSaveTypeCombo;
        private System.Windows.Forms.Label m_SaveTypeLabel;
        private CommonControls.Button.CustomButton m_OpenButton;
        private CommonControls.ComboBox.CustomComboBox m_OpenSaveTypeCombo;
        private CommonControls.Button.CustomButton m_FindProgramButton;
        private System.Windows.Forms.Label m_OpenDescriptionLabel;
        private System.Windows.Forms.Panel m_TopPanel;
        private System.Windows.Forms.ProgressBar m_SendImageProgressBar;
        private System.Windows.Forms.SplitContainer m_UpperSplitterPanel;
        private System.Windows.Forms.Panel m_DestinationMethodScrollPanel;
        private CommonControls.Panel.CollapsiblePanelControl m_DestinationMethodPanel;
        private CommonControls.Panel.CollapsiblePanel m_PrintPanel;
        private System.Windows.Forms.Panel m_PrintSubPanel;
        private System.Windows.Forms.TableLayoutPanel m_PrintTableLayoutPanel;
        private System.Windows.Forms.Panel m_PrintAddBorderPanel;
        private CommonControls.CheckBox.CustomCheckBox m_AddBorderCheck;
        private System.Windows.Forms.Panel m_PrintPrinterPanel;
        private CommonControls.ComboBox.CustomComboBox m_PrinterCombo;
        private System.Windows.Forms.Label m_PrinterLabel;
        private System.Windows.Forms.Panel m_PrintOptimizePanel;
        private CommonControls.CheckBox.CustomCheckBox m_OptimizeForCutCheck;
        private System.Windows.Forms.Panel m_PrintPaperSizePanel;
        private CommonControls.ComboBox.CustomComboBox m_PaperSizeCombo;
        private System.Windows.Forms.Label m_PaperSizeLabel;
        private System.Windows.Forms.Panel m_PrintCopiesPanel;
        private System.Windows.Forms.Label m_CopiesLabel;
        private CommonControls.TextBox.CustomNumericUpDown m_CopiesNumber;
        private System.Windows.Forms.Panel m_PrintPrintSizePanel;
        private CommonControls.ComboBox.CustomComboBox m_PrintSizeCombo;
        private System.Windows.Forms.Label m_PrintSizeLabel;
        private System.Windows.Forms.Panel m_PrintPaperTrayPanel;
        private CommonControls.ComboBox.CustomComboBox m_PaperTrayCombo;
        private System.Windows.Forms.Label m_PaperTrayLabel;
        private System.Windows.Forms.Label m_PrintDescLabel;
        private CommonControls.Button.CustomButton m_PrintButton;
        private CommonControls.Panel.CollapsiblePanel m_SavePanel;
        private System.Windows.Forms.Panel m_SaveSubPanel;
        private CommonControls.CheckBox.CustomCheckBox m_SaveCombineMultiplePagesCheckBox;
        private CommonControls.TextBox.CustomTextBox m_FilenameText;
        private CommonControls.TextBox.CustomTextBox m_FolderPathText;
        private CommonControls.Button.CustomButton m_SaveButton;
        private CommonControls.ComboBox.CustomComboBox m_SaveSaveTypeCombo;
        private System.Windows.Forms.Label m_SaveSaveTypeLabel;
        private System.Windows.Forms.Label m_FilenameLabel;
        private CommonControls.Button.CustomButton m_BrowseButton;
        private System.Windows.Forms.Label m_FolderLabel;
        private System.Windows.Forms.Panel m_SaveCompressionPanel;
        private CommonControls.Trackbar.HTrackbar m_SaveCompression;
        private System.Windows.Forms.Label m_SaveCompressionLabel;
        private System.Windows.Forms.Label m_SaveCompressionMinlLabel;
        private System.Windows.Forms.Label m_SaveCompressionMaxlLabel;
        private CommonControls.Panel.CollapsiblePanel m_EmailPanel;
        private System.Windows.Forms.Panel m_EmailSubPanel;
        private System.Windows.Forms.Label m_EmailDescriptionLabel;
        private CommonControls.Panel.CollapsiblePanel m_OpenFilePanel;
        private System.Windows.Forms.Panel m_OpenFileSubPanel;
        private CommonControls.CheckBox.CustomCheckBox m_OpenCombineCheckBox;
        private CommonControls.Panel.CollapsiblePanel m_SendToGalleryPanel;
        private System.Windows.Forms.Panel m_SendToGallerySubPanel;
        private System.Windows.Forms.Label m_GalleryMainLabel;
        private CommonControls.TextBox.CustomTextBox m_GalleryNewAlbumNameTextBox;
        private CommonControls.RadioButton.CustomRadioButton m_GalleryNewAlbumRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_GalleryExistingAlbumRadioButton;
        private CommonControls.CheckBox.CustomCheckBox m_OpenGalleryCheckBox;
        private CommonControls.ComboBox.CustomComboBox m_GalleryAlbumComboBox;
        private CommonControls.Button.CustomButton m_SendToGalleryButton;
        private CommonControls.Picture.PictureListPreviewBox m_PicturePreviewBox;
        private System.Windows.Forms.Label m_NoPreviewLabel;
        private CommonControls.PrintLayout.DocumentViewer m_DocumentPreviewer;
        private System.Windows.Forms.PictureBox m_VerticalSplitter;
        private System.Windows.Forms.PictureBox m_SplitterShadow;
        private CommonControls.Menu.CustomMenuStrip m_PicBinContextMenu;
        private System.Windows.Forms.ToolStripMenuItem m_SelectAllPictureBinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_DeselectPictureBinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_DeselectAllPictureBinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_RemoveSelectPictureBinMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_RemoveAllPictureBinMenuItem;
        private System.Windows.Forms.ToolTip m_ToolTipForWarning;
        private System.Windows.Forms.Panel panel1;
    }
}
