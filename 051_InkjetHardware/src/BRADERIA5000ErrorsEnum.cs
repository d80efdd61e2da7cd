/*
 * Gives response and error codes one unsigned number space, split into bands by paired First and
 * Last members: response numbers below 3000, unsolicited device codes from 3000 to 4999, further
 * device and scanner codes up to 6299, and the two SWErr bands starting at 100000 and 200000. A
 * code is placed by testing First <= code <= Last against these pairs. Several bands nest inside
 * or overlap others, so one code can pass more than one test.
 */
namespace Inkjet.Hardware {
	/// <summary>
	/// The uint base keeps every value, up to 299999, non-negative. Many members share a value with
	/// a band bound; 3000, for example, is RespFirstOPLErr, RespFirstUnsolicited,
	/// RespFirstUnsolicitedOK and RespManualDuplexFlipComplete. For shared values Enum.ToString and
	/// Enum.GetName may return any of the matching names, so compare numbers rather than formatted
	/// names.
	/// </summary>
	public enum BRADERIA5000ErrorsEnum : uint
	{
		/// <summary>
		/// Normal software errors fill 100000 through 199999, far above the device codes, which top
		/// out at 6299, so a range test alone tells the two apart.
		/// </summary>
		kBRADERIA5000_RespFirstNormSWErr = 100000,
		kBRADERIA5000_RespLastNormSWErr = 199999,

		/// <summary>
		/// ErrNone reuses 100000, the band's first value, so a plain First &lt;= code &lt;= Last
		/// test counts it as a software error; to find only real errors, check for ErrNone first.
		/// </summary>
		kBRADERIA5000_ErrNone				= 100000,
		kBRADERIA5000_ErrUnknown			= 100001,
		kBRADERIA5000_ErrBidiDisabled		= 100002,
		kBRADERIA5000_ErrNotResponding	    = 100003,
		kBRADERIA5000_ErrTimeout			= 100004,
		kBRADERIA5000_ErrOutOfSync			= 100005,
		kBRADERIA5000_ErrPoolingNotSupported = 100006,
		kBRADERIA5000_ErrPrinterComm		= 100007,
		kBRADERIA5000_ErrConnection			= 100008,
		kBRADERIA5000_ErrSoftwareComm		= 100009,
		/// <summary>
		/// Codes jump from 100009 to 100100, so not every number inside the band has a named
		/// member.
		/// </summary>
		kBRADERIA5000_ErrIOMutexTimedOut	= 100100,
		kBRADERIA5000_ErrJobNotStarted		= 100101,
		kBRADERIA5000_ErrJobAlreadyStarted	= 100102,
		kBRADERIA5000_ErrRead				= 100103,
		kBRADERIA5000_ErrWrite				= 100104,
		kBRADERIA5000_ErrCancel				= 100105,
		kBRADERIA5000_ErrBufferTooSmall		= 100106,
		kBRADERIA5000_ErrUnexpectedResponse = 100107,
		kBRADERIA5000_ErrParsingResponse	= 100108,
		kBRADERIA5000_ErrBadResponseFormat	= 100109,
		kBRADERIA5000_ErrBadCommandFormat	= 100110,
		kBRADERIA5000_ErrMediaDetectNotStarted	= 100111,
		kBRADERIA5000_ErrMediaDetectAlreadyStarted	= 100112,
		kBRADERIA5000_ErrMissingFWUpgradeFile	= 100113,
		kBRADERIA5000_ErrCantReadFWUpgradeFile	= 100114,

		/// <summary>
		/// No member uses 200000 itself; the two named sticky errors are 200001 and 200002.
		/// </summary>
		kBRADERIA5000_RespFirstStickySWErr = 200000,
		kBRADERIA5000_RespLastStickySWErr = 299999,

		kBRADERIA5000_ErrNetSrvcMissing		= 200001,
		kBRADERIA5000_ErrHighDpiMode		= 200002,

		// Main response numbers
		kBRADERIA5000_RespVersion			    = 0,
		/// <summary>
		/// Values 0 through 1999 lie below every First/Last pair, so no range test places them and
		/// they can be recognised only by exact match.
		/// </summary>
		kBRADERIA5000_RespIdle					= 1,
		kBRADERIA5000_RespLockedForPrinting		= 2,
		kBRADERIA5000_RespUnlocked				= 3,
		kBRADERIA5000_RespJobCanceled			= 4,
		kBRADERIA5000_RespNoJobToCancel			= 5,
		kBRADERIA5000_RespLockedForCopying		= 6,
		kBRADERIA5000_RespLockedForFaxing		= 7,
		kBRADERIA5000_RespPrinterReset			= 8,

