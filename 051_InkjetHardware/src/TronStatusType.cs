/*
 * Status record marshaled sequentially with Unicode strings, matching IPrinterStatus field for
 * field. The wider printerName pushes driverName to offset 604, 316 bytes past its offset of 288
 * in LegacyBRADERIA5000StatusType, and moves every later field by the same amount.
 */
using System;
using System.Runtime.InteropServices;
using SPPrinterSDKLib;
using Inkjet.Utilities;

namespace Inkjet.Hardware
{
    #region Status
    /// <summary>
    /// Same layout as LegacyBRADERIA5000StatusType except that printerName holds 222 UTF-16 characters
    /// instead of 64, so the two layouts can't be swapped.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TronStatusType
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
        /// <summary>
        /// 444 bytes inline; one character goes to the terminator, so up to 221 survive.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 222)]
        public string printerName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string driverName;
        public UInt32 errSeverity;
        public byte photoTrayInsertedFlag;
        public byte duplexerInstalledFlag;
        public byte docFeederInstalledFlag;
        public byte manualDuplexActiveFlag;
        public byte usbFlag;
        public byte blackInkLevel;
        public byte colorInkLevel;
        public byte reserved;
        public UInt32 lastKnownMediaWidthMm;
        public UInt32 warningNum;
        public UInt32 firmwareVer;
        public UInt32 lastBtnPressTimeStamp;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string modelName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string deviceSerialNumStr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string blackInkVerStr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string colorInkVerStr;
        /// <summary>
        /// Ends at offset 1048, for a total of 1052 bytes against 736 for
        /// LegacyBRADERIA5000StatusType, so buffers and size arguments must match the struct
        /// actually used.
        /// </summary>
        public UInt32 signatureEnd;
    };
    #endregion
}
