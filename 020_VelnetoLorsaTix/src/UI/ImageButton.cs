/*
 * A button that shows one of four images for its disabled, pressed, hovered and normal states.
 * Property setters and mouse and enabled-change events update two flags and call SetImage, which
 * picks one image and assigns it to Image. OnPaint draws that image over the background, and falls
 * back to the normal button drawing when the chosen image is null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Drawing=System.Drawing;

namespace Velneto.LorsaTix.UI
{
    public class ImageButton : Button
    {
        /// <summary>
        /// Button that displays an image.
        /// Immediately after constructed the button takes the following actions...
        /// DoubleBuffered = true
        /// This causes buttons in the same container to paint flicker free.
        /// </summary>
        public ImageButton()
            : base()
        {
            DoubleBuffered = true;
        }

        [Description( "The image to display when the button is up" )]
        [Category( "Appearance" )]
        public Drawing.Image ImageUp
        {
            get
            {
                return m_imageUp;
            }
            set
            {
                // SetImage is called only when a different image object is assigned; assigning the
                // current image again does nothing.
                if ( m_imageUp != value )
                {
                    m_imageUp = value;
                    SetImage();
                }
            }
        }

        [Category( "Appearance" )]
        [Description( "The image to display when the button is down" )]
        public Drawing.Image ImageDown
        {
            get
            {
                return m_imageDown;
            }
            set
            {
                if ( m_imageDown != value )
                {
                    m_imageDown = value;
                    SetImage();
                }
            }
        }

        [Category( "Appearance" )]
        [Description( "The image to display when the mouse is over the button" )]
        public Drawing.Image ImageOver
        {
            get
            {
                return m_imageOver;
            }
            set
            {
                if ( m_imageOver != value )
                {
                    m_imageOver = value;
                    SetImage();
                }
            }
        }

        [Category( "Appearance" )]
        [Description( "The image to display when the button is disabled" )]
        public Drawing.Image ImageDisabled
        {
            get
            {
                return m_imageDisabled;
            }
            set
            {
                if ( m_imageDisabled != value )
                {
                    m_imageDisabled = value;
                    SetImage();
                }
            }
        }

        /// <summary>
        /// Draws the background and then the current image at the top-left at its own size, with no
        /// scaling to the button bounds. Text, border and focus cues are drawn only when Image is
        /// null.
        /// </summary>
        protected override void OnPaint( PaintEventArgs a_painteventargs )
        {
            // Don't let button paint the normal background if there is an image,
            // since the normal background is opaque and will blot out the image.
            base.OnPaintBackground( a_painteventargs );
            if ( Image != null )
            {
                a_painteventargs.Graphics.DrawImage( Image, new Drawing.Rectangle( 0, 0, Image.Width, Image.Height ));
            }
            else
            {
                base.OnPaint( a_painteventargs );
            }
        }

        protected override void OnMouseEnter( EventArgs a_eventargs )
        {
            base.OnMouseEnter( a_eventargs );
            m_blMouseOver = true;
            SetImage();
        }

        protected override void OnMouseLeave( EventArgs a_eventargs )
        {
            base.OnMouseLeave( a_eventargs );
            m_blMouseOver = false;
            SetImage();
        }

        protected override void OnMouseDown( MouseEventArgs a_mouseeventargs )
        {
            base.OnMouseDown( a_mouseeventargs );
            // True when the pressed button is Left: for a right click, Right & Left is None, which
            // differs from Right, so the pressed state is not set.
            if ( a_mouseeventargs.Button == ( a_mouseeventargs.Button & MouseButtons.Left ) )
            {
                m_blDown = true;
                SetImage();
            }
        }

        protected override void OnMouseUp( MouseEventArgs a_mouseeventargs )
        {
            // Any button release clears the pressed state, even if the press was ignored above.
            base.OnMouseUp( a_mouseeventargs );
            m_blDown = false;
            SetImage();
        }

        protected override void OnEnabledChanged( EventArgs a_eventargs )
        {
            base.OnEnabledChanged( a_eventargs );
            SetImage();
        }

        /// <summary>
        /// Priority runs disabled, then pressed, then hovered, then normal. For example, an enabled
        /// button that is both pressed and hovered shows ImageDown, and a disabled one shows
        /// ImageDisabled whatever the mouse does. A null state image leaves Image null, so OnPaint
        /// draws a plain button.
        /// </summary>
        private void SetImage()
        {
            if ( !Enabled )
            {
                Image = ImageDisabled;
            }
            else
            {
                if ( m_blDown )
                {
                    Image = ImageDown;
                }
                else
                {
                    if ( m_blMouseOver )
                    {
                        Image = ImageOver;
                    }
                    else
                    {
                        Image = ImageUp;
                    }
                }
            }
        }

        private Drawing.Image m_imageUp;
        private Drawing.Image m_imageDown;
        private Drawing.Image m_imageOver;
        private Drawing.Image m_imageDisabled;
        private Boolean m_blDown;
        private Boolean m_blMouseOver;
    }
}
