/*
 * Maps registry root names either to .NET RegistryKey roots or to raw predefined HKEY handles, and
 * declares Advapi32 registry functions that native calls can use on those handles. GetKeyRoot
 * ignores case and returns null with a log entry for unknown names. TransferKeyName matches exact
 * case and falls back to HKEY_CLASSES_ROOT.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Evdelix.Utilities;

namespace Evdelix.Snowplow
{
	/// <summary>   
	/// utility class of win32 Registry Function.   
	/// </summary>   
	public static class RegUtility
	{
		/// <summary>
		/// Returns a Win32 error code, 0 on success. samDesired is the access mask, which can
		/// include KEY_WOW64_64KEY or KEY_WOW64_32KEY to choose a registry view.
		/// </summary>
		[DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern uint RegOpenKeyEx(
			UIntPtr hKey,
			string lpSubKey,
			uint ulOptions,
			int samDesired,
			ref UIntPtr phkResult);

		/// <summary>
		/// Reflection calls act on an open key handle obtained from RegOpenKeyEx or RegCreateKeyEx.
		/// </summary>
		[DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern uint RegDisableReflectionKey(
			UIntPtr hKey);

		[DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern uint RegEnableReflectionKey(
			UIntPtr hKey);

		[DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern uint RegSetValueEx(
			UIntPtr hKey,
			string lpSubKey,
			int Reserved,
			int samDesired,
			[MarshalAs(UnmanagedType.LPWStr)] string lpData,
			int cbData);

		[DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern uint RegCloseKey(
			UIntPtr hKey);

		/// <summary>
		/// Passing 0 for lpSecurityAttributes gives default security. lpdwDisposition reports
		/// whether the key was newly created or already existed.
		/// </summary>
		[DllImport("Advapi32.dll", CharSet = CharSet.Auto)]  
		public static extern int RegCreateKeyEx(
			UIntPtr hKey, 
			string lpSubKey,
			int Reserved, 
			string lpClass, 
			int dwOptions, 
			int samDesigner, 
			uint lpSecurityAttributes,
			ref UIntPtr hkResult, 
			ref int lpdwDisposition);

		[DllImport("Advapi32.dll", CharSet=CharSet.Auto)]
		public extern static int RegDeleteKeyEx(
			UIntPtr hKey, 
			string lpSubKey, 
			int samDesired, 
			int Reserved);

		/// <summary>
		/// Binds to the Unicode entry point. lpcbData is the buffer size in bytes on input and the
		/// byte count written on output, so a StringBuilder of n chars needs 2n here.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int RegQueryValueEx(
			UIntPtr hKey,
			string lpValueName, 
			int lpReserved, 
			out uint lpType, 
			System.Text.StringBuilder lpData, 
			ref uint lpcbData);

		/// <summary>
		/// No CharSet is given, so strings marshal as ANSI and this binds to RegEnumKeyExA.
		/// </summary>
		[DllImport("advapi32.dll")]
		public static extern int RegEnumKeyEx(UIntPtr hkey, uint index,
			System.Text.StringBuilder lpName, ref uint lpcbName, 
			IntPtr reserved, IntPtr lpClass, IntPtr lpcbClass, out long lpftLastWriteTime);
		
		public static RegistryKey GetKeyRoot(string key)
		{
			// Upper-casing makes the match case-insensitive, so "hklm" gives LocalMachine. A null
			// key throws NullReferenceException here.
			key = key.ToUpper();
			if (key.Equals("HKLM") || key.Equals("HKEY_LOCAL_MACHINE"))
			{
				return Registry.LocalMachine;
			}
			else if (key.Equals("HKCU") || key.Equals("HKEY_CURRENT_USER"))
			{
				return Registry.CurrentUser;
			}
			else if (key.Equals("HKCR") || key.Equals("HKEY_CLASSES_ROOT"))
			{
				return Registry.ClassesRoot;
			}
			else if (key.Equals("HKU") || key.Equals("HKEY_USERS"))
			{
				return Registry.Users;
			}
			else if (key.Equals("HKCC") || key.Equals("HKEY_CURRENT_CONFIG"))
			{
				return Registry.CurrentConfig;
			}
			else if (key.Equals("HKPD") || key.Equals("HKEY_PERFORMANCE_DATA"))
			{
				return Registry.PerformanceData;
			}
			else
			{
				// Unknown names are logged and yield null, so callers must check the result before
				// using it.
				Logger.WriteInfo("Evdelix.Snowplow.Utilities", string.Format("RemoveRegistry hkRoot Null. Please Check :{0} ", key));
				return null;
			}
		}

		/// <summary>   
		/// Changing registry Hkey.   
		/// </summary>   
		/// <param name="keyName">Registry Hkey.</param>   
		/// <returns>Changed Hkey.</returns>   
		public static UIntPtr TransferKeyName(string keyName)
		{
			// These are the Win32 predefined root handle values. Performance data has no case in
			// this method.
			UIntPtr HKEY_CLASSES_ROOT = (UIntPtr)0x80000000;
			UIntPtr HKEY_CURRENT_USER = (UIntPtr)0x80000001;
			UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;
			UIntPtr HKEY_USERS = (UIntPtr)0x80000003;
			UIntPtr HKEY_CURRENT_CONFIG = (UIntPtr)0x80000005;

			// Unlike GetKeyRoot, the match is case-sensitive, so "hklm" falls through to the
			// default.
			switch (keyName)
			{
				case "HKCR":
				case "HKEY_CLASSES_ROOT":
					return HKEY_CLASSES_ROOT;
				case "HKCU":
				case "HKEY_CURRENT_USER":
					return HKEY_CURRENT_USER;
				case "HKLM":
				case "HKEY_LOCAL_MACHINE":
					return HKEY_LOCAL_MACHINE;
				case "HKU":
				case "HKEY_USERS":
					return HKEY_USERS;
				case "HKEY_CURRENT_CONFIG":
				case "HKCC":
					return HKEY_CURRENT_CONFIG;
				default:
					// Any unknown or null name yields HKEY_CLASSES_ROOT instead of an error.
					return HKEY_CLASSES_ROOT;
			}
		}
	}
}
