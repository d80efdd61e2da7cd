/*
 * Stores and reads named timestamps as strings under a registry key below HKEY_LOCAL_MACHINE. The
 * key's path is read once from product configuration when the class is first used. Each method
 * opens that subkey, does its work and closes it in a finally block, logging failures instead of
 * throwing them. Get and Set share one invariant-culture, slash-separated format, so a value
 * written by one can be parsed by the other.
 */
using System;
using System.Globalization;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Inkjet.Diagnostics.Logging;
using Inkjet.Configuration;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Log in, Log out, update application and other operation Time
    /// </summary>
    public static class OperationTimeUtility
    {
        /// <summary>
        /// registry path 
        /// </summary>
        private static readonly string RegPathSetting = ProductConfigService.Instance.GetStringValue(
                                "SoftwareInstallerRegKeyPath", string.Empty);
       

        /// <summary>
        /// Log exception
        /// </summary>
        public static void Log(Exception ex)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(OperationTimeUtility), ex);
        }


        /// <summary>
        /// Log message
        /// </summary>
        public static void Log(string message)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(OperationTimeUtility), message);
        }


        /// <summary>
        /// Log message with success flag
        /// </summary>
        public static void Log(string message, int succ)
        {
            Inkjet.Diagnostics.Logging.Logger.Log(typeof(OperationTimeUtility), message, succ);
        }


        /// <summary>
        /// get the operation time
        /// </summary>
        public static bool GetOperateTime(string keyName, out DateTime dateTime)
        {
            Log("GetOperateTime In (" + keyName + ")");

            RegistryKey key = Registry.LocalMachine;

            // Today is what the caller receives on every false return: a missing key, an empty
            // value or a parse failure.
            dateTime = DateTime.Today;

            try
            {
                key = key.OpenSubKey(RegPathSetting, false);

                if (key != null)
                {
                    // A value stored as a non-string registry type makes this cast throw, which
                    // the catch below turns into a false result.
                    string lastLoginTime = (string)key.GetValue(keyName, string.Empty);

                    if (string.IsNullOrEmpty(lastLoginTime))
                    {
                        Log("GetOperateTime Out, the value is not available.");

                        return false;
                    }

                    // The text must contain exactly six slash-separated fields (year, month, day,
                    // 24-hour hour, minute, second). Any other shape throws FormatException, which
                    // is caught and yields false.
                    dateTime = DateTime.ParseExact(lastLoginTime, "yyyy/MM/dd/HH/mm/ss", CultureInfo.InvariantCulture);

                    return true;
                }
            }
            catch (Exception ex)
            {
                Log("GetOperateTime fail, maybe this is the first operation");

                Log(ex);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }

                Log("GetOperateTime Out, last time is(" + dateTime + ")");
            }

            return false;
        }


        /// <summary>
        /// set the operation time
        /// </summary>
        public static bool SetOperateTime(string keyName, DateTime dateTime)
        {
            Log("SetOperateTime In");

            RegistryKey key = Registry.LocalMachine;

            try
            {
                // Opening the key for writing needs write access to HKEY_LOCAL_MACHINE. A denial
                // is caught below and reported as false.
                key = key.OpenSubKey(RegPathSetting, true);

                if (key != null)
                {
                    // The invariant culture keeps "/" as the separator in the output. The same
                    // format and culture in GetOperateTime can then parse it back.
                    key.SetValue(keyName, dateTime.ToString("yyyy/MM/dd/HH/mm/ss", CultureInfo.InvariantCulture));

                    return true;
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }

                Log("SetOperateTime Out");
            }

            return false;
        }


        /// <summary>
        /// delete the operation time
        /// </summary>
        public static void DeleteOperationTime(string keyName)
        {
            Log("DeleteOperationTime In");

            RegistryKey key = Registry.LocalMachine;

            try
            {
                key = key.OpenSubKey(RegPathSetting, true);

                if (key != null)
                {
                    Log("To delete (" + Registry.LocalMachine + "\\" + RegPathSetting + "\\" + keyName + ")");

                    // DeleteValue throws when the name is absent. The empty catch makes deleting a
                    // missing timestamp silent.
                    key.DeleteValue(keyName);
                }
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }

                Log("DeleteOperationTime Out");
            }
        }
    }
}
