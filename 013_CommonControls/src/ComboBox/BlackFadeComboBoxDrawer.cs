/*
 * Paints a custom combo box by layering GDI+ steps in a fixed order: region, background, a
 * dropdown arrow bitmap near the right edge, the text, a dimming overlay when disabled, and the
 * focus effect. Positions come from the constants below. Drawing the text also tells the control,
 * through ShowTooltip, whether its text was cut off.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using CommonControls.Button;
using CommonControls.Properties;
using CommonControls.Utility;

namespace CommonControls.ComboBox
{
    public class BlackFadeComboBoxDrawer : CustomButtonDrawer
    {
        #region Constants

        protected static readonly Color ForeColor = Color.FromArgb(189, 188, 188);
        protected const int ArrowWidth = 7;
        protected const int ArrowHeight = 6;
        protected const int ArrowRightMargin = 12;
        protected const int TextLeftMargin = 7;

        #endregion

        #region IControlDrawer members

        public override void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            CustomComboBox button = control as CustomComboBox;
            if (button == null)
            {
                throw new ArgumentException("Is not a CustomComboBox", "control");
            }

            Graphics graphics = args.Graphics;
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            SetButtonRegion(button);
            DrawBackground(button, graphics);
            DrawArrow(button, graphics);
            DrawText(button, graphics);
            // The overlay runs after the arrow and text so it dims them too, and the focus effect
            // follows it undimmed.
            DrawOpacity(button, graphics);
            DrawFocusEffect(graphics, button);
        }

        #endregion
        #region Protected methods
        protected virtual void DrawArrow(CustomComboBox button, Graphics graphics)
        {
            // The arrow's right edge sits ArrowRightMargin in from the control's edge and it is
            // centred vertically with integer division, so a 100×24 control puts it at (81, 9).
            Point arrowLocation = new Point(button.Width - ArrowRightMargin - ArrowWidth, (button.Height - ArrowHeight) / 2);
            graphics.DrawImage(Resources.DropdownArrow, arrowLocation);
        }

        protected void DrawText(CustomComboBox button, Graphics graphics)
        {
            Brush textBrush = GetTextBrush(button);
            StringFormat stringFormat = new StringFormat(StringFormatFlags.LineLimit);
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;

            SizeF textSize = graphics.MeasureString(button.Text, button.Font);

            PointF textLocation = new PointF(TextLeftMargin, (button.Height - textSize.Height) / 2.0f);
            // The text area ends exactly where the arrow starts: 7 + (W − 14 − 12) = W − 19, which
            // is the arrow's X. For a 100-pixel control that leaves 74 pixels.
            float textWidth = button.Width - 2 * TextLeftMargin - ArrowRightMargin;
            // This reduces to the measured text height, so the rectangle is one line tall and
            // vertically centred; a 24-high control with 14-pixel text spans Y 5 to 19.
            float textHeight = button.Height - 2.0f * (button.Height - textSize.Height) / 2.0f;

            graphics.DrawString(button.Text, button.Font, textBrush,
                                new RectangleF(textLocation, new SizeF(textWidth, textHeight)), stringFormat);

            // Compares the unconstrained measured width with the available width, so the control
            // can offer a tooltip when the ellipsis hides part of the text.
            button.ShowTooltip = textSize.Width > textWidth;
        }

        protected override void DrawOpacity(CustomButton button, Graphics graphics)
        {
            // Only disabled controls in the Black style get the overlay; for any other case this
            // draws nothing.
            if (!button.Enabled && button.ButtonStyle.Equals(ButtonStyle.Black))
            {
                Rectangle bounds = button.ClientRectangle;
                graphics.FillRectangle(BlackFadeOpacityBrush, bounds);
            }
        }
        #endregion
    }
}
