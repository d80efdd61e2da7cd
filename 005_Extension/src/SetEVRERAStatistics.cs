/*
 * Makes sure a diagnostics XML file exists under the common application data folder, extracting a
 * default copy from an embedded resource when it is absent. It then passes the file's path to
 * EVRERAStatisticsHelper.ModifyStatisticsData. Errors are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evdelix.Runtime;
using Evdelix.Runtime.Utility;
using Evdelix.Utilities;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    public class SetEVRERAStatistics
    {
        #region IExtension Members

        /// <summary>
        /// Get or set the building extension work properties.
        /// </summary>
        /// <value>Properties collection.</value>
        private IDictionary<string, object> properties;
        public IDictionary<string, object> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;
            }
        }

        /// <summary>
        /// Execute action.
        /// </summary>
        public void Execute()
        {
            try
            {
                string allUserPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // On a typical system this resolves to a Diagnostics subfolder under ProgramData.
                string companyPath = Path.Combine(allUserPath,"Quavilor Inkjet\\Diagnostics");
                if (!Directory.Exists(companyPath))
                {
                    // Creates any missing parent directories as well.
                    Directory.CreateDirectory(companyPath);
                }

                companyPath = Path.Combine(companyPath, "TortazaDiagnosticsData.xml");
                if(!File.Exists(companyPath))
                {
                    // An existing file is never overwritten, so changes made on earlier runs are
                    // kept.
                    InstallCore.ExtractResourceStream("Evdelix.Runtime.TortazaDiagnosticsData.xml", companyPath);
                }

                // Runs every time, whether the file was just extracted or already existed.
                EVRERAStatisticsHelper.ModifyStatisticsData(companyPath);
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        #endregion

        #region Binding

        public override string ToString ()
        {
            return "SetEVRERAStatistics";
        }

        #endregion

    }
}