		kBRADERIA5000_RespOkay					= 10,
		kBRADERIA5000_RespUpgradeStarted		= 94,
		kBRADERIA5000_RespValidUpgradeChecksum	= 95,
		kBRADERIA5000_RespMaintenanceStarted	= 96,
		kBRADERIA5000_RespManualDuplexStarted	= 97,
		kBRADERIA5000_RespMediaDetectStarted	= 98,
		kBRADERIA5000_RespFormFeedStarted		= 99,

		kBRADERIA5000_RespOPLInformational		= 100,
		kBRADERIA5000_RespOCLInformational		= 101,

		kBRADERIA5000_RespBusyPrinting			= 1001,
		kBRADERIA5000_RespBusyLockDenied		= 1002,
		kBRADERIA5000_RespSystemBusy			= 1999,

		/// <summary>
		/// The OPL error band, 3000 through 99999, covers the whole unsolicited band and also the
		/// 5000 and 6000 codes further down. So 3502 tests as both an OPL error and an unsolicited
		/// code.
		/// </summary>
		kBRADERIA5000_RespFirstOPLErr			= 3000,
		kBRADERIA5000_RespLastOPLErr			= 99999,

		/// <summary>
		/// Inside 3000-4999 the sub-bands meet edge to edge with no gaps: OK 3000-3099, warning
		/// 3100-3199, error 3200-3999, info 4000-4199, info resend 4200-4299 and reserved
		/// 4300-4999.
		/// </summary>
		kBRADERIA5000_RespFirstUnsolicited		= 3000,
		kBRADERIA5000_RespLastUnsolicited		= 4999,

		/// <summary>
		/// The error band is split again into retry 3200-3399, protocol 3400-3499, user 3500-3599,
		/// fatal 3600-3799 and service 3800-3999. For example, 3502 passes the error test, the
		/// user-error test and the OPL test.
		/// </summary>
		kBRADERIA5000_RespFirstUnsolicitedError	= 3200,
		kBRADERIA5000_RespLastUnsolicitedError	= 3999,

		kBRADERIA5000_RespFirstUnsolicitedOK		= 3000,
		kBRADERIA5000_RespLastUnsolicitedOK		= 3099,

		/// <summary>
		/// 3000 matches the OK band's first value, and 3009 still falls inside 3000-3099.
		/// </summary>
		kBRADERIA5000_RespManualDuplexFlipComplete	= 3000,
		kBRADERIA5000_RespPageEjected				= 3001,
		kBRADERIA5000_RespErrorCleared				= 3009,

		kBRADERIA5000_RespFirstUnsolicitedWarning = 3100,
		kBRADERIA5000_RespLastUnsolicitedWarning = 3199,

		kBRADERIA5000_RespBlackInkLow			= 3101,
		kBRADERIA5000_RespColorInkLow			= 3102,
		kBRADERIA5000_RespColorInkInvalidMfg	= 3103,
		kBRADERIA5000_RespBlackInkInvalidMfg	= 3104,
		kBRADERIA5000_RespColorInkNeedsNewFW	= 3105,
		kBRADERIA5000_RespBlackInkNeedsNewFW	= 3106,
		kBRADERIA5000_RespMediaNeedsNewFW		= 3107,
		kBRADERIA5000_RespInkOverflowTooFullWarn= 3108,
		kBRADERIA5000_RespBothInksLow			= 3109,
		kBRADERIA5000_RespWrongProofSheetSize	= 3110,
		kBRADERIA5000_RespProofSheetNumMismatch	= 3111,
		kBRADERIA5000_RespNoImagesOnProofSheet	= 3112,
		kBRADERIA5000_RespCantReadProofSheet	= 3113,
		kBRADERIA5000_RespTooManyImages			= 3114,
		kBRADERIA5000_RespUnusableDPOF			= 3115,
		kBRADERIA5000_RespEmptyMemoryCard		= 3116,
		kBRADERIA5000_RespScanToPCFailed		= 3117,
		kBRADERIA5000_RespLostBluetooth			= 3118,
		kBRADERIA5000_RespCalRecommended		= 3119,
		kBRADERIA5000_RespUnsupportedUsbDev		= 3120,
		kBRADERIA5000_RespOvercurrentUsbDev		= 3121,
		kBRADERIA5000_RespBlackInkVeryLow		= 3122,
		kBRADERIA5000_RespColorInkVeryLow		= 3123,
		kBRADERIA5000_RespBothInksVeryLow		= 3124,
		kBRADERIA5000_RespBlackInkVeryLow_ColorInkLow = 3125,
		kBRADERIA5000_RespBlackInkLow_ColorInkVeryLow = 3126,

