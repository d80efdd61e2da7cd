namespace Inkjet.Hardware
{
    /// <summary>
    /// The status of a printer whose SDK still fills the older status layout, read through the
    /// same properties as the current one.
    /// </summary>
    public class LegacyPhoenixPrinterStatus : PhoenixPrinterStatus
    {
        /// <summary>
        /// The conversion runs before the base constructor, so the base only ever sees the current
        /// layout.
        /// </summary>
        public LegacyPhoenixPrinterStatus(LegacyBRADERIA5000StatusType legacyStatus)
            : base(ToCurrentLayout(legacyStatus))
        {
        }

        /// <summary>
        /// The two layouts are distinct types, so fields are copied one by one rather than cast. A
        /// field later added to BRADERIA5000StatusType but not assigned here keeps its default
        /// value.
        /// </summary>
        private static BRADERIA5000StatusType ToCurrentLayout(LegacyBRADERIA5000StatusType legacy)
        {
            BRADERIA5000StatusType status = new BRADERIA5000StatusType();
            status.blackInkLevel = legacy.blackInkLevel;
            status.blackInkVerStr = legacy.blackInkVerStr;
            status.colorInkLevel = legacy.colorInkLevel;
            status.colorInkVerStr = legacy.colorInkVerStr;
            status.deviceSerialNumStr = legacy.deviceSerialNumStr;
            status.docFeederInstalledFlag = legacy.docFeederInstalledFlag;
            status.driverName = legacy.driverName;
            status.duplexerInstalledFlag = legacy.duplexerInstalledFlag;
            status.errNum = legacy.errNum;
            status.errSeverity = legacy.errSeverity;
            status.firmwareVer = legacy.firmwareVer;
            status.jobID = legacy.jobID;
            status.jobName = legacy.jobName;
            status.lastBtnPressTimeStamp = legacy.lastBtnPressTimeStamp;
            status.lastKnownMediaWidthMm = legacy.lastKnownMediaWidthMm;
            status.manualDuplexActiveFlag = legacy.manualDuplexActiveFlag;
            status.modelName = legacy.modelName;
            status.pagesPrinted = legacy.pagesPrinted;
            status.pagesSent = legacy.pagesSent;
            status.photoTrayInsertedFlag = legacy.photoTrayInsertedFlag;
            status.printerName = legacy.printerName;
            status.progress = legacy.progress;
            // The reserved and signature fields are carried over unchanged as well.
            status.reserved = legacy.reserved;
            status.signatureBegin = legacy.signatureBegin;
            status.signatureEnd = legacy.signatureEnd;
            status.state = legacy.state;
            status.totalPages = legacy.totalPages;
            status.usbFlag = legacy.usbFlag;
            status.warningNum = legacy.warningNum;
            return status;
        }
    }
}
