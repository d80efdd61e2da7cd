/*
 * Renders a ScanPreviewPanel: its image at the zoomed size and offset by the panel's picture
 * position, then each scan frame retical on top. Draw checks the control type and stores fresh
 * presentation info on args. It returns early without an image; otherwise PrepareDrawing sets the
 * clip and offset, and DrawImage and DrawReticals paint in that order. DrawReticals collects each
 * retical's rotate handle region into that info.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using CommonControls.Reticals;

namespace CommonControls.ScanPreview
{
    internal class ScanPreviewPanelDrawer : IControlDrawer
    {
        #region IControlDrawer Members

        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            ScanPreviewPanel scanPreviewPanel = control as ScanPreviewPanel;
            if (scanPreviewPanel == null)
            {
                throw new ArgumentException("Is not a ScanPreviewPanel", "control");
            }

            ScanPreviewPresentationInfo presentationInfo = new ScanPreviewPresentationInfo();
            // Assigned before the image check, so args carries an empty info even when nothing is
            // drawn.
            args.PresenatationInfo = presentationInfo;

            // If there is not any image, draw nothing
            if (scanPreviewPanel.Image == null)
            {
                return;
            }

            Graphics graphics = args.Graphics;
            PrepareDrawing(scanPreviewPanel, graphics);
            this.DrawImage(scanPreviewPanel, args);
            this.DrawReticals(scanPreviewPanel, args);
        }

        #endregion

        private static void PrepareDrawing(ScanPreviewPanel scanPreviewPanel, Graphics graphics)
        {
            // The clip and translation stay set on args.Graphics for the image and reticals drawn
            // afterwards. Translating by the negated PictureLeftTopPoint makes the content at that
            // point appear at the origin, e.g. content at (30,10) lands at (0,0).
            graphics.SetClip(scanPreviewPanel.ClientRectangle);

            PointF location = scanPreviewPanel.PictureLeftTopPoint;
            graphics.TranslateTransform(-location.X, -location.Y);
        }

        private void DrawImage(ScanPreviewPanel scanPreviewPanel, PresentationArgs args)
        {
            if (scanPreviewPanel.Image == null)
            {
                return;
            }

            Graphics graphics = args.Graphics;
            SizeF sizeBeforeZoom = scanPreviewPanel.ImageSizeBeforeZoom;
            // Example: 400x300 at ZoomRatio 1.5 is drawn as 600x450 at the origin.
            SizeF size = new SizeF((float)(sizeBeforeZoom.Width * scanPreviewPanel.ZoomRatio), (float)(sizeBeforeZoom.Height * scanPreviewPanel.ZoomRatio));
            RectangleF imageRect = new RectangleF(PointF.Empty, size);

            graphics.DrawImage(scanPreviewPanel.Image, imageRect);
        }

        private void DrawReticals(ScanPreviewPanel scanPreviewPanel, PresentationArgs args)
        {
            if (scanPreviewPanel.Image == null)
            {
                return;
            }

            if (scanPreviewPanel.ScanFrameReticals.Count == 0)
            {
                return;
            }

            Graphics graphics = args.Graphics;
            List<Retical> reticals = scanPreviewPanel.ScanFrameReticals;
            ScanPreviewPresentationInfo presentationInfo = args.PresenatationInfo as ScanPreviewPresentationInfo;

            ReticalDrawer drawer = new ReticalDrawer();
            // Reticals are scaled by both ratios combined, e.g. 0.5 * 2 = 1.
            float zoomRatio = (float)(scanPreviewPanel.DisplayZoomRatio * scanPreviewPanel.ZoomRatio);
            foreach (Retical retical in reticals)
            {
                // The selected retical is skipped here and drawn after the loop, so it paints over
                // the others in the active color; all others are drawn inactive.
                bool isActive = (scanPreviewPanel.SelectedRetical == retical);
                if (!isActive)
                {
                    ReticalPresentationInfo info = drawer.Draw(retical, graphics, zoomRatio, isActive);
                    // Regions are keyed by retical and lie in that retical's unzoomed local frame,
                    // as returned by ReticalDrawer.
                    presentationInfo.RotateHandleRegions.Add(retical, info.RotateButtonRegion);
                }
            }

            if (scanPreviewPanel.SelectedRetical != null)
            {
                ReticalPresentationInfo info = drawer.Draw(scanPreviewPanel.SelectedRetical, graphics, zoomRatio, true);
                presentationInfo.RotateHandleRegions.Add(scanPreviewPanel.SelectedRetical, info.RotateButtonRegion);
            }
        }
    }
}
