/*
 * Paints a BitmapButton in three steps: a bitmap chosen from the button's State is stretched over
 * the client rectangle, then the text is drawn over it, then a focus rectangle is added when the
 * button is focused and set to show one. A state whose bitmap is null falls back to UpBitmap, and
 * if that is also null no image is drawn. Text colour follows the same State. The single
 * ContentAlignment in TextAlign is split into separate vertical and horizontal StringAlignment
 * values, with left and right swapped when RightToLeft is Yes.
 */
namespace CommonControls.Button
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using CommonControls;

    internal class BitmapButtonDrawer : IControlDrawer
    {
        #region IControlDrawer Members

        /// <summary>
        /// Implements IControlDrawer.Draw. Any control that is not a BitmapButton makes the `as`
        /// cast yield null, so it gets an ArgumentException, and so does a null control.
        /// </summary>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            BitmapButton button = control as BitmapButton;

            if (button == null)
            {
                throw new ArgumentException("Is not a BitmapButton", "control");
            }

            Graphics g = args.Graphics;

            // The bitmap is painted before the text so the text ends up on top of the image.
            DrawBitmap(button, g);

            DrawText(button, g);

            // The focus rectangle needs both Focused and ShowFocusRectangle, and it covers the
            // whole control from (0,0) to Width by Height.
            if (button.Focused && button.ShowFocusRectangle)
            {
                ControlPaint.DrawFocusRectangle(args.Graphics, new Rectangle(0, 0, button.Width, button.Height));
            }
        }

        #endregion

        private void DrawText(BitmapButton button, Graphics graphics)
        {
            Brush textBrush = this.GetTextBrush(button);

            Rectangle rectangle = button.ClientRectangle;

            // Both alignments travel in one StringFormat, so DrawString can place the text inside
            // the client rectangle.
            StringFormat format = new StringFormat();
            format.Alignment = this.GetHorizontalTextAlignment(button);
            format.LineAlignment = this.GetVerticalTextAlignment(button);

            graphics.DrawString(button.Text, button.Font, textBrush, rectangle, format);
        }

        private void DrawBitmap(BitmapButton button, Graphics graphics)
        {
            Bitmap stateBitmap = this.GetStateBitmap(button);

            // A null here means neither the state bitmap nor UpBitmap exists, so this method
            // paints no image at all.
            if (stateBitmap == null)
            {
                return;
            }

            Rectangle rectangle = button.ClientRectangle;

            // Drawing into the rectangle scales the bitmap to fill the client area, whatever the
            // bitmap's own size.
            graphics.DrawImage(stateBitmap, rectangle);
        }

        private Bitmap GetStateBitmap(BitmapButton button)
        {
            Bitmap bitmap = null;

            // Disabled, MouseDown, MouseOver and Normal each map to their own bitmap, and any
            // other state value uses UpBitmap.
            switch (button.State)
            {
                case ButtonState.Disabled:
                    bitmap = button.DisabledBitmap;
                    break;
                case ButtonState.MouseDown:
                    bitmap = button.DownBitmap;
                    break;
                case ButtonState.MouseOver:
                    bitmap = button.HighlightBitmap;
                    break;
                case ButtonState.Normal:
                    bitmap = button.UpBitmap;
                    break;
                default:
                    bitmap = button.UpBitmap;
                    break;
            }

            // A missing state image falls back to the normal one. For example, MouseOver with
            // HighlightBitmap null draws UpBitmap.
            if (bitmap == null)
            {
                bitmap = button.UpBitmap;
            }

            return bitmap;
        }

        private Brush GetTextBrush(BitmapButton button)
        {
            Brush brush;

            // Hover, pressed and disabled states each have their own text colour, and Normal or
            // any other state uses ForeColor.
            switch (button.State)
            {
                case ButtonState.MouseOver:
                    brush = new SolidBrush(button.ForeColorHover);
                    break;

                case ButtonState.MouseDown:
                    brush = new SolidBrush(button.ForeColorDown);
                    break;

                case ButtonState.Disabled:
                    brush = new SolidBrush(button.ForeColorDisabled);
                    break;

                default:
                    brush = new SolidBrush(button.ForeColor);
                    break;
            }

            return brush;
        }

        /// <summary>
        /// The row of TextAlign decides LineAlignment: Top gives Near, Middle gives Center and
        /// Bottom gives Far. Any value not listed is centred.
        /// </summary>
        private StringAlignment GetVerticalTextAlignment(BitmapButton button)
        {
            switch (button.TextAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    return StringAlignment.Near;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    return StringAlignment.Center;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;

                default:
                    return StringAlignment.Center;
            }
        }

        /// <summary>
        /// The column of TextAlign decides Alignment, mirrored under RightToLeft.Yes. For example,
        /// MiddleLeft returns Near normally but Far when RightToLeft is Yes, which puts the text at
        /// the right edge.
        /// </summary>
        private StringAlignment GetHorizontalTextAlignment(BitmapButton button)
        {
            switch (button.TextAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    if (button.RightToLeft == RightToLeft.Yes)
                    {
                        return StringAlignment.Far;
                    }
                    else
                    {
                        return StringAlignment.Near;
                    }


                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return StringAlignment.Center;

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    if (button.RightToLeft == RightToLeft.Yes)
                    {
                        return StringAlignment.Near;
                    }
                    else
                    {
                        return StringAlignment.Far;
                    }
                default:
                    return StringAlignment.Center;
            }
        }
    }
}
