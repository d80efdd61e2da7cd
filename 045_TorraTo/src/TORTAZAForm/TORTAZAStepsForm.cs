/*
 * A transparent user control that holds four labels. Their text, position and size come from the
 * control's resource file through ApplyResources, and each label shares one fixed grey foreground
 * color. The constructor only builds these controls.
 */
using System.Windows.Forms;

using System.Resources;
using System.Drawing;


namespace TorraTo.TORTAZAForm
{
    public class TORTAZAStepsForm : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_WelcomeLabel;
        private System.Windows.Forms.Label m_LicenseLabel;
        private System.Windows.Forms.Label m_InstallationLabel;
        private System.Windows.Forms.Label m_RegisterLabel;

        public TORTAZAStepsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds non-control components. The four
            // labels are child controls, so the base Dispose call releases them.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAStepsForm));
            this.m_WelcomeLabel = new System.Windows.Forms.Label();
            this.m_LicenseLabel = new System.Windows.Forms.Label();
            this.m_InstallationLabel = new System.Windows.Forms.Label();
            this.m_RegisterLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_WelcomeLabel
            // 
            resources.ApplyResources(this.m_WelcomeLabel, "m_WelcomeLabel");
            this.m_WelcomeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_WelcomeLabel.Name = "m_WelcomeLabel";
            // 
            // m_LicenseLabel
            // 
            resources.ApplyResources(this.m_LicenseLabel, "m_LicenseLabel");
            this.m_LicenseLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_LicenseLabel.Name = "m_LicenseLabel";
            // 
            // m_InstallationLabel
            // 
            this.m_InstallationLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_InstallationLabel, "m_InstallationLabel");
            this.m_InstallationLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_InstallationLabel.Name = "m_InstallationLabel";
            // 
            // m_RegisterLabel
            // 
            resources.ApplyResources(this.m_RegisterLabel, "m_RegisterLabel");
            this.m_RegisterLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.m_RegisterLabel.Name = "m_RegisterLabel";
            // 
            // TORTAZAStepsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_RegisterLabel);
            this.Controls.Add(this.m_LicenseLabel);
            this.Controls.Add(this.m_WelcomeLabel);
            this.Controls.Add(this.m_InstallationLabel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "TORTAZAStepsForm";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion

    }
}
