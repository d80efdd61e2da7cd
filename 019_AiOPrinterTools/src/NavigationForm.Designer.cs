namespace AiOPrinterTools
{
    partial class NavigationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.LinkLabel m_ConnectionStatusLink;
        private System.Windows.Forms.LinkLabel m_ChoosePrinterLink;
        private System.Windows.Forms.PictureBox m_BrandLine;
        private System.Windows.Forms.PictureBox m_BrandLineShadow;
        private System.Windows.Forms.FlowLayoutPanel m_FlowLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel m_SeparatFlowLayoutPanel;
        private System.Windows.Forms.PictureBox m_SeparatorPictureBox;
        private System.Windows.Forms.PictureBox m_ConnectPictureBox;
        private System.Windows.Forms.FlowLayoutPanel m_StatusFlowLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel m_ConnectStateFlowlayoutPanel;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationForm));
            this.m_ConnectionStatusLink = new System.Windows.Forms.LinkLabel();
            this.m_ChoosePrinterLink = new System.Windows.Forms.LinkLabel();
            this.m_BrandLine = new System.Windows.Forms.PictureBox();
            this.m_BrandLineShadow = new System.Windows.Forms.PictureBox();
            this.m_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_StatusFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_ConnectPictureBox = new System.Windows.Forms.PictureBox();
            this.m_SeparatorPictureBox = new System.Windows.Forms.PictureBox();
            this.m_SeparatFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_ConnectStateFlowlayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_BrandLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_BrandLineShadow)).BeginInit();
            this.m_StatusFlowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnectPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SeparatorPictureBox)).BeginInit();
            this.m_ConnectStateFlowlayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ConnectionStatusLink
            // 
            this.m_ConnectionStatusLink.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_ConnectionStatusLink, "m_ConnectionStatusLink");
            this.m_ConnectionStatusLink.BackColor = System.Drawing.Color.Transparent;
            this.m_ConnectionStatusLink.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectionStatusLink.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectionStatusLink.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.m_ConnectionStatusLink.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectionStatusLink.Name = "m_ConnectionStatusLink";
            this.m_ConnectionStatusLink.TabStop = true;
            this.m_ConnectionStatusLink.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ConnectionStatusLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_ConnectionStatusLink_LinkClicked);
            // 
            // m_ChoosePrinterLink
            // 
            this.m_ChoosePrinterLink.ActiveLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            resources.ApplyResources(this.m_ChoosePrinterLink, "m_ChoosePrinterLink");
            this.m_ChoosePrinterLink.AutoEllipsis = true;
            this.m_ChoosePrinterLink.BackColor = System.Drawing.Color.Transparent;
            this.m_ChoosePrinterLink.DisabledLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ChoosePrinterLink.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ChoosePrinterLink.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.m_ChoosePrinterLink.LinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ChoosePrinterLink.Name = "m_ChoosePrinterLink";
            this.m_ChoosePrinterLink.TabStop = true;
            this.m_ChoosePrinterLink.VisitedLinkColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_ChoosePrinterLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_ChoosePrinterLink_LinkClicked);
            // 
            // m_BrandLine
            // 
            resources.ApplyResources(this.m_BrandLine, "m_BrandLine");
            this.m_BrandLine.BackColor = System.Drawing.Color.FromArgb(77, 77, 77);
            this.m_BrandLine.InitialImage = null;
            this.m_BrandLine.Name = "m_BrandLine";
            this.m_BrandLine.TabStop = false;
            // 
            // m_BrandLineShadow
            // 
            resources.ApplyResources(this.m_BrandLineShadow, "m_BrandLineShadow");
            this.m_BrandLineShadow.Image = global::AiOPrinterTools.Properties.Resources.GrayLineShadow;
            this.m_BrandLineShadow.Name = "m_BrandLineShadow";
            this.m_BrandLineShadow.TabStop = false;
            // 
            // m_FlowLayoutPanel
            // 
            resources.ApplyResources(this.m_FlowLayoutPanel, "m_FlowLayoutPanel");
            this.m_FlowLayoutPanel.Name = "m_FlowLayoutPanel";
            // 
            // m_StatusFlowLayoutPanel
            // 
            resources.ApplyResources(this.m_StatusFlowLayoutPanel, "m_StatusFlowLayoutPanel");
            this.m_StatusFlowLayoutPanel.Controls.Add(this.m_ConnectPictureBox);
            this.m_StatusFlowLayoutPanel.Controls.Add(this.m_ConnectionStatusLink);
            this.m_StatusFlowLayoutPanel.Name = "m_StatusFlowLayoutPanel";
            // 
            // m_ConnectPictureBox
            // 
            this.m_ConnectPictureBox.Image = global::AiOPrinterTools.Properties.Resources.Connected;
            resources.ApplyResources(this.m_ConnectPictureBox, "m_ConnectPictureBox");
            this.m_ConnectPictureBox.Name = "m_ConnectPictureBox";
            this.m_ConnectPictureBox.TabStop = false;
            // 
            // m_SeparatorPictureBox
            // 
            resources.ApplyResources(this.m_SeparatorPictureBox, "m_SeparatorPictureBox");
            this.m_SeparatorPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorPictureBox.Image = global::AiOPrinterTools.Properties.Resources.FooterDivider;
            this.m_SeparatorPictureBox.InitialImage = null;
            this.m_SeparatorPictureBox.Name = "m_SeparatorPictureBox";
            this.m_SeparatorPictureBox.TabStop = false;
            // 
            // m_SeparatFlowLayoutPanel
            // 
            resources.ApplyResources(this.m_SeparatFlowLayoutPanel, "m_SeparatFlowLayoutPanel");
            this.m_SeparatFlowLayoutPanel.Name = "m_SeparatFlowLayoutPanel";
            // 
            // m_ConnectStateFlowlayoutPanel
            // 
            resources.ApplyResources(this.m_ConnectStateFlowlayoutPanel, "m_ConnectStateFlowlayoutPanel");
            this.m_ConnectStateFlowlayoutPanel.Controls.Add(this.m_StatusFlowLayoutPanel);
            this.m_ConnectStateFlowlayoutPanel.Controls.Add(this.m_SeparatorPictureBox);
            this.m_ConnectStateFlowlayoutPanel.Controls.Add(this.m_ChoosePrinterLink);
            this.m_ConnectStateFlowlayoutPanel.Name = "m_ConnectStateFlowlayoutPanel";
            // 
            // NavigationForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_ConnectStateFlowlayoutPanel);
            this.Controls.Add(this.m_SeparatFlowLayoutPanel);
            this.Controls.Add(this.m_BrandLineShadow);
            this.Controls.Add(this.m_BrandLine);
            this.Controls.Add(this.m_FlowLayoutPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "NavigationForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_BrandLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_BrandLineShadow)).EndInit();
            this.m_StatusFlowLayoutPanel.ResumeLayout(false);
            this.m_StatusFlowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ConnectPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SeparatorPictureBox)).EndInit();
            this.m_ConnectStateFlowlayoutPanel.ResumeLayout(false);
            this.m_ConnectStateFlowlayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
