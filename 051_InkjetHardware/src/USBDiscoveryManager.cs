/*
 * Watches for USB printers of the configured models and for newly installed print queues, and
 * raises events for both. A nested NativeWindow takes over the process main window and registers
 * for USB device-interface notifications. On each arrival or removal message it parses the
 * interface name into a Device and hands it to its own STA thread, which checks the VID/PID
 * against the model configuration and the serial number against installed printers before raising
 * USBDeviceConnected or USBDisConnected. Initialize must run once the main window exists, and
 * Dispose undoes it. Subscribing to InstallationComplete starts a 100 ms poll that compares the
 * installed printer list with the snapshot taken in the constructor and reports the names that
 * appeared. Static helpers remove a matching device node through SetupAPI or a print queue through
 * WMI, and the scan methods can request a Plug and Play re-enumeration or walk present USB devices
 * through WMI.
 */
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows.Forms;


namespace Inkjet.Hardware
{
	public class USBDiscoveryManager : IDeviceManager, IDisposable
	{
		/// <summary>
		/// Polls every 100 ms once the first InstallationComplete handler is added; Elapsed runs on
		/// a thread-pool thread, so the tick and the handlers it raises do not run on the UI
		/// thread.
		/// </summary>
		private readonly System.Timers.Timer m_InstallationTimer = new System.Timers.Timer();
		/// <summary>
		/// Snapshot of print queue names taken in the constructor and retaken by the tick when
		/// queues disappear; new queues are found by comparing the live list against it.
		/// </summary>
		private readonly List<string> m_InstalledPrinters = new List<string>();
		private Inkjet.Utilities.BackgroundWorker m_BackgroundWorker = new Inkjet.Utilities.BackgroundWorker();

		/// <summary>
		/// A delegate that responds to USB Device attached and contains event information.
		/// </summary>
		public delegate void USBDeviceConnectedHandler(Device connectedDevice);
		public delegate void USBDeviceDisConnectedHanlder(Device disconnectedDivice);

		/// <summary>
		/// A delegate that responds to printer installation / uninstallation and contains event information.
		/// </summary>
		public delegate void InstallationCompletedHandler(List<string> installedPrinterName);
		/// <summary>
		/// Backing delegates for the three public events; each raise method checks for null first,
		/// so raising with no subscribers does nothing.
		/// </summary>
		private USBDeviceConnectedHandler m_USBDeviceConnectedHandler;
		private USBDeviceDisConnectedHanlder m_USBDeviceDisconnectedHanlder;
		private InstallationCompletedHandler m_InstallationCompletedHandler;
		private USBEventForm m_USBEventForm;
		private bool m_ConnectedFlag;

		private bool isDiscoveredByUSB;

		public bool IsDiscoveredByUSB
		{
			get { return isDiscoveredByUSB; }
			set { isDiscoveredByUSB = value; }
		}

		/// <summary>
		/// Configuration Manager return codes that EnumerateClasses maps to its own -2, -1 and -3
		/// results.
		/// </summary>
		const int CR_SUCCESS = 0;
		const int CR_NO_SUCH_VALUE = 37;
		const int CR_INVALID_DATA = 31;
		/// <summary>
		/// Makes SetupDiGetClassDevsA return only devices currently present, which is what
		/// EnumerateClasses reports through devicePresent.
		/// </summary>
		const int DIGCF_PRESENT = 0x2;

		const int DIOCR_INSTALLER = 0x1;
		const int MAXIMUM_ALLOWED = 0x02000000;

		[DllImport("cfgmgr32.dll")]
		static extern ulong CM_Locate_DevNode(ref IntPtr DevInst, string pDeviceID, int ulFlags);
		[DllImport("cfgmgr32.dll")]
		static extern ulong CM_Reenumerate_DevNode(IntPtr pdnDevInst, int ulFlags);

		[DllImport("cfgmgr32.dll")]
		static extern uint CM_Enumerate_Classes(uint ClassIndex, ref Guid ClassGuid, uint Params);
		[DllImport("setupapi.dll")]
		static extern bool SetupDiClassNameFromGuidA(ref System.Guid ClassGuid, StringBuilder ClassName, uint ClassNameSize, ref uint RequiredSize);

		[DllImport("setupapi.dll")]
		static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

		[DllImport("setupapi.dll")]
		static extern IntPtr SetupDiOpenClassRegKeyExA(ref Guid ClassGuid, UInt32 samDesired, int Flags, IntPtr MachineName, uint Reserved);

		[DllImport("advapi32.dll")]
		static extern uint RegQueryValueA(IntPtr KeyClass, uint SubKey, StringBuilder ClassDescription, ref UInt32 sizeB);

		[DllImport("setupapi.dll")]
		static extern IntPtr SetupDiGetClassDevsA(ref Guid ClassGuid, uint Enumerator, IntPtr hwndParent, uint Flags);

