/*
 * Shows a dark confirmation dialog with two buttons. The yes button returns OK and the no button
 * returns No. One static instance is shared: Create builds it on first use, and ShowDlg shows it
 * modally over an owner while an open flag blocks a second call. HideDlg closes the instance only
 * while that flag is set, and OnPaintBackground paints the window as a vertical gradient.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace TorraTo.TORTAZAForm
{
    [System.ComponentModel.DesignerCategory("form")]
    public class TORTAZAConfirmDlg : Form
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORTAZAConfirmDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_Yes = new System.Windows.Forms.Button();
            this.m_No = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(188)))), ((int)(((byte)(188)))));
            this.label2.Name = "label2";
            // 
            // m_Yes
            // 
            resources.ApplyResources(this.m_Yes, "m_Yes");
            this.m_Yes.BackColor = System.Drawing.SystemColors.Control;
            this.m_Yes.BackgroundImage = null;
            this.m_Yes.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Yes.Name = "m_Yes";
            this.m_Yes.UseVisualStyleBackColor = false;
            // 
            // m_No
            // 
            resources.ApplyResources(this.m_No, "m_No");
            this.m_No.BackColor = System.Drawing.SystemColors.Control;
            this.m_No.BackgroundImage = null;
            this.m_No.DialogResult = System.Windows.Forms.DialogResult.No;
            this.m_No.Name = "m_No";
            this.m_No.UseVisualStyleBackColor = false;
            // 
            // TORTAZAConfirmDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.m_No);
            this.Controls.Add(this.m_Yes);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TORTAZAConfirmDlg";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion
        Label label1;
        Label label2;
        Button m_Yes;
        Button m_No;

        /// <summary>
        /// Shared instance. Every constructor call overwrites it, so a dialog built directly with
        /// new also becomes the one that Create returns.
        /// </summary>
        static TORTAZAConfirmDlg m_TORTAZAConfirmDlg = null;
        DialogResult m_DialogResult;
        bool dialogOpened = false;

        /// <summary>
        /// Registers itself as the shared instance before building its controls.
        /// </summary>
        public TORTAZAConfirmDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            m_TORTAZAConfirmDlg = this;
            InitializeComponent();
            Icon = TorraTo.Properties.Resources.AiO;
        }

        static public TORTAZAConfirmDlg Create()
        {

            if (m_TORTAZAConfirmDlg == null)
            {
                m_TORTAZAConfirmDlg = new TORTAZAConfirmDlg();
            }

            return m_TORTAZAConfirmDlg;
        }

        public DialogResult ShowDlg(Form owner)
        {
            // A call made while the dialog is already shown skips the modal display and returns
            // Cancel.
            if ((m_TORTAZAConfirmDlg != null) && (!dialogOpened))
            {
                dialogOpened = true;
                // Blocks until the dialog closes. The flag stays true for that whole time.
                m_DialogResult = Inkjet.Utilities.Window.ShowDialog(m_TORTAZAConfirmDlg, owner);
                dialogOpened = false;
                return m_DialogResult;
            }
            dialogOpened = false;
            return DialogResult.Cancel;

        }

        /// <summary>
        /// Does nothing unless ShowDlg is currently showing the dialog.
        /// </summary>
        public void HideDlg()
        {
            if ((m_TORTAZAConfirmDlg != null) && (dialogOpened))
            {
                m_TORTAZAConfirmDlg.Close();
                dialogOpened = false;
            }

        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rc = new Rectangle(0, 0, Width, Height);
            Color lightColor = Color.FromArgb(104, 104, 102);
            Color darkColor = Color.FromArgb(26, 26, 26);

            LinearGradientBrush lgb = new LinearGradientBrush(rc, lightColor, darkColor, LinearGradientMode.Vertical);
            Blend blend = new Blend();
            // Factor 0 gives the light color and 1 the dark color. For a 400-pixel-high window,
            // the top 112 pixels (28%) fade from light to dark and the rest stays dark.
            blend.Factors = new float[3] { 0f, 1.0f, 1.0f };
            blend.Positions = new float[3] { 0f, 0.28f, 1.0f };
            lgb.Blend = blend;

            g.FillRectangle(lgb, rc);
        }

    }
}
