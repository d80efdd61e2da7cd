using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Configuration;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.HomeCenter.Properties;
using Inkjet.Localization;

namespace Inkjet.HomeCenter
{
    /// <summary>
    /// Entry point of AiOHomeCenter.exe: configuration, logging, culture and error handling are set
    /// up, the arguments are handed to ApplicationEnviornment, then the engine runs.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string assemblyPath = Path.GetDirectoryName(assembly.Location);
            Directory.SetCurrentDirectory(assemblyPath);

            // Before AppEngine and IpcUtilities are touched: their static fields read the
            // product configuration once.
            ProductConfigService.Instance.Initialize(Path.Combine(assemblyPath, @"ProductConfig.xml"),
                                                     assembly, @"Inkjet.HomeCenter.ProductConfig.xml");

            LoggerManager.Default.EnterLoggingStage("AiOHomeCenter.log", LogFileType.RollingFile, "HomeCenter");
            ErrorManager.Default.Initialize("HomeCenter");

            try
            {
                Thread.CurrentThread.CurrentUICulture = Localization.Localization.GetUICulture();

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.ThreadException += OnApplicationThreadException;

                UnhandledExpCapturer.UnhandledExpCapturer.Initialize();

                ParseArguments(args);

                new AppEngine().Run();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogLevel.Error, typeof(Program));
            }
            finally
            {
                LoggerManager.Default.ExitLoggingStage();
            }
        }

        /// <summary>
        /// "-Name" selects the start-up type; every other argument is a path. Paths stay null when
        /// there are none.
        /// </summary>
        private static void ParseArguments(string[] args)
        {
            List<string> paths = new List<string>();
            foreach (string arg in args)
            {
                if (arg.StartsWith("-", StringComparison.Ordinal))
                {
                    ApplicationEnviornment.StartupType =
                        (HomeCenterStartupType)Enum.Parse(typeof(HomeCenterStartupType), arg.Substring(1), true);
                }
                else
                {
                    paths.Add(arg);
                }
            }

            ApplicationEnviornment.Paths = paths.Count > 0 ? paths.ToArray() : null;
        }

        private static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            LoggerManager.Write(e.Exception, Resources.ThreadExceptionMessage, LogLevel.Error, sender);
        }
    }
}
