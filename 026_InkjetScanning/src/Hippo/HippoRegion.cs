namespace Inkjet.Scanning.Hippo
{
    /// <summary>
    /// A picture region on a scanned page: offsets and size in 1/1200 inch, the skew angle in
    /// 1/10000 degree. IsImageRegion marks the region of the whole page.
    /// </summary>
    public class HippoRegion
    {
        public HippoRegion(double offsetX, double offsetY, double width, double height, double angle)
        {
            OffsetX = offsetX;
            OffsetY = offsetY;
            Width = width;
            Height = height;
            Angle = angle;
        }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Angle { get; set; }

        public bool IsImageRegion { get; set; }
    }
}
