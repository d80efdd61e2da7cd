/*
 * Removes an assembly from the global assembly cache by running the gacutil executable whose path
 * SnowplowManager stores under SP_GACUTIL, with a display name built from the GAC element's
 * fields. A non-zero exit code or a start failure goes to the shared exception handler, whose
 * verdict retries, skips or aborts. Elements that are not GAC, or have no name, return None.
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
    class UninstallGAC  : Policy
    {
        public override SNErrcode Execute(Element ele, Command cmd)
        {
            Evdelix.Snowplow.Data.GAC gac = ele as Evdelix.Snowplow.Data.GAC;
            if (null != gac &&
                !(String.IsNullOrEmpty(gac.Name)))
            {
                SNErrcode ret = SNErrcode.None;
                bool flag = false;
                do
                {
                    try
                    {
                        flag = false;
                        string arguments = "/u " + gac.Name;
                        if (!String.IsNullOrEmpty(gac.Version))
                        {
                            arguments += ", Version=";
                            arguments += gac.Version;
                        }

                        if (!String.IsNullOrEmpty(gac.Culture))
                        {
                            arguments += ", Culture=";
                            arguments += gac.Culture;
                        }

                        if (!String.IsNullOrEmpty(gac.PublicKeyToken))
                        {
                            arguments += ", PublicKeyToken=";
                            arguments += gac.PublicKeyToken;
                        }

                        Process process = new Process();
                        // Read on each attempt; the property must have been set by
                        // SnowplowManager's init, or the lookup fails inside the try and reaches
                        // the exception handler.
                        process.StartInfo.FileName = InstallData.Default.Properties["SP_GACUTIL"].ToString();
                        process.StartInfo.Arguments = arguments;
                        // UseShellExecute must be false for the output and error redirection below
                        // to be allowed.
                        process.StartInfo.UseShellExecute = false;
                        process.StartInfo.RedirectStandardOutput = true;
                        process.StartInfo.RedirectStandardError = true;
                        process.StartInfo.CreateNoWindow = true;
                        // The process is awaited, and a non-zero exit code is raised as an error.
                        process.Start();
                        // Both streams are read to the end before the exit code is checked, so
                        // their text can go into the failure message.
                        string output = process.StandardOutput.ReadToEnd();
                        string error = process.StandardError.ReadToEnd();
                        process.WaitForExit();
                        if (process.ExitCode != 0)
                        {
                            throw new InvalidOperationException(string.Format("UninstallGAC {0} failed with exit code {1}: {2}{3}",
                                gac.Name, process.ExitCode, output, error));
                        }

                        // Reached only when the tool exits with code 0.
                        cmd.CmdRet = CommandResult.ExecutedSucceed;
                        Logger.WriteInfo(this, string.Format("UninstallGAC {0} Executed!", gac.Name));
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
            return "Snowplow_UinstallGAC";
        }
    }
}
