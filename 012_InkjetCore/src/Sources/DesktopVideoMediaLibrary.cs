/*
 * A video library rooted at the desktop. The source-only constructor builds the root folder from
 * the desktop shell item and gives it the source's icon, while the other constructor takes a
 * ready-made root. Sub-folder queries are not served by the library and throw
 * NotSupportedException.
 */
using ShellLib;
using Inkjet.Core.Media;
using System.IO;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Sources
{
    public class DesktopVideoMediaLibrary : VideoMediaLibrary
    {
        public DesktopVideoMediaLibrary(DesktopMediaSource source) : base(source)
        {
            ShellItem shellItem = ShellItem.GetShellItem(ShellItem.SpecialFolder.Desktop);
            Root = new DesktopMediaFolder(shellItem, null, this);
            Root.Icon = source.Icon;
        }

        public DesktopVideoMediaLibrary(DesktopMediaSource source, MediaFolder root) : base(source, root)
        {
        }

        /// <summary>
        /// 创建MediaFile
        /// </summary>
        /// <param name="folder">所属媒体库夹</param>
        /// <param name="filePath">路径</param>
        /// <returns></returns>
        MediaFile CreateMediaFile(MediaFolder folder, string filePath)
        {
            // Creates a file bound to the given folder and sets its local path to its full path,
            // so the two agree.
            VideoMediaFile file = new VideoMediaFile(Path.GetFileName(filePath), filePath, folder);
            file.LocalPath = file.FullPath;
            return file;
        }

        public override bool HasSubFolders(MediaFolder folder)
        {
            // As in DesktopImageMediaLibrary: the desktop folders answer this themselves.
            throw new System.NotSupportedException();
        }

        public override bool RefreshSubFolders(MediaFolder folder)
        {
            // Throws unconditionally, like HasSubFolders.
            throw new System.NotSupportedException();
        }
    }
}
