using System;
using System.Runtime.InteropServices;

namespace ShellLib
{
	/// <summary>
	/// Attributes of shell items (SFGAO_*).
	/// </summary>
	[Flags]
	public enum SFGAO : uint
	{
		NONE = 0,
		CANRENAME = 0x00000010,
		LINK = 0x00010000,
		SHARE = 0x00020000,
		HIDDEN = 0x00080000,
		STORAGE = 0x00000008,
		STREAM = 0x00400000,
		FILESYSTEM = 0x40000000,
		FOLDER = 0x20000000,
		BROWSABLE = 0x08000000,
		HASSUBFOLDER = 0x80000000,
		CONTENTSMASK = 0x80000000
	}

	/// <summary>
	/// Special folder ids (CSIDL_*).
	/// </summary>
	public enum CSIDL
	{
		DESKTOP = 0x0000,
		CONTROLS = 0x0003,
		PERSONAL = 0x0005,
		MYDOCUMENTS = 0x0005,
		MYVIDEO = 0x000e,
		BITBUCKET = 0x000a,
		DRIVES = 0x0011,
		NETWORK = 0x0012
	}

	/// <summary>
	/// Flags of SHGetFileInfo (SHGFI_*).
	/// </summary>
	[Flags]
	public enum SHGFI : uint
	{
		ICON = 0x000000100,
		DISPLAYNAME = 0x000000200,
		TYPENAME = 0x000000400,
		ATTRIBUTES = 0x000000800,
		LARGEICON = 0x000000000,
		SMALLICON = 0x000000001,
		OPENICON = 0x000000002,
		PIDL = 0x000000008,
		USEFILEATTRIBUTES = 0x000000010
	}

	/// <summary>
	/// Which items EnumObjects lists (SHCONTF_*).
	/// </summary>
	[Flags]
	public enum SHCONTF : uint
	{
		FOLDERS = 0x0020,
		NONFOLDERS = 0x0040,
		INCLUDEHIDDEN = 0x0080
	}

	/// <summary>
	/// Forms of display name (SHGDN_*).
	/// </summary>
	[Flags]
	public enum SHGNO : uint
	{
		NORMAL = 0x0000,
		INFOLDER = 0x0001,
		FOREDITING = 0x1000,
		FORADDRESSBAR = 0x4000,
		FORPARSING = 0x8000,
		SHGDN_NORMAL = NORMAL,
		SHGDN_INFOLDER = INFOLDER,
		SHGDN_FOREDITING = FOREDITING,
		SHGDN_FORPARSING = FORPARSING
	}

	/// <summary>
	/// How CompareIDs compares (SHCIDS_*).
	/// </summary>
	public enum SHCIDS : uint
	{
		ALLFIELDS = 0x80000000,
		CANONICALONLY = 0x10000000
	}

	/// <summary>
	/// File attributes passed to SHGetFileInfo.
	/// </summary>
	[Flags]
	public enum FILE_ATTRIBUTE : uint
	{
		NONE = 0,
		READONLY = 0x00000001,
		HIDDEN = 0x00000002,
		DIRECTORY = 0x00000010,
		NORMAL = 0x00000080
	}

	/// <summary>
	/// A string returned by IShellFolder.GetDisplayNameOf.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 272)]
	public struct STRRET
	{
		public enum RetVal : uint
		{
			STRRET_WSTR = 0,
			STRRET_OFFSET = 1,
			STRRET_CSTR = 2
		}

		public uint uType;
		/// <summary>
		/// The union: the string pointer (WSTR), the offset into the pidl (OFFSET) or the
		/// first bytes of the inline string (CSTR).
		/// </summary>
		public IntPtr pOleStr;
	}

	/// <summary>
	/// Information returned by SHGetFileInfo.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct SHFILEINFO
	{
		public IntPtr hIcon;
		public int iIcon;
		public uint dwAttributes;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SIZE
	{
		public int cx;
		public int cy;
	}
}
