using System;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;
using System.IO;

using SPPrinterSDKLib; // This is a COM dll provided by SP. To install it, run 'RegSvr32 SPPrinterSDK.dll' from a command prompt.

namespace Inkjet.Hardware
{
	/// <summary>
	/// The Phoenix class provides properties and methods to manage a Velneto printer. You can retrieve and modify device settings, control the print level on the cartridges, change various printer features, and query the status of the printer.
	///	To use the SDK, obtain the shared instance of the Phoenix class:
	///	Phoenix p = Phoenix.Default;
	///	Creating the instance loads the SDK library for the life of the program.
	///	The Phoenix SDK is designed to connect one printer at a time. Therefore, a medium exclusion mechanism is necessary to protect sensitive data between the SDK and the printer driver. Use the Lock() and Unlock() methods in conjunction with the SelectPrinter() method to establish such a mechanism. Any call to the SDK must be preceded by a call to Lock(). After the SDK calls are complete, call Unlock() to release the lock on the printer device for other applications.
	/// </summary>
	/// -------------------------------------------------------------------------------------------------
	public class Phoenix : IAiOSDK, IDisposable
	{
		#region "Members"
		/// <summary>
		/// This is the time coded into all calls, after issuing the call and waiting for return, it will time out after this much time.
		/// </summary>
		public static uint TimeOut = 5000;
		/// <summary>
		/// In milliseconds, like TimeOut. It is passed to SetPing as the per-request ping wait.
		/// </summary>
		public static int PingTimeOut = 5000;

		// This is the file name of the SDK library.
		private const string SDKFileName = "BRADERIA5000SDK.dll";

		// This is the static Phoenix SDK object instance.
		private static Phoenix m_Default;

		// This is the phoenix instance handle.
		private int m_Handle;
		#endregion

		#region "Construct"
		private Phoenix()
		{
			try
			{
				// m_Handle is always 0 in a new instance, so the library is loaded exactly once
				// for each Phoenix created.
				if(m_Handle == 0)
				{
					m_Handle = LoadLibrary();
				}
			}
			catch(Exception ex)
			{
				// A load failure is only logged. The instance is still created with m_Handle left
				// at 0, so later SDK calls fail on their own and Dispose frees nothing.
				LoggerManager.Write(ex, LogType.Error, this);
			}
		}

		public static Phoenix Default
		{
			get
			{
				// This lazy creation has no lock. If two threads get here at the same time, each
				// can create an instance and load the library again.
				if(m_Default == null)
				{
					m_Default = new Phoenix();
				}
				// The same instance is returned for the life of the program, which keeps the SDK
				// library loaded.
				return m_Default;
			}
		}
		#endregion

		#region "major function APIs"
		/// <summary>
		/// The LoadLibrary method returns an instance handle to the BRADERIA5000SDK. IAiOEKIJ5000SDK is a wrapper to handle all the calls to BRADERIA5000SDK.dll API methods.
		/// </summary>
		public int LoadLibrary()
		{ 
			// If the current assembly is in installed folder, the below logic will work.
			string strCurrentDir = Path.GetDirectoryName(typeof(Phoenix).Assembly.Location);
			// The SDK is looked for first next to this assembly, then in the install directory.
			string dllPath = Path.Combine(strCurrentDir, SDKFileName);

			if(!File.Exists(dllPath))
			{
				// The second path is not checked for existence. If the DLL is missing there too,
				// LoadLibrary returns 0 and the exception below reports the install-directory
				// path.
				dllPath = Path.Combine(Util.GetInstallDirectory(), SDKFileName);
			}

			// The module handle is kept as an int, and 0 is the failure value.
			int handle = Win32.LoadLibrary(dllPath);
			if((handle) == 0)
			{
				// The handle is always 0 in this message, so it is the path that tells which
				// location was tried.
				throw new Exception(string.Format("When trying to load {0} PhoenixSDK.LoadLibrary() returned: {1}", dllPath, handle));
			}
			return handle;
		}

		/// <summary>
		/// The FreeLibrary method allows you to free some dynamic link libraries (DLLs) that occupied by the application. For example, if you ever wanted to free BRADERIA5000SDK.dll, you would use this method to do so.
		/// </summary>
		/// <param name="hLibModule">The handle of the library to free.</param>
		/// <returns>True if the library was freed.</returns>
		public bool FreeLibrary(int hLibModule)
		{
			// The result of the Win32 call is passed straight back, with no exception on failure.
			return Win32.FreeLibrary(hLibModule);
		}

		#endregion

		#region "BRADERIA5000SDK APIs"

		/// <summary>
		/// Call to select printer operations based on the printer name. 
		/// Call SelectPrinter after performing a Lock operation.
		/// </summary>
		/// <param name="inPrinterIconName">The name of the printer in the printer dialog box.</param>
		/// <returns>True for success or throws exception for failure</returns>
		public  bool SelectPrinter(string inPrinterIconName)
		{
			// Waits on the shared SDK guard so that two threads cannot select printers at the same
			// moment. This wait happens before the SDK call, so a thread blocks here until the
			// guard is free.
			SDKLockGard.WaitOne(); //Lock becasue two threads sometimes hit it at the same time on the devices screen.
			bool rtn = true;
			// A false result from the SDK becomes an exception, so when this method returns
			// normally, rtn is always true.
			if(!PhoenixSDK.SelectPrinter(inPrinterIconName))
			{
				throw new Exception("PhoenixSDK.SelectPrinter returned: false");
			}
			return rtn;
		}

		/// <summary>
		/// Call to select printer operations based on the printer name. 
		/// Call SelectPrinter after performing a Lock operation.
		/// </summary>
		/// <param name="inPrinterIconName">The name of the printer in the printer dialog box.</param>
		/// <returns>True if successful</returns>
		public bool IsVelnetoPrinter(string inPrinterIconName)
		{
			// This uses the same guard as SelectPrinter. It returns the SDK result instead of
			// throwing, so a printer the SDK does not recognise gives false.
			SDKLockGard.WaitOne(); //Lock becasue two threads sometimes hit it at the same time on the devices screen.
			return PhoenixSDK.SelectPrinter(inPrinterIconName);
		}
		/// <summary>
		/// The Lock method retrieves the printer IC object and locks the printer driver for SDK access. Call SelectPrinter to select operations based on the printer name.
		/// </summary>
		/// <param name="tryUnlockIfFail">Attempt an unlock if the call lock fails</param>
		/// <exception cref="LockFailedException">PhoenixSDK.Lock returned: false</exception>
		public void Lock(bool tryUnlockIfFail)
		{
			// The lock waits at most TimeOut milliseconds.
			if(!PhoenixSDK.Lock(Phoenix.TimeOut))
			{
				if(tryUnlockIfFail)
				{
					// The Unlock result is ignored. It is only a way to clear a lock that may have
					// been left behind, and the retry below decides whether the method succeeds.
					PhoenixSDK.Unlock(Phoenix.TimeOut);
					// One retry only. A second failure throws LockFailedException, the same
					// exception as the path without the retry.
					if(!PhoenixSDK.Lock(Phoenix.TimeOut))
					{
						throw new LockFailedException("PhoenixSDK.Lock returned: false");
					}
				}
				else
				{
					throw new LockFailedException("PhoenixSDK.Lock returned: false");
				}
			}
		}

		/// <summary>
		/// The Unlock method frees the printer IC object that the Lock method retrieved. The current application's print jobs and the SDK operations can then access the printer driver.
		/// </summary>
		/// <exception cref="Exception">PhoenixSDK.Unlock returned: false</exception>
		public void Unlock()
		{
			// Unlock uses the same TimeOut as Lock. A failure throws a plain Exception, not
			// LockFailedException.
			if(!PhoenixSDK.Unlock(TimeOut))
			{
				throw new Exception("PhoenixSDK.Unlock returned: false");
			}
		}

		/// <summary>
		/// The GetStatus method obtains current status data from the printer. StatusCategories.Input provides information about the current job, while StatusCategories.OutputProvides information about printer expectations for the next print job.
		/// </summary>
		/// <param name="outStatus">Output-block data such as job queue length and paper type.</param>
		public void GetStatus(out IPrinterStatus outStatus)
		{
			// This overload uses the class-wide TimeOut and throws when the read fails, like the
			// other wrappers.
			if(!GetStatus(out outStatus, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetStatus returned: false");
			}
		}

		/// <summary>
		/// The GetStatus method obtains current status data from the printer. StatusCategories.Input provides information about the current job, while StatusCategories.OutputProvides information about printer expectations for the next print job.
		/// </summary>
		/// <param name="outStatus">Output-block data such as job queue length and paper type.</param>
		/// <param name="inTimeout">Specifies max amount of time, in ms, to wait for a response. This should not be less than 1000ms. If you exceed the maximum time allowed, GetStatus returns false.</param>
		/// <returns>True if status is successfully returned, otherwise false.</returns>
		public bool GetStatus(out IPrinterStatus outStatus, uint inTimeout)
		{
			// The buffer is sized for BRADERIA5000StatusType. The legacy branch reads the same buffer
			// as LegacyBRADERIA5000StatusType, so that layout must not be larger than the current one.
			IntPtr tmpStatusPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(BRADERIA5000StatusType)));
			try
			{
				// We need to record the return value on the PhoenixSDK.GetStatus call, but we
				// DO NOT return from this procedure until the address of the tmpStatusPtr has
				// been resolved. To do this, I used a finally{} block. The "Any finally block
				// associated with the try block is executed regardless of whether program
				// control reaches the end of the try statement normally or jumps out to a catch
				// clause"
				bool ret = PhoenixSDK.GetStatus(tmpStatusPtr, inTimeout);
				if(!ret)
				{
					// GetLastWin32Error is read straight after the SDK call, before any other call
					// can overwrite the thread's last error.
					int failCode = Marshal.GetLastWin32Error();
					LoggerManager.Write("PhoenixSDK.GetStatus fails with " + failCode, LogType.Error, LogCategory.Hardware, this);
				}

				// The structure is parsed even when the SDK call reported failure, so outStatus is
				// always assigned and callers must check the return value before trusting its
				// contents.
				BRADERIA5000StatusType status = (BRADERIA5000StatusType)Marshal.PtrToStructure(tmpStatusPtr, typeof(BRADERIA5000StatusType));
				// The end signature only matches when the SDK filled the current status layout;
				// any other value means the buffer holds the older layout, so the same memory is
				// read again as LegacyBRADERIA5000StatusType.
				if(status.signatureEnd == 1162561845u)
				{
					outStatus = new PhoenixPrinterStatus(status);
				}
				else
				{
					LegacyBRADERIA5000StatusType legacyStatus = (LegacyBRADERIA5000StatusType)Marshal.PtrToStructure(tmpStatusPtr, typeof(LegacyBRADERIA5000StatusType));
					outStatus = new LegacyPhoenixPrinterStatus(legacyStatus);
				}
				// A false return here only means the SDK call failed; no exception is raised on
				// this path, unlike the other wrappers.
				return ret;
			}
			finally
			{
				// The unmanaged buffer is freed on every path, including when PtrToStructure or a
				// status constructor throws. Nothing may keep tmpStatusPtr after this point, so
				// the status objects must be built before the return.
				Marshal.FreeHGlobal(tmpStatusPtr);
			}
		}

		/// <summary>
		/// Displays the status monitor.
		/// </summary>
		public void ShowStatusMonitor()
		{
			if(!PhoenixSDK.ShowStatusMonitor())
			{
				throw new Exception("PhoenixSDK.ShowStatusMonitor returned: false");
			}
		}

