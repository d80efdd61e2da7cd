/*
 * Contract for a destination step that acts on a list of images.
 */
using Inkjet.Core.Media;

using System.Collections.Generic;
using System.Drawing;

namespace Inkjet.Destination.IO
{
    public interface IDestinationAction
    {
        void Execute(IList<Inkjet.Core.Media.Image> images);
    }
}
