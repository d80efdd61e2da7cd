/*
 * Declares the types exchanged with the unmanaged MIVONO library. Every struct uses sequential
 * layout with one-byte packing, so fields sit back to back with no padding. Fixed-length arrays
 * are marshalled inline as blocks of SizeConst elements. KImage holds raw pointers, so it can only
 * be used in unsafe code.
 */
using System.Runtime.InteropServices;

namespace Inkjet.Editing.MIVONO
{
	// KImage image types.
	public enum ImageType
	{
		/// <summary>
		/// Values count up from 0 in declaration order, so reordering changes the integers they
		/// convert to.
		/// </summary>
		Unsupported,
		Unspecified,
		Byte,
		Short,
		Float
	};

	/// <summary>
	/// Describes the different types of structures used by the Unmanaged MIVONO.dll
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CurveArray
	{
		/// <summary>
		/// Stored inline as 1280 bytes, not as a pointer to an array.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1280)]
		public byte[] curve;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct KRGB
	{
		/// <summary>
		/// The fields are in B, G, R order, and the struct takes exactly three bytes.
		/// </summary>
		public byte B;
		public byte G;
		public byte R;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public unsafe struct ROI
	{
		public int coi;
		public int xOffset;
		public int yOffset;
		public int width;
		public int height;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct KImagePoint
	{
		public double x;
		public double y;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct Rect
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct TCurve
	{
		public int n_points;
		/// <summary>
		/// Inline storage: 20 points of 16 bytes each, then 256 doubles.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public KImagePoint[] points;
		public int n_samples;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public double[] samples;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public unsafe struct KImage
	{
		public int size;
		public int channels;
		public int imageType;
		public int depth;
		public int width;
		public int height;
		/// <summary>
		/// The garbage collector does not track the memory these pointers address.
		/// </summary>
		public unsafe ROI* pRoi;
		public int xDPI;
		public int yDPI;
		public int imageSize;
		public unsafe byte* pImageData;
		public int widthStep;
		/// <summary>
		/// The palette is embedded by value, not referenced.
		/// </summary>
		public TPalette Pal;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct TPalette
	{
		public ushort PalEntries;
		/// <summary>
		/// IntPtr follows process bitness, so TPalette is 10 bytes in 64-bit and 6 in 32-bit.
		/// </summary>
		public System.IntPtr pPalette;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct TLevelsParam
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] low_input;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] high_input;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] low_output;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] high_output;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public double[] gamma;
	}
}
