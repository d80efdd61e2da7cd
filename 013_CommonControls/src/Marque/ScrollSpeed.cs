/*
 * Names five marquee scroll speeds; faster names carry smaller values.
 */
namespace CommonControls.Marque
{
	public enum ScrollSpeed
	{
		Fastest = 10,
		Fast = 25,
		Medium = 75,
		Slow = 250,
		Slowest = 500
	}
}
