/*
 * Declares the contract for driving an all-in-one inkjet device. It covers picking a printer by
 * its icon name, locking it and reading status. It also covers getting and setting fax, wireless,
 * IP, photo, copy and scan settings, running head maintenance, and installing ports, drivers and
 * firmware. Nearly every setting is a void Get/Set pair whose getter hands its value back through
 * an out parameter, so those members have no return value to report an outcome with. Status comes
 * back as an IPrinterStatus, whose properties match the status structs in this assembly field for
 * field.
 */
using SPPrinterSDKLib;

namespace Inkjet.Hardware
{
    public interface IAiOSDK
    {
        /// <summary>
        /// Takes the name the printer is listed under and returns a bool, one of the few members
        /// here whose outcome comes back as a return value.
        /// </summary>
        bool SelectPrinter(string printerIconName);
        bool IsVelnetoPrinter(string printerIconName);
        /// <summary>
        /// Returns nothing, and Unlock takes no argument, so no handle ties an Unlock to its Lock;
        /// pairing them is left to the caller.
        /// </summary>
        void Lock(bool retryLock);
        void Unlock();
        /// <summary>
        /// Of the two GetStatus overloads, only the timed one returns a bool; this one gives the
        /// caller no return value to check.
        /// </summary>
        void GetStatus(out IPrinterStatus outStatus);
        bool GetStatus(out IPrinterStatus outStatus, uint timeOut);
        void ShowStatusMonitor();
        void GetSceneBalance(out bool outFlag);
        void SetSceneBalance(bool flag);
        void GetImagePageFormatting(out PageFormatTypeEnum outVal);
        void SetImagePageFormatting(PageFormatTypeEnum inVal);
        void GetDuplexDryTime(out byte outVal);
        void SetDuplexDryTime(byte inVal);
        void GetFaxRedials(out byte outVal);
        void SetFaxRedials(byte inVal);
        void GetTAMSupport(out TAMTypeEnum outVal);
        void SetTAMSupport(TAMTypeEnum inVal);
        void GetTAMNumRings(out byte outVal);
        void SetTAMNumRings(byte inVal);
        void GetFaxConfirmationPage(out bool outFlag);
        void SetFaxConfirmationPage(bool inFlag);
        void GetCallWaiting(out bool outFlag);
        void SetCallWaiting(bool inFlag);
        void GetAudibleFaxTones(out bool outFlag);
        void SetAudibleFaxTones(bool inFlag);
        /// <summary>
        /// Quick-dial numbers and buttons travel as object here, so the runtime type is up to the
        /// implementation and callers must cast what they get back.
        /// </summary>
        void GetQuickDialNumbers(out object outVal);
        void SetQuickDialNumbers(object inVal);
        void GetQuickDialButtons(out object outVal);
        /// <summary>
        /// Reads buttons as typed BRADERIA5000AddrType entries, unlike GetQuickDialButtons, which hands
        /// back an untyped object.
        /// </summary>
        void GetQuickDialButton(out BRADERIA5000AddrType[] outVal);
        /// <summary>
        /// Both setters take the same BRADERIA5000AddrType[], so the signature doesn't show which
        /// one is the counterpart of the object-returning GetQuickDialButtons and which of the
        /// typed GetQuickDialButton.
        /// </summary>
        void SetQuickDialButtons(BRADERIA5000AddrType[] inVal);
        void SetQuickDialButton(BRADERIA5000AddrType[] inVal);
        void GetWirelessRadio(out bool outFlag);
        void SetWirelessRadio(bool inFlag);
        void GetWirelessRegion(out WirelessRegionTypeEnum outVal);
        void SetWirelessRegion(WirelessRegionTypeEnum inVal);
        void GetWirelessMode(out WirelessModeTypeEnum outVal);
        void SetWirelessMode(WirelessModeTypeEnum inVal);
        void GetWirelessSSID(out string outVal);
        void SetWirelessSSID(string inVal);
        void GetWirelessChannel(out byte outVal);
        void SetWirelessChannel(byte inVal);
        void GetWirelessAuthentication(out WirelessAuthTypeEnum outVal);
        void SetWirelessAuthentication(WirelessAuthTypeEnum inVal);
        void GetWirelessSecurityType(out WirelessSecurityTypeEnum outVal);
        void SetWirelessSecurityType(WirelessSecurityTypeEnum inVal);
        /// <summary>
        /// Keys are addressed by an int index, with no range fixed by the interface; the default
        /// key is reported separately, as a byte, by GetWirelessSecurityDefaultKey.
        /// </summary>
        void GetWirelessSecurityKey(int inWhichKey, out string outVal);
        void SetWirelessSecurityKey(int inWhichKey, string inVal);
        void GetIPMethod(out IPMethodTypeEnum outVal);
        void SetIPMethod(IPMethodTypeEnum inVal);
        /// <summary>
        /// Addresses and masks in this group are typed object in both directions, except the static
        /// mask and gateway setters further down.
        /// </summary>
        void GetAutoIPAddress(out object outVal);
        void SetAutoIPAddress(object inVal);
        void GetAutoIPSubnetMask(out object outVal);
        void SetAutoIPSubnetMask(object inVal);
        /// <summary>
        /// Only the range-start pair takes a timeout; GetAutoIPAddressRangeEnd and
        /// SetAutoIPAddressRangeEnd take none, so those two can't be given one.
        /// </summary>
        void GetAutoIPAddressRangeStart(out object outVal, uint TimeOut);
        void SetAutoIPAddressRangeStart(object inVal, uint TimeOut);
        void GetDHCPIPAddress(out object outVal);
        void SetDHCPIPAddress(object inVal);
        void GetDHCPSubnetMask(out object outVal);
        void SetDHCPSubnetMask(object inVal);
        void GetDHCPDefaultGateway(out object outVal);
        void SetDHCPDefaultGateway(object inVal);
        void GetStaticIPAddress(out object outVal);
        void SetStaticIPAddress(object inVal);
        void GetStaticSubnetMask(out object outVal);
        /// <summary>
        /// Static mask and gateway setters take BRADERIA5000IPAddrType, while their getters return
        /// object.
        /// </summary>
        void SetStaticSubnetMask(BRADERIA5000IPAddrType inVal);
        void GetStaticDefaultGateway(out object outVal);
        void SetStaticDefaultGateway(BRADERIA5000IPAddrType inVal);
        void GetDPOFPromptIfDiscovered(out bool outFlag);
        void SetDPOFPromptIfDiscovered(bool inFlag);
        void GetSlideshowInterval(out byte outVal);
        void SetSlideshowInterval(byte inVal);
        void GetAudibleFeedback(out bool outFlag);
        void SetAudibleFeedback(bool inFlag);
        void GetDisplayLanguage(out LanguageTypeEnum outVal);
        void SetDisplayLanguage(LanguageTypeEnum inVal);
        void CalibrateHead();
        void CleanHead(bool inDeepCleanFlag);
        void CleanHead();
        void PrintTestPage();
        void CheckNozzle();
        void AlignHead();
        /// <summary>
        /// Raw command path: command and response are untyped objects, the response comes back only
        /// through the out parameter, and the timeout and the largest response size are passed as
        /// separate uints.
        /// </summary>
        void SendCmd(object inCmdPtr, out object outResponsePtr, uint timeOut, uint inMaxResponseSize);
        void OrderSupplies();
        /// <summary>
        /// Device time is split into five uint parts from year down to minute; there is no seconds
        /// part, so a time set this way carries only minute precision.
        /// </summary>
        void GetDeviceTime(out uint outYear, out uint outMonth, out uint outDay, out uint outHour, out uint outMinute);
        void SetDeviceTime(uint inYear, uint inMonth, uint inDay, uint inHour, uint inMinute);
        void GetCopyQuality(out CopyQualityTypeEnum outVal);
        void SetCopyQuality(CopyQualityTypeEnum inVal);
        void GetPhotoQuality(out PhotoQualityTypeEnum outVal);
        void SetPhotoQuality(PhotoQualityTypeEnum inVal);
        void GetPhotoRendering(out PhotoRenderingTypeEnum outVal);
        void SetPhotoRendering(PhotoRenderingTypeEnum inVal);
        void GetPhotoLayout(out LayoutTypeEnum outVal);
        void SetPhotoLayout(LayoutTypeEnum inVal);
        void GetPhotoMode(out PhotoModeTypeEnum outVal);
        void SetPhotoMode(PhotoModeTypeEnum inVal);
        void GetPhotoCopies(out byte outVal);
        void SetPhotoCopies(byte inVal);
        void GetViewFilesBy(out ViewFilesByTypeEnum outVal);
        void SetViewFilesBy(ViewFilesByTypeEnum inVal);
        void GetFaxSendersName(out string outVal);
        void SetFaxSendersName(string inVal);
        void GetFaxPhoneNum(out string outVal);
        void SetFaxPhoneNum(string inVal);
        void GetFaxNum(out string outVal);
        void SetFaxNum(string inVal);
        void GetFaxPrintDate(out bool outFlag);
        void SetFaxPrintDate(bool inFlag);
        void GetFaxMode(out FaxModeTypeEnum outVal);
        void SetFaxMode(FaxModeTypeEnum inVal);
        void GetFaxErrorCorrection(out bool outFlag);
        void SetFaxErrorCorrection(bool inFlag);
        void GetFaxBackup(out bool outFlag);
        void SetFaxBackup(bool inFlag);
        void GetFaxScaleToFit(out bool outFlag);
        void SetFaxScaleToFit(bool inFlag);
        void GetFaxTransferSpeed(out FaxSpeedTypeEnum outVal);
        void SetFaxTransferSpeed(FaxSpeedTypeEnum inVal);
        void GetFaxDialing(out FaxDialingTypeEnum outVal);
        void SetFaxDialing(FaxDialingTypeEnum inVal);
        void GetCopyRendering(out CopyRenderingTypeEnum outVal);
        void SetCopyRendering(CopyRenderingTypeEnum inVal);
        void GetDateOnPrints(out bool outFlag);
        void SetDateOnPrints(bool inFlag);
        void RestoreDefaults(RestoreDefaultsTypeEnum inVal);
        void GetLastBadResponse(out string out_szResp);
        void GetServiceNumber(out string outVal);
        void GetKPID(out string outVal);
        void GetRevNumber(out string outVal);
        void GetWirelessSecurityDefaultKey(out byte outVal);
        void SetWirelessSecurityDefaultKey(byte inVal);
        void GetWirelessSecurityPassPhrase(out string outVal);
        void SetWirelessSecurityPassPhrase(string inVal);
        void GetAutoIPDefaultGateway(out object outVal);
        void SetAutoIPDefaultGateway(object inVal);
        void GetAutoIPAddressRangeEnd(out object outVal);
        void SetAutoIPAddressRangeEnd(object inVal);
        void ShowAboutBox();
        void SetFaxNoAnswerRedial(bool inFlag);
        void GetFaxNoAnswerRedial(out bool outFlag);
        /// <summary>
        /// Only a getter exists for this flag; there is no SetNetworkReset.
        /// </summary>
        void GetNetworkReset(out bool outFlag);
        void GetCopySizeLayout(out LayoutTypeEnum outVal);
        void SetCopySizeLayout(LayoutTypeEnum inVal);
        void SetCopyPreview(bool inFlag);
        void GetCopyPreview(out bool outFlag);
        void SetCopyQuantity(byte inVal);
        void GetCopyQuantity(out byte outVal);
        /// <summary>
        /// Brightness is signed, so values from -128 to 127 fit, while quantity above is an
        /// unsigned byte from 0 to 255 and the size scale below a ushort from 0 to 65535.
        /// </summary>
        void SetCopyBrightness(sbyte inVal);
        void GetCopyBrightness(out sbyte outVal);
        void SetCopyOutput(CopyOutputTypeEnum inVal);
        void GetCopyOutput(out CopyOutputTypeEnum outVal);
        void SetCopySizeScale(ushort inVal);
        void GetCopySizeScale(out ushort outVal);
        void GetScanWhat(out ScanWhatTypeEnum outVal);
        void SetScanWhat(ScanWhatTypeEnum inVal);
        void GetScanTo(out ScanToTypeEnum outVal);
        void SetScanTo(ScanToTypeEnum inVal);
        void SetScanPreview(bool inFlag);
        void GetScanPreview(out bool outFlag);
        void GetFriendlyName(out string outVal);
        void SetFriendlyName(string inVal);
        void GetEnableAutomaticDpof(out bool outFlag);
        void SetEnableAutomaticDpof(bool inFlag);
        /// <summary>
        /// Returns its value directly, unlike the out-parameter getters around it.
        /// </summary>
        uint GetSDKVersion();
        void GetImageDeviceLinkState(out LinkStateTypeEnum outVal);
        /// <summary>
        /// Only a setter exists for camera mode, just as the link state above has only a getter.
        /// </summary>
        void SetCameraMode(CameraModeTypeEnum inVal);
        void ShowMaintenance();
        /// <summary>
        /// The requested port name and the name handed back are separate parameters, so callers
        /// can't assume they match.
        /// </summary>
        void AddNetPort(string inAddress, uint inPortNum, string ioPortName, out string assignedPortName);
        void AddDriverInstance(string inPrinterIconName, string inINFFileName, string inModelName, string inPortName, bool in_bSetAsDefaultPrinter);
        /// <summary>
        /// Firmware version comes back twice, as major and minor numbers and as a string.
        /// </summary>
        void GetFWVersion(out uint outMajorVerNum, out uint outMinorVerNum, out string outVersion);
        void GetCapFWUpgrade(out bool outFlag);
        void GetCapRBNVer(out uint outRBNVerNum);
        void UpgradeFW(string inFirmwareFileName);
        void GetVendorProductIDs(out uint outVID, out uint outPID);
        void RefreshFWCapabilities();
        /// <summary>
        /// Uses ref, not out, so the caller must assign the variable before the call, and the
        /// method may read that value as well as replace it.
        /// </summary>
        void GetWirelessState(ref WirelessStateTypeEnum outVal);
        void GetMDNSHostList(out BRADERIA5000HostNameStr[] hostList);
        /// <summary>
        /// Takes a target address and a ping count; the two getters below each return one count.
        /// </summary>
        void SetPing(BRADERIA5000IPAddrType ipAddrType, uint numOfPing);
        void GetNumOfPingExecuted(out uint pingNumber);
        void GetNumOfPingSuccess(out uint successNumber);
        void GetGCPConfigured(out bool outFlag);
    }
}
