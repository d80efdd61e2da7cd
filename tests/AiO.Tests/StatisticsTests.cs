using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using Inkjet.Statistics;
using Stubs.Printer;
using Xunit;

namespace AiO.Tests
{
    [Collection("ProductConfig")]
    public class StatisticsTests : IDisposable
    {
        private const string Printer = "Velneto AiO 5250";

        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "aio-stat-" + Guid.NewGuid().ToString("N"));

        public StatisticsTests()
        {
            Directory.CreateDirectory(m_Dir);
            Environment.SetEnvironmentVariable("AIO_PRINTER_DIR", m_Dir);
            Environment.SetEnvironmentVariable("AIO_SPOOLER_DIR", m_Dir);
            File.WriteAllLines(Path.Combine(m_Dir, "spooler.txt"), new[]
            {
                "printer|Velneto AiO 5250|Velneto AiO 5250|USB001|SN0001",
                "port|USB001|0|||",
                "default|Velneto AiO 5250",
            });
            ModelMapElement model = new ModelMapElement();
            model.Name = Printer;
            model.DriverName = Printer;
            model.SDKName = "Tron";
            ModelConfigurationService.Instance.Register(model);
            PrinterSdkStandIn.Install();
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(m_Dir, true);
            }
            catch (IOException)
            {
            }
        }

        [Fact]
        public void GetFirmwareData_PrinterDiagnosticsRecords_WritesSerialNumber()
        {
            // The record carries no language, so the collector takes it from the culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            PrinterSdkStandIn.Save("deviceSerialNumStr", "KX4711");
            string output = Path.Combine(m_Dir, "FirmwareData.xml");

            Assert.True(new DataAggregator().GetFirmwareData(Printer, output, 0));

            XmlDocument document = new XmlDocument();
            document.Load(output);
            Assert.Contains("KX4711", document.OuterXml);
        }

        /// <summary>A loopback server answering every POST with the given page.</summary>
        private static string Serve(string reply, out HttpListener listener)
        {
            int port = new Random().Next(20000, 40000);
            string prefix = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            HttpListener server = listener;
            new Thread(() =>
            {
                try
                {
                    HttpListenerContext context = server.GetContext();
                    new StreamReader(context.Request.InputStream).ReadToEnd();
                    byte[] body = Encoding.UTF8.GetBytes(reply);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (HttpListenerException)
                {
                }
            }) { IsBackground = true }.Start();
            return prefix + "statistics/upload";
        }

        [Theory]
        [InlineData("<a href=\"success.jsp\">ok</a>", true)]
        [InlineData("<a href=\"error.jsp\">rejected</a>", false)]
        public void Upload_ServerReply_SucceedsOnlyWithSuccessPage(string reply, bool expected)
        {
            string file = Path.Combine(m_Dir, "PrinterDataFile_SN0001.xml");
            File.WriteAllText(file, "<transmissionDetails><KSN>SN0001</KSN></transmissionDetails>");
            HttpListener listener;
            string url = Serve(reply, out listener);
            try
            {
                Assert.Equal(expected, new HttpDataUploader().Upload(url, file));
            }
            finally
            {
                listener.Close();
            }
        }
    
        private static readonly string Bin = Path.GetDirectoryName(typeof(DataAggregator).Assembly.Location);

        /// <summary>Runs Quavilor.statistics.exe from bin with this test's home, printer and spooler; returns its exit code.</summary>
        private int RunStatistics(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "Quavilor.statistics.exe " + arguments);
            start.WorkingDirectory = Bin;
            start.UseShellExecute = false;
            start.EnvironmentVariables["HOME"] = m_Dir;
            start.EnvironmentVariables["AIO_PRINTER_DIR"] = m_Dir;
            start.EnvironmentVariables["AIO_SPOOLER_DIR"] = m_Dir;
            start.EnvironmentVariables["LANG"] = "en_US.UTF-8";
            using (Process program = Process.Start(start))
            {
                Assert.True(program.WaitForExit(60000));
                return program.ExitCode;
            }
        }

        [Fact]
        public void StatisticsProgram_NamedPrinterNotInstalled_UploadsNothingAndExitsWithFailure()
        {
            Assert.Equal(255, RunStatistics("-name \"No Such Printer\"")); // -1: no printer's data was uploaded
        }

        [Fact]
        public void StatisticsProgram_HomeCenterData_UploadedWithAddedFieldsAndClearedOnlyAfterSuccess()
        {
            string diagnostics = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Velneto AiO", "Diagnostics");
            string homeCenterData = Path.Combine(diagnostics, "HomeCenterDiagnosticsData.xml");
            string uploads = Path.Combine(m_Dir, "uploads");
            Directory.CreateDirectory(diagnostics);
            File.WriteAllText(homeCenterData, "<transmissionDetails><transmissionValue><dataElementName>NUM_HC_LAUNCH</dataElementName>"
                + "<dataElementValue>7</dataElementValue></transmissionValue></transmissionDetails>");

            Assert.Equal(255, RunStatistics("-l uninstall")); // no server: the upload fails
            Assert.True(File.Exists(homeCenterData));

            ProcessStartInfo start = new ProcessStartInfo("mono", "UpdateServer.exe http://127.0.0.1:8765/ UpdateServerFeed \"" + uploads + "\"");
            start.WorkingDirectory = Bin;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process server = Process.Start(start))
            {
                try
                {
                    Assert.StartsWith("serving", server.StandardOutput.ReadLine());
                    Assert.Equal(0, RunStatistics("-l uninstall"));
                }
                finally
                {
                    server.Kill();
                }
            }

            Assert.False(File.Exists(homeCenterData));
            XmlDocument upload = new XmlDocument();
            upload.Load(Directory.GetFiles(uploads)[0]);
            Func<string, string> value = name => upload.SelectSingleNode("//transmissionValue[dataElementName='" + name + "']/dataElementValue").InnerText;
            Assert.Equal("7", value("NUM_HC_LAUNCH"));
            Assert.Equal("2", value("LAST_UPLOAD")); // LastUploadEnum.Uninstall
            Assert.NotEmpty(value("HOST_PC_ID"));
            Assert.NotEmpty(value("HC_VER"));
            Assert.Equal("2", upload.SelectSingleNode("/transmissionDetails/transmissionId").InnerText);
        }

        [Fact]
        public void LanguageCodeMap_CultureWithoutRegion_TakesLanguageFromUICulture()
        {
            // A system without regional settings (the C locale) runs under the invariant culture, which has no region.
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            System.Globalization.CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de");

                Assert.Equal("German", LocaleCodeUtility.LanguageCodeMap(0));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void StatisticsProgram_CollectOnly_UploadsNothingAndKeepsHomeCenterData()
        {
            string diagnostics = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Velneto AiO", "Diagnostics");
            string homeCenterData = Path.Combine(diagnostics, "HomeCenterDiagnosticsData.xml");
            string uploads = Path.Combine(m_Dir, "uploads");
            Directory.CreateDirectory(diagnostics);
            File.WriteAllText(homeCenterData, "<transmissionDetails><transmissionValue><dataElementName>NUM_HC_LAUNCH</dataElementName>"
                + "<dataElementValue>7</dataElementValue></transmissionValue></transmissionDetails>");

            ProcessStartInfo start = new ProcessStartInfo("mono", "UpdateServer.exe http://127.0.0.1:8765/ UpdateServerFeed \"" + uploads + "\"");
            start.WorkingDirectory = Bin;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process server = Process.Start(start))
            {
                try
                {
                    Assert.StartsWith("serving", server.StandardOutput.ReadLine());
                    RunStatistics("-c -l uninstall");
                }
                finally
                {
                    server.Kill();
                }
            }

            bool kept = File.Exists(homeCenterData);
            File.Delete(homeCenterData);
            Assert.True(!Directory.Exists(uploads) || Directory.GetFiles(uploads).Length == 0);
            Assert.True(kept);
        }

        [Fact]
        public void FirmwareRecords_CustomAndPlainPrintCounters_AreKeptApart()
        {
            // Header with the data length 32 as decimal digit bytes, 16 skipped bytes, then two
            // 8-byte records: field 217 (custom prints) = 5 and field 218 (plain prints) = 7.
            byte[] data = new byte[100];
            data[18] = 3; data[19] = 2;
            BitConverter.GetBytes(217 | 8 << 16).CopyTo(data, 36);
            BitConverter.GetBytes(5).CopyTo(data, 40);
            BitConverter.GetBytes(218 | 8 << 16).CopyTo(data, 44);
            BitConverter.GetBytes(7).CopyTo(data, 48);
            var fields = (System.Collections.Generic.IDictionary<string, string>)typeof(FwV2DataCollector)
                .GetMethod("GetProperties", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(new FwV2DataCollector(), new object[] { data });
            Assert.Equal(new[] { "5", "7" }, System.Linq.Enumerable.OrderBy(fields.Values, v => v));
        }

        [Fact]
        public void FileConfig_WithoutIntervalNodes_GivesTheDefaultIntervals()
        {
            StatisticsFileConfigManager config = new StatisticsFileConfigManager();
            Assert.Equal(StatisticsDefaultConfiguration.DataAggregatingInterval, config.DataAggregatingInterval);
            Assert.Equal(StatisticsDefaultConfiguration.ServiceCheckingInterval, config.ServiceCheckingInterval);
        }
    }
}
