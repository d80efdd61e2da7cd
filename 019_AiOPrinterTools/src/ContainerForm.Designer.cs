namespace AiOPrinterTools
{
    partial class ContainerForm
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
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContainerForm));
            this.m_RootPanel = new System.Windows.Forms.Panel();
            this.m_NavigationPanel = new Inkjet.Core.SinglePanel();
            this.m_WorkspacePanel = new Inkjet.Core.SinglePanel();
            this.m_HeadPanel = new Inkjet.Core.SinglePanel();
            this.m_RootPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_RootPanel
            // 
            this.m_RootPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_RootPanel.Controls.Add(this.m_NavigationPanel);
            this.m_RootPanel.Controls.Add(this.m_WorkspacePanel);
            this.m_RootPanel.Controls.Add(this.m_HeadPanel);
            resources.ApplyResources(this.m_RootPanel, "m_RootPanel");
            this.m_RootPanel.MinimumSize = new System.Drawing.Size(12, 12);
            this.m_RootPanel.Name = "m_RootPanel";
            // 
            // m_NavigationPanel
            // 
            resources.ApplyResources(this.m_NavigationPanel, "m_NavigationPanel");
            this.m_NavigationPanel.Name = "m_NavigationPanel";
            // 
            // m_WorkspacePanel
            // 
            resources.ApplyResources(this.m_WorkspacePanel, "m_WorkspacePanel");
            this.m_WorkspacePanel.Name = "m_WorkspacePanel";
            // 
            // m_HeadPanel
            // 
            resources.ApplyResources(this.m_HeadPanel, "m_HeadPanel");
            this.m_HeadPanel.Name = "m_HeadPanel";
            // 
            // ContainerForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.m_RootPanel);
            this.Name = "ContainerForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ContainerForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContainerForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ContainerForm_HelpRequested);
            this.m_RootPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel m_RootPanel;
        private Inkjet.Core.SinglePanel m_NavigationPanel;
        private Inkjet.Core.SinglePanel m_WorkspacePanel;
        private Inkjet.Core.SinglePanel m_HeadPanel;
    }
}
