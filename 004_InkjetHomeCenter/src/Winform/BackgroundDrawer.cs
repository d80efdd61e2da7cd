using System.Drawing;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.HomeCenter.Winform
{
    /// <summary>
    /// This class paints the background image of a KFS form.
    /// It is useful in this occasion that its parent is not KFS so that normal KFS Form can not be derived.
    /// </summary>
    internal static class BackgroundDrawer
    {
        /// <summary>
        /// Use image.
        /// </summary>
        private static Image m_BackGroundImage = Properties.Resources.BackGround;

        /// <summary>
        /// Height of gradient background.
        /// </summary>
        private const int GradientBackgroundHeight = 150;

        /// <summary>
        /// Draws the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public static void Draw(Graphics graphics,
                                int width,
                                int height,
                                Point scrollPosition,
                                Size minSize)
        {
            // Paints the scrolled visible area black first, then draws the image at the top-left.
            Color backColor = Color.FromArgb(0, 0, 0);
            SolidBrush solidBrush = new SolidBrush(backColor);
            Rectangle backRectangle = new Rectangle(scrollPosition.X,
                                                    scrollPosition.Y,
                                                    width - scrollPosition.X,
                                                    height - scrollPosition.Y);
            graphics.FillRectangle(solidBrush, backRectangle);

            // Scales the image by the window size against the minimum size, e.g. width 1200, min
            // 800, image 1000 gives 1500.
            Rectangle imageRectangle = new Rectangle(0,
                0,
                (int)(width * 1.0 / minSize.Width * m_BackGroundImage.Width),
                (int)(height * 1.0 / minSize.Height * m_BackGroundImage.Height));
            graphics.DrawImage(m_BackGroundImage, imageRectangle);

        }
    }
}
