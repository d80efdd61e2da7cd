/*
 * Unregisters a COM file by running regsvr32 with a silent unregister switch, for File elements
 * that carry a path; other elements return None. A failure to start or wait on the process goes to
 * the shared exception handler. Its verdict decides between retrying, moving on and aborting.
 */
using System;

using System.Diagnostics;

using Evdelix.Runtime;
using Evdelix.Snowplow.Data;
using Evdelix.Snowplow.Exceptions;
using Evdelix.Utilities;
using Process = System.Diagnostics.Process;

namespace Evdelix.Snowplow.Policies
{
    public class UnregisterFile : Policy
    {
        public override SNErrcode Execute(Element ele, Command cmd)
        {
            Evdelix.Snowplow.Data.File file = ele as Evdelix.Snowplow.Data.File;
            if (null != file)
            {
                SNErrcode ret = SNErrcode.None;
                bool flag = false;
                do
                {
                    try
                    {
                        flag = false;
                        if (!(String.IsNullOrEmpty(file.Path)))
                        {
                            string argument;
                            // /s suppresses regsvr32's message boxes and /u selects unregister;
                            // the quotes keep a path with spaces as one argument, so C:\Lib\x.dll
                            // gives /s /u "C:\Lib\x.dll".
                            argument = "/s /u \"" + file.Path + "\"";

                            Process process = new Process();
                            process.StartInfo.FileName = "regsvr32.exe";
                            process.StartInfo.Arguments = argument;
                            process.StartInfo.UseShellExecute = false;
                            process.StartInfo.CreateNoWindow = true;
                            process.StartInfo.RedirectStandardOutput = true;
                            process.StartInfo.RedirectStandardError = true;
                            process.Start();
                            // Blocks until regsvr32 ends, so success is marked and the next
                            // command starts only after it has finished.
                            process.WaitForExit();
                            process.Close();

                            cmd.CmdRet = CommandResult.ExecutedSucceed;
                            Logger.WriteInfo(this, string.Format("UnregisterFile {0} Executed!", file.Path));
                        }
                        else
                        {
                            // An empty path is logged, leaves CmdRet unchanged and returns None.
                            Logger.WriteInfo(this, string.Format("File {0} Not Existed!", file.Path));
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
                } while (flag);

                return ret;
            }

            return SNErrcode.None;
        }

        public override string ToString()
        {
            return "Snowplow_UnregisterFile";
        }


    }
}
