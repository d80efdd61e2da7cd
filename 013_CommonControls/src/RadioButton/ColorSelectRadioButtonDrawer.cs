/*
 * Paints a square colour-swatch radio button: a bevelled frame, a fill in the button's Color and a
 * white outline while checked. Draw runs these steps in that order, so the checked outline ends up
 * on top. Below 7 pixels in either dimension the frame is left out and the fill grows to a 2-pixel
 * inset.
 */
using System;
using System.Drawing;

namespace CommonControls.RadioButton
{
    internal class ColorSelectRadioButtonDrawer : IControlDrawer
    {
        private static readonly Color LeftTop1EdgeColor = Color.FromArgb(0x55, 0x54, 0x55);
        private static readonly Color LeftTop2EdgeColor = Color.FromArgb(0x24, 0x24, 0x24);
        private static readonly Color RightBottomEdgeColor = Color.FromArgb(0xa1, 0xa1, 0xa1);
        private static readonly Color CheckedBorderColor = Color.White;

        private static readonly Pen LeftTop1EdgePen = new Pen(LeftTop1EdgeColor);
        private static readonly Pen LeftTop2EdgePen = new Pen(LeftTop2EdgeColor);
        private static readonly Pen RightBottomEdgePen = new Pen(RightBottomEdgeColor);
        private static readonly Pen CheckedBorderPen = new Pen(CheckedBorderColor);
        /// <summary>
        /// If either the width or the height is below this value, the bevel is skipped and the fill
        /// uses the smaller inset.
        /// </summary>
        private const int MinWidthWithBorder = 7;
        #region IControlDrawer Members

        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            ColorSelectRadioButton sender = control as ColorSelectRadioButton;
            if (sender == null)
            {
                throw new ArgumentException("control is not a ColorSelectRadioButton instance.", "control");
            }
            DrawBorder(args.Graphics, sender);
            DrawColor(args.Graphics, sender);
            DrawCheckedBorder(args.Graphics, sender);
        }

        private void DrawCheckedBorder(Graphics graphics, ColorSelectRadioButton button)
        {
            if (button.Checked)
            {
                // Width - 1 and Height - 1 are used because DrawRectangle with a one-pixel pen
                // covers both end coordinates, which puts the outline on the outermost pixels.
                graphics.DrawRectangle(CheckedBorderPen, 0, 0, button.Width - 1, button.Height - 1);
            }
        }

        private void DrawBorder(Graphics graphics, ColorSelectRadioButton button)
        {
            if (button.Width < MinWidthWithBorder
                || button.Height < MinWidthWithBorder)
            {
                return;
            }
            // For a 20x20 button the dark rectangle spans 2 to 16, the second dark lines run at 3
            // from 3 to 15, and the light lines sit at x = 17 and y = 17, framing the fill at 4 to
            // 15.
            graphics.DrawRectangle(LeftTop1EdgePen, 2, 2, button.Width - 6, button.Height - 6);
            graphics.DrawLine(LeftTop2EdgePen, 3, 3, button.Width - 5, 3);
            graphics.DrawLine(LeftTop2EdgePen, 3, 3, 3, button.Height - 5);
            graphics.DrawLine(RightBottomEdgePen, button.Width - 3, 2, button.Width - 3, button.Height - 3);
            graphics.DrawLine(RightBottomEdgePen, 2, button.Height - 3, button.Width - 3, button.Height - 3);
        }

        private void DrawColor(Graphics graphics, ColorSelectRadioButton button)
        {
            Rectangle rect;
            if (button.Width < MinWidthWithBorder
                || button.Height < MinWidthWithBorder)
            {
                // The 2-pixel inset leaves a gap between the fill and the checked outline on the
                // edge pixels.
                rect = new Rectangle(2, 2, button.Width - 4, button.Height - 4);
            }
            else 
            {
                rect = new Rectangle(4, 4, button.Width - 8, button.Height - 8);
            }
            // A brush is made per call because the colour differs per button, while the static
            // pens are shared by every instance.
            using (Brush brus = new SolidBrush(button.Color))
            {
                graphics.FillRectangle(brus, rect);
            }
        }

        #endregion
    }
}
