/*
 * Hands the WebDownloadPage property to Process.Start as a single string and logs any failure
 * instead of throwing it.
 */
namespace Extension
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Diagnostics;

    using Evdelix.Runtime;
    using Evdelix.Utilities;
    using Inkjet.Diagnostics.ExceptionHandling;

    /// <summary>
    /// Go to Web Installer Page after IS installer.
    /// </summary>
    public class GoToWebInstallerPage
    {
        private IDictionary<string, object> properties;

        public IDictionary<string, object> Properties { get => properties; set => properties = value; }

        /// <summary>
        /// Execute action..
        /// </summary>
        public void Execute()
        {
            try
            {
                // A missing entry or a null value throws here, and that exception ends up in the
                // catch below.
                string webInstallPage = this.Properties["WebDownloadPage"].ToString();
                // The whole property value is passed as the file name, with no arguments. What
                // opens depends on how the system resolves that string.
                Process.Start(webInstallPage);
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        public override string ToString()
        {
            return "GoToWebInstallerPage";
        }
    }
}
