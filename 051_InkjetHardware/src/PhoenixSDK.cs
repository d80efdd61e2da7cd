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
		/// <summary>
		/// Every import below binds to this library by name on its first call, so a missing or
		/// unloadable library surfaces as an exception at that call, not when the class loads. No
		/// import sets SetLastError, so Marshal.GetLastWin32Error says nothing about these calls.
		/// </summary>
		private const string SDKDll = "BRADERIA5000SDK.dll";

		/// <summary>
		/// These are element counts for the fixed-size array calls below. Those calls pass no
		/// length with the array, so the native side cannot check it. An array shorter than what
		/// the library reads or writes overruns managed memory.
		/// </summary>
		public const uint BRADERIA5000_MAX_QUICKDIAL_NUMBERS = 60;
		public const uint BRADERIA5000_MAX_QUICKDIAL_BUTTONS = 5;
		public const uint BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA = 10;
		public const uint BRADERIA5000_MAX_MDNS_HOSTNAMES = 10;

		/// <summary>
		/// The bool results, and every bool or out bool parameter, marshal as a 4-byte Win32 BOOL,
		/// where any non-zero value reads as true. With no CallingConvention given, the Winapi
		/// default applies. CharSet.Ansi converts string and StringBuilder arguments through the
		/// system ANSI code page, so characters outside it do not survive the round trip.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SelectPrinter(string printerIconName);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool Lock(uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool Unlock(uint timeout);
		/// <summary>
		/// The caller owns the memory behind status. It must be allocated large enough for the
		/// status layout before the call, read back through Marshal after it, and freed by the
		/// caller.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetStatus(IntPtr status, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool ShowStatusMonitor();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetSceneBalance(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetSceneBalance(bool value, uint timeout);
		/// <summary>
		/// Enum arguments pass as their underlying integer, so each SPPrinterSDKLib enum value must
		/// equal the number the library uses.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetImagePageFormatting(out PageFormatTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetImagePageFormatting(PageFormatTypeEnum value, uint timeout);
		/// <summary>
		/// Byte settings such as this are limited to 0 through 255 on the managed side, and nothing
		/// here checks a tighter range.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDuplexDryTime(out byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDuplexDryTime(byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxRedials(out byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxRedials(byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetTAMSupport(out TAMTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetTAMSupport(TAMTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetTAMNumRings(out byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetTAMNumRings(byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxConfirmationPage(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxConfirmationPage(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCallWaiting(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCallWaiting(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAudibleFaxTones(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAudibleFaxTones(bool value, uint timeout);
		/// <summary>
		/// The array carries no [Out], so writes by the library reach the caller only if
		/// BRADERIA5000AddrType is blittable and the array gets pinned. Otherwise the marshaller
		/// copies it in and never back.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetQuickDialNumbers(BRADERIA5000AddrType[] value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetQuickDialNumbers(BRADERIA5000AddrType[] value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetQuickDialButtons(BRADERIA5000AddrType[] value, uint timeout);
		/// <summary>
		/// The single entry is still passed as an array, with the same in-only marshalling as the
		/// list calls.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetQuickDialButton(uint index, BRADERIA5000AddrType[] entry, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetQuickDialButtons(BRADERIA5000AddrType[] value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetQuickDialButton(uint index, BRADERIA5000AddrType[] entry, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessRadio(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessRadio(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessRegion(out WirelessRegionTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessRegion(WirelessRegionTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessMode(out WirelessModeTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessMode(WirelessModeTypeEnum value, uint timeout);
		/// <summary>
		/// No capacity goes with the StringBuilder, so its Capacity must already cover the longest
		/// value the library can write. The same holds for every StringBuilder output here.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSSID(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSSID(string value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessChannel(out byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessChannel(byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessAuthentication(out WirelessAuthTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessAuthentication(WirelessAuthTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSecurityType(out WirelessSecurityTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSecurityType(WirelessSecurityTypeEnum value, uint timeout);
		/// <summary>
		/// The key is a byte array passed without a length. It is pinned, so both directions work
		/// on the caller's array, and its size must match what the library expects.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSecurityKey(int whichKey, byte[] key, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSecurityKey(int whichKey, byte[] key, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetIPMethod(out IPMethodTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetIPMethod(IPMethodTypeEnum value, uint timeout);
		/// <summary>
		/// An object parameter marshals as a VARIANT, so the library fills or receives a VARIANT
		/// whose type the caller must check or pick. A boxed int goes as VT_I4 and a string as
		/// VT_BSTR.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPAddress(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPAddress(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPSubnetMask(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPSubnetMask(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPAddressRangeStart(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPAddressRangeStart(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDHCPIPAddress(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDHCPIPAddress(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDHCPSubnetMask(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDHCPSubnetMask(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDHCPDefaultGateway(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDHCPDefaultGateway(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetStaticIPAddress(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetStaticIPAddress(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetStaticSubnetMask(out object value, uint timeout);
		/// <summary>
		/// The other address setters take a VARIANT, but this one and SetStaticDefaultGateway take
		/// BRADERIA5000IPAddrType by value, while their getters still return object.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetStaticSubnetMask(BRADERIA5000IPAddrType value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetStaticDefaultGateway(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetStaticDefaultGateway(BRADERIA5000IPAddrType value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDPOFPromptIfDiscovered(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDPOFPromptIfDiscovered(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetSlideshowInterval(out byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetSlideshowInterval(byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAudibleFeedback(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAudibleFeedback(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDisplayLanguage(out LanguageTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDisplayLanguage(LanguageTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool CalibrateHead();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool CleanHead(bool deepClean);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool PrintTestPage();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool CheckNozzle();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool AlignHead();
		/// <summary>
		/// Pass ref buffer[0] for both buffers, and the sizes tell the library how many bytes each
		/// holds. responseSize gets the byte count written and is a ushort, so it cannot report
		/// more than 65535 even though maxResponseSize is a uint.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SendCmd(ref byte request, uint requestSize, ref byte response, uint maxResponseSize, ref ushort responseSize, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool OrderSupplies();
		/// <summary>
		/// The time goes as separate year, month, day, hour and minute values, with no seconds
		/// field.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDeviceTime(out uint year, out uint month, out uint day, out uint hour, out uint minute, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDeviceTime(uint year, uint month, uint day, uint hour, uint minute, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyQuality(out CopyQualityTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyQuality(CopyQualityTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoQuality(out PhotoQualityTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoQuality(PhotoQualityTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoRendering(out PhotoRenderingTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoRendering(PhotoRenderingTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoLayout(out LayoutTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoLayout(LayoutTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoMode(out PhotoModeTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoMode(PhotoModeTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetPhotoCopies(out byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPhotoCopies(byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetViewFilesBy(out ViewFilesByTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetViewFilesBy(ViewFilesByTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxSendersName(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxSendersName(string value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxPhoneNum(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxPhoneNum(string value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxNum(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxNum(string value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxPrintDate(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxPrintDate(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxMode(out FaxModeTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxMode(FaxModeTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxErrorCorrection(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxErrorCorrection(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxBackup(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxBackup(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxScaleToFit(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxScaleToFit(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxTransferSpeed(out FaxSpeedTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxTransferSpeed(FaxSpeedTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxDialing(out FaxDialingTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxDialing(FaxDialingTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyRendering(out CopyRenderingTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyRendering(CopyRenderingTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetDateOnPrints(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetDateOnPrints(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool RestoreDefaults(RestoreDefaultsTypeEnum value, uint timeout);
		/// <summary>
		/// Unlike the getters, which take a timeout, this takes the buffer capacity as its second
		/// argument, and that should be the StringBuilder's own Capacity.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetLastBadResponse(StringBuilder response, int capacity);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetServiceNumber(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetKPID(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetRevNumber(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSecurityDefaultKey(out byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSecurityDefaultKey(byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessSecurityPassPhrase(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetWirelessSecurityPassPhrase(string value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPDefaultGateway(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPDefaultGateway(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetAutoIPAddressRangeEnd(out object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetAutoIPAddressRangeEnd(object value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool ShowAboutBox();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFaxNoAnswerRedial(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFaxNoAnswerRedial(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetNetworkReset(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopySizeLayout(out LayoutTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopySizeLayout(LayoutTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyPreview(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyPreview(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyQuantity(byte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyQuantity(out byte value, uint timeout);
		/// <summary>
		/// Brightness is signed: sbyte allows -128 through 127, unlike the unsigned byte settings.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyBrightness(sbyte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyBrightness(out sbyte value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopyOutput(CopyOutputTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopyOutput(out CopyOutputTypeEnum value, uint timeout);
		/// <summary>
		/// The copy scale is a ushort, 0 through 65535, and nothing here checks a narrower range.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCopySizeScale(ushort value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCopySizeScale(out ushort value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetScanWhat(out ScanWhatTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetScanWhat(ScanWhatTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetScanTo(out ScanToTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetScanTo(ScanToTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetScanPreview(bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetScanPreview(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFriendlyName(StringBuilder value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetFriendlyName(string value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetEnableAutomaticDpof(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetEnableAutomaticDpof(bool value, uint timeout);
		/// <summary>
		/// This returns the version number directly, so unlike the other calls there is no success
		/// flag to check.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern uint GetSDKVersion();
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetImageDeviceLinkState(out LinkStateTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetCameraMode(CameraModeTypeEnum value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool ShowMaintenance();
		/// <summary>
		/// portName is an output buffer and needs enough Capacity before the call.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool AddNetPort(string address, uint portNumber, StringBuilder portName);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool AddDriverInstance(string printerIconName, string infFileName, string modelName, string portName, bool setAsDefaultPrinter);
		/// <summary>
		/// The version is reported twice, as major and minor numbers and as text in version, which
		/// needs enough Capacity beforehand.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetFWVersion(out uint majorVersion, out uint minorVersion, StringBuilder version, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCapFWUpgrade(out bool value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetCapRBNVer(out uint value, uint timeout);
		/// <summary>
		/// There is no timeout parameter, so how long this blocks is left to the library.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool UpgradeFW(string firmwareFileName);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetVendorProductIDs(out uint vendorId, out uint productId, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool RefreshFWCapabilities(uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetWirelessState(out WirelessStateTypeEnum value, uint timeout);
		/// <summary>
		/// This follows the same in-only array rule as the quick-dial lists: without [Out], host
		/// names written by the library come back only if BRADERIA5000HostNameStr is blittable.
		/// </summary>
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetMDNSHostList(BRADERIA5000HostNameStr[] value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool SetPing(BRADERIA5000IPAddrType address, int numberOfPings, int pingTimeout, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetNumOfPingExecuted(out int value, uint timeout);
		[DllImport(SDKDll, CharSet = CharSet.Ansi)]
		public static extern bool GetNumOfPingSuccess(out int value, uint timeout);
	}
}
