/*
 * A Transform subclass that adds nothing beyond an empty constructor.
 */
namespace Inkjet.Core.Media
{
    public class RotateTransform : Transform
    {
        public RotateTransform()
        {
        }
    }
}
