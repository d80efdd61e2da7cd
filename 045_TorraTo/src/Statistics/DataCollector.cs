/*
 * Counts firmware installs and downloads in an XML diagnostics file under the common application
 * data folder, built on XmlDataCollector. Each increment takes the collector's mutex, opens the
 * data file, adds to the numeric field, saves and releases the mutex. When a new data document is
 * needed, InitializeDataDocument fills it from an XML template embedded in the assembly.
 */
using System;
using System.Xml;
using System.IO;
using Inkjet.Statistics;
using Inkjet.Diagnostics.Logging;
using Inkjet.Configuration;

namespace TorraTo.Statistics
{
    public class DataCollector : XmlDataCollector
    {
        public static readonly string DefaultDataCollectionFilePath;
        private static readonly string FWInstalledKey, FWDownloadedKey;

        /// <summary>
        /// Runs on first use of the class. It reads "SoftwareCommonAppData" from
        /// ProductConfigService, so the product config must already be initialized.
        /// </summary>
        static DataCollector()
        {
            FWInstalledKey = "NUM_UPDTS_INSTL";
            FWDownloadedKey = "NUM_UPDTS_DNL";

            string commonAppPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            string velnetoSoftwareFolder = Path.Combine(commonAppPath, ProductConfigService.Instance.GetStringValue("SoftwareCommonAppData",string.Empty));
            // For example, with a config value of "Vendor" the path becomes
            // <CommonApplicationData>\Vendor\Diagnostics\FirmwareDiagnosticsData.xml.
            DefaultDataCollectionFilePath = Path.Combine(velnetoSoftwareFolder, @"Diagnostics\FirmwareDiagnosticsData.xml");
        }

        public DataCollector()
            : base(DefaultDataCollectionFilePath)
        {
        }

        public void IncreaseFWInstalledCount(int increasement)
        {
            IncreateDataField(FWInstalledKey, increasement);
        }

        public void IncreaseFWDownloadedCount(int increasement)
        {
            IncreateDataField(FWDownloadedKey, increasement);
        }

        protected override void InitializeDataDocument(XmlDocument dataDocument)
        {
            Type type = this.GetType();

            System.Reflection.Assembly assembly = type.Assembly;

            // The resource name follows the runtime type's namespace: for this class it is
            // "TorraTo.Statistics.Xml.FWDataFile.xml".
            string manifestResourceName = string.Format("{0}.Xml.FWDataFile.xml", type.Namespace);
            using (Stream stream = assembly.GetManifestResourceStream(manifestResourceName))
            {
                try
                {
                    // A missing resource is only logged, and the document is left as passed in.
                    if (stream != null)
                        dataDocument.Load(stream);
                    else
                        LoggerManager.Write("Fail to get the embed resource of HCDataFile.xml.", LogLevel.Error, LogCategory.All ^ LogCategory.File, this);
                }
                catch (Exception exc)
                {
                    LoggerManager.Write(exc, LogLevel.Error, this);
                }
            }
        }

        private void IncreaseFieldValue(XmlDocument document, string fieldName, int increasement)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            XmlNode fieldValueNode = GetDataFieldValueNode(document, fieldName);

            int value;
            // The TryParse result is ignored, so text that is not a number counts as 0: "abc" plus
            // 1 becomes "1", while "4" plus 2 becomes "6".
            int.TryParse(fieldValueNode.InnerText, out value);

            value += increasement;

            fieldValueNode.InnerText = value.ToString();
        }

        private void IncreateDataField(string dataType, int increasement)
        {
            try
            {
                // The mutex is held across open, modify and save, so concurrent increments cannot
                // overwrite each other's counts; finally releases it even if a step throws.
                ObtainMutex();

                XmlDocument document = OpenDataFile();

                IncreaseFieldValue(document, dataType, increasement);

                SaveDataFile(document);
            }
            finally
            {
                ReleaseMutex();
            }
        }
    }
}
