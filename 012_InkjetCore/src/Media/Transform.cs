/*
 * Empty abstract base with no members of its own.
 */
namespace Inkjet.Core.Media
{
    public abstract class Transform
    {
        protected Transform() 
        {
        }
    }
}
