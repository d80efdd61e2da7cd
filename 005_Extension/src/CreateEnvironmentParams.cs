/*
 * Creates or removes machine-level environment variables whose names are listed, separated by '/',
 * in the EnvironmentParams install property. When REMOVE equals ALL (case-insensitive), each
 * listed variable that currently has a value is deleted. Otherwise each name is looked up as its
 * own install property holding '/'-separated entries, and the first entry containing the
 * SpecificLCID value supplies the variable's value. Any exception is logged as information and
 * stops processing of the remaining names.
 */
using System;
using System.Linq;
using Evdelix.Runtime;
using Evdelix.Utilities;

namespace Extension
{
    class CreateEnvironmentParams
    {
        public void Execute()
        {
            // Without an EnvironmentParams property, nothing is done.
            if(InstallData.Default.Properties.ContainsKey("EnvironmentParams")){
                try
                {
                    string allParams = InstallData.Default.Properties["EnvironmentParams"].ToString();
                    string[] eachParams = allParams.Split('/');

                    if (eachParams.Length > 0)
                    {
                        foreach (var parameter in eachParams)
                        {
                            //if manager is uninstalling
                            if (InstallData.Default.Properties[InstallContext.REMOVE].ToString().ToUpper() == "ALL")
                            {
                                //remove this env "if exist"
                                if (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable(parameter, EnvironmentVariableTarget.Machine)))
                                {
                                    // Setting a null value deletes the variable from the machine
                                    // scope.
                                    Environment.SetEnvironmentVariable(parameter, null, EnvironmentVariableTarget.Machine);
                                    Logger.WriteInfo(this.ToString(), string.Format("Remove EnvironmentVariable {0}", parameter));
                                }
                            }
                            else
                            {
                                // A listed name with no install property of its own is skipped
                                // silently.
                                if (InstallData.Default.Properties.ContainsKey(parameter))
                                {
                                    string envValue = InstallData.Default.Properties[parameter].ToString();
                                    string[] values = envValue.Split('/');
                                    if (values.Length > 0)
                                    {
                                        //create this env variable
                                        foreach (string value in values)
                                        {
                                            // Matching is by substring. With VAR_A =
                                            // "1033=en/1041=ja" and SpecificLCID "1041", the
                                            // second entry matches and VAR_A is set to "ja".
                                            if (value.Contains(InstallData.Default.Properties[InstallContext.SpecificLCID].ToString()))
                                            {
                                                string[] tokens = value.Split('=');
                                                // An entry with no '=' or more than one '=' does not
                                                // yield exactly two tokens, so nothing is set for
                                                // it.
                                                if (tokens.Length == 2)
                                                {
                                                    Environment.SetEnvironmentVariable(parameter, tokens[1], EnvironmentVariableTarget.Machine);
                                                    Logger.WriteInfo(this.ToString(), string.Format("Set EnvironmentVariable {0},{1}", parameter, tokens[1]));
                                                }
                                                // The search stops at the first entry that contains
                                                // the LCID, even if that entry was malformed, so
                                                // later entries are never tried.
                                                break;
                                            }
                                        }

                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                { 
                    // Logged as information, not as an error, and the exception text includes the
                    // stack trace.
                    Logger.WriteInfo(this.ToString(), string.Format("Failed to process EnvironmentParams: {0}", ex));
                }
            }
        }

        public override string ToString()
        {
            return "CreateEnvironmentParams";
        }
    }
}
