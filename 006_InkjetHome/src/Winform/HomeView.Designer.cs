namespace Inkjet.Home.Winform {
    
    
    public partial class HomeView : global::System.Windows.Forms.UserControl {
        
        private global::System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(HomeView));
            this.m_HomeActionPanel = new global::System.Windows.Forms.FlowLayoutPanel();
            this.m_EditRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_VideoRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_3DPrintingRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_ScanDocumentRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_TemplateRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_HCToolsRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_PrinterToolsRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_OrderSupplyRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_CloudPrintingRadioButton = new CommonControls.RadioButton.CustomRadioButton();
            this.m_HomePictureBox = new global::System.Windows.Forms.PictureBox();
            this.m_TaskLabel = new global::System.Windows.Forms.Label();
            this.m_HomeActionPanel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.m_HomePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_HomeActionPanel
            // 
            resources.ApplyResources(this.m_HomeActionPanel, "m_HomeActionPanel");
            this.m_HomeActionPanel.Controls.Add(this.m_EditRadioButton);
            this.m_HomeActionPanel.Controls.Add(this.m_VideoRadioButton);
            this.m_HomeActionPanel.Controls.Add(this.m_3DPrintingRadioButton);
            this.m_HomeActionPanel.Controls.Add(this.m_ScanDocumentRadioButton);
            this.m_HomeActionPanel.Controls.Add(this.m_TemplateRadioButton);
            this.m_HomeActionPanel.Controls.Add(this.m_HCToolsRadioButton);
            this.m_HomeActionPanel.Controls.Add(this.m_PrinterToolsRadioButton);
            this.m_HomeActionPanel.Controls.Add(this.m_OrderSupplyRadioButton);
            this.m_HomeActionPanel.Controls.Add(this.m_CloudPrintingRadioButton);
            this.m_HomeActionPanel.Name = "m_HomeActionPanel";
            // 
            // m_EditRadioButton
            // 
            this.m_EditRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_EditRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_EditRadioButton.Checked = true;
            this.m_EditRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_EditRadioButton, "m_EditRadioButton");
            this.m_EditRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_EditRadioButton.MouseOverChecked = true;
            this.m_EditRadioButton.Name = "m_EditRadioButton";
            this.m_EditRadioButton.TabStop = true;
            this.m_EditRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_VideoRadioButton
            // 
            this.m_VideoRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_VideoRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_VideoRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_VideoRadioButton, "m_VideoRadioButton");
            this.m_VideoRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_VideoRadioButton.MouseOverChecked = true;
            this.m_VideoRadioButton.Name = "m_VideoRadioButton";
            this.m_VideoRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_3DPrintingRadioButton
            // 
            this.m_3DPrintingRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_3DPrintingRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_3DPrintingRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_3DPrintingRadioButton, "m_3DPrintingRadioButton");
            this.m_3DPrintingRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_3DPrintingRadioButton.MouseOverChecked = true;
            this.m_3DPrintingRadioButton.Name = "m_3DPrintingRadioButton";
            this.m_3DPrintingRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_ScanDocumentRadioButton
            // 
            this.m_ScanDocumentRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_ScanDocumentRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_ScanDocumentRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_ScanDocumentRadioButton, "m_ScanDocumentRadioButton");
            this.m_ScanDocumentRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_ScanDocumentRadioButton.MouseOverChecked = true;
            this.m_ScanDocumentRadioButton.Name = "m_ScanDocumentRadioButton";
            this.m_ScanDocumentRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_TemplateRadioButton
            // 
            this.m_TemplateRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_TemplateRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_TemplateRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_TemplateRadioButton, "m_TemplateRadioButton");
            this.m_TemplateRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_TemplateRadioButton.MouseOverChecked = true;
            this.m_TemplateRadioButton.Name = "m_TemplateRadioButton";
            this.m_TemplateRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_HCToolsRadioButton
            // 
            this.m_HCToolsRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_HCToolsRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_HCToolsRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_HCToolsRadioButton, "m_HCToolsRadioButton");
            this.m_HCToolsRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_HCToolsRadioButton.MouseOverChecked = true;
            this.m_HCToolsRadioButton.Name = "m_HCToolsRadioButton";
            this.m_HCToolsRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_PrinterToolsRadioButton
            // 
            this.m_PrinterToolsRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_PrinterToolsRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_PrinterToolsRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_PrinterToolsRadioButton, "m_PrinterToolsRadioButton");
            this.m_PrinterToolsRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_PrinterToolsRadioButton.MouseOverChecked = true;
            this.m_PrinterToolsRadioButton.Name = "m_PrinterToolsRadioButton";
            this.m_PrinterToolsRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_OrderSupplyRadioButton
            // 
            this.m_OrderSupplyRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_OrderSupplyRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_OrderSupplyRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_OrderSupplyRadioButton, "m_OrderSupplyRadioButton");
            this.m_OrderSupplyRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_OrderSupplyRadioButton.MouseOverChecked = true;
            this.m_OrderSupplyRadioButton.Name = "m_OrderSupplyRadioButton";
            this.m_OrderSupplyRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_CloudPrintingRadioButton
            // 
            this.m_CloudPrintingRadioButton.BackColor = global::System.Drawing.Color.Transparent;
            this.m_CloudPrintingRadioButton.ButtonStyle = CommonControls.RadioButton.RadioButtonStyle.LargeStyle;
            this.m_CloudPrintingRadioButton.Cursor = global::System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.m_CloudPrintingRadioButton, "m_CloudPrintingRadioButton");
            this.m_CloudPrintingRadioButton.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_CloudPrintingRadioButton.MouseOverChecked = true;
            this.m_CloudPrintingRadioButton.Name = "m_CloudPrintingRadioButton";
            this.m_CloudPrintingRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_HomePictureBox
            // 
            resources.ApplyResources(this.m_HomePictureBox, "m_HomePictureBox");
            this.m_HomePictureBox.Image = global::Inkjet.Home.Properties.Resources.HomePrintUp;
            this.m_HomePictureBox.Name = "m_HomePictureBox";
            this.m_HomePictureBox.TabStop = false;
            // 
            // m_TaskLabel
            // 
            resources.ApplyResources(this.m_TaskLabel, "m_TaskLabel");
            this.m_TaskLabel.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_TaskLabel.Name = "m_TaskLabel";
            // 
            // HomeView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = global::System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_TaskLabel);
            this.Controls.Add(this.m_HomeActionPanel);
            this.Controls.Add(this.m_HomePictureBox);
            this.Name = "HomeView";
            this.Load += new global::System.EventHandler(this.HomeView_Load);
            this.m_HomeActionPanel.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.m_HomePictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion


        private global::System.Windows.Forms.FlowLayoutPanel m_HomeActionPanel;
        private CommonControls.RadioButton.CustomRadioButton m_VideoRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_ScanDocumentRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_TemplateRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_HCToolsRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_PrinterToolsRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_OrderSupplyRadioButton;
        private global::System.Windows.Forms.PictureBox m_HomePictureBox;
        private CommonControls.RadioButton.CustomRadioButton m_EditRadioButton;
        private CommonControls.RadioButton.CustomRadioButton m_3DPrintingRadioButton;
        private global::System.Windows.Forms.Label m_TaskLabel;
        private CommonControls.RadioButton.CustomRadioButton m_CloudPrintingRadioButton;
    }
}
