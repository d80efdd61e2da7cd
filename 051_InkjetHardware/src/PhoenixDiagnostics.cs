/*
 * Defines the parts of a packed diagnostics record: two-UInt32 error entries, two-byte bad-nozzle
 * entries, a page-type enum whose last member counts the ones before it, and
 * PhoenixDiagnosticsType. Pack = 1 puts every field directly after the previous one with no
 * padding, so field order and array sizes fix the byte layout.
 */
using System;
using System.Runtime.InteropServices;
using Inkjet.Diagnostics;
namespace Inkjet.Hardware
{
    #region Diagnostics

    /// <summary>
    /// Same two-UInt32 shape as PhoenixErrorCodes, which is the type the diagnostics record uses
    /// for its error list.
    /// </summary>
    public struct errorCodes_t
    {
        public UInt32 errorCode;
        public UInt32 timeStamp;
    }

    public struct badNozzles_t
    {
        public byte badNozzleCount;
        public byte badNozzlePairs;
    }


    public struct PhoenixErrorCodes
    {
        public UInt32 errorCode;
        public UInt32 timeStamp;
    }

    public enum PhoenixDiagPageTypeEnum
    {
        ALL_PAGES = 0,
        LOCAL_PAGES,
        FOUR_SIX_DRIVER,
        FOUR_SIX_STANDALONE,
        FIVE_SEVEN_DRIVER,
        FIVE_SEVEN_STANDALONE,
        EIGHT_TEN_DRIVER,
        EIGHT_TEN_STANDALONE,
        PHOTO_COPIES,
        PLAIN_COPIES,
        COPIES_ADF_SCANS,
        SCANS,
        ADF_SCANS,
        FAXES_SENT,
        FAXES_RECEIVED,
        TRANSPARANCIES_PRINTED,
        BORDERLESS,
        SPECIAL_PAPER,
        PLAIN_PAPER_COUNT,
        BORDERLESS_PRINTS_STANDALONE,
        /// <summary>
        /// Counting from ALL_PAGES = 0, this equals 20; it sizes the pages arrays here and in
        /// SmartAgentDataStruct, so a member added before it grows both records.
        /// </summary>
        PAGE_TYPE_COUNT
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PhoenixDiagnosticsType
    {
        /// <summary>
        /// No CharSet is given, so the default ANSI one applies: 19 one-byte characters, at most 18
        /// of them text.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
        public string Command;
        public byte version;
        /// <summary>
        /// ByValArray copies seven chars as they are, with no slot set aside for a terminator as
        /// the ByValTStr fields have.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public char[] KSN;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MODEL;         //array of 9 chars + null string.
        public byte COUNTRY;
        public byte LANGUAGE;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public UInt16[] tankChanges;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public UInt32[] fw_version;
        public UInt32 TIME;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public UInt32[] DROP_COUNT;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public UInt32[] DROPS_STRANDED;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public UInt32[] MEAN_PHOTO_DROPS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)PhoenixDiagPageTypeEnum.PAGE_TYPE_COUNT)]
        public UInt16[] pages;
        /// <summary>
        /// Fifty 8-byte entries, 400 bytes; the literal 50 matches MAX_ERROR_CODES in InkTankDefs
        /// but isn't tied to it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public PhoenixErrorCodes[] LAST_ERRORS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public badNozzles_t[] badNozzles;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] inkVersion;
        /// <summary>
        /// These still take 2 and 8 bytes of the packed record, so removing either shrinks it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] unused1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] unused2;
    }
    #endregion
}
