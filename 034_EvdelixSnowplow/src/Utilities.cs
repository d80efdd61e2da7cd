/*
 * Static helpers: WOW64 redirection imports and a lookup of installed Windows services.
 */
using System;
using System.Management;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Evdelix.Utilities;
using Evdelix.Snowplow.Data;

namespace Evdelix.Snowplow
{
	public static class Utilities
	{
		[DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);

		[DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

		/// <summary>
		/// Scans the installed services for a name equal to srvc.Name, ignoring case. On a match it
		/// overwrites srvc.Name with the service's actual spelling, so "spooler" becomes "Spooler",
		/// and returns true.
		/// </summary>
		public static bool ServiceIsExisted(Service srvc)
		{
			ServiceController[] scs = ServiceController.GetServices();
			foreach (ServiceController sc in scs)
			{
				if (String.Compare(sc.ServiceName, srvc.Name, true) == 0)
				{
					srvc.Name = sc.ServiceName;
					return true;
				}
			}
			return false;
		}
	}
}
