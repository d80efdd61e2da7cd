namespace NetworkPrinterDiscovery.PNFForms
{
    partial class ConnectUSBCableForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.Label m_MainLabel;
        private global::System.Windows.Forms.Label label1;
        private global::System.Windows.Forms.RadioButton m_HaveUSBRadioButton;
        private global::System.Windows.Forms.RadioButton m_NoUSBRadioButton;
        private global::System.Windows.Forms.LinkLabel m_HelpLink;
        private global::System.Windows.Forms.Label m_TitileLabel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectUSBCableForm));
            this.m_MainLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_HaveUSBRadioButton = new System.Windows.Forms.RadioButton();
            this.m_NoUSBRadioButton = new System.Windows.Forms.RadioButton();
            this.m_HelpLink = new System.Windows.Forms.LinkLabel();
            this.m_TitileLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_MainLabel
            // 
            this.m_MainLabel.AccessibleDescription = null;
            this.m_MainLabel.AccessibleName = null;
            resources.ApplyResources(this.m_MainLabel, "m_MainLabel");
            this.m_MainLabel.Font = null;
            this.m_MainLabel.Name = "m_MainLabel";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // m_HaveUSBRadioButton
            // 
            this.m_HaveUSBRadioButton.AccessibleDescription = null;
            this.m_HaveUSBRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_HaveUSBRadioButton, "m_HaveUSBRadioButton");
            this.m_HaveUSBRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_HaveUSBRadioButton.BackgroundImage = null;
            this.m_HaveUSBRadioButton.Font = null;
            this.m_HaveUSBRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_HaveUSBRadioButton.Name = "m_HaveUSBRadioButton";
            this.m_HaveUSBRadioButton.UseVisualStyleBackColor = true;
            this.m_HaveUSBRadioButton.Click += new System.EventHandler(this.m_HaveUSBRadioButton_Click);
            // 
            // m_NoUSBRadioButton
            // 
            this.m_NoUSBRadioButton.AccessibleDescription = null;
            this.m_NoUSBRadioButton.AccessibleName = null;
            resources.ApplyResources(this.m_NoUSBRadioButton, "m_NoUSBRadioButton");
            this.m_NoUSBRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.m_NoUSBRadioButton.BackgroundImage = null;
            this.m_NoUSBRadioButton.Font = null;
            this.m_NoUSBRadioButton.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_NoUSBRadioButton.Name = "m_NoUSBRadioButton";
            this.m_NoUSBRadioButton.UseVisualStyleBackColor = true;
            this.m_NoUSBRadioButton.Click += new System.EventHandler(this.m_NoUSBRadioButton_Click);
            // 
            // m_HelpLink
            // 
            this.m_HelpLink.AccessibleDescription = null;
            this.m_HelpLink.AccessibleName = null;
            resources.ApplyResources(this.m_HelpLink, "m_HelpLink");
            this.m_HelpLink.ActiveLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.Font = null;
            this.m_HelpLink.ForeColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.LinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.Name = "m_HelpLink";
            this.m_HelpLink.TabStop = true;
            this.m_HelpLink.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 96, 253);
            this.m_HelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_HelpLink_LinkClicked);
            // 
            // m_TitileLabel
            // 
            this.m_TitileLabel.AccessibleDescription = null;
            this.m_TitileLabel.AccessibleName = null;
            resources.ApplyResources(this.m_TitileLabel, "m_TitileLabel");
            this.m_TitileLabel.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.m_TitileLabel.Name = "m_TitileLabel";
            // 
            // ConnectUSBCableForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_TitileLabel);
            this.Controls.Add(this.m_HelpLink);
            this.Controls.Add(this.m_NoUSBRadioButton);
            this.Controls.Add(this.m_HaveUSBRadioButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_MainLabel);
            this.Name = "ConnectUSBCableForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
