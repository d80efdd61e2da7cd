/*
 * Media source with the Picasa icon and a single PicasaImageMediaLibrary that is constructed with
 * this source.
 */
using Inkjet.Core.Media;
using Inkjet.Core.Settings;

namespace Inkjet.Picasa
{
    public class PicasaMediaSource : MediaSource
    {
        public PicasaMediaSource()
        {
            Icon = Properties.Resources.PicasaIcon;

            // Create the media library
            var library = new PicasaImageMediaLibrary(this);

            Libraries.Add(library);
        }
    }

}