		/// <summary>
		/// Gets the scene balance.
		/// </summary>
		/// <param name="outFlag">True if scene balance is set, otherwise false.</param>
		public void GetSceneBalance(out bool outFlag)
		{
			if(!PhoenixSDK.GetSceneBalance(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetSceneBalance returned: false");
			}
		}

		/// <summary>
		/// Sets the scene balance.
		/// </summary>
		/// <param name="inFlag">True or false.</param>
		public void SetSceneBalance(bool inFlag)
		{
			if(!PhoenixSDK.SetSceneBalance(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetSceneBalance returned: false");
			}
		}

		/// <summary>
		/// The GetImagePageFormatting method returns the type of image-fit method used when resizing an image. 
		/// </summary>
		/// <param name="outVal">If ImageType is Photo, returned value is one of PageFormatTypeEnum.
		/// If ImageType is CopyPop, returned value is one of CopyLayout.
		/// If Image Type is Resize, returned value is either CopyPopPrintType.Fit or CopyPopPrintType.Bleed.
		/// If Image Type is Document, returned value is CopyLayout.Fit.
		/// </param>
		/// -------------------------------------------------------------------------------------------------
		public void GetImagePageFormatting(out PageFormatTypeEnum outVal)
		{
			if(!PhoenixSDK.GetImagePageFormatting(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetImagePageFormatting returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetImagePageFormatting method sets the image-fit method used when resizing an image.</summary>
		/// <param name="inVal">This parameter should be one of PageFormatTypeEnum. This parameter is used with ImageType.Photo.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetImagePageFormatting(PageFormatTypeEnum inVal)
		{
			if(!PhoenixSDK.SetImagePageFormatting(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetImagePageFormatting returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetDuplexDryTime method returns the time (in seconds) to allow for a printed 
		/// 			duplex page to dry before the device starts printing on the second side. 
		/// 			</summary>
		/// 
		/// <param name="outVal">	The returned value is an integer from 1 - 3.
		/// 					
		/// 						</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetDuplexDryTime(out byte outVal)
		{
			if(!PhoenixSDK.GetDuplexDryTime(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetDuplexDryTime returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Sets Duplex Dry Time.</summary>
		/// <param name="inVal">	The value of inVal is a whole number 1-3.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetDuplexDryTime(byte inVal)
		{
			if(!PhoenixSDK.SetDuplexDryTime(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetDuplexDryTime returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetFaxRedials method returns the number of times a fax will redial if there is a
		///	busy signal on the first try.	</summary>
		/// <param name="outVal">	The returned value is an integer from 1-10.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetFaxRedials(out byte outVal)
		{
			if(!PhoenixSDK.GetFaxRedials(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxRedials returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetFaxRedials sets the number of times a fax will redial if there is a busy
		///	signal on the first try.	</summary>
		/// <param name="inVal">	The value of the parameter should be an integer from 1-10.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetFaxRedials(byte inVal)
		{
			if(!PhoenixSDK.SetFaxRedials(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxRedials returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetTAMSupport method returns whether the printer has a TAM connected to it. The
		///	TAM can be set to either answering, monitor line or... 
		/// 			</summary>
		/// <param name="outVal">	The returned value should be one of TAMTypeEnum.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetTAMSupport(out TAMTypeEnum outVal)
		{
			if(!PhoenixSDK.GetTAMSupport(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetTAMSupport returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetTAMSupport method sets whether a TAM is connected to the printer. The TAM can
		///	be set to either answering, monitor line or neither by using one of the... </summary>
		/// <param name="inVal">	The parameter should be one of TAMTypeEnum.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetTAMSupport(TAMTypeEnum inVal)
		{
			if(!PhoenixSDK.SetTAMSupport(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetTAMSupport returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Returns the number of times the phone has to ring before the answering machine kicks
		/// 			in. </summary>
		/// <param name="outVal">	If the TAM is set to TAMTypeEnum.Ans, the value of this variable is the
		///	number of times the phone has to ring before the TAM  answers.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetTAMNumRings(out byte outVal)
		{
			if(!PhoenixSDK.GetTAMNumRings(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetTAMNumRings returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetTAMNumRings method returns the number of times the phone has to ring before
		///	the answering machine kicks in. </summary>
		/// <param name="inVal">	If the TAM is set to TAMTypeEnum.Ans, the value of this variable is the
		///	number of times the phone has to ring before the TAM  answers.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetTAMNumRings(byte inVal)
		{
			if(!PhoenixSDK.SetTAMNumRings(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetTAMNumRings returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	If the flag is set to true, the device prints a confirmation sheet after a fax is
		///	sent or received.	</summary>
		/// <param name="outFlag">	Returns whether the device prints a confirmation page after a fax is sent or
		///	received.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetFaxConfirmationPage(out bool outFlag)
		{
			if(!PhoenixSDK.GetFaxConfirmationPage(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxConfirmationPage returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Sets whether a confirmation is printed when a fax is sent or received. If the flag is
		///	true, a fax confirmation is printed.</summary>
		/// <param name="inFlag">	Set to true , print confirmation sheet after a fax is sent or received.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetFaxConfirmationPage(bool inFlag)
		{
			if(!PhoenixSDK.SetFaxConfirmationPage(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxConfirmationPage returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetCallWaiting method returns whether call waiting is enabled. As long as call
		///	waiting has been set, a fax will be sent if the caller puts the person 
		/// 			</summary>
		/// <param name="outFlag">	If the flag is set to true, then call waiting is enabled and the fax will be
		///	sent even if the call is placed on hold.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetCallWaiting(out bool outFlag)
		{
			if(!PhoenixSDK.GetCallWaiting(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCallWaiting returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetCallWaiting method sets whether call waiting is possible.</summary>
		/// <param name="inFlag">	If the flag is set to true, the fax will be sent even if someone places the
		///	receiveing fax on hold while waiting for the fax to be received. If 
		/// 							</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetCallWaiting(bool inFlag)
		{
			if(!PhoenixSDK.SetCallWaiting(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCallWaiting returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetAudibleFaxTones method determines whether fax tones are emitted to the printer
		///	speaker. If the flag is set to TRUE, then a dial tone and ... 
		/// 			</summary>
		/// <param name="outFlag">	If the flag is set to true, fax tones are emitted.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetAudibleFaxTones(out bool outFlag)
		{
			if(!PhoenixSDK.GetAudibleFaxTones(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetAudibleFaxTones returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetAudibleFaxTones method sets whether fax tones are emitted to the printer
		///	speaker. If the flag is TRUE, a dial tone and ringback tone are ... 
		/// 			</summary>
		/// <param name="inFlag">	Set to true to enable audible fax tones.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetAudibleFaxTones(bool inFlag)
		{
			if(!PhoenixSDK.SetAudibleFaxTones(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetAudibleFaxTones returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetQuickDialNumbers  method determines whether thefax number is stored in speed
		///	dial mode (one-touch dial button) or in quick dial mode (by 
		/// 			</summary>
		/// <param name="outVal">	The parameter returns an array of quick dial addresses.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetQuickDialNumbers(out object outVal)
		{
			// The SDK fills a caller-allocated array, so its length must equal
			// BRADERIA5000_MAX_QUICKDIAL_NUMBERS.
			BRADERIA5000AddrType[] addrs = new BRADERIA5000AddrType[PhoenixSDK.BRADERIA5000_MAX_QUICKDIAL_NUMBERS];
			// Quick-dial transfers get twice the normal timeout, 10000 ms with the default TimeOut
			// of 5000.
			if(!PhoenixSDK.GetQuickDialNumbers(addrs, Phoenix.TimeOut * 2))
			{
				throw new Exception("PhoenixSDK.GetQuickDialNumbers returned: false");
			}
			outVal = addrs;
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetQuickDialNumbers method sets the fax numbers that go with thequick dial
		///	buttons. The buttons are a visual reminder to the owner ... 
		/// 			</summary>
		/// <param name="inVal">	This parameter consists of an array of whole numbers which should correspond
		///	to the numbers that were returned from the GetQuickD... 
		/// 							</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetQuickDialNumbers(object inVal)
		{
			// The object must really be an BRADERIA5000AddrType[]; any other type throws
			// InvalidCastException before the SDK is called. The value from GetQuickDialNumbers
			// meets this.
			if(!PhoenixSDK.SetQuickDialNumbers((BRADERIA5000AddrType[])inVal, Phoenix.TimeOut * 2))
			{
				throw new Exception("PhoenixSDK.SetQuickDialNumbers returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetQuickDialButtons method determines whether quick dial mode (3 digit, three
		///	number keypad buttons that provide access to 96 possible fax numbers) is supp... 
		/// 			</summary>
		public void GetQuickDialButtons(out object outVal)
		{
			// The array is sized to BRADERIA5000_MAX_QUICKDIAL_BUTTONS, which is a different limit
			// from the one GetQuickDialButton uses.
			BRADERIA5000AddrType[] addrs = new BRADERIA5000AddrType[PhoenixSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS];
			if(!PhoenixSDK.GetQuickDialButtons(addrs, Phoenix.TimeOut * 2))
			{
				throw new Exception("PhoenixSDK.GetQuickDialButtons returned: false");
			}
			outVal = addrs;
		}

		/// <summary>
		/// Gets the current fax speed dial buttons from the printer/all-in-ones that have a fax.
		/// </summary>
		/// <param name="outVal">Returned array of BRADERIA5000AddrType, 96 or 99.</param>
		public void GetQuickDialButton(out BRADERIA5000AddrType[] outVal)
		{
			// Get the fax numbers one at a time.
			BRADERIA5000AddrType[] addrs = new BRADERIA5000AddrType[PhoenixSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA];
			BRADERIA5000AddrType[] validFaxNumbers = new BRADERIA5000AddrType[PhoenixSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA];
			// Each slot is read on its own into element 0 of a full-sized scratch array, then
			// copied out. With a limit of 96, for example, this makes 96 separate SDK calls, each
			// allowed twice the normal timeout.
			for(uint i = 0; i < PhoenixSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA; i++)
			{
				// A slot that fails to read is left as an empty entry.
				if(PhoenixSDK.GetQuickDialButton(i, addrs, Phoenix.TimeOut * 2))
				{
					validFaxNumbers[i] = addrs[0];
				}
			}
			// The result is a fresh copy of the gathered slots, so the caller never holds the
			// working array.
			outVal = new BRADERIA5000AddrType[PhoenixSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA];
			validFaxNumbers.CopyTo(outVal, 0);
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetQuickDialButtons method sets the fax numbers that are used whenquick dial
		///	buttons are invoked. The buttons are a visual reminder to the o... 
		/// 			</summary>
		/// <param name="inVal">	This value should be the return value from THE GetQuickDialButtons.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetQuickDialButtons(BRADERIA5000AddrType[] inVal)
		{
			// Uses twice the normal timeout, like the other quick-dial calls.
			if(!PhoenixSDK.SetQuickDialButtons(inVal, Phoenix.TimeOut * 2))
			{
				throw new Exception("PhoenixSDK.SetQuickDialButtons returned: false");
			}
		}

		/// <summary>
		/// Sets fax speed dial buttons on the printer/all-in-ones that have a fax.
		/// </summary>
		/// <param name="inVal">Returned array of BRADERIA5000AddrType, 96 or 99 elements.</param>
		public void SetQuickDialButton(BRADERIA5000AddrType[] inVal)
		{
			// The slot index is declared outside the loop because it is passed to the SDK as the
			// slot number.
			uint i = 0;
			// Simulate an array of length 1
			BRADERIA5000AddrType[] addrs = new BRADERIA5000AddrType[PhoenixSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA];
			// One SDK call per slot, with the slot index and the entry placed at index 0 of the
			// scratch array. inVal must have at least BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA elements
			// or the indexing throws part way through, after earlier slots are already written.
			for(; i < PhoenixSDK.BRADERIA5000_MAX_QUICKDIAL_BUTTONS_PUMA; i++)
			{
				// Empty cells are copied too because each cell must be set. If they are
				// empty, the code should still set the cell to an empty entry.
				addrs[0] = inVal[i];
				// A failed slot throws at once; the slots after it are not written.
				if(!PhoenixSDK.SetQuickDialButton(i, addrs, Phoenix.TimeOut * 2))
				{
					throw new Exception("PhoenixSDK.SetQuickDialButton returned: false");
				}
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetWirelessRadio method returns whether the radio is enabled for the wireless
		///	device. This means for other devices to select the device for pri... 
		/// 			</summary>
		/// <param name="outFlag">	If true, device is radio enabled.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetWirelessRadio(out bool outFlag)
		{
			if(!PhoenixSDK.GetWirelessRadio(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessRadio returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetWirelessRadio method sets whether the radio is enabled for the wireless
		///	device. This means for other devices to select the device for pri... 
		/// 			</summary>
		/// <param name="inFlag">	If true, device is radio enabled.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetWirelessRadio(bool inFlag)
		{
			if(!PhoenixSDK.SetWirelessRadio(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessRadio returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetWirelessRegion method returns the regional setting for the wireless radio
		///	configuration.	</summary>
		/// <param name="outVal">	The return value is one of the WirelessRegionTypeEnum.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetWirelessRegion(out WirelessRegionTypeEnum outVal)
		{
			if(!PhoenixSDK.GetWirelessRegion(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessRegion returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetWirelessRegion method sets the region for the wireless radio configuration.	</summary>
		/// <param name="inVal">	The parameter should be one of the WirelessRegionTypeEnum.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetWirelessRegion(WirelessRegionTypeEnum inVal)
		{
			if(!PhoenixSDK.SetWirelessRegion(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessRegion returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetWirelessMode method returns how the device configures with the wireless network when it is in wireless station mode.	</summary>
		/// <param name="outVal">	Return value is either WirelessModeTypeEnum.Standard or WirelessModeTypeEnum.Advanced. Advanced mode also has an independent wireless select mode.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetWirelessMode(out WirelessModeTypeEnum outVal)
		{
			if(!PhoenixSDK.GetWirelessMode(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessMode returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetWirelessMode method sets how the device configures with the wireless network when it is in wireless station mode.	</summary>
		/// <param name="inVal">	Parameter is one of the WirelessModeTypeEnum parameters.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetWirelessMode(WirelessModeTypeEnum inVal)
		{
			if(!PhoenixSDK.SetWirelessMode(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessMode returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetWirelessSSID method returns the SSID to use when configuring on a wireless
		///	network. The SSID or service set identifier is a case-sensitive, ... 
		/// 			</summary>
		/// <param name="outVal">	This parameter should be a case-sensitive, alphanumeric, 32-character string or null-terminated string.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetWirelessSSID(out string outVal)
		{
			// 32 characters plus one for the terminating null. The SDK writes into this buffer, so
			// its capacity sets the longest SSID that can be returned.
			StringBuilder ssid = new StringBuilder(32 + 1);
			if(!PhoenixSDK.GetWirelessSSID(ssid, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessSSID returned: false");
			}
			outVal = ssid.ToString();
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetWirelessSSID method sets the SSID to use when configuring on a wireless
		///	network. The SSID or service set identifier is a case-sensitive, a... 
		/// 			</summary>
		/// <param name="inVal">	This parameter should be a case-sensitive, alphanumeric, 32-character string or null-terminated string.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetWirelessSSID(string inVal)
		{
			// Longer SSIDs are cut to 32 characters without warning instead of being rejected,
			// matching the 32-character read buffer in GetWirelessSSID.
			if(inVal.Length > 32)
			{
				inVal = inVal.Substring(0, 32);
			}
			if(!PhoenixSDK.SetWirelessSSID(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessSSID returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetWirelessChannel method gets which of the wireless channels to use when
		///	configuring on a wireless network. The channel is an integer number, ... 
		/// 			</summary>
		/// <param name="outVal">	This parameter should be a value between 1 and 14 inclusive.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetWirelessChannel(out byte outVal)
		{
			if(!PhoenixSDK.GetWirelessChannel(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessChannel returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetWirelessChannel method sets which of the wireless channels to use when
		///	configuring on a wireless network. The channel is an integer number, f... 
		/// 			</summary>
		/// <param name="inVal">	This parameter should be a value between 1 and 14 inclusive.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetWirelessChannel(byte inVal)
		{
			if(!PhoenixSDK.SetWirelessChannel(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessChannel returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetWirelessAuthentication method returns what type of method is used to verify
		///	a station has permission to configure on a wireless network. T... 
		/// 			</summary>
		/// <param name="outVal">	This parameter should be one of the WirelessAuthTypeEnum parameters.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetWirelessAuthentication(out WirelessAuthTypeEnum outVal)
		{
			if(!PhoenixSDK.GetWirelessAuthentication(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessAuthentication returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetWirelessAuthentication method sets what type of method is used to verify a
		///	station has permission to configure on a wireless network. This ... 
		/// 			</summary>
		/// <param name="inVal">	This parameter should be one of the WirelessAuthTypeEnum parameters.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetWirelessAuthentication(WirelessAuthTypeEnum inVal)
		{
			if(!PhoenixSDK.SetWirelessAuthentication(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessAuthentication returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Gets Wireless Security Type.</summary>
		/// <param name="outVal">	This parameter should be one of the WirelessSecurityTypeEnum parameters.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetWirelessSecurityType(out WirelessSecurityTypeEnum outVal)
		{
			if(!PhoenixSDK.GetWirelessSecurityType(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessSecurityType returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Sets Wireless Security Type.</summary>
		/// <param name="inVal">	This parameter should be one of the WirelessSecurityTypeEnum parameters.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetWirelessSecurityType(WirelessSecurityTypeEnum inVal)
		{
			if(!PhoenixSDK.SetWirelessSecurityType(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessSecurityType returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Gets a Wireless Security Key for the specified Key Number given by inWhichKey.	</summary>
		/// 
		/// <param name="inWhichKey">   Key Number to set security key value.</param>
		/// <param name="outVal">	    This parameter should be a string of hex characters at least 0 characters
		/// 							long (0 means no key at that location), exactly 5 long for 64-bit WEP, and
		/// 							up to 16 long for WPA.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetWirelessSecurityKey(int inWhichKey, out string outVal)
		{
			byte[] key = new byte[16];
			// The key buffer is fixed at 16 bytes, the longest key the doc comment allows. The
			// result is converted before the failure check, so outVal is assigned even when the
			// method throws.
			bool ret = PhoenixSDK.GetWirelessSecurityKey(inWhichKey, key, TimeOut);
			outVal = Util.ByteArrayToStr(key);
			if(!ret)
			{
				throw new Exception("PhoenixSDK.GetWirelessSecurityKey returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetWirelessSecurityKey method sets the security key value. 	</summary>
		/// <param name="inWhichKey">   Key Number to set security key value.</param>
		/// <param name="inVal">	    This parameter should be a string of hex characters at least 0 characters
		/// 							long (0 means no key at that location), exactly 5 long for 64-bit WEP, and
		///	                         up to 16 long for WPA.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetWirelessSecurityKey(int inWhichKey, string inVal)
		{
			// The string is converted to bytes as is. The length rules in the doc comment (empty,
			// 5, or up to 16) are not checked here and are left to the SDK.
			byte[] key = Util.StrToByteArray(inVal);
			bool ret = PhoenixSDK.SetWirelessSecurityKey(inWhichKey, key, TimeOut);
			if(!ret)
			{
				throw new Exception("PhoenixSDK.SetWirelessSecurityKey returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetIPMethod method returns whether the IP method is DHCP orZero Configure.	</summary>
		/// <param name="outVal">	This parameter should be one of the IPMethodTypeEnum.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetIPMethod(out IPMethodTypeEnum outVal)
		{
			if(!PhoenixSDK.GetIPMethod(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetIPMethod returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetIPMethod method sets whether the IP method is DHCP orZero Configure.</summary>
		/// <param name="inVal">	This parameter should be one of the IPMethodTypeEnum.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetIPMethod(IPMethodTypeEnum inVal)
		{
			if(!PhoenixSDK.SetIPMethod(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetIPMethod returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetAutoIPAddress method returns a list of IP addresses of automatically assigned
		///	devices according to IP.	</summary>
		/// <param name="outVal">	This parameter should be a list of IP addresses.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetAutoIPAddress(out object outVal)
		{
			if(!PhoenixSDK.GetAutoIPAddress(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetAutoIPAddress returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Set a list of IP addresses for AutoIP.	</summary>
		/// <param name="inVal">	This parameter should be a list of IP addresses.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetAutoIPAddress(object inVal)
		{
			if(!PhoenixSDK.SetAutoIPAddress(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetAutoIPAddress returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetAutoIPSubnetMask method returns the subnet mask of AutoIP.	</summary>
		/// <param name="outVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetAutoIPSubnetMask(out object outVal)
		{
			if(!PhoenixSDK.GetAutoIPSubnetMask(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetAutoIPSubnetMask returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Set the subnet mask of AutoIP.	</summary>
		/// <param name="inVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetAutoIPSubnetMask(object inVal)
		{
			if(!PhoenixSDK.SetAutoIPSubnetMask(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetAutoIPSubnetMask returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetAutoIPAddressRangeStart method returns the AutoIP beginning IP address range.	</summary>
		/// <param name="outVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetAutoIPAddressRangeStart(out object outVal, uint TimeOut)
		{
			// The TimeOut parameter hides the static field, so this call waits for the time the
			// caller passes, not the class default.
			if(!PhoenixSDK.GetAutoIPAddressRangeStart(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetAutoIPAddressRangeStart returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Set the start IP address of the auto IP range.	</summary>
		/// <param name="inVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetAutoIPAddressRangeStart(object inVal, uint TimeOut)
		{
			// The caller's TimeOut argument is used instead of the static field.
			if(!PhoenixSDK.SetAutoIPAddressRangeStart(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetAutoIPAddressRangeStart returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetDHCPIPAddress method returns a list of IP addresses forDHCP devices.	</summary>
		/// <param name="outVal">	This parameter should be a list of IP addresses.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetDHCPIPAddress(out object outVal)
		{
			if(!PhoenixSDK.GetDHCPIPAddress(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetDHCPIPAddress returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Set a list of IP addresses for DHCP device.	</summary>
		/// <param name="inVal">	This parameter should be a list of IP addresses.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetDHCPIPAddress(object inVal)
		{
			if(!PhoenixSDK.SetDHCPIPAddress(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetDHCPIPAddress returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Gets the subnet mask of DHCP.	</summary>
		/// <param name="outVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetDHCPSubnetMask(out object outVal)
		{
			if(!PhoenixSDK.GetDHCPSubnetMask(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetDHCPSubnetMask returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Set the subnet mask of DHCP.	</summary>
		/// <param name="inVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetDHCPSubnetMask(object inVal)
		{
			if(!PhoenixSDK.SetDHCPSubnetMask(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetDHCPSubnetMask returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetDHCPDefaultGateway method gets the default gateway of DHCP.	</summary>
		/// <param name="outVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetDHCPDefaultGateway(out object outVal)
		{
			if(!PhoenixSDK.GetDHCPDefaultGateway(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetDHCPDefaultGateway returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Set the default gateway of DHCP.	</summary>
		/// <param name="inVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetDHCPDefaultGateway(object inVal)
		{
			if(!PhoenixSDK.SetDHCPDefaultGateway(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetDHCPDefaultGateway returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetStaticIPAddress method returns the IP Address of the network connection. This is
		///	the IP address of the device.	</summary>
		/// <param name="outVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetStaticIPAddress(out object outVal)
		{
			if(!PhoenixSDK.GetStaticIPAddress(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetStaticIPAddress returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetStaticIPAddress method sets the IP Address of the network connection. This is
		///	the IP address of the device.	</summary>
		/// <param name="inVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetStaticIPAddress(object inVal)
		{
			if(!PhoenixSDK.SetStaticIPAddress(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetStaticIPAddress returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Get the static subnet mask.	</summary>
		/// <param name="outVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetStaticSubnetMask(out object outVal)
		{
			if(!PhoenixSDK.GetStaticSubnetMask(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetStaticSubnetMask returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Set the static subnet mask.	</summary>
		/// <param name="inVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetStaticSubnetMask(BRADERIA5000IPAddrType inVal)
		{
			if(!PhoenixSDK.SetStaticSubnetMask(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetStaticSubnetMask returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetStaticDefaultGateway method returns the gateway for the static addresses method.	</summary>
		/// <param name="outVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetStaticDefaultGateway(out object outVal)
		{
			if(!PhoenixSDK.GetStaticDefaultGateway(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetStaticDefaultGateway returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetStaticDefaultGateway method sets the gateway for the static addresses method.	</summary>
		/// <param name="inVal">	This parameter should be an IP address in byte array.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetStaticDefaultGateway(BRADERIA5000IPAddrType inVal)
		{
			if(!PhoenixSDK.SetStaticDefaultGateway(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetStaticDefaultGateway returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetDPOFPromptIfDiscovered determines if the device should notifythe user when
		///	it discovers that a memory card has a dpof file.	</summary>
		/// <param name="outFlag">	If the flag is true, the device notifies the user when it discovers that a
		///	memory card has a DPOF file. If flag is false, the default actio... 
		/// 							</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetDPOFPromptIfDiscovered(out bool outFlag)
		{
			if(!PhoenixSDK.GetDPOFPromptIfDiscovered(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetDPOFPromptIfDiscovered returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetDPOFPromptIfDiscovered  sets whether the device shouldnotify the user when
		///	it discovers that a memory card has a dpof file.	</summary>
		/// <param name="inFlag">	If the flag is true, the device notifies the user when it discovers that a
		///	memory card has a DPOF file. If flag is false, the default bel... 
		/// 							</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetDPOFPromptIfDiscovered(bool inFlag)
		{
			if(!PhoenixSDK.SetDPOFPromptIfDiscovered(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetDPOFPromptIfDiscovered returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Gets Slideshow Interval value.	</summary>
		/// <param name="outVal">	Valid values are 5, 10, 15, 20, 25, or 30 (seconds).</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetSlideshowInterval(out byte outVal)
		{
			if(!PhoenixSDK.GetSlideshowInterval(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetSlideshowInterval returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	Sets the Slideshow Interval value.	</summary>
		/// <param name="inVal">	Should be a value of 5, 10, 15, 20, 25, or 30 (seconds).</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetSlideshowInterval(byte inVal)
		{
			if(!PhoenixSDK.SetSlideshowInterval(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetSlideshowInterval returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetAudibleFeedback method returns whether audible feedback is enabled on the
		///	control panel.	</summary>
		/// <param name="outFlag">	Return true if enabled.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetAudibleFeedback(out bool outFlag)
		{
			if(!PhoenixSDK.GetAudibleFeedback(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetAudibleFeedback returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetAudibleFeedback method sets whether audible feedback is enabled on the control
		///	panel.	</summary>
		/// <param name="inFlag">	A value of true will result in the audible feedback being enabled.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetAudibleFeedback(bool inFlag)
		{
			if(!PhoenixSDK.SetAudibleFeedback(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetAudibleFeedback returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The GetDisplayLanguage method returns the user-selected Control Panel language.	</summary>
		/// <param name="outVal">	The return value is one of the LanguageTypeEnum.</param>
		/// -------------------------------------------------------------------------------------------------
		public void GetDisplayLanguage(out LanguageTypeEnum outVal)
		{
			if(!PhoenixSDK.GetDisplayLanguage(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetDisplayLanguage returned: false");
			}
		}

		/// -------------------------------------------------------------------------------------------------
		/// <summary>	The SetDisplayLanguage method sets the user-selected Control Panel language.	</summary>
		/// <param name="inVal">	The value is one of the LanguageTypeEnum.</param>
		/// -------------------------------------------------------------------------------------------------
		public void SetDisplayLanguage(LanguageTypeEnum inVal)
		{
			if(!PhoenixSDK.SetDisplayLanguage(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetDisplayLanguage returned: false");
			}
		}

		/// <summary>
		/// Starts a head calibration.
		/// </summary>
		public void CalibrateHead()
		{
			if(!PhoenixSDK.CalibrateHead())
			{
				throw new Exception("PhoenixSDK.CalibrateHead returned: false");
			}
		}

		/// <summary>
		/// Starts a Cleaning operation.
		/// </summary>
		/// <param name="inDeepCleanFlag">A value of true will start a deep cleaning operation and a value of false will start a regular cleaning operation.</param>
		public void CleanHead(bool inDeepCleanFlag)
		{
			if(!PhoenixSDK.CleanHead(inDeepCleanFlag))
			{
				throw new Exception("PhoenixSDK.CleanHead returned: false");
			}
		}

		/// <summary>
		/// Starts a normal Cleaning operation.
		/// </summary>
		public void CleanHead()
		{
			// A regular cleaning rather than a deep one.
			CleanHead(false);
		}

		/// <summary>
		/// Prints the test page.
		/// </summary>
		public void PrintTestPage()
		{
			if(!PhoenixSDK.PrintTestPage())
			{
				throw new Exception("PhoenixSDK.PrintTestPage returned: false");
			}
		}

		/// <summary>
		/// Start the NozzleCheck operation.
		/// </summary>
		public void CheckNozzle()
		{
			if(!PhoenixSDK.CheckNozzle())
			{
				throw new Exception("PhoenixSDK.CheckNozzle returned: false");
			}
		}

		/// <summary>
		/// Start the Align operation.
		/// </summary>
		public void AlignHead()
		{
			if(!PhoenixSDK.AlignHead())
			{
				throw new Exception("PhoenixSDK.AlignHead returned: false");
			}
		}

		/// <summary>
		/// Send a line of command from host to the device.
		/// </summary>
		/// <param name="inCmdPtr">The source command.</param>
		/// <param name="outResponsePtr">Response from that command.</param>
		/// <param name="timeOut">Time out.</param>
		/// <param name="inMaxResponseSize">Max response data size.</param>
		public void SendCmd(object inCmdPtr, out object outResponsePtr, uint timeOut, uint inMaxResponseSize)
		{
			// The command text is turned into bytes by Util.StrToByteArray and sent without adding
			// a terminator.
			byte[] request = Util.StrToByteArray(inCmdPtr.ToString());
			// The response buffer is sized by the caller. outResponseSize receives the number of
			// bytes written, but it is not passed back, so the returned array always has its full
			// allocated length.
			byte[] response = new byte[inMaxResponseSize];
			uint inCmdSize = (uint)request.Length;
			ushort outResponseSize = 0;
			// Passing request[0] and response[0] by ref pins the start of each array for the call.
			// An empty command string gives a zero-length request, and request[0] then throws
			// IndexOutOfRangeException before the SDK is called.
			bool ret = PhoenixSDK.SendCmd(ref request[0], inCmdSize, ref response[0], inMaxResponseSize, ref outResponseSize, timeOut);
			// The response array is assigned before the failure check, so outResponsePtr is set
			// even when the method then throws.
			outResponsePtr = response;
			if(!ret)
			{
				throw new Exception("PhoenixSDK.SendCmd returned: false");
			}
		}

		/// <summary>
		/// Launches order supplies URL.
		/// </summary>
		public void OrderSupplies()
		{
			if(!PhoenixSDK.OrderSupplies())
			{
				// The message names GetOrderSuppliesURL, while the method that failed is
				// OrderSupplies.
				throw new Exception("PhoenixSDK.GetOrderSuppliesURL returned: false");
			}
		}

		/// <summary>
		/// Gets the Device Time.
		/// </summary>
		/// <param name="outYear">Year</param>
		/// <param name="outMonth">Month</param>
		/// <param name="outDay">Day of month</param>
		/// <param name="outHour">Hour</param>
		/// <param name="outMinute">Minute</param>
		public void GetDeviceTime(out uint outYear, out uint outMonth, out uint outDay, out uint outHour, out uint outMinute)
		{
			if(!PhoenixSDK.GetDeviceTime(out outYear, out outMonth, out outDay, out outHour, out outMinute, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetDeviceTime returned: false");
			}
		}

		/// <summary>
		/// Sets the Device Time.
		/// </summary>
		/// <param name="inYear">Year</param>
		/// <param name="inMonth">Month</param>
		/// <param name="inDay">Day of month</param>
		/// <param name="inHour">Hour</param>
		/// <param name="inMinute">Minute</param>
		public void SetDeviceTime(uint inYear, uint inMonth, uint inDay, uint inHour, uint inMinute)
		{
			// Setting the device time gets five times the normal timeout, 25000 ms with the
			// default TimeOut of 5000.
			if(!PhoenixSDK.SetDeviceTime(inYear, inMonth, inDay, inHour, inMinute, TimeOut * 5))
			{
				throw new Exception("PhoenixSDK.SetDeviceTime returned: false");
			}
		}

		/// <summary>
		/// Gets the copy mode quality.
		/// </summary>
		/// <param name="outVal"> outVal should be one of the CopyQualityTypeEnum parameters.</param>
		public void GetCopyQuality(out CopyQualityTypeEnum outVal)
		{
			if(!PhoenixSDK.GetCopyQuality(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCopyQuality returned: false");
			}
		}

		/// <summary>
		///	Sets the copy mode quality.
		/// </summary>
		/// <param name="inVal"> inVal should be on of the CopyQualityTypeEnum parameters.</param>
		public void SetCopyQuality(CopyQualityTypeEnum inVal)
		{
			if(!PhoenixSDK.SetCopyQuality(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCopyQuality returned: false");
			}
		}

		/// <summary>
		/// Gets the photo quality.
		/// </summary>
		/// <param name="outVal">outVal should be one of the PhotoQualityTypeEnum parameters.</param>
		public void GetPhotoQuality(out PhotoQualityTypeEnum outVal)
		{
			if(!PhoenixSDK.GetPhotoQuality(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetPhotoQuality returned: false");
			}
		}

		/// <summary>
		/// Sets the photo quality.
		/// </summary>
		/// <param name="inVal">Should be one of the PhotoQualityTypeEnum parameters.</param>
		public void SetPhotoQuality(PhotoQualityTypeEnum inVal)
		{
			if(!PhoenixSDK.SetPhotoQuality(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetPhotoQuality returned: false");
			}
		}

		/// <summary>
		/// Gets the reproduction method (A.K.A. Quality in Photo Mode).
		/// </summary>
		/// <param name="outVal">outVal must be one of the PhotoRenderingTypeEnum parameters.</param>
		public void GetPhotoRendering(out PhotoRenderingTypeEnum outVal)
		{
			if(!PhoenixSDK.GetPhotoRendering(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetPhotoRendering returned: false");
			}
		}

		/// <summary>
		/// Sets the reproduction method (A.K.A Quality in Photo Mode).
		/// </summary>
		/// <param name="inVal">Should be one of the PhotoRenderingTypeEnum parameters.</param>
		public void SetPhotoRendering(PhotoRenderingTypeEnum inVal)
		{
			if(!PhoenixSDK.SetPhotoRendering(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetPhotoRendering returned: false");
			}
		}

		/// <summary>
		/// Gets the photo layout.
		/// </summary>
		/// <param name="outVal">outVal should be one of the LayoutTypeEnum parameters.</param>
		public void GetPhotoLayout(out LayoutTypeEnum outVal)
		{
			if(!PhoenixSDK.GetPhotoLayout(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetPhotoLayout returned: false");
			}
		}

		/// <summary>
		/// Sets the photo layout.
		/// </summary>
		/// <param name="inVal">Should be one of the LayoutTypeEnum parameters.</param>
		public void SetPhotoLayout(LayoutTypeEnum inVal)
		{
			if(!PhoenixSDK.SetPhotoLayout(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetPhotoLayout returned: false");
			}
		}

		/// <summary>
		/// Gets the photo mode.
		/// </summary>
		/// <param name="outVal">outVal will be one of PhotoModeTypeEnum. </param>
		public void GetPhotoMode(out PhotoModeTypeEnum outVal)
		{
			if(!PhoenixSDK.GetPhotoMode(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetPhotoMode returned: false");
			}
		}

		/// <summary>
		/// Sets the photo mode.
		/// </summary>
		/// <param name="inVal">Should be one of PhotoModeTypeEnum</param>
		public void SetPhotoMode(PhotoModeTypeEnum inVal)
		{
			if(!PhoenixSDK.SetPhotoMode(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetPhotoMode returned: false");
			}
		}

		/// <summary>
		/// Gets the number of copies.
		/// </summary>
		/// <param name="outVal">A range of 1 - 99.</param>
		public void GetPhotoCopies(out byte outVal)
		{
			if(!PhoenixSDK.GetPhotoCopies(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetPhotoCopies returned: false");
			}
		}

		/// <summary>
		/// Sets the number of copies.
		/// </summary>
		/// <param name="inVal">A range of 1 - 99.</param>
		public void SetPhotoCopies(byte inVal)
		{
			if(!PhoenixSDK.SetPhotoCopies(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetPhotoCopies returned: false");
			}
		}

		/// <summary>
		/// Gets how image files are sorted on an input device (memory card, for example).
		/// </summary>
		/// <param name="outVal">outVal will be one of ViewFilesByTypeEnum.</param>
		public void GetViewFilesBy(out ViewFilesByTypeEnum outVal)
		{
			if(!PhoenixSDK.GetViewFilesBy(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetViewFilesBy returned: false");
			}
		}

		/// <summary>
		/// Sets how image files are sorted on an input device (memory card, for example).
		/// </summary>
		/// <param name="inVal">Should be one of ViewFilesByTypeEnum.</param>
		public void SetViewFilesBy(ViewFilesByTypeEnum inVal)
		{
			if(!PhoenixSDK.SetViewFilesBy(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetViewFilesBy returned: false");
			}
		}

		/// <summary>
		/// Gets thefax sender's name.
		/// </summary>
		/// <param name="outVal">outVal should be a case-sensitive, alphanumeric string with a maximum length of 39 characters.</param>
		public void GetFaxSendersName(out string outVal)
		{
			// 39 characters plus the null terminator.
			StringBuilder sendersName = new StringBuilder(39 + 1);
			if(!PhoenixSDK.GetFaxSendersName(sendersName, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxSendersName returned: false");
			}
			outVal = sendersName.ToString();
		}

		/// <summary>
		/// Sets thefax sender's name.
		/// </summary>
		/// <param name="inVal">Should be a case-sensitive, alphanumeric string with a maximum length of 39 characters.</param>
		public void SetFaxSendersName(string inVal)
		{
			// Names over 39 characters are cut without warning so they fit the SDK field. A null
			// argument throws here before the SDK is called.
			if(inVal.Length > 39)
			{
				inVal = inVal.Substring(0, 39);
			}
			if(!PhoenixSDK.SetFaxSendersName(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxSendersName returned: false");
			}
		}

		/// <summary>
		/// Obtains the fax phone number.
		/// </summary>
		/// <param name="outVal">Phone number can be up to 49 characters in length.</param>
		public void GetFaxPhoneNum(out string outVal)
		{
			// 49 digits plus the null terminator.
			StringBuilder faxPhoneNum = new StringBuilder(1 + 49);
			if(!PhoenixSDK.GetFaxPhoneNum(faxPhoneNum, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxPhoneNum returned: false");
			}
			outVal = faxPhoneNum.ToString();
		}

		/// <summary>
		/// Sets the fax phone number.
		/// </summary>
		/// <param name="inVal"> Maximum length of phone number is 49 characters.</param>
		public void SetFaxPhoneNum(string inVal)
		{
			// Longer numbers are cut to 49 characters without warning.
			if(inVal.Length > 49)
			{
				inVal = inVal.Substring(0, 49);
			}
			if(!PhoenixSDK.SetFaxPhoneNum(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxPhoneNum returned: false");
			}
		}

		/// <summary>
		/// Gets the fax number.
		/// </summary>
		/// <param name="outVal">The fax number, up to 49 characters.</param>
		public void GetFaxNum(out string outVal)
		{
			// 49 characters plus the null terminator.
			StringBuilder faxNumber = new StringBuilder(1 + 49);
			if(!PhoenixSDK.GetFaxNum(faxNumber, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxNum returned: false");
			}
			outVal = faxNumber.ToString();
		}

		/// <summary>
		/// Sets the fax number.
		/// </summary>
		/// <param name="inVal">The fax number, up to 49 characters.</param>
		public void SetFaxNum(string inVal)
		{
			// Longer numbers are cut to 49 characters without warning.
			if(inVal.Length > 49)
			{
				inVal = inVal.Substring(0, 49);
			}
			if(!PhoenixSDK.SetFaxNum(inVal, TimeOut))
			{
				// The message text names SetFaxeNum.
				throw new Exception("PhoenixSDK.SetFaxeNum returned: false");
			}
		}

		/// <summary>
		/// Gets whether the fax confirmation page has the date and time at the top.
		/// </summary>
		/// <param name="outFlag">A true means date and time are included in the fax confirmation page.</param>
		public void GetFaxPrintDate(out bool outFlag)
		{
			if(!PhoenixSDK.GetFaxPrintDate(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxPrintDate returned: false");
			}
		}

		/// <summary>
		/// Sets whether to include date and time on a fax confirmation.
		/// </summary>
		/// <param name="inFlag">Use a value of true if you want the fax confirmation page to print the date and time the fax was received.</param>
		public void SetFaxPrintDate(bool inFlag)
		{
			if(!PhoenixSDK.SetFaxPrintDate(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxPrintDate returned: false");
			}
		}

		/// <summary>
		/// Gets thefax printing type.
		/// </summary>
		/// <param name="outVal">outFlag must be one of FaxModeTypeEnum.</param>
		public void GetFaxMode(out FaxModeTypeEnum outVal)
		{
			if(!PhoenixSDK.GetFaxMode(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxMode returned: false");
			}
		}

		/// <summary>
		/// Sets thefax printing type.
		/// </summary>
		/// <param name="inVal">outFlag must be one of FaxModeTypeEnum.</param>
		public void SetFaxMode(FaxModeTypeEnum inVal)
		{
			if(!PhoenixSDK.SetFaxMode(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxMode returned: false");
			}
		}

		/// <summary>
		/// Gets whether the error correction mode.
		///	Error correction mode specifies that the fax device attempts to correct communication errors which may occur during a fax transfer. These errors can occur when the quality of the fax signal is low, due to... 
		/// </summary>
		/// <param name="outFlag">The return value is either true or false.</param>
		public void GetFaxErrorCorrection(out bool outFlag)
		{
			if(!PhoenixSDK.GetFaxErrorCorrection(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxErrorCorrection returned: false");
			}
		}

		/// <summary>
		/// Sets the error correction mode.
		/// Error correction mode specifies that the fax device attempts to correct communication errors which may occur during a fax transfer. These errors can occur when the quality of the fax signal is low, due to... 
		/// </summary>
		/// <param name="inFlag">True or false.</param>
		public void SetFaxErrorCorrection(bool inFlag)
		{
			if(!PhoenixSDK.SetFaxErrorCorrection(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxErrorCorrection returned: false");
			}
		}

		/// <summary>
		/// Gets whether backup is supported.
		/// If supported, working status may be received in the Start method.
		/// </summary>
		/// <param name="outFlag">True if working status may be received else false.</param>
		public void GetFaxBackup(out bool outFlag)
		{
			if(!PhoenixSDK.GetFaxBackup(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxBackup returned: false");
			}
		}

		/// <summary>
		/// Sets whether backup is supported.
		/// If supported, working status may be received in the Start method.
		/// </summary>
		/// <param name="inFlag">True if you want the printer to activate the "backup printing" feature.</param>
		public void SetFaxBackup(bool inFlag)
		{
			if(!PhoenixSDK.SetFaxBackup(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxBackup returned: false");
			}
		}

		/// <summary>
		/// Gets whether you wish to send a fax in the Scale to Fit mode. 
		/// In Scale to Fit mode the image is scaled down to fit within the width of the sending devices scanner.
		/// </summary>
		/// <param name="outFlag">True if Scale to Fit is allowed.</param>
		public void GetFaxScaleToFit(out bool outFlag)
		{
			if(!PhoenixSDK.GetFaxScaleToFit(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxScaleToFit returned: false");
			}
		}

		/// <summary>
		/// Sets whether you wish to send a fax in the Scale to Fit mode.
		/// In Scale to Fit mode the image is scaled down to fit within the width of the sending devices scanner.
		/// </summary>
		/// <param name="inFlag">True if Scale to Fit is allowed.</param>
		public void SetFaxScaleToFit(bool inFlag)
		{
			if(!PhoenixSDK.SetFaxScaleToFit(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxScaleToFit returned: false");
			}
		}

		/// <summary>
		/// Gets the transfer speed for transmitting a fax.
		/// </summary>
		/// <param name="outVal">outVal should be one of FaxSpeedTypeEnum.</param>
		public void GetFaxTransferSpeed(out FaxSpeedTypeEnum outVal)
		{
			if(!PhoenixSDK.GetFaxTransferSpeed(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxTransferSpeed returned: false");
			}
		}

		/// <summary>
		/// Sets the transfer speed for transmitting a fax.
		/// </summary>
		/// <param name="inVal">outVal should be one of FaxSpeedTypeEnum .</param>
		public void SetFaxTransferSpeed(FaxSpeedTypeEnum inVal)
		{
			if(!PhoenixSDK.SetFaxTransferSpeed(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxTransferSpeed returned: false");
			}
		}

		/// <summary>
		/// Gets the fax dialing mode.
		/// Dialing mode specifies whether the device dials using tone dialing or pulse dialing.
		/// </summary>
		/// <param name="outVal">outVal should be one of FaxDialingTypeEnum.</param>
		public void GetFaxDialing(out FaxDialingTypeEnum outVal)
		{
			if(!PhoenixSDK.GetFaxDialing(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxDialing returned: false");
			}
		}

		/// <summary>
		/// Sets the fax dialing mode.
		/// Dialing mode specifies whether the device dials using tone dialing or pulse dialing.
		/// </summary>
		/// <param name="inVal">Should be one of the FaxDialingTypeEnum parameters.</param>
		public void SetFaxDialing(FaxDialingTypeEnum inVal)
		{
			if(!PhoenixSDK.SetFaxDialing(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxDialing returned: false");
			}
		}

		/// <summary>
		/// Gets the rendering method for copying.
		/// </summary>
		/// <param name="outVal">outVal should be one of the CopyRenderingTypeEnum parameters.</param>
		public void GetCopyRendering(out CopyRenderingTypeEnum outVal)
		{
			if(!PhoenixSDK.GetCopyRendering(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCopyRendering returned: false");
			}
		}

		/// <summary>
		/// Sets the rendering method for copying.
		/// </summary>
		/// <param name="inVal">Should be one of the CopyRenderingTypeEnum parameters.</param>
		public void SetCopyRendering(CopyRenderingTypeEnum inVal)
		{
			if(!PhoenixSDK.SetCopyRendering(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCopyRendering returned: false");
			}
		}

		/// <summary>
		/// Gets whether the date-on-prints feature is enabled.
		/// </summary>
		/// <param name="outFlag">If the flag is set to true, date-on-print prints the date and time the photo was taken  on each print.</param>
		public void GetDateOnPrints(out bool outFlag)
		{
			if(!PhoenixSDK.GetDateOnPrints(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetDateOnPrints returned: false");
			}
		}

		/// <summary>
		/// Sets whether to enable the date-on-photos feature. If the flag is set to true, date-on-print prints the date and time the photo was taken  on each print.
		/// </summary>
		/// <param name="inFlag">If set to true, use the date-on-prints feature.</param>
		public void SetDateOnPrints(bool inFlag)
		{
			if(!PhoenixSDK.SetDateOnPrints(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetDateOnPrints returned: false");
			}
		}

		/// <summary>
		/// Restores a printer's factory default values.
		/// </summary>
		/// <param name="inVal">Should be one of the RestoreDefaultsTypeEnum parameters.</param>
		public void RestoreDefaults(RestoreDefaultsTypeEnum inVal)
		{
			if(!PhoenixSDK.RestoreDefaults(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.RestoreDefaults returned: false");
			}
		}

		/// <summary>
		/// Get the result of an ExtensionFunctiion call.
		/// </summary>
		public void GetLastBadResponse(out string out_szResp)
		{
			// The capacity passed to the SDK matches the StringBuilder capacity, 1024 characters.
			// The call's return value is ignored, so an empty string can mean either no response
			// or a failed call.
			StringBuilder szResp = new StringBuilder(1024);
			PhoenixSDK.GetLastBadResponse(szResp, 1024);
			out_szResp = szResp.ToString();
		}

		/// <summary>
		/// The GetServiceNumber method retrieves the printer's 8-digit service number.
		/// The printer date formatted as YYWW_YYXX, where:
		/// - YY = year of manufacture
		/// - WW = week of manufacture
		/// - YYXX = last year and week numbers the consumable were updated at the Service Depot
		/// </summary>
		/// <param name="outVal">out_stpSerialNumber receives a 8-character, null-terminated string.</param>
		public void GetServiceNumber(out string outVal)
		{
			// Capacity 8 for the 8-character service number.
			StringBuilder serviceNum = new StringBuilder(8);
			if(!PhoenixSDK.GetServiceNumber(serviceNum, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetServiceNumber returned: false");
			}
			outVal = serviceNum.ToString();
	    }

		/// <summary>
		/// The GetKPID method extracts the printer's KPID from the BRADERIA5000SDK.dll.
		/// </summary>
	    public void GetKPID(out string outVal)
	    {
			// Capacity 22 is the size of the buffer handed to the SDK for the KPID text.
			StringBuilder kopID = new StringBuilder(22);
			if(!PhoenixSDK.GetKPID(kopID, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetKPID returned: false");
			}
			outVal = kopID.ToString();
	    }

		/// <summary>
		/// The GetRevNumber method returns the firmware servor's 'rev number'. The version number is 4 characters long.
		/// </summary>
		public void GetRevNumber(out string outVal)
		{
			// 4 characters plus the null terminator.
			StringBuilder revNum = new StringBuilder(1 + 4);
			if(!PhoenixSDK.GetRevNumber(revNum, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetRevNumber returned: false");
			}
			outVal = revNum.ToString();
		}

		/// <summary>
		/// The GetWirelessSecurityDefaultKey method returns which key number should be used as the default send key.
		/// </summary>
		/// <param name="outVal">Outval is a number from 0-3.</param>
		public void GetWirelessSecurityDefaultKey(out byte outVal)
		{
			if(!PhoenixSDK.GetWirelessSecurityDefaultKey(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessSecurityDefaultKey returned: false");
			}
		}

		/// <summary>
		/// The SetWirelessSecurityDefaultKey method sets which key number should be used as the default send key.
		/// </summary>
		/// <param name="inVal">inVal is a number from 0-3.</param>
		public void SetWirelessSecurityDefaultKey(byte inVal)
		{
			if(!PhoenixSDK.SetWirelessSecurityDefaultKey(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessSecurityDefaultKey returned: false");
			}
		}

		/// <summary>
		/// The GetWirelessSecurityPassPhrase method returns the WPA passphrase for the wireless security key.
		/// </summary>
		/// <param name="outVal">outVal is a string of characters 8 characters long (0 long means passphrase unused) to 63 characters.</param>
		public void GetWirelessSecurityPassPhrase(out string outVal)
		{
			// 63 characters plus the null terminator.
			StringBuilder passphrase = new StringBuilder(1 + 63);
			if(!PhoenixSDK.GetWirelessSecurityPassPhrase(passphrase, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessSecurityPassPhrase returned: false");
			}
			outVal = passphrase.ToString();
		}

		/// <summary>
		/// The SetWirelessSecurityPassPhrase method sets the WPA passphrase for the wireless security key.
		/// </summary>
		/// <param name="inVal"> inVal is a string of characters 8 characters long (0 long means passphrase unused) to 63 characters long.</param>
		public void SetWirelessSecurityPassPhrase(string inVal)
		{
			// Passphrases over 63 characters are cut to 63 without warning. Passphrases shorter
			// than 8 characters are passed through unchanged, with no check here.
			if(inVal.Length > 63)
			{
				inVal = inVal.Substring(0, 63);
			}
			if(!PhoenixSDK.SetWirelessSecurityPassPhrase(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetWirelessSecurityPassPhrase returned: false");
			}
		}

		/// <summary>
		/// The GetAutoIPDefaultGateway method returns the default gateway of AutoIP.
		/// </summary>
		/// <param name="outVal">A uint4 value in the order currently specified by the user.</param>
		public void GetAutoIPDefaultGateway(out object outVal)
		{
			if(!PhoenixSDK.GetAutoIPDefaultGateway(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetAutoIPDefaultGateway returned: false");
			}
		}

		/// <summary>
		/// The SetAutoIPDefaultGateway method sets the default gateway of AutoIP.
		/// </summary>
		/// <param name="inVal">A uint4 value in the order currently specified by the user.</param>
		public void SetAutoIPDefaultGateway(object inVal)
		{
			if(!PhoenixSDK.SetAutoIPDefaultGateway(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetAutoIPDefaultGateway returned: false");
			}
		}

		/// <summary>
		/// The GetAutoIPAddressRangeEnd method gets the end of the IP address range used by AutoIP.
		/// </summary>
		/// <param name="outVal">A uint4 value in the order currently specified by the user.</param>
		public void GetAutoIPAddressRangeEnd(out object outVal)
		{
			if(!PhoenixSDK.GetAutoIPAddressRangeEnd(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetAutoIPAddressRangeEnd returned: false");
			}
		}

		/// <summary>
		/// The SetAutoIPAddressRangeEnd method sets the end of the IP address range used by AutoIP.
		/// </summary>
		/// <param name="inVal">A uint4 value in the order currently specified by the user.</param>
		public void SetAutoIPAddressRangeEnd(object inVal)
		{
			if(!PhoenixSDK.SetAutoIPAddressRangeEnd(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetAutoIPAddressRangeEnd returned: false");
			}
		}

		/// <summary>
		/// The ShowAboutBox method shows the About dialog box.
		/// </summary>
		public void ShowAboutBox()
		{
			if(!PhoenixSDK.ShowAboutBox())
			{
				throw new Exception("PhoenixSDK.ShowAboutBox returned: false");
			}
		}

		/// <summary>
		/// Sets retry attempt if the attempt is not answered in IP faxing.
		/// </summary>
		/// <param name="inFlag">A value of true will result in a retry attempt if the attempt is not answered, otherwise a value of false is needed.</param>
		public void SetFaxNoAnswerRedial(bool inFlag)
		{
			if(!PhoenixSDK.SetFaxNoAnswerRedial(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFaxNoAnswerRedial returned: false");
			}
		}

		/// <summary>
		/// Gets the setting of retry attempt if the attempt is not answered in IP faxing.
		/// </summary>
		/// <param name="outFlag">True if allow retry attempt in IP faxing.</param>
		public void GetFaxNoAnswerRedial(out bool outFlag)
		{
			if(!PhoenixSDK.GetFaxNoAnswerRedial(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFaxNoAnswerRedial returned: false");
			}
		}

		/// <summary>
		/// Gets the flag of whether a print server wants to network card reset.
		/// </summary>
		/// <param name="outFlag">True if must reset the network card.</param>
		public void GetNetworkReset(out bool outFlag)
		{
			if(!PhoenixSDK.GetNetworkReset(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetNetworkReset returned: false");
			}
		}

		/// <summary>
		/// Gets the layout mode used for copying.
		/// </summary>
		/// <param name="outVal">Should be one of the LayoutTypeEnum parameters.</param>
		public void GetCopySizeLayout(out LayoutTypeEnum outVal)
		{
			if(!PhoenixSDK.GetCopySizeLayout(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCopySizeLayout returned: false");
			}
		}

		/// <summary>
		/// Sets the copy size (method) layout.
		/// </summary>
		/// <param name="inVal">Should be one of the LayoutTypeEnum parameters.</param>
		public void SetCopySizeLayout(LayoutTypeEnum inVal)
		{
			if(!PhoenixSDK.SetCopySizeLayout(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCopySizeLayout returned: false");
			}
		}

		/// <summary>
		/// Sets whether to use a preview image before copying from theoutput device (camera).
		/// </summary>
		/// <param name="inFlag"> if TRUE  ,allows previewing the captured image before printing it. If  FALSE  (the default), the image is NOT previewed prior to printing.</param>
		public void SetCopyPreview(bool inFlag)
		{
			if(!PhoenixSDK.SetCopyPreview(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCopyPreview returned: false");
			}
		}

		/// <summary>
		/// Gets whether to use a preview image before copying from the input device (camera, memory card, for example).
		/// </summary>
		/// <param name="outFlag">if TRUE  ,allows previewing the captured image before printing it. If  FALSE  (the default), the image is NOT previewed prior to printing.</param>
		public void GetCopyPreview(out bool outFlag)
		{
			if(!PhoenixSDK.GetCopyPreview(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCopyPreview returned: false");
			}
		}

		/// <summary>
		/// Sets the number of copies to print on the input device (camera , memory card, for example.)
		/// </summary>
		/// <param name="inVal">A value of 1-99.</param>
		public void SetCopyQuantity(byte inVal)
		{
			if(!PhoenixSDK.SetCopyQuantity(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCopyQuantity returned: false");
			}
		}

		/// <summary>
		/// Gets the number of copies to be printed.
		/// </summary>
		/// <param name="outVal">outVal will be a range of 1-99.</param>
		public void GetCopyQuantity(out byte outVal)
		{
			if(!PhoenixSDK.GetCopyQuantity(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCopyQuantity returned: false");
			}
		}

		/// <summary>
		/// Sets the copy brightness.
		/// </summary>
		/// <param name="inVal">Should be one of the CopyBrightTypeEnum parameters.</param>
		public void SetCopyBrightness(sbyte inVal)
		{
			if(!PhoenixSDK.SetCopyBrightness(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCopyBrightness returned: false");
			}
		}

		/// <summary>
		/// Gets the copy brightness.
		/// </summary>
		/// <param name="outVal">outVal will be one of the CopyBrightTypeEnum parameters.</param>
		public void GetCopyBrightness(out sbyte outVal)
		{
			if(!PhoenixSDK.GetCopyBrightness(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCopyBrightness returned: false");
			}
		}

		/// <summary>
		/// Selects whether to copy onto photo paper or paper.
		/// </summary>
		/// <param name="inVal">Should be either CopyOutputTypeEnum.Photo or CopyOutputTypeEnum.Print .</param>
		public void SetCopyOutput(CopyOutputTypeEnum inVal)
		{
			if(!PhoenixSDK.SetCopyOutput(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCopyOutput returned: false");
			}
		}

		/// <summary>
		/// Gets whether to copy onto photo paper or paper.
		/// </summary>
		/// <param name="outVal">outVal will be either CopyOutputTypeEnum.Photo or CopyOutputTypeEnum.Print .</param>
		public void GetCopyOutput(out CopyOutputTypeEnum outVal)
		{
			if(!PhoenixSDK.GetCopyOutput(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCopyOutput returned: false");
			}
		}

		/// <summary>
		/// Sets the the ratio used in the 1:1 layout method.
		/// </summary>
		/// <param name="inVal">Using an inVal  of 100 would scale an original 1:1. However, inVal is n so the image size is n% of original size. The valid range for inVal is 30-300.</param>
		public void SetCopySizeScale(ushort inVal)
		{
			if(!PhoenixSDK.SetCopySizeScale(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetCopySizeScale returned: false");
			}
		}

		/// <summary>
		/// Gets the ratio used in the 1:1 layout method.
		/// </summary>
		/// <param name="outVal">The valid range of outVal is 30-300.</param>
		public void GetCopySizeScale(out ushort outVal)
		{
			if(!PhoenixSDK.GetCopySizeScale(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCopySizeScale returned: false");
			}
		}

		/// <summary>
		/// Gets the type of media.
		/// </summary>
		/// <param name="outVal">outVal must be one of ScanWhatTypeEnum.</param>
		public void GetScanWhat(out ScanWhatTypeEnum outVal)
		{
			if(!PhoenixSDK.GetScanWhat(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetScanWhat returned: false");
			}
		}

		/// <summary>
		/// Sets the kind of file to scan.
		/// </summary>
		/// <param name="inVal"> inVal should be one of ScanWhatTypeEnum.</param>
		public void SetScanWhat(ScanWhatTypeEnum inVal)
		{
			if(!PhoenixSDK.SetScanWhat(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetScanWhat returned: false");
			}
		}

		/// <summary>
		/// Gets where to send the scanned file. 
		/// </summary>
		/// <param name="outVal">outVal will be one of ScanToTypeEnum.</param>
		public void GetScanTo(out ScanToTypeEnum outVal)
		{
			if(!PhoenixSDK.GetScanTo(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetScanTo returned: false");
			}
		}

		/// <summary>
		/// Sets where to send the scanned file.
		/// </summary>
		/// <param name="inVal">inVal should be one of ScanToTypeEnum.</param>
		public void SetScanTo(ScanToTypeEnum inVal)
		{
			if(!PhoenixSDK.SetScanTo(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetScanTo returned: false");
			}
		}

		/// <summary>
		/// Sets whether to show a preview of the scanned image.
		/// </summary>
		/// <param name="inFlag">Use 'true' for show preview.</param>
		public void SetScanPreview(bool inFlag)
		{
			if(!PhoenixSDK.SetScanPreview(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetScanPreview returned: false");
			}
		}

		/// <summary>
		/// Gets whether to show a preview of the scanned image.
		/// </summary>
		/// <param name="outFlag">Returned value is true or false.</param>
		public void GetScanPreview(out bool outFlag)
		{
			if(!PhoenixSDK.GetScanPreview(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetScanPreview returned: false");
			}
		}

		/// <summary>
		/// Gets the friendlyname to be set to the printer.
		/// </summary>
		/// <param name="outVal">The maximum length is 63 characters.</param>
		public void GetFriendlyName(out string outVal)
		{
			// 63 characters plus the null terminator.
			StringBuilder friendlyName = new StringBuilder(1 + 63);
			if(!PhoenixSDK.GetFriendlyName(friendlyName, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFriendlyName returned: false");
			}
			outVal = friendlyName.ToString();
		}

		/// <summary>
		/// Sets the friendlyname to be set to the printer. 
		/// </summary>
		/// <param name="inVal"> Maximum length is 63 characters.</param>
		public void SetFriendlyName(string inVal)
		{
			// Longer names are cut to 63 characters without warning.
			if(inVal.Length > 63)
			{
				inVal = inVal.Substring(0, 63);
			}
			if(!PhoenixSDK.SetFriendlyName(inVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetFriendlyName returned: false");
			}
		}

		/// <summary>
		/// Gets whether to automatically start print a DPOF job when a memory card is inserted. A value of TRUE means that the printer will automatically start print a DPOF  job when a memory card having a DPOF file with it is inserted into the printer.
		/// </summary>
		/// <param name="outFlag">The returned value is either true or false.</param>
		public void GetEnableAutomaticDpof(out bool outFlag)
		{
			if(!PhoenixSDK.GetEnableAutomaticDpof(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetEnableAutomaticDpof returned: false");
			}
		}

		/// <summary>
		/// Sets whether to automatically start print a DPOF job when a memory card is inserted. A value of TRUE means that the printer will automatically start print a DPOF  job when a memory card having a DPOF file with it is inserted into the printer.
		/// </summary>
		/// <param name="inFlag">True if print DPOF automaticlly.</param>
		public void SetEnableAutomaticDpof(bool inFlag)
		{
			if(!PhoenixSDK.SetEnableAutomaticDpof(inFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.SetEnableAutomaticDpof returned: false");
			}
		}

		/// <summary>
		/// Gets SDK version.
		/// </summary>
		/// <returns>SDK version information.</returns>
		public uint GetSDKVersion()
		{
			// The raw version number is returned as is, with no success check.
			return PhoenixSDK.GetSDKVersion();
		}

		/// <summary>
		/// Gets link state between host and a device (tethered or wireless).
		/// </summary>
		/// <param name="outVal">outVal must be one of LinkStateTypeEnum.</param>
		public void GetImageDeviceLinkState(out LinkStateTypeEnum outVal)
		{
			if(!PhoenixSDK.GetImageDeviceLinkState(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetImageDeviceLinkState returned: false");
			}
		}

		/// <summary>
		/// Sets camera (still image) mode.
		/// </summary>
		/// <param name="inVal">inVal should be one of CameraModeTypeEnum.</param>
		public void SetCameraMode(CameraModeTypeEnum inVal)
		{
			// This method takes the SDK lock itself through SDKLockGard and releases it when the
			// using block ends. It must not be called while the caller already holds Lock.
			using(SDKLockGard gard = new SDKLockGard(true, Phoenix.Default))
			{
				bool locked = gard.Locked;
				
				// If the guard could not lock, the method returns without changing the mode and
				// without throwing.
				if(locked)
				{
					if(!PhoenixSDK.SetCameraMode(inVal, TimeOut))
					{
						throw new Exception("PhoenixSDK.SetCameraMode returned: false");
					}
				}
			}
		}

		/// <summary>
		/// Shows the Maintenance dialog box.
		/// </summary>
		public void ShowMaintenance()
		{
			if(!PhoenixSDK.ShowMaintenance())
			{
				throw new Exception("PhoenixSDK.ShowMaintenance returned: false");
			}
		}

		/// <summary>
		/// Adds a network printer by address and port number. If ioPortName field is empty after a failed call, the function will invoke WMI to add the printer...if WMI fails, an exception will be thrown.
		/// </summary>
		/// <param name="inAddress">The IP address of the printer.</param>
		/// <param name="inPortNum">TCP/IP port number.</param>
		/// <param name="ioPortName"> Recommended port name format is IP_"printer address".</param>
		/// <param name="assignedPortName">Output port name assigned by OS.</param>
		public void AddNetPort(string inAddress, uint inPortNum, string ioPortName, out string assignedPortName)
		{
			// The port name is cut to 63 characters so that it and its terminator fit the
			// 64-character buffer passed to the SDK.
			if(ioPortName.Length > 63)
			{
				ioPortName = ioPortName.Substring(0, 63);
			}
			// The buffer starts with the requested name and is also where the SDK writes back the
			// name it actually assigned.
			StringBuilder name = new StringBuilder(ioPortName, 1 + 63);

			// This call does not take a timeout and is not guarded by Lock.
			bool result = PhoenixSDK.AddNetPort(inAddress, inPortNum, name);
			if(result == true)
			{
				assignedPortName = name.ToString();
				return;
			}
			else
			{
				// The last Win32 error is read at once, before logging can overwrite it. The
				// failure is logged at Info level because the WMI path below is still tried.
				int code = Marshal.GetLastWin32Error();
				LoggerManager.Default.WriteLog("AddNetPort failed with win32 Error: " + code, LogType.Info, LogCategory.Default, typeof(Phoenix));
			}

			// Fall back to creating the port through WMI.
			AddNetPortByWMI(inAddress, inPortNum, out assignedPortName);
			// AddNetPortByWMI reports failure by returning an empty name rather than throwing, so
			// an empty name here means both methods failed.
			if(string.IsNullOrEmpty(assignedPortName))
			{
				throw new Exception("PhoenixSDK.AddNetPort failed finally after trying with WMI");
			}
		}

		/// <summary>
		/// Adds a TCP/IP network port through WMI.
		/// </summary>
		/// <param name="inAddress">The IP address of the printer.</param>
		/// <param name="inPortNum">TCP/IP port number.</param>
		/// <param name="assignedPortName">Output port name assigned by OS.</param>
		private void AddNetPortByWMI(string inAddress, uint inPortNum, out string assignedPortName)
		{
			try
			{
				//Create a new port by WMI
				System.Management.ConnectionOptions connOptions = new System.Management.ConnectionOptions();
				// Privileges are enabled on the connection options and again on the scope's own
				// options, so the scope runs with these settings whichever object it reads them
				// from.
				connOptions.EnablePrivileges = true;
				connOptions.Impersonation = System.Management.ImpersonationLevel.Impersonate;
				System.Management.ManagementPath path = new System.Management.ManagementPath("Win32_TCPIPPrinterPort");
				// This is the local machine's root\cimv2 namespace, where Win32_TCPIPPrinterPort
				// lives.
				System.Management.ManagementScope scope = new System.Management.ManagementScope(@"\\.\root\cimv2", connOptions);
				scope.Options.EnablePrivileges = true;
				scope.Options.Impersonation = System.Management.ImpersonationLevel.Impersonate;
				System.Management.ManagementClass printerPort = new System.Management.ManagementClass(scope, path, null);

				System.Management.ManagementObject newPort = printerPort.CreateInstance();
				// The port is named after the host address, so a second call for the same address
				// updates that port instead of creating another.
				newPort.SetPropertyValue("Name", inAddress);
				// Protocol 1 selects raw printing on Win32_TCPIPPrinterPort, as the inline note
				// says. The LPR value is never used here.
				newPort.SetPropertyValue("Protocol", 1); //Let's use raw protocol instead of LPR protocol always!
				newPort.SetPropertyValue("HostAddress", inAddress);
				newPort.SetPropertyValue("PortNumber", inPortNum);
				// SNMP is turned off, so the spooler does not query the device's status over SNMP
				// through this port.
				newPort.SetPropertyValue("SNMPEnabled", false);
				System.Management.PutOptions putOptions = new System.Management.PutOptions();
				putOptions.UseAmendedQualifiers = true;
				// UpdateOrCreate lets this call succeed when a port with the same name already
				// exists, instead of failing on a duplicate.
				putOptions.Type = System.Management.PutType.UpdateOrCreate;
				newPort.Put(putOptions);

				// The name is read back from the stored object and returned as the assigned port
				// name.
				assignedPortName = newPort.GetPropertyValue("Name").ToString();
			}
			catch(Exception ex)
			{
				// All WMI errors are swallowed here. The empty name is the failure signal the
				// caller checks.
				assignedPortName = "";
				// Logged at Info level because AddNetPort turns an empty name into the final
				// exception.
				LoggerManager.Default.WriteLog("AddNetPortByWMI failed with error message: " + ex.Message, LogType.Info, LogCategory.Default, typeof(Phoenix));
			}
		}

		/// <summary>
		/// Add printer instances on the local system. Note that It is the caller's responsibility to start the spoolsv.exe service before calling this method.
		/// </summary>
		/// <param name="inPrinterIconName">Name of icon in Printer Folder. Created pri... inPrinterIconName is the new printer icon name. Maximum len... </param>
		/// <param name="inINFFileName">The name of the INF file. </param>
		/// <param name="inModelName">Pointer to a null-terminated string that specifies the name of the driver. This parameter is constructed from manufacturer name and printer model name. </param>
		/// <param name="inPortName">Pointer to a null-terminated string that specifies the name of the printer port. </param>
		/// <param name="in_bSetAsDefaultPrinter"> Specifies if the newly added printer instance will become the default printer or not after the function returns.</param>
		public void AddDriverInstance(string inPrinterIconName, string inINFFileName, string inModelName, string inPortName, bool in_bSetAsDefaultPrinter)
		{
			if(!PhoenixSDK.AddDriverInstance(inPrinterIconName, inINFFileName, inModelName, inPortName, in_bSetAsDefaultPrinter))
			{
				throw new Exception("PhoenixSDK.AddDriverInstance returned: false");
			}
		}

		/// <summary>
		/// Gets the Firmware major or minor version preset as defined by the current firmware plus a string to identify print engine. The string is only valid if we are talking to a devie that has a print engine.
		/// </summary>
		/// <param name="outMajorVerNum">Major version.</param>
		/// <param name="outMinorVerNum">Minor version.</param>
		/// <param name="outVersion">PE version.</param>
		public void GetFWVersion(out uint outMajorVerNum, out uint outMinorVerNum, out string outVersion)
		{
			// Capacity 64 is the most print-engine version text the SDK can write here.
			StringBuilder version = new StringBuilder(64);
			if(!PhoenixSDK.GetFWVersion(out outMajorVerNum, out outMinorVerNum, version, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetFWVersion returned: false");
			}
			// The StringBuilder is created just above, so this null branch never runs and
			// outVersion always comes from the buffer.
			if(version == null)
			{
				outVersion = string.Empty;
			}
			else
			{
				outVersion = version.ToString();
			}
		}

		/// <summary>
		/// Gets whether a printer supports firmware up gradability.
		/// </summary>
		/// <param name="outFlag">True if printer supports firmware up gradability.</param>
		public void GetCapFWUpgrade(out bool outFlag)
		{
			if(!PhoenixSDK.GetCapFWUpgrade(out outFlag, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCapFWUpgrade returned: false");
			}
		}

		/// <summary>
		/// Gets the supported rollback version.
		/// </summary>
		/// <param name="outRBNVerNum"> The returned outRBNVerNum is in a format of major/minor version. </param>
		public void GetCapRBNVer(out uint outRBNVerNum)
		{
			if(!PhoenixSDK.GetCapRBNVer(out outRBNVerNum, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetCapRBNVer returned: false");
			}
		}

		/// <summary>
		/// Upgrades the firmware version of the printer. 
		/// </summary>
		/// <param name="inFirmwareFileName">Specifies the full path to the firmware image file.</param>
		public void UpgradeFW(string inFirmwareFileName)
		{
			if(!PhoenixSDK.UpgradeFW(inFirmwareFileName))
			{
				throw new Exception("PhoenixSDK.UpgradeFW returned: false");
			}
		}

		/// <summary>
		/// Gets the USB vendor and product ID settings.
		/// </summary>
		/// <param name="outVID">USB vendor ID.</param>
		/// <param name="outPID">USB product ID.</param>
		public void GetVendorProductIDs(out uint outVID, out uint outPID)
		{
			if(!PhoenixSDK.GetVendorProductIDs(out outVID, out outPID, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetVendorProductIDs returned: false");
			}
		}

		/// <summary>
		/// For compatibility with v3.1.11 firmware or prior.
		/// </summary>
		public void RefreshFWCapabilities()
		{
			if(!PhoenixSDK.RefreshFWCapabilities(TimeOut))
			{
				throw new Exception("PhoenixSDK.RefreshFWCapabilities returned: false");
			}
		}

		/// <summary>
		/// Gets the state whether a wireless network is associated or errored. 
		/// </summary>
		/// <param name="outVal">outVal should be one of the WirelessStateTypeEnum parameters.</param>
		public void GetWirelessState(ref WirelessStateTypeEnum outVal)
		{
			if(!PhoenixSDK.GetWirelessState(out outVal, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetWirelessState returned: false");
			}
		}

		/// <summary>
		/// Gets printer host names learned through mDNS.
		/// </summary>
		/// <param name="hostList">Array of printer host allocated by user, it can save BRADERIA5000_MAX_MDNS_HOSTNAMES host names.</param>
		public void GetMDNSHostList(out BRADERIA5000HostNameStr[] hostList)
		{
			// The SDK fills a caller-allocated array, so its length must match
			// BRADERIA5000_MAX_MDNS_HOSTNAMES.
			BRADERIA5000HostNameStr[] rawHostList = new BRADERIA5000HostNameStr[PhoenixSDK.BRADERIA5000_MAX_MDNS_HOSTNAMES];
			if(!PhoenixSDK.GetMDNSHostList(rawHostList, TimeOut))
			{
				throw new Exception("PhoenixSDK.GetMDNSHostList returned: false");
			}
			for(int i = 0; i < rawHostList.Length; i++)
			{
				// Only names whose first form feed comes after the first character are trimmed. The
				// first character is dropped, then everything from the next form feed on. For
				// example, "xhost\fextra" becomes "host". Null, empty and form-feed-free names
				// pass through unchanged.
				if(!String.IsNullOrEmpty(rawHostList[i].HostName) && (rawHostList[i].HostName.IndexOf('\f') > 0))
				{
					// After the first Substring, IndexOf finds the form feed that was at index 1
					// or later in the raw string. That form feed is now at index 0 or later, so
					// the second Substring never gets a negative length.
					rawHostList[i].HostName = rawHostList[i].HostName.Substring(1);
					rawHostList[i].HostName = rawHostList[i].HostName.Substring(0, rawHostList[i].HostName.IndexOf('\f'));
				}
			}
			// The caller receives a copy of the full fixed-size array, including unused empty
			// entries. Callers must skip blank host names themselves.
			hostList = new BRADERIA5000HostNameStr[PhoenixSDK.BRADERIA5000_MAX_MDNS_HOSTNAMES];
			rawHostList.CopyTo(hostList, 0);
		}

		/// <summary>
		/// Excutes a ping command to specified IP address.
		/// </summary>
		/// <param name="ipAddrType">IP address which use Ping command will be send to.</param>
		/// <param name="numOfPing">How many times to send ping request).</param>
		public void SetPing(BRADERIA5000IPAddrType ipAddrType, uint numOfPing)
		{
			// Like SetCameraMode, this takes and releases the SDK lock itself.
			using(SDKLockGard gard = new SDKLockGard(true, Phoenix.Default))
			{
				bool locked = gard.Locked;

				// If the guard could not lock, no ping is sent and no error is raised.
				if(locked)
				{
					// PingTimeOut is passed on with each ping request, and TimeOut limits the SDK
					// call as a whole.
					if(!PhoenixSDK.SetPing(ipAddrType, (int)numOfPing, PingTimeOut, TimeOut))
					{
						throw new Exception("PhoenixSDK.SetPing returned: false");
					}
				}
			}
		}

		/// <summary>
		/// Gets how many ping requests were sent in the last ping operation.
		/// </summary>
		/// <param name="pingNumber">How many ping requests were sent in the last ping operation.</param>
		public void GetNumOfPingExecuted(out uint pingNumber)
		{
			int rawPingNumber;
			bool ret = PhoenixSDK.GetNumOfPingExecuted(out rawPingNumber, TimeOut);
			// The count is assigned before the failure check, so the out value is set even when
			// the method throws.
			pingNumber = (uint)rawPingNumber;
			if(!ret)
			{
				throw new Exception("PhoenixSDK.GetNumOfPingExecuted returned: false");
			}
		}

		/// <summary>
		/// Get how many ping replies were received in the last ping operation.
		/// </summary>
		/// <param name="successNumber">How many ping replies were received in the last ping operation.</param>
		public void GetNumOfPingSuccess(out uint successNumber)
		{
			int rawSuccessNumber;
			bool ret = PhoenixSDK.GetNumOfPingSuccess(out rawSuccessNumber, TimeOut);
			// The count is assigned before the failure check, so the out value is set even when
			// the method throws.
			successNumber = (uint)rawSuccessNumber;
			if(!ret)
			{
				throw new Exception("PhoenixSDK.GetNumOfPingSuccess returned: false");
			}
		}

		/// <summary>
		/// Gets result of initialization whether GCP has been configured.
		/// </summary>
		/// <param name="outFlag">True: GCP configured Flase: GCP not configured or Cloud certificates not available.</param>
		public void GetGCPConfigured(out bool outFlag)
		{
			// Always throws, so callers must not call this method on this class.
			throw new NotImplementedException("Phoenix.GetGCPConfigured not implemented");
		}

		#endregion

		#region IDisposable 成员

		public void Dispose()
		{
			// A handle of 0 means the load failed or never happened, so there is nothing to free.
			// The handle is not cleared, so a second Dispose frees it again.
			if(m_Handle != 0)
			{
				// The FreeLibrary result is ignored.
				this.FreeLibrary(m_Handle);
			}
		}
		#endregion
	}

}
