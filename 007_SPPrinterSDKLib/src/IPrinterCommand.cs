/*
 * Declares the managed view of a COM interface through which .NET code drives a printer device. It
 * covers selecting the device, running maintenance actions, and reading or writing settings for
 * copy, photo, fax, scan, wireless and IP configuration. Nothing here has a body: every call goes
 * through the runtime's COM interop layer to the object that implements this interface identifier.
 * Strings cross as BSTR and object parameters cross as VARIANT. Getters hand their value back
 * through out parameters (one uses ref), and most calls end with a uint timeout that is passed
 * through unchanged. No method returns a value directly, so a call that finishes means success,
 * and a failing HRESULT reaches the caller as an exception.
 */
namespace SPPrinterSDKLib
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  /// <summary>
  /// ComImport tells the runtime this type is defined in COM. Casting a COM object to this
  /// interface therefore performs a QueryInterface for exactly this Guid, and if the object does
  /// not implement that identifier the cast throws InvalidCastException. No InterfaceType attribute
  /// is given, so the interface is treated as dual and early-bound calls go through the vtable.
  /// Because of that, the declaration order below must match the COM interface's slot order:
  /// inserting, removing or reordering a method shifts every later slot and sends calls to the
  /// wrong native function.
  /// </summary>
  [Guid("3F3FE872-A8F2-413A-A13D-94D65EA46DDE")]
  [TypeLibType(4288)]
  [ComImport]
  public interface IPrinterCommand
  {
    /// <summary>
    /// DispId gives the dispatch identifier used when a member is called late-bound through
    /// IDispatch, so each value must stay with its method and be unique in the interface.
    /// InternalCall marks the member as implemented by the runtime's interop stub rather than by
    /// IL. SelectPrinter is the only method that takes a printer name; no other call has a device
    /// argument, so the device they act on is not chosen per call.
    /// </summary>
    [DispId(1)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SelectPrinter([In] [MarshalAs(UnmanagedType.BStr)] string inPrinterIconName);

    /// <summary>
    /// LockPrinter and UnlockPrinter each take only a timeout. The declaration does not tie one to
    /// the other, so any pairing, nesting or ordering a caller relies on is enforced only by the
    /// implementing object, if at all.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void LockPrinter([In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    void UnlockPrinter([In] uint inTimeout);

    /// <summary>
    /// OrderSupplies, CalibrateHead, PrintTestPage, CheckNozzle, AlignHead and the other
    /// parameterless actions take no timeout, unlike the settings calls, so a caller has no
    /// per-call bound to pass for them.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void OrderSupplies();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    void CalibrateHead();

    /// <summary>
    /// A bool on a COM interface with no MarshalAs is marshaled as VARIANT_BOOL. True crosses as -1
    /// and false as 0, and out flags come back to the caller as ordinary managed true or false.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(6)]
    void CleanHead([In] bool inDeepCleanFlag);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(7)]
    void PrintTestPage();

    /// <summary>
    /// From here through SetDisplayLanguage the settings come in getter/setter pairs, with the
    /// getter on an even DispId and its setter on the next odd one (8/9, 10/11, and so on). The
    /// getter writes its result into the out parameter, so the caller's variable needs no initial
    /// value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(8)]
    void GetSceneBalance(out bool outFlag, [In] uint inTimeout);

    [DispId(9)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetSceneBalance([In] bool inFlag, [In] uint inTimeout);

    /// <summary>
    /// Enum parameters cross as their underlying integer. C# allows casting any integer to an enum
    /// type, so a value with no named member can still be sent. A getter can also return such a
    /// value, and a switch over the named members would then fall through to its default.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(10)]
    void GetImagePageFormatting(out PageFormatTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(11)]
    void SetImagePageFormatting([In] PageFormatTypeEnum inVal, [In] uint inTimeout);

    /// <summary>
    /// Byte settings hold 0 to 255. Passing a larger int needs an explicit cast, which wraps in an
    /// unchecked context: for example, (byte)300 becomes 300 − 256 = 44, and the device receives 44
    /// with no error raised on the managed side.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(12)]
    void GetDuplexDryTime(out byte outVal, [In] uint inTimeout);

    /// <summary>
    /// This timeout has no [In] attribute, unlike the others. A uint passed by value is marshaled
    /// in-only by default, so it crosses the same way as every other timeout.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(13)]
    void SetDuplexDryTime([In] byte inVal, uint inTimeout);

    [DispId(14)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxRedials(out byte outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    void SetFaxRedials([In] byte inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    void GetFaxNoAnswerRedial(out bool outFlag, [In] uint inTimeout);

    [DispId(17)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFaxNoAnswerRedial([In] bool inFlag, [In] uint inTimeout);

    [DispId(18)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetTAMSupport(out TAMTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(19)]
    void SetTAMSupport([In] TAMTypeEnum inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(20)]
    void GetTAMNumRings(out byte outVal, [In] uint inTimeout);

    [DispId(21)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetTAMNumRings([In] byte inVal, [In] uint inTimeout);

    [DispId(22)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxConfirmationPage(out bool outFlag, [In] uint inTimeout);

    [DispId(23)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFaxConfirmationPage([In] bool inFlag, [In] uint inTimeout);

    [DispId(24)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCallWaiting(out bool outFlag, [In] uint inTimeout);

    [DispId(25)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetCallWaiting([In] bool inFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(26)]
    void GetAudibleFaxTones(out bool outFlag, [In] uint inTimeout);

    [DispId(27)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetAudibleFaxTones([In] bool inFlag, [In] uint inTimeout);

    /// <summary>
    /// MarshalAs Struct on an object parameter marshals it as a VARIANT whose type follows the
    /// managed object's runtime type: an int becomes VT_I4, a string becomes VT_BSTR, and a byte
    /// array becomes a SAFEARRAY of bytes. The signature does not say which shape the device
    /// expects, so the compiler cannot catch a wrong one, and any rejection appears only as an
    /// exception from the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(28)]
    void GetQuickDialNumbers([MarshalAs(UnmanagedType.Struct)] out object outFlag, [In] uint inTimeout);

    [DispId(29)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetQuickDialNumbers([In] [MarshalAs(UnmanagedType.Struct)] object inFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(30)]
    void GetQuickDialButtons([MarshalAs(UnmanagedType.Struct)] out object outFlag, [In] uint inTimeout);

    [DispId(31)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetQuickDialButtons([In] [MarshalAs(UnmanagedType.Struct)] object inFlag, [In] uint inTimeout);

    [DispId(32)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessRadio(out bool outFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(33)]
    void SetWirelessRadio([In] bool inFlag, [In] uint inTimeout);

    [DispId(34)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessRegion(out WirelessRegionTypeEnum outVal, [In] uint inTimeout);

    [DispId(35)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetWirelessRegion([In] WirelessRegionTypeEnum inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(36)]
    void GetWirelessMode(out WirelessModeTypeEnum outVal, [In] uint inTimeout);

    [DispId(37)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetWirelessMode([In] WirelessModeTypeEnum inVal, [In] uint inTimeout);

    /// <summary>
    /// For an out string marked BStr, the runtime converts the returned BSTR into a managed string
    /// and frees the native BSTR. The caller receives an ordinary string and has no native memory
    /// to release.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(38)]
    void GetWirelessSSID([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(39)]
    void SetWirelessSSID([In] [MarshalAs(UnmanagedType.BStr)] string inVal, [In] uint inTimeout);

    [DispId(40)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessChannel(out byte outVal, [In] uint inTimeout);

    [DispId(41)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetWirelessChannel([In] byte inVal, [In] uint inTimeout);

    [DispId(42)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessAuthentication(out WirelessAuthTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(43)]
    void SetWirelessAuthentication([In] WirelessAuthTypeEnum inVal, [In] uint inTimeout);

    [DispId(44)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessSecurityType(out WirelessSecurityTypeEnum outVal, [In] uint inTimeout);

    [DispId(45)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetWirelessSecurityType([In] WirelessSecurityTypeEnum inVal, [In] uint inTimeout);

    /// <summary>
    /// inWhichKey is a signed int and the declaration sets no range, so any value, including a
    /// negative one, compiles and is passed unchanged. Whether it selects a valid key is decided
    /// entirely by the implementing object. Key text crosses as BSTR in both directions.
    /// </summary>
    [DispId(46)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessSecurityKey([In] int inWhichKey, [MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [DispId(47)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetWirelessSecurityKey([In] int inWhichKey, [In] [MarshalAs(UnmanagedType.BStr)] string inVal, [In] uint inTimeout);

    /// <summary>
    /// The default key is selected by a byte, while GetWirelessSecurityKey and
    /// SetWirelessSecurityKey index keys with an int. A caller moving a value between the two must
    /// convert it explicitly: for example, an int 3 needs (byte)3.
    /// </summary>
    [DispId(48)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessSecurityDefaultKey(out byte outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(49)]
    void SetWirelessSecurityDefaultKey([In] byte inVal, [In] uint inTimeout);

    [DispId(50)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessSecurityPassPhrase([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [DispId(51)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetWirelessSecurityPassPhrase([In] [MarshalAs(UnmanagedType.BStr)] string inVal, [In] uint inTimeout);

    /// <summary>
    /// The IP method is an enum, but each address, mask and gateway setting from GetAutoIPAddress
    /// through SetStaticDefaultGateway is a VARIANT. The getters and setters for the auto, DHCP and
    /// static groups are separate calls, and nothing here keeps the three groups consistent with
    /// one another or with the chosen method.
    /// </summary>
    [DispId(52)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetIPMethod(out IPMethodTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(53)]
    void SetIPMethod([In] IPMethodTypeEnum inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(54)]
    void GetAutoIPAddress([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(55)]
    void SetAutoIPAddress([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(56)]
    void GetAutoIPSubnetMask([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [DispId(57)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetAutoIPSubnetMask([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [DispId(58)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetAutoIPDefaultGateway([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(59)]
    void SetAutoIPDefaultGateway([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [DispId(60)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetAutoIPAddressRangeStart([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(61)]
    void SetAutoIPAddressRangeStart([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(62)]
    void GetAutoIPAddressRangeEnd([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [DispId(63)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetAutoIPAddressRangeEnd([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [DispId(64)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetDHCPIPAddress([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [DispId(65)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetDHCPIPAddress([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [DispId(66)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetDHCPSubnetMask([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [DispId(67)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetDHCPSubnetMask([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [DispId(68)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetDHCPDefaultGateway([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(69)]
    void SetDHCPDefaultGateway([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [DispId(70)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetStaticIPAddress([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [DispId(71)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetStaticIPAddress([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(72)]
    void GetStaticSubnetMask([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [DispId(73)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetStaticSubnetMask([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [DispId(74)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetStaticDefaultGateway([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(75)]
    void SetStaticDefaultGateway([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(76)]
    void GetDPOFPromptIfDiscovered(out bool outFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(77)]
    void SetDPOFPromptIfDiscovered([In] bool inFlag, [In] uint inTimeout);

    [DispId(78)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetSlideshowInterval(out byte outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(79)]
    void SetSlideshowInterval([In] byte inVal, [In] uint inTimeout);

    [DispId(80)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetAudibleFeedback(out bool outFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(81)]
    void SetAudibleFeedback([In] bool inFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(82)]
    void GetDisplayLanguage(out LanguageTypeEnum outVal, [In] uint inTimeout);

    [DispId(83)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetDisplayLanguage([In] LanguageTypeEnum inVal, [In] uint inTimeout);

    /// <summary>
    /// DispIds jump here from 83 to 90, and calls bound by dispatch identifier rely on these exact
    /// values. The five date and time parts are separate out uints, so a caller must assemble them
    /// into one value itself.
    /// </summary>
    [DispId(90)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetDeviceTime(out uint outYear, out uint outMonth, out uint outDay, out uint outHour, out uint outMinute, [In] uint inTimeout);

    /// <summary>
    /// All five time parts and the timeout are uint, so swapping two arguments still compiles.
    /// Meaning 3 December but calling SetDeviceTime(year, 3, 12, …) sends month 3 and day 12 with
    /// no compile-time warning.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(91)]
    void SetDeviceTime([In] uint inYear, [In] uint inMonth, [In] uint inDay, [In] uint inHour, [In] uint inMinute, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(92)]
    void GetCopyRendering(out CopyRenderingTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(93)]
    void SetCopyRendering([In] CopyRenderingTypeEnum inVal, [In] uint inTimeout);

    [DispId(94)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCopyQuality(out CopyQualityTypeEnum outVal, [In] uint inTimeout);

    [DispId(95)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetCopyQuality([In] CopyQualityTypeEnum inVal, [In] uint inTimeout);

    [DispId(96)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCopyQuantity(out byte outVal, [In] uint inTimeout);

    [DispId(97)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetCopyQuantity([In] byte inVal, [In] uint inTimeout);

    /// <summary>
    /// Brightness is a signed byte, so it holds −128 to 127 and negative settings can be sent
    /// directly. An unchecked (sbyte)200 wraps to 200 − 256 = −56.
    /// </summary>
    [DispId(98)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCopyBrightness(out sbyte outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(99)]
    void SetCopyBrightness([In] sbyte inVal, [In] uint inTimeout);

    [DispId(100)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCopyOutput(out CopyOutputTypeEnum outVal, [In] uint inTimeout);

    [DispId(101)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetCopyOutput([In] CopyOutputTypeEnum inVal, [In] uint inTimeout);

    /// <summary>
    /// The size scale is a ushort holding 0 to 65535, wider than the byte settings, so values above
    /// 255 fit without wrapping. Any limit narrower than the full ushort range is not expressed in
    /// the signature.
    /// </summary>
    [DispId(102)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCopySizeScale(out ushort outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(103)]
    void SetCopySizeScale([In] ushort inVal, [In] uint inTimeout);

    [DispId(104)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCopyPreview(out bool outFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(105)]
    void SetCopyPreview([In] bool inFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(106)]
    void GetCopySizeLayout(out LayoutTypeEnum outVal, [In] uint inTimeout);

    [DispId(107)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetCopySizeLayout([In] LayoutTypeEnum inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(108)]
    void GetPhotoQuality(out PhotoQualityTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(109)]
    void SetPhotoQuality([In] PhotoQualityTypeEnum inVal, [In] uint inTimeout);

    [DispId(110)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetPhotoRendering(out PhotoRenderingTypeEnum outVal, [In] uint inTimeout);

    [DispId(111)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetPhotoRendering([In] PhotoRenderingTypeEnum inVal, [In] uint inTimeout);

    [DispId(112)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetPhotoLayout(out LayoutTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(113)]
    void SetPhotoLayout([In] LayoutTypeEnum inVal, [In] uint inTimeout);

    [DispId(114)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetPhotoMode(out PhotoModeTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(115)]
    void SetPhotoMode([In] PhotoModeTypeEnum inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(116)]
    void GetPhotoCopies(out byte outVal, [In] uint inTimeout);

    [DispId(117)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetPhotoCopies([In] byte inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(118)]
    void GetViewFilesBy(out ViewFilesByTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(119)]
    void SetViewFilesBy([In] ViewFilesByTypeEnum inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(120)]
    void GetFaxSendersName([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(121)]
    void SetFaxSendersName([In] [MarshalAs(UnmanagedType.BStr)] string inVal, [In] uint inTimeout);

    [DispId(122)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxPhoneNum([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(123)]
    void SetFaxPhoneNum([In] [MarshalAs(UnmanagedType.BStr)] string inVal, [In] uint inTimeout);

    [DispId(124)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxNum([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(125)]
    void SetFaxNum([In] [MarshalAs(UnmanagedType.BStr)] string inVal, [In] uint inTimeout);

    [DispId(126)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxPrintDate(out bool outFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(127)]
    void SetFaxPrintDate([In] bool inFlag, [In] uint inTimeout);

    [DispId(128)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxMode(out FaxModeTypeEnum outVal, [In] uint inTimeout);

    [DispId(129)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFaxMode([In] FaxModeTypeEnum inVal, [In] uint inTimeout);

    [DispId(130)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxErrorCorrection(out bool outFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(131)]
    void SetFaxErrorCorrection([In] bool inFlag, [In] uint inTimeout);

    [DispId(132)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxBackup(out bool outFlag, [In] uint inTimeout);

    [DispId(133)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFaxBackup([In] bool inFlag, [In] uint inTimeout);

    [DispId(134)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxScaleToFit(out bool outFlag, [In] uint inTimeout);

    [DispId(135)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFaxScaleToFit([In] bool inFlag, [In] uint inTimeout);

    [DispId(136)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxTransferSpeed(out FaxSpeedTypeEnum outVal, [In] uint inTimeout);

    [DispId(137)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFaxTransferSpeed([In] FaxSpeedTypeEnum inVal, [In] uint inTimeout);

    [DispId(138)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFaxDialing(out FaxDialingTypeEnum outVal, [In] uint inTimeout);

    [DispId(139)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFaxDialing([In] FaxDialingTypeEnum inVal, [In] uint inTimeout);

    /// <summary>
    /// RestoreDefaults chooses its scope through an enum argument. SetCameraMode is a setter with
    /// no matching getter, so its current value cannot be read back through this interface.
    /// </summary>
    [DispId(140)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void RestoreDefaults([In] RestoreDefaultsTypeEnum inVal, [In] uint inTimeout);

    [DispId(141)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetCameraMode([In] CameraModeTypeEnum inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(142)]
    void GetDateOnPrints(out bool outFlag, [In] uint inTimeout);

    [DispId(143)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetDateOnPrints([In] bool inFlag, [In] uint inTimeout);

    /// <summary>
    /// GetServiceNumber, GetKPID, GetRevNumber and GetServiceTag are read-only: each returns a
    /// BSTR-marshaled string and has no setter in the interface.
    /// </summary>
    [DispId(144)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetServiceNumber([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [DispId(145)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetKPID([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(146)]
    void GetRevNumber([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [DispId(147)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetServiceTag([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    /// <summary>
    /// GetLastBadResponse and GetLastResponseNum are the only getters with no timeout parameter, so
    /// they cannot be bounded per call the way the others are.
    /// </summary>
    [DispId(148)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetLastBadResponse([MarshalAs(UnmanagedType.BStr)] out string outVal);

    /// <summary>
    /// GetNetworkReset has no setter, and the DispIds skip from 149 to 152 after it. Calls bound by
    /// dispatch identifier must keep these exact numbers.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(149)]
    void GetNetworkReset(out bool outFlag, [In] uint inTimeout);

    [DispId(152)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetScanWhat(out ScanWhatTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(153)]
    void SetScanWhat([In] ScanWhatTypeEnum inVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(154)]
    void GetScanTo(out ScanToTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(155)]
    void SetScanTo([In] ScanToTypeEnum inVal, [In] uint inTimeout);

    [DispId(156)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetScanPreview(out bool outFlag, [In] uint inTimeout);

    [DispId(157)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetScanPreview([In] bool inFlag, [In] uint inTimeout);

    [DispId(158)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetFriendlyName([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    [DispId(159)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFriendlyName([In] [MarshalAs(UnmanagedType.BStr)] string inVal, [In] uint inTimeout);

    [DispId(160)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetEnableAutomaticDpof(out bool outFlag, [In] uint inTimeout);

    [DispId(161)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetEnableAutomaticDpof([In] bool inFlag, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(162)]
    void CheckNozzle();

    [DispId(163)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void AlignHead();

    [DispId(164)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void VTOE();

    [DispId(165)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Cancel();

    /// <summary>
    /// EnableCache takes no timeout, and no getter reports the cache flag back. Whether the cache
    /// is on after this call is known only to the implementing object.
    /// </summary>
    [DispId(166)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void EnableCache([In] bool in_bEnableCache);

    [DispId(167)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCapRBNVer(out uint outRBNVerNum, [In] uint inTimeout);

    /// <summary>
    /// Unlike every other getter, this flag is passed by ref, not out. C# therefore requires the
    /// caller to assign it before the call, and the marshaler sends that value to the COM side as
    /// well as reading back whatever the callee leaves there.
    /// </summary>
    [DispId(169)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetGCPConfigured(ref bool outFlag, [In] uint inTimeout);

    [DispId(170)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetKePrintConfigured(out bool outFlag, [In] uint inTimeout);

    [DispId(171)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCapFWUpgrade(out bool outFlag, [In] uint inTimeout);

    /// <summary>
    /// UpgradeFW takes only a file name string, marshaled as BSTR, and no timeout. How long the
    /// upgrade may run is not bounded by any argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(172)]
    void UpgradeFW([In] [MarshalAs(UnmanagedType.BStr)] string inFirmwareFileName);

    /// <summary>
    /// One call fills both IDs as separate uints, so a caller gets a matched pair rather than two
    /// reads that could disagree.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(173)]
    void GetVendorProductIDs(out uint outVID, out uint outPID, [In] uint inTimeout);

    [DispId(174)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetLastResponseNum(out uint outLastResponseNum);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(175)]
    void RefreshFWCapabilities([In] uint inTimeout);

    [DispId(176)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetCurrentTimeRTC([MarshalAs(UnmanagedType.BStr)] out string outFlag, [In] uint inTimeout);

    /// <summary>
    /// SetCurrentTimeRTC takes only a timeout and no time value, unlike SetDeviceTime. The time it
    /// writes cannot be chosen by the caller through this signature.
    /// </summary>
    [DispId(177)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetCurrentTimeRTC([In] uint inTimeout);

    /// <summary>
    /// SendCmd is the one general-purpose call: both the command and the response are VARIANTs
    /// whose layout the signature does not state. A caller building commands must construct the
    /// managed object in whatever form the implementing object accepts.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(178)]
    void SendCmd([In] [MarshalAs(UnmanagedType.Struct)] object inCmd, [MarshalAs(UnmanagedType.Struct)] out object outResponse, [In] uint inTimeout);

    /// <summary>
    /// The Show methods take no arguments and no timeout, and they return nothing the caller can
    /// inspect.
    /// </summary>
    [DispId(179)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ShowStatusMonitor();

    [DispId(180)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ShowAboutBox();

    [DispId(181)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void ShowMaintenance();

    [DispId(182)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetImageDeviceLinkState(out LinkStateTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(183)]
    void GetWirelessState(out WirelessStateTypeEnum outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(184)]
    void GetWirelessSpeed(out uint outVal, [In] uint inTimeout);

    /// <summary>
    /// Signal strength comes in two forms: GetWirelessRSSIdBm returns a signed int, so negative
    /// readings fit, and GetWirelessRSSI returns a string. GetWirelessSpeed returns an unsigned
    /// uint.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(185)]
    void GetWirelessRSSIdBm(out int outVal, [In] uint inTimeout);

    [DispId(186)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetWirelessRSSI([MarshalAs(UnmanagedType.BStr)] out string outVal, [In] uint inTimeout);

    /// <summary>
    /// StartSearchForAccessPoints returns nothing itself. The count and the list are read through
    /// separate calls, and the count is a signed int while most other counts here are uint, so
    /// mixed comparisons need a cast.
    /// </summary>
    [DispId(187)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void StartSearchForAccessPoints([In] uint inTimeout);

    [DispId(188)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetNumAccessPoints(out int outVal, [In] uint inTimeout);

    [DispId(189)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetAccessPoints([MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    /// <summary>
    /// The ping target is a VARIANT, followed by three uints: the ping count, a per-ping timeout
    /// and the call timeout. Because all three share a type, swapping two of them compiles.
    /// GetNumOfPingExecuted and GetNumOfPingSuccess report uint counts through their own calls.
    /// </summary>
    [DispId(190)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetPing([In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inNumOfPing, [In] uint inTimeoutOfPing, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(191)]
    void GetMDNSHostList([MarshalAs(UnmanagedType.Struct)] out object outMDNSHostList, [In] uint inTimeout);

    [DispId(192)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetNumOfPingExecuted(out uint outVal, [In] uint inTimeout);

    [DispId(193)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetNumOfPingSuccess(out uint outVal, [In] uint inTimeout);

    /// <summary>
    /// Both tray levels come back as bytes, in the range 0 to 255. The photo tray is reported as an
    /// enum state rather than a level.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(194)]
    void GetUpperTrayLevel(out byte outVal, [In] uint inTimeout);

    [DispId(195)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetLowerTrayLevel(out byte outVal, [In] uint inTimeout);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(196)]
    void GetPhotoTrayState(out PhotoTrayTypeEnum outVal, [In] uint inTimeout);

    /// <summary>
    /// GetQuickDialButton and SetQuickDialButton address one entry by a uint index, so a negative
    /// index cannot be passed. GetQuickDialButtons and SetQuickDialButtons move every entry at once
    /// in a single VARIANT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(197)]
    void GetQuickDialButton([In] uint inIndex, [MarshalAs(UnmanagedType.Struct)] out object outVal, [In] uint inTimeout);

    [DispId(198)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetQuickDialButton([In] uint inIndex, [In] [MarshalAs(UnmanagedType.Struct)] object inVal, [In] uint inTimeout);

    /// <summary>
    /// One call fills three out values: major and minor numbers as uint and a version string as
    /// BSTR. A caller gets all three from the same read and must not assume the string is formatted
    /// from the two numbers.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(199)]
    void GetFWVersion(out uint outMajorVerNum, out uint outMinorVerNum, [MarshalAs(UnmanagedType.BStr)] out string outVerStr, [In] uint inTimeout);
  }
}
