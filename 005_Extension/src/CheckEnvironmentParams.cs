/*
 * Makes per-user environment variables match values described in the action's Properties.
 * CheckEnvironmentParamsItems holds a '/'-separated list of property names. Each named property
 * holds '/'-separated NAME=value pairs. Each value is expanded and compared with the user-level
 * variable, and is written only when it differs. Execute wraps OnExecute so any failure is logged
 * instead of reaching the caller. For example, items "A/B" with A = "X=%TEMP%\x/Y=1" checks X and
 * Y, and does the same for B's pairs.
 */
namespace Extension
{
    using System;
    using System.Collections.Generic;

    using Evdelix.Runtime;
    using Evdelix.Utilities;
    using Inkjet.Diagnostics.ExceptionHandling;

    /// <summary>
    /// check environment parameter 
    /// </summary>
    public class CheckEnvironmentParams
    {
        #region Fields

        private IDictionary<string, object> properties;

        #endregion

        #region Properties

        public IDictionary<string, object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Execute action.
        /// </summary>
        public void Execute()
        {
            // Every exception from OnExecute ends here and is logged, including the one thrown
            // when Properties was never assigned.
            try
            {
                OnExecute();
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        private void OnExecute()
        {
            try
            {
                // If the list property is absent there is nothing to check. Names in the list that
                // have no matching property are skipped silently.
                if (this.Properties.ContainsKey(@"CheckEnvironmentParamsItems"))
                {
                    string itemStr = this.Properties[@"CheckEnvironmentParamsItems"].ToString();
                    string[] itemStrArry = itemStr.Split(@"/".ToCharArray());
                    if (itemStrArry.Length == 0)
                    {
                        return;
                    }

                    foreach (string itemStrArryItem in itemStrArry)
                    {
                        string[] paramItemArry;
                        if (this.Properties.ContainsKey(itemStrArryItem))
                        {
                            string value = this.Properties[itemStrArryItem].ToString();
                            string[] valueArry = value.Split(@"/".ToCharArray());

                            if (valueArry.Length == 0)
                            {
                                continue;
                            }

                            foreach (string valueItem in valueArry)
                            {
                                paramItemArry = valueItem.Split(@"=".ToCharArray());
                                // A pair without exactly one '=' stops the rest of this property's
                                // pairs, because this is a break and not a continue. For
                                // "A=1/B/C=3", A is handled, B breaks the loop, and C is never
                                // reached. A value that itself contains '=' counts as malformed
                                // too.
                                if (paramItemArry.Length != 2)
                                {
                                    break;
                                }

                                // %NAME% references are expanded against this process's
                                // environment, so the user variable receives the expanded text
                                // rather than the reference.
                                string variableValue = Environment.ExpandEnvironmentVariables(paramItemArry[1]);

                                // Only the per-user (HKCU) value is compared; machine-level values
                                // are ignored. Writing happens only on a mismatch, so values that
                                // are already correct are left untouched.
                                if (Environment.GetEnvironmentVariable(paramItemArry[0], EnvironmentVariableTarget.User) == variableValue)
                                {
                                    Logger.WriteInfo(this, string.Format("Environment variable {0},{1} is correct.", paramItemArry[0], variableValue));
                                }
                                else
                                {
                                    Environment.SetEnvironmentVariable(paramItemArry[0], variableValue, EnvironmentVariableTarget.User);
                                    Logger.WriteInfo(this, string.Format("Set Environment Variable {0},{1}", paramItemArry[0], variableValue));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override string ToString()
        {
            return "CheckEnvironmentParams";
        }

        #endregion
    }
}
