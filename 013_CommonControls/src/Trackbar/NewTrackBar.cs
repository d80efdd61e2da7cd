/*
 * A track bar that shows TooltipText in its own ToolTip while the cursor hovers, placed just below
 * the pointer, and hides it when the cursor leaves.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Trackbar
{
    public class NewTrackBar : TrackBar
    {
        private string m_TooltipText;

        #region Properties

        [Category("Appearance"),
         Description("The text of the tool tip which displays when the cursor hovers on the control."),
         Localizable(true)]
        public string TooltipText
        {
            get { return m_TooltipText; }
            set { m_TooltipText = value; }
        }

        #endregion

        #region Methods

        protected override void OnMouseHover(System.EventArgs e)
        {
            // With null or empty text, no tip is shown.
            if (!string.IsNullOrEmpty(TooltipText))
            {
                Point point = PointToClient(Cursor.Position);
                // Moving the tip down by one cursor height keeps it from sitting under the
                // pointer.
                point.Y = point.Y + Cursor.Size.Height;
                m_Tooltip.Show(TooltipText, this, point.X, point.Y);
            }

            base.OnMouseHover(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            // The tip is hidden on leave, because the hover handler shows it without any timeout.
            m_Tooltip.Hide(this);
            base.OnMouseLeave(e);
        }

        #endregion

        private readonly ToolTip m_Tooltip = new ToolTip();
        private System.ComponentModel.IContainer components;

        public NewTrackBar() : base()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates only the components container; nothing is added to it here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
