using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonControls.Properties;

namespace CommonControls.TextBox
{
    /// <summary>
    /// Class that encapsulates a <see cref="CustomTextBox" />'s drawing methods
    /// </summary>
    class BlackFadeTextBoxDrawer : IControlDrawer
    {
        private static readonly Point m_TextStartPoint = new Point(7, 5);

        /// <summary>
        /// Draws a <see cref="CustomTextBox" />
        /// </summary>
        /// <param name="control">The <see cref="CustomTextBox" /> to be drawn</param>
        /// <param name="args"></param>
        /// <exception cref="ArgumentException">Thrown if the <c> control </c> is not a <see cref="CustomTextBox" /></exception>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Only a CustomTextBox supplies the BorderWidth that the frame layout depends on, so
            // any other control is rejected instead of being drawn.
            if (!(control is CustomTextBox textBox))
                throw new ArgumentException("The control is not a CustomTextBox", "control");
            // The rectangles are rebuilt on every draw, so the frame follows the current client
            // size.
            var rectangles = InitializeBackgroundRectangles(textBox);
            DrawBackground(args.Graphics, rectangles);
        }

        /// <summary>
        /// Initializes the rectangles in which the background is drawn
        /// </summary>
        /// <param name="textBox">The <see cref="CustomTextBox" />, for whom the rectangles are being created</param>
        /// <returns>The collection of all the background rectangles</returns>
        private IList<Rectangle> InitializeBackgroundRectangles(CustomTextBox textBox)
        {
            int borderWidth = textBox.BorderWidth;
            Rectangle rectangle = textBox.ClientRectangle;

            int x = rectangle.X;
            int y = rectangle.Y;
            // The middle column and row take whatever is left after two borders. For example, a
            // 100x30 client with BorderWidth 4 gives a 92x22 centre, and the right column starts
            // at x + 96.
            int width = rectangle.Width - 2 * borderWidth;
            int height = rectangle.Height - 2 * borderWidth;

            // List entries are assigned row by row starting from the top left corner of the client rectangle
            return new List<Rectangle>
                {
                    new Rectangle(x, y, borderWidth, borderWidth),
                    new Rectangle(x + borderWidth, y, width, borderWidth),
                    new Rectangle(x + borderWidth + width, y, borderWidth, borderWidth),
                    new Rectangle(x, y + borderWidth, borderWidth, height),
                    new Rectangle(x + borderWidth, y + borderWidth, width, height),
                    new Rectangle(x + borderWidth + width, y + borderWidth, borderWidth, height),
                    new Rectangle(x, y + borderWidth + height, borderWidth, borderWidth),
                    new Rectangle(x + borderWidth, y + borderWidth + height, width, borderWidth),
                    new Rectangle(x + borderWidth + width, y + borderWidth + height, borderWidth, borderWidth)
                };
        }

        /// <summary>
        /// Draws the standard background of a <see cref="CustomTextBox" />
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics" /> object, to be used for background drawing</param>
        /// <param name="rectangles">The collection of rectangles onto which the background should be drawn</param>
        private void DrawBackground(Graphics graphics, IList<Rectangle> rectangles)
        {
            // Each index must match the list order above: the top row, then the middle row, then
            // the bottom row. DrawImage scales each piece to its rectangle, so the edge and centre
            // images stretch to fill it.
            graphics.DrawImage(Resources.Textbox_TL, rectangles[0]);
            graphics.DrawImage(Resources.Textbox_TC, rectangles[1]);
            graphics.DrawImage(Resources.Textbox_TR, rectangles[2]);
            graphics.DrawImage(Resources.Textbox_ML, rectangles[3]);
            graphics.DrawImage(Resources.Textbox_MC, rectangles[4]);
            graphics.DrawImage(Resources.Textbox_MR, rectangles[5]);
            graphics.DrawImage(Resources.Textbox_BL, rectangles[6]);
            graphics.DrawImage(Resources.Textbox_BC, rectangles[7]);
            graphics.DrawImage(Resources.Textbox_BR, rectangles[8]);
        }
    }
}
