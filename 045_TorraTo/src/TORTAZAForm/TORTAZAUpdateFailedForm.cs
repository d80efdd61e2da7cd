using System.Drawing;
using System.Windows.Forms;

namespace TorraTo.TORTAZAForm
{
    /// <summary>
    /// Last page of the firmware update wizard: the update failed.
    /// </summary>
    public class TORTAZAUpdateFailedForm : WorkflowForm
    {
        private Label m_TitleText;

        public TORTAZAUpdateFailedForm()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With AutoScaleMode.None the label keeps its pixel position and size at any DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_TitleText = new Label();
            this.SuspendLayout();
            // 
            // m_TitleText
            // 
            this.m_TitleText.BackColor = Color.Transparent;
            this.m_TitleText.ForeColor = Color.FromArgb(189, 188, 188);
            this.m_TitleText.Location = new Point(20, 20);
            this.m_TitleText.Name = "m_TitleText";
            this.m_TitleText.Size = new Size(400, 60);
            this.m_TitleText.Text = Properties.Resources.ErrorWhileFlashingPrinter;
            // 
            // TORTAZAUpdateFailedForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_TitleText);
            this.Name = "TORTAZAUpdateFailedForm";
            this.ResumeLayout(false);
        }
    }
}
