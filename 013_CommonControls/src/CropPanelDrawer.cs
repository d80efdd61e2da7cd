/*
 * Draws a crop panel as a semi-transparent gray mask over the control, leaving the crop area
 * uncovered. It then draws the crop reticle and passes the reticle's rotate-button region back
 * through the presentation args. The clip is set up in the panel's rotated frame, while the fill
 * is done unrotated.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using CommonControls.Crop;
using CommonControls.Utility;
using CommonControls.Reticals;

namespace CommonControls
{
    class CropPanelDrawer : IControlDrawer
    {
        /// <summary>
        /// Drawing the control and set the control's presentation info.
        /// </summary>
        /// <param name="control">The control to be drawn.</param>
        /// <param name="args">The presentation args includes the drawing context and control's info.</param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            CropPanel cropPanel = control as CropPanel;
            // Any control other than a CropPanel is rejected before anything is drawn.
            if (cropPanel == null)
            {
                throw new ArgumentException("Is not a CropPanel", "control");
            }

            CropPanelPresentationInfo presentationInfo = new CropPanelPresentationInfo();
            args.PresenatationInfo = presentationInfo;

            RectangleF controlBoundingRectangle = new RectangleF(Point.Empty, cropPanel.Size);

            Graphics graphics = args.Graphics;
            // The crop rectangle is excluded while this translation and rotation apply, so the
            // uncovered hole follows the panel's rotation.
            graphics.TranslateTransform(cropPanel.OriginalPosition.X, cropPanel.OriginalPosition.Y);
            graphics.RotateTransform(cropPanel.RotateAngle);

            //this rectangle will be cropped.
            int borderWidth = 0;
            RectangleF resizeRectangle = RectangleUtilities.ResizeRectangle(cropPanel.CropRetical.Rectangle, borderWidth);

            // Casting truncates each value, so an X of 10.7 becomes 10.
            Rectangle cropRect = new Rectangle((int)resizeRectangle.X, (int)resizeRectangle.Y,
                (int)resizeRectangle.Width, (int)resizeRectangle.Height);
            graphics.ExcludeClip(cropRect);

            // The excluded area keeps its rotated shape after the reset, so the fill covers the
            // unrotated control bounds around it.
            graphics.ResetTransform();
            // Both gradient colours are equal, so the fill is a flat gray at alpha 150 of 255.
            LinearGradientBrush m_MaskBrush = new LinearGradientBrush(new Rectangle(0, 0, 1, 1),
                             Color.FromArgb(m_MaskOpacity, m_MaskColor),
                             Color.FromArgb(m_MaskOpacity, m_MaskColor),
                             0.0f);
            graphics.FillRectangle(m_MaskBrush, controlBoundingRectangle);
            graphics.ResetClip();

            ReticalDrawer drawer = new ReticalDrawer();
            ReticalPresentationInfo retInfo = drawer.Draw(cropPanel.CropRetical, graphics);

            presentationInfo.RotateButtonRegion = retInfo.RotateButtonRegion;
        }

        private Color m_MaskColor = Color.Gray;
        private int m_MaskOpacity = 150;
        private int m_BorderWidth = 2;
    }
}
