/*
 * Packed record (Pack = 1) built from DIAG_V2_Hdr, DIAG_DATA_HEADER_t and a run of DIAG_DATA_*
 * fields laid out back to back in declaration order, so moving or resizing any field shifts every
 * later one. Its arrays take their lengths from the counting enums in SmartAgentDefsFormat20 and
 * PhoenixDiagnostics, except the two six-entry drop arrays, which use literals.
 */
using System.Runtime.InteropServices;
namespace Inkjet.Hardware
{
    #region SmartAgent Header
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SmartAgentDataStruct
    {
        public DIAG_V2_Hdr V2Hdr;
        public DIAG_DATA_HEADER_t Header;
        public DIAG_DATA_UINT8 versionNum;
        public DIAG_DATA_char8_t Ksn;
        public DIAG_DATA_char12_t Model;
        public DIAG_DATA_UINT8 country_daa_code;
        public DIAG_DATA_UINT8 language;
        public DIAG_DATA_FIRMWARE_VER fw_version;
        public DIAG_DATA_UINT32 time;
        public DIAG_DATA_char24_t Product_Id;
        public DIAG_DATA_char64_t Product_name;
        /// <summary>
        /// Six entries, the same count as DROP_COUNT and DROPS_STRANDED in PhoenixDiagnosticsType.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public DIAG_DATA_UINT32[] dropCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public DIAG_DATA_UINT32[] dropsStranded;
        /// <summary>
        /// PAGE_TYPE_COUNT is 20, so there are 20 entries, one per PhoenixDiagPageTypeEnum value
        /// below it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)PhoenixDiagPageTypeEnum.PAGE_TYPE_COUNT)]
        public DIAG_DATA_UINT16[] pages;
        public DIAG_DATA_ERROR_CODES_t lastErrorCodes;
        public DIAG_DATA_INK_TANK_TYPE_ARRAY numInkTankTypeBlack;
        public DIAG_DATA_INK_TANK_TYPE_ARRAY numInkTankTypeColor;
        /// <summary>
        /// JOB_INTERVAL_TYPE_COUNT is 8: the all-jobs slot, six interval buckets and a reserved
        /// slot.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)jobIntervalType.JOB_INTERVAL_TYPE_COUNT)]
        public DIAG_DATA_UINT32[] numJobs;
        /// <summary>
        /// NUM_MISC_MAINTENANCE_STATS is 4, including the reserve entry.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)misMaintStats.NUM_MISC_MAINTENANCE_STATS)]
        public DIAG_DATA_UINT16[] miscMaintenanceStats;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY inkTankManfTime;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY inkTankType;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY inkTankOemCode;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY inkTankInstallTime;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY TankTypeTgtCode;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY inkTankMinorRevNum;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY inkTankMajorRevNum;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY inkTankFacilityCode;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY inkTankLineCode;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY_STR inkTankMaterialId;
        public DIAG_DATA_INK_TANK_HISTORY_ARRAY_STR inkTankMaterialRev;
        /// <summary>
        /// NUM_MEDIA_TYPES is 16, four of which are reserve entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)mediaType.NUM_MEDIA_TYPES)]
        public DIAG_DATA_UINT16[] mediaTypeCount;
    }

    #endregion
}
