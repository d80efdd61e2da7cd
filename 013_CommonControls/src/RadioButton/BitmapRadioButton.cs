/*
 * Radio button whose painting goes to PresentationManager.Instance.Draw, with a hover/press state
 * tracked from mouse, keyboard, focus and enabled events. Eight Bitmap properties hold one image
 * per combination of checked or unchecked with disabled, normal, highlight or pressed. Every
 * bitmap setter and most input handlers update the state and then call RefreshUI, which repaints
 * at once. State reports Disabled whenever the control is disabled and otherwise returns the last
 * tracked value. A shared ToolTip is shown on hover when enabled and non-empty text is set, and it
 * is hidden on press, leave and when the control becomes invisible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;
using CommonControls.Button;
using System.ComponentModel;
using ButtonState = CommonControls.Button.ButtonState;

namespace CommonControls.RadioButton
{
    /// <summary>
    /// A kind of radio buttons with bitmap appearance.
    /// </summary>
    public class BitmapRadioButton : System.Windows.Forms.RadioButton, IPresentationSeparated
    {
        /// <summary>
        /// Backing fields for the eight bitmap properties. Each starts null and is written only by
        /// its own property setter.
        /// </summary>
        private Bitmap m_CheckedDisabledBitmap;
        private Bitmap m_UncheckedDisabledBitmap;
        private Bitmap m_CheckedBitmap;
        private Bitmap m_UncheckedBitmap;
        private Bitmap m_CheckedHighlightBitmap;
        private Bitmap m_UncheckedHighlightBitmap;
        private Bitmap m_CheckedPressedBitmap;
        private Bitmap m_UncheckedPressedBitmap;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Gets or sets the image when the checkbox is checked and disabled.
        /// </summary>
        [Description("Gets or sets the image when the checkbox is checked and disabled.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap CheckedDisabledBitmap
        {
            get
            {
                return m_CheckedDisabledBitmap; 
            }
            set
            {
                // The comparison is by reference, so assigning the same Bitmap instance skips the
                // repaint. A different instance with identical pixels still triggers one.
                if (m_CheckedDisabledBitmap == value)
                {                    
                    return; 
                }
                m_CheckedDisabledBitmap = value; 
                // The same compare, assign and RefreshUI pattern is used by all eight bitmap
                // setters, so a newly assigned image is visible before the setter returns.
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the checkbox is unchecked and disabled.
        /// </summary>
        [Description("Gets or sets the image when the checkbox is unchecked and disabled.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap UncheckedDisabledBitmap
        {
            get
            {
                return m_UncheckedDisabledBitmap; 
            }
            set
            {
                if (m_UncheckedDisabledBitmap == value)
                {                    
                    return; 
                }
                m_UncheckedDisabledBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the checkbox is enabled and checked.
        /// </summary>
        [Description("Gets or sets the image when the checkbox is enabled and checked.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap CheckedBitmap
        {
            get
            {
                return m_CheckedBitmap; 
            }
            set
            {
                if (m_CheckedBitmap == value)
                {                    
                    return;
                }
                m_CheckedBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the checkbox is enabled and unchecked.
        /// </summary>
        [Description("Gets or sets the image when the checkbox is enabled and unchecked.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap UncheckedBitmap
        {
            get
            {
                return m_UncheckedBitmap;
            }
            set
            {
                if (m_UncheckedBitmap == value)
                {
                    return;
                }
                m_UncheckedBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the checkbox is enabled, checked, and the mouse is over it.
        /// </summary>
        [Description("Gets or sets the image when the checkbox is enabled, checked, and the mouse is over it.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap CheckedHighlightBitmap
        {
            get
            {
                return m_CheckedHighlightBitmap;
            }
            set
            {
                if (m_CheckedHighlightBitmap == value)
                {
                    return;
                }
                m_CheckedHighlightBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the checkbox is enabled, unchecked, and the mouse is over it.
        /// </summary>
        [Description("Gets or sets the image when the checkbox is enabled, unchecked, and the mouse is over it.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap UncheckedHighlightBitmap
        {
            get
            {
                return m_UncheckedHighlightBitmap;
            }
            set
            {
                if (m_UncheckedHighlightBitmap == value)
                {
                    return;
                }
                m_UncheckedHighlightBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the checkbox is enabled, checked, and pressed.
        /// </summary>
        [Description("Gets or sets the image when the checkbox is enabled, checked, and pressed.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap CheckedPressedBitmap
        {
            get
            {
                return m_CheckedPressedBitmap;
            }
            set
            {
                if (m_CheckedPressedBitmap == value)
                {
                    return;
                }
                m_CheckedPressedBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the image when the checkbox is enabled, unchecked, and pressed.
        /// </summary>
        [Description("Gets or sets the image when the checkbox is enabled, unchecked, and pressed.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public Bitmap UncheckedPressedBitmap
        {
            get
            {
                return m_UncheckedPressedBitmap;
            }
            set
            {
                if (m_UncheckedPressedBitmap == value)
                {
                    return;
                }
                m_UncheckedPressedBitmap = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Gets the current state of the button.
        /// </summary>
        [Browsable(false)]
        public ButtonState State
        {
            get
            {
                // Enabled takes precedence over m_State, so a disabled control reports Disabled
                // even if m_State was last left at MouseOver or MouseDown.
                if(!Enabled)
                {
                    return ButtonState.Disabled; 
                }
                return m_State;
            }
        }

        /// <summary>
        /// The interaction state is written only by the event overrides below. It starts at Normal
        /// and reaches Disabled only through OnEnabledChanged.
        /// </summary>
        private ButtonState m_State = ButtonState.Normal;

        /// <summary>
        /// Indicates whether to show a tooltip when the cursor 
        /// hovers on the button.
        /// </summary>
        [Description("Indicates whether to show a tooltip when the cursor hovers on the button.")]
        [Category("Behavior")]
        public bool ShowTooltip
        {
            get
            {
                return m_ShowTooltip; 
            }
            set
            {
                m_ShowTooltip = value;
            }
        }

        /// <summary>
        /// Defaults to true, so a tooltip appears as soon as TooltipText is non-empty. Turning it
        /// off does not hide a tooltip that is already showing.
        /// </summary>
        private bool m_ShowTooltip = true;

        /// <summary>
        /// The text of the tooltip shown 
        /// when the cursor hovers on the button.
        /// </summary>
        [Description("The text of the tooltip shown  when the cursor hovers on the button.")]
        [Category("Appearance")]
        [Localizable(true)]
        public string TooltipText
        {
            get
            {
                return m_TooltipText;
            }
            set
            {
                m_TooltipText = value;
            }
        }

        private string m_TooltipText = string.Empty;
        /// <summary>
        /// Created together with the control and shown only through Show and Hide on this control.
        /// It is not added to the components container.
        /// </summary>
        private readonly ToolTip m_ToolTip = new ToolTip();  
           

        /// <summary>
        /// Only creates the components container. Every state field keeps its initializer value.
        /// </summary>
        public BitmapRadioButton()
        {
            InitializeComponent(); 
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the background is painted here, not base.OnPaint, so neither the standard radio
            // glyph and text nor the Paint event subscribers run. Everything else on screen comes
            // from the presentation manager.
            base.OnPaintBackground(e);
            try
            {
                PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
                PresentationManager.Instance.Draw(this, args);
            }
            catch (Exception ex)
            {
                // Drawing failures are logged instead of propagated, so one bad draw does not
                // throw out of the paint message and the control simply stays blank for that pass.
                LoggerManager.Write(ex, LogLevel.Error, this);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Only in the designer is a full repaint forced on resize. At run time, resizing
            // relies on the default invalidation behaviour.
            if (DesignMode)
            {
                Invalidate();
            }
            base.OnResize(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            m_State = ButtonState.MouseOver;
            RefreshUI(); 
            base.OnMouseEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_State = ButtonState.MouseDown;
            // Pressing dismisses any visible tooltip so it does not cover the pressed image.
            if (m_ToolTip.Active)
            {
                m_ToolTip.Hide(this); 
            }
            RefreshUI();
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Space is treated like a mouse press so that keyboard users see the pressed bitmap.
            // Other keys leave the state untouched here.
            if (e.KeyCode == Keys.Space)
            {
                m_State = ButtonState.MouseDown;
                RefreshUI(); 
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            if (m_ShowTooltip && !string.IsNullOrEmpty(m_TooltipText))
            {
                Point pt = PointToClient(Cursor.Position);
                // The tooltip is placed one cursor height below the pointer so the cursor does not
                // cover it. For example, a client point of (10,5) with a 32-pixel-tall cursor
                // shows the tip at (10,37).
                pt.Y += Cursor.Size.Height;
                m_ToolTip.Show(m_TooltipText, this, pt);
            }
            base.OnMouseHover(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_State = ButtonState.Normal;
            // The cursor is reset to the arrow on leave, whatever cursor was set while hovering.
            Cursor = Cursors.Arrow;
            
            if (m_ToolTip.Active)
            {
                m_ToolTip.Hide(this);
            }
            RefreshUI();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Sets MouseOver without checking where the pointer is. A later OnMouseLeave then
            // moves the state back to Normal.
            m_State = ButtonState.MouseOver;
            RefreshUI();
            base.OnMouseUp(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Releasing Space returns to the hover look, as a mouse release does. Releasing any
            // other key resets to Normal, even while the mouse is over the control.
            if (e.KeyCode == Keys.Space)
            {
                m_State = ButtonState.MouseOver;
            }
            else
            {
                m_State = ButtonState.Normal;
            }
            RefreshUI();
            base.OnKeyUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // This keeps m_State consistent with Enabled. Here Invalidate is used without Update,
            // so the repaint waits for the normal paint cycle.
            if (Enabled)
            {
                m_State = ButtonState.Normal;
            }
            else
            {
                m_State = ButtonState.Disabled;
            }
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus clears any hover or press state, for example one left behind when Space
            // is held while focus moves away.
            m_State = ButtonState.Normal;
            RefreshUI();
            base.OnLostFocus(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base handler runs first. The tooltip is then hidden so it does not linger over a
            // control that is no longer visible.
            base.OnVisibleChanged(e);
            if (!Visible && m_ToolTip.Active)
            {
                m_ToolTip.Hide(this);
            }
        }

        private void RefreshUI()
        {
            // Invalidate marks the whole control dirty, and Update then processes that paint
            // before returning. Each state or bitmap change is therefore drawn immediately instead
            // of when the message queue next reaches the paint.
            Invalidate();
            Update(); 
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here, and only on an explicit Dispose. The
            // bitmaps and the ToolTip are not disposed by this method.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style initializer called from the constructor. It only creates the container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
