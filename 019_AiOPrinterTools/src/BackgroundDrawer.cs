using System.Drawing;
using AiOPrinterTools.Properties;

namespace AiOPrinterTools
{
    /// <summary>
    /// Paints the form background: a black fill followed by the background image scaled to the
    /// window.
    /// </summary>
    internal static class BackgroundDrawer
    {
        /// <summary>
        /// Gradient background height in a 600 x 600 window.
        /// </summary>
        private const int GradientBackgroundHeight = 150;

        private static Image m_BackGroundImage = Resources.BackGround;

        /// <summary>
        /// Draws the background.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="scrollPosition">The scroll position.</param>
        /// <param name="minSize">The minimum size.</param>
        public static void Draw(Graphics graphics, int width, int height, Point scrollPosition, Size minSize)
        {
            Color backgroundColor = Color.FromArgb(0, 0, 0);
            SolidBrush brushColor = new SolidBrush(backgroundColor);
            // The rectangle starts at the scroll offset, so a scrolled panel (negative offset)
            // still gets its full area covered in black.
            Rectangle rectWindow = new Rectangle(scrollPosition.X, scrollPosition.Y, width - scrollPosition.X, height - scrollPosition.Y);
            graphics.FillRectangle(brushColor, rectWindow);

            // Each axis is scaled by the window against the minimum size, so at the minimum size
            // the image is drawn at its own size.
            var imageRect = new Rectangle(
                0,0,
                (int)(width * 1d / minSize.Width * m_BackGroundImage.Width),
                (int)(height * 1d / minSize.Height * m_BackGroundImage.Height));
            graphics.DrawImage(m_BackGroundImage, imageRect);
        }
    }
}
