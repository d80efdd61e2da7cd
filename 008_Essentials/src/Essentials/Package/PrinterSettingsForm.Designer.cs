namespace Essentials.Package
{
    partial class PrinterSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterSettingsForm));
            this.m_ToolTipForWarning = new System.Windows.Forms.ToolTip(this.components);
            this.m_AiOPrinterTabControl = new CommonControls.TabControlPanel();
            this.m_CopyingTabPage = new CommonControls.TabPages();
            this.m_PrintingAdvancedLine = new System.Windows.Forms.PictureBox();
            this.m_labelCopyOption = new System.Windows.Forms.Label();
            this.m_BrightnessPanel = new System.Windows.Forms.Panel();
            this.m_CopyBrightnessTrackBar = new CommonControls.Trackbar.HTrackbar();
            this.m_CopyBrightnessLabel = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.m_CopyOptionsPanel = new System.Windows.Forms.Panel();
            this.m_SizeUpDown = new CommonControls.TextBox.CustomNumericUpDown();
            this.m_CopyQuantityUpDown = new CommonControls.TextBox.CustomNumericUpDown();
            this.m_CopyGrayscaleCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_SizeLayoutLabel = new System.Windows.Forms.Label();
            this.m_CopyOutputComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_CopySizeComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.m_labelCopyOutput = new System.Windows.Forms.Label();
            this.m_CopyOuputQualityPanel = new System.Windows.Forms.Panel();
            this.m_CopyQualityPictureBox = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.m_CopyNormalRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_CopyBestRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_CopyDraftRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.m_GeneralTabPage = new CommonControls.TabPages();
            this.m_GeneralTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_GeneralPrinterTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_GenarlPrinterLabel = new System.Windows.Forms.Label();
            this.m_GeneralFirstLine = new System.Windows.Forms.PictureBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.m_NamePanel = new System.Windows.Forms.Panel();
            this.m_NameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_GeneralNameLabel = new System.Windows.Forms.Label();
            this.m_DuplexerPanel = new System.Windows.Forms.Panel();
            this.label27 = new System.Windows.Forms.Label();
            this.m_DuplexerDryComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_LanguagePanel = new System.Windows.Forms.Panel();
            this.m_LanguageComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_GeneralPrinterAudioPanel = new System.Windows.Forms.Panel();
            this.m_AudioFeedbackCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_GeneralPrinterDatePanel = new System.Windows.Forms.Panel();
            this.m_GeneralPrinterDateLabel = new System.Windows.Forms.Label();
            this.m_GeneralSynchroLabel = new System.Windows.Forms.Label();
            this.m_GeneralSecondLine = new System.Windows.Forms.PictureBox();
            this.m_GeneralSynchButton = new CommonControls.Button.CustomButton();
            this.m_PowerSavePanel = new System.Windows.Forms.Panel();
            this.m_StandbyPanel = new System.Windows.Forms.Panel();
            this.m_StandbyUpDown = new CommonControls.TextBox.CustomNumericUpDown();
            this.m_GeneralStandbyLabel = new System.Windows.Forms.Label();
            this.m_labelGeneralStandbyMinutes = new System.Windows.Forms.Label();
            this.m_GeneralPowerSaveLabel = new System.Windows.Forms.Label();
            this.m_GeneralTabPage4NewModel = new CommonControls.TabPages();
            this.m_General2SynchroLabel = new System.Windows.Forms.Label();
            this.m_Gernal2SynchronizeButton = new CommonControls.Button.CustomButton();
            this.m_Gernal2PrinterDateLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_General2NameTextBox = new CommonControls.TextBox.CustomTextBox();
            this.m_General2NameLabel = new System.Windows.Forms.Label();
            this.m_General2PrinterNameLabel = new System.Windows.Forms.Label();
            this.m_PrintingTabPage = new CommonControls.TabPages();
            this.m_LinePrintAdvance = new System.Windows.Forms.PictureBox();
            this.label11 = new System.Windows.Forms.PictureBox();
            this.m_PrintQuantityUpDown = new CommonControls.TextBox.CustomNumericUpDown();
            this.m_PrintAdvancedLabel = new System.Windows.Forms.Label();
            this.m_PrintQualityPictureBox = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_PrintBestRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_PrintNomalRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_PrintDraftRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_LayoutComboBox = new CommonControls.ComboBox.CustomComboBox();
            this.m_PrintQuantityLabel = new System.Windows.Forms.Label();
            this.m_PrintLayoutLabel = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.m_AutoSceneBalanceCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PrintPromptOptionsCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PrintDateCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_PrintOptionsLabel = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.m_PrintGrayscaleCheckBox = new CommonControls.CheckBox.CustomCheckBox();
            this.m_AiOPrinterTabControl.SuspendLayout();
            this.m_CopyingTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PrintingAdvancedLine)).BeginInit();
            this.m_BrightnessPanel.SuspendLayout();
            this.m_CopyOptionsPanel.SuspendLayout();
            this.m_CopyOuputQualityPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CopyQualityPictureBox)).BeginInit();
            this.panel2.SuspendLayout();
            this.m_GeneralTabPage.SuspendLayout();
            this.m_GeneralTableLayoutPanel.SuspendLayout();
            this.m_GeneralPrinterTablePanel.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GeneralFirstLine)).BeginInit();
            this.panel5.SuspendLayout();
            this.m_NamePanel.SuspendLayout();
            this.m_DuplexerPanel.SuspendLayout();
            this.m_LanguagePanel.SuspendLayout();
            this.m_GeneralPrinterAudioPanel.SuspendLayout();
            this.m_GeneralPrinterDatePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GeneralSecondLine)).BeginInit();
            this.m_PowerSavePanel.SuspendLayout();
            this.m_StandbyPanel.SuspendLayout();
            this.m_GeneralTabPage4NewModel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.m_PrintingTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_LinePrintAdvance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PrintQualityPictureBox)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_AiOPrinterTabControl
            // 
            this.m_AiOPrinterTabControl.AccessibleDescription = null;
            this.m_AiOPrinterTabControl.AccessibleName = null;
            resources.ApplyResources(this.m_AiOPrinterTabControl, "m_AiOPrinterTabControl");
            this.m_AiOPrinterTabControl.BackgroundImage = null;
            this.m_AiOPrinterTabControl.Controls.Add(this.m_GeneralTabPage4NewModel);
            this.m_AiOPrinterTabControl.Controls.Add(this.m_CopyingTabPage);
            this.m_AiOPrinterTabControl.Controls.Add(this.m_PrintingTabPage);
            this.m_AiOPrinterTabControl.Controls.Add(this.m_GeneralTabPage);
            this.m_AiOPrinterTabControl.Name = "m_AiOPrinterTabControl";
            this.m_AiOPrinterTabControl.ScrollButtonStyle = CommonControls.ScrollButtonStyle.Always;
            this.m_AiOPrinterTabControl.TabControlStyle = CommonControls.TabControlStyle.Custom;
            this.m_AiOPrinterTabControl.TabDockStyle = System.Windows.Forms.DockStyle.Left;
            this.m_AiOPrinterTabControl.TabStop = false;
            this.m_AiOPrinterTabControl.TabStyle = CommonControls.TabStyle.Normal;
            this.m_ToolTipForWarning.SetToolTip(this.m_AiOPrinterTabControl, resources.GetString("m_AiOPrinterTabControl.ToolTip"));
            this.m_AiOPrinterTabControl.TabChanged += new System.EventHandler(this.m_AiOPrinterTabControl_SelectedIndexChanged);
            // 
            // m_CopyingTabPage
            // 
            this.m_CopyingTabPage.AccessibleDescription = null;
            this.m_CopyingTabPage.AccessibleName = null;
            resources.ApplyResources(this.m_CopyingTabPage, "m_CopyingTabPage");
            this.m_CopyingTabPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_CopyingTabPage.BackgroundImage = null;
            this.m_CopyingTabPage.Controls.Add(this.m_PrintingAdvancedLine);
            this.m_CopyingTabPage.Controls.Add(this.m_labelCopyOption);
            this.m_CopyingTabPage.Controls.Add(this.m_BrightnessPanel);
            this.m_CopyingTabPage.Controls.Add(this.m_CopyOptionsPanel);
            this.m_CopyingTabPage.Controls.Add(this.m_CopyOuputQualityPanel);
            this.m_CopyingTabPage.Font = null;
            this.m_CopyingTabPage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CopyingTabPage.Image = null;
            this.m_CopyingTabPage.Name = "m_CopyingTabPage";
            this.m_CopyingTabPage.SequenceId = 3;
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyingTabPage, resources.GetString("m_CopyingTabPage.ToolTip"));
            this.m_CopyingTabPage.ToolTipText = null;
            // 
            // m_PrintingAdvancedLine
            // 
            this.m_PrintingAdvancedLine.AccessibleDescription = null;
            this.m_PrintingAdvancedLine.AccessibleName = null;
            resources.ApplyResources(this.m_PrintingAdvancedLine, "m_PrintingAdvancedLine");
            this.m_PrintingAdvancedLine.BackgroundImage = null;
            this.m_PrintingAdvancedLine.Font = null;
            this.m_PrintingAdvancedLine.Image = global::Essentials.Package.Properties.Resources.FooterLine;
            this.m_PrintingAdvancedLine.ImageLocation = null;
            this.m_PrintingAdvancedLine.Name = "m_PrintingAdvancedLine";
            this.m_PrintingAdvancedLine.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintingAdvancedLine, resources.GetString("m_PrintingAdvancedLine.ToolTip"));
            // 
            // m_labelCopyOption
            // 
            this.m_labelCopyOption.AccessibleDescription = null;
            this.m_labelCopyOption.AccessibleName = null;
            resources.ApplyResources(this.m_labelCopyOption, "m_labelCopyOption");
            this.m_labelCopyOption.Name = "m_labelCopyOption";
            this.m_ToolTipForWarning.SetToolTip(this.m_labelCopyOption, resources.GetString("m_labelCopyOption.ToolTip"));
            // 
            // m_BrightnessPanel
            // 
            this.m_BrightnessPanel.AccessibleDescription = null;
            this.m_BrightnessPanel.AccessibleName = null;
            resources.ApplyResources(this.m_BrightnessPanel, "m_BrightnessPanel");
            this.m_BrightnessPanel.BackgroundImage = null;
            this.m_BrightnessPanel.Controls.Add(this.m_CopyBrightnessTrackBar);
            this.m_BrightnessPanel.Controls.Add(this.m_CopyBrightnessLabel);
            this.m_BrightnessPanel.Controls.Add(this.label26);
            this.m_BrightnessPanel.Controls.Add(this.label24);
            this.m_BrightnessPanel.Controls.Add(this.label31);
            this.m_BrightnessPanel.Name = "m_BrightnessPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_BrightnessPanel, resources.GetString("m_BrightnessPanel.ToolTip"));
            // 
            // m_CopyBrightnessTrackBar
            // 
            this.m_CopyBrightnessTrackBar.AccessibleDescription = null;
            this.m_CopyBrightnessTrackBar.AccessibleName = null;
            resources.ApplyResources(this.m_CopyBrightnessTrackBar, "m_CopyBrightnessTrackBar");
            this.m_CopyBrightnessTrackBar.BackgroundImage = null;
            this.m_CopyBrightnessTrackBar.Font = null;
            this.m_CopyBrightnessTrackBar.LargeChange = 1;
            this.m_CopyBrightnessTrackBar.Maximum = 3;
            this.m_CopyBrightnessTrackBar.Minimum = -3;
            this.m_CopyBrightnessTrackBar.Name = "m_CopyBrightnessTrackBar";
            this.m_CopyBrightnessTrackBar.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyBrightnessTrackBar, resources.GetString("m_CopyBrightnessTrackBar.ToolTip"));
            this.m_CopyBrightnessTrackBar.ValueChanged += new System.EventHandler(this.m_CopyBrightnessTrackBar_ValueChanged);
            // 
            // m_CopyBrightnessLabel
            // 
            this.m_CopyBrightnessLabel.AccessibleDescription = null;
            this.m_CopyBrightnessLabel.AccessibleName = null;
            resources.ApplyResources(this.m_CopyBrightnessLabel, "m_CopyBrightnessLabel");
            this.m_CopyBrightnessLabel.Name = "m_CopyBrightnessLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyBrightnessLabel, resources.GetString("m_CopyBrightnessLabel.ToolTip"));
            // 
            // label26
            // 
            this.label26.AccessibleDescription = null;
            this.label26.AccessibleName = null;
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            this.m_ToolTipForWarning.SetToolTip(this.label26, resources.GetString("label26.ToolTip"));
            // 
            // label24
            // 
            this.label24.AccessibleDescription = null;
            this.label24.AccessibleName = null;
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            this.m_ToolTipForWarning.SetToolTip(this.label24, resources.GetString("label24.ToolTip"));
            // 
            // label31
            // 
            this.label31.AccessibleDescription = null;
            this.label31.AccessibleName = null;
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            this.m_ToolTipForWarning.SetToolTip(this.label31, resources.GetString("label31.ToolTip"));
            // 
            // m_CopyOptionsPanel
            // 
            this.m_CopyOptionsPanel.AccessibleDescription = null;
            this.m_CopyOptionsPanel.AccessibleName = null;
            resources.ApplyResources(this.m_CopyOptionsPanel, "m_CopyOptionsPanel");
            this.m_CopyOptionsPanel.BackgroundImage = null;
            this.m_CopyOptionsPanel.Controls.Add(this.m_SizeUpDown);
            this.m_CopyOptionsPanel.Controls.Add(this.m_CopyQuantityUpDown);
            this.m_CopyOptionsPanel.Controls.Add(this.m_CopyGrayscaleCheckBox);
            this.m_CopyOptionsPanel.Controls.Add(this.m_SizeLayoutLabel);
            this.m_CopyOptionsPanel.Controls.Add(this.m_CopyOutputComboBox);
            this.m_CopyOptionsPanel.Controls.Add(this.m_CopySizeComboBox);
            this.m_CopyOptionsPanel.Controls.Add(this.label20);
            this.m_CopyOptionsPanel.Controls.Add(this.m_labelCopyOutput);
            this.m_CopyOptionsPanel.Name = "m_CopyOptionsPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyOptionsPanel, resources.GetString("m_CopyOptionsPanel.ToolTip"));
            // 
            // m_SizeUpDown
            // 
            this.m_SizeUpDown.AccessibleDescription = null;
            this.m_SizeUpDown.AccessibleName = null;
            resources.ApplyResources(this.m_SizeUpDown, "m_SizeUpDown");
            this.m_SizeUpDown.BackgroundImage = null;
            this.m_SizeUpDown.DecrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_SizeUpDown.DownButtonRectangle = new System.Drawing.Rectangle(42, 10, 17, 8);
            this.m_SizeUpDown.Font = null;
            this.m_SizeUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(132)))));
            this.m_SizeUpDown.IncrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_SizeUpDown.MaxValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.m_SizeUpDown.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.m_SizeUpDown.Name = "m_SizeUpDown";
            this.m_ToolTipForWarning.SetToolTip(this.m_SizeUpDown, resources.GetString("m_SizeUpDown.ToolTip"));
            this.m_SizeUpDown.UpButtonRectangle = new System.Drawing.Rectangle(42, 0, 17, 9);
            this.m_SizeUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.m_SizeUpDown.ValueChanged += new System.EventHandler(this.m_SizeUpDown_ValueChanged);
            // 
            // m_CopyQuantityUpDown
            // 
            this.m_CopyQuantityUpDown.AccessibleDescription = null;
            this.m_CopyQuantityUpDown.AccessibleName = null;
            resources.ApplyResources(this.m_CopyQuantityUpDown, "m_CopyQuantityUpDown");
            this.m_CopyQuantityUpDown.BackgroundImage = null;
            this.m_CopyQuantityUpDown.DecrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_CopyQuantityUpDown.DownButtonRectangle = new System.Drawing.Rectangle(33, 10, 17, 8);
            this.m_CopyQuantityUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(132)))));
            this.m_CopyQuantityUpDown.IncrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_CopyQuantityUpDown.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.m_CopyQuantityUpDown.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_CopyQuantityUpDown.Name = "m_CopyQuantityUpDown";
            this.m_CopyQuantityUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyQuantityUpDown, resources.GetString("m_CopyQuantityUpDown.ToolTip"));
            this.m_CopyQuantityUpDown.UpButtonRectangle = new System.Drawing.Rectangle(33, 0, 17, 9);
            this.m_CopyQuantityUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.m_CopyQuantityUpDown.ValueChanged += new System.EventHandler(this.m_CopyQuantityUpDown_ValueChanged);
            // 
            // m_CopyGrayscaleCheckBox
            // 
            this.m_CopyGrayscaleCheckBox.AccessibleDescription = null;
            this.m_CopyGrayscaleCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_CopyGrayscaleCheckBox, "m_CopyGrayscaleCheckBox");
            this.m_CopyGrayscaleCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_CopyGrayscaleCheckBox.BackgroundImage = null;
            this.m_CopyGrayscaleCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CopyGrayscaleCheckBox.Name = "m_CopyGrayscaleCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyGrayscaleCheckBox, resources.GetString("m_CopyGrayscaleCheckBox.ToolTip"));
            this.m_CopyGrayscaleCheckBox.UseVisualStyleBackColor = false;
            this.m_CopyGrayscaleCheckBox.CheckedChanged += new System.EventHandler(this.CopyingControlHasChanged);
            // 
            // m_SizeLayoutLabel
            // 
            this.m_SizeLayoutLabel.AccessibleDescription = null;
            this.m_SizeLayoutLabel.AccessibleName = null;
            resources.ApplyResources(this.m_SizeLayoutLabel, "m_SizeLayoutLabel");
            this.m_SizeLayoutLabel.Name = "m_SizeLayoutLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_SizeLayoutLabel, resources.GetString("m_SizeLayoutLabel.ToolTip"));
            // 
            // m_CopyOutputComboBox
            // 
            this.m_CopyOutputComboBox.AccessibleDescription = null;
            this.m_CopyOutputComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_CopyOutputComboBox, "m_CopyOutputComboBox");
            this.m_CopyOutputComboBox.BackgroundImage = null;
            this.m_CopyOutputComboBox.MaxDropDownItems = 8;
            this.m_CopyOutputComboBox.Name = "m_CopyOutputComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyOutputComboBox, resources.GetString("m_CopyOutputComboBox.ToolTip"));
            this.m_CopyOutputComboBox.UseVisualStyleBackColor = false;
            this.m_CopyOutputComboBox.SelectedIndexChanged += new System.EventHandler<CommonControls.Menu.PopupMenuItemEventArgs>(this.m_CopyOutputComboBox_SelectedIndexChanged);
            // 
            // m_CopySizeComboBox
            // 
            this.m_CopySizeComboBox.AccessibleDescription = null;
            this.m_CopySizeComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_CopySizeComboBox, "m_CopySizeComboBox");
            this.m_CopySizeComboBox.BackgroundImage = null;
            this.m_CopySizeComboBox.MaxDropDownItems = 8;
            this.m_CopySizeComboBox.Name = "m_CopySizeComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopySizeComboBox, resources.GetString("m_CopySizeComboBox.ToolTip"));
            this.m_CopySizeComboBox.UseVisualStyleBackColor = false;
            // 
            // label20
            // 
            this.label20.AccessibleDescription = null;
            this.label20.AccessibleName = null;
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            this.m_ToolTipForWarning.SetToolTip(this.label20, resources.GetString("label20.ToolTip"));
            // 
            // m_labelCopyOutput
            // 
            this.m_labelCopyOutput.AccessibleDescription = null;
            this.m_labelCopyOutput.AccessibleName = null;
            resources.ApplyResources(this.m_labelCopyOutput, "m_labelCopyOutput");
            this.m_labelCopyOutput.Name = "m_labelCopyOutput";
            this.m_ToolTipForWarning.SetToolTip(this.m_labelCopyOutput, resources.GetString("m_labelCopyOutput.ToolTip"));
            // 
            // m_CopyOuputQualityPanel
            // 
            this.m_CopyOuputQualityPanel.AccessibleDescription = null;
            this.m_CopyOuputQualityPanel.AccessibleName = null;
            resources.ApplyResources(this.m_CopyOuputQualityPanel, "m_CopyOuputQualityPanel");
            this.m_CopyOuputQualityPanel.BackgroundImage = null;
            this.m_CopyOuputQualityPanel.Controls.Add(this.m_CopyQualityPictureBox);
            this.m_CopyOuputQualityPanel.Controls.Add(this.panel2);
            this.m_CopyOuputQualityPanel.Controls.Add(this.label12);
            this.m_CopyOuputQualityPanel.Controls.Add(this.label15);
            this.m_CopyOuputQualityPanel.Controls.Add(this.label19);
            this.m_CopyOuputQualityPanel.Controls.Add(this.label18);
            this.m_CopyOuputQualityPanel.Font = null;
            this.m_CopyOuputQualityPanel.Name = "m_CopyOuputQualityPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyOuputQualityPanel, resources.GetString("m_CopyOuputQualityPanel.ToolTip"));
            // 
            // m_CopyQualityPictureBox
            // 
            this.m_CopyQualityPictureBox.AccessibleDescription = null;
            this.m_CopyQualityPictureBox.AccessibleName = null;
            resources.ApplyResources(this.m_CopyQualityPictureBox, "m_CopyQualityPictureBox");
            this.m_CopyQualityPictureBox.BackgroundImage = null;
            this.m_CopyQualityPictureBox.Font = null;
            this.m_CopyQualityPictureBox.Image = global::Essentials.Package.Properties.Resources.DocumentNormal;
            this.m_CopyQualityPictureBox.ImageLocation = null;
            this.m_CopyQualityPictureBox.InitialImage = global::Essentials.Package.Properties.Resources.DocumentNormal;
            this.m_CopyQualityPictureBox.Name = "m_CopyQualityPictureBox";
            this.m_CopyQualityPictureBox.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyQualityPictureBox, resources.GetString("m_CopyQualityPictureBox.ToolTip"));
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.m_CopyNormalRadioButton);
            this.panel2.Controls.Add(this.m_CopyBestRadioButton);
            this.panel2.Controls.Add(this.m_CopyDraftRadioButton);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            this.m_ToolTipForWarning.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // m_CopyNormalRadioButton
            // 
            this.m_CopyNormalRadioButton.AccessibleDescription = null;
            this.m_CopyNormalRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_CopyNormalRadioButton, "m_CopyNormalRadioButton");
            this.m_CopyNormalRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_CopyNormalRadioButton.BackgroundImage = null;
            this.m_CopyNormalRadioButton.Font = null;
            this.m_CopyNormalRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CopyNormalRadioButton.Name = "m_CopyNormalRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyNormalRadioButton, resources.GetString("m_CopyNormalRadioButton.ToolTip"));
            this.m_CopyNormalRadioButton.UseVisualStyleBackColor = true;
            this.m_CopyNormalRadioButton.CheckedChanged += new System.EventHandler(this.m_CopyRadioButton_CheckedChanged);
            // 
            // m_CopyBestRadioButton
            // 
            this.m_CopyBestRadioButton.AccessibleDescription = null;
            this.m_CopyBestRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_CopyBestRadioButton, "m_CopyBestRadioButton");
            this.m_CopyBestRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_CopyBestRadioButton.BackgroundImage = null;
            this.m_CopyBestRadioButton.Font = null;
            this.m_CopyBestRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CopyBestRadioButton.Name = "m_CopyBestRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyBestRadioButton, resources.GetString("m_CopyBestRadioButton.ToolTip"));
            this.m_CopyBestRadioButton.UseVisualStyleBackColor = true;
            this.m_CopyBestRadioButton.CheckedChanged += new System.EventHandler(this.m_CopyRadioButton_CheckedChanged);
            // 
            // m_CopyDraftRadioButton
            // 
            this.m_CopyDraftRadioButton.AccessibleDescription = null;
            this.m_CopyDraftRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_CopyDraftRadioButton, "m_CopyDraftRadioButton");
            this.m_CopyDraftRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_CopyDraftRadioButton.BackgroundImage = null;
            this.m_CopyDraftRadioButton.Font = null;
            this.m_CopyDraftRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CopyDraftRadioButton.Name = "m_CopyDraftRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_CopyDraftRadioButton, resources.GetString("m_CopyDraftRadioButton.ToolTip"));
            this.m_CopyDraftRadioButton.UseVisualStyleBackColor = true;
            this.m_CopyDraftRadioButton.CheckedChanged += new System.EventHandler(this.m_CopyRadioButton_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.m_ToolTipForWarning.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // label15
            // 
            this.label15.AccessibleDescription = null;
            this.label15.AccessibleName = null;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            this.m_ToolTipForWarning.SetToolTip(this.label15, resources.GetString("label15.ToolTip"));
            // 
            // label19
            // 
            this.label19.AccessibleDescription = null;
            this.label19.AccessibleName = null;
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            this.m_ToolTipForWarning.SetToolTip(this.label19, resources.GetString("label19.ToolTip"));
            // 
            // label18
            // 
            this.label18.AccessibleDescription = null;
            this.label18.AccessibleName = null;
            resources.ApplyResources(this.label18, "label18");
            this.label18.BackColor = System.Drawing.Color.Transparent;
            this.label18.Name = "label18";
            this.m_ToolTipForWarning.SetToolTip(this.label18, resources.GetString("label18.ToolTip"));
            // 
            // m_GeneralTabPage
            // 
            this.m_GeneralTabPage.AccessibleDescription = null;
            this.m_GeneralTabPage.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralTabPage, "m_GeneralTabPage");
            this.m_GeneralTabPage.BackColor = System.Drawing.Color.Transparent;
            this.m_GeneralTabPage.BackgroundImage = null;
            this.m_GeneralTabPage.Controls.Add(this.m_GeneralTableLayoutPanel);
            this.m_GeneralTabPage.Font = null;
            this.m_GeneralTabPage.ForeColor = System.Drawing.Color.Transparent;
            this.m_GeneralTabPage.Image = null;
            this.m_GeneralTabPage.Name = "m_GeneralTabPage";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralTabPage, resources.GetString("m_GeneralTabPage.ToolTip"));
            this.m_GeneralTabPage.ToolTipText = null;
            // 
            // m_GeneralTableLayoutPanel
            // 
            this.m_GeneralTableLayoutPanel.AccessibleDescription = null;
            this.m_GeneralTableLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralTableLayoutPanel, "m_GeneralTableLayoutPanel");
            this.m_GeneralTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_GeneralTableLayoutPanel.BackgroundImage = null;
            this.m_GeneralTableLayoutPanel.Controls.Add(this.m_GeneralPrinterTablePanel, 0, 1);
            this.m_GeneralTableLayoutPanel.Controls.Add(this.m_GeneralPrinterDatePanel, 0, 2);
            this.m_GeneralTableLayoutPanel.Controls.Add(this.m_PowerSavePanel, 0, 0);
            this.m_GeneralTableLayoutPanel.Font = null;
            this.m_GeneralTableLayoutPanel.Name = "m_GeneralTableLayoutPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralTableLayoutPanel, resources.GetString("m_GeneralTableLayoutPanel.ToolTip"));
            // 
            // m_GeneralPrinterTablePanel
            // 
            this.m_GeneralPrinterTablePanel.AccessibleDescription = null;
            this.m_GeneralPrinterTablePanel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralPrinterTablePanel, "m_GeneralPrinterTablePanel");
            this.m_GeneralPrinterTablePanel.BackgroundImage = null;
            this.m_GeneralPrinterTablePanel.Controls.Add(this.panel3, 0, 1);
            this.m_GeneralPrinterTablePanel.Controls.Add(this.m_GeneralFirstLine, 0, 0);
            this.m_GeneralPrinterTablePanel.Controls.Add(this.panel5, 0, 3);
            this.m_GeneralPrinterTablePanel.Controls.Add(this.m_LanguagePanel, 0, 4);
            this.m_GeneralPrinterTablePanel.Controls.Add(this.m_GeneralPrinterAudioPanel, 0, 2);
            this.m_GeneralPrinterTablePanel.Font = null;
            this.m_GeneralPrinterTablePanel.Name = "m_GeneralPrinterTablePanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralPrinterTablePanel, resources.GetString("m_GeneralPrinterTablePanel.ToolTip"));
            // 
            // panel3
            // 
            this.panel3.AccessibleDescription = null;
            this.panel3.AccessibleName = null;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackgroundImage = null;
            this.panel3.Controls.Add(this.m_GenarlPrinterLabel);
            this.panel3.Font = null;
            this.panel3.Name = "panel3";
            this.m_ToolTipForWarning.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // m_GenarlPrinterLabel
            // 
            this.m_GenarlPrinterLabel.AccessibleDescription = null;
            this.m_GenarlPrinterLabel.AccessibleName = null;
            resources.ApplyResources(this.m_GenarlPrinterLabel, "m_GenarlPrinterLabel");
            this.m_GenarlPrinterLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GenarlPrinterLabel.Name = "m_GenarlPrinterLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GenarlPrinterLabel, resources.GetString("m_GenarlPrinterLabel.ToolTip"));
            // 
            // m_GeneralFirstLine
            // 
            this.m_GeneralFirstLine.AccessibleDescription = null;
            this.m_GeneralFirstLine.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralFirstLine, "m_GeneralFirstLine");
            this.m_GeneralFirstLine.BackgroundImage = null;
            this.m_GeneralFirstLine.Font = null;
            this.m_GeneralFirstLine.Image = global::Essentials.Package.Properties.Resources.FooterLine;
            this.m_GeneralFirstLine.ImageLocation = null;
            this.m_GeneralFirstLine.Name = "m_GeneralFirstLine";
            this.m_GeneralFirstLine.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralFirstLine, resources.GetString("m_GeneralFirstLine.ToolTip"));
            // 
            // panel5
            // 
            this.panel5.AccessibleDescription = null;
            this.panel5.AccessibleName = null;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackgroundImage = null;
            this.panel5.Controls.Add(this.m_NamePanel);
            this.panel5.Controls.Add(this.m_DuplexerPanel);
            this.panel5.Font = null;
            this.panel5.Name = "panel5";
            this.m_ToolTipForWarning.SetToolTip(this.panel5, resources.GetString("panel5.ToolTip"));
            // 
            // m_NamePanel
            // 
            this.m_NamePanel.AccessibleDescription = null;
            this.m_NamePanel.AccessibleName = null;
            resources.ApplyResources(this.m_NamePanel, "m_NamePanel");
            this.m_NamePanel.BackgroundImage = null;
            this.m_NamePanel.Controls.Add(this.m_NameTextBox);
            this.m_NamePanel.Controls.Add(this.m_GeneralNameLabel);
            this.m_NamePanel.Font = null;
            this.m_NamePanel.Name = "m_NamePanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_NamePanel, resources.GetString("m_NamePanel.ToolTip"));
            // 
            // m_NameTextBox
            // 
            this.m_NameTextBox.AccessibleDescription = null;
            this.m_NameTextBox.AccessibleName = null;
            this.m_NameTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_NameTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_NameTextBox, "m_NameTextBox");
            this.m_NameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_NameTextBox.BackgroundImage = null;
            this.m_NameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_NameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Custom;
            this.m_NameTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_NameTextBox.MaxLength = 63;
            this.m_NameTextBox.Name = "m_NameTextBox";
            this.m_NameTextBox.PasswordChar = '\0';
            this.m_NameTextBox.ReadOnly = false;
            this.m_NameTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_NameTextBox.RestrictedCharacters")));
            this.m_ToolTipForWarning.SetToolTip(this.m_NameTextBox, resources.GetString("m_NameTextBox.ToolTip"));
            this.m_NameTextBox.UseSystemPasswordChar = false;
            this.m_NameTextBox.TextChanged += new System.EventHandler(this.m_NameTextBox_TextChanged);
            // 
            // m_GeneralNameLabel
            // 
            this.m_GeneralNameLabel.AccessibleDescription = null;
            this.m_GeneralNameLabel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralNameLabel, "m_GeneralNameLabel");
            this.m_GeneralNameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GeneralNameLabel.Name = "m_GeneralNameLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralNameLabel, resources.GetString("m_GeneralNameLabel.ToolTip"));
            // 
            // m_DuplexerPanel
            // 
            this.m_DuplexerPanel.AccessibleDescription = null;
            this.m_DuplexerPanel.AccessibleName = null;
            resources.ApplyResources(this.m_DuplexerPanel, "m_DuplexerPanel");
            this.m_DuplexerPanel.BackgroundImage = null;
            this.m_DuplexerPanel.Controls.Add(this.label27);
            this.m_DuplexerPanel.Controls.Add(this.m_DuplexerDryComboBox);
            this.m_DuplexerPanel.Name = "m_DuplexerPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_DuplexerPanel, resources.GetString("m_DuplexerPanel.ToolTip"));
            // 
            // label27
            // 
            this.label27.AccessibleDescription = null;
            this.label27.AccessibleName = null;
            resources.ApplyResources(this.label27, "label27");
            this.label27.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label27.Name = "label27";
            this.m_ToolTipForWarning.SetToolTip(this.label27, resources.GetString("label27.ToolTip"));
            // 
            // m_DuplexerDryComboBox
            // 
            this.m_DuplexerDryComboBox.AccessibleDescription = null;
            this.m_DuplexerDryComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_DuplexerDryComboBox, "m_DuplexerDryComboBox");
            this.m_DuplexerDryComboBox.BackgroundImage = null;
            this.m_DuplexerDryComboBox.MaxDropDownItems = 8;
            this.m_DuplexerDryComboBox.Name = "m_DuplexerDryComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_DuplexerDryComboBox, resources.GetString("m_DuplexerDryComboBox.ToolTip"));
            this.m_DuplexerDryComboBox.UseVisualStyleBackColor = false;
            // 
            // m_LanguagePanel
            // 
            this.m_LanguagePanel.AccessibleDescription = null;
            this.m_LanguagePanel.AccessibleName = null;
            resources.ApplyResources(this.m_LanguagePanel, "m_LanguagePanel");
            this.m_LanguagePanel.BackgroundImage = null;
            this.m_LanguagePanel.Controls.Add(this.m_LanguageComboBox);
            this.m_LanguagePanel.Controls.Add(this.label1);
            this.m_LanguagePanel.Font = null;
            this.m_LanguagePanel.Name = "m_LanguagePanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_LanguagePanel, resources.GetString("m_LanguagePanel.ToolTip"));
            // 
            // m_LanguageComboBox
            // 
            this.m_LanguageComboBox.AccessibleDescription = null;
            this.m_LanguageComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_LanguageComboBox, "m_LanguageComboBox");
            this.m_LanguageComboBox.BackgroundImage = null;
            this.m_LanguageComboBox.MaxDropDownItems = 8;
            this.m_LanguageComboBox.Name = "m_LanguageComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_LanguageComboBox, resources.GetString("m_LanguageComboBox.ToolTip"));
            this.m_LanguageComboBox.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label1.Name = "label1";
            this.m_ToolTipForWarning.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // m_GeneralPrinterAudioPanel
            // 
            this.m_GeneralPrinterAudioPanel.AccessibleDescription = null;
            this.m_GeneralPrinterAudioPanel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralPrinterAudioPanel, "m_GeneralPrinterAudioPanel");
            this.m_GeneralPrinterAudioPanel.BackgroundImage = null;
            this.m_GeneralPrinterAudioPanel.Controls.Add(this.m_AudioFeedbackCheckBox);
            this.m_GeneralPrinterAudioPanel.Font = null;
            this.m_GeneralPrinterAudioPanel.Name = "m_GeneralPrinterAudioPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralPrinterAudioPanel, resources.GetString("m_GeneralPrinterAudioPanel.ToolTip"));
            // 
            // m_AudioFeedbackCheckBox
            // 
            this.m_AudioFeedbackCheckBox.AccessibleDescription = null;
            this.m_AudioFeedbackCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_AudioFeedbackCheckBox, "m_AudioFeedbackCheckBox");
            this.m_AudioFeedbackCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_AudioFeedbackCheckBox.BackgroundImage = null;
            this.m_AudioFeedbackCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_AudioFeedbackCheckBox.Name = "m_AudioFeedbackCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_AudioFeedbackCheckBox, resources.GetString("m_AudioFeedbackCheckBox.ToolTip"));
            this.m_AudioFeedbackCheckBox.UseVisualStyleBackColor = false;
            this.m_AudioFeedbackCheckBox.CheckedChanged += new System.EventHandler(this.GeneralControlHasChanged);
            // 
            // m_GeneralPrinterDatePanel
            // 
            this.m_GeneralPrinterDatePanel.AccessibleDescription = null;
            this.m_GeneralPrinterDatePanel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralPrinterDatePanel, "m_GeneralPrinterDatePanel");
            this.m_GeneralPrinterDatePanel.BackgroundImage = null;
            this.m_GeneralPrinterDatePanel.Controls.Add(this.m_GeneralPrinterDateLabel);
            this.m_GeneralPrinterDatePanel.Controls.Add(this.m_GeneralSynchroLabel);
            this.m_GeneralPrinterDatePanel.Controls.Add(this.m_GeneralSecondLine);
            this.m_GeneralPrinterDatePanel.Controls.Add(this.m_GeneralSynchButton);
            this.m_GeneralPrinterDatePanel.Font = null;
            this.m_GeneralPrinterDatePanel.Name = "m_GeneralPrinterDatePanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralPrinterDatePanel, resources.GetString("m_GeneralPrinterDatePanel.ToolTip"));
            // 
            // m_GeneralPrinterDateLabel
            // 
            this.m_GeneralPrinterDateLabel.AccessibleDescription = null;
            this.m_GeneralPrinterDateLabel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralPrinterDateLabel, "m_GeneralPrinterDateLabel");
            this.m_GeneralPrinterDateLabel.Font = null;
            this.m_GeneralPrinterDateLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GeneralPrinterDateLabel.Name = "m_GeneralPrinterDateLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralPrinterDateLabel, resources.GetString("m_GeneralPrinterDateLabel.ToolTip"));
            // 
            // m_GeneralSynchroLabel
            // 
            this.m_GeneralSynchroLabel.AccessibleDescription = null;
            this.m_GeneralSynchroLabel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralSynchroLabel, "m_GeneralSynchroLabel");
            this.m_GeneralSynchroLabel.Font = null;
            this.m_GeneralSynchroLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_GeneralSynchroLabel.Name = "m_GeneralSynchroLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralSynchroLabel, resources.GetString("m_GeneralSynchroLabel.ToolTip"));
            // 
            // m_GeneralSecondLine
            // 
            this.m_GeneralSecondLine.AccessibleDescription = null;
            this.m_GeneralSecondLine.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralSecondLine, "m_GeneralSecondLine");
            this.m_GeneralSecondLine.BackgroundImage = null;
            this.m_GeneralSecondLine.Font = null;
            this.m_GeneralSecondLine.Image = global::Essentials.Package.Properties.Resources.FooterLine;
            this.m_GeneralSecondLine.ImageLocation = null;
            this.m_GeneralSecondLine.Name = "m_GeneralSecondLine";
            this.m_GeneralSecondLine.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralSecondLine, resources.GetString("m_GeneralSecondLine.ToolTip"));
            // 
            // m_GeneralSynchButton
            // 
            this.m_GeneralSynchButton.AccessibleDescription = null;
            this.m_GeneralSynchButton.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralSynchButton, "m_GeneralSynchButton");
            this.m_GeneralSynchButton.BackgroundImage = null;
            this.m_GeneralSynchButton.Name = "m_GeneralSynchButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralSynchButton, resources.GetString("m_GeneralSynchButton.ToolTip"));
            this.m_GeneralSynchButton.UseVisualStyleBackColor = true;
            this.m_GeneralSynchButton.Click += new System.EventHandler(this.m_GeneralSynchButton_Click);
            // 
            // m_PowerSavePanel
            // 
            this.m_PowerSavePanel.AccessibleDescription = null;
            this.m_PowerSavePanel.AccessibleName = null;
            resources.ApplyResources(this.m_PowerSavePanel, "m_PowerSavePanel");
            this.m_PowerSavePanel.BackgroundImage = null;
            this.m_PowerSavePanel.Controls.Add(this.m_StandbyPanel);
            this.m_PowerSavePanel.Controls.Add(this.m_GeneralPowerSaveLabel);
            this.m_PowerSavePanel.Font = null;
            this.m_PowerSavePanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PowerSavePanel.Name = "m_PowerSavePanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_PowerSavePanel, resources.GetString("m_PowerSavePanel.ToolTip"));
            // 
            // m_StandbyPanel
            // 
            this.m_StandbyPanel.AccessibleDescription = null;
            this.m_StandbyPanel.AccessibleName = null;
            resources.ApplyResources(this.m_StandbyPanel, "m_StandbyPanel");
            this.m_StandbyPanel.BackgroundImage = null;
            this.m_StandbyPanel.Controls.Add(this.m_StandbyUpDown);
            this.m_StandbyPanel.Controls.Add(this.m_GeneralStandbyLabel);
            this.m_StandbyPanel.Controls.Add(this.m_labelGeneralStandbyMinutes);
            this.m_StandbyPanel.Font = null;
            this.m_StandbyPanel.Name = "m_StandbyPanel";
            this.m_ToolTipForWarning.SetToolTip(this.m_StandbyPanel, resources.GetString("m_StandbyPanel.ToolTip"));
            // 
            // m_StandbyUpDown
            // 
            this.m_StandbyUpDown.AccessibleDescription = null;
            this.m_StandbyUpDown.AccessibleName = null;
            resources.ApplyResources(this.m_StandbyUpDown, "m_StandbyUpDown");
            this.m_StandbyUpDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_StandbyUpDown.BackgroundImage = null;
            this.m_StandbyUpDown.DecrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_StandbyUpDown.DownButtonRectangle = new System.Drawing.Rectangle(39, 10, 17, 8);
            this.m_StandbyUpDown.Font = null;
            this.m_StandbyUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(132)))));
            this.m_StandbyUpDown.IncrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_StandbyUpDown.MaxValue = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.m_StandbyUpDown.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_StandbyUpDown.Name = "m_StandbyUpDown";
            this.m_StandbyUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_ToolTipForWarning.SetToolTip(this.m_StandbyUpDown, resources.GetString("m_StandbyUpDown.ToolTip"));
            this.m_StandbyUpDown.UpButtonRectangle = new System.Drawing.Rectangle(39, 0, 17, 9);
            this.m_StandbyUpDown.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.m_StandbyUpDown.ValueChanged += new System.EventHandler(this.m_StandbyUpDownHasChange);
            // 
            // m_GeneralStandbyLabel
            // 
            this.m_GeneralStandbyLabel.AccessibleDescription = null;
            this.m_GeneralStandbyLabel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralStandbyLabel, "m_GeneralStandbyLabel");
            this.m_GeneralStandbyLabel.Name = "m_GeneralStandbyLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralStandbyLabel, resources.GetString("m_GeneralStandbyLabel.ToolTip"));
            // 
            // m_labelGeneralStandbyMinutes
            // 
            this.m_labelGeneralStandbyMinutes.AccessibleDescription = null;
            this.m_labelGeneralStandbyMinutes.AccessibleName = null;
            resources.ApplyResources(this.m_labelGeneralStandbyMinutes, "m_labelGeneralStandbyMinutes");
            this.m_labelGeneralStandbyMinutes.Name = "m_labelGeneralStandbyMinutes";
            this.m_ToolTipForWarning.SetToolTip(this.m_labelGeneralStandbyMinutes, resources.GetString("m_labelGeneralStandbyMinutes.ToolTip"));
            // 
            // m_GeneralPowerSaveLabel
            // 
            this.m_GeneralPowerSaveLabel.AccessibleDescription = null;
            this.m_GeneralPowerSaveLabel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralPowerSaveLabel, "m_GeneralPowerSaveLabel");
            this.m_GeneralPowerSaveLabel.Name = "m_GeneralPowerSaveLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralPowerSaveLabel, resources.GetString("m_GeneralPowerSaveLabel.ToolTip"));
            // 
            // m_GeneralTabPage4NewModel
            // 
            this.m_GeneralTabPage4NewModel.AccessibleDescription = null;
            this.m_GeneralTabPage4NewModel.AccessibleName = null;
            resources.ApplyResources(this.m_GeneralTabPage4NewModel, "m_GeneralTabPage4NewModel");
            this.m_GeneralTabPage4NewModel.BackColor = System.Drawing.Color.Transparent;
            this.m_GeneralTabPage4NewModel.BackgroundImage = null;
            this.m_GeneralTabPage4NewModel.Controls.Add(this.m_General2SynchroLabel);
            this.m_GeneralTabPage4NewModel.Controls.Add(this.m_Gernal2SynchronizeButton);
            this.m_GeneralTabPage4NewModel.Controls.Add(this.m_Gernal2PrinterDateLabel);
            this.m_GeneralTabPage4NewModel.Controls.Add(this.pictureBox1);
            this.m_GeneralTabPage4NewModel.Controls.Add(this.m_General2NameTextBox);
            this.m_GeneralTabPage4NewModel.Controls.Add(this.m_General2NameLabel);
            this.m_GeneralTabPage4NewModel.Controls.Add(this.m_General2PrinterNameLabel);
            this.m_GeneralTabPage4NewModel.Font = null;
            this.m_GeneralTabPage4NewModel.Image = null;
            this.m_GeneralTabPage4NewModel.Name = "m_GeneralTabPage4NewModel";
            this.m_GeneralTabPage4NewModel.SequenceId = 1;
            this.m_ToolTipForWarning.SetToolTip(this.m_GeneralTabPage4NewModel, resources.GetString("m_GeneralTabPage4NewModel.ToolTip"));
            this.m_GeneralTabPage4NewModel.ToolTipText = null;
            // 
            // m_General2SynchroLabel
            // 
            this.m_General2SynchroLabel.AccessibleDescription = null;
            this.m_General2SynchroLabel.AccessibleName = null;
            resources.ApplyResources(this.m_General2SynchroLabel, "m_General2SynchroLabel");
            this.m_General2SynchroLabel.Font = null;
            this.m_General2SynchroLabel.Name = "m_General2SynchroLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_General2SynchroLabel, resources.GetString("m_General2SynchroLabel.ToolTip"));
            // 
            // m_Gernal2SynchronizeButton
            // 
            this.m_Gernal2SynchronizeButton.AccessibleDescription = null;
            this.m_Gernal2SynchronizeButton.AccessibleName = null;
            resources.ApplyResources(this.m_Gernal2SynchronizeButton, "m_Gernal2SynchronizeButton");
            this.m_Gernal2SynchronizeButton.BackgroundImage = null;
            this.m_Gernal2SynchronizeButton.Name = "m_Gernal2SynchronizeButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_Gernal2SynchronizeButton, resources.GetString("m_Gernal2SynchronizeButton.ToolTip"));
            this.m_Gernal2SynchronizeButton.UseVisualStyleBackColor = true;
            this.m_Gernal2SynchronizeButton.Click += new System.EventHandler(this.m_SynchronizeButton_Click);
            // 
            // m_Gernal2PrinterDateLabel
            // 
            this.m_Gernal2PrinterDateLabel.AccessibleDescription = null;
            this.m_Gernal2PrinterDateLabel.AccessibleName = null;
            resources.ApplyResources(this.m_Gernal2PrinterDateLabel, "m_Gernal2PrinterDateLabel");
            this.m_Gernal2PrinterDateLabel.Font = null;
            this.m_Gernal2PrinterDateLabel.Name = "m_Gernal2PrinterDateLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_Gernal2PrinterDateLabel, resources.GetString("m_Gernal2PrinterDateLabel.ToolTip"));
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = global::Essentials.Package.Properties.Resources.FooterLine;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // m_General2NameTextBox
            // 
            this.m_General2NameTextBox.AccessibleDescription = null;
            this.m_General2NameTextBox.AccessibleName = null;
            this.m_General2NameTextBox.AllowedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_General2NameTextBox.AllowedCharacters")));
            resources.ApplyResources(this.m_General2NameTextBox, "m_General2NameTextBox");
            this.m_General2NameTextBox.BackColor = System.Drawing.Color.Transparent;
            this.m_General2NameTextBox.BackgroundImage = null;
            this.m_General2NameTextBox.BeepIfMaximumLengthExceeded = true;
            this.m_General2NameTextBox.CharactersToUse = CommonControls.TextBox.CharacterSet.Custom;
            this.m_General2NameTextBox.MaxLength = 63;
            this.m_General2NameTextBox.Name = "m_General2NameTextBox";
            this.m_General2NameTextBox.PasswordChar = '\0';
            this.m_General2NameTextBox.ReadOnly = false;
            this.m_General2NameTextBox.RestrictedCharacters = ((System.Collections.Generic.List<char>)(resources.GetObject("m_General2NameTextBox.RestrictedCharacters")));
            this.m_ToolTipForWarning.SetToolTip(this.m_General2NameTextBox, resources.GetString("m_General2NameTextBox.ToolTip"));
            this.m_General2NameTextBox.UseSystemPasswordChar = false;
            this.m_General2NameTextBox.TextChanged += new System.EventHandler(this.m_General2NameTextBox_TextChanged);
            // 
            // m_General2NameLabel
            // 
            this.m_General2NameLabel.AccessibleDescription = null;
            this.m_General2NameLabel.AccessibleName = null;
            resources.ApplyResources(this.m_General2NameLabel, "m_General2NameLabel");
            this.m_General2NameLabel.Font = null;
            this.m_General2NameLabel.Name = "m_General2NameLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_General2NameLabel, resources.GetString("m_General2NameLabel.ToolTip"));
            // 
            // m_General2PrinterNameLabel
            // 
            this.m_General2PrinterNameLabel.AccessibleDescription = null;
            this.m_General2PrinterNameLabel.AccessibleName = null;
            resources.ApplyResources(this.m_General2PrinterNameLabel, "m_General2PrinterNameLabel");
            this.m_General2PrinterNameLabel.Font = null;
            this.m_General2PrinterNameLabel.Name = "m_General2PrinterNameLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_General2PrinterNameLabel, resources.GetString("m_General2PrinterNameLabel.ToolTip"));
            // 
            // m_PrintingTabPage
            // 
            this.m_PrintingTabPage.AccessibleDescription = null;
            this.m_PrintingTabPage.AccessibleName = null;
            resources.ApplyResources(this.m_PrintingTabPage, "m_PrintingTabPage");
            this.m_PrintingTabPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.m_PrintingTabPage.BackgroundImage = null;
            this.m_PrintingTabPage.Controls.Add(this.m_LinePrintAdvance);
            this.m_PrintingTabPage.Controls.Add(this.label11);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintQuantityUpDown);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintAdvancedLabel);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintQualityPictureBox);
            this.m_PrintingTabPage.Controls.Add(this.panel1);
            this.m_PrintingTabPage.Controls.Add(this.m_LayoutComboBox);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintQuantityLabel);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintLayoutLabel);
            this.m_PrintingTabPage.Controls.Add(this.label48);
            this.m_PrintingTabPage.Controls.Add(this.label7);
            this.m_PrintingTabPage.Controls.Add(this.label17);
            this.m_PrintingTabPage.Controls.Add(this.m_AutoSceneBalanceCheckBox);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintPromptOptionsCheckBox);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintDateCheckBox);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintOptionsLabel);
            this.m_PrintingTabPage.Controls.Add(this.label29);
            this.m_PrintingTabPage.Controls.Add(this.m_PrintGrayscaleCheckBox);
            this.m_PrintingTabPage.Font = null;
            this.m_PrintingTabPage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintingTabPage.Image = null;
            this.m_PrintingTabPage.Name = "m_PrintingTabPage";
            this.m_PrintingTabPage.SequenceId = 2;
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintingTabPage, resources.GetString("m_PrintingTabPage.ToolTip"));
            this.m_PrintingTabPage.ToolTipText = null;
            // 
            // m_LinePrintAdvance
            // 
            this.m_LinePrintAdvance.AccessibleDescription = null;
            this.m_LinePrintAdvance.AccessibleName = null;
            resources.ApplyResources(this.m_LinePrintAdvance, "m_LinePrintAdvance");
            this.m_LinePrintAdvance.BackgroundImage = null;
            this.m_LinePrintAdvance.Font = null;
            this.m_LinePrintAdvance.Image = global::Essentials.Package.Properties.Resources.FooterLine;
            this.m_LinePrintAdvance.ImageLocation = null;
            this.m_LinePrintAdvance.Name = "m_LinePrintAdvance";
            this.m_LinePrintAdvance.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_LinePrintAdvance, resources.GetString("m_LinePrintAdvance.ToolTip"));
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackgroundImage = null;
            this.label11.Font = null;
            this.label11.Image = global::Essentials.Package.Properties.Resources.FooterLine;
            this.label11.ImageLocation = null;
            this.label11.Name = "label11";
            this.label11.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // m_PrintQuantityUpDown
            // 
            this.m_PrintQuantityUpDown.AccessibleDescription = null;
            this.m_PrintQuantityUpDown.AccessibleName = null;
            resources.ApplyResources(this.m_PrintQuantityUpDown, "m_PrintQuantityUpDown");
            this.m_PrintQuantityUpDown.BackgroundImage = null;
            this.m_PrintQuantityUpDown.DecrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_PrintQuantityUpDown.DownButtonRectangle = new System.Drawing.Rectangle(33, 10, 17, 8);
            this.m_PrintQuantityUpDown.Font = null;
            this.m_PrintQuantityUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(132)))));
            this.m_PrintQuantityUpDown.IncrementAmount = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_PrintQuantityUpDown.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.m_PrintQuantityUpDown.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_PrintQuantityUpDown.Name = "m_PrintQuantityUpDown";
            this.m_PrintQuantityUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintQuantityUpDown, resources.GetString("m_PrintQuantityUpDown.ToolTip"));
            this.m_PrintQuantityUpDown.UpButtonRectangle = new System.Drawing.Rectangle(33, 0, 17, 9);
            this.m_PrintQuantityUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.m_PrintQuantityUpDown.ValueChanged += new System.EventHandler(this.m_PrintQuantityUpDownHasChange);
            // 
            // m_PrintAdvancedLabel
            // 
            this.m_PrintAdvancedLabel.AccessibleDescription = null;
            this.m_PrintAdvancedLabel.AccessibleName = null;
            resources.ApplyResources(this.m_PrintAdvancedLabel, "m_PrintAdvancedLabel");
            this.m_PrintAdvancedLabel.Name = "m_PrintAdvancedLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintAdvancedLabel, resources.GetString("m_PrintAdvancedLabel.ToolTip"));
            // 
            // m_PrintQualityPictureBox
            // 
            this.m_PrintQualityPictureBox.AccessibleDescription = null;
            this.m_PrintQualityPictureBox.AccessibleName = null;
            resources.ApplyResources(this.m_PrintQualityPictureBox, "m_PrintQualityPictureBox");
            this.m_PrintQualityPictureBox.BackgroundImage = null;
            this.m_PrintQualityPictureBox.Font = null;
            this.m_PrintQualityPictureBox.Image = global::Essentials.Package.Properties.Resources.DocumentNormal;
            this.m_PrintQualityPictureBox.ImageLocation = null;
            this.m_PrintQualityPictureBox.InitialImage = global::Essentials.Package.Properties.Resources.DocumentNormal;
            this.m_PrintQualityPictureBox.Name = "m_PrintQualityPictureBox";
            this.m_PrintQualityPictureBox.TabStop = false;
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintQualityPictureBox, resources.GetString("m_PrintQualityPictureBox.ToolTip"));
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.m_PrintBestRadioButton);
            this.panel1.Controls.Add(this.m_PrintNomalRadioButton);
            this.panel1.Controls.Add(this.m_PrintDraftRadioButton);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            this.m_ToolTipForWarning.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // m_PrintBestRadioButton
            // 
            this.m_PrintBestRadioButton.AccessibleDescription = null;
            this.m_PrintBestRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_PrintBestRadioButton, "m_PrintBestRadioButton");
            this.m_PrintBestRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintBestRadioButton.BackgroundImage = null;
            this.m_PrintBestRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintBestRadioButton.Name = "m_PrintBestRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintBestRadioButton, resources.GetString("m_PrintBestRadioButton.ToolTip"));
            this.m_PrintBestRadioButton.UseVisualStyleBackColor = true;
            this.m_PrintBestRadioButton.CheckedChanged += new System.EventHandler(this.m_PrintRadioButton_CheckedChanged);
            // 
            // m_PrintNomalRadioButton
            // 
            this.m_PrintNomalRadioButton.AccessibleDescription = null;
            this.m_PrintNomalRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_PrintNomalRadioButton, "m_PrintNomalRadioButton");
            this.m_PrintNomalRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintNomalRadioButton.BackgroundImage = null;
            this.m_PrintNomalRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintNomalRadioButton.Name = "m_PrintNomalRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintNomalRadioButton, resources.GetString("m_PrintNomalRadioButton.ToolTip"));
            this.m_PrintNomalRadioButton.UseVisualStyleBackColor = true;
            this.m_PrintNomalRadioButton.CheckedChanged += new System.EventHandler(this.m_PrintRadioButton_CheckedChanged);
            // 
            // m_PrintDraftRadioButton
            // 
            this.m_PrintDraftRadioButton.AccessibleDescription = null;
            this.m_PrintDraftRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_PrintDraftRadioButton, "m_PrintDraftRadioButton");
            this.m_PrintDraftRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintDraftRadioButton.BackgroundImage = null;
            this.m_PrintDraftRadioButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintDraftRadioButton.Name = "m_PrintDraftRadioButton";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintDraftRadioButton, resources.GetString("m_PrintDraftRadioButton.ToolTip"));
            this.m_PrintDraftRadioButton.UseVisualStyleBackColor = true;
            this.m_PrintDraftRadioButton.CheckedChanged += new System.EventHandler(this.m_PrintRadioButton_CheckedChanged);
            // 
            // m_LayoutComboBox
            // 
            this.m_LayoutComboBox.AccessibleDescription = null;
            this.m_LayoutComboBox.AccessibleName = null;
            resources.ApplyResources(this.m_LayoutComboBox, "m_LayoutComboBox");
            this.m_LayoutComboBox.BackgroundImage = null;
            this.m_LayoutComboBox.MaxDropDownItems = 8;
            this.m_LayoutComboBox.Name = "m_LayoutComboBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_LayoutComboBox, resources.GetString("m_LayoutComboBox.ToolTip"));
            this.m_LayoutComboBox.UseVisualStyleBackColor = false;
            // 
            // m_PrintQuantityLabel
            // 
            this.m_PrintQuantityLabel.AccessibleDescription = null;
            this.m_PrintQuantityLabel.AccessibleName = null;
            resources.ApplyResources(this.m_PrintQuantityLabel, "m_PrintQuantityLabel");
            this.m_PrintQuantityLabel.Name = "m_PrintQuantityLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintQuantityLabel, resources.GetString("m_PrintQuantityLabel.ToolTip"));
            // 
            // m_PrintLayoutLabel
            // 
            this.m_PrintLayoutLabel.AccessibleDescription = null;
            this.m_PrintLayoutLabel.AccessibleName = null;
            resources.ApplyResources(this.m_PrintLayoutLabel, "m_PrintLayoutLabel");
            this.m_PrintLayoutLabel.Name = "m_PrintLayoutLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintLayoutLabel, resources.GetString("m_PrintLayoutLabel.ToolTip"));
            // 
            // label48
            // 
            this.label48.AccessibleDescription = null;
            this.label48.AccessibleName = null;
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            this.m_ToolTipForWarning.SetToolTip(this.label48, resources.GetString("label48.ToolTip"));
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.m_ToolTipForWarning.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // label17
            // 
            this.label17.AccessibleDescription = null;
            this.label17.AccessibleName = null;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.m_ToolTipForWarning.SetToolTip(this.label17, resources.GetString("label17.ToolTip"));
            // 
            // m_AutoSceneBalanceCheckBox
            // 
            this.m_AutoSceneBalanceCheckBox.AccessibleDescription = null;
            this.m_AutoSceneBalanceCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_AutoSceneBalanceCheckBox, "m_AutoSceneBalanceCheckBox");
            this.m_AutoSceneBalanceCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_AutoSceneBalanceCheckBox.BackgroundImage = null;
            this.m_AutoSceneBalanceCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_AutoSceneBalanceCheckBox.Name = "m_AutoSceneBalanceCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_AutoSceneBalanceCheckBox, resources.GetString("m_AutoSceneBalanceCheckBox.ToolTip"));
            this.m_AutoSceneBalanceCheckBox.UseVisualStyleBackColor = false;
            this.m_AutoSceneBalanceCheckBox.CheckedChanged += new System.EventHandler(this.PrintingControlHasChanged);
            // 
            // m_PrintPromptOptionsCheckBox
            // 
            this.m_PrintPromptOptionsCheckBox.AccessibleDescription = null;
            this.m_PrintPromptOptionsCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_PrintPromptOptionsCheckBox, "m_PrintPromptOptionsCheckBox");
            this.m_PrintPromptOptionsCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintPromptOptionsCheckBox.BackgroundImage = null;
            this.m_PrintPromptOptionsCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintPromptOptionsCheckBox.Name = "m_PrintPromptOptionsCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintPromptOptionsCheckBox, resources.GetString("m_PrintPromptOptionsCheckBox.ToolTip"));
            this.m_PrintPromptOptionsCheckBox.UseVisualStyleBackColor = false;
            this.m_PrintPromptOptionsCheckBox.CheckedChanged += new System.EventHandler(this.PrintingControlHasChanged);
            // 
            // m_PrintDateCheckBox
            // 
            this.m_PrintDateCheckBox.AccessibleDescription = null;
            this.m_PrintDateCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_PrintDateCheckBox, "m_PrintDateCheckBox");
            this.m_PrintDateCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintDateCheckBox.BackgroundImage = null;
            this.m_PrintDateCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintDateCheckBox.Name = "m_PrintDateCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintDateCheckBox, resources.GetString("m_PrintDateCheckBox.ToolTip"));
            this.m_PrintDateCheckBox.UseVisualStyleBackColor = false;
            this.m_PrintDateCheckBox.CheckedChanged += new System.EventHandler(this.PrintingControlHasChanged);
            // 
            // m_PrintOptionsLabel
            // 
            this.m_PrintOptionsLabel.AccessibleDescription = null;
            this.m_PrintOptionsLabel.AccessibleName = null;
            resources.ApplyResources(this.m_PrintOptionsLabel, "m_PrintOptionsLabel");
            this.m_PrintOptionsLabel.Name = "m_PrintOptionsLabel";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintOptionsLabel, resources.GetString("m_PrintOptionsLabel.ToolTip"));
            // 
            // label29
            // 
            this.label29.AccessibleDescription = null;
            this.label29.AccessibleName = null;
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            this.m_ToolTipForWarning.SetToolTip(this.label29, resources.GetString("label29.ToolTip"));
            // 
            // m_PrintGrayscaleCheckBox
            // 
            this.m_PrintGrayscaleCheckBox.AccessibleDescription = null;
            this.m_PrintGrayscaleCheckBox.AccessibleName = null;
            resources.ApplyResources(this.m_PrintGrayscaleCheckBox, "m_PrintGrayscaleCheckBox");
            this.m_PrintGrayscaleCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_PrintGrayscaleCheckBox.BackgroundImage = null;
            this.m_PrintGrayscaleCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrintGrayscaleCheckBox.Name = "m_PrintGrayscaleCheckBox";
            this.m_ToolTipForWarning.SetToolTip(this.m_PrintGrayscaleCheckBox, resources.GetString("m_PrintGrayscaleCheckBox.ToolTip"));
            this.m_PrintGrayscaleCheckBox.UseVisualStyleBackColor = false;
            this.m_PrintGrayscaleCheckBox.CheckedChanged += new System.EventHandler(this.PrintingControlHasChanged);
            // 
            // PrinterSettingsForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.m_AiOPrinterTabControl);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.Name = "PrinterSettingsForm";
            this.m_ToolTipForWarning.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PrinterSettingsForm_HelpRequested);
            this.m_AiOPrinterTabControl.ResumeLayout(false);
            this.m_CopyingTabPage.ResumeLayout(false);
            this.m_CopyingTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PrintingAdvancedLine)).EndInit();
            this.m_BrightnessPanel.ResumeLayout(false);
            this.m_BrightnessPanel.PerformLayout();
            this.m_CopyOptionsPanel.ResumeLayout(false);
            this.m_CopyOptionsPanel.PerformLayout();
            this.m_CopyOuputQualityPanel.ResumeLayout(false);
            this.m_CopyOuputQualityPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CopyQualityPictureBox)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.m_GeneralTabPage.ResumeLayout(false);
            this.m_GeneralTableLayoutPanel.ResumeLayout(false);
            this.m_GeneralTableLayoutPanel.PerformLayout();
            this.m_GeneralPrinterTablePanel.ResumeLayout(false);
            this.m_GeneralPrinterTablePanel.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GeneralFirstLine)).EndInit();
            this.panel5.ResumeLayout(false);
            this.m_NamePanel.ResumeLayout(false);
            this.m_NamePanel.PerformLayout();
            this.m_DuplexerPanel.ResumeLayout(false);
            this.m_DuplexerPanel.PerformLayout();
            this.m_LanguagePanel.ResumeLayout(false);
            this.m_LanguagePanel.PerformLayout();
            this.m_GeneralPrinterAudioPanel.ResumeLayout(false);
            this.m_GeneralPrinterAudioPanel.PerformLayout();
            this.m_GeneralPrinterDatePanel.ResumeLayout(false);
            this.m_GeneralPrinterDatePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GeneralSecondLine)).EndInit();
            this.m_PowerSavePanel.ResumeLayout(false);
            this.m_PowerSavePanel.PerformLayout();
            this.m_StandbyPanel.ResumeLayout(false);
            this.m_StandbyPanel.PerformLayout();
            this.m_GeneralTabPage4NewModel.ResumeLayout(false);
            this.m_GeneralTabPage4NewModel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.m_PrintingTabPage.ResumeLayout(false);
            this.m_PrintingTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_LinePrintAdvance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PrintQualityPictureBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private CommonControls.TabControlPanel m_AiOPrinterTabControl;
        private CommonControls.TabPages m_GeneralTabPage;
        private CommonControls.TabPages m_PrintingTabPage;
        private CommonControls.TabPages m_CopyingTabPage;
        private CommonControls.TabPages m_GeneralTabPage4NewModel;
        private System.Windows.Forms.Label m_GenarlPrinterLabel;
        private CommonControls.CheckBox.CustomCheckBox m_AudioFeedbackCheckBox;
        private CommonControls.ComboBox.CustomComboBox m_LayoutComboBox;
        private System.Windows.Forms.Label m_PrintQuantityLabel;
        private System.Windows.Forms.Label m_PrintLayoutLabel;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label17;
        private CommonControls.CheckBox.CustomCheckBox m_AutoSceneBalanceCheckBox;
        private CommonControls.CheckBox.CustomCheckBox m_PrintPromptOptionsCheckBox;
        private CommonControls.CheckBox.CustomCheckBox m_PrintGrayscaleCheckBox;
        private CommonControls.CheckBox.CustomCheckBox m_PrintDateCheckBox;
        private System.Windows.Forms.Label m_PrintAdvancedLabel;
        private System.Windows.Forms.Label m_PrintOptionsLabel;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Panel m_BrightnessPanel;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Panel m_CopyOptionsPanel;
        private CommonControls.CheckBox.CustomCheckBox m_CopyGrayscaleCheckBox;
        private System.Windows.Forms.Label m_SizeLayoutLabel;
        private CommonControls.ComboBox.CustomComboBox m_CopyOutputComboBox;
        private CommonControls.ComboBox.CustomComboBox m_CopySizeComboBox;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label m_labelCopyOutput;
        private System.Windows.Forms.Panel m_CopyOuputQualityPanel;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Panel m_PowerSavePanel;
        private System.Windows.Forms.Label m_GeneralPowerSaveLabel;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Panel m_DuplexerPanel;
        private System.Windows.Forms.Label label27;
        private CommonControls.ComboBox.CustomComboBox m_DuplexerDryComboBox;
        private System.Windows.Forms.Panel m_StandbyPanel;
        private System.Windows.Forms.Label m_GeneralStandbyLabel;
        private System.Windows.Forms.Label m_labelGeneralStandbyMinutes;
        private System.Windows.Forms.Label m_labelCopyOption;
        private System.Windows.Forms.Panel m_NamePanel;
        private CommonControls.TextBox.CustomTextBox m_NameTextBox;
        private System.Windows.Forms.Label m_GeneralNameLabel;
        private CommonControls.ComboBox.CustomComboBox m_LanguageComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_CopyBrightnessLabel;
        private System.Windows.Forms.Panel panel1;
        private CommonControls.RadioButton.CustomRadioButton m_PrintBestRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_PrintNomalRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_PrintDraftRadioButton;
        private System.Windows.Forms.Panel panel2;
        private CommonControls.RadioButton.CustomRadioButton m_CopyNormalRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_CopyBestRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_CopyDraftRadioButton;
        private System.Windows.Forms.PictureBox m_PrintQualityPictureBox;
        private System.Windows.Forms.PictureBox m_CopyQualityPictureBox;
        private System.Windows.Forms.ToolTip m_ToolTipForWarning;
        private CommonControls.Trackbar.HTrackbar m_CopyBrightnessTrackBar;
        private CommonControls.TextBox.CustomNumericUpDown m_StandbyUpDown;
        private CommonControls.TextBox.CustomNumericUpDown m_CopyQuantityUpDown;
        private CommonControls.TextBox.CustomNumericUpDown m_SizeUpDown;
        private CommonControls.TextBox.CustomNumericUpDown m_PrintQuantityUpDown;
        private System.Windows.Forms.PictureBox m_PrintingAdvancedLine;
        private System.Windows.Forms.PictureBox label11;
        private System.Windows.Forms.PictureBox m_LinePrintAdvance;
        private System.Windows.Forms.PictureBox m_GeneralFirstLine;
        private System.Windows.Forms.Label m_General2PrinterNameLabel;
        private CommonControls.TextBox.CustomTextBox m_General2NameTextBox;
        private System.Windows.Forms.Label m_General2NameLabel;
        private System.Windows.Forms.Label m_Gernal2PrinterDateLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label m_General2SynchroLabel;
        private CommonControls.Button.CustomButton m_Gernal2SynchronizeButton;
        private System.Windows.Forms.Label m_GeneralSynchroLabel;
        private CommonControls.Button.CustomButton m_GeneralSynchButton;
        private System.Windows.Forms.Label m_GeneralPrinterDateLabel;
        private System.Windows.Forms.PictureBox m_GeneralSecondLine;
        private System.Windows.Forms.Panel m_GeneralPrinterDatePanel;
        private System.Windows.Forms.TableLayoutPanel m_GeneralTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel m_GeneralPrinterTablePanel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel m_GeneralPrinterAudioPanel;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel m_LanguagePanel;
    }
}
