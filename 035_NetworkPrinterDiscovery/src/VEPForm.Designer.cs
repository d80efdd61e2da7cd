namespace NetworkPrinterDiscovery
{
    partial class VEPForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VEPForm));
            this.m_VEPError4104LinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_VEPError4103LinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_VEPError4102LinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_InstallationNotCompleteLabel = new System.Windows.Forms.Label();
            this.m_TestConnectLabel = new System.Windows.Forms.Label();
            this.m_TestButton = new CommonControls.Button.CustomButton();
            this.SuspendLayout();
            // 
            // m_VEPError4104LinkLabel
            // 
            resources.ApplyResources(this.m_VEPError4104LinkLabel, "m_VEPError4104LinkLabel");
            this.m_VEPError4104LinkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_VEPError4104LinkLabel.Name = "m_VEPError4104LinkLabel";
            this.m_VEPError4104LinkLabel.TabStop = true;
            this.m_VEPError4104LinkLabel.UseCompatibleTextRendering = true;
            // 
            // m_VEPError4103LinkLabel
            // 
            resources.ApplyResources(this.m_VEPError4103LinkLabel, "m_VEPError4103LinkLabel");
            this.m_VEPError4103LinkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_VEPError4103LinkLabel.Name = "m_VEPError4103LinkLabel";
            this.m_VEPError4103LinkLabel.TabStop = true;
            this.m_VEPError4103LinkLabel.UseCompatibleTextRendering = true;
            // 
            // m_VEPError4102LinkLabel
            // 
            resources.ApplyResources(this.m_VEPError4102LinkLabel, "m_VEPError4102LinkLabel");
            this.m_VEPError4102LinkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_VEPError4102LinkLabel.Name = "m_VEPError4102LinkLabel";
            this.m_VEPError4102LinkLabel.TabStop = true;
            this.m_VEPError4102LinkLabel.UseCompatibleTextRendering = true;
            // 
            // m_InstallationNotCompleteLabel
            // 
            resources.ApplyResources(this.m_InstallationNotCompleteLabel, "m_InstallationNotCompleteLabel");
            this.m_InstallationNotCompleteLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_InstallationNotCompleteLabel.Name = "m_InstallationNotCompleteLabel";
            // 
            // m_TestConnectLabel
            // 
            resources.ApplyResources(this.m_TestConnectLabel, "m_TestConnectLabel");
            this.m_TestConnectLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TestConnectLabel.Name = "m_TestConnectLabel";
            // 
            // m_TestButton
            // 
            resources.ApplyResources(this.m_TestButton, "m_TestButton");
            this.m_TestButton.Name = "m_TestButton";
            this.m_TestButton.UseVisualStyleBackColor = true;
            this.m_TestButton.Click += new System.EventHandler(this.m_TestButton_Click);
            // 
            // VEPForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_TestButton);
            this.Controls.Add(this.m_VEPError4104LinkLabel);
            this.Controls.Add(this.m_VEPError4103LinkLabel);
            this.Controls.Add(this.m_VEPError4102LinkLabel);
            this.Controls.Add(this.m_InstallationNotCompleteLabel);
            this.Controls.Add(this.m_TestConnectLabel);
            this.Name = "VEPForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.LinkLabel m_VEPError4104LinkLabel;
        private System.Windows.Forms.LinkLabel m_VEPError4103LinkLabel;
        private System.Windows.Forms.LinkLabel m_VEPError4102LinkLabel;
        private System.Windows.Forms.Label m_InstallationNotCompleteLabel;
        private System.Windows.Forms.Label m_TestConnectLabel;
        private CommonControls.Button.CustomButton m_TestButton;
    }
}
