using System;
using System.Runtime.InteropServices;
using System.Text;
using SPPrinterSDKLib;

namespace Inkjet.Hardware
{
	/// <summary>
	/// The flat exports of the older printer SDK library that Phoenix drives; every call returns
	/// false on failure unless it returns a value.
	/// </summary>
	internal static class PhoenixSDK
	{
		private const string SDKDll = "BRADERIA5000SDK.dll";

		public const uint BRADERIA5000_MAX_QUICKDIAL_NUMBERS = 60;
		public const uint BRADERIA5000_MAX_QUICKDIAL_BUTTONS = 5;
		public const uint BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA = 10;
		public const uint BRADERIA5000_MAX_MDNS_HOSTNAMES = 10;

		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SelectPrinter(string p0);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool Lock(uint p0);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool Unlock(uint p0);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetStatus(IntPtr p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool ShowStatusMonitor();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetSceneBalance(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetSceneBalance(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetImagePageFormatting(out PageFormatTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetImagePageFormatting(PageFormatTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDuplexDryTime(out byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDuplexDryTime(byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxRedials(out byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxRedials(byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetTAMSupport(out TAMTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetTAMSupport(TAMTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetTAMNumRings(out byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetTAMNumRings(byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxConfirmationPage(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxConfirmationPage(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCallWaiting(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCallWaiting(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAudibleFaxTones(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAudibleFaxTones(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetQuickDialNumbers(BRADERIA5000AddrType[] p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetQuickDialNumbers(BRADERIA5000AddrType[] p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetQuickDialButtons(BRADERIA5000AddrType[] p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetQuickDialButton(uint p0, BRADERIA5000AddrType[] p1, uint p2);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetQuickDialButtons(BRADERIA5000AddrType[] p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetQuickDialButton(uint p0, BRADERIA5000AddrType[] p1, uint p2);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessRadio(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessRadio(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessRegion(out WirelessRegionTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessRegion(WirelessRegionTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessMode(out WirelessModeTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessMode(WirelessModeTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSSID(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSSID(string p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessChannel(out byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessChannel(byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessAuthentication(out WirelessAuthTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessAuthentication(WirelessAuthTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSecurityType(out WirelessSecurityTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSecurityType(WirelessSecurityTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSecurityKey(int p0, byte[] p1, uint p2);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSecurityKey(int p0, byte[] p1, uint p2);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetIPMethod(out IPMethodTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetIPMethod(IPMethodTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPAddress(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPAddress(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPSubnetMask(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPSubnetMask(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPAddressRangeStart(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPAddressRangeStart(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDHCPIPAddress(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDHCPIPAddress(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDHCPSubnetMask(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDHCPSubnetMask(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDHCPDefaultGateway(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDHCPDefaultGateway(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetStaticIPAddress(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetStaticIPAddress(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetStaticSubnetMask(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetStaticSubnetMask(BRADERIA5000IPAddrType p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetStaticDefaultGateway(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetStaticDefaultGateway(BRADERIA5000IPAddrType p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDPOFPromptIfDiscovered(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDPOFPromptIfDiscovered(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetSlideshowInterval(out byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetSlideshowInterval(byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAudibleFeedback(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAudibleFeedback(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDisplayLanguage(out LanguageTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDisplayLanguage(LanguageTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool CalibrateHead();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool CleanHead(bool p0);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool PrintTestPage();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool CheckNozzle();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool AlignHead();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SendCmd(ref byte p0, uint p1, ref byte p2, uint p3, ref ushort p4, uint p5);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool OrderSupplies();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDeviceTime(out uint p0, out uint p1, out uint p2, out uint p3, out uint p4, uint p5);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDeviceTime(uint p0, uint p1, uint p2, uint p3, uint p4, uint p5);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyQuality(out CopyQualityTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyQuality(CopyQualityTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoQuality(out PhotoQualityTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoQuality(PhotoQualityTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoRendering(out PhotoRenderingTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoRendering(PhotoRenderingTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoLayout(out LayoutTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoLayout(LayoutTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoMode(out PhotoModeTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoMode(PhotoModeTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoCopies(out byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoCopies(byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetViewFilesBy(out ViewFilesByTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetViewFilesBy(ViewFilesByTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxSendersName(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxSendersName(string p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxPhoneNum(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxPhoneNum(string p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxNum(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxNum(string p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxPrintDate(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxPrintDate(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxMode(out FaxModeTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxMode(FaxModeTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxErrorCorrection(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxErrorCorrection(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxBackup(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxBackup(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxScaleToFit(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxScaleToFit(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxTransferSpeed(out FaxSpeedTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxTransferSpeed(FaxSpeedTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxDialing(out FaxDialingTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxDialing(FaxDialingTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyRendering(out CopyRenderingTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyRendering(CopyRenderingTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDateOnPrints(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDateOnPrints(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool RestoreDefaults(RestoreDefaultsTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetLastBadResponse(StringBuilder p0, int p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetServiceNumber(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetKPID(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetRevNumber(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSecurityDefaultKey(out byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSecurityDefaultKey(byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSecurityPassPhrase(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSecurityPassPhrase(string p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPDefaultGateway(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPDefaultGateway(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPAddressRangeEnd(out object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPAddressRangeEnd(object p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool ShowAboutBox();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxNoAnswerRedial(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxNoAnswerRedial(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetNetworkReset(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopySizeLayout(out LayoutTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopySizeLayout(LayoutTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyPreview(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyPreview(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyQuantity(byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyQuantity(out byte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyBrightness(sbyte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyBrightness(out sbyte p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyOutput(CopyOutputTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyOutput(out CopyOutputTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopySizeScale(ushort p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopySizeScale(out ushort p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetScanWhat(out ScanWhatTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetScanWhat(ScanWhatTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetScanTo(out ScanToTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetScanTo(ScanToTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetScanPreview(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetScanPreview(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFriendlyName(StringBuilder p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFriendlyName(string p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetEnableAutomaticDpof(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetEnableAutomaticDpof(bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern uint GetSDKVersion();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetImageDeviceLinkState(out LinkStateTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCameraMode(CameraModeTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool ShowMaintenance();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool AddNetPort(string p0, uint p1, StringBuilder p2);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool AddDriverInstance(string p0, string p1, string p2, string p3, bool p4);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFWVersion(out uint p0, out uint p1, StringBuilder p2, uint p3);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCapFWUpgrade(out bool p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCapRBNVer(out uint p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool UpgradeFW(string p0);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetVendorProductIDs(out uint p0, out uint p1, uint p2);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool RefreshFWCapabilities(uint p0);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessState(out WirelessStateTypeEnum p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetMDNSHostList(BRADERIA5000HostNameStr[] p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPing(BRADERIA5000IPAddrType p0, int p1, int p2, uint p3);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetNumOfPingExecuted(out int p0, uint p1);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetNumOfPingSuccess(out int p0, uint p1);
	}
}
