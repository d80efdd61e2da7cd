/*
 * Paints a BitmapRadioButton in two passes. First it draws a bitmap chosen from the button's State
 * and Checked flag, stretched over the whole client rectangle. Then it draws the button's Text on
 * top, in the same rectangle. Text placement splits the nine-way TextAlign into StringFormat's
 * horizontal and vertical alignments, and swaps left and right when RightToLeft is Yes.
 */
using Inkjet.Diagnostics.Logging;
using CommonControls.Button;
using System.Drawing;
using System.Windows.Forms;
using ButtonState = CommonControls.Button.ButtonState;

namespace CommonControls.RadioButton {
	internal class BitmapRadioButtonDrawer : IControlDrawer {
		#region Implementation of IControlDrawer

        /// <summary>
        /// Throws ArgumentException for any control that is not a BitmapRadioButton. The bitmap is
        /// drawn before the text so the text lands over the image instead of being covered by it.
        /// </summary>
        public void Draw(IPresentationSeparated control, PresentationArgs args) {
            BitmapRadioButton radioButton = control as BitmapRadioButton;
            if (radioButton == null) {
                const string message = "Is not a BitmapRadioButton";
                throw new System.ArgumentException(message, "control");
            }

            Graphics graphics = args.Graphics;
            this.DrawBitmap(radioButton, graphics);
            this.DrawText(radioButton, graphics);
        }

        #endregion

        private void DrawText(BitmapRadioButton radioButton, Graphics graphics) {
            Brush brush = GetTextBrush(radioButton);
            Rectangle rect = radioButton.ClientRectangle;
            // In StringFormat, Alignment is the horizontal placement and LineAlignment the
            // vertical one, so each is filled from its own TextAlign mapping below.
            StringFormat format = new StringFormat();
            
            format.Alignment = this.GetHorizontalTextAlignment(radioButton);
            format.LineAlignment = this.GetVerticalTextAlignment(radioButton);

            graphics.DrawString(
                radioButton.Text,
                radioButton.Font,
                brush,
                rect,
                format
            );
        }

        private void DrawBitmap(BitmapRadioButton radioButton, Graphics graphics) {
            Bitmap bitmap = this.GetStateBitmap(radioButton);
            // The bitmap is null only when neither the state-specific bitmap nor the plain
            // Checked/Unchecked bitmap is set; the background is then left unpainted and only the
            // text appears.
            if (bitmap == null) {
                return;
            }

			Rectangle rect = radioButton.ClientRectangle;
			// DrawImage with a destination rectangle scales the bitmap to the client size, so its
			// aspect ratio is not kept.
			graphics.DrawImage(bitmap, rect);
        }

        /// <summary>
        /// Every non-normal state falls back to the plain CheckedBitmap or UncheckedBitmap when its
        /// own bitmap is null. For example, a checked button under the mouse with no
        /// CheckedHighlightBitmap shows CheckedBitmap.
        /// </summary>
        private Bitmap GetStateBitmap(BitmapRadioButton radioButton) {
           Bitmap bitmap;

            switch (radioButton.State) {
                case ButtonState.Disabled:{
                    bitmap = radioButton.Checked
							 ? radioButton.CheckedDisabledBitmap ?? radioButton.CheckedBitmap
							 : radioButton.UncheckedDisabledBitmap ?? radioButton.UncheckedBitmap;

                    break;
                }
               case ButtonState.MouseDown:{
                    bitmap = radioButton.Checked
							 ? radioButton.CheckedPressedBitmap ?? radioButton.CheckedBitmap
							 : radioButton.UncheckedPressedBitmap ?? radioButton.UncheckedBitmap;

                    break;
               }
                case ButtonState.MouseOver: {
					 bitmap = radioButton.Checked
							  ? radioButton.CheckedHighlightBitmap ?? radioButton.CheckedBitmap
							  : radioButton.UncheckedHighlightBitmap ?? radioButton.UncheckedBitmap;

					 break;
				}
                case ButtonState.Normal: {
                    bitmap = radioButton.Checked
                             ? radioButton.CheckedBitmap
                             : radioButton.UncheckedBitmap;
                    break;
                }
                // Any state value outside the four listed gets the same bitmap as Normal.
                default: {
                    bitmap = radioButton.Checked
                             ? radioButton.CheckedBitmap
                             : radioButton.UncheckedBitmap;
                    break;
                }
            }

            return bitmap;
        }

        private Brush GetTextBrush(BitmapRadioButton radioButton) {
            Brush brush = new SolidBrush(radioButton.ForeColor);
            return brush;
        }

        /// <summary>
        /// Takes the row part of TextAlign: Top maps to Near, Middle to Center and Bottom to Far.
        /// Any unlisted value is centred.
        /// </summary>
        private StringAlignment GetVerticalTextAlignment(BitmapRadioButton radioButton) {
            switch (radioButton.TextAlign) {
                case System.Drawing.ContentAlignment.TopLeft: 
                case System.Drawing.ContentAlignment.TopCenter: 
                case System.Drawing.ContentAlignment.TopRight: {
                    return StringAlignment.Near;
                }
                case System.Drawing.ContentAlignment.MiddleLeft:
                case System.Drawing.ContentAlignment.MiddleCenter: 
                case System.Drawing.ContentAlignment.MiddleRight: {
                    return StringAlignment.Center;
                }
                case System.Drawing.ContentAlignment.BottomLeft: 
                case System.Drawing.ContentAlignment.BottomCenter: 
                case System.Drawing.ContentAlignment.BottomRight: {
                    return StringAlignment.Far;
                }
                default: {
                    return StringAlignment.Center;
                }
            }
        }

        /// <summary>
        /// Takes the column part of TextAlign. Left and Right swap between Near and Far when
        /// RightToLeft is Yes, so TopLeft in a right-to-left button is drawn against the right
        /// edge. Center columns and unlisted values stay centred.
        /// </summary>
        private StringAlignment GetHorizontalTextAlignment(BitmapRadioButton radioButton) {
            switch (radioButton.TextAlign) {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft: 
                case ContentAlignment.BottomLeft: {
                    if (radioButton.RightToLeft == RightToLeft.Yes) {
                        return StringAlignment.Far;
                    } else {
                        return StringAlignment.Near;
                    }
                }
                case ContentAlignment.TopCenter: 
                case ContentAlignment.MiddleCenter: 
                case ContentAlignment.BottomCenter: {
                    return StringAlignment.Center;
                }
                case ContentAlignment.TopRight: 
                case ContentAlignment.MiddleRight: 
                case ContentAlignment.BottomRight: {
                    if (radioButton.RightToLeft == RightToLeft.Yes) {
                        return StringAlignment.Near;
                    } else {
                        return StringAlignment.Far;
                    }
                }
                default: {
                    return StringAlignment.Center;
                }
            }
        }
    }
}
