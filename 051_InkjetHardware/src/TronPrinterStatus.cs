using System;

namespace Inkjet.Hardware
{
    /// <summary>
    /// Represents the status information of a Tron printer.
    /// </summary>
    public class TronPrinterStatus : IPrinterStatus
    {
        /// <summary>
        /// Create a new instance of TronPrinterStatus with the specified group of status fields.
        /// </summary>
        /// <param name="statusType">The groups of status fields.</param>
        public TronPrinterStatus(TronStatusType statusType)
        {
            // The status type is stored as passed; each property below reads or writes this copy,
            // so callers see a change only through this instance.
            m_StatusType = statusType;
        }

        /// <summary>
        /// Signature place holder for driver
        /// </summary>
        public uint SignatureBegin
        {
            // This property and SignatureEnd frame the status fields, and both are kept so the
            // field set matches the status type one to one.
            get { return m_StatusType.signatureBegin; }
            set { m_StatusType.signatureBegin = value; }
        }

        /// <summary>
        /// Mirrors the EKPrinterState enum in C#.
        /// </summary>
        public uint State
        {
            // Kept as a raw uint so that values with no matching enum member still pass through
            // unchanged.
            get { return m_StatusType.state; }
            set { m_StatusType.state = value; }
        }
        /// <summary>
        /// Mirrors the EKPrinterError enum in C#
        /// </summary>
        public uint ErrNum
        {
            get { return m_StatusType.errNum; }
            set { m_StatusType.errNum = value; }
        }
        /// <summary>
        /// Job id obtained from spooldir
        /// </summary>
        public uint JobId
        {
            get { return m_StatusType.jobID; }
            set { m_StatusType.jobID = value; }
        }
        /// <summary>
        /// Overall progress of job
        /// </summary>
        public uint Progress
        {
            get { return m_StatusType.progress; }
            set { m_StatusType.progress = value; }
        }
        /// <summary>
        /// Pages hosed onto output buffer
        /// </summary>
        public uint PagesSent
        {
            get { return m_StatusType.pagesSent; }
            set { m_StatusType.pagesSent = value; }
        }
        /// <summary>
        /// Pages printed already
        /// </summary>
        public uint PagesPrinted
        {
            get { return m_StatusType.pagesPrinted; }
            set { m_StatusType.pagesPrinted = value; }
        }
        /// <summary>
        /// Number of total pages
        /// </summary>
        public uint TotalPages
        {
            get { return m_StatusType.totalPages; }
            set { m_StatusType.totalPages = value; }
        }
        /// <summary>
        /// For status display
        /// </summary>
        public string JobName
        {
            get { return m_StatusType.jobName; }
            set { m_StatusType.jobName = value; }
        }
        /// <summary>
        /// For status display
        /// </summary>
        public string PrinterName
        {
            get { return m_StatusType.printerName; }
            set { m_StatusType.printerName = value; }
        }
        /// <summary>
        /// For status display
        /// </summary>
        public string DriverName
        {
            get { return m_StatusType.driverName; }
            set { m_StatusType.driverName = value; }
        }
        /// <summary>
        /// Severity of the last error
        /// </summary>
        public uint ErrSeverity
        {
            get { return m_StatusType.errSeverity; }
            set { m_StatusType.errSeverity = value; }
        }
        /// <summary>
        /// 1 if photo tray is inserted, 0 if not
        /// </summary>
        public byte PhotoTrayInsertedFlag
        {
            // The flag is a byte rather than a bool so that it matches the status field, where
            // only 1 and 0 are documented.
            get { return m_StatusType.photoTrayInsertedFlag; }
            set { m_StatusType.photoTrayInsertedFlag = value; }
        }
        /// <summary>
        /// 1 if duplexer installed, 0 if not
        /// </summary>
        public byte DuplexerInstalledFlag
        {
            get { return m_StatusType.duplexerInstalledFlag; }
            set { m_StatusType.duplexerInstalledFlag = value; }
        }
        /// <summary>
        /// 1 if document feeder installed, 0 if not
        /// </summary>
        public byte DocFeederInstalledFlag
        {
            get { return m_StatusType.docFeederInstalledFlag; }
            set { m_StatusType.docFeederInstalledFlag = value; }
        }
        /// <summary>
        /// 1 if manual duplex is on
        /// </summary>
        public byte ManualDuplexActiveFlag
        {
            get { return m_StatusType.manualDuplexActiveFlag; }
            set { m_StatusType.manualDuplexActiveFlag = value; }
        }
        /// <summary>
        /// 1 if USB connected, 0 if connected the NIC
        /// </summary>
        public byte UsbFlag
        {
            // Only 1 and 0 are documented; no check rejects any other value.
            get { return m_StatusType.usbFlag; }
            set { m_StatusType.usbFlag = value; }
        }
        /// <summary>
        /// 0 = black ink not installed.  Otherwise a scale of 1-10 with 10 being a full cartridge
        /// </summary>
        public byte BlackInkLevel
        {
            // Zero means the cartridge is absent, not empty, so a display must treat 0 apart from
            // 1.
            get { return m_StatusType.blackInkLevel; }
            set { m_StatusType.blackInkLevel = value; }
        }
        /// <summary>
        /// 0 = color ink not installed.  Otherwise a scale of 1-10 with 10 being a full cartridge
        /// </summary>
        public byte ColorInkLevel
        {
            get { return m_StatusType.colorInkLevel; }
            set { m_StatusType.colorInkLevel = value; }
        }
        /// <summary>
        /// Reserved, forces struct to be byte aligned
        /// </summary>
        public byte Reserved
        {
            // This is exposed only so that every field of the status type can be read and written;
            // nothing here gives it a meaning.
            get { return m_StatusType.reserved; }
            set { m_StatusType.reserved = value; }
        }
        /// <summary>
        /// Last known media that was read via the ink system barcode reader
        /// </summary>
        public uint LastKnownMediaWidthMm
        {
            get { return m_StatusType.lastKnownMediaWidthMm; }
            set { m_StatusType.lastKnownMediaWidthMm = value; }
        }
        /// <summary>
        /// enum TronPrinterWarningNotifications
        /// </summary>
        public uint WarningNum
        {
            get { return m_StatusType.warningNum; }
            set { m_StatusType.warningNum = value; }
        }
        /// <summary>
        /// For display only when printer online only wi-fi printer report this field, other kinds of printer will always report this field as blank
        /// </summary>
        public uint FirmwareVer
        {
            get { return m_StatusType.firmwareVer; }
            set { m_StatusType.firmwareVer = value; }
        }
        /// <summary>
        /// For display only
        /// </summary>
        public uint LastBtnPressTimeStamp
        {
            get { return m_StatusType.lastBtnPressTimeStamp; }
            set { m_StatusType.lastBtnPressTimeStamp = value; }
        }
        /// <summary>
        /// For display only
        /// </summary>
        public string ModelName
        {
            get { return m_StatusType.modelName; }
            set { m_StatusType.modelName = value; }
        }
        /// <summary>
        /// For display only
        /// </summary>
        public string DeviceSerialNumStr
        {
            get { return m_StatusType.deviceSerialNumStr; }
            set { m_StatusType.deviceSerialNumStr = value; }
        }
        /// <summary>
        /// For display only.  Version of the firmware of the installed black ink cartridge.
        /// </summary>
        public string BlackInkVerStr
        {
            get { return m_StatusType.blackInkVerStr; }
            set { m_StatusType.blackInkVerStr = value; }
        }
        /// <summary>
        /// For disply only.  Version of the firmware of the installed color ink cartridge.
        /// </summary>
        public string ColorInkVerStr
        {
            get { return m_StatusType.colorInkVerStr; }
            set { m_StatusType.colorInkVerStr = value; }
        }
        /// <summary>
        /// Signature place holder for driver
        /// </summary>
        public uint SignatureEnd
        {
            get { return m_StatusType.signatureEnd; }
            set { m_StatusType.signatureEnd = value; }
        }

        #region Private fields

        /// <summary>
        /// All properties read and write this one field, so this instance holds a single,
        /// consistent snapshot.
        /// </summary>
        private TronStatusType m_StatusType;

        #endregion
    }
}
