namespace AiOPrinterTools
{
    partial class AboutForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.m_OKButton = new CommonControls.Button.CustomButton();
            this.m_PrinterToolsLabel = new System.Windows.Forms.Label();
            this.m_MainLabel = new System.Windows.Forms.LinkLabel();
            this.m_CopyrightLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_OKButton
            // 
            this.m_OKButton.ButtonStyle = CommonControls.Button.ButtonStyle.Primary;
            this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_OKButton, "m_OKButton");
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.UseVisualStyleBackColor = false;
            this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
            // 
            // m_PrinterToolsLabel
            // 
            resources.ApplyResources(this.m_PrinterToolsLabel, "m_PrinterToolsLabel");
            this.m_PrinterToolsLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_PrinterToolsLabel.ForeColor = System.Drawing.Color.White;
            this.m_PrinterToolsLabel.Name = "m_PrinterToolsLabel";
            this.m_PrinterToolsLabel.UseCompatibleTextRendering = true;
            // 
            // m_MainLabel
            // 
            this.m_MainLabel.ActiveLinkColor = System.Drawing.Color.Blue;
            this.m_MainLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_MainLabel.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
            this.m_MainLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_MainLabel.Name = "m_MainLabel";
            this.m_MainLabel.TabStop = true;
            this.m_MainLabel.UseCompatibleTextRendering = true;
            this.m_MainLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_MainLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_MainLabel_LinkClicked);
            // 
            // m_CopyrightLabel
            // 
            resources.ApplyResources(this.m_CopyrightLabel, "m_CopyrightLabel");
            this.m_CopyrightLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_CopyrightLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
            this.m_CopyrightLabel.Name = "m_CopyrightLabel";
            this.m_CopyrightLabel.UseCompatibleTextRendering = true;
            // 
            // AboutForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_PrinterToolsLabel);
            this.Controls.Add(this.m_CopyrightLabel);
            this.Controls.Add(this.m_MainLabel);
            this.Name = "AboutForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CommonControls.Button.CustomButton m_OKButton;
        private System.Windows.Forms.Label m_PrinterToolsLabel;
        private System.Windows.Forms.LinkLabel m_MainLabel;
        private System.Windows.Forms.Label m_CopyrightLabel;
    }
}
