/*
 * Reads shell icons for file names and for the generic folder as managed Icon objects. Each method
 * builds a flag set, asks the shell for an icon handle, clones it into an Icon the caller owns and
 * then destroys the native handle.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using System.IO;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Provides static methods to read system icons for both folders and files.
    /// </summary>
    /// <example>IconReader.GetFileIcon("c:\\general.xls");</example>
    public class IconReader
    {
        public enum FolderType
        {
            Open = 0,
            Closed = 1
        }

        public enum IconSize
        {
            Large = 0,
            Small = 1
        }

        /// <summary>
        /// The lookup passes the normal-file attribute, so the icon follows the name's extension
        /// and the file need not exist; only a name ending exactly in lower-case .dll is read from
        /// the file itself.
        /// </summary>
        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
			Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
			uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;
			if (linkOverlay == true) 
				flags += Shell32.SHGFI_LINKOVERLAY; 
			if (IconSize.Small == size)
				flags += Shell32.SHGFI_SMALLICON;
			else
				flags += Shell32.SHGFI_LARGEICON;
			
			if (Path.GetExtension(name) == ".dll")
			{
				Icon iconDll = Icon.ExtractAssociatedIcon(name);
				return iconDll;
			}
			
			Shell32.SHGetFileInfo(name, 
				Shell32.FILE_ATTRIBUTE_NORMAL, 
				ref shfi,
				(uint)Marshal.SizeOf(shfi),
				flags);

			// The clone is a separate icon, so the shell handle can be destroyed next without
			// breaking the returned object.
			Icon icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone(); 

			User32.DestroyIcon(shfi.hIcon);

			return icon;
        }

        public static Icon GetFolderIcon(IconSize size, FolderType folderType)
        {
			uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;
			
			if (FolderType.Open == folderType)
				flags += Shell32.SHGFI_OPENICON;
			if (IconSize.Small == size)
				flags += Shell32.SHGFI_SMALLICON;
			else
				flags += Shell32.SHGFI_LARGEICON;
			
			Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
			// A null path with the directory attribute yields the generic folder icon.
			Shell32.SHGetFileInfo(null, Shell32.FILE_ATTRIBUTE_DIRECTORY, 
				ref shfi,
				(uint)Marshal.SizeOf(shfi),
				flags);
				
			Icon IconFolder = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();

			User32.DestroyIcon(shfi.hIcon); 

			return IconFolder;
		}


    }
}
