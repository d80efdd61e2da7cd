/*
 * Marshals one host name as an inline 256-character UTF-16 buffer, 512 bytes.
 */
using System.Runtime.InteropServices;

namespace Inkjet.Hardware {
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct BRADERIA5000HostNameStr
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
		public string HostName;
	};

}
