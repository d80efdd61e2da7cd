/*
 * An empty transparent user control whose size and layout come only from its resource file; it has
 * no logic beyond designer setup and disposal of its component container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NetworkPrinterDiscovery
{
    public class EVRERAStepsForm : UserControl
    {
        private IContainer components;

        public EVRERAStepsForm()
        {
            InitializeComponent();
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EVRERAStepsForm));
            this.SuspendLayout();
            // 
            // EVRERAStepsForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.ForeColor = SystemColors.ControlText;
            this.Name = "EVRERAStepsForm";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
    }
}
