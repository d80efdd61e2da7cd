using System.Runtime.InteropServices;

namespace Inkjet.Hardware {
	/// <summary>
	/// Kind of a quick dial entry as the printer keeps it.
	/// </summary>
	public enum BRADERIA5000AddrTypeEnum
	{
		BRADERIA5000_ADDRTYPE_NULL = 0,
		BRADERIA5000_ADDRTYPE_QUICKDIAL_NUMBER
	};

	/// <summary>
	/// One quick dial entry, passed to and from the SDK as its packed bytes. Name and address keep
	/// one slot for the terminator beyond the caps ComSDK applies (39 and 49 characters).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
	public struct BRADERIA5000AddrType
	{
		public BRADERIA5000AddrTypeEnum Type;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=40)]
		public string Name;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
		public string Addr;
	};

	/// <summary>
	/// An IPv4 address as four bytes, n1 first (n1.n2.n3.n4).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct BRADERIA5000IPAddrType
	{
		public byte n1;
		public byte n2;
		public byte n3;
		public byte n4;

		public override string ToString()
		{
			return string.Format("{0}.{1}.{2}.{3}", n1, n2, n3, n4);
		}
	};

}
