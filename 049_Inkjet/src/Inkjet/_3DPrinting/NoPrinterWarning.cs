/*
 * Modal prompt shown when no printer is available. Cancel only closes it. Install closes it and
 * then queues network printer discovery onto the main form's thread, with the JumpManager's
 * isPreviewForm flag raised for the duration and lowered again even if discovery throws.
 */
using System;
using CommonControls.Button;
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Printing;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;

namespace Inkjet._3DPrinting
{
    [System.ComponentModel.DesignerCategory("form")]
    public class NoPrinterWarning : BlackFadeForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Window Component Variables

        private System.Windows.Forms.Label m_IntroductionLabel;
        private CommonControls.Button.CustomButton m_CancelButton;
        private CommonControls.Button.CustomButton m_InstallButton;

        #endregion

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoPrinterWarning));
            this.m_IntroductionLabel = new System.Windows.Forms.Label();
            this.m_CancelButton = new CommonControls.Button.CustomButton();
            this.m_InstallButton = new CommonControls.Button.CustomButton();
            this.SuspendLayout();
            // 
            // m_IntroductionLabel
            // 
            this.m_IntroductionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            resources.ApplyResources(this.m_IntroductionLabel, "m_IntroductionLabel");
            this.m_IntroductionLabel.Name = "m_IntroductionLabel";
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.ButtonStyle = CommonControls.Button.ButtonStyle.EditWindow;
            resources.ApplyResources(this.m_CancelButton, "m_CancelButton");
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            this.m_CancelButton.Click += new System.EventHandler(this.m_CancelButton_Click);
            // 
            // m_InstallButton
            // 
            this.m_InstallButton.ButtonStyle = CommonControls.Button.ButtonStyle.EditWindow;
            resources.ApplyResources(this.m_InstallButton, "m_InstallButton");
            this.m_InstallButton.Name = "m_InstallButton";
            this.m_InstallButton.UseVisualStyleBackColor = true;
            this.m_InstallButton.Click += new System.EventHandler(this.m_InstallButton_Click);
            // 
            // NoPrinterWarning
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_InstallButton);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_IntroductionLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NoPrinterWarning";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);

        }

        public NoPrinterWarning()
        {
            this.InitializeComponent();
            this.Icon = CommonControls.Properties.Resources.AiO;
        }

        //Install
        private void m_InstallButton_Click(object sender, EventArgs e)
        {
            // The dialog closes first; discovery runs later through the main form and does not
            // keep this dialog open.
            this.Close();

            try
            {
                Control mainForm = ServiceLocator.Current.GetService<Control>("MainForm");
                // Runs on the main form's thread once this handler returns; the inner catch makes
                // sure the flag is lowered even when discovery fails.
                MethodInvoker invokeMethod = delegate()
                {
                    JumpManager jump = ServiceLocator.Current.GetService<JumpManager>();
                    if (jump != null)
                    {
                        jump.isPreviewForm = true;
                    }
                    try
                    {
                        Inkjet.Printing.Utilities.LaunchNetworkPrinterDiscovery();
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, 3, this);
                    }
                    if (jump != null)
                    {
                        jump.isPreviewForm = false;
                    }
                };
                // When no main form is registered, discovery is never launched.
                if (mainForm != null)
                {
                    mainForm.BeginInvoke(invokeMethod);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
        }

        //Cancel
        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
