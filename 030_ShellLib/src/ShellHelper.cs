using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ShellLib
{
	/// <summary>
	/// Static wrappers over the desktop IShellFolder, the root of every absolute pidl.
	/// </summary>
	public static class ShellHelper
	{
		/// <summary>
		/// The desktop shell folder.
		/// </summary>
		public static IShellFolder DesktopFolder
		{
			get
			{
				// Each access asks SHGetDesktopFolder again; the object is not released here.
				IShellFolder desktopFolder;
				ShellApi.SHGetDesktopFolder(out desktopFolder);
				return desktopFolder;
			}
		}

		/// <summary>
		/// Get the pidl of the specified file/folder.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static IntPtr GetPidlFromPath(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentException("path can not be null or empty.", "path");
			}
			IntPtr pidl;
			uint eaten;
			SFGAO sfgao = SFGAO.NONE;
			// Parsing from the desktop yields an absolute pidl. The caller owns it and frees it
			// with Marshal.FreeCoTaskMem, as ShellItem does.
			int hr = DesktopFolder.ParseDisplayName(IntPtr.Zero, IntPtr.Zero, path, out eaten, out pidl, ref sfgao);
			if (ShellApi.FAILED(hr))
			{
				string msg = string.Format("Parse the specified path failed with {0} -- {1}", hr, path);
				throw new COMException(msg, hr);
			}
			return pidl;
		}

		/// <summary>
		/// Get the display name from IShellFolder and relative item's pidl.
		/// </summary>
		/// <param name="parentFolder"></param>
		/// <param name="relatedPidl"></param>
		/// <returns></returns>
		public static string GetDisplayName(IShellFolder parentFolder, IntPtr relatedPidl)
		{
			if (parentFolder == null)
			{
				throw new ArgumentNullException("parentFolder");
			}
			if (relatedPidl == IntPtr.Zero)
			{
				throw new ArgumentException("relatedPidl can not be a null pointer.", "relatedPidl");
			}
			STRRET ret;
			int hr = parentFolder.GetDisplayNameOf(relatedPidl, SHGNO.NORMAL, out ret);
			if (ShellApi.FAILED(hr))
			{
				string msg = string.Format("Get the display name failed with {0}.", hr);
				throw new COMException(msg, hr);
			}
			// MAX_PATH-sized buffer; StrRetToBuf truncates longer names to fit.
			StringBuilder buffer = new StringBuilder(ShellApi.MAX_PATH);
			hr = ShellApi.StrRetToBuf(ref ret, relatedPidl, buffer, (uint)buffer.Capacity);
			if (ShellApi.FAILED(hr))
			{
				string msg = string.Format("Parse the display name failed with {0}.", hr);
				throw new COMException(msg, hr);
			}
			return buffer.ToString();
		}

		/// <summary>
		/// Compare two pidls is equal.
		/// </summary>
		/// <param name="pidl1"></param>
		/// <param name="pidl2"></param>
		/// <returns></returns>
		public static bool IsPidlEqual(IntPtr pidl1, IntPtr pidl2)
		{
			// CANONICALONLY asks only whether the items are the same; only S_OK counts as equal,
			// and any other result, including a failure code, gives false.
			int hr = DesktopFolder.CompareIDs(SHCIDS.CANONICALONLY, pidl1, pidl2);
			return (hr == ShellApi.S_OK);
		}
	}
}
