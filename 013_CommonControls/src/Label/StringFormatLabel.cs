/*
 * A Label that paints its own text using a configurable StringFormat and can show its whole text
 * as a tooltip. OnPaint paints only the background through the base class, then draws Text across
 * the full control size with the format taken from the adapter. Setting Text or ShowToolTip both
 * end in SetToolTip, which registers or removes the tooltip so that it follows the current text.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;

namespace CommonControls.Label
{
    public partial class StringFormatLabel : System.Windows.Forms.Label
    {

        public StringFormatLabel()
        {
             
            InitializeComponent();
            
             
        }

        [Category("Appearance"), Description("The string format for displayed text.")]
        public StringFormatAdapter StringFormat
        {
            get
            {

                return m_StringFormat;

         
            }

            set
            {
                // Null assignments are ignored, so OnPaint can rely on m_StringFormat never being
                // null.
                if (value == null)
                {
                    return;
                }
                m_StringFormat = value;
            }
        }
          
        /// <summary>
        /// The field starts with a default adapter, so a fresh label already has a format to paint
        /// with.
        /// </summary>
        [Localizable(true)] 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        private StringFormatAdapter m_StringFormat = new StringFormatAdapter();

        private readonly ToolTip m_ToolTip = new ToolTip();

        [Category("Behavior")]
        [Description("A value indicating whether to show a tooltip displaying the whole text when the mouse hovers on the label.")]
        [DefaultValue(false)]
        public bool ShowToolTip
        {
            get
            {
                return m_ShowToolTip;
            }
            set
            {
                // An unchanged value returns early, so SetToolTip runs only when the flag actually
                // flips.
                if (m_ShowToolTip == value)
                {
                    return;
                }
                m_ShowToolTip = value;
                SetToolTip();
            }
        }

        private bool m_ShowToolTip;

        public override string Text
        {
            get
            {
               return base.Text;
            }
            set
            {
                // Assigning the same text skips both the base setter and the tooltip refresh.
                if (base.Text == value)
                {
                    return;
                }
                base.Text = value;
                SetToolTip();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
             
            // Only the background is painted through the base class; the text itself is drawn
            // below with the custom format.
            base.OnPaintBackground(e);
            Graphics graphics = e.Graphics;
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            using (Brush foreBrush = new SolidBrush(this.ForeColor))
            using (StringFormat stringFormat = m_StringFormat.StringFormat)
            {
                // The layout rectangle is the full control size from the origin; Padding is not
                // applied.
                Rectangle drawingRect = new Rectangle(Point.Empty, this.Size);
                graphics.DrawString(Text, this.Font, foreBrush, drawingRect, stringFormat); 
            }
        }


        private void SetToolTip()
        {
             
            // A disabled flag or empty text removes every tooltip; otherwise the current text is
            // set as this label's tooltip.
            if (!m_ShowToolTip || string.IsNullOrEmpty(Text))
            {
                m_ToolTip.RemoveAll();
            }
            else if (m_ShowToolTip &&
                  (!string.IsNullOrEmpty(Text)))
            {
                m_ToolTip.SetToolTip(this, Text);

            }
        }
    }
}
