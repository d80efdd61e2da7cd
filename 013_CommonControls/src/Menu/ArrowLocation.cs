/*
 * Names the four corners where a menu arrow can sit.
 */
namespace CommonControls.Menu
{
	public enum ArrowLocation
	{
		TopLeft = 0,
		TopRight = 1,
		BottomLeft = 2,
		BottomRight = 3
	}
}
