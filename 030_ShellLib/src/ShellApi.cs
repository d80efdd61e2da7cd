using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ShellLib
{
	/// <summary>
	/// Shell namespace functions of shell32, shlwapi and the item-id-list helpers.
	/// </summary>
	public static class ShellApi
	{
		public const int S_OK = 0;
		public const int S_FALSE = 1;
		public const int MAX_PATH = 260;

		/// <summary>
		/// True for a failure HRESULT (severity bit set).
		/// </summary>
		public static bool FAILED(int hr)
		{
			return hr < 0;
		}

		/// <summary>
		/// Retrieves the IShellFolder interface of the desktop, the root of the shell namespace.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern int SHGetDesktopFolder(out IShellFolder ppshf);

		/// <summary>
		/// Binds to the parent folder of an absolute pidl; ppidlLast points into pidl.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern int SHBindToParent(IntPtr pidl, ref Guid riid, out IShellFolder ppv, out IntPtr ppidlLast);

		/// <summary>
		/// Retrieves information about an object given by its absolute pidl (SHGFI.PIDL).
		/// </summary>
		[DllImport("shell32.dll", EntryPoint = "SHGetFileInfoW", CharSet = CharSet.Unicode)]
		public static extern int SHGetFileInfo(IntPtr pidl, FILE_ATTRIBUTE dwFileAttributes, out SHFILEINFO psfi, int cbFileInfo, SHGFI uFlags);

		/// <summary>
		/// Converts a simple pidl relative to the folder into an absolute pidl.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern int SHGetRealIDL(IShellFolder psf, IntPtr pidlSimple, out IntPtr ppidlReal);

		/// <summary>
		/// Retrieves the absolute pidl of a special folder.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, CSIDL nFolder, out IntPtr ppidl);

		/// <summary>
		/// Copies the string held by a STRRET to a buffer and frees the STRRET's string.
		/// </summary>
		[DllImport("shlwapi.dll", EntryPoint = "StrRetToBufW", CharSet = CharSet.Unicode)]
		public static extern int StrRetToBuf(ref STRRET pstr, IntPtr pidl, StringBuilder pszBuf, uint cchBuf);

		/// <summary>
		/// Clones an item id list; the caller frees the copy with Marshal.FreeCoTaskMem.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern IntPtr ILClone(IntPtr pidl);

		/// <summary>
		/// Removes the last id of the list in place; false for an empty list.
		/// </summary>
		[DllImport("shell32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ILRemoveLastID(IntPtr pidl);
	}

	/// <summary>
	/// GDI functions used by ShellLib.
	/// </summary>
	public static class NativeMethods
	{
		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteObject(IntPtr hObject);
	}
}
