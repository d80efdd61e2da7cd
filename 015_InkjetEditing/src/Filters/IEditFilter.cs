/*
 * Declares the filter contract; Apply takes the bitmap by ref, so a filter may replace it.
 */
using System.Drawing;

namespace Inkjet.Editing.Filters
{
    public interface IEditFilter
    {
        bool Apply(ref Bitmap image);
    }
}