		kBRADERIA5000_RespFirstUnsolicitedRetryError = 3200,
		kBRADERIA5000_RespLastUnsolicitedRetryError = 3399,

		kBRADERIA5000_RespFirstUnsolicitedProtocolError = 3400,
		kBRADERIA5000_RespLastUnsolicitedProtocolError = 3499,

		/// <summary>
		/// RespBadCmd equals the protocol band's first value, 3400. 3402 has no member, and 3450
		/// still lies inside the band.
		/// </summary>
		kBRADERIA5000_RespBadCmd				= 3400,
		kBRADERIA5000_RespBadParam				= 3401,
		kBRADERIA5000_RespCmdOutOfJobScope		= 3403,
		kBRADERIA5000_RespLockedByOther			= 3404,
		kBRADERIA5000_RespNotLocked				= 3405,
		kBRADERIA5000_RespBadUpgradeChecksum	= 3450,

		kBRADERIA5000_RespFirstUnsolicitedUserError = 3500,
		kBRADERIA5000_RespLastUnsolicitedUserError = 3599,

		kBRADERIA5000_RespCoverOpenIdle			= 3501,
		kBRADERIA5000_RespPaperOut				= 3502,
		kBRADERIA5000_RespPhotoPaperOut			= 3503,
		kBRADERIA5000_RespPaperJamDuringPick	= 3504,
		kBRADERIA5000_RespWrongPaperTypeLoaded	= 3505,
		kBRADERIA5000_RespWrongPaperSizeLoaded	= 3506,
		kBRADERIA5000_RespBlackInkEmpty			= 3507,
		kBRADERIA5000_RespColorInkEmpty			= 3508,
		kBRADERIA5000_RespColorInkAjar			= 3509,
		kBRADERIA5000_RespBlackInkAjar			= 3510,
		kBRADERIA5000_RespColorInkMissing		= 3511,
		kBRADERIA5000_RespBlackInkMissing		= 3512,
		kBRADERIA5000_RespPrintHeadMissing		= 3513,
		kBRADERIA5000_RespRearDoorMissing		= 3514,
		kBRADERIA5000_RespCarriageStallPick		= 3515,
		kBRADERIA5000_RespMediaUpsidedown		= 3516,
		kBRADERIA5000_RespBothInksEmpty 		= 3517,
		kBRADERIA5000_RespBothInksMissing		= 3518,
		kBRADERIA5000_RespCantDetectWidth		= 3520,
		kBRADERIA5000_RespHeadVoltsNotCalibrated= 3521,
		kBRADERIA5000_RespPaperServoJam			= 3523,
		kBRADERIA5000_RespPaperJamPreOOPS		= 3524,
		kBRADERIA5000_RespCarriageHomeFailure	= 3525,
		kBRADERIA5000_RespUnitOpenDuringPick	= 3526,
		kBRADERIA5000_RespCarriageStallGeneral	= 3527,
		kBRADERIA5000_RespPaperJamDuringEject	= 3533,
		kBRADERIA5000_RespPhotoTrayJam			= 3550,
		kBRADERIA5000_RespPhotoTrayTooFarOut	= 3551,

		kBRADERIA5000_RespFirstUnsolicitedFatalError = 3600,
		kBRADERIA5000_RespLastUnsolicitedFatalError = 3799,

		kBRADERIA5000_RespCarriageStall			= 3601,
		kBRADERIA5000_RespPrintFailed			= 3602,
		kBRADERIA5000_RespColorInkUnreadable	= 3603,
		kBRADERIA5000_RespBlackInkUnreadable	= 3604,
		kBRADERIA5000_RespPrinterNotCalibrated	= 3605,
		kBRADERIA5000_RespPaperJamPrinting		= 3606,
		kBRADERIA5000_RespCalSheetNeedsScanning	= 3607,
		kBRADERIA5000_RespRearDoorOpenPrinting	= 3608,
		kBRADERIA5000_RespCoverOpenPrinting		= 3609,
		kBRADERIA5000_RespCalPageMissing		= 3610,
		kBRADERIA5000_RespCalSheetErr			= 3611,
		kBRADERIA5000_RespPaperJamEjecting		= 3618,
		kBRADERIA5000_RespCarriageStallEjecting	= 3619,
		kBRADERIA5000_RespSledJam				= 3620,

