/*
 * Exposes the user's desktop folder as a media source. The static constructor builds one shared
 * instance, loads an embedded icon for it and attaches image and video libraries to it.
 */
using ShellLib;
using System.IO;
using Inkjet.Core.Media;
using System.Reflection;
using System.Drawing;

namespace Inkjet.Core.Sources
{
    public class DesktopMediaSource : MediaSource
    {
        public static readonly DesktopMediaSource Desktop;

        static DesktopMediaSource()
        {
            Desktop = new DesktopMediaSource();

            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream file = thisExe.GetManifestResourceStream("Inkjet.Core.Resources.DesktopIcon.png");
            // GetManifestResourceStream returns null for a missing resource, and the icon then
            // stays unset.
            if (file != null)
                Desktop.Icon = new Bitmap(file);

            Desktop.Libraries.Add(new DesktopImageMediaLibrary(Desktop));
            Desktop.Libraries.Add(new DesktopVideoMediaLibrary(Desktop));

        }

        private readonly ShellItem m_DesktopItem;

        public DesktopMediaSource()
        {
            m_DesktopItem = ShellItem.GetShellItem(ShellItem.SpecialFolder.Desktop);
            Name = m_DesktopItem.Name;
        }
    }
}
