using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Inkjet.Configuration;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.ExceptionHandling;
using Inkjet.Diagnostics.Logging;
using Microsoft.Win32;
using Xunit;

namespace AiO.Tests
{
    [CollectionDefinition("ProductConfig", DisableParallelization = true)]
    public class ProductConfigCollection
    {
    }

    /// <summary>
    /// Loads the shipped ProductConfig.xml the way the programs do (beside the exe).
    /// </summary>
    internal static class ShippedConfig
    {
        public static string BinDir
        {
            // CodeBase: the test runner may load a shadow copy of AiO.dll.
            get { return Path.GetDirectoryName(new Uri(typeof(ProductConfigService).Assembly.CodeBase).LocalPath); }
        }

        public static void Load()
        {
            ProductConfigService.Instance.Initialize(Path.Combine(BinDir, "ProductConfig.xml"),
                typeof(ProductConfigService).Assembly, "ProductConfig.xml");
        }
    }

    [Collection("ProductConfig")]
    public class DiagnosticsTests : IDisposable
    {
        private const string ProgramKey = "AiO.Tests Diagnostics";
        private readonly string m_LogFolder = Path.Combine(Path.GetTempPath(), "aio-diag-" + Guid.NewGuid().ToString("N"));
        private readonly string m_LoggingKeyPath;

        public DiagnosticsTests()
        {
            ShippedConfig.Load();
            m_LoggingKeyPath = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty) + "\\Logging";
            using (RegistryKey logging = Registry.CurrentUser.CreateSubKey(m_LoggingKeyPath))
            {
                logging.SetValue("Logging Path", m_LogFolder);
                using (RegistryKey program = logging.CreateSubKey(ProgramKey))
                {
                    program.SetValue("Enabled", 1, RegistryValueKind.DWord);
                    program.SetValue("Level", 1, RegistryValueKind.DWord);
                }
            }
        }

        public void Dispose()
        {
            LoggerManager.Default.ExitLoggingStage();
            using (RegistryKey logging = Registry.CurrentUser.OpenSubKey(m_LoggingKeyPath, true))
            {
                if (logging != null)
                {
                    logging.DeleteSubKeyTree(ProgramKey, false);
                    logging.DeleteValue("Logging Path", false);
                }
            }
            if (Directory.Exists(m_LogFolder))
                Directory.Delete(m_LogFolder, true);
        }

        private string ReadLog()
        {
            LoggerManager.Default.ExitLoggingStage();
            return File.ReadAllText(Path.Combine(m_LogFolder, "Diagnostics Test Log.html"));
        }

        [Fact]
        public void LoggingStageWritesEntriesFilteredByPriorityAndCategory()
        {
            LoggerManager.Default.EnterLoggingStage("Diagnostics Test Log", LogFileType.UsedTime, ProgramKey);

            LoggerManager.Write("WarningKept", LogLevel.Warning, LogCategory.General, this);
            LoggerManager.Default.WriteLog("CategoryTooDetailed", 2, LogCategory.Debug, this);
            LoggerManager.Write("PriorityOutOfRange", 7, LogCategory.Error, this);
            LoggerManager.Write(new InvalidOperationException("ExceptionKept"), LogPriority.High, this);

            string log = ReadLog();
            Assert.Contains("WarningKept", log);
            Assert.Contains("ExceptionKept", log);
            Assert.Contains("class='exception'", log);
            Assert.DoesNotContain("CategoryTooDetailed", log);
            Assert.DoesNotContain("PriorityOutOfRange", log);
            Assert.True(File.Exists(Path.Combine(m_LogFolder, "Format.css")));
        }

        [Fact]
        public void DisabledProgramKeyWritesNothing()
        {
            using (RegistryKey program = Registry.CurrentUser.OpenSubKey(m_LoggingKeyPath + "\\" + ProgramKey, true))
            {
                program.SetValue("Enabled", 0, RegistryValueKind.DWord);
            }
            LoggerManager.Default.EnterLoggingStage("Diagnostics Test Log", LogFileType.Html, ProgramKey);

            LoggerManager.Write("NotWritten", LogLevel.Error, LogCategory.Error, this);

            Assert.DoesNotContain("NotWritten", ReadLog());
        }

