using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ShellLib
{
	/// <summary>
	/// A folder of the shell namespace (shobjidl.h; methods in vtable order).
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214E6-0000-0000-C000-000000000046")]
	public interface IShellFolder
	{
		[PreserveSig]
		int ParseDisplayName(IntPtr hwnd, IntPtr pbc, [MarshalAs(UnmanagedType.LPWStr)] string pszDisplayName,
			out uint pchEaten, out IntPtr ppidl, ref SFGAO pdwAttributes);

		[PreserveSig]
		int EnumObjects(IntPtr hwnd, SHCONTF grfFlags, out IEnumIDList ppenumIDList);

		[PreserveSig]
		int BindToObject(IntPtr pidl, IntPtr pbc, ref Guid riid, out IShellFolder ppv);

		[PreserveSig]
		int BindToStorage(IntPtr pidl, IntPtr pbc, ref Guid riid, out IntPtr ppv);

		[PreserveSig]
		int CompareIDs(SHCIDS lParam, IntPtr pidl1, IntPtr pidl2);

		[PreserveSig]
		int CreateViewObject(IntPtr hwndOwner, ref Guid riid, out IntPtr ppv);

		[PreserveSig]
		int GetAttributesOf(int cidl, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] apidl, ref SFGAO rgfInOut);

		[PreserveSig]
		int GetUIObjectOf(IntPtr hwndOwner, int cidl, ref IntPtr apidl, ref Guid riid, IntPtr rgfReserved, out IUnknown ppv);

		[PreserveSig]
		int GetDisplayNameOf(IntPtr pidl, SHGNO uFlags, out STRRET pName);

		[PreserveSig]
		int SetNameOf(IntPtr hwnd, IntPtr pidl, [MarshalAs(UnmanagedType.LPWStr)] string pszName, SHGNO uFlags, out IntPtr ppidlOut);
	}

	/// <summary>
	/// Enumerates the item ids of a folder.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F2-0000-0000-C000-000000000046")]
	public interface IEnumIDList
	{
		[PreserveSig]
		int Next(int celt, out IntPtr rgelt, out int pceltFetched);

		[PreserveSig]
		int Skip(int celt);

		[PreserveSig]
		int Reset();

		[PreserveSig]
		int Clone(out IEnumIDList ppenum);
	}

	/// <summary>
	/// Extracts a thumbnail image of a shell item.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("BB2E617C-0920-11d1-9A0B-00C04FC2D6C1")]
	public interface IExtractImage
	{
		[PreserveSig]
		int GetLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszPathBuffer, int cch, ref int pdwPriority,
			ref SIZE prgSize, int dwRecClrDepth, ref int pdwFlags);

		[PreserveSig]
		int Extract(out IntPtr phBmpThumbnail);
	}

	/// <summary>
	/// Any COM object, to be cast to the interface asked for.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("00000000-0000-0000-C000-000000000046")]
	public interface IUnknown
	{
	}
}
