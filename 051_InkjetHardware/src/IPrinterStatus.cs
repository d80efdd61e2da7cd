/*
 * Exposes a printer status record as settable properties that match LegacyBRADERIA5000StatusType
 * and TronStatusType field for field in name, type and order. Either struct can therefore be
 * copied into it one property at a time, though the structs' fixed string widths don't carry over
 * to these string properties.
 */
using System;
namespace Inkjet.Hardware
{
    public interface IPrinterStatus 
    {
        /// <summary>
        /// SignatureBegin and SignatureEnd bracket the record here just as the first and last
        /// fields of the structs do.
        /// </summary>
        uint SignatureBegin { get;  set; }
        uint State { get; set; }
        uint ErrNum { get; set; }
        uint JobId { get; set; }
        uint Progress { get; set; }
        uint PagesSent { get; set; }
        uint PagesPrinted { get; set; }
        uint TotalPages { get; set; }
        string JobName { get; set; }
        string PrinterName { get; set; }
        string DriverName { get; set; }
        uint ErrSeverity { get; set; }
        byte PhotoTrayInsertedFlag { get; set; }
        byte DuplexerInstalledFlag { get; set; }
        byte DocFeederInstalledFlag { get; set; }
        byte ManualDuplexActiveFlag { get; set; }
        byte UsbFlag { get; set; }
        byte BlackInkLevel { get; set; }
        byte ColorInkLevel { get; set; }
        byte Reserved { get; set; }
        uint LastKnownMediaWidthMm { get; set; }
        uint WarningNum { get; set; }
        uint FirmwareVer { get; set; }
        uint LastBtnPressTimeStamp { get; set; }
        string ModelName { get; set; }
        string DeviceSerialNumStr { get; set; }
        string BlackInkVerStr { get; set; }
        string ColorInkVerStr { get; set; }
        uint SignatureEnd { get; set; }
    }
}