        [Fact]
        public void LevelAboveTheRangeIsClampedAndLetsDebugEntriesThrough()
        {
            using (RegistryKey program = Registry.CurrentUser.OpenSubKey(m_LoggingKeyPath + "\\" + ProgramKey, true))
            {
                program.SetValue("Level", 7, RegistryValueKind.DWord);
            }
            LoggerManager.Default.EnterLoggingStage("Diagnostics Test Log", LogFileType.Html, ProgramKey);

            LoggerManager.Write("TraceKept", LoggingLevel.debug, LogCategory.Trace, this);

            Assert.Contains("TraceKept", ReadLog());
        }

        [Fact]
        public void TextStageWritesAUnicodePlainTextLog()
        {
            Directory.CreateDirectory(m_LogFolder);
            LoggerManager.Default.EnterLoggingStage("Diagnostics Test Log", LogFileType.TEXT, ProgramKey);

            Logger.Log(this, "StepFailed", 0);
            LoggerManager.Default.ExitLoggingStage();

            string log = File.ReadAllText(Path.Combine(m_LogFolder, "Diagnostics Test Log.txt"), System.Text.Encoding.Unicode);
            Assert.Contains("ERROR", log);
            Assert.Contains("StepFailed", log);
        }

        [Fact]
        public void LogRollsOverPastTwoMegabytes()
        {
            LoggerManager.Default.EnterLoggingStage("Diagnostics Test Log", LogFileType.Html, ProgramKey);
            string block = new string('x', 100 * 1024);
            for (int i = 0; i < 21; i++)
            {
                LoggerManager.Default.WriteLog("Block" + i + block, 2, LogCategory.INFO, this);
            }
            LoggerManager.Default.WriteLog("AfterRollover", 2, LogCategory.INFO, this);

            string log = ReadLog();
            string backup = File.ReadAllText(Path.Combine(m_LogFolder, "Diagnostics Test Log.html.bak"));
            Assert.StartsWith("<head>", log);
            Assert.Contains("AfterRollover", log);
            Assert.DoesNotContain("Block0", log);
            Assert.Contains("Block0", backup);
        }

        [Fact]
        public void ErrorManagerGivesIdCodeAndHelpPageOfTheUILanguage()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                ErrorManager.Default.Initialize("35");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");

                Assert.Equal("35-2000", ErrorManager.Default.GetErrorCodeStr((int)ErrorCode.FileNotFound));
                Assert.Contains("/de/", ErrorManager.Default.GetErrorURL((int)ErrorCode.FileNotFound));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void HandleExceptionLogsAndThrowsTheWrappedException()
        {
            LoggerManager.Default.EnterLoggingStage("Diagnostics Test Log", LogFileType.Html, ProgramKey);
            IOException original = new IOException("DiskGone");

            HomeCenterException thrown = Assert.Throws<HomeCenterException>(
                () => ExceptionManager.Default.HandleException(original, "Saving failed"));

            Assert.Equal("Saving failed", thrown.Message);
            Assert.Same(original, thrown.InnerException);
            Assert.Contains("DiskGone", ReadLog());
        }

        [Fact]
        public void UploadAndSdkVersionErrors_ShowDifferentCodes()
        {
            Assert.NotEqual(ErrorManager.Default.GetErrorCodeStr((int)ErrorCode.SdkVersionNotCompatible),
                ErrorManager.Default.GetErrorCodeStr((int)ErrorCode.DiagnosticsUploadUtilityNotFound));
            Assert.NotEqual(ErrorManager.Default.GetErrorCodeStr((int)ErrorCode.SdkVersionCheckException),
                ErrorManager.Default.GetErrorCodeStr((int)ErrorCode.DiagnosticsUploadFailedNoInternetConnection));
        }
    }
}
