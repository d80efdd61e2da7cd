/*
 * A small panel with a picture and a link label; clicking the link opens a web address read from
 * product configuration. The layout, text and picture come from the designer code and the resource
 * file. The only behaviour beyond layout is the click handler, which is wired up in
 * InitializeComponent.
 */
using System.Windows.Forms;
using Inkjet.Utilities;
using Inkjet.Configuration;
using Inkjet.Core.Statistics;
namespace Inkjet._3DPrinting
{
    public class Order3DGlassesPanel : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private LinkLabel m_LinkLabelOrder3DGlasses;
        private PictureBox pictureBox1;

        public Order3DGlassesPanel()
        {
            InitializeComponent();
        }

        private void m_LinkLabelOrder3DGlasses_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The address comes from the "Order3DGlasses" configuration key, with an empty string
            // as the default when the key is missing; this handler does not catch exceptions from
            // opening it.
            WebUtility.OpenURL(ProductConfigService.Instance.GetStringValue("Order3DGlasses", string.Empty));
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released
            // through base.Dispose via the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Order3DGlassesPanel));
            this.m_LinkLabelOrder3DGlasses = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_LinkLabelOrder3DGlasses
            // 
            this.m_LinkLabelOrder3DGlasses.AccessibleDescription = null;
            this.m_LinkLabelOrder3DGlasses.AccessibleName = null;
            resources.ApplyResources(this.m_LinkLabelOrder3DGlasses, "m_LinkLabelOrder3DGlasses");
            this.m_LinkLabelOrder3DGlasses.LinkColor = System.Drawing.Color.FromArgb(0, 156, 178);
            this.m_LinkLabelOrder3DGlasses.Name = "m_LinkLabelOrder3DGlasses";
            this.m_LinkLabelOrder3DGlasses.TabStop = true;
            this.m_LinkLabelOrder3DGlasses.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabelOrder3DGlasses_LinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = global::Inkjet._3DPrinting.Properties.Resources._3D_glasses;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // Order3DGlassesPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_LinkLabelOrder3DGlasses);
            this.Font = null;
            this.Name = "Order3DGlassesPanel";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
