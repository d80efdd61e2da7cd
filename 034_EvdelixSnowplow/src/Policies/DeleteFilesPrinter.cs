/*
 * Deletes the current product's printer driver, print processor and monitor files and its per-HID
 * driver folders, as one Policy step. Execute builds three path lists from the product's prefixes
 * and HID list, skipping entries that IfFilterLegacyProduct or IfFilterTronPlusProduct accept. It
 * then blanks matching entries in the PendingFileRenameOperations registry value before it deletes
 * anything. On 64-bit systems the system32 monitor DLLs go into a separate list, which is deleted
 * only while WOW64 file system redirection is off, so a 32-bit process reaches the real system32.
 * Each failed delete goes to SNEventHandler.ProcessException, and its Abort, Retry or Ignore reply
 * ends the step, repeats the delete or moves on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;

using Evdelix.Runtime;
using Evdelix.Utilities;
using Evdelix.Snowplow;
using Evdelix.Snowplow.Data;
using Evdelix.Snowplow.Exceptions;
using File = System.IO.File;
using Registry = Microsoft.Win32.Registry;

namespace Evdelix.Snowplow.Policies
{
	public class DeleteFilesPrinter : Policy
	{
		/// <summary>
		/// Turns off WOW64 file system redirection for the calling thread and stores the previous
		/// state in ptr for the matching revert call.
		/// </summary>
		[DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);


        /// <summary>
        /// Restores the redirection state saved in ptr by Wow64DisableWow64FsRedirection.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

        /// <summary>
        /// Returns the last code from ProcessException, or None when nothing failed, and returns
        /// Abort at once on an abort. cmd.CmdRet is set to ExecutedSucceed only when the method
        /// runs to the end.
        /// </summary>
        public override SNErrcode Execute(Element ele, Command cmd)
		{
			SNErrcode ret = SNErrcode.None;
			// Form the all prefix list for remove job files
			int nPrefixesCount = SnowplowContext.Default.CurrentProduct.PrefixesList.Count;
			// The array is sized for every prefix, but only the first nIdx slots are filled.
			// Filtered prefixes leave trailing nulls, which the loops never read because they stop
			// at nIdx.
			string [] drvPrefixesArr = new string [nPrefixesCount];
			int nIdx = 0;
			foreach (KeyValuePair<string, string> kvp in SnowplowContext.Default.CurrentProduct.PrefixesList)
			{
				// A filtered prefix is skipped without advancing nIdx, so the kept prefixes stay
				// packed at the front of the array.
				if (IfFilterLegacyProduct(kvp.Value) || IfFilterTronPlusProduct(kvp.Value))
					continue;
				drvPrefixesArr[nIdx] = kvp.Key;
				nIdx++;
			}

			// Form the all MACs list for remove job files
			string[] jobMacArr = new string[] { "IJ", "MDK", "MDN", "MUI", "PRE", "RES", "RIJ", "RRS", "SDK", "UIP", "FAXD", "XPS", "XFAX", "WS", "BKT", "WMK", "PLPF", "FRAME", "PST", "PRINTABLEAREA", "NUP", "RPF" };

            // Form the all extension list for remove job files
			string[] extArr = new string[] { ".exe", ".dll", ".gpd", ".bud", ".ini", ".hlp", ".gid", ".chm", ".exp", ".ilk", ".lib", ".map", ".pdb" };

			// Arch infor
			string archInfo = "w32x86";
			// Throws FormatException unless the IsOS64Bits property text parses as a boolean.
			bool bIs64OS =bool.Parse(Evdelix.Runtime.InstallData.Default.Properties["IsOS64Bits"].ToString());
			// On 64-bit systems the driver and print processor paths use the x64 folder instead of
			// w32x86.
			if (bIs64OS)
				archInfo= "x64";

			// The container to save all job/monitor name
			List<string> targetFilesList32Bit = new List<string>();
			// Holds the system32 monitor DLLs only on 64-bit systems; they are deleted later while
			// redirection is disabled.
			List<string> targetFilesList64Bit = new List<string>();
			// Holds the per-HID driver folders, which are deleted recursively at the end.
			List<string> targetDirList = new List<string>();
			
			string strWindowsFolderPath = Evdelix.Runtime.InstallData.Default.Properties["WindowsFolder"].ToString();
			string fileNameString = "";

            // Form the all job name list for remove job files. System32
            for (int nLoop = 0; nLoop < nIdx; nLoop++)
			{
				for (int jobMac = 0; jobMac < jobMacArr.Length; jobMac++)
				{
					for (int ext = 0; ext < extArr.Length; ext++)
					{
						// Every job name is tried with every extension, 22 × 13 = 286 paths per
						// prefix. For example, prefix "AB" with "IJ" and ".dll" gives
						// <WindowsFolder>\system32\spool\drivers\x64\3\ABIJ.dll on a 64-bit
						// system.
						fileNameString = strWindowsFolderPath + @"\system32\spool\drivers\" + archInfo + @"\3\" + drvPrefixesArr[nLoop] + jobMacArr[jobMac] + extArr[ext];
    						targetFilesList32Bit.Add(fileNameString);
					}
				}
				// The same 13 extensions are also tried on the bare prefix, for example ABdll.
				for (int ext = 0; ext < extArr.Length; ext++)
				{
					fileNameString = strWindowsFolderPath + @"\system32\spool\drivers\" + archInfo + @"\3\" + drvPrefixesArr[nLoop] + extArr[ext];
					targetFilesList32Bit.Add(fileNameString);
				}

				// The print processor DLL, for example ...\spool\prtprocs\x64\ABPPR.dll.
				fileNameString = strWindowsFolderPath + @"\system32\spool\prtprocs\" + archInfo + @"\" + drvPrefixesArr[nLoop] + @"PPR.dll";
				targetFilesList32Bit.Add(fileNameString);

				// Form the all monitor & port bundle name list for remove job files
				fileNameString = strWindowsFolderPath + @"\system32\" + drvPrefixesArr[nLoop] + @"MON.dll";

				// The monitor DLL is routed by OS bitness so that the 64-bit copy is deleted with
				// redirection off.
				if (bIs64OS)
				{
					targetFilesList64Bit.Add(fileNameString);
				}
				else
				{
					targetFilesList32Bit.Add(fileNameString);
				}

				// Add new monitor set
				for (int nLoop2 = 0; nLoop2 < 9; nLoop2++)
				{
					// Produces AB00.dll through AB08.dll: the loop stops before 9, and "0" is put
					// before the single digit.
					fileNameString = strWindowsFolderPath + @"\system32\" + drvPrefixesArr[nLoop] + @"0" + nLoop2 + @".dll";
					if (bIs64OS)
					{
						targetFilesList64Bit.Add(fileNameString);
					}
					else
					{
						targetFilesList32Bit.Add(fileNameString);
					}
				}

				//add new monitor set 10 to 99
				for (int nLoop2 = 10; nLoop2 < 99; nLoop2++)
				{					
					// Produces AB10.dll through AB98.dll, because the upper bound of 99 is
					// exclusive.
					fileNameString = strWindowsFolderPath + @"\system32\" + drvPrefixesArr[nLoop] + nLoop2 + @".dll";

					if (bIs64OS)
					{
						targetFilesList64Bit.Add(fileNameString);
					}
					else
					{
						targetFilesList32Bit.Add(fileNameString);
					}
				}
				// This path is added once for each kept prefix, so the list can hold it several
				// times. Later copies are skipped by the File.Exists check.
				if (!_isLegacyDrvInstalled)
				{
					fileNameString = InstallData.Default.Properties["CommonAppDataFolder"] + @"\Velneto\Velneto 5000 Series AiO\BRADERIA5000_Job.ini";
					targetFilesList32Bit.Add(fileNameString);
				}	

			}
			// Each unfiltered HID yields two folder paths, one under w32x86 and one under w64,
			// whatever the OS bitness.
			foreach (string hid in SnowplowContext.Default.CurrentProduct.HIDList.Keys)
			{
				if (IfFilterLegacyProduct(SnowplowContext.Default.CurrentProduct.HIDList[hid]) || IfFilterTronPlusProduct(SnowplowContext.Default.CurrentProduct.HIDList[hid]))
					continue;
				
				fileNameString = strWindowsFolderPath + @"\system32\spool\drivers\w32x86\" + hid;
				targetDirList.Add(fileNameString);

				fileNameString = strWindowsFolderPath + @"\system32\spool\drivers\w64\" + hid;
				targetDirList.Add(fileNameString);

			}	


			// if found Processing/Pending job file, remove from the Pendding job file.
			RemovePendingOperation(targetFilesList32Bit);

			// Remove job by the targetFilesList container
			foreach (string targetFile in targetFilesList32Bit) 
			{
				// Each path is retried until ProcessException answers something other than Retry.
				// An Abort returns at once and leaves the remaining files and folders in place.
				bool retry = false;
				do
				{
					retry = false;
					try
					{
						if (File.Exists(targetFile))
						{
							// The read-only flag is cleared first because File.Delete throws
							// UnauthorizedAccessException on read-only files.
							FileSystemHelper.SetFileAttributeUnReadOnly(targetFile);
							Logger.WriteInfo(this, string.Format("Printer Driver File {0} set un-readonly!", targetFile));
							File.Delete(targetFile);
							Logger.WriteInfo(this, string.Format("Printer Driver File {0} Deleted!", targetFile));
						}
					}
					catch (Exception ex)
					{
						// ret keeps the last answer. Any code other than Abort or Retry, such as
						// None, OK or Ignore, moves on to the next file.
						ret = SNEventHandler.ProcessException(cmd, ele, ex);
						if (ret == SNErrcode.Abort)
							return ret;
						if (ret == SNErrcode.Retry)
							retry = true;
						else if (ret == SNErrcode.Ignore)
							retry = false;

					}

				} while (retry);
			}

			// Skipped on 32-bit systems, where targetFilesList64Bit is always empty.
			if(bIs64OS)
			{
				//Disable system32 redirection
				IntPtr ptr = new IntPtr();


				// If disabling redirection fails, nothing in the 64-bit list is deleted and no
				// error is raised; the revert after this block still runs.
				if (Wow64DisableWow64FsRedirection(ref ptr) == true)
				{
					// Remove job by the targetFilesList64Bit container
					foreach (string targetFile in targetFilesList64Bit)
					{
						bool retry = false;
						do
						{
							retry = false;
							try
							{
								if (File.Exists(targetFile))
								{
									FileSystemHelper.SetFileAttributeUnReadOnly(targetFile);
									Logger.WriteInfo(this, string.Format("Printer Driver File {0} set un-readonly!", targetFile));
									File.Delete(targetFile);
									Logger.WriteInfo(this, string.Format("Printer Driver File {0} Deleted!", targetFile));
								}
							}
							catch (Exception ex)
							{
								ret = SNEventHandler.ProcessException(cmd, ele, ex);
								// Redirection is per thread, so it must be restored before this
								// early return, or later file access on the thread would still
								// bypass it.
								if (ret == SNErrcode.Abort)
								{
									//restore system32 redirection
									Wow64RevertWow64FsRedirection(ptr);
									return ret;
								}
								else if (ret == SNErrcode.Retry)
									retry = true;
								else if (ret == SNErrcode.Ignore)
									retry = false;

							}

						} while (retry);
					}
				}
				//restore system32 redirection
				Wow64RevertWow64FsRedirection(ptr);
			}

			//Remove HID folders
			foreach (string filename in targetDirList)
			{
				bool retry = false;
				do
				{
					retry = false;
					try
					{
						if (Directory.Exists(filename))
						{
							// A recursive delete removes the folder's whole subtree, including
							// read-only files inside it.
							Directory.Delete(filename, true);
							Logger.WriteInfo(this, string.Format("Printer Driver Folder {0} Deleted!", filename));
						}
					}
					catch (Exception ex)
					{
						ret = SNEventHandler.ProcessException(cmd, ele, ex);
						if (ret == SNErrcode.Abort)
							return ret;
						if (ret == SNErrcode.Retry)
							retry = true;
						else if (ret == SNErrcode.Ignore)
							retry = false;
					}
				} while (retry);
			}
			cmd.CmdRet = CommandResult.ExecutedSucceed;
			return ret;
		}

		/// <summary> 
		/// Remove the pending operation by filter the target files.
		/// </summary>
		/// <param name="targetFiles">If found pending operation arleady existed, remvoe it from pending job.</param>
		private void RemovePendingOperation(List<string> targetFiles)
		{
			RegistryKey localMachine = Registry.LocalMachine;
			string subKey = @"SYSTEM\CurrentControlSet\Control\Session Manager";
			RegistryKey sessionManagerKey = null;
			try
			{
				// The key is opened writable because matching entries are blanked and written
				// back.
				sessionManagerKey = localMachine.OpenSubKey(subKey, true);
				if (sessionManagerKey != null)
				{
					// The value is a multi-string read as string[]. If it is absent, GetValue
					// returns null, and the loop throws into the catch below, which only logs.
					string[] strs = (string[])sessionManagerKey.GetValue("PendingFileRenameOperations");
					Logger.WriteInfo(this, string.Format("PendingFileRenameOperations : {0} Succeed!", strs));
					for (int i = 0; i < strs.Length; i++)
					{
						string str = strs[i];
						if (!string.IsNullOrEmpty(str))
						{
							// Takes the text after the last backslash, so "C:\dir\ABMON.dll" gives
							// "ABMON.dll". With no backslash, LastIndexOf returns -1 and the whole
							// entry is used.
							string fileName = str.Substring(str.LastIndexOf(@"\")+1);
							foreach (string targetFilePath in targetFiles)
							{
								// The test is a substring match against each full target path. A
								// matching entry is set to an empty string rather than removed, so
								// the array keeps its length and positions.
								if (targetFilePath.Contains(fileName))
								{
									Logger.WriteInfo(this, string.Format("Found Pending : {0} Succeed!", str));
									strs[i] = "";
									break;
								}
							}
						}
					}
					// The value is written back even when nothing matched.
					sessionManagerKey.SetValue("PendingFileRenameOperations", strs);
				}
				else
				{
					Logger.WriteInfo(this, string.Format("Open PendingFileRenameOperations failed!"));
				}

			}
			catch (Exception eX)
			{
				Logger.WriteInfo(this, string.Format("RemovePendingOperation failed! {0}", eX.Message.ToString()));
			}
			finally
			{
				if (sessionManagerKey != null)
				{
					// Closing happens in finally, so the handle is released after both success and
					// a logged failure.
					sessionManagerKey.Close();
				}
			}
		}


		public override string ToString()
		{
			return "Snowplow_DeleteFilesPrinter";
		}
	}
}
