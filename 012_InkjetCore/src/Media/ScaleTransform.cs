/*
 * A Transform subtype that adds nothing beyond a parameterless constructor.
 */
namespace Inkjet.Core.Media
{
    public class ScaleTransform: Transform
    {
        public ScaleTransform()
        {
            
        }
    }
}
