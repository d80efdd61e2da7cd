/*
 * Reads and writes the settings of an all-in-one printer through an SDK object looked up by
 * printer name, grouped into scan, general, printing, copying, wireless, fax, factory-reset and
 * clock operations. Each public method follows the same path: SDKService.SelectUsingPrinterName
 * returns the IAiOSDK, SelectPrinter points it at the named printer, and an SDKLockGard is held
 * for a using block. The SDK getters or setters run only while the guard reports Locked. The plain
 * structs carry values between callers and these methods: getters fill them field by field and
 * setters push them back in a fixed order. Capability flags such as hasLcd, isESP and isPuma
 * choose which settings are touched, and when the ComSDK implementation is in use some calls pass
 * an explicit timeout.
 */
using System;
using System.IO;
using System.Text;
using System.Management;
using System.Runtime.InteropServices;

using SPPrinterSDKLib;

using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;

namespace Inkjet.Hardware
{
	#region AiOSettings

	/// <summary>
	/// Holds only static members and no fields. Every call looks the SDK up again, so nothing
	/// carries over between calls except what the printer itself stores.
	/// </summary>
	public class AiOSettings
	{
		#region Scan

		/// <summary>
		/// Pair of scan options moved as one unit by GetScanSettings and SetScanSettings.
		/// </summary>
		public struct ScanSettingsToHardWare
		{
			public ScanWhatTypeEnum ScanWhat;
			public ScanToTypeEnum ScanTo;
		}

		public static ScanSettingsToHardWare GetScanSettings(string printerName)
		{
			ScanSettingsToHardWare settings = new ScanSettingsToHardWare();
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			// The guard is disposed when the using block ends, including when LockFailedException
			// or an SDK exception leaves the block.
			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.GetScanTo(out settings.ScanTo);
					sdk.GetScanWhat(out settings.ScanWhat);
				}
				else
				{
					// A failed lock is reported as an exception rather than as a default-valued
					// struct, so callers never mistake unread fields for printer values.
					throw new LockFailedException("Lock failed in GetScanSettings");
				}
			}

