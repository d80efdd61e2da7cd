/*
 * An internal class in the scroll namespace that declares no members.
 */
namespace CommonControls.Scroll
{
	internal class Win32
	{
	}
}
