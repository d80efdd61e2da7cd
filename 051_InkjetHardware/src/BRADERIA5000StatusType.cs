/*
 * Mirrors a fixed binary status record field by field. Sequential layout keeps declaration order,
 * and with CharSet.Unicode each ByValTStr string becomes an inline UTF-16 array of SizeConst
 * characters, holding at most SizeConst - 1 characters plus a terminator. With fourteen UInt32s,
 * eight Bytes and 494 characters, Marshal.SizeOf gives 1052 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Inkjet.Hardware {

	// Props that correspond to device, servstat, prntstat, and plservice tables
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct BRADERIA5000StatusType
	{
		public UInt32 signatureBegin;
		public UInt32 state;
		public UInt32 errNum;
		public UInt32 jobID;
		public UInt32 progress;
		public UInt32 pagesSent;
		public UInt32 pagesPrinted;
		public UInt32 totalPages;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string jobName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 222)]
		public string printerName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string driverName;
		public UInt32 errSeverity;
		/// <summary>
		/// The eight single bytes, reserved included, add up to eight, so lastKnownMediaWidthMm
		/// stays on a four-byte boundary with no padding.
		/// </summary>
		public Byte	photoTrayInsertedFlag;
		public Byte duplexerInstalledFlag;
		public Byte docFeederInstalledFlag;
		public Byte	manualDuplexActiveFlag;
		public Byte usbFlag; // Flag indicating printer connected by USB cable
		public Byte blackInkLevel; // Values are 0..4, 255 if unknown
		public Byte colorInkLevel;
		public Byte reserved;
		public UInt32 lastKnownMediaWidthMm;
		public UInt32 warningNum;
		public UInt32 firmwareVer;
		public UInt32 lastBtnPressTimeStamp;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string modelName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string deviceSerialNumStr;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
		public string blackInkVerStr; // i.e 0000
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
		public string colorInkVerStr;
		public UInt32 signatureEnd;

	}
}
