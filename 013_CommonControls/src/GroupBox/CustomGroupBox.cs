using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.GroupBox
{
    using Panel = System.Windows.Forms.Panel;
    /// <summary>
    /// User customer groupbox control.
    /// </summary>
    public class CustomGroupBox : Panel, IPresentationSeparated
    {
        /// <summary>
        /// Font of the title.
        /// </summary>
        private Font m_Font = new Font("Arial", 12, FontStyle.Bold,GraphicsUnit.Pixel);
        /// <summary>
        /// Fore color of the title.
        /// </summary>
        private Color m_ForeColor = Color.FromArgb(186, 189, 189);
        /// <summary>
        /// Back color of the title.
        /// </summary>
        private Color m_BackColor = Color.Transparent;
        /// <summary>
        /// The title of GroupBox.
        /// </summary>
        private string m_Title = string.Empty;
        /// <summary>
        ///Initializes a new instance of the CustomGroupBox class.
        /// </summary>
        public CustomGroupBox()
        {
            // The styles must be set before any painting happens. They turn on double-buffered
            // user painting with a repaint on every resize, and they allow the transparent default
            // back color.
            SetControlStyle();
            InitializeProperties();
        }
        /// <summary>
        /// Initialize control properties.
        /// </summary>
        private void InitializeProperties()
        {
            this.Width = 188;
            this.Height = 245;
        }
        /// <summary>
        /// Set control style.
        /// </summary>
        private void SetControlStyle()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Gets or sets the font of the text displayed by the GroupBox.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the font of the text displayed by the GroupBox."), DefaultValue(typeof(System.Drawing.Font), "Arial, 12px, style=Bold")]
        public new Font Font
        {
            // This hides Control.Font and stores the value only in a field. Setting it does not
            // raise FontChanged or invalidate the control, and child controls do not inherit it.
            // The same holds for ForeColor and BackColor below.
            get { return this.m_Font; }
            set { this.m_Font = value; }
        }
        /// <summary>
        /// Gets or sets the foreground color of the GroupBox.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the foreground color of the GroupBox."), DefaultValue(typeof(System.Drawing.Color), "186, 189, 189")]
        public new Color ForeColor
        {
            get { return this.m_ForeColor; }
            set { this.m_ForeColor = value; }
        }
        /// <summary>
        /// Gets or sets the titile of the GroupBox.
        /// </summary>
        [Category("Appearance"),
         Description("Gets or sets the titile of the GroupBox."),  Localizable(true)]
        public string Title
        {
            get { return m_Title; }
            // Setting the title does not cause a repaint. The new text only appears the next time
            // the control is painted.
            set { m_Title = value; }
        }
        /// <summary>
        /// Gets or sets the background color for the GroupBox.
        /// </summary>
        [Category("Appearance"),
        Description("Gets or sets the background color for the GroupBox."), DefaultValue(typeof(System.Drawing.Color), "Transparent")]
        public new Color BackColor
        {
            get { return m_BackColor; }
            // Because this hides the base BackColor, the base background painting still uses the
            // inherited color. This value is only there for code that reads it through this type,
            // such as the presenter.
            set { m_BackColor = value; }
        }
        /// <summary>
        /// Overriden base class's OnPaintBackground method.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // The base background is painted first, and the presenter then draws on top of it
            // within the same clip rectangle.
            base.OnPaintBackground(pevent);
            try
            {
                PresentationArgs args
                  = new PresentationArgs(pevent.Graphics, pevent.ClipRectangle);

                PresentationManager.Instance.Draw(this, args);
            }
            catch (Exception ex)
            {
                // Any failure in the presenter is logged and then swallowed. That way, one bad
                // draw cannot throw out of the paint cycle and break painting for the rest of the
                // form.
                LoggerManager.Write(ex, Log_Type.Error, this);
            }
        }

    }
}
