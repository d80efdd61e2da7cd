using System.Drawing;
using Inkjet.Core.Media;

namespace Inkjet.Editing
{
    /// <summary>
    /// Renders the image with the journal's edits applied and returns a bitmap; the source image is
    /// passed separately from the journal of edits.
    /// </summary>
    public interface IEditor
    {
        /// <summary>
        /// Retrieves an edited image for a given image, bsed on a given
        /// edit journal.
        /// </summary>
        /// <param name="image">The image for which to apply edit to it.</param>
        /// <param name="editJournal">A journal of edits that needs to be applied
        /// on the image.</param>
        /// <returns></returns>
        Bitmap Edit(Inkjet.Core.Media.Image image, IEditJournal editJournal);
    }
}
