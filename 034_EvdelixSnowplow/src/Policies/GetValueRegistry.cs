/*
 * Reads one registry value named by a Registry element. When the command names a result property,
 * it stores the value as a string in the shared install properties for later conditions and
 * commands. Failures go to the shared exception handler, whose verdict decides whether to retry
 * the read, skip it or abort. Elements of any other type are ignored.
 */
using System;
using Microsoft.Win32;

using Evdelix.Runtime;
using Evdelix.Snowplow.Data;
using Evdelix.Snowplow.Exceptions;
using Evdelix.Utilities;

namespace Evdelix.Snowplow.Policies
{
    ///<summary>
    /// Get the value of the register item;
    ///</summary>
    public class GetValueRegistry : Policy
    {
        public override SNErrcode Execute(Element ele, Command cmd)
        {
            Evdelix.Snowplow.Data.Registry reg = ele as Evdelix.Snowplow.Data.Registry;
            if (null != reg)
            {
                RegistryKey regKey = null;
                SNErrcode ret = SNErrcode.None;
                char[] splitChar = { '\\' };
                // The first segment names the hive and the rest is the subkey:
                // "HKEY_CURRENT_USER\Software\Demo" gives root "HKEY_CURRENT_USER" and subkey
                // "Software\Demo". A key with no backslash makes Substring throw here, outside the
                // retry loop.
                string[] keyPathArray = reg.Key.Split(splitChar);
                string rootKeyStr = keyPathArray[0];
                string subKeyStr = reg.Key.Substring(rootKeyStr.Length + 1, reg.Key.Length - rootKeyStr.Length - 1);

                RegistryKey rootKey = RegUtility.GetKeyRoot(rootKeyStr);

                if (null == rootKey)
                {
                    // An unrecognised root name counts as nothing to read, not as a failure.
                    return SNErrcode.None;
                }

                bool flag = false;
                do
                {
                    // Reset at the start of each attempt, so only a fresh Retry verdict repeats
                    // the loop.
                    flag = false;

                    try
                    {
                        regKey = rootKey.OpenSubKey(subKeyStr);
                        if (null != regKey)
                        {
                            if (regKey != null)
                            {
                                string value = null;
                                // An empty Name reads the key's default value; a missing value
                                // comes back null, so ToString throws and the failure goes through
                                // the exception handler.
                                if (String.IsNullOrEmpty(reg.Name))
                                {
                                    value = regKey.GetValue("").ToString();
                                }
                                else
                                {
                                    value = regKey.GetValue(reg.Name).ToString();
                                }

                                if (!string.IsNullOrEmpty(cmd.Result))
                                {
                                    InstallData.Default.Properties[cmd.Result] = value;
                                }

                                cmd.CmdRet = CommandResult.ExecutedSucceed;
                                Logger.WriteInfo(this, string.Format("GetValueRegistry : {0} {1} Succeed!", reg.Key, reg.Name));
                            }
                        }
                        else
                        {
                            // A missing key is logged and returns None without setting CmdRet.
                            Logger.WriteInfo(this, string.Format("Registry {0} {1} Not Existed!", reg.Key, reg.Name));
                        }


                    }
                    catch (Exception e)
                    {
                        ret = SNEventHandler.ProcessException(cmd, ele, e);
                        if (ret == SNErrcode.Abort)
                        {
                            return ret;
                        }
                        else if (ret == SNErrcode.Retry)
                        {
                            flag = true;
                        }
                        else if (ret == SNErrcode.Ignore)
                        {
                            flag = false;
                        }
                    }
                    finally
                    {
                        // Closes the key after every attempt, failed and retried ones included.
                        if (regKey != null)
                        {
                            regKey.Close();
                        }
                    }
                } while (flag);

                return ret;
            }

            return SNErrcode.None;
        }

        public override string ToString()
        {
            return "Snowplow_GetValueRegistry";
        }
    }
}
