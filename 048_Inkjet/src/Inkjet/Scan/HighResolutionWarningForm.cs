/*
 * Shows a modal yes/no warning about scanning at high resolution and returns the answer through
 * DialogResult. The designer code lays out four labels from resources and two buttons whose own
 * DialogResult is Cancel. The click handlers then set Yes or No on the form. The No button is both
 * AcceptButton and CancelButton, so Enter and Esc both answer No.
 */
using System;
using System.Windows.Forms;
using CommonControls.Forms;

namespace Inkjet.Scan
{
    [System.ComponentModel.DesignerCategory("form")]
    public class HighResolutionWarningForm : BlackFadeForm
    {
        #region Components

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_MainLabel1;
        private CommonControls.Button.CustomButton m_YesButton;
        private CommonControls.Button.CustomButton m_NoButton;
        private System.Windows.Forms.Label m_MainLabel2;
        private System.Windows.Forms.Label m_MainLabel3;
        private System.Windows.Forms.Label m_MainLabel4;

        #endregion		

        #region Constructor

        public HighResolutionWarningForm()
            : base()
        {
            //Initialize all the controls
            InitializeComponent();
            // Focus starts on No, so Yes always needs a deliberate choice.
            this.m_NoButton.Focus();
            this.Icon = CommonControls.Properties.Resources.AiO;
        }

        #endregion

        #region User Defined Functions

        private void m_YesButton_Click(object sender, EventArgs e)
        {
            // Setting the form's DialogResult closes a dialog shown with ShowDialog and hands Yes
            // to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
        }

        private void m_NoButton_Click(object sender, EventArgs e)
        {
            // Enter and Esc end up here as well, because both trigger a click on the No button.
            this.DialogResult = System.Windows.Forms.DialogResult.No;
        }

        #endregion

        #region Clean Up Any Resources Being Used

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion		

        #region Component Designer Generate Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HighResolutionWarningForm));
            this.m_MainLabel1 = new System.Windows.Forms.Label();
            this.m_YesButton = new CommonControls.Button.CustomButton();
            this.m_NoButton = new CommonControls.Button.CustomButton();
            this.m_MainLabel2 = new System.Windows.Forms.Label();
            this.m_MainLabel3 = new System.Windows.Forms.Label();
            this.m_MainLabel4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_MainLabel1
            // 
            resources.ApplyResources(this.m_MainLabel1, "m_MainLabel1");
            this.m_MainLabel1.Name = "m_MainLabel1";
            // 
            // m_YesButton
            // 
            this.m_YesButton.ButtonStyle = CommonControls.Button.ButtonStyle.ToolBar;
            this.m_YesButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_YesButton, "m_YesButton");
            this.m_YesButton.Name = "m_YesButton";
            this.m_YesButton.UseVisualStyleBackColor = true;
            this.m_YesButton.Click += new EventHandler(this.m_YesButton_Click);
            // 
            // m_NoButton
            // 
            this.m_NoButton.ButtonStyle = CommonControls.Button.ButtonStyle.ToolBar;
            this.m_NoButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_NoButton, "m_NoButton");
            this.m_NoButton.Name = "m_NoButton";
            this.m_NoButton.UseVisualStyleBackColor = true;
            this.m_NoButton.Click += new EventHandler(this.m_NoButton_Click);
            // 
            // m_MainLabel2
            // 
            resources.ApplyResources(this.m_MainLabel2, "m_MainLabel2");
            this.m_MainLabel2.Name = "m_MainLabel2";
            // 
            // m_MainLabel3
            // 
            resources.ApplyResources(this.m_MainLabel3, "m_MainLabel3");
            this.m_MainLabel3.Name = "m_MainLabel3";
            // 
            // m_MainLabel4
            // 
            resources.ApplyResources(this.m_MainLabel4, "m_MainLabel4");
            this.m_MainLabel4.Name = "m_MainLabel4";
            // 
            // HighResolutionWarningForm
            // 
            this.AcceptButton = this.m_NoButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.m_NoButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_MainLabel4);
            this.Controls.Add(this.m_MainLabel3);
            this.Controls.Add(this.m_MainLabel2);
            this.Controls.Add(this.m_NoButton);
            this.Controls.Add(this.m_YesButton);
            this.Controls.Add(this.m_MainLabel1);
            this.ForeColor = System.Drawing.Color.FromArgb(186, 189, 189);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HighResolutionWarningForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
