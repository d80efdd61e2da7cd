using Inkjet.Windows;
using NetworkPrinterDiscovery.PNFForms.KBIPNFForms;

namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Summary description for NoDriverDetectedForm.
    /// </summary>
    public class NoDriverDetectedForm : WorkflowForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblContent;
        private System.Windows.Forms.Label lblTitle;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoDriverDetectedForm));
            this.lblContent = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblContent
            // 
            this.lblContent.AccessibleDescription = null;
            this.lblContent.AccessibleName = null;
            resources.ApplyResources(this.lblContent, "lblContent");
            this.lblContent.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.lblContent.Name = "lblContent";
            // 
            // lblTitle
            // 
            this.lblTitle.AccessibleDescription = null;
            this.lblTitle.AccessibleName = null;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(189, 188, 188);
            this.lblTitle.Name = "lblTitle";
            // 
            // NoDriverDetectedForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.lblContent);
            this.Controls.Add(this.lblTitle);
            this.Font = null;
            this.Name = "NoDriverDetectedForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public NoDriverDetectedForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public override void LoadParameters()
        {
            base.LoadParameters();

            // The first navigate action stays enabled only when the previous form is
            // TORTAZASelectVelnetoPrinterForm; any other previous form, or none at all, disables it.
            if (!(this.Workflow.PreviousForm is TORTAZASelectVelnetoPrinterForm))
            { 
                NavigateActions[0].Enabled = false;
                
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }
    }
}
