/*
 * Installs a printer driver instance through a call on TronWin32 that returns a boolean, and turns
 * a false result into an exception so callers handle failure one way only. Alongside it sit string
 * key names for printer status fields, and an event sink that implements the printer SDK's
 * status-event interface. The key constants carry no behavior of their own. The sink's handlers
 * leave every notification unprocessed.
 */
using System;

namespace Inkjet.Hardware
{

	internal class TronSDK
	{
		/// <summary>
		/// Passes all five arguments unchanged to TronWin32.AddDriverInstance and returns normally
		/// only when that call reports true.
		/// </summary>
		public static void AddDriverInstance(
			string inPrinterIconName ,
			string inINFFileName ,
			string inModelName ,
			string inPortName ,
			bool in_bSetAsDefaultPrinter
			)
		{
			if (!TronWin32.AddDriverInstance(
				inPrinterIconName,
				inINFFileName,
				inModelName,
				inPortName,
				in_bSetAsDefaultPrinter
				))
			{
				// The message records only that the call returned false. Because it is the base
				// Exception type, callers must catch Exception to handle it.
				throw new System.Exception("TronWin32.AddDriverInstance returned: false");
			}
		}
	}


	internal class PrinterStatusDef
	{
		public const string PS_BRADERIA5000STATUS = "/PRNSDK/printerStatus";

		public const string PS_SIGNATUREBEGIN = "signatureBegin";
		public const string PS_STATE = "state";
		public const string PS_ERRNUM = "errNum";
		public const string PS_JOBID = "jobID";
		public const string PS_PROGRESS = "progress";
		public const string PS_PAGESENT = "pagesSent";
		public const string PS_PAGEPRINTED = "pagesPrinted";
		public const string PS_TOTALPAGES = "totalPages";
		public const string PS_JOBNAME = "jobName";
		public const string PS_PRINTERNAME = "printerName";
		public const string PS_DRIVERNAME = "driverName";
		public const string PS_ERRSEVERITY = "errSeverity";
		public const string PS_PHOTOTRAYINSERTEDFLAG = "photoTrayInsertedFlag";
		public const string PS_DUPLEXERINSTALLEDFLAG = "duplexerInstalledFlag";
		public const string PS_DOCFEEDERINSTALLEDFLAG = "docFeederInstalledFlag";
		public const string PS_MANUALDUPLEXACTIVEFLAG = "manualDuplexActiveFlag";
		public const string PS_USBFLAG = "usbFlag";
		public const string PS_BLACKINKLEVEL = "blackInkLevel";
		public const string PS_COLORINKLEVEL = "colorInkLevel";
		/// <summary>
		/// Holds the same string as PS_MEDIAINFO_WIDTHMM, so both constants name one status field.
		/// </summary>
		public const string PS_LASTKNOWNMEDIAWIDTHMM = "lastKnownMediaWidthMm";
		public const string PS_WARNINGNUM = "warningNum";
		public const string PS_FIRMWAREVER = "firmwareVer";
		public const string PS_LASTBTNPRESSTIMESTAMP = "lastBtnPressTimeStamp";
		public const string PS_MODELNAME = "modelName";
		public const string PS_DEVICESERIALNUMSTR = "deviceSerialNumStr";
		public const string PS_BLACKINKVERSTR = "blackInkVerStr";
		public const string PS_COLORINKVERSTR = "colorInkVerStr";
		public const string PS_SIGNATUREEND = "signatureEnd";

		public const string PS_UPPERTRAYLEVEL = "upperTrayLevel";
		public const string PS_LOWERTRAYLEVEL = "lowerTrayLevel";

		public const string PS_PRINTQUALITY = "printQuality";
		public const string PS_PAGEORDER = "pageOrder";
		public const string PS_JOBBYTESWRITTEN = "jobBytesWritten";
		public const string PS_PAGEBYTESWRITTEN = "pageBytesWritten";

		/// <summary>
		/// Duplicates the value of PS_LASTKNOWNMEDIAWIDTHMM under the media-info naming group.
		/// </summary>
		public const string PS_MEDIAINFO_WIDTHMM = "lastKnownMediaWidthMm";
		public const string PS_MEDIAINFO_TYPENAME = "lastKnownMediaTypeName";
		public const string PS_MEDIAINFO_SIZENAME = "lastKnownMediaSizeName";
		public const string PS_JOBPHASENAME = "jobPhaseName";
		public const string PS_JOBREMAININGTIME = "jobRemainingTime";
		public const string PS_INSUFFICIENTPAPERFLAG = "insufficientPaperFlag";
		public const string PS_UPPERTRAYPAGES = "upperTrayPages";
		public const string PS_LOWERTRAYPAGES = "lowerTrayPages";
		public const string PS_UPPERTRAYPAGESDELTA = "upperTrayPagesDelta";
		public const string PS_LOWERTRAYPAGESDELTA = "lowerTrayPagesDelta";
	}

	/// <summary>
	/// Implements the interface's three callbacks, each receiving the new information as a single
	/// string. Every body is empty, so a sink registered with the SDK accepts notifications without
	/// acting on them.
	/// </summary>
	internal class PrinterStatusSink : global::SPPrinterSDKLib._IPrinterStatusEvents
	{
		public void OnJobInfoChanged(string inJobInfo)
		{
		}

		public void OnPrinterCapsChanged(string inPrinterCaps)
		{
		}

		public void OnStatusChanged(string inPrinterStatus)
		{
		}

	}
}
