/*
 * Numbers each diagnostic field with a fixed int, grouped by #region. Regions only fold source, so
 * a member's region says nothing about where its value falls. No two members share a value, so
 * Enum.GetName returns exactly one name for each. Any number not declared here, such as 10 or 106,
 * still casts to FieldIDs but fails Enum.IsDefined and formats as its digits.
 */
namespace Inkjet.Hardware {
	public enum FieldIDs
	{
		#region System SYST diag records

		/// <summary>
		/// System fields take 1 through 9 with no gaps.
		/// </summary>
		FIELD_ID_VersionNumber = 1,
		FIELD_ID_KSN = 2,
		FIELD_ID_ModelNumber = 3,
		FIELD_ID_LocCountry = 4,
		FIELD_ID_LocLang = 5,
		FIELD_ID_FirmwareVer = 6,
		FIELD_ID_DiagOutDate = 7,
		FIELD_ID_ProductId = 8,  
		FIELD_ID_ProductName = 9,

		#endregion


		#region Product diag records

		// Cut Sheet Print Counts
		FIELD_ID_Numkt_Drp = 100,		// Sub printing and ejection(no border)
		FIELD_ID_Numkp_Drp = 101,
		FIELD_ID_NumC_Drp = 102,
		FIELD_ID_NumM_Drp = 103,
		FIELD_ID_NumY_Drp = 104,
		FIELD_ID_NumP_Drp = 105,

		/// <summary>
		/// These counts are declared among the cut-sheet fields but take values 224-240, inside the
		/// system event span. GCP 224-229 and KEPS 230-235 list the same six formats in the same
		/// order, so each KEPS value is its GCP counterpart plus 6; for example, 226 maps to 232.
		/// </summary>
		FIELD_ID_NUM_GCP_JPG_4x6 = 224,
		FIELD_ID_NUM_GCP_JPG_OTHER = 227,
		FIELD_ID_NUM_GCP_CUPS_LTR_A4 = 228,
		FIELD_ID_NUM_GCP_CUPS_OTHER = 229,
		FIELD_ID_NUM_KEPS_JPG_4x6 = 230,
		FIELD_ID_NUM_KEPS_JPG_5x7 = 231,
		FIELD_ID_NUM_KEPS_JPG_8x10_LTR_A4 = 232,
		FIELD_ID_NUM_KEPS_JPG_OTHER = 233,
		FIELD_ID_NUM_KEPS_CUPS_LTR_A4 = 234,
		FIELD_ID_NUM_KEPS_CUPS_OTHER = 235,
		FIELD_ID_NUM_UPNP_4x6 = 236,
		FIELD_ID_NUM_UPNP_LTR_A4 = 237,
		FIELD_ID_NUM_UPNP_OTHER = 238,
		FIELD_ID_NUM_DOC_CUPS_LTR_A4 = 239,
		FIELD_ID_NUM_DOC_CUPS_OTHER = 240,

		// Strand Print Counts
		FIELD_ID_Numkt_Strand = 120,	// Strand sub printing and ejection(no border)
		/// <summary>
		/// Strand fields keep the cut-sheet suffix order, so each one is its cut-sheet counterpart
		/// plus 20: NumC_Drp 102 maps to NumC_Strand 122.
		/// </summary>
		FIELD_ID_Numkp_Strand = 121,
		FIELD_ID_NumC_Strand = 122,
		FIELD_ID_NumM_Strand = 123,
		FIELD_ID_NumY_Strand = 124,
		FIELD_ID_NumP_Strand = 125,

		// System Event Counts
		FIELD_ID_NumPrnts = 200,
		FIELD_ID_NumNonDriverPrnts = 201,

		FIELD_ID_4x6Prints = 202,
		/// <summary>
		/// 225 and 226 fill the gap in the GCP run declared above, so 200 through 240 are all used
		/// without gaps.
		/// </summary>
		FIELD_ID_NUM_GCP_JPG_5x7 = 225,
		FIELD_ID_NUM_GCP_JPG_8x10_LTR_A4 = 226,

		FIELD_ID_4x6NonDriver = 203,
		FIELD_ID_5x7Prints = 204,
		FIELD_ID_5x7NonDriver = 205,
		FIELD_ID_LtrA4Prints = 206,
		FIELD_ID_LtrA4NonDriver = 207,
		FIELD_ID_PhotoCopies = 208,
		FIELD_ID_PlainCopies = 209,

		FIELD_ID_AdfCopies = 210,
		FIELD_ID_Scans = 211,
		FIELD_ID_AdfScans = 212,
		FIELD_ID_FaxesSent = 213,
		FIELD_ID_FaxesRcv = 214,

		FIELD_ID_TransparentPrints = 215,
		FIELD_ID_BorderlessPrints = 216,
		FIELD_ID_CustomPrints = 217,

		FIELD_ID_PlainPrints = 218,
		FIELD_ID_NonDriverBorderlessPrints = 219,
		FIELD_ID_EnvelopePrints = 220,
		FIELD_ID_4x6Copies = 221,
		FIELD_ID_LetterA4Copies = 222,
		FIELD_ID_BorderlessCopies = 223,