			return settings;
		}

		public static void SetScanSettings(string printerName, ScanSettingsToHardWare settings)
		{
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.SetScanTo(settings.ScanTo);
					sdk.SetScanWhat(settings.ScanWhat);
				}
				else
				{
					throw new LockFailedException("Lock failed in SetScanSettings");
				}
			}
		}

		#endregion

		#region AiO-specific

		/// <summary>
		/// One struct shared by several methods, each reading or writing only a subset: general
		/// fields (language, audio, dry time, friendly name, SyncToComputer), printing fields and
		/// copy fields. SyncToComputer is never read from the printer; it only triggers a clock set
		/// in SetAiOGeneralSettings.
		/// </summary>
		public struct AiOPrinterSettings
		{
			public bool SyncToComputer;
			public byte StandByTime;
			public byte SleepTime;
			public LanguageTypeEnum Language;
			public bool AudioFeedback;
			public byte DuplexerDryTime;
			public string FriendlyName;
			public PhotoQualityTypeEnum QualityPrint;
			public LayoutTypeEnum Layout;
			public byte Copies;
			public bool PrintDateOnFront;
			public bool AutoSceneBalance;
			public bool GrayscalePrint;
			public bool PromptIfPictureTagged;
			public CopyQualityTypeEnum CopyQuality;
			public CopyOutputTypeEnum CopyOutput;
			public bool CopyGrayscale;
			public LayoutTypeEnum CopySizeLayout;
			public ushort CopySizeScale;
			public byte CopyQuantity;
			public sbyte CopyBrightness;
		}

		/// <summary>
		/// hasLcd gates the photo layout, copies and rendering reads and the copy quantity,
		/// rendering, output and size reads. isESP set to true skips copy quality and brightness.
		/// Skipped fields keep their defaults (zero, false or null), so a caller cannot tell a
		/// skipped field from one the printer reported as zero.
		/// </summary>
		public static AiOPrinterSettings GetAiOPrinterSettings(string printerName, bool hasLcd, bool isESP)
		{
			AiOPrinterSettings settings = new AiOPrinterSettings();
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.GetDisplayLanguage (out settings.Language);
					sdk.GetDuplexDryTime   (out settings.DuplexerDryTime);
					sdk.GetAudibleFeedback (out settings.AudioFeedback);
					sdk.GetFriendlyName    (out settings.FriendlyName);
					sdk.GetPhotoQuality    (out settings.QualityPrint);
					sdk.GetSceneBalance    (out settings.AutoSceneBalance);
					sdk.GetDateOnPrints    (out settings.PrintDateOnFront);
					sdk.GetEnableAutomaticDpof (out settings.PromptIfPictureTagged);

					if (hasLcd == true) 
					{
						sdk.GetPhotoLayout     (out settings.Layout);
						sdk.GetPhotoCopies     (out settings.Copies);
						// A reported photo copy count of 0 is shown as 1, so when hasLcd is true
						// the returned Copies is at least 1.
						if (settings.Copies < 1)
						{
							settings.Copies = 1;
						}
						// The initial value is overwritten by the out parameter. Any rendering
						// other than Color maps to GrayscalePrint = true.
						PhotoRenderingTypeEnum printType = PhotoRenderingTypeEnum.Color;
						sdk.GetPhotoRendering (out printType);
						if (printType == PhotoRenderingTypeEnum.Color)
						{
							settings.GrayscalePrint = false;
						}
						else
						{
							settings.GrayscalePrint = true;
						}
					}

					if (isESP == false) 
					{
						sdk.GetCopyQuality     (out settings.CopyQuality);
						sdk.GetCopyBrightness  (out settings.CopyBrightness);
					}

					if (hasLcd == true) 
					{
						sdk.GetCopyQuantity    (out settings.CopyQuantity);

						// The test is the reverse of the photo case. Only GrayScale gives
						// CopyGrayscale = true, and every other value counts as colour.
						CopyRenderingTypeEnum type = CopyRenderingTypeEnum.GrayScale;
						sdk.GetCopyRendering   (out type);
						if (type == CopyRenderingTypeEnum.GrayScale)
						{
							settings.CopyGrayscale = true;
						}
						else
						{
							settings.CopyGrayscale = false;
						}

						sdk.GetCopyOutput      (out settings.CopyOutput);
						sdk.GetCopySizeLayout  (out settings.CopySizeLayout);
						sdk.GetCopySizeScale   (out settings.CopySizeScale);
					}
				}
				else
				{
					throw new LockFailedException("Lock failed in GetAiOPrinterSettings");
				}
			}

			return settings;
		}

		/// <summary>
		/// Fills only FriendlyName, and every other field of the returned struct is default. The
		/// lock waits ComSDK.TimeOutLong, and with ComSDK the read also passes that timeout.
		/// </summary>
		public static AiOPrinterSettings GetAiOPrinterFriendlyName(string printerName)
		{
			AiOPrinterSettings settings = new AiOPrinterSettings();
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk, ComSDK.TimeOutLong))
			{
				if (lockGard.Locked)
				{
					// check if sdk is comsdk
					if (sdk is ComSDK)
					{
						(sdk as ComSDK).GetFriendlyName(out settings.FriendlyName, ComSDK.TimeOutLong);
					}
					else
					{
						sdk.GetFriendlyName(out settings.FriendlyName);
					}
				}
				else
				{
					throw new LockFailedException("Lock failed in GetAiOPrinterFriendlyName");
				}
			}

			return settings;
		}

		/// <summary>
		/// Writes only settings.FriendlyName. With ComSDK the lock uses TimeOutLong, while the
		/// write itself passes ComSDK.TimeOut.
		/// </summary>
		public static void SetAiOPrinterFriendlyName(string printerName, AiOPrinterSettings settings)
		{
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk, ComSDK.TimeOutLong))
			{
				if (lockGard.Locked)
				{
					// check if sdk is comsdk
					if (sdk is ComSDK)
					{
						(sdk as ComSDK).SetFriendlyName(settings.FriendlyName, ComSDK.TimeOut);
					}
					else
					{
						sdk.SetFriendlyName(settings.FriendlyName);
					}
				}
				else
				{
					throw new LockFailedException("Lock failed in SetAiOPrinterFriendlyName");
				}
			}
		}

		/// <summary>
		/// Contains settings that should be set from the General tab
		/// </summary>
		public static void SetAiOGeneralSettings(string printerName, AiOPrinterSettings settings)
		{
			// When SyncToComputer is true the clock is set first. The four general settings
			// follow, and with ComSDK each of them gets TimeOutMiddle.
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk, ComSDK.TimeOutLong))
			{
				if (lockGard.Locked)
				{
					if (settings.SyncToComputer)
					{
						DateTime localNow = DateTime.Now;
						// Local time is sent to the minute and seconds are dropped, so at 14:05:59
						// the printer gets 14:05. Unlike SynchronizePrinterTime, there is no UTC
						// round trip here and exceptions are not caught.
						sdk.SetDeviceTime((uint)localNow.Year, (uint)localNow.Month, (uint)localNow.Day, (uint)localNow.Hour, (uint)localNow.Minute);
					}
					// check if sdk is comsdk
					if (sdk is ComSDK)
					{
						(sdk as ComSDK).SetDisplayLanguage(settings.Language, ComSDK.TimeOutMiddle);
						(sdk as ComSDK).SetAudibleFeedback(settings.AudioFeedback, ComSDK.TimeOutMiddle);
						(sdk as ComSDK).SetDuplexDryTime(settings.DuplexerDryTime, ComSDK.TimeOutMiddle);
						(sdk as ComSDK).SetFriendlyName(settings.FriendlyName, ComSDK.TimeOutMiddle);
					}
					else
					{
						sdk.SetDisplayLanguage(settings.Language);
						sdk.SetAudibleFeedback(settings.AudioFeedback);
						sdk.SetDuplexDryTime(settings.DuplexerDryTime);
						sdk.SetFriendlyName(settings.FriendlyName);
					}
				}
				else
				{
					throw new LockFailedException("Lock failed in SetAiOGeneralSettings");
				}
			}
		}

		/// <summary>
		/// Pushes the printing subset in a fixed order: quality, layout, copies, date, scene
		/// balance, rendering, then DPOF.
		/// </summary>
		public static void SetAiOPrintingSettings(string printerName, AiOPrinterSettings settings)
		{
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.SetPhotoQuality(settings.QualityPrint);
					sdk.SetPhotoLayout(settings.Layout);
					// settings is a struct passed by value. Raising Copies from 0 to 1 changes
					// only this local copy, and the caller's value stays 0.
					if (settings.Copies < 1)
					{
						settings.Copies = 1;
					}

					sdk.SetPhotoCopies(settings.Copies);
					sdk.SetDateOnPrints(settings.PrintDateOnFront);
					sdk.SetSceneBalance(settings.AutoSceneBalance);
					// GrayscalePrint true sends GrayScale and false sends Color, matching how
					// GetAiOPrinterSettings reads it back.
					if (settings.GrayscalePrint)
					{
						sdk.SetPhotoRendering(PhotoRenderingTypeEnum.GrayScale);
					}
					else
					{
						sdk.SetPhotoRendering(PhotoRenderingTypeEnum.Color);
					}
					sdk.SetEnableAutomaticDpof(settings.PromptIfPictureTagged);
				}
				else
				{
					throw new LockFailedException("Lock failed in SetAiOPrintingSettings");
				}
			}
		}

		public static void SetAiOCopyingSettings(string printerName, AiOPrinterSettings settings)
		{
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.SetCopyQuality(settings.CopyQuality);
					// CopyQuantity is sent as given. Unlike photo copies, it is not raised to 1
					// when it is 0.
					sdk.SetCopyQuantity(settings.CopyQuantity);
					sdk.SetCopyOutput(settings.CopyOutput);
					sdk.SetCopySizeLayout(settings.CopySizeLayout);
					sdk.SetCopySizeScale(settings.CopySizeScale);
					sdk.SetCopyBrightness(settings.CopyBrightness);

					if (settings.CopyGrayscale)
					{
						sdk.SetCopyRendering(CopyRenderingTypeEnum.GrayScale);
					}
					else
					{
						sdk.SetCopyRendering(CopyRenderingTypeEnum.Color);
					}
				}
				else
				{
					throw new LockFailedException("Lock failed in SetAiOCopyingSettings");
				}
			}
		}

        #endregion

        #region Wireless

        /// <summary>
        /// Network options for the wireless radio. The three address fields use the SDK's
        /// BRADERIA5000IPAddrType, and WEPKey or PassPhrase applies depending on Security.
        /// </summary>
        public struct WiFiSettings
		{
			public bool WiFiOn;
			public WirelessModeTypeEnum WirelessMode;
			public string SSID;
			public byte Channel;
			public IPMethodTypeEnum IPMethod;
			public BRADERIA5000IPAddrType IPAddress;
			public BRADERIA5000IPAddrType SubnetMask;
			public BRADERIA5000IPAddrType Router;
			public WirelessSecurityTypeEnum Security;
			public string WEPKey;
			public string PassPhrase;
		}

		public static WiFiSettings GetWiFiSettings(string printerName)
		{
			WiFiSettings settings = new WiFiSettings();
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.GetWirelessRadio(out settings.WiFiOn);
					sdk.GetWirelessMode(out settings.WirelessMode);
					sdk.GetWirelessSSID(out settings.SSID);
					sdk.GetWirelessChannel(out settings.Channel);
					sdk.GetIPMethod(out settings.IPMethod);
					// The static address values come back as object and are cast. Any failure in
					// these three reads or casts is replaced by a plain Exception whose message
					// drops the original cause.
					try
					{
						object ip;
						sdk.GetStaticIPAddress(out ip);
						settings.IPAddress = (BRADERIA5000IPAddrType)ip;
						sdk.GetStaticSubnetMask(out ip);
						settings.SubnetMask = (BRADERIA5000IPAddrType)ip;
						sdk.GetStaticDefaultGateway(out ip);
						settings.Router = (BRADERIA5000IPAddrType)ip;
					}
					catch (Exception)
					{
						throw new Exception("Fail to set IP Address related values");
					}
					sdk.GetWirelessSecurityType(out settings.Security);
					// Both WEP sizes read key slot 1, the slot SetWiFiSettings writes and makes
					// the default. For other security types WEPKey stays null.
					if (settings.Security == WirelessSecurityTypeEnum.WEP64)
					{
						ASCIIEncoding asciiEncoding = new ASCIIEncoding();
						string returnValue;
						sdk.GetWirelessSecurityKey(1, out returnValue);
						settings.WEPKey = returnValue;
					}
					else if (settings.Security == WirelessSecurityTypeEnum.WEP128)
					{
						ASCIIEncoding asciiEncoding = new ASCIIEncoding();
						string returnValue;
						sdk.GetWirelessSecurityKey(1, out returnValue);
						settings.WEPKey = returnValue;
					}
					// The pass phrase is read whatever the security type.
					sdk.GetWirelessSecurityPassPhrase(out settings.PassPhrase);
				}
				else
				{
					throw new LockFailedException("Lock failed in GetWiFiSettings");
				}
			}

			return settings;
		}

		/// <summary>
		/// Returns true only when value is non-empty and every character is a decimal digit or a
		/// letter a to f in either case. An empty string gives false because the loop never runs.
		/// For "0aF9" it returns true; for "0aG9" it stops at G and returns false.
		/// </summary>
		private static bool IsValidHex(string value)
		{
			bool returnValue = false;
			foreach(char c in value)
			{
				if(Char.IsDigit(c) || c=='a' || c=='A' || c=='b' || c=='B' || c=='c' || c=='C' || c=='d' || c=='D' || c=='e' || c=='E' || c=='f' || c=='F')
				{
					returnValue = true;
				}
				else
				{
					returnValue = false;
					break;
				}
			}
			return returnValue;
		}

		public static void SetWiFiSettings(string printerName, WiFiSettings settings)
		{
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.SetWirelessRadio(settings.WiFiOn);
					sdk.SetWirelessMode(settings.WirelessMode);
					sdk.SetWirelessSSID(settings.SSID);
					sdk.SetWirelessChannel(settings.Channel);
					sdk.SetIPMethod(settings.IPMethod);
					// The static address fields are written for every IP method, not only for
					// static addressing.
					sdk.SetStaticIPAddress(settings.IPAddress);
					sdk.SetStaticSubnetMask(settings.SubnetMask);
					sdk.SetStaticDefaultGateway(settings.Router);
					// Slot 1 is made the default key before the security type is set, and the WEP
					// branch below writes its key into that same slot.
					sdk.SetWirelessSecurityDefaultKey(1);
					sdk.SetWirelessSecurityType(settings.Security);

					switch (settings.Security)
					{
						case WirelessSecurityTypeEnum.None :
							sdk.SetWirelessAuthentication(WirelessAuthTypeEnum.Open);
							break;
						case WirelessSecurityTypeEnum.WEP64 :
						case WirelessSecurityTypeEnum.WEP128 :
							// The key format is chosen by length: 5 or 13 characters are sent as
							// text, and 10 or 26 are read as hex digits. Any other length sends no
							// key and no authentication type. WEPKey must be non-null here or
							// Length throws.
							switch (settings.WEPKey.Length)
							{
								case 5 :		// assume the user entered the key as ASCII
								case 13 :
									ASCIIEncoding asciiEncoding = new ASCIIEncoding();
									sdk.SetWirelessSecurityKey(1, settings.WEPKey);
									sdk.SetWirelessAuthentication(WirelessAuthTypeEnum.Shared);
									break;
								case 10 :		// assume the user entered the key as hex
									// Example: "1A2B3C4D5E" gives the pairs 1A, 2B, 3C, 4D and 5E,
									// stored as bytes 0x1A to 0x5E in bytes[0..4]. A pair that is
									// not valid hex leaves its byte 0, because the TryParse result
									// is ignored. Only the first 5 bytes become a string with
									// Encoding.Default, so the zero tail is never sent.
									byte[] bytes = new byte[16];
									for (int i = 0; i < 5; i++)
									{
										// Adding a char to a string joins the two characters into
										// two-digit hex text.
										string temp = settings.WEPKey[i*2] + settings.WEPKey[(i*2)+1].ToString();
										byte.TryParse(temp, System.Globalization.NumberStyles.HexNumber, null, out bytes[i]);
									}
									for (int i = 5; i < 16; i++)
									{
										bytes[i] = 0;
									}
									string newString = Encoding.Default.GetString(bytes, 0, 5);
									sdk.SetWirelessSecurityKey(1, newString);
									sdk.SetWirelessAuthentication(WirelessAuthTypeEnum.Shared);
									break;
								// Same steps as the 10-digit case, with 13 pairs: 26 digits become
								// 13 bytes, and only those 13 are sent.
								case 26 :  // assume the user entered the key as hex
									bytes = new byte[16];
									for (int i = 0; i < 13; i++)
									{
										string temp = settings.WEPKey[i*2] + settings.WEPKey[(i*2)+1].ToString();
										byte.TryParse(temp, System.Globalization.NumberStyles.HexNumber, null, out bytes[i]);
									}
									for (int i = 13; i < 16; i++)
									{
										bytes[i] = 0;
									}
									sdk.SetWirelessSecurityKey(1, Encoding.Default.GetString(bytes, 0, 13));
									sdk.SetWirelessAuthentication(WirelessAuthTypeEnum.Shared);
									break;
							}
							break;
						// WPA-PSK and WPA2-PSK
						case WirelessSecurityTypeEnum.WPA_PSK_TKIP_And_AES :
						// Only the pass phrase is written for the WPA types, with no
						// authentication type. A Security value not listed here sends nothing
						// beyond the type itself.
						case WirelessSecurityTypeEnum.WPA2_PSK_TKIP_And_AES :
							sdk.SetWirelessSecurityPassPhrase(settings.PassPhrase);
							break;
					}
				}
				else
				{
					throw new LockFailedException("Lock failed in SetWiFiSettings");
				}
			}
		}

		#endregion

		#region Fax

		/// <summary>
		/// Fax identity and dialing options plus two arrays of address records. QuickDialNumbers is
		/// used for every model; QuickDialButtons goes through a different SDK call on Puma than on
		/// other models. BackupIfError is neither read nor written in this class.
		/// </summary>
		public struct FaxSettings
		{
			public string SendersName;
			public string PhoneNumber;
			public string FaxNumber;
			public bool PrintDate;
			public FaxModeTypeEnum FaxMode;
			public bool ErrorCorrection;
			public bool BackupIfError;
			public bool DisableCallWaiting;
			public bool AudiblePhoneSignals;
			public byte Redials;
			public byte RingsToAnswer;
			public bool AnswerMachineMode;
			public FaxSpeedTypeEnum TxRxSpeed;
			public FaxDialingTypeEnum Dialing;
			public bool PrintConfirmPage;
			public bool NoAnswerRedial;
			public BRADERIA5000AddrType[] QuickDialNumbers;
			public BRADERIA5000AddrType[] QuickDialButtons;
		}

		/// <summary>
		/// With isPuma true, only the identity fields, the single-call QuickDialButton list and the
		/// quick dial numbers are read. The mode, correction, call waiting, tones, redial, ring,
		/// answering machine, speed, dialing and confirmation fields then stay default.
		/// </summary>
		public static FaxSettings GetFaxSettings(string printerName, bool isPuma)
		{
			FaxSettings settings = new FaxSettings();
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.GetFaxSendersName  (out settings.SendersName);
					sdk.GetFaxPhoneNum     (out settings.PhoneNumber);
					sdk.GetFaxNum          (out settings.FaxNumber);
					sdk.GetFaxPrintDate    (out settings.PrintDate);

					if (isPuma == true) 
					{
						sdk.GetQuickDialButton (out settings.QuickDialButtons);
					}
					else
					{
						sdk.GetFaxMode         (out settings.FaxMode);
						sdk.GetFaxErrorCorrection (out settings.ErrorCorrection);
						sdk.GetCallWaiting     (out settings.DisableCallWaiting);
						sdk.GetAudibleFaxTones (out settings.AudiblePhoneSignals);
						sdk.GetFaxRedials      (out settings.Redials);
						sdk.GetTAMNumRings     (out settings.RingsToAnswer);
						TAMTypeEnum tamType;
						sdk.GetTAMSupport      (out tamType);
						// Only TAMTypeEnum.Enabled counts as answer machine mode; every other
						// value gives false.
						if (tamType == TAMTypeEnum.Enabled)
						{
							settings.AnswerMachineMode = true;
						}
						else
						{
							settings.AnswerMachineMode = false;
						}
						sdk.GetFaxTransferSpeed (out settings.TxRxSpeed);
						sdk.GetFaxDialing      (out settings.Dialing);
						sdk.GetFaxConfirmationPage (out settings.PrintConfirmPage);
						sdk.GetFaxNoAnswerRedial(out settings.NoAnswerRedial);
						try
						{
							object quickDialButtons;
							sdk.GetQuickDialButtons(out quickDialButtons);
							// The SDK may return raw bytes or an already typed array. Any other
							// type leaves the field null. A null result makes GetType throw, which
							// ends in the exception below.
							if (quickDialButtons.GetType() == typeof(Byte[]))
							{
								object[] bytes = new object[ComSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS];
								BRADERIA5000AddrType[] buttons = new BRADERIA5000AddrType[ComSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS];
								// Each record takes the marshalled size of the structure, so the
								// byte array must hold at least BRADERIA5000_MAX_QUICKDIAL_BUTTONS
								// records. A short array gives short reads for the last entries.
								int sizeOfStructure = Marshal.SizeOf(typeof(BRADERIA5000AddrType));
								using (BinaryReader reader = new BinaryReader(new MemoryStream((byte[])quickDialButtons, false)))
								{
									for (uint i = 0; i < ComSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS; ++i)
									{
										// Record i is taken from bytes i*sizeOfStructure up to
										// (i+1)*sizeOfStructure - 1 and turned into a struct by
										// Util.CreateDataObject.
										bytes[i] = reader.ReadBytes(sizeOfStructure);
										buttons[i] = Util.CreateDataObject<BRADERIA5000AddrType>((byte[])bytes[i]);
									}
								}
								settings.QuickDialButtons = buttons;
							}
							else if (quickDialButtons.GetType() == typeof(BRADERIA5000AddrType[]))
							{
								settings.QuickDialButtons = (BRADERIA5000AddrType[])quickDialButtons;
							}
						}
						catch (Exception)
						{
							// Any failure while reading or decoding the buttons is replaced by a
							// plain Exception that drops the original cause.
							throw new Exception("Set QuickDialButtons: Fail.");
						}
					}

					try
					{
						object quickDialNumbers;
						sdk.GetQuickDialNumbers(out quickDialNumbers);
						// Same two result forms as the quick dial buttons, sized by
						// BRADERIA5000_MAX_QUICKDIAL_NUMBERS. Numbers are read for every model,
						// buttons only on the non-Puma branch.
						if (quickDialNumbers.GetType() == typeof(Byte[])) 
						{
							object[] bytes = new object[ComSDK.BRADERIA5000_MAX_QUICKDIAL_NUMBERS];
							BRADERIA5000AddrType[] numbers = new BRADERIA5000AddrType[ComSDK.BRADERIA5000_MAX_QUICKDIAL_NUMBERS];
							int sizeOfStructure = Marshal.SizeOf(typeof(BRADERIA5000AddrType));
							using (BinaryReader reader = new BinaryReader(new MemoryStream((byte[])quickDialNumbers, false)))
							{
								for (uint i = 0; i < ComSDK.BRADERIA5000_MAX_QUICKDIAL_NUMBERS; ++i)
								{
									bytes[i] = reader.ReadBytes(sizeOfStructure);
									numbers[i] = Util.CreateDataObject<BRADERIA5000AddrType>((byte[])bytes[i]);
								}
							}
							settings.QuickDialNumbers = numbers;
						}
						else if (quickDialNumbers.GetType() == typeof(BRADERIA5000AddrType[]))
						{
							settings.QuickDialNumbers = (BRADERIA5000AddrType[])quickDialNumbers;
						}
					}
					catch (Exception)
					{
						throw new Exception("Set QuickDialNumbers: Fail.");
					}
				}
				else
				{
					throw new LockFailedException("Lock failed in GetFaxSettings");
				}
			}

			return settings;
		}

		public static void SetFaxSettings(string printerName, FaxSettings settings, bool isPuma)
		{
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.SetFaxSendersName (settings.SendersName);
					sdk.SetFaxPhoneNum    (settings.PhoneNumber);
					sdk.SetFaxNum         (settings.FaxNumber);
					sdk.SetFaxPrintDate   (settings.PrintDate);
					// QuickDialNumbers is written for every model, before the model-specific
					// settings. Puma then writes only the single-call button list; other models
					// write the full fax option set, ending with the button array.
					sdk.SetQuickDialNumbers(settings.QuickDialNumbers);

					if (isPuma == true) 
					{
						sdk.SetQuickDialButton (settings.QuickDialButtons);
					}
					else
					{
						sdk.SetFaxMode         (settings.FaxMode);
						sdk.SetFaxErrorCorrection  (settings.ErrorCorrection);
						sdk.SetCallWaiting     (settings.DisableCallWaiting);
						sdk.SetAudibleFaxTones (settings.AudiblePhoneSignals);
						sdk.SetFaxRedials      (settings.Redials);
						sdk.SetTAMNumRings     (settings.RingsToAnswer);
						// Maps the flag back to Enabled or Disabled. A printer that reported any
						// TAM value other than Enabled ends up holding Disabled after a
						// read-then-write round trip.
						if (settings.AnswerMachineMode)
						{
							sdk.SetTAMSupport      (TAMTypeEnum.Enabled);
						}
						else
						{
							sdk.SetTAMSupport      (TAMTypeEnum.Disabled);
						}
						sdk.SetFaxTransferSpeed (settings.TxRxSpeed);
						sdk.SetFaxDialing      (settings.Dialing);
						sdk.SetFaxConfirmationPage (settings.PrintConfirmPage);
						sdk.SetFaxNoAnswerRedial(settings.NoAnswerRedial);
						sdk.SetQuickDialButtons(settings.QuickDialButtons);
					}

				}
				else
				{
					throw new LockFailedException("Lock Failed in SetFaxSettings");
				}
			}
		}

		#endregion

		/// <summary>
		/// Passes the reset kind straight to the SDK under the same lock pattern; what gets reset
		/// depends on inVal and the printer.
		/// </summary>
		public static void RestoreDefaults(string printerName, RestoreDefaultsTypeEnum inVal)
		{
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
			sdk.SelectPrinter(printerName);

			using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
			{
				if (lockGard.Locked)
				{
					sdk.RestoreDefaults(inVal);
				}
				else
				{
					throw new LockFailedException("Lock failed in RestoreDefaults");
				}
			}
		}

		#region Sync Time

		/// <summary>
		/// Unlike the other methods, this one reports failure through its return value. It returns
		/// false when the SDK lookup gives null, when the lock is not obtained, or when
		/// SetDeviceTime throws. Only the null case and the exception are logged; a failed lock
		/// returns false without a log entry.
		/// </summary>
		public static bool SynchronizePrinterTime(string printerName)
		{
			bool returnValue = false;
			IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);

			// Sync printer time with PC.
			DateTime now = DateTime.Now;

			// Convert to UTC and back to local time (with DST)
			now = now.ToUniversalTime();
			TimeZoneInformation tmInfo = TimeZoneInformation.CurrentTimeZone;
			now = tmInfo.FromUniversalTime(now);

			if (sdk != null)
			{
				sdk.SelectPrinter(printerName);

				using (SDKLockGard lockGard = new SDKLockGard(true, sdk))
				{
					if (lockGard.Locked)
					{
						try
						{
							// Month, day, hour and minute come from the converted local time, and
							// seconds are not sent.
							sdk.SetDeviceTime((uint)now.Year,
											  (uint)now.Month,
											  (uint)now.Day,
											  (uint)now.Hour,
											  (uint)now.Minute);
							returnValue = true;
						}
						catch (Exception ex)
						{
							// The SetDeviceTime exception is logged at level 3 and not rethrown,
							// so the method returns false instead.
							LoggerManager.Write(ex, 3, typeof(AiOSettings));
						}
					}
				}
			}
			else
			{
				LoggerManager.Write(string.Format("SyncTimeWithPrinter failed. SDK for Printer [{0}] is null.", printerName), 3, LogCategory.General, typeof(AiOSettings));
			}
			return (returnValue);
		}
		#endregion
	}
	#endregion
}
