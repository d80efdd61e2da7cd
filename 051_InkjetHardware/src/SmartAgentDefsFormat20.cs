/*
 * Defines the enums and the ink-tank history struct behind the SmartAgent diagnostic layout.
 * mediaType, misMaintStats and jobIntervalType each start at 0 and end with a member equal to the
 * count of those before it. SmartAgentDataStruct uses those last members as marshaled array
 * lengths, so inserting a member changes that record's size.
 */
using System;
using System.Runtime.InteropServices;

namespace Inkjet.Hardware
{
    #region Types
    /// <summary>
    /// PassPhrase takes the next value, 2.
    /// </summary>
    public enum WiFiKeyType
    {
        Unknown = 0,
        NetworkKey = 1,
        PassPhrase
    };
    #endregion Types

    #region SmartAgent Ink Tanks
    public enum mediaType {
        EK_T1_46 = 0,
        EK_T1_Letter,
        EK_T1_Other, 
        NUM_EK_T2_46,
        NUM_EK_T2_Letter,
        NUM_EK_T2_Other, 
        NUM_EK_T3_4_6,
        NUM_EK_T3_Letter,
        NUM_EK_T3_Other, 
        NUM_NON_EK_4_6_SHTS, 
        NUM_NON_EK_LTR_A4_PHOTO_SHTS,
        NUM_NON_EK_OTH_PHOTO_SHTS,
        mediaTypeReserve1,
        mediaTypeReserve2,
        mediaTypeReserve3,
        mediaTypeReserve4,
        NUM_MEDIA_TYPES
    }

    public enum misMaintStats {
        NUM_PRINTHEAD_INSTALLS = 0,
        NUM_FW_PRINTHEAD_MAINT, 
        NUM_USER_PRINTHEAD_MAINT,
        miscMaintenanceStatsReserve1,
        NUM_MISC_MAINTENANCE_STATS
    }

    /// <summary>
    /// Each TOTAL_FIELD_LEN is one more than its STR_LEN, 7 + 1 = 8 and 3 + 1 = 4, and sizes the
    /// char arrays in inkTankHistory_t.
    /// </summary>
    public enum InkTankDefs {
        INK_TANK_MATERIAL_REV_STR_LEN = 3,
        INK_TANK_MATERIAL_REV_TOTAL_FIELD_LEN = 4,
        INK_TANK_MATERIAL_ID_STR_LEN = 7,
        INK_TANK_MATERIAL_ID_TOTAL_FIELD_LEN = 8,
        NUM_INK_TANK_TYPES_PER_TANK	=	16,
        NUM_INK_TANK_HISTORY_ITEMS	=	32,
        MAX_ERROR_CODES	=	50
    }

    public enum jobIntervalType{ //  <10minutes, 10min to 1day, 1 day to 5days, 5days to 7days, 7days to 14days  >14days
        NUM_JOBS_ALL = 0, 
        NUM_JOB_INTERVALS_LT_10MIN ,
        NUM_JOB_INTERVALS_10MIN_1DAY,
        NUM_JOB_INTERVALS_1DAY_5DAYS, 
        NUM_JOB_INTERVALS_5DAYS_7DAYS, 
        NUM_JOB_INTERVALS_7DAYS_14DAYS, 
        NUM_JOB_INTERVALS_GT_14DAYS,
        NUM_JOBS_RESERVED,
        JOB_INTERVAL_TYPE_COUNT
     }

    /// <summary>
    /// Under the default ANSI character set each char marshals as one byte, so the struct is 32
    /// bytes: two UInt32s, eight bytes, one UInt32, then 8 and 4 chars.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct inkTankHistory_t {
        public UInt32 ui32InkTankManfTime;
        public UInt32 ui32InkTankInstallTime;
	    public byte ui8TankId;
        public byte ui8TankTypeTgtCode;
        public byte ui8InkTankOemCode;
        public byte ui8InkDevMinorRevNum;
        public byte ui8InkDevMajorRevNum;
        public byte ui8ProductionFacilityCode;
        public byte ui8ProductionLineCode;
        /// <summary>
        /// Rounds the byte run up to eight so ui32Reserve2 lands at offset 16 with no padding.
        /// </summary>
        public byte ui8Reserve1;
        public UInt32 ui32Reserve2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)InkTankDefs.INK_TANK_MATERIAL_ID_TOTAL_FIELD_LEN)]
        public char[] sMaterialID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)InkTankDefs.INK_TANK_MATERIAL_REV_TOTAL_FIELD_LEN)]
        public char[] sMaterialRev;
    }
    #endregion SmartAgent Ink Tanks
}