		/// <summary>
		/// Builds the notification window without registering it, so no device messages arrive
		/// until Initialize; the printer snapshot taken here is the baseline the installation poll
		/// compares against.
		/// </summary>
		public USBDiscoveryManager()
		{
			m_USBEventForm = new USBEventForm(this);
			m_BackgroundWorker.DoWork += new DoWorkEventHandler(m_BackgroundWorker_DoWork);

			RefreshInstalledPrinterList();
		}

		private void m_BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			Device device = e.Argument as Device;
			if (device != null)
			{
				if (m_ConnectedFlag)
				{
					OnPrinterConnected(device);
				}
				else
				{
					OnPrinterDisconnected(device);
				}
			}
		}

		private void QueueDeviceWork(Device device, bool connected)
		{
			// Each message gets its own STA thread, as each worker run had, so the SDK's COM
			// objects keep their apartment.
			Thread thread = new Thread(delegate()
			{
				// Runs the checks off the UI thread so WndProc returns at once; the thread is a
				// background thread, so it does not keep the process alive, and the catch keeps an
				// exception in the checks or in a subscriber from ending the process, since an
				// unhandled exception on any thread terminates it.
				try
				{
					if (connected)
						OnPrinterConnected(device);
					else
						OnPrinterDisconnected(device);
				}
				catch (Exception ex)
				{
					LoggerManager.Write(ex, LogPriority.Medium, this);
				}
			});
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		#region Public Events

		/// <summary>
		/// Occurs when a USB device is connected.
		/// </summary>
		public event USBDeviceConnectedHandler USBDeviceConnected
		{
			add { m_USBDeviceConnectedHandler += value; }
			remove { m_USBDeviceConnectedHandler -= value; }
		}
		/// <summary>
		/// Occurs when a USB device is Disconnected.
		/// </summary>
		public event USBDeviceDisConnectedHanlder USBDisConnected
		{
			add { m_USBDeviceDisconnectedHanlder += value; }
			remove { m_USBDeviceDisconnectedHanlder -= value; }
		}
		/// <summary>
		/// Occurs when printer installation / uninstallation has completed.
		/// </summary>
		public event InstallationCompletedHandler InstallationComplete
		{
			// The tick is attached only when the first handler arrives, so it is never attached
			// twice; later handlers only join the delegate. Polling starts again only after every
			// handler has been removed and one is added anew.
			add
			{
				if (m_InstallationCompletedHandler == null)
				{
					m_InstallationTimer.Interval = 100;
					m_InstallationTimer.Elapsed += new ElapsedEventHandler(m_InstallationTimer_Tick);
					m_InstallationCompletedHandler = m_InstallationCompletedHandler + value;
					m_InstallationTimer.Start();
				}
				else
				{
					m_InstallationCompletedHandler = m_InstallationCompletedHandler + value;
				}
			}

			remove
			{
				// Removing the last handler detaches the tick and stops polling; a new delegate
				// for the same method and target compares equal, so the -= finds the one attached
				// in add.
				m_InstallationCompletedHandler = m_InstallationCompletedHandler - value;
				if (m_InstallationCompletedHandler == null)
				{
					m_InstallationTimer.Elapsed -= new ElapsedEventHandler(m_InstallationTimer_Tick);
					m_InstallationTimer.Stop();
				}
			}
		}

		#endregion
		#region Public Functions

		/// <summary>
		/// Locates the root device node, then walks setup classes in index order until it finds a
		/// present class named USB or USBPRINT (compared upper-case), and only then asks for a
		/// re-enumeration below the root. If the class list runs out first, it returns without
		/// re-enumerating.
		/// </summary>
		public void ScanHardwareChanges()
		{
			IntPtr pDevinst = System.IntPtr.Zero;
			CM_Locate_DevNode(ref pDevinst, null, 0);

			StringBuilder className = new StringBuilder("");
			StringBuilder classDescription = new StringBuilder("");
			bool devicePresent = false;

			uint classIndex = 0;
			int ret;
			do
			{
				ret = EnumerateClasses(classIndex, ref className, classDescription, ref devicePresent);
				if (ret == -1)
					return;

				classIndex++;
			}
			// The loop goes on for -2 or -3 (failure at that index), for classes with no present
			// devices, and for any other class name; -1, the end of the list, already returned
			// above.
			while ((ret < -1) || ((!devicePresent)
				|| (((className.ToString().ToUpper() != "USB") && (className.ToString().ToUpper() != "USBPRINT")))));

			CM_Reenumerate_DevNode(pDevinst, 0x00000002);
		}

		/// <summary>
		/// Takes the first USB device reported by Win32_USBControllerDevice that matches a
		/// configured model and whose serial is not an installed printer's, raises
		/// USBDeviceConnected for it on the calling thread and stops, so at most one new printer is
		/// reported per call.
		/// </summary>
		public void ScanConnectedUsbPrinter()
		{
			ManagementScope scope = new ManagementScope("\\root\\cimv2");
			scope.Connect();
			// Query object USB Device object
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_USBControllerDevice");
			foreach (ManagementObject queryObj in searcher.Get())
			{
				Device device;
				bool isVelneto = IsVelnetoPrinter(queryObj, out device);
				if (isVelneto)
				{
					var isInstalled = IsDeviceInstalled(device.SerialNumber);
					if (!isInstalled)
					{
						OnUSBDeviceConnected(device);
						LoggerManager.Write(
							"ScanConnectedUsbPrinter - A new velneto printer detected.",
							LogPriority.Low,
							LogCategory.ApplicationPerformance,
							this);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Registration needs the process main window handle; called before that window exists it
		/// returns having done nothing, and no device messages are delivered until it is called
		/// again.
		/// </summary>
		public void Initialize()
		{
			if (m_USBEventForm != null)
			{
				m_USBEventForm.RegisterNotification();
			}
		}

		/// <summary>
		/// Undoes one Initialize; the window hook is released only when the reference count reaches
		/// zero.
		/// </summary>
		public void Dispose()
		{
		   m_USBEventForm.UnRegisterNotification();
		}

		/// <summary>
		/// Walks every device in all setup classes, reads its hardware ID list and removes the
		/// first device whose IDs contain vid_X&amp;pid_Y&amp;mi_00 for a scanner or &amp;mi_01
		/// otherwise, then stops whether or not removal succeeded. The IDs are lower-cased before
		/// the search but vid and pid are not, so they must be passed in lower case, such as "1a2b"
		/// rather than "1A2B". Exceptions are logged, not thrown.
		/// </summary>
		public static void RemoveVelnetoDevice(string vid, string pid, bool isScanner)
		{
			try
			{
				IntPtr printer = SetupapiInterop.SetupDiGetClassDevs(IntPtr.Zero, null, IntPtr.Zero, SetupapiInterop.DIGCF_ALLCLASSES);

				if (printer.ToInt32() != SetupapiInterop.INVALID_HANDLE_VALUE)
				{
					UInt32 iBuffer = 1024;
					byte[] buffer = new byte[iBuffer];
					SetupapiInterop.SP_DEVINFO_DATA devInfo = new SetupapiInterop.SP_DEVINFO_DATA();
					devInfo.cbSize = (uint)Marshal.SizeOf(devInfo);

					UInt32 Index = 0;

					while (SetupapiInterop.SetupDiEnumDeviceInfo(printer, Index, ref devInfo))
					{
						uint requiredSize = 0;
						uint valueType = 1;
						int lastError = 0;

						SetupapiInterop.SetupDiGetDeviceRegistryProperty(printer, ref devInfo, SetupapiInterop.SPDRP_HARDWAREID, out valueType, buffer, iBuffer, out requiredSize);
						lastError = Marshal.GetLastWin32Error();

						// Devices that have no hardware ID property are skipped.
						if (lastError == SetupapiInterop.ERROR_INVALID_DATA)
						{
							Index++;
							continue;
						}if (lastError == SetupapiInterop.ERROR_INSUFFICIENT_BUFFER)
						{
							// The new buffer is all zero, so the decode below matches nothing, and
							// Index-- followed by the Index++ at the end of the loop brings it
							// back to the same device with room for its IDs; at index 0 the
							// unsigned decrement wraps and the increment wraps it back.
							buffer = new byte[requiredSize];
							iBuffer = requiredSize;
							Index--;
						}
						else if (lastError != SetupapiInterop.ERROR_SUCCESS)
						{
							Index++;
							continue;
						}

						// The property is a UTF-16 multi-string, so decoding requiredSize bytes
						// yields every ID separated by NULs, and one Contains searches them all.
						System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
						string strHWId = encoding.GetString(buffer, 0, (int)requiredSize);

						bool isDesiredDevice = false;
						if (isScanner)
						{
							if (strHWId.ToLower().Contains(String.Format("vid_{0}&pid_{1}&mi_00",vid,pid)))
							{
								isDesiredDevice = true;
							}
						}
						else
						{
							if (strHWId.ToLower().Contains(String.Format("vid_{0}&pid_{1}&mi_01",vid,pid)))
							{
								isDesiredDevice = true;
							}
						}

						if (isDesiredDevice)
						{
							LoggerManager.Default.WriteLog(String.Format("{0} device found", strHWId), LogPriority.Medium, LogCategory.ApplicationPerformance, typeof(USBDiscoveryManager));
						}

						if (isDesiredDevice)
						{
							SetupapiInterop.SetupDiRemoveDevice(printer, ref devInfo);
							lastError = Marshal.GetLastWin32Error();
							if (lastError == SetupapiInterop.ERROR_SUCCESS)
							{
								LoggerManager.Default.WriteLog("Device Removed!", LogPriority.Medium, LogCategory.ApplicationPerformance, typeof(USBDiscoveryManager));
								break;
							}
							else
							{
								LoggerManager.Default.WriteLog(String.Format("Device Not Removed:{0}", lastError), LogPriority.Medium, LogCategory.ApplicationPerformance, typeof(USBDiscoveryManager));
								break;
							}
						}
						Index++;
					}
					SetupapiInterop.SetupDiDestroyDeviceInfoList(printer);
				}
			}
			catch (Exception ex)
			{
				LoggerManager.Default.WriteException(ex, LogPriority.Medium, typeof(USBDiscoveryManager));
			}
		}

		/// <summary>
		/// Connects to local WMI with privileges enabled and deletes the first Win32_Printer whose
		/// Name equals printName exactly, case included; if none matches, nothing is deleted.
		/// </summary>
		public static void RemoveVelnetoUsbPrinter(string printName)
		{
			ConnectionOptions options = new ConnectionOptions();
			options.EnablePrivileges = true;
			options.Impersonation = ImpersonationLevel.Impersonate;
			ManagementScope scope = new ManagementScope("\\\\.\\root\\CIMV2", options);
			scope.Connect();
			ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_Printer");
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
			ManagementObjectCollection queryCollection = searcher.Get();


			foreach (ManagementObject mo in queryCollection)
			{
				// access properties of the WMI object 
				
				string strName = mo["Name"].ToString();
				string driverName = mo["DriverName"].ToString();
				string[] papername = (string[])mo["PrinterPaperNames"];
				string portname = mo["PortName"].ToString();
				if (strName.Equals(printName))
				{
					LoggerManager.Default.WriteLog("Delete installed printer name: " + printName, LogPriority.Medium, LogCategory.ApplicationPerformance, typeof(USBDiscoveryManager));
					mo.Delete();
					break;
				}
			}
		}


		#endregion

		#region Private Functions

		/// <summary>
		/// Raises USBDeviceConnected only for a configured model that is not yet an installed
		/// printer, so replugging a printer already set up raises nothing.
		/// </summary>
		private void OnPrinterConnected(Device device)
		{
			bool isVelneto = IsVelnetoPrinter(device);
			if (!isVelneto)
			{
				return;
			}

			bool isInstalled = IsDeviceInstalled(device.SerialNumber);
			if (isInstalled)
			{
				return;
			}

			OnUSBDeviceConnected(device);
			LoggerManager.Write("USBInserted - A new velneto printer detected.",
			            LogPriority.Medium,
			            LogCategory.ApplicationPerformance,
			            this);

		}

		/// <summary>
		/// Mirror of OnPrinterConnected: a removal is reported only for a configured model whose
		/// serial matches an installed USB printer.
		/// </summary>
		private void OnPrinterDisconnected(Device device)
		{
			bool isVelneto = IsVelnetoPrinter(device);
			if (!isVelneto)
			{
				return;
			}

			bool isInstalled = IsDeviceInstalled(device.SerialNumber);
			if (!isInstalled)
			{
				return;
			}

			OnUSBDeviceDisConnected(device);
			LoggerManager.Write("USBUnplug - A installed velneto printer disconnected.",
			                    LogPriority.Medium,
			                    LogCategory.ApplicationPerformance,
			                    this);
		}

		/// <summary>
		/// Dependent holds the WMI path of the device end of the association, bound here to read
		/// its DeviceId. IDs containing mi_ belong to one interface of a composite device and are
		/// rejected, so only the parent device matches; USB\VID_1234&amp;PID_5678\SN01 passes and
		/// parses to VIDPID VID_1234&amp;PID_5678, serial SN01, PID 5678. device is never null on
		/// return, even when false.
		/// </summary>
		private bool IsVelnetoPrinter(ManagementBaseObject mo, out Device device)
		{
			device = new Device();

			if (mo["Dependent"] == null)
				return false;

			ManagementObject dependent = new ManagementObject(mo["Dependent"].ToString());

			String deviceID = dependent.Properties["DeviceId"].Value.ToString();
			if (deviceID.ToLower().Contains("mi_"))
				return false;

			if (!ContainsVelnetoVidPid(deviceID ))
				return false;

			device = ParseDeviceID(deviceID);

			return true;
		}


		/// <summary>
		/// Matches only when VIDPID equals VID_{Vid}&amp;PID_{Pid} for some configured model,
		/// ignoring case, so a value with more after the PID, such as
		/// VID_1234&amp;PID_5678&amp;MI_00, does not match. A null or empty VIDPID, as
		/// GetDeviceName leaves for short names, returns false.
		/// </summary>
		private bool IsVelnetoPrinter(Device device)
		{
			string deviceVidPidStr = device.VIDPID;
			if (string.IsNullOrEmpty(deviceVidPidStr))
			{
				return false;
			}

			var models = ModelConfigurationHelper.GetModelConfigurations();

			foreach(var model in models)
			{
				var modelVidPidStr = string.Format("VID_{0}&PID_{1}", model.Vid, model.Pid);
				if (string.Compare(deviceVidPidStr, modelVidPidStr, true)==0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Replaces the snapshot with the current queue names; if enumeration throws, the error is
		/// logged and the snapshot keeps only the names added before the failure.
		/// </summary>
		private void RefreshInstalledPrinterList()
		{
			m_InstalledPrinters.Clear();
			try{
				foreach (string printerName in PrinterSettings.InstalledPrinters)
				{
					m_InstalledPrinters.Add(printerName);
				}
			}catch(Exception ex)
			{
				LoggerManager.Write(ex,
					LogPriority.Medium,
					this);
			}
		}

		/// <summary>
		/// Compares counts only. With a snapshot of 3 and 4 queues now, polling stops and the one
		/// new name is reported; with 2 queues now, the snapshot is retaken as 2, so a later
		/// install back to 3 still counts as a gain. Equal counts do nothing.
		/// </summary>
		private void m_InstallationTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				if (m_InstalledPrinters.Count < PrinterSettings.InstalledPrinters.Count)
				{
					m_InstallationTimer.Stop();
					OnInstallationComplete(GetInstalledPrinterName());
				}
				else if (m_InstalledPrinters.Count > PrinterSettings.InstalledPrinters.Count)
				{
					RefreshInstalledPrinterList();
				}
			}
			catch(Exception ex)
			{
				LoggerManager.Write(ex,
					LogPriority.Medium,
					this);
			}

		}

		/// <summary>
		/// Returns names in the live list that are absent from the snapshot, using exact string
		/// equality through List.Contains.
		/// </summary>
		private List<string> GetInstalledPrinterName()
		{
			List<string> newPrinterList = new List<string>();

			try{
				foreach (string printerName in PrinterSettings.InstalledPrinters)
				{
					if (!m_InstalledPrinters.Contains(printerName))
					{
						newPrinterList.Add(printerName);
					}
				}
			}catch(Exception ex)
			{
				LoggerManager.Write(ex,
					LogPriority.Medium,
					this);
			}

			return newPrinterList;
		}


		/// <summary>
		/// Asks each installed queue's SDK whether it is a configured printer and, if so, reads its
		/// serial number, returning true on the first exact serial match whose status UsbFlag is
		/// nonzero. A queue whose checks throw is logged and skipped; false means no queue matched.
		/// </summary>
		public bool IsDeviceInstalled(string serialNumber)
		{

			foreach (string printerName in PrinterSettings.InstalledPrinters)
			{
				IAiOSDK sdk = SDKService.SelectUsingPrinterName(printerName);
				if (sdk != null)
				{
					bool isVelneto = sdk.IsVelnetoPrinter(printerName);
					if (isVelneto)
					{
						var sn = string.Empty;
						try
						{
							
							IPrinterStatus status;
							sdk.GetStatus(out status);
							
							sn = status.DeviceSerialNumStr.Trim();
							// When the SDK status gives an empty serial, the queue's "Serial
							// Number" printer data is read instead; any failure there is swallowed
							// and sn stays empty.
							if (string.IsNullOrEmpty(sn))
							{
								try
								{
									LoggerManager.Default.WriteLog("USBDiscoveryManager:Fail to get serial Num form COM SDK", LogPriority.Medium, LogCategory.DefaultLog, this);
									IntPtr hPrinter = IntPtr.Zero;
									Win32.PRINTER_DEFAULTS printerDefaults = new Win32.PRINTER_DEFAULTS();
									printerDefaults.pDatatype = 0;
									printerDefaults.pDevMode = 0;
									printerDefaults.DesiredAccess = 0x000F0000 | 0x0008 | 0x0004;//Administer
									if (Win32.OpenPrinter(printerName, ref hPrinter, ref printerDefaults))//OpenExistingPrinter used to access printer settings. If you have administer access, you have all access. 
									{
										uint valueType = 0;
										byte[] bValue = new byte[64];
										uint bData = 64;
										uint bNeeded;
										Win32.GetPrinterData(hPrinter, "Serial Number", out valueType, bValue, bData, out bNeeded);
										sn = System.Text.Encoding.ASCII.GetString(bValue);
										LoggerManager.Default.WriteLog("USBDiscoveryManager:Get serial Num form Win32.GetPrinterData. Serial num is " + sn, LogPriority.Medium, LogCategory.DefaultLog, this);
										Win32.ClosePrinter(hPrinter);
									}
								}
								catch
								{

								}

							}
							// string.Compare with no options is culture-aware and case-sensitive,
							// so serials that differ only in case do not match.
							var isMatchDevice = (string.Compare(sn, serialNumber) == 0);
							if (isMatchDevice && status.UsbFlag !=0)
								return true;
						}
						catch (Exception ex)
						{
							LoggerManager.Write(ex.ToString(),
								LogPriority.Medium,
								LogCategory.DefaultLog,
								this);
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Compares the middle segment of deviceID, ignoring case, with vid_{Vid}&amp;pid_{Pid} for
		/// each configured model. An ID with fewer than three backslash-separated parts makes
		/// ParseDeviceID throw ArgumentException, which reaches the caller.
		/// </summary>
		private bool ContainsVelnetoVidPid(string deviceID)
		{
			var deviceVidPidStr = GetVidPid(deviceID);

			var models = ModelConfigurationHelper.GetModelConfigurations();

			foreach(var model in models)
			{
				var vidPidStr = string.Format("vid_{0}&pid_{1}",model.Vid,model.Pid);
				if (string.Compare(deviceVidPidStr, vidPidStr, true)==0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// "USB\VID_0641&PID_8503\BB0Y09230009350"
		/// </summary>
		/// <param name="deviceID">MFP "USBPRINT\KODAKC8F3&MI_01&REV_0805\7&3B5LAAB&0&0000_4"</param>
		/// <returns>nike:VID_0641&PID_8505,MFP:vid_0641&pid_8504</returns>
		private string GetVidPid(string deviceID)
		{
			return ParseDeviceID(deviceID).VIDPID;
		}


		/// <summary>
		/// The first group is greedy, so with more than three backslash parts the extras join it
		/// and the last two parts become VIDPID and serial. pid_ is found ignoring case and its
		/// greedy capture runs to the last backslash: in USB\VID_1234&amp;PID_5678\SN01 it yields
		/// 5678. Model is the configured name for that PID, or empty.
		/// </summary>
		private Device ParseDeviceID(string deviceID)
		{
			string strRegex = @"(.+)\\(.+)\\(.+)";

			Match match = Regex.Match(deviceID, strRegex);
			Device device = new Device();
			if (match.Success && match.Groups.Count == 4)
			{
				device.VIDPID = match.Groups[2].Value;
				device.SerialNumber = match.Groups[3].Value;

				string pidRegStr = @"pid_(.+)\\";
				Match pidMatch = Regex.Match(deviceID, pidRegStr, RegexOptions.IgnoreCase);
				if (pidMatch.Success && pidMatch.Groups.Count == 2)
				{
					device.PID= pidMatch.Groups[1].Value;
				}
				device.Model = GetModelFromPid(device.PID);
			}
			else
			{
				throw new System.ArgumentException(string.Format("Unable to parse device ID: {0}", deviceID), "deviceID");
			}

			return device;
		}

		/// <summary>
		/// Case-insensitive PID lookup in the model configuration; returns an empty string when
		/// there is no configuration or no match, never null.
		/// </summary>
		private string GetModelFromPid(string pid)
		{
			var models = ModelConfigurationHelper.GetModelConfigurations();
			if(models == null)
				return string.Empty;

			foreach (ModelMapElement model in models)
			{
				if (string.Compare(model.Pid, pid, true) == 0)
					return model.Name;
			}
			return string.Empty;
		}

		/// <summary>
		/// Fills className and devicePresent for one setup class index. Returns 0 when the class
		/// exists, with devicePresent true only if both its present-device set and its class key
		/// opened; -1 past the last class; -2 for invalid data; -3 for other failures. className is
		/// replaced before every return, so a name from the previous index never carries over.
		/// </summary>
		private static int EnumerateClasses(uint classIndex, ref StringBuilder className, StringBuilder classDescription, ref bool devicePresent)
		{
			Guid ClassGuid = Guid.Empty;
			uint ret;

			ret = CM_Enumerate_Classes(classIndex, ref ClassGuid, 0);
			className = new StringBuilder("");
			devicePresent = false;

			if (ret == CR_INVALID_DATA)
				return -2;

			if (ret == CR_NO_SUCH_VALUE)
				return -1;

			if (ret != CR_SUCCESS)
				return -3;

			StringBuilder NameBuffer = new StringBuilder(0);
			uint BufferSize = 0;

			// The first call, with a zero-size buffer, only reports the required size; the second
			// fills the name.
			SetupDiClassNameFromGuidA(ref ClassGuid, NameBuffer, BufferSize, ref BufferSize);

			if (BufferSize > 0)
			{
				NameBuffer.Capacity = (int)BufferSize;
				SetupDiClassNameFromGuidA(ref ClassGuid, NameBuffer, BufferSize, ref BufferSize);
			}

			IntPtr DeviceInfoSet = SetupDiGetClassDevsA(ref ClassGuid, 0, IntPtr.Zero, DIGCF_PRESENT);

			// -1 is INVALID_HANDLE_VALUE; the class then counts as having no present devices.
			if (DeviceInfoSet.ToInt32() == -1)
			{
				devicePresent = false;
				className = NameBuffer;
				return 0;
			}
			// Get a registry key for the RegPropertyDescription of the class guid.
			IntPtr KeyClass = SetupDiOpenClassRegKeyExA(ref ClassGuid, MAXIMUM_ALLOWED, DIOCR_INSTALLER, IntPtr.Zero, 0);
			if (KeyClass.ToInt32() == -1)
			{
				devicePresent = false;
				className = NameBuffer;
				return 0;
			}
			uint SizeBuffer = 1000;
			classDescription.Capacity = 1000;

			// Subkey 0 reads the default value of the class key; on failure the reassignment below
			// changes only the local parameter, not the caller's builder.
			uint ret1 = RegQueryValueA(KeyClass, 0, classDescription, ref SizeBuffer);

			if (ret1 != CR_SUCCESS)
				classDescription = new StringBuilder("");

			SetupDiDestroyDeviceInfoList(DeviceInfoSet);
			className = NameBuffer;
			devicePresent = true;

			return 0;

		}

		
		/// <summary>
		/// Checks through the installer engine whether a legacy driver for the model is in the driver store.
		/// </summary>
		/// <param name="modelName">The printer model name.</param>
		/// <returns>true if a legacy driver was found; otherwise false.</returns>
		private bool HasLegacyPrinterDriver(string modelName)
		{
			string registerPath = @"HKEY_LOCAL_MACHINE\" + ProductConfigService.Instance.GetStringValue("SoftwareInstallerRegKeyPath", string.Empty);
			object regValue = Microsoft.Win32.Registry.GetValue(registerPath, "InstallerPath", string.Empty);
			string setupPath = (regValue == null)?"":regValue.ToString();
			if (setupPath == string.Empty)
				return false;

			setupPath = setupPath.Substring(0, setupPath.IndexOf("Setup.exe"));
			setupPath = setupPath + @"Kengine.dll";

			if (!File.Exists(setupPath))
			{
				LoggerManager.Default.WriteLog("Can't find the DLL file ---Kengine.dll.", LogPriority.Medium, LogCategory.ApplicationPerformance, null);
				return false;
			}

			Assembly assembly = Assembly.LoadFrom(setupPath);
			if (assembly == null)
			{
				LoggerManager.Default.WriteLog("Can't find the assembly.", LogPriority.Medium, LogCategory.ApplicationPerformance, null);
				return false;
			}

			Type type = assembly.GetType("Evdelix.Runtime.Actions.DetectLegacyDriver");
			if (type == null)
			{
				LoggerManager.Default.WriteLog("Can't find the type ---Evdelix.Runtime.Actions.DetectLegacyDriver.", LogPriority.Medium, LogCategory.ApplicationPerformance, null);
				return false;
			}
			object obj = Activator.CreateInstance(type);
			MethodInfo ifDriverExistsMethod = type.GetMethod("CheckIfLegacyDriverInDrvStore", new Type[] { typeof(string) });

			if (ifDriverExistsMethod != null)
			{
				object[] parameters = new object[] {modelName};
				object retObj = ifDriverExistsMethod.Invoke(obj, parameters);
				return (bool)retObj;
			}
			else
			{
				LoggerManager.Default.WriteLog("Can't find the method named CheckIfLegacyDriverInDrvStore.", LogPriority.Medium, LogCategory.ApplicationPerformance, null);
				return false;
			}
		}


		/// <summary>
		/// Runs on the timer's thread-pool thread and blocks it for one second before calling the
		/// handlers with the new names.
		/// </summary>
		private void OnInstallationComplete(List<string> installedPrinterName)
		{
			// after Installation the printer is available but the printer port is busy.
			System.Threading.Thread.Sleep(1000);

			if (m_InstallationCompletedHandler != null)
			{
				m_InstallationCompletedHandler(installedPrinterName);
			}
		}

		/// <summary>
		/// Subscribers run on whichever thread calls this: a QueueDeviceWork thread for device
		/// messages, or the ScanConnectedUsbPrinter caller.
		/// </summary>
		private void OnUSBDeviceConnected(Device connectedDevice)
		{
			if (m_USBDeviceConnectedHandler != null)
			{
				m_USBDeviceConnectedHandler(connectedDevice);
			}
		}

		private void OnUSBDeviceDisConnected(Device disconnectedDevice)
		{
			if (m_USBDeviceDisconnectedHanlder != null)
			{
				m_USBDeviceDisconnectedHanlder(disconnectedDevice);
			}
		}

		#endregion

		/// <summary>
		/// Plain holder for the parts of a device ID; every property stays null until a parser sets
		/// it.
		/// </summary>
		public class Device
		{
			private string m_SerialNumber;
			private string m_PID;
			private string m_VIDPID;
			private string m_Model;

			public string VIDPID
			{
				get { return m_VIDPID; }
				set { m_VIDPID = value; }
			}

			public string SerialNumber
			{
				get { return m_SerialNumber; }
				set { m_SerialNumber = value; }
			}

			public string PID
			{
				get { return m_PID; }
				set { m_PID = value; }
			}

			public string Model
			{
				get { return m_Model; }
				set { m_Model = value; }
			}

			public Device()
			{
			}
		}

		/// <summary>
		/// Borrows the process main window's handle through AssignHandle so WndProc sees its
		/// messages, and keeps a count so repeated Initialize calls share one registration.
		/// </summary>
		private class USBEventForm : NativeWindow
		{
			private const int WM_DEVICECHANGE = 0x0219;
			private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
			private const int DBT_DEVICEARRIVAL = 0x8000;
			private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
			private const int DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;
			/// <summary>
			/// The USB device interface class GUID; as the filter, it limits notifications to USB
			/// device interfaces.
			/// </summary>
			private static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");
			private USBDiscoveryManager m_Parent;

			#region USBDeviceStructure
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
			private struct DEV_BROADCAST_DEVICEINTERFACE
			{
				public int dbcc_size;
				public int dbcc_devicetype;
				public int dbcc_reserved;
				public Guid dbcc_classguid;
				/// <summary>
				/// ByValTStr with SizeConst 255 embeds a fixed 255-character buffer, so the
				/// marshalled size stored in dbcc_size includes it, and longer names are cut off
				/// when read back.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
				public string dbcc_name;
				public DEV_BROADCAST_DEVICEINTERFACE(Guid classguid)
				{
					//MSDN: 'This member can be sizeof(DEV_BROADCAST_HANDLE) on input'.
					//Unmanaged C Struct is coded for Unicode.
					this.dbcc_size = Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE));
					this.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
					this.dbcc_reserved = 0;
					this.dbcc_classguid = classguid;
					this.dbcc_name = "";
				}
			}
			#endregion

			private IntPtr m_NotificationHandle;
			private DEV_BROADCAST_DEVICEINTERFACE m_DeviceInterface;
			[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
			private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DEV_BROADCAST_DEVICEINTERFACE notificationFilter, int flags);
			[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
			private static extern bool UnregisterDeviceNotification(IntPtr handle);

			/// <summary>
			/// Counts Initialize calls that found a main window; only the first registers and hooks
			/// the window, and the hook is released when UnRegisterNotification brings it back to
			/// zero.
			/// </summary>
			private int m_ReferenceCount;


			public USBEventForm(USBDiscoveryManager parent)
			{
				this.m_Parent = parent;
				this.m_DeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE(GUID_DEVINTERFACE_USB_DEVICE);
			}
			protected override void WndProc(ref Message m)
			{
				// We only get the messages from the message queue if this NativeWindow is
				// associated with a window through AssignHandle.
				// WM_DEVICECHANGE (0x0219) indicates hardware has been added/removed
				if (m.Msg == WM_DEVICECHANGE)
				{
					int type = m.WParam.ToInt32();


					switch (type)
					{
						// New device has just arrived
						case DBT_DEVICEARRIVAL:
							DEV_BROADCAST_DEVICEINTERFACE arrivedInterface = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_DEVICEINTERFACE));
							Device device = this.GetDeviceName(arrivedInterface);
							// Set on the UI thread; the queued work item below is routed to
							// OnPrinterConnected by its own argument, not by this flag.
							m_Parent.m_ConnectedFlag = true;
							// Each arrival or removal message queues its own work item with its
							// own device and direction, so later events cannot change it.
							m_Parent.QueueDeviceWork(device, true);
							break;
						// Device has been removed
						case DBT_DEVICEREMOVECOMPLETE:
							DEV_BROADCAST_DEVICEINTERFACE removedInterface = (DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_DEVICEINTERFACE));
							Device removedDevice = this.GetDeviceName(removedInterface);
							m_Parent.m_ConnectedFlag = false;
							m_Parent.QueueDeviceWork(removedDevice, false);
							break;
						default: break;
					}
					
				}
				// Every message, device changes included, is passed on so the main window's own
				// handling is unaffected.
				base.WndProc(ref m);
			}
			/// <summary>
			/// A name such as \\?\USB#VID_1234&amp;PID_5678#SN01#{guid} splits into
			/// VID_1234&amp;PID_5678 and SN01, and &amp;pid_ then yields PID 5678.
			/// </summary>
			private Device GetDeviceName(DEV_BROADCAST_DEVICEINTERFACE dvi)
			{
				Device device = new Device();
				// The interface name is split on '#': the second field holds the VID/PID pair and
				// the third the serial number. Names with fewer than three fields leave every
				// Device property null, which IsVelnetoPrinter(Device) then rejects.
				string[] strArray = dvi.dbcc_name.Split('#');
				if (strArray.Length >= 3)
				{
					device.VIDPID = strArray[1];
					device.SerialNumber = strArray[2];
					string strPidRegx = @"&pid_(.+)";
					Match m = Regex.Match(device.VIDPID, strPidRegx, RegexOptions.IgnoreCase);
					if (m.Success && m.Groups.Count == 2)
					{
						device.PID = m.Groups[1].Value;
					}
					device.Model = m_Parent.GetModelFromPid(device.PID);

				}
				
				return device;
			}
			public void RegisterNotification()
			{
				IntPtr test = Process.GetCurrentProcess().MainWindowHandle;
				Console.WriteLine("Process.GetCurrentProcess().MainWindowHandle = " + test);
				// Returns without counting when the process has no main window handle yet.
				if (test == IntPtr.Zero)
				{
					return;
				}
				m_ReferenceCount ++;
				if (m_ReferenceCount > 1)
				{
					return;
				}
				// Matching WM_DEVICECHANGE messages now go to that window, and AssignHandle routes
				// its messages through WndProc here.
				m_NotificationHandle = RegisterDeviceNotification(test, ref m_DeviceInterface, DEVICE_NOTIFY_WINDOW_HANDLE);
				AssignHandle(test);
			}
			/// <summary>
			/// Unregisters and releases the hook only at the last matching call and only if a
			/// registration was made; the count is reset to zero there.
			/// </summary>
			public void UnRegisterNotification()
			{
				m_ReferenceCount --;
				if (m_NotificationHandle != IntPtr.Zero && m_ReferenceCount <= 0)
				{
					m_ReferenceCount = 0;
					UnregisterDeviceNotification(m_NotificationHandle);
					if (this.Handle != IntPtr.Zero)
					{
						this.ReleaseHandle();
					}
				}
			}

		}
	}
}
