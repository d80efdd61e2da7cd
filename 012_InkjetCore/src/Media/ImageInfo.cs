using System.Drawing;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// How an image is shown in the preview: zoom steps (the zoom is ZoomRatio raised to
    /// ZoomValue), the offset as a fraction of the image size, and the rotation the user chose.
    /// </summary>
    public class ImageInfo
    {
        public const int MaxZoomValue = 10;

        public ImageInfo()
        {
            ZoomRatio = 1.1;
        }

        public double ZoomRatio { get; set; }

        public int ZoomValue { get; set; }

        public PointF Offset { get; set; }

        public int UserRotateValue { get; set; }

        public bool CanZoomIn
        {
            get { return ZoomValue < MaxZoomValue; }
        }

        public bool CanZoomOut
        {
            get { return ZoomValue > 0; }
        }

        /// <summary>
        /// Back to no zoom, no offset and no rotation.
        /// </summary>
        public void Reset()
        {
            ZoomValue = 0;
            Offset = PointF.Empty;
            UserRotateValue = 0;
        }
    }
}
