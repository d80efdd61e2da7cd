/*
 * A media source that sets its Facebook icon and then adds one FacebookImageMediaLibrary. The icon
 * comes first because the library copies source.Icon onto its root folder.
 */
using Inkjet.Core.Media;

namespace Inkjet.Facebook
{
    public class FacebookMediaSource : MediaSource
    {
        #region Constructor

        public FacebookMediaSource()
        {
            Icon = Properties.Resources.FacebookIcon;
            var facebookImageMediaLibrary = new FacebookImageMediaLibrary(this);
            Libraries.Add(facebookImageMediaLibrary);
        }

        #endregion
    }
}
