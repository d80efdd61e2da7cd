/*
 * Runs one statistics collection and upload pass. It parses command-line switches and decides
 * whether a scheduled run should go ahead. Then, for one named printer or every installed printer,
 * it reads firmware data, merges it with the software data XML files in the diagnostics folder,
 * and sends the merged file with HttpDataUploader. Startup drives the pass and calls
 * CollectAndUpload per printer; they share the fields set by ProcessArgs, the in-memory upload log
 * opened before the printer loop and saved after it, and the list of serial numbers that
 * succeeded. ProcessArgs must run before Startup, and InitializeConfigManager before anything
 * reads m_ConfigManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using Inkjet.Configuration;
using Inkjet.Configuration.AiO;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Hardware;
using Inkjet.Statistics;
using Inkjet.Utilities;
using Microsoft.Win32;

namespace Velneto.Statistics
{
    using System.Text;
    using System.Xml;

    using ConfigurationManager = System.Configuration.ConfigurationManager;

    /// <summary>
    /// The statistics data uploading utility.
    /// </summary>
    internal class StatisticsDataUploader
    {
        #region Const

        /// <summary>
        /// The firmware data file format.
        /// </summary>
        private const string FwDataFileFormat = "FirmwareData_{0}.xml";

        /// <summary>
        /// The aggregated data file format.
        /// </summary>
        private const string OutputDataFileFormat = "PrinterDataFile_{0}.xml";

        /// <summary>
        /// The firmware data file pattern.
        /// </summary>
        private const string FwDataFilePattern = @"FirmwareData_.*\.xml";

        /// <summary>
        /// The aggregated data file pattern.
        /// </summary>
        private const string OutputDataFilePattern = @"PrinterDataFile_.*\.xml";

        /// <summary>
        /// The file name of upload log.
        /// </summary>
        private const string UploadLogFilename = "UploadLog.xml";

        /// <summary>
        /// Name of the registry value under the statistics key that holds the host PC id;
        /// GetHostPcId reads it first and writes it there when it had to find the id elsewhere.
        /// </summary>
        private const string HostPcIdValueName = "HOST_PC_ID";

        /// <summary>
        /// The transmission id of a scheduled uploading.
        /// </summary>
        private const int ScheduledTransmissionId = 1;

        /// <summary>
        /// The transmission id of any other uploading.
        /// </summary>
        private const int OtherTransmissionId = 2;

        /// <summary>
        /// The printer state while printing.
        /// </summary>
        private const uint PrinterStatePrinting = 14;

        #endregion

        #region Static fields

        /// <summary>
        /// The statistics registry key name.
        /// </summary>
        private static readonly string StatisticsRegKeyName = Path.Combine(
            Path.Combine("Software", ProductConfigService.Instance.GetStringValue("SoftwareCommonAppData", string.Empty)), "Statistics");

        /// <summary>
        /// Static cache behind ProductSkuConfiguration, shared by all instances.
        /// </summary>
        private static ProductSkuConfigurationSection m_ProductSkuConfiguration;

        #endregion

        #region Fields

        /// <summary>
        /// The printer name.
        /// </summary>
        private string m_PrinterName = string.Empty;

        /// <summary>
        /// True, to just collect firmware data, false is the current status is LastUpload.
        /// </summary>
        private bool m_JustCollectFwData;

        /// <summary>
        /// The transmission id of this uploading.
        /// </summary>
        private int m_TransmissionId = OtherTransmissionId;

        /// <summary>
        /// The LastUpload value.
        /// </summary>
        private LastUploadEnum m_LastUploadValue;

        /// <summary>
        /// The printers uploaded successfully.
        /// </summary>
        private readonly List<string> m_UploadedPrinters = new List<string>();

        /// <summary>
        /// The collection upload log.
        /// </summary>
        private XmlDocument m_UploadLogDocument;

        /// <summary>
        /// Chosen by InitializeConfigManager at the start of Startup and null until then; supplies
        /// the collection-enabled flag and the two intervals that CollectionDataCheck and DateCheck
        /// compare against elapsed minutes.
        /// </summary>
        private IStatisticsConfigManager m_ConfigManager;

        #endregion

        #region Properties

        /// <summary>
        /// Configuration section read only by GetPrinterModelConfiguration, as its fallback.
        /// </summary>
        private static ProductSkuConfigurationSection ProductSkuConfiguration
        {
            get
            {
                // Loaded lazily; the as-cast gives null when the section is absent or of another
                // type, so the field stays null and the lookup repeats on later accesses.
                if (m_ProductSkuConfiguration == null)
                {
                    m_ProductSkuConfiguration = ConfigurationManager.GetSection("ProductSkuConfiguration") as ProductSkuConfigurationSection;
                }
                return m_ProductSkuConfiguration;
            }
        }

        /// <summary>
        /// The statistics data folder to save/read data.
        /// </summary>
        private string OutputFilePath
        {
            // Recomputed on every access from the machine-wide common application data folder and
            // the DiagnosticsFolder product setting; if that setting is empty, Path.Combine
            // returns the common folder itself. Firmware, aggregated, software and upload log
            // files all sit directly in this folder.
            get
            {
                string ApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string diagnosticsFolder = ProductConfigService.Instance.GetStringValue("DiagnosticsFolder", string.Empty);
                string dataFolder = Path.Combine(ApplicationData, diagnosticsFolder);

                return dataFolder;
            }
        }

        /// <summary>
        /// Gets the upload log path.
        /// </summary>
        private string UploadLogPath
        {
            // UploadLog.xml sits beside the data files, which is why GetSwDataFiles has to skip it
            // by name.
            get { return Path.Combine(OutputFilePath, UploadLogFilename); }
        }

        /// <summary>
        /// Gets a value indicating whether is it a schedule uploading.
        /// </summary>
        private bool IsScheduledUpload
        {
            // True only after ProcessArgs has seen -s; any other run keeps OtherTransmissionId.
            // The id is also passed into the aggregated data.
            get { return m_TransmissionId == ScheduledTransmissionId; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the uploading with the given command arguments.
        /// </summary>
        public void Run(string[] args)
        {
            // ProcessArgs must run first because Startup reads the fields it sets; an exception
            // from either is logged rather than rethrown, and the finally block writes the
            // shut-down message on every path.
            try
            {
                this.ProcessArgs(args);
                this.Startup();
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, Inkjet.Diagnostics.Logging.LogCategory.Error, typeof(StatisticsDataUploader));
            }
            finally
            {
                this.Shutdown();
            }
        }

        /// <summary>
        /// Start up.
        /// </summary>
        private void Startup()
        {
            LoggerManager.Write(@"Statistics uploading start up.", LogCategory.Info, LogCategory.StartOperation, this);

            // Logs the parsed switches; it runs before the config manager exists, so it reads only
            // fields set by ProcessArgs.
            this.LogStartUpArgs();

            Thread.CurrentThread.Name = "VelnetoAiODataCollection";

            // init the config manager at the first time
            this.InitializeConfigManager();

            // Only scheduled runs are gated by the enabled flag and the recent-file check; other
            // runs go straight to collection.
            var needCollect = false;

            if (this.IsScheduledUpload)
            {
                // A disabled scheduled run returns here, before the inner try, so that try's
                // finally does not run and Environment.ExitCode is not set by this method.
                if (!m_ConfigManager.StatisticsCollectionEnabled)
                {
                    LoggerManager.Write("Scheduled upload is disabled.", LogCategory.Info, LogCategory.StartOperation, this);
                    return;
                }

                // False when some aggregated data file was written within the aggregating
                // interval, which ends the run the same way as above.
                needCollect = this.CollectionDataCheck();
                LoggerManager.Write("needCollect = " + needCollect, LogCategory.Info, LogCategory.StartOperation, this);

                if (!needCollect)
                {
                    return;
                }
            }

            // The software data list is taken once, before any printer is handled, and the same
            // array is merged into every printer's aggregated file.
            var swDataFiles = this.GetSwDataFiles(this.OutputFilePath);

            try
            {
                // Loads or recreates the upload log; if both fail the document field is null and
                // the later log steps are skipped.
                this.OpenUploadLog();

                // Cleared so the exit code and the log reflect only printers handled in this pass.
                this.m_UploadedPrinters.Clear();

                // An empty name means no -name switch was given and a null name comes from -name
                // as the last argument; both lead to collecting from every installed printer.
                if (string.IsNullOrEmpty(m_PrinterName))
                {
                    LoggerManager.Write("Try to collect data for the current connected printers.", LogCategory.Info, LogCategory.StartOperation, this);

                    // wait up to 5 seconds to give time for the printers to be initialized.
                    var printers = new AiOPrinters();
                    printers.UpdatePrinterStatus = false;
                    printers.Initialize(string.Empty);
                    // Polls every 500 ms: ten checks with a sleep after each, so at most about 5
                    // seconds pass before the final check below.
                    for (var i = 0; i < 5000; i += 500)
                    {
                        if (printers.IsInitialized)
                        {
                            break;
                        }

                        Thread.Sleep(500);
                    }

                    // This return is inside the try, so the finally still saves the log and sets
                    // the exit code to -1, since no printer was added.
                    if (!printers.IsInitialized)
                    {
                        LoggerManager.Write("AiOPrinters fails to initialize. Unable to retrieve the list of installed printers.", LogCategory.Info, LogCategory.Error, this);
                        return;
                    }

                    // collection from every printers
                    var installedPrinters = new List<AiOPrinter>(printers.InstalledPrinters);
                    // Each printer is handled on its own: an exception from CollectAndUpload is
                    // logged and the loop moves on to the next printer.
                    foreach (var installPrinter in installedPrinters)
                    {
                        var trace = "Try to collect data for the printer: " + installPrinter;
                        LoggerManager.Write(trace, LogCategory.Info, LogCategory.StartOperation, this);

                        var serialNumber = string.Empty;
                        var succeed = false;
                        try
                        {
                            succeed = this.CollectAndUpload(installPrinter.PrinterName, swDataFiles, out serialNumber);
                        }
                        catch (Exception ee)
                        {
                            LoggerManager.Write(ee, LogCategory.Error, this);
                        }

                        // Only successful printers contribute a serial number. In a collect-only
                        // run success means the firmware data was read, so exit code 0 then
                        // reports collection rather than upload.
                        if (succeed)
                        {
                            m_UploadedPrinters.Add(serialNumber);
                        }
                    }
                }
                else
                {
                    LoggerManager.Write("Try to collect data for printer: " + m_PrinterName, LogCategory.Info, LogCategory.StartOperation, this);

                    var serialNumber = string.Empty;
                    var succeed = false;

                    // Same per-printer handling as the loop above, for the single printer named by
                    // -name.
                    try
                    {
                        succeed = this.CollectAndUpload(m_PrinterName, swDataFiles, out serialNumber);
                    }
                    catch (Exception e)
                    {
                        LoggerManager.Write(e, LogCategory.Error, this);
                    }

                    if (succeed)
                    {
                        m_UploadedPrinters.Add(serialNumber);
                    }
                }

                // The software data went out with every uploaded printer's data, so it is cleared
                // once, after all printers; with no upload (or a collect-only run) it stays for
                // the next run.
                if (m_UploadedPrinters.Count != 0 && !m_JustCollectFwData)
                {
                    this.ClearSwData(swDataFiles);
                }

                #region Update log file

                // Records the upload time of each successful serial in memory; the entries reach
                // disk only when CloseUploadLog saves the document in the finally block.
                this.RefreshUpdateLog(m_UploadedPrinters);

                #endregion
            }
            finally
            {
                // Runs on every path that reached the inner try, including the early return when
                // the printer list fails to initialise.
                this.CloseUploadLog();

                // set printer application exit code:
                // 0: indicate success (some printers might fail to be uploaded)
                // -1: indicate fail (No printer is uploaded)
                Environment.ExitCode = m_UploadedPrinters.Count != 0 ? 0 : -1;
            }
        }

        /// <summary>
        /// Shut down.
        /// </summary>
        private void Shutdown()
        {
            LoggerManager.Write(@"Statistics uploading shut down.", LogCategory.Info, LogCategory.StartOperation, this);
        }

        /// <summary>
        /// Get fw data file.
        /// </summary>
        /// <param name="swDataFolder">The software data folder.</param>
        /// <returns>File list.</returns>
        private string[] GetSwDataFiles(string swDataFolder)
        {
            // Returns full paths of the *.xml files in the folder other than firmware data files,
            // aggregated data files and the upload log; whatever remains is treated as software
            // data to merge.
            var swDataFiles = new List<string>();

            FileInfo[] files;

            // If the folder is missing or cannot be listed, the error is logged and an empty array
            // is returned, so each printer is handled with no software files.
            try
            {
                var folder = new DirectoryInfo(swDataFolder);
                files = folder.GetFiles("*.xml");
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.Error, this);

                return swDataFiles.ToArray();
            }

            try
            {
                // remove FirmwareData_*.xml files (can not just take before or last digit as the filter condition)
                // and PrinterDataFile_*.xml
                foreach (var file in files)
                {
                    // The patterns are not anchored, so a name that merely contains one, such as
                    // MyFirmwareData_1.xml, is also excluded; matching ignores case, as does the
                    // comparison with the log name.
                    var match = Regex.Match(file.Name, FwDataFilePattern, RegexOptions.IgnoreCase);
                    if (!match.Success)
                    {
                        match = Regex.Match(file.Name, OutputDataFilePattern, RegexOptions.IgnoreCase);
                        if (!match.Success)
                        {
                            if (string.Compare(file.Name, UploadLogFilename, true) != 0)
                            {
                                swDataFiles.Add(file.FullName);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An error partway through the loop keeps the files already accepted.
                LoggerManager.Write(e, LogCategory.Error, this);
            }

            return swDataFiles.ToArray();
        }

        /// <summary>
        /// Deletes the swData files.
        /// </summary>
        /// <param name="swDataFiles">The soft data file names.</param>
        private void ClearSwData(string[] swDataFiles)
        {
            // Called only after at least one upload succeeded; files already gone are skipped, and
            // a file that cannot be deleted is logged without stopping the rest.
            foreach (var swDataFile in swDataFiles)
            {
                try
                {
                    if (!File.Exists(swDataFile))
                    {
                        continue;
                    }

                    File.Delete(swDataFile);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogCategory.Error, this);
                }
            }
        }

        /// <summary>
        /// Collect diagnostics data and upload it
        /// </summary>
        /// <param name="printerName">Printer name.</param>
        /// <param name="swDataFiles">The sw data files.</param>
        /// <param name="serialNumber">Return serial number.</param>
        /// <returns>True if collect and upload successfully, false if not.</returns>
        private bool CollectAndUpload(string printerName, string[] swDataFiles, out string serialNumber)
        {
            // Set to null first so the out parameter is assigned on every early false return; the
            // caller reads it only when true is returned.
            serialNumber = null;

            // Get the SDK.
            var sdk = SDKService.SelectUsingPrinterName(printerName);
            // No SDK matched this printer name, so the printer is skipped.
            if (null == sdk)
            {
                var stringBuilder = new StringBuilder();
                stringBuilder.Append(printerName);
                stringBuilder.Append(" is not supported.");

                LoggerManager.Write(stringBuilder.ToString(), LogCategory.Info, LogCategory.Error, this);

                return false;
            }

            // The SDK's own check decides whether the printer is handled at all; other printers
            // are logged and skipped.
            var velnetoPrinter = IsVelnetoPrinter(sdk, printerName);
            if (!velnetoPrinter)
            {
                var stringBuilder = new StringBuilder();
                stringBuilder.Append(printerName);
                stringBuilder.Append(" is not a Velneto printer.");

                LoggerManager.Write(stringBuilder.ToString(), LogCategory.Info, LogCategory.Error, this);

                return false;
            }

            // Get the printer status.
            IPrinterStatus printerStatus = Win32.GetPrinterStatus(printerName);
            // Without a status there is no serial number, and every file name below is built from
            // it.
            if (null == printerStatus)
            {
                LoggerManager.Write(@"Get printer status failed.", LogCategory.Info, LogCategory.Error, this);
                return false;
            }

            // Get serial number.
            serialNumber = printerStatus.DeviceSerialNumStr;

            // Generate the firmware data file path.
            var fwDataFileName = string.Format(FwDataFileFormat, serialNumber);
            // One firmware file per serial: serial ABC123 gives FirmwareData_ABC123.xml in
            // OutputFilePath, and the same serial names the aggregated file below.
            var fwDataFilePath = Path.Combine(this.OutputFilePath, fwDataFileName);

            // Gets the data version
            var dataVersion = this.GetPresetDataVersion();
            // A preset version of 0 (no registry key or value) falls back to the model
            // configuration found by driver name, used only when positive; otherwise 0 is passed
            // on.
            if (dataVersion == 0)
            {
                var printerInfo = Win32.GetPrinterInfo(printerName);
                var modelConfig = ModelConfigurationHelper.GetModelConfigurationByDriverName(printerInfo.pDriverName);
                if (modelConfig.DiagnosticsDataVersion > 0)
                {
                    dataVersion = modelConfig.DiagnosticsDataVersion;
                }
            }

            var result = false;

            // Firmware data is not read while the printer reports the printing state; result stays
            // false and an earlier firmware file, if present, is used below.
            if (printerStatus.State != PrinterStatePrinting)
            {
                result = this.GetFwData(printerName, fwDataFilePath, dataVersion);
                if (!result)
                {
                    string printerString = string.Format("Get firmware data failed for {0}.", printerName);
                    LoggerManager.Write(printerString, LogCategory.Error, LogCategory.Error, this);
                }
            }

            // Returns before aggregation and upload. ProcessArgs sets this flag when the
            // collect-only option is given.
            if (m_JustCollectFwData)
            {
                // In collect-only mode the return value is whether fresh firmware data was read,
                // and no older file is considered.
                return result;
            }

            var fileExisted = File.Exists(fwDataFilePath);

            // Without fresh or earlier firmware data there is nothing to aggregate. After a
            // successful upload the file has been renamed to .bak, so a later run whose read fails
            // stops here.
            if (!fileExisted)
            {
                return false;
            }

            if (!result)
            {
                LoggerManager.Write("Upload using most recent data.", LogCategory.Info, LogCategory.StartOperation, this);
            }

            // Generate the uploaded data file path.
            var postDataFileName = string.Format(OutputDataFileFormat, serialNumber);
            // Aggregated file for the same serial, e.g. PrinterDataFile_ABC123.xml.
            var postDataFilePath = Path.Combine(this.OutputFilePath, postDataFileName);

            // Aggregate the two kinds of data.
            this.AggregateData(fwDataFilePath, swDataFiles, postDataFilePath);

            // Aggregation has already rewritten the output file before this interval check, so a
            // printer that is not yet due still gets a fresh PrinterDataFile, whose write time
            // CollectionDataCheck looks at on later scheduled runs.
            if (IsScheduledUpload)
            {
                // The interval cleck. If it's not time to upload the target printer, it will go on next printer uploading.
                var intervalCheck = this.DateCheck(serialNumber);
                // DateCheck returns true when too little time has passed since this serial's last
                // logged upload.
                if (intervalCheck)
                {
                    LoggerManager.Write(@"Date check failed.", LogCategory.Info, LogCategory.Error, this);
                    return false;
                }
            }

            // Uploads the data file.
            result = this.UploadFile(postDataFilePath);

            // Both files are renamed to .bak only after a successful upload; after a failure they
            // stay in place, and the firmware file can be reused by the next run.
            if (result)
            {
                this.BackupFile(fwDataFilePath);

                this.BackupFile(postDataFilePath);
            }

            return result;
        }

        /// <summary>
        /// Gets the firmware data using DataAggregator.
        /// </summary>
        /// <param name="printerName">Printer name.</param>
        /// <param name="fwFileName">The firmware file name.</param>
        /// <param name="dataVersion">The version of statistics data api</param>
        /// <returns>True if get fw data successfully, false if not.</returns>
        private bool GetFwData(string printerName, string fwFileName, int dataVersion)
        {
            // A new aggregator per call; any exception while reading the firmware data is logged
            // and reported as false.
            IDataAggregator treatment = new DataAggregator();
            var result = false;
            try
            {
                result = treatment.GetFirmwareData(printerName, fwFileName, dataVersion);
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.Error, this);
            }

            return result;
        }

        /// <summary>
        /// Uploads the fw data file.
        /// </summary>
        /// <param name="fileToUpload">The firmware data file to be uploaded.</param>
        /// <returns>True if upload successfully, false if not.</returns>
        private bool UploadFile(string fileToUpload)
        {
            // Every failure, including exceptions, is reported as false to CollectAndUpload, which
            // then skips the backup.
            try
            {
                // if no Internet connection, cannot upload
                if (!InternetStatus.IsConnectedToInternet())
                {
                    LoggerManager.Write("No Internet connection available.", LogCategory.Error, LogCategory.Error, this);
                    return false;
                }

                // The aggregated file can be absent when aggregation failed and no earlier file
                // exists.
                if (!File.Exists(fileToUpload))
                {
                    return false;
                }

                // we need to create a new instance every time to refresh url
                IDataUploader uploader = new HttpDataUploader();
                // The target comes from the StatisticsCollectionUrl product setting, with an empty
                // string as default.
                var url = ProductConfigService.Instance.GetStringValue("StatisticsCollectionUrl", string.Empty);
                var result = uploader.Upload(url, fileToUpload);
                return result;
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.Error, this);
                return false;
            }
        }

        /// <summary>
        /// Aggregate the firmware data and sw data in an aggregated file.
        /// </summary>
        /// <param name="fwDataFilePth">The firmware data file path.</param>
        /// <param name="swDataFiles">The sw data file paths.</param>
        /// <param name="outputFilePath">The output data file path.</param>
        private void AggregateData(string fwDataFilePth, string[] swDataFiles, string outputFilePath)
        {
            // Failures are logged but not returned, so CollectAndUpload continues; UploadFile then
            // sends whatever file exists at the output path, if any.
            IDataAggregator treatment = new DataAggregator();

            try
            {
                // GetHostPcId can throw ApplicationException when the statistics registry key
                // cannot be opened; the catch below logs it and no aggregation takes place.
                var hostPcId = this.GetHostPcId();
                // The LastUpload value and transmission id from the command line travel with the
                // data.
                var result = treatment.AggregateData(fwDataFilePth, swDataFiles, outputFilePath, m_LastUploadValue, m_TransmissionId, hostPcId);
                if (!result)
                {
                    string printerString = string.Format("Data aggregation failed.");
                    LoggerManager.Write(printerString, LogCategory.Error, LogCategory.Error, this);
                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Checks if the upload interval has been met.
        /// </summary>
        /// <param name="serialNumber">The serial number of the printer.</param>
        /// <returns>If unsuccessful, TRUE is returned; otherwise, false is returned.</returns>
        private bool DateCheck(string serialNumber)
        {
            // A serial with no log entry, or no log at all, gets year 1, so the difference is very
            // large and the check passes.
            var lastUploadTime = this.GetLastUploadTime(serialNumber);
            var diff = DateTime.Now - lastUploadTime;
            // Elapsed minutes are rounded: a last upload 90 minutes ago with an interval of 1440
            // gives 90 < 1440, so true, and the printer is skipped this run.
            var interval = (int)Math.Round(diff.TotalMinutes);
            return interval < m_ConfigManager.DataUploadingInterval;
        }

        /// <summary>
        /// Create an upload log.
        /// </summary>
        /// <param name="uploadLogPath">The path to upload log file.</param>
        private void CreateUploadLogFile(string uploadLogPath)
        {
            // create dir if not exists
            var fileInfo = new FileInfo(uploadLogPath);
            // An existing file here is one that failed to load, so it is replaced; otherwise the
            // folder is created if missing.
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }
            else if (null != fileInfo.Directory && !fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();
            }

            // write file
            var xmlDoc = new XmlDocument();

            // The new log holds only an XML declaration and an empty UploadLog root, the element
            // the XPath queries elsewhere start from.
            var xmlDecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", string.Empty);
            xmlDoc.AppendChild(xmlDecl);

            XmlNode root = xmlDoc.CreateElement(string.Empty, "UploadLog", string.Empty);
            xmlDoc.AppendChild(root);

            // A write failure is only logged; the second Load in OpenUploadLog then fails and the
            // log is disabled for this run.
            try
            {
                using (var fs = File.Create(uploadLogPath))
                {
                    xmlDoc.Save(fs);
                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Gets the date time in the log for the specified printer serial number.
        /// </summary>
        /// <param name="serialNumber">The serial number of the printer.</param>
        /// <returns>The last upload time.</returns>
        private DateTime GetLastUploadTime(string serialNumber)
        {
            if (null != m_UploadLogDocument)
            {
                // Selects the Printer element whose SerialNumber child equals the serial, the
                // shape RefreshUpdateLog creates.
                string path = string.Format("/UploadLog/Printer[SerialNumber='{0}']/LastUploadTime", serialNumber);

                XmlNode lastUpload = m_UploadLogDocument.SelectSingleNode(path);
                if (null != lastUpload)
                {
                    // Parses with the current culture, matching the DateTime.Now.ToString() text
                    // written by RefreshUpdateLog; a parse error propagates out of
                    // CollectAndUpload to its caller's catch.
                    var lastUploadTime = DateTime.Parse(lastUpload.InnerText);
                    return lastUploadTime;
                }
            }

            // lastUpload does not exist
            return new DateTime(1, 1, 1);
        }

        /// <summary>
        /// Returns stamp of the statistics data collector
        /// </summary>
        /// <returns>The Diagnostics Version</returns>
        private int GetPresetDataVersion()
        {
            // The key path under HKEY_LOCAL_MACHINE comes from the StatisticsRegKeyPath setting
            // and is opened read-only.
            string regKey = ProductConfigService.Instance.GetStringValue("StatisticsRegKeyPath", string.Empty);

            var dataVersion = 0;

            try
            {
                // A missing key or value yields 0; a value not stored as an integer makes the cast
                // throw, which is logged and also yields 0.
                using (var key = Registry.LocalMachine.OpenSubKey(regKey, false))
                {
                    if (key != null)
                    {
                        dataVersion = (int)key.GetValue("DiagnosticsVersion", 0);
                    }
                }
            }
            catch (Exception exc)
            {
                LoggerManager.Write(exc.ToString(), LogCategory.Error, LogCategory.Debug, this);
            }

            return dataVersion;
        }

        /// <summary>
        /// Gets a value indicating whether it is a Velneto printer.
        /// </summary>
        /// <param name="sdk">The SDK of the selected model.</param>
        /// <param name="printerName">Printer name.</param>
        /// <returns>True if it is a Velneto printer, false if not.</returns>
        private static bool IsVelnetoPrinter(IAiOSDK sdk, string printerName)
        {
            // A null SDK or an empty name counts as not handled.
            if (null == sdk || string.IsNullOrEmpty(printerName))
            {
                return false;
            }

            var result = sdk.IsVelnetoPrinter(printerName);
            return result;
        }

        /// <summary>
        /// Backup file using file extension as .bak.
        /// </summary>
        /// <param name="filename">The file name to be backuped.</param>
        private void BackupFile(string filename)
        {
            // Nothing to do when the file is already gone.
            if (!File.Exists(filename))
            {
                return;
            }

            // The backup name appends .bak to the full name, e.g. FirmwareData_ABC123.xml.bak;
            // since the file is moved, the original name no longer exists afterwards.
            var backFileName = filename + ".bak";

            // delete backup file before backup again.
            if (File.Exists(backFileName))
            {
                try
                {
                    File.Delete(backFileName);
                }
                catch (Exception e2)
                {
                    LoggerManager.Write(e2, "Error occurs when deleting the existed backup file.", LogCategory.Error, this);
                }
            }

            try
            {
                // File.Move fails when the target exists, which is why the old backup is deleted
                // first; if that delete failed, this move fails too. An exception from either call
                // here lands in the catch below.
                File.Move(filename, backFileName);
                FileSecurityUtil.GrantUsersFullControl(backFileName);
            }
            catch (Exception e1)
            {
                LoggerManager.Write(e1, "Error occurs when backing up the target file.", LogCategory.Error, this);

                // avoid upload again. if file is still alive.
                try
                {
                    File.Delete(filename);
                }
                catch (Exception e3)
                {
                    LoggerManager.Write(e3, "Error occurs when deleting the target file.", LogCategory.Error, this);
                }
            }
        }

        /// <summary>
        /// Processes arguments.
        /// </summary>
        /// <param name="args">Command arguments.</param>
        private void ProcessArgs(string[] args)
        {
            // A null array leaves every field at its default: unscheduled, default LastUpload
            // value, full upload, all printers.
            if (null == args)
            {
                return;
            }

            for (var i = 0; i < args.Length; i++)
            {
                // Switches match case-insensitively and unknown arguments are ignored. Example: -S
                // -l upgrade -name MyPrinter gives a scheduled run, LastUploadEnum.Upgrade and the
                // single printer MyPrinter.
                var arg = args[i].ToLower();
                switch (arg)
                {
                    case "-s":
                        m_TransmissionId = ScheduledTransmissionId;
                        break;
                    case "-l":
                        // -l takes an optional value; as the last argument it means true.
                        if (i != args.Length - 1)
                        {
                            var nextArg = args[++i].ToLower();
                            switch (nextArg)
                            {
                                case "false":
                                    m_LastUploadValue = LastUploadEnum.False;
                                    break;
                                case "true":
                                    m_LastUploadValue = LastUploadEnum.True;
                                    break;
                                case "uninstall":
                                    m_LastUploadValue = LastUploadEnum.Uninstall;
                                    break;
                                case "upgrade":
                                    m_LastUploadValue = LastUploadEnum.Upgrade;
                                    break;
                                case "privacy":
                                    m_LastUploadValue = LastUploadEnum.Privacy;
                                    break;
                                // For example, -l -c leaves the LastUpload value unchanged and
                                // then applies -c.
                                default:
                                    i--;   // unknown value, process it as the next argument.
                                    break;
                            }
                        }
                        else
                        {
                            m_LastUploadValue = LastUploadEnum.True;   // activate by default
                        }

                        break;
                    case "-c":
                        m_JustCollectFwData = true;
                        break;
                    case "-name":
                        // The printer name is taken as given, without lowercasing; -name as the
                        // last argument sets the name to null, which Startup treats as all
                        // printers.
                        ++i;
                        if (i < args.Length)
                        {
                            m_PrinterName = args[i];
                        }
                        else
                        {
                            m_PrinterName = null;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Returns the text of the first node matched by the XPath key relative to the document
        /// root, or an empty string when there is no root or no match.
        /// </summary>
        private string GetOutputFieldValue(XmlDocument document, string key)
        {
            XmlElement documentElement = document.DocumentElement;
            if (null != documentElement)
            {
                XmlNode selectedNode = documentElement.SelectSingleNode(key);
                if (null != selectedNode)
                {
                    return selectedNode.InnerText;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Finds a transmissionValue child of the root whose dataElementName equals the key and
        /// returns its dataElementValue text; key X gives
        /// transmissionValue[dataElementName='X']/dataElementValue. Empty string when nothing
        /// matches.
        /// </summary>
        private string GetOutputTransmissionFieldValue(XmlDocument document, string key)
        {
            XmlElement documentElement = document.DocumentElement;
            if (null != documentElement)
            {
                var transmissionHeaderInfoPath = string.Format("transmissionValue[dataElementName='{0}']/dataElementValue", key);
                XmlNode selectedNode = documentElement.SelectSingleNode(transmissionHeaderInfoPath);
                if (null != selectedNode)
                {
                    return selectedNode.InnerText;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes one "name = value" line followed by a blank line.
        /// </summary>
        private static void WriteFileLine(StreamWriter streamWriter, string name, string value)
        {
            streamWriter.WriteLine("{0} = {1}", name, value);
            streamWriter.WriteLine();
        }

        private void LogStartUpArgs()
        {
            LoggerManager.Write("JustCollectFWData = " + m_JustCollectFwData, LogCategory.Info, LogCategory.StartOperation, this);

            LoggerManager.Write("IsLastUpload = " + m_LastUploadValue, LogCategory.Info, LogCategory.StartOperation, this);

            // The name is omitted when empty, which is the all-printers case.
            if (!string.IsNullOrEmpty(m_PrinterName))
            {
                LoggerManager.Write("PrinterName = " + m_PrinterName, LogCategory.Info, LogCategory.StartOperation, this);
            }

            LoggerManager.Write("Scheduled = " + this.IsScheduledUpload, LogCategory.Info, LogCategory.StartOperation, this);
        }

        /// <summary>
        /// Updates the log file to record printer upload status.
        /// </summary>
        /// <param name="succeedPrinters">The printers uploaded successfully.</param>
        private void RefreshUpdateLog(List<string> succeedPrinters)
        {
            // Nothing is recorded when the log could not be opened or recreated.
            if (null == m_UploadLogDocument)
            {
                return;
            }

            // Only make log for scheduled upload.
            if (m_JustCollectFwData || !IsScheduledUpload)
            {
                return;
            }

            foreach (var printer in succeedPrinters)
            {
                // Entries are keyed by serial number; a serial seen before reuses its Printer
                // element, so repeated uploads update one node instead of adding duplicates.
                var serialNumberXPath = string.Format("/UploadLog/Printer[SerialNumber='{0}']", printer);
                var storedNode = m_UploadLogDocument.SelectSingleNode(serialNumberXPath);
                if (null == storedNode)
                {
                    // Create printer node and its serial number child node.
                    storedNode = m_UploadLogDocument.CreateElement(string.Empty, "Printer", string.Empty);
                    // Appended under the root, which CreateUploadLogFile names UploadLog, so the
                    // XPath above finds it next time.
                    m_UploadLogDocument.DocumentElement.AppendChild(storedNode);

                    var printerSnNode = m_UploadLogDocument.CreateElement(string.Empty, "SerialNumber", string.Empty);
                    printerSnNode.InnerText = printer;

                    storedNode.AppendChild(printerSnNode);
                }

                // Create/change the last upload time child node.
                var uploadLogNode = storedNode.SelectSingleNode("LastUploadTime");
                if (null == uploadLogNode)
                {
                    uploadLogNode = m_UploadLogDocument.CreateElement(string.Empty, "LastUploadTime", string.Empty);
                    storedNode.AppendChild(uploadLogNode);
                }

                // Stored in the current culture's default format, which GetLastUploadTime parses
                // back.
                uploadLogNode.InnerText = DateTime.Now.ToString();
            }
        }

        /// <summary>
        /// Open upload log.
        /// </summary>
        private void OpenUploadLog()
        {
            // Any load failure, including a missing or malformed file, leads to creating a fresh
            // empty log and loading that.
            try
            {
                m_UploadLogDocument = new XmlDocument();
                m_UploadLogDocument.Load(this.UploadLogPath);
            }
            catch (Exception)
            {
                try
                {
                    this.CreateUploadLogFile(this.UploadLogPath);
                    m_UploadLogDocument.Load(this.UploadLogPath);
                }
                catch (Exception e)
                {
                    // A null document disables the log for the run: no interval history in
                    // DateCheck, no records in RefreshUpdateLog and no save in CloseUploadLog.
                    m_UploadLogDocument = null;
                    LoggerManager.Write(e, "Open log file failed.", LogCategory.Error, this);
                    LoggerManager.Write(e, LogCategory.Info, this);
                }
            }
        }

        /// <summary>
        /// Close upload log.
        /// </summary>
        private void CloseUploadLog()
        {
            try
            {
                if (null != m_UploadLogDocument)
                {
                    // Writes the in-memory document, with the changes from RefreshUpdateLog, back
                    // to UploadLog.xml.
                    m_UploadLogDocument.Save(this.UploadLogPath);

                    try
                    {
                        // A failure granting access is logged on its own so it is not reported as
                        // a failed save.
                        FileSecurityUtil.GrantUsersFullControl(this.UploadLogPath);
                    }
                    catch (Exception e)
                    {
                        LoggerManager.Write(e.ToString(), LogCategory.Error, LogCategory.Debug, this);
                    }
                }
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, "Save log file failed.", LogCategory.Error, this);
            }
        }

        /// <summary>
        /// Finds the host PC id in order: registry value, then a HostPcId element in the upload
        /// log, then a new id derived from the network adapter's MAC bytes. An id from either of
        /// the latter two is written to the registry.
        /// </summary>
        private string GetHostPcId()
        {
            // OpenStatisticsRegistryKey throws ApplicationException on failure, which leaves this
            // method without an id.
            using (var statisticsKey = this.OpenStatisticsRegistryKey())
            {
                var hostPcIdStr = string.Empty;

                try
                {
                    // A value of another type makes the cast throw; the error is logged and the
                    // lookup moves on as if no value were stored.
                    hostPcIdStr = (string)statisticsKey.GetValue(HostPcIdValueName, string.Empty);
                }
                catch (Exception e)
                {
                    LoggerManager.Write("Read HOST_PC_ID from registry failed.\n" + e, LogCategory.Error, LogCategory.Debug, this);
                }

                if (!string.IsNullOrEmpty(hostPcIdStr))
                {
                    return hostPcIdStr;
                }

                /*
                 * read from UploadLog.xml
                 */

                if (null != m_UploadLogDocument)
                {
                    // The upload log's HostPcId element is only read here; this code never writes
                    // it.
                    var hostPcIdDocNode = m_UploadLogDocument.SelectSingleNode("/UploadLog/HostPcId");
                    if (null != hostPcIdDocNode && !string.IsNullOrEmpty(hostPcIdDocNode.InnerText))
                    {
                        hostPcIdStr = hostPcIdDocNode.InnerText;
                    }
                }
                /*
                 * get a new one
                 */

                if (string.IsNullOrEmpty(hostPcIdStr))
                {
                    // A new id is the EncryptUtility.GetMd5Sum result for the MAC hex text joined
                    // with a fixed string, formatted by GetStringFromBinaries, so the same adapter
                    // yields the same id.
                    var macAddr = GetMacAddress();

                    var str = macAddr + @"Velneto 5000 Series AiO";
                    var hostPcIdEncrypted = EncryptUtility.GetMd5Sum(str);
                    hostPcIdStr = GetStringFromBinaries(hostPcIdEncrypted);
                }

                /*
                 * write to registry
                 */

                try
                {
                    // Reached only when the registry had no id; a failed write is logged and the
                    // id is still returned.
                    statisticsKey.SetValue(HostPcIdValueName, hostPcIdStr, RegistryValueKind.String);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, "Write HOST_PC_ID into registry failed.", LogCategory.Error, this);
                }

                return hostPcIdStr;
            }
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits followed by a space, so bytes 0x0A, 0xFF give
        /// "0A FF " with a trailing space.
        /// </summary>
        private static string GetStringFromBinaries(byte[] binaries)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < binaries.Length; ++i)
            {
                sb.Append(binaries[i].ToString("X2"));
                sb.Append(" ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Concatenates two-digit uppercase hex bytes without separators, so bytes 0x00, 0x1A, 0x2B
        /// give 001A2B.
        /// </summary>
        private static string GetMacAddress()
        {
            var addrBytes = InternetStatus.GetMacAddress();

            var sb = new StringBuilder();
            for (var i = 0;
                i < addrBytes.Length;
                ++i)
            {
                sb.AppendFormat("{0:X2}", addrBytes[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Decides whether a scheduled run goes on: true when the data folder is missing or no
        /// aggregated file is recent, false as soon as one is younger than the aggregating
        /// interval.
        /// </summary>
        private bool CollectionDataCheck()
        {
            var directoryInfo = new DirectoryInfo(OutputFilePath);
            if (!directoryInfo.Exists)
            {
                return true;
            }

            // The trailing * also matches the .xml.bak backups made after uploads, so a recent
            // backup counts as well.
            const string Pattern = "PrinterDataFile*.xml*";

            var fileInfos = directoryInfo.GetFiles(Pattern, SearchOption.TopDirectoryOnly);
            var needCollect = true;
            foreach (var finfo in fileInfos)
            {
                var lastWrite = finfo.LastWriteTime;
                var diff = DateTime.Now - lastWrite;
                // A file written 30 minutes ago with an interval of 60 gives 30 < 60, so no
                // collection this run.
                var interval = (int)Math.Round(diff.TotalMinutes);
                if (interval < m_ConfigManager.DataAggregatingInterval)
                {
                    needCollect = false;
                    break;
                }
            }

            return needCollect;
        }

        /// <summary>
        /// Looks the model up through ModelConfigurationHelper first, and falls back to the
        /// ModelMap of the SKU configuration section only when that gives null and the section and
        /// map exist; the result may be null.
        /// </summary>
        private static ModelMapElement GetPrinterModelConfiguration(string modelName)
        {
            ModelMapElement modelConfigElement = null;
            modelConfigElement = ModelConfigurationHelper.GetModelConfiguration(modelName);

            // take it from configuration file directly
            if (null == modelConfigElement && null != ProductSkuConfiguration && null != ProductSkuConfiguration.ModelMap)
            {
                modelConfigElement = (ModelMapElement)ProductSkuConfiguration.ModelMap.BasicMapGetConfigurationElement(modelName);
            }

            return modelConfigElement;
        }

        /// <summary>
        /// Non-admin runs try to reach a StatisticsRemotingManager over an IPC remoting URI; admin
        /// runs, a failed lookup or an object of another type fall back to a
        /// StatisticsRegistryConfigManager.
        /// </summary>
        private void InitializeConfigManager()
        {
            IStatisticsConfigManager configManager = null;
            if (!WindowsSecurity.IsAdmin)
            {
                var type = typeof(StatisticsRemotingManager);

                var serviceUri = string.Format("ipc://{0}/{1}", RpcUtility.DefaultChannelName, type.Name);

                try
                {
                    var statisticsRemotingManager = Activator.GetObject(type, serviceUri) as StatisticsRemotingManager;
                    configManager = statisticsRemotingManager;
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, Inkjet.Diagnostics.Logging.LogCategory.Error, this);
                    configManager = null;
                }
            }

            if (null == configManager)
            {
                configManager = new StatisticsRegistryConfigManager();
            }

            m_ConfigManager = configManager;
        }

        /// <summary>
        /// Opens, or creates if absent,
        /// HKEY_LOCAL_MACHINE\Software\&lt;SoftwareCommonAppData&gt;\Statistics with write access;
        /// the caller owns and disposes the key.
        /// </summary>
        private RegistryKey OpenStatisticsRegistryKey()
        {
            try
            {
                var key = Registry.LocalMachine.CreateSubKey(StatisticsRegKeyName);

                return key;
            }
            catch (ApplicationException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Other failures, such as missing rights under HKEY_LOCAL_MACHINE, are wrapped so
                // callers see one exception type.
                throw new ApplicationException("Fail to open the statistics registry key.", e);
            }
        }

        #endregion
    }
}
