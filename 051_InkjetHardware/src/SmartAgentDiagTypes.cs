using System;
using System.Runtime.InteropServices;
namespace Inkjet.Hardware
{
    #region SmartAgent TLV records

    /// <summary>
    /// The 20-byte format 2.0 reply header: a 16-byte command echo, then the length of the data
    /// that follows as four decimal digit bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_V2_Hdr
    {
        /// <summary>
        /// Pack = 1 keeps the 16-byte and 4-byte arrays adjacent, so the struct covers exactly the
        /// 20-byte header.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] sCommand;
        /// <summary>
        /// The length is text, not a binary integer: the digit bytes "0", "1", "2", "8" mean 128
        /// bytes of data.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] iDataLength;
    }

    /// <summary>
    /// The 4-byte head of every field: its FieldIDs number and its length including these 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Common_Hdr
    {
        public UInt16 uiFieldNum;
        /// <summary>
        /// Because the length counts the 4 header bytes, a DIAG_DATA_UINT32 field carries a length
        /// of 8.
        /// </summary>
        public UInt16 uiLenNum;
    }

    /// <summary>
    /// The 16-byte record header that precedes the first field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_HEADER_t
    {
        public Common_Hdr Hdr;
        /// <summary>
        /// Marshaling any of these structs to native memory throws unless each by-value array holds
        /// exactly its SizeConst elements.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_UINT8
    {
        /// <summary>
        /// Pack = 1 makes this struct 5 bytes; with default packing the byte would be padded to 6.
        /// </summary>
        public Common_Hdr Hdr;
        public byte Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_UINT16
    {
        public Common_Hdr Hdr;
        public UInt16 Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_UINT32
    {
        public Common_Hdr Hdr;
        public UInt32 Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_char8_t
    {
        public Common_Hdr Hdr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_char12_t
    {
        public Common_Hdr Hdr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_char24_t
    {
        public Common_Hdr Hdr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_char64_t
    {
        public Common_Hdr Hdr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Value;
    }

    /// <summary>
    /// Three 4-byte version parts (major, minor, build).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_FIRMWARE_VER
    {
        public Common_Hdr Hdr;
        /// <summary>
        /// 4 header bytes plus 3 × 4 value bytes gives a 16-byte field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public UInt32[] Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_ERROR_CODES_t
    {
        public Common_Hdr Hdr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)InkTankDefs.MAX_ERROR_CODES)]
        public errorCodes_t[] errorList;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_INK_TANK_TYPE_ARRAY
    {
        public Common_Hdr Hdr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)InkTankDefs.NUM_INK_TANK_TYPES_PER_TANK)]
        public UInt16[] Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_INK_TANK_HISTORY_ARRAY
    {
        public Common_Hdr Hdr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)InkTankDefs.NUM_INK_TANK_HISTORY_ITEMS)]
        public UInt32[] Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_INK_TANK_HISTORY_ARRAY_STR
    {
        public Common_Hdr Hdr;
        /// <summary>
        /// One fixed-width material ID slot per history item, laid end to end.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)InkTankDefs.NUM_INK_TANK_HISTORY_ITEMS * (int)InkTankDefs.INK_TANK_MATERIAL_ID_TOTAL_FIELD_LEN)]
        public byte[] Value;
    }

    /// <summary>
    /// Reads a 2-, 4- or 8-byte field value in the machine's byte order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_USHORT_CONV
    {
        /// <summary>
        /// Machine byte order: on little-endian Windows the bytes 0x01 0x02 read as 0x0201.
        /// </summary>
        public UInt16 uiFieldNum;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_UINT32_CONV
    {
        public UInt32 uiFieldNum;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DIAG_DATA_UINT64_CONV
    {
        public UInt64 uiFieldNum;
    }

    #endregion
}
