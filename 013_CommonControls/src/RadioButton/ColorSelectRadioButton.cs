using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.RadioButton
{
    // The class defines a radio button which is able to display a square with specified color.

    /// <summary>
    /// Represents a radio button with a color square.
    /// </summary>
    public class ColorSelectRadioButton : System.Windows.Forms.RadioButton, IPresentationSeparated
    {
        #region Members

        private Color m_Color;

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="ColorSelectRadioButton"/>.
        /// </summary>
        public ColorSelectRadioButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // The control is a fixed 26x26 swatch. AutoSize is switched off below so the empty
            // text cannot shrink it.
            Size = new Size(26, 26);

            // The backing field starts as Color.Empty, so assigning Black differs from it and
            // triggers a first repaint.
            Color = Color.Black;
            Text = string.Empty;
            AutoSize = false;
        }

        #region Methods

        /// <summary>
        /// Raises the <see cref="Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data. </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is not called, so the background is painted here first.
            base.OnPaintBackground(e);

            try
            {
                var args = new PresentationArgs(e.Graphics, e.ClipRectangle);

                // And then raise downward drawing. 
                PresentationManager.Instance.Draw(this, args);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 2, this);
            }
        }

        #endregion

        #region Properties


        /// <summary>
        /// Gets or sets the color displayed on the radio button.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Black")]
        [Description("The color displayed on the radio button.")]
        public Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                // Color equality also compares names, so Black and an unnamed colour with the same
                // ARGB still count as different and repaint.
                if (m_Color == value)
                {
                    return;
                }

                m_Color = value;
                RefreshUi();
            }
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// This has no cross-thread marshalling, unlike CustomRadioButton, so it must run on the UI
        /// thread.
        /// </summary>
        private void RefreshUi()
        {
            Invalidate();
            Update();
        }

        #endregion
    }
}