		/// <summary>
		/// This Last value and RespLastUnsolicitedError are both 3999, so the service band ends
		/// exactly where the error band does.
		/// </summary>
		kBRADERIA5000_RespFirstUnsolicitedServiceError = 3800,
		kBRADERIA5000_RespLastUnsolicitedServiceError = 3999,

		kBRADERIA5000_RespUnknownFatalErr		= 3801,
		kBRADERIA5000_RespBadPrintHead			= 3802,
		kBRADERIA5000_RespHeadPowerFailed		= 3806,
		kBRADERIA5000_RespHeadStatusFailed		= 3807,
		kBRADERIA5000_RespHeadTempCalFailed		= 3808,
		kBRADERIA5000_RespHeadUnderTempFailed	= 3809,
		kBRADERIA5000_RespHeadOverTempFailed	= 3810,
		kBRADERIA5000_RespHeadTempRangeFailed	= 3811,
		kBRADERIA5000_RespInkOverflowTooFullErr	= 3812,
		kBRADERIA5000_RespFirmwareAssert		= 3813,
		kBRADERIA5000_RespOutOfMemory			= 3814,
		kBRADERIA5000_RespProtectCircuitTripped	= 3815,
		kBRADERIA5000_RespSledMovingDuringPick	= 3825,

		/// <summary>
		/// The info band starts at 4000, the same value as RespBlackInkLevel.
		/// </summary>
		kBRADERIA5000_RespFirstUnsolicitedInfo = 4000,
		kBRADERIA5000_RespLastUnsolicitedInfo = 4199,

		kBRADERIA5000_RespBlackInkLevel			= 4000,
		kBRADERIA5000_RespColorInkLevel			= 4001,
		kBRADERIA5000_RespLowerTrayLevel		= 4008,
		kBRADERIA5000_RespUpperTrayLevel		= 4009,
		/// <summary>
		/// This member is declared after 4009 but has the value 4004, so its position in the source
		/// says nothing about numeric order.
		/// </summary>
		kBRADERIA5000_RespCalibrationInProgress	= 4004,

		kBRADERIA5000_RespJobCanceledAtDevice	= 4100,
		kBRADERIA5000_RespDeviceJobCanceled		= 4101,

		kBRADERIA5000_RespFirstUnsolicitedInfoResend = 4200,
		kBRADERIA5000_RespLastUnsolicitedInfoResend = 4299,

		/// <summary>
		/// PaperTypeMismatch equals the resend band's first value, 4200, and is the only member in
		/// that band besides the bounds.
		/// </summary>
		kBRADERIA5000_RespPaperTypeMismatch		= 4200,

		/// <summary>
		/// Apart from its own bounds, no member lies in 4300-4999. RespLastReservedNum also equals
		/// RespLastUnsolicited.
		/// </summary>
		kBRADERIA5000_RespFirstReservedNum			= 4300,
		kBRADERIA5000_RespLastReservedNum			= 4999,
		
		/// <summary>
		/// Codes from 5003 up lie past RespLastUnsolicited (4999), so every unsolicited test
		/// rejects them. They still fall inside the OPL error band.
		/// </summary>
		kBRADERIA5000_RespPhotoTrayEngaged			= 5003,
		kBRADERIA5000_RespTooManyMemoryCards		= 5006,
		kBRADERIA5000_RespHostPortErr				= 5012,
		kBRADERIA5000_RespPhotoTrayNotEngaged		= 5018,

		kBRADERIA5000_RespBluetoothErr				= 5019,

		kBRADERIA5000_RespAdfPaperOut				= 6101,
		kBRADERIA5000_RespAdfPaperJam				= 6102,

		/// <summary>
		/// The scanner service band holds 6201 through 6205. The ADF codes 6101 and 6102 lie just
		/// below it and match only the OPL error range.
		/// </summary>
		kBRADERIA5000_RespFirstUnsolicitedScannerServiceError = 6200,
		kBRADERIA5000_RespLastUnsolicitedScannerServiceError = 6299,

		kBRADERIA5000_RespMotorLock					= 6201,
		kBRADERIA5000_RespMotorMove					= 6202,
		kBRADERIA5000_RespScanHomeNotDetected		= 6203,
		kBRADERIA5000_RespScannerCannotCalibrate	= 6204,
		kBRADERIA5000_RespAdfSensorFailure			= 6205,
	};
}
