/*
 * Fixed-size status record marshaled sequentially with Unicode strings, so its managed fields map
 * one to one onto a 736-byte native buffer ending with signatureEnd at offset 732.
 */
using System;
using System.Runtime.InteropServices;

namespace Inkjet.Hardware
{
    #region Status
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LegacyBRADERIA5000StatusType
    {
        public UInt32 signatureBegin;
        public UInt32 state;
        public UInt32 errNum;
        public UInt32 jobID;
        public UInt32 progress;
        public UInt32 pagesSent;
        public UInt32 pagesPrinted;
        public UInt32 totalPages;
        /// <summary>
        /// ByValTStr under CharSet.Unicode makes this an inline 64-character UTF-16 slot of 128
        /// bytes; one slot goes to the terminator, so at most 63 characters survive.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string jobName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string printerName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string driverName;
        public UInt32 errSeverity;
        /// <summary>
        /// These eight byte fields run from offset 420 to 427, so lastKnownMediaWidthMm starts at
        /// 428, already 4-byte aligned, with no padding.
        /// </summary>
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
        /// <summary>
        /// Only 8 characters, 16 bytes, so at most 7 fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string blackInkVerStr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string colorInkVerStr;
        public UInt32 signatureEnd;
    };
    #endregion


}
