/*
 * Paints a BitmapCheckBox: it stretches a bitmap chosen from both the button State and the Checked
 * flag over the client rectangle, then draws the text on top. Each state-specific image falls back
 * to the plain checked or unchecked image that matches the current check state. If the chosen
 * image is null, nothing is painted for it. Unlike the button drawer, this drawer paints no focus
 * rectangle, and the text always uses ForeColor. The alignment rules, including the RightToLeft
 * mirroring, match the button drawer.
 */
namespace CommonControls.CheckBox
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    class BitmapCheckBoxDrawer : IControlDrawer
    {
        #region IControlDrawer Members

        /// <summary>
        /// Throws ArgumentException for a null control or for any control that is not a
        /// BitmapCheckBox.
        /// </summary>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            BitmapCheckBox checkBox = (control as BitmapCheckBox);

            if (checkBox == null)
            {
                throw new ArgumentException("Is not a BitmapCheckBox", "control");
            }

            Graphics graphics = args.Graphics;

            // The image is painted first so the text stays visible over it.
            this.DrawBitmap(checkBox, graphics);

            this.DrawText(checkBox, graphics);
        }
        #endregion

        private void DrawText(BitmapCheckBox checkBox, Graphics graphics)
        {
            Brush textBrush = this.GetTextBrush(checkBox);

            Rectangle rectangle = checkBox.ClientRectangle;

            StringFormat format = new StringFormat();
            format.Alignment = this.GetHorizontalTextAlignment(checkBox);
            format.LineAlignment = this.GetVerticalTextAlignment(checkBox);

            graphics.DrawString(checkBox.Text, checkBox.Font, textBrush, rectangle, format);
        }

        private void DrawBitmap(BitmapCheckBox checkBox, Graphics graphics)
        {
            Bitmap stateBitmap = this.GetStateBitmap(checkBox);

            // A null bitmap skips the image and leaves only the text.
            if (stateBitmap == null)
            {
                return;
            }

            Rectangle rectangle = checkBox.ClientRectangle;

            graphics.DrawImage(stateBitmap, rectangle);
        }

        private Bitmap GetStateBitmap(BitmapCheckBox checkBox)
        {
            Bitmap bitmap;

            // The check box reuses the ButtonState values from the button namespace.
            switch (checkBox.State)
            {
                case CommonControls.Button.ButtonState.Disabled:
                    {
                        // Because ?? binds tighter than ?:, each branch falls back on its own. For
                        // example, a checked box that is disabled with CheckedDisabledBitmap null
                        // uses CheckedBitmap, and an unchecked one uses UncheckedBitmap.
                        bitmap = (checkBox.Checked) ? checkBox.CheckedDisabledBitmap ?? checkBox.CheckedBitmap :
                        checkBox.UncheckedDisabledBitmap ?? checkBox.UncheckedBitmap;
                    }
                    break;
                case CommonControls.Button.ButtonState.MouseDown:
                    {
                        bitmap = (checkBox.Checked) ? checkBox.CheckedPressedBitmap ?? checkBox.CheckedBitmap :
                        checkBox.UncheckedPressedBitmap ?? checkBox.UncheckedBitmap;
                    }
                    break;
                case CommonControls.Button.ButtonState.MouseOver:
                    {
                        bitmap = (checkBox.Checked) ? checkBox.CheckedHighlightBitmap ?? checkBox.CheckedBitmap :
                        checkBox.UncheckedHighlightBitmap ?? checkBox.UncheckedBitmap;
                    }
                    break;
                case CommonControls.Button.ButtonState.Normal:
                    {
                        // Normal and any other state have no further fallback, so a null
                        // CheckedBitmap or UncheckedBitmap returns null here.
                        bitmap = checkBox.Checked ? checkBox.CheckedBitmap : checkBox.UncheckedBitmap;
                    }
                    break;
                default:
                    {
                        bitmap = checkBox.Checked ? checkBox.CheckedBitmap : checkBox.UncheckedBitmap;
                    }
                    break;
            }

            return bitmap;
        }

        private Brush GetTextBrush(BitmapCheckBox checkBox)
        {
            // One colour is used for every state.
            Brush brush = new SolidBrush(checkBox.ForeColor);

            return brush;
        }

        /// <summary>
        /// Maps the Top, Middle and Bottom rows of TextAlign to Near, Center and Far. Any other
        /// value is centred.
        /// </summary>
        private StringAlignment GetVerticalTextAlignment(BitmapCheckBox checkBox)
        {
            switch (checkBox.TextAlign)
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
        /// Left columns give Near and right columns give Far, swapped when RightToLeft is Yes.
        /// Centre columns and any other value give Center.
        /// </summary>
        private StringAlignment GetHorizontalTextAlignment(BitmapCheckBox checkBox)
        {
            switch (checkBox.TextAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    if (checkBox.RightToLeft == RightToLeft.Yes)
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
                    if (checkBox.RightToLeft == RightToLeft.Yes)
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
