/*
 * Paints the crop overlay of a CropPanel: a translucent gray mask over the image area with a hole
 * where the crop bounds lie, then the bounds' frame and handles. Draw clips out the crop rectangle
 * in the rotated frame, resets the transform to fill the image area, clears the clip and lets
 * BoundsDrawer draw the frame. The rotate handle's region is divided by the panel's ZoomRatio and
 * stored in the BoundsPresentationInfo already placed on args.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using CommonControls;

namespace Inkjet.Editing.UI
{
    /// <summary>
    /// Drawer of <see cref="CropPanel"/>.
    /// </summary>
    class CropPanelDrawer : IControlDrawer
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CropPanelDrawer"/> class.
        /// </summary>
        public CropPanelDrawer()
        { }

        #region Color

        /// <summary>
        /// The color of the mask.
        /// </summary>
        private Color m_MaskColor = Color.Gray;

        /// <summary>
        /// The opacity of the mask.
        /// </summary>
        private int m_MaskOpacity = 150;

        #endregion

        /// <summary>
        /// The width of the border.
        /// </summary>
        private int m_BorderWidth = 2;

        /// <summary>
        /// Draw the control's body according to the current parameters and state.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="args"></param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Only a CropPanel is accepted; anything else throws ArgumentException naming the
            // control parameter.
            CropPanel cropPanel = control as CropPanel;
            if (cropPanel == null)
                throw new System.ArgumentException("Is not a CropPanel", "control");

            #region Shape Information

            BoundsPresentationInfo presentationInfo = new BoundsPresentationInfo();
            // Attached before drawing and filled in at the end through the same reference.
            args.PresenatationInfo = presentationInfo;

            #endregion

            #region Imagae Display Area

            Size panelSize = cropPanel.Size;
            // The image area is the panel less ImageLeftTop on both sides: a 400 x 300 panel with
            // ImageLeftTop (20, 10) gives (20, 10, 360, 280).
            Size imageDisplaySize = new Size(panelSize.Width - cropPanel.ImageLeftTop.X * 2, cropPanel.Size.Height - cropPanel.ImageLeftTop.Y * 2);
            RectangleF imageDisplayRect = new RectangleF(cropPanel.ImageLeftTop, imageDisplaySize);
            #endregion

            #region Bounds

            Graphics g = args.Graphics;
            Matrix originalMatrix = g.Transform;
            Core.Media.Bounds bounds = cropPanel.ZoomBounds((float)cropPanel.ZoomRatio, cropPanel.CropBounds);
            // Moves to the zoomed bounds' anchor and rotates by the panel's RotateAngle, so the
            // clip hole below is the rotated crop rectangle.
            g.TranslateTransform(bounds.OriginalPosition.X, bounds.OriginalPosition.Y);
            g.RotateTransform((float)cropPanel.RotateAngle);
            #endregion

            #region Mask

            int width = 0;

            RectangleF operationZoomRect = CommonControls.Utility.RectangleUtilities.ResizeRectangle(bounds.Rectangle, width);

            Rectangle iRect = new Rectangle((int)operationZoomRect.X, (int)operationZoomRect.Y, (int)operationZoomRect.Width, (int)operationZoomRect.Height);
            // Excluded in the local frame, so the hole follows the rotation; its edges are
            // truncated to whole units.
            g.ExcludeClip(iRect);

            // The transform is reset before the fill so imageDisplayRect is in panel coordinates,
            // while the clip keeps its hole.
            g.Transform = originalMatrix;
            // Both gradient stops share the colour and alpha 150 of 255, so the fill is a uniform
            // translucent gray.
            System.Drawing.Drawing2D.LinearGradientBrush backBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 1, 1), System.Drawing.Color.FromArgb(m_MaskOpacity, m_MaskColor), System.Drawing.Color.FromArgb(m_MaskOpacity, m_MaskColor), 0f);
            g.FillRectangle(backBrush, imageDisplayRect);
            #endregion

            g.ResetClip();
            // The short overload draws at zoom 1, active and dashed, and restores the transform it
            // was given.
            BoundsDrawer boundsDrawer = new BoundsDrawer();
            BoundsPresentationInfo bp = boundsDrawer.Draw(bounds, g);
            g.Transform = originalMatrix;
            #region Set Up Presentation Inforamation
            // BoundsDrawer returns the region in the bounds' local frame at zoomed scale; dividing
            // every part by ZoomRatio gives unzoomed units, so (-4, -74, 7, 7) at zoom 2 becomes
            // (-2, -37, 3.5, 3.5).
            presentationInfo.RotateButtonRegion = new RectangleF(bp.RotateButtonRegion.X / cropPanel.ZoomRatio, bp.RotateButtonRegion.Y / cropPanel.ZoomRatio, bp.RotateButtonRegion.Width / cropPanel.ZoomRatio, bp.RotateButtonRegion.Height / cropPanel.ZoomRatio);
            #endregion

        }

    }
}