		/// <summary>
		/// One job count per source, 507-512, continuing the 500-506 job-record run declared
		/// further down.
		/// </summary>
		FIELD_ID_NUM_GCP_JPG_JOBS = 507,
		FIELD_ID_NUM_GCP_CUPS_JOBS = 508,
		FIELD_ID_NUM_KEPS_JPG_JOBS = 509,
		FIELD_ID_NUM_KEPS_CUPS_JOBS = 510,
		FIELD_ID_NUM_UPNP_JOBS = 511,
		FIELD_ID_NUM_DOC_CUPS_JOBS = 512,

		/// <summary>
		/// 709-711 continue the paper-usage run 700-708 from the last region, so 700 through 711
		/// are all used.
		/// </summary>
		FIELD_ID_NonVelneto_4x6Sheets = 709,
		FIELD_ID_NonVelneto_LtrSheets = 710,
		FIELD_ID_NonVelneto_OtherSizeSheets = 711,

		#endregion

		#region DRP fault diag records

		FIELD_ID_ErrorArray = 300,

		#endregion

		#region Ink Tank format diag records

		FIELD_ID_NumInkTankBlack = 400,
		FIELD_ID_NumInkTankColor = 450,

		/// <summary>
		/// 664 and 665 sit between the 650-663 fields and the BPM fields at 666. Together with the
		/// device ID and printhead records, every value from 650 through 679 is used.
		/// </summary>
		FIELD_ID_NUM_BL_TNK_CHANGE = 664,
		FIELD_ID_NUM_CL_TNK_CHANGE = 665,

		FIELD_ID_InkTankManfTime = 650,
		FIELD_ID_InkTankPartNumber = 651,
		FIELD_ID_InkTankOemCode = 652,
		FIELD_ID_InkTankInstallTime = 653,
		FIELD_ID_InkTankTypTgtCd = 654,
		FIELD_ID_ProductionFacilityCd = 655,
		FIELD_ID_ProductionLineCd = 656,
		FIELD_ID_InkDevMinorRevNbr = 657,
		FIELD_ID_InkDevMajorRevNbr = 658,
		FIELD_ID_MaterialNbr = 659,
		FIELD_ID_MaterialRev = 660,
		FIELD_ID_INK_TANK_SERIAL_NUM = 661,
		FIELD_ID_INK_TANK_PAGE_COUNT = 662,
		FIELD_ID_INK_TANK_FACTORY_WRITE_COUNT = 663,

		FIELD_ID_INK_TANK_BPM_START = 666,
		FIELD_ID_INK_TANK_BPM_END = 667,
		FIELD_ID_INK_TANK_BPM_COLOR = 668,
		FIELD_ID_INK_TANK_BPM_DC = 669,
		FIELD_ID_INK_TANK_NUM_BPM_PAGES = 670,
		FIELD_ID_INK_TANK_NUM_NON_BPM_PAGES = 671,
		FIELD_ID_INK_TANK_BPM_EXIT = 674,

		#endregion

		#region Printhead diag records

		FIELD_ID_PrintheadInstall = 600,
		FIELD_ID_FwTriggerMaint = 610,
		FIELD_ID_UserTriggerMaint = 611,
		FIELD_ID_PRINTHEAD_INSTALL_TIMESTAMP = 675,
		FIELD_ID_PRINTHEAD_INSTALL_ID_DIE1 = 676,
		FIELD_ID_PRINTHEAD_INSTALL_ID_DIE2 = 677,
		FIELD_ID_PRINTHEAD_INSTALL_ID_DIE3 = 678,
		FIELD_ID_PRINTHEAD_INSTALL_PAGE_COUNT = 679,

		#endregion

		#region Job records

		/// <summary>
		/// The interval buckets 501-506 run from shortest to longest with no gap.
		/// </summary>
		FIELD_ID_NumJobs = 500,
		FIELD_ID_NUM_JOB_INTERVALS_LT_10MIN = 501,
		FIELD_ID_NUM_JOB_INTERVALS_10MIN_1DAY = 502,
		FIELD_ID_NUM_JOB_INTERVALS_1DAY_5DAYS = 503,
		FIELD_ID_NUM_JOB_INTERVALS_5DAYS_7DAYS = 504,
		FIELD_ID_NUM_JOB_INTERVALS_7DAYS_14DAYS = 505,
		FIELD_ID_NUM_JOB_INTERVALS_GT_14DAYS = 506,

		#endregion

		#region Device ID records

		/// <summary>
		/// 672 and 673 fall inside the ink tank run, between 671 and 674.
		/// </summary>
		FIELD_ID_ROUTER_MANUF = 672,
		FIELD_ID_ROUTER_MODEL = 673,

		#endregion

		#region Paper Usage records

		/// <summary>
		/// Tier fields are ordered by tier, then size: value = 700 + 3 × (tier - 1) + size, with
		/// 4x6 = 0, Ltr = 1 and other = 2. For example, Tier2 Ltr is 700 + 3 + 1 = 704.
		/// </summary>
		FIELD_ID_VelnetoTier1_4x6Sheets = 700,
		FIELD_ID_VelnetoTier1_LtrSheets = 701,
		FIELD_ID_VelnetoTier1_OtherSizeSheets = 702,
		FIELD_ID_VelnetoTier2_4x6Sheets = 703,
		FIELD_ID_VelnetoTier2_LtrSheets = 704,
		FIELD_ID_VelnetoTier2_OtherSizeSheets = 705,
		FIELD_ID_VelnetoTier3_4x6Sheets = 706,
		FIELD_ID_VelnetoTier3_LtrSheets = 707,
		FIELD_ID_VelnetoTier3_OtherSizeSheets = 708,

		#endregion
	};
}
