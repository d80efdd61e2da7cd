/*
 * Builds names for named mutexes, IPC channels, automation objects and sync events from product
 * configuration values, and provides helpers for detecting and marking running instances of the
 * user application, the headless service application, the host service and the setup utility. Each
 * check or claim appends a user-name suffix to a base mutex name, so instances are tracked per
 * account. A Set*Running call keeps ownership of the mutex for its caller, while an Is*Running
 * call only probes the same name and lets go of it again. The rest of the class covers a
 * registry-backed IPC id counter, signalling of named events and an MD5 hex helper.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Automation
{
	public class IpcUtilities 
	{

		/// <summary>
		/// Every name field is built once, when the class is first used, from configuration values
		/// with the fallbacks shown, and spaces are stripped from the product name. With the
		/// fallbacks, this base is "Global\JuiceAiOHomeCenter", and the helpers append a suffix
		/// such as "machine_admin". The Global\ prefix puts the mutex in the machine-wide
		/// namespace, so processes in other sessions can see it.
		/// </summary>
		public static readonly string UserApplicationBaseMutexName = "Global\\Juice" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") +
			"" + ProductConfigService.Instance.GetStringValue("ProductName", "HomeCenter").Replace (" ","");

		public static readonly string SetupUtilityBaseMutexName = "Global\\" + ProductConfigService.Instance.GetStringValue("BrandName", "Velneto") +
			"" + ProductConfigService.Instance.GetStringValue("SetupUtilityProcessName", "NetworkPrinterDiscovery");
		
		// IPC port names carry no backslash: the pipe name is the same on Windows, and Mono refuses one.
		public static readonly string UserApplicationIpcChannelName = "Global_ChannelName" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") +
			"" + ProductConfigService.Instance.GetStringValue("ProductName", "HomeCenter").Replace (" ","");
		
		public static readonly string UserApplicationAutomationObjectName = ProductConfigService.Instance.GetStringValue("BrandName", "Velneto") +
			"" + ProductConfigService.Instance.GetStringValue("AiO", "AiO");
		
		public static readonly string SyncEvent_Standard = "Global\\" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") +
			"" + ProductConfigService.Instance.GetStringValue("ProductName", "HomeCenter").Replace (" ","");

		/// <summary>
		/// This differs from the user-application base only by the trailing "Headless", so the two
		/// applications get distinct per-user mutexes.
		/// </summary>
		public static readonly string ServiceApplicationBaseMutexName = "Global\\Juice" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") +
			"" + ProductConfigService.Instance.GetStringValue("ProductName", "HomeCenter").Replace (" ","") + "Headless";

		public static readonly string HostServiceApplicationBaseMutexName = "Global\\Juice" + ProductConfigService.Instance.GetStringValue("BrandName", "Velneto") +
			"" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") + "HostServiceApp";

		public static readonly string ServiceApplicationIpcChannelName = "Global_ChannelName" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") +
			"" + ProductConfigService.Instance.GetStringValue("ProductName", "HomeCenter").Replace (" ","") + "Headless";

		public static readonly string HostServiceApplicationIpcBaseChannelName = "Global_ChannelName" + ProductConfigService.Instance.GetStringValue("BrandName", "Velneto") +
			"" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") + "HostService";

		public static readonly string ServiceApplicationAutomationObjectName = ProductConfigService.Instance.GetStringValue("BrandName", "Velneto") +
			"" + "ServiceApplication";

		public static readonly string HostServiceApplicationAutomationBaseObjectName = ProductConfigService.Instance.GetStringValue("BrandName", "Velneto") +
			"" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") + "HostServiceApplication";
		
		public static readonly string SyncEvent_Headless = "Global\\" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") +
			"" + ProductConfigService.Instance.GetStringValue("ProductName", "HomeCenter").Replace (" ","") + "Headless";

		public static readonly string SyncEvent_AiOHostService = "Global\\SyncEvent_" + ProductConfigService.Instance.GetStringValue("BrandName", "Velneto") +
			"" + ProductConfigService.Instance.GetStringValue("AiO", "AiO") + "HostService";

		/// <summary>
		/// Decides by trying to take the mutex with a zero timeout. If it can be acquired, no
		/// instance holds it, so it is released at once and false is returned. A missing mutex is
		/// created only for this probe and then closed, so it disappears again unless another
		/// process holds it. When opening is refused, the current user's Deny rights are replaced
		/// with Allow rights first. If the permissions cannot be changed, the method reports false.
		/// </summary>
		public static bool IsProcessRunning(string mutexName)
		{
			bool noNeedToCreate;
			Mutex m = null;
			bool notExist = false, denyAccess = false;
			try
			{
				m = Mutex.OpenExisting(mutexName);
			}
			catch (WaitHandleCannotBeOpenedException)
			{ 
				notExist = true;
			}
			catch (UnauthorizedAccessException ex)
			{
				Trace.WriteLine("Unauthorized access: {0}", ex.Message);
				denyAccess = true;
			}

			if (m != null)
			{
				try
				{
					// This first probe does not decide the result; the fresh probe at the end
					// does. If the previous owner exited without releasing,
					// AbandonedMutexException is thrown, but ownership still passes to this
					// thread, so it must be released there too.
					if (m.WaitOne(0, false))
					{
						m.ReleaseMutex();
					}
				}
				catch (AbandonedMutexException)
				{
					// The wait completed because a thread exited
					m.ReleaseMutex();
				}
				m.Close();
			}

			if (notExist)
			{
				// if not exist, try to create
				// if created without failing, release the mutex and close it
				Mutex tempMutex = new Mutex(false, mutexName, out noNeedToCreate);
				if (tempMutex.WaitOne(0, false))
				{
					tempMutex.ReleaseMutex();
					tempMutex.Close();
					return false;
				}
				tempMutex.Close();
				return true;
			}

			if (denyAccess)
			{
				try
				{
					// The plain open asks for Synchronize and Modify, which was refused. Opening
					// with only ReadPermissions and ChangePermissions still allows the access list
					// to be edited.
					m = Mutex.OpenExisting(mutexName, MutexRights.ReadPermissions | MutexRights.ChangePermissions);
					MutexSecurity ms = m.GetAccessControl();
					MutexAccessRule accessRule = new MutexAccessRule(GetRawUserName(),
						MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Deny);
					ms.RemoveAccessRule(accessRule);
					accessRule = new MutexAccessRule(GetRawUserName(),
						MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow);
					ms.AddAccessRule(accessRule);

					m.SetAccessControl(ms);
					Trace.WriteLine("Updated mutex security.");
					// Reopening with the default rights checks that the new rules took effect. If
					// it is still refused, the catch turns that into false.
					m = Mutex.OpenExisting(mutexName);
					m.Close();
				}
				catch (UnauthorizedAccessException ex)
				{
					Trace.WriteLine("Unable to change permissions: {0}", ex.Message);
					return false;
				}
			}

			Mutex myMutex = new Mutex(false, mutexName, out noNeedToCreate);
			if (myMutex.WaitOne(0, false))
			{
				myMutex.ReleaseMutex();
				myMutex.Close();
				return false;
			}
			myMutex.Close();
			return true;
		}

		/// <summary>
		/// Returns the owned Mutex, or null when another holder already owns it. The caller must
		/// keep the returned object alive for as long as it should count as running. It must also
		/// release it on the thread that acquired it, because mutex ownership belongs to that
		/// thread.
		/// </summary>
		public static Mutex SetProcessRunning(string mutexName)
		{
			bool noNeedToCreate;
			Mutex m = new Mutex(false, mutexName, out noNeedToCreate);
			if (! m.WaitOne (0, false ))
			{
				m.Close();
				return null;
			}
			return m;
		}

		/// <summary>
		/// Checks and claims meet on the same mutex only if they pass the same suffix form. The
		/// parameterless overloads use GetUserName for that suffix.
		/// </summary>
		public static bool IsHomeCenterRunning(string userName)
		{
			return IsProcessRunning(UserApplicationBaseMutexName + userName);
		}

		public static bool IsHomeCenterRunning()
		{
			return IsHomeCenterRunning(GetUserName());
		}

		public static bool IsNetworkSetupRunning()
		{
			return IsNetworkSetupRunning(GetUserName());
		}

		public static bool IsNetworkSetupRunning(string userName)
		{
			return IsProcessRunning(SetupUtilityBaseMutexName + userName);
		}

		public static bool IsHomeCenterHeadlessRunning(string userName)
		{
			return IsProcessRunning(ServiceApplicationBaseMutexName + userName);
		}
		
		// NEVER use this method in the User App code.  It should only be used by the Service App Code
		public static bool IsHomeCenterHeadlessRunning()
		{
			return IsHomeCenterHeadlessRunning(GetUserName());
		}

		public static bool IsAiOHostServiceRunning(string userName)
		{
			return IsProcessRunning(HostServiceApplicationBaseMutexName + userName);
		}

		public static bool IsAiOHostServiceRunning()
		{
			return IsAiOHostServiceRunning(GetUserName());
		}

		//NEVER use this method in the User App code.  It should only be used by the Service App Code 
		public static Mutex SetHomeCenterHeadlessRunning(string userName)
		{
			return SetProcessRunning(ServiceApplicationBaseMutexName + userName);
		}
		// NEVER use this method in the User App code.  It should only be used by the Service App Code
		public static Mutex SetHomeCenterHeadlessRunning()
		{
			return SetHomeCenterHeadlessRunning(GetUserName());
		}

		public static Mutex SetNetworkSetupRunning()
		{
			return SetNetworkSetupRunning(GetUserName());
		}
		public static Mutex SetNetworkSetupRunning(string userName)
		{
			return SetProcessRunning(SetupUtilityBaseMutexName + userName);
		}

		public static Mutex SetHomeCenterRunning(string userName)
		{
			return SetProcessRunning(UserApplicationBaseMutexName + userName);
		}

		public static Mutex SetHomeCenterRunning()
		{
			return SetHomeCenterRunning(GetUserName());
		}

		public static Mutex SetAiOHostServiceRunning(string userName)
		{
			return SetProcessRunning(HostServiceApplicationBaseMutexName + userName);
		}

		public static Mutex SetAiOHostServiceRunning()
		{
			return SetAiOHostServiceRunning(GetUserName());
		}

		/// <summary>
		/// Opens the configured HKCU software key, creating it if missing, and advances the
		/// HomeCenterIpcId counter. For example, a stored 4 becomes 5 and "5" is returned, while a
		/// missing value is written as 0 and "0" is returned. The (int) cast requires the value to
		/// be stored as a DWORD.
		/// </summary>
		public static string GetAndIncrementHomeCenterIpcId()
		{
			RegistryKey key = Registry.CurrentUser;
		    string temp = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
		    key = key.OpenSubKey(temp, true);
			if (key == null)
			{
				key = Registry.CurrentUser;
                key = key.CreateSubKey(temp);
			}
			int idVal = 0;
			if (key.GetValue("HomeCenterIpcId") != null)
			{
				idVal = (int)key.GetValue("HomeCenterIpcId");                
				idVal++;
				key.SetValue("HomeCenterIpcId", idVal);
			}
			else
			{
				key.SetValue("HomeCenterIpcId", 0);                
			}
			return idVal.ToString();
		}

		/// <summary>
		/// Returns the stored id without changing it, or "0" when the value is absent. The key is
		/// still opened writable and is created if missing.
		/// </summary>
		public static string GetHomeCenterIpcId()
		{
			RegistryKey key = Registry.CurrentUser;
		    string temp = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
		    key = key.OpenSubKey(temp, true);
			if (key == null)
			{
				key = Registry.CurrentUser;
                key = key.CreateSubKey(temp);
			}
			int idVal = 0;
			if (key.GetValue("HomeCenterIpcId") != null)
			{
				idVal = (int)key.GetValue("HomeCenterIpcId");
			}
			return idVal.ToString();
		}


		/// <summary>
		/// Turns an account name such as MACHINE\Admin into machine_admin. In a kernel object name,
		/// a backslash is allowed only after the Global or Local prefix, so it cannot remain in a
		/// mutex suffix.
		/// </summary>
		public static string GetUserName()
		{
			string userName = WindowsIdentity.GetCurrent().Name.ToLowerInvariant();
			userName = userName.Replace("\\", "_");
			return userName;
		}

		public static string GetRawUserName()
		{
			string userName = WindowsIdentity.GetCurrent().Name.ToLowerInvariant();
			return userName;
		}

		/// <summary>
		/// Applies the same backslash-to-underscore replacement as GetUserName, but without
		/// lowercasing.
		/// </summary>
		public static string ServiceGetCurrentUserName()
		{
			string userName = Inkjet.Utilities.ProcessUtils.GetCurrentUserName();
			userName = userName.Replace("\\", "_");
			return userName;
		}

		/// <summary>
		/// When no process has created the event, the call only traces and returns. Any other
		/// failure to open it propagates.
		/// </summary>
		public static void FireWindowsEvent(string eventName)
		{
			try
			{
				EventWaitHandle eh = EventWaitHandle.OpenExisting(eventName);
				eh.Set();
				eh.Close();
			}
			catch(WaitHandleCannotBeOpenedException)
			{				
				Trace.WriteLine("event does not exist.");
			}
		}

		/// <summary>
		/// Produces 32 lowercase hex characters, two for each byte of the MD5 digest of the UTF-8
		/// input.
		/// </summary>
		public static string GetMD5Hash(string input)
		{
			System.Security.Cryptography.MD5CryptoServiceProvider mD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] textToHash = System.Text.Encoding.UTF8.GetBytes(input);
			textToHash = mD5.ComputeHash(textToHash);
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			foreach (byte piece in textToHash)
			{
				s.Append(piece.ToString("x2").ToLower());
			}
			return s.ToString();
		}
	}
}
