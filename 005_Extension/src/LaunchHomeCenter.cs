/*
 * Starts the home center program found under the install target directory and records each step
 * with a timestamp. Messages are gathered in memory and written once at the end to
 * LaunchHomeCenter.log in the local application data folder, replacing any earlier log. Failures
 * during the launch are caught and recorded there with their stack trace rather than rethrown. The
 * final file write sits outside the try block.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using Evdelix.Utilities;
using Evdelix.Runtime;
using Extension.Properties;

namespace Extension
{
    public class LaunchHomeCenter
    {
        private IDictionary<String, Object>    properties;
       
        public IDictionary<String, Object> Properties
        {
            get { return properties; }
            set { properties = value; }
        }
       
        public void Execute()
        {
            var sb = new StringBuilder(string.Empty);
            sb.AppendFormat("{0:MM/dd/yy hh:mm:ss}: Congratulations! Begin Launch Home Center!\r\n", DateTime.Now);


            try
            {
                // Both path parts come from the property dictionary under resource-named keys; a
                // missing key throws here and is recorded by the catch below.
                var homeCenterPath = Path.Combine(this.Properties[Resources.TargetDir] as String, this.Properties[Resources.HomeCenterRelativePath] as String);
                sb.AppendFormat("{0:MM/dd/yy hh:mm:ss}: HomeCenter={1}\r\n", DateTime.Now, homeCenterPath);
                if (File.Exists(homeCenterPath))
                {
                    sb.AppendFormat("{0:MM/dd/yy hh:mm:ss}: Launch....\r\n", DateTime.Now);
                    // When the installer is not running as the system account, the program is
                    // started directly with its own folder as the working directory. Otherwise it
                    // is handed to ProcessUtils.LaunchProcessAsCurrentUser with no arguments.
                    bool isCurrentUserAsSystem = (bool)Evdelix.Runtime.InstallData.Default.Properties["IsCurrentUserAsSystem"];
                    if (!isCurrentUserAsSystem)
                    {
                        var info = new ProcessStartInfo(homeCenterPath);
                        info.WorkingDirectory = Directory.GetParent(homeCenterPath).FullName;
                        info.Arguments = "";
                        var process = new Process();
                        info.UseShellExecute = false;
                        process.StartInfo = info;
                        process.Start();
                    }
                    else
                    {
                        Inkjet.Utilities.ProcessUtils.LaunchProcessAsCurrentUser(homeCenterPath, "");
                    }
                 
                    sb.AppendFormat("{0:MM/dd/yy hh:mm:ss}: Launch home center successfully!\r\n", DateTime.Now);
                }
                else
                {
                    sb.AppendFormat("{0:MM/dd/yy hh:mm:ss}: Home center file not found!\r\n", DateTime.Now);
                }
                
            }
            catch (Exception ex)
            {
                sb.AppendFormat("{0:MM/dd/yy hh:mm:ss}: Error happened!.{1}\r\n", DateTime.Now, ex.Message);
                sb.AppendFormat("{0:MM/dd/yy hh:mm:ss}: Stack trace:{1}\r\n", DateTime.Now, ex.StackTrace);
            }

            var filepath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var logfile = Path.Combine(filepath, _logFilename);

            File.WriteAllText(logfile, sb.ToString());
        }

        public override string ToString()
        {
            return "LaunchHomeCenter";
        }

        private static readonly string _logFilename = "LaunchHomeCenter.log";
    }
}
