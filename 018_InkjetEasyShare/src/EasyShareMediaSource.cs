/*
 * Exposes the EasyShare icon as a media source that carries one EasyShareImageMediaLibrary built
 * with a reference to this source.
 */
namespace Inkjet.EasyShare
{
	using Inkjet.Core.Media;
    
    public class EasyShareMediaSource : MediaSource 
	{
		public EasyShareMediaSource()
		{
            this.Icon = global::Inkjet.EasyShare.Properties.Resources.EasyShareIcon;
            EasyShareImageMediaLibrary easySharelibrary = new EasyShareImageMediaLibrary(this);
            this.Libraries.Add(easySharelibrary);
		}
	}
}
