using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Utilities;

namespace NetworkPrinterDiscovery.PNFForms
{
    /// <summary>
    /// Modal warning with two results: OK means switch to USB, Cancel means don't quit.
    /// </summary>
    public class CancelPNFWarningForm : Form
    {
        private Label label1;
        private Label label2;
        private Button m_NotQuitButton;
        private Button m_UseUSBButton;
        private IContainer components;

        /// <summary>
        /// Holds the most recently shown instance so HideDlg can close it from elsewhere. Only one
        /// instance is tracked at a time.
        /// </summary>
        private static CancelPNFWarningForm m_Form;

        /// <summary>
        /// Private so that every instance comes from ShowDlg, which records it in m_Form for
        /// HideDlg.
        /// </summary>
        private CancelPNFWarningForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets Icon to null; in the other order the
            // dialog would show no icon.
            this.Icon = NetworkPrinterDiscovery.Properties.Resources.AiO;
        }

        public static DialogResult ShowDlg(Form owner)
        {
            // Each call creates a new dialog and replaces the tracked reference.
            m_Form = new CancelPNFWarningForm();
            // Blocks until the dialog closes. A later ShowDlg replaces m_Form, so HideDlg then
            // reaches only the newest dialog.
            return Inkjet.Utilities.Window.ShowDialog(m_Form, owner);
        }

        public static void HideDlg()
        {
            // Before the first ShowDlg there is nothing to close.
            if (m_Form != null)
            {
                m_Form.Close();
            }
        }

        private void m_UseUSBButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void m_NotQuitButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generatedd code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CancelPNFWarningForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_NotQuitButton = new System.Windows.Forms.Button();
            this.m_UseUSBButton = new System.Windows.Forms.Button();
            this.SuspendLayout();

            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";

            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";

            resources.ApplyResources(this.m_NotQuitButton, "m_NotQuitButton");
            this.m_NotQuitButton.BackgroundImage = null;
            this.m_NotQuitButton.ForeColor = Color.Black;
            this.m_NotQuitButton.Name = "m_NotQuitButton";
            this.m_NotQuitButton.UseVisualStyleBackColor = true;
            this.m_NotQuitButton.Click += new System.EventHandler(this.m_NotQuitButton_Click);

            resources.ApplyResources(this.m_UseUSBButton, "m_UseUSBButton");
            this.m_UseUSBButton.BackgroundImage = null;
            this.m_UseUSBButton.ForeColor = Color.Black;
            this.m_UseUSBButton.Name = "m_UseUSBButton";
            this.m_UseUSBButton.UseVisualStyleBackColor = true;
            this.m_UseUSBButton.Click += new System.EventHandler(this.m_UseUSBButton_Click);

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(0x2B, 0x2B, 0x2B);
            this.BackgroundImage = null;
            this.Controls.Add(this.m_UseUSBButton);
            this.Controls.Add(this.m_NotQuitButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.ForeColor = Color.FromArgb(0xBD, 0xBC, 0xBC);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CancelPNFWarningForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
