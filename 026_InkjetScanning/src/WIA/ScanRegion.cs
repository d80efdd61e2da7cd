/*
 * Stores a rectangle to scan as left, top, width and height, fixed once constructed.
 */
namespace Inkjet.Scanning.WIA
{
	public class ScanRegion
	{
		public double Left { get; private set; }
		public double Top { get; private set; }
		public double Width { get; private set; }
		public double Height { get; private set; }

		public ScanRegion(double left, double top, double width, double height)
		{
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}
	}
}
