/*
 * Base for layout strategies that Document calls to lay itself out in place.
 */
namespace Inkjet.Printing.Layout
{
    public abstract class AbstractLayoutController
    {
        internal abstract void PerformLayout(ref Document doc);
    }
}
