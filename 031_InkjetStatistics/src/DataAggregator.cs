using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Statistics
{
    /// <summary>
    /// This class is used to aggregate data from the Firmwre, HC and SW applications.
    /// </summary>
    public class DataAggregator : IDataAggregator
    {
        /// <summary>
        /// Both file names are read once per process. An empty setting makes Path.Combine resolve
        /// to the shared data folder itself, which then fails the File.Exists check.
        /// </summary>
        private static readonly string PrintDriverFile = ProductConfigService.Instance.GetStringValue("PrinterDriverStatisticsFile", string.Empty);
        private static string TwainDriverFile = ProductConfigService.Instance.GetStringValue("TwainDriverStatsticsFile", string.Empty);


        #region IDataAggregator Members

        /// <summary>
        /// This Function Pulls firmware data
        /// </summary>
        /// <param name="printerName">Printer Name</param>
        /// <param name="outputFilePath">File names for the FW data</param>
        /// <param name="dataVersion">Data version</param>
        /// <returns>bool value indicating the output file is generated</returns>
        public bool GetFirmwareData(string printerName, string outputFilePath, int dataVersion)
        {
            if (string.IsNullOrEmpty(outputFilePath))
            {
                throw new ArgumentException("Can not be null or empty.", "outputFilePath");
            }

            LoggerManager.Write("Get Firmware Diagnostics Data", 1, LogCategory.Information, this);

            FwDiagnosticsData fwData;
            // Zero or a negative version means no version is requested, so the registered
            // collectors are tried newest first. A positive version must be registered, or a
            // NotSupportedException is thrown.
            if (dataVersion <= 0)
            {
                fwData = FwDataCollector.Instance.GetFwData(printerName);
            }
            else
            {
                fwData = FwDataCollector.Instance.GetFwData(printerName, dataVersion);
            }

            var xmlDoc = new XmlDocument();
            // Header fields are added first, so they come before every transmissionValue entry.
            // AddDummyFields relies on this when it inserts transmissionId before the first entry.
            foreach (var keyValuePair in fwData.HeaderFields)
            {
                // Each header key becomes an element name, so it must be a valid XML name.
                CreateHeaderNode(xmlDoc, keyValuePair.Key, keyValuePair.Value);
            }

            foreach (var keyValuePair in fwData.DataFields)
            {
                CreateNode(xmlDoc, keyValuePair.Key, keyValuePair.Value);
            }
            using (var xmlWriter = new XmlTextWriter(outputFilePath, Encoding.UTF8))
            {
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.Indentation = 2;
                // No namespace declarations are written; the report elements are unqualified.
                xmlWriter.Namespaces = false;

                xmlDoc.Save(xmlWriter);
            }

            return true;
        }

        /// <summary>
        /// This function aggregates data from FW, SW and HC.
        /// </summary>
        /// <param name="fwDataFilePath">FW Data File path</param>
        /// <param name="swDataFiles">SW Data File Strings.</param>
        /// <param name="outputDataFilePath">File name of final/output data file</param>
        /// <param name="lastUploadValue">last upload value</param>
        /// <param name="transmissionId">Transmission Id</param>
        /// <param name="hostPcId">Host PC ID</param>
        /// <returns>bool value indicating the output file is generated</returns>
        public bool AggregateData(string fwDataFilePath, string[] swDataFiles, string outputDataFilePath, LastUploadEnum lastUploadValue, int transmissionId, string hostPcId)
        {
            if (string.IsNullOrEmpty(fwDataFilePath))
            {
                throw new ArgumentException("Can not be null or empty.", "fwDataFilePath");
            }

            if (swDataFiles == null)
            {
                throw new ArgumentNullException("swDataFiles");
            }

            if (string.IsNullOrEmpty(outputDataFilePath))
            {
                throw new ArgumentException("Can not be null or empty.", "outputDataFilePath");
            }

            if (string.IsNullOrEmpty(hostPcId))
            {
                throw new ArgumentException("Can not be null or empty.", "hostPcId");
            }

            if (!File.Exists(fwDataFilePath))
            {
                throw new ArgumentException("The file specifed does not exist.", "fwDataFilePath");
            }

            // Load FW data
            using (var outputFileStream = new FileStream(outputDataFilePath, FileMode.Create, FileAccess.ReadWrite))
            {
                LoggerManager.Write("Generate the base of output file using FW data.", 1, LogCategory.Information, this);

                var xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the input are not
                // fetched.
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(fwDataFilePath);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, "Invalid FW data file.", 3, this);
                    // An unreadable firmware file still yields a report, built on an empty
                    // transmissionDetails root.
                    xmlDoc.RemoveAll();

                    XmlNode rootElement = xmlDoc.CreateElement(string.Empty, "transmissionDetails", string.Empty);
                    xmlDoc.AppendChild(rootElement);
                }

                // Runs after the load or its fallback, so obsolete firmware fields never reach the
                // saved file; the software, driver and added fields are merged after it.
                DeleteFields(xmlDoc);
                AggregateSwData(xmlDoc, swDataFiles);
                AggregatePrintDriverData(xmlDoc);
                AggregateTwainDriverData(xmlDoc);
                AddDummyFields(xmlDoc, lastUploadValue, transmissionId, hostPcId);

                xmlDoc.Save(outputFileStream);
            }

            return true;
        }

        /// <summary>
        /// This function aggregates data from various SW files.
        /// </summary>
        /// <param name="outputDocument">FW data Document</param>
        /// <param name="swDataFiles">SW Data File Strings.</param>
        private void AggregateSwData(XmlDocument outputDocument, string[] swDataFiles)
        {
            if (outputDocument == null)
            {
                throw new ArgumentNullException("outputDocument");
            }

            if (swDataFiles == null)
            {
                throw new ArgumentNullException("swDataFiles");
            }

            foreach (var file in swDataFiles)
            {
                // A missing file is logged and skipped. A file that fails to parse is logged in
                // the catch block, and the loop goes on with the next file.
                if (!File.Exists(file))
                {
                    LoggerManager.Write(file + " does not exist.", 3, LogCategory.Warning | LogCategory.Exception, this);
                    continue;

                }
 
                try
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(file);

                    var nodes = xmlDoc.SelectNodes("/transmissionDetails/transmissionValue");
                    foreach (XmlNode node in nodes)
                    {
                        XmlNode name = node.SelectSingleNode("dataElementName");
                        XmlNode value = node.SelectSingleNode("dataElementValue");
                        if (name != null && value != null)
                        {
                            // Goes through AggreateNode, so a value for a name already present is
                            // merged into the existing entry rather than added as a duplicate.
                            AggreateNode(outputDocument, name.InnerText, value.InnerText);
                        }
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, 3, this);
                }
            }
        }

        /// <summary>
        /// This function aggregates the Print driver data.
        /// </summary>
        /// <param name="outputDocument">FW data Document</param>
        private void AggregatePrintDriverData(XmlDocument outputDocument)
        {
            var pdShareFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            var statisticsFileName = Path.Combine(pdShareFolder, PrintDriverFile);
            if (File.Exists(statisticsFileName))
            {
                GetPrintDriverDiagnosticsData(outputDocument, statisticsFileName);
            }
        }

        /// <summary>
        /// This function aggregates the TWAIN driver data.
        /// </summary>
        /// <param name="outputDocument">FW data Document</param>
        private void AggregateTwainDriverData(XmlDocument outputDocument)
        {
            var pdShareFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            var statisticsFileName = Path.Combine(pdShareFolder, TwainDriverFile);
            if (File.Exists(statisticsFileName))
            {
                GetTwainDriverDiagnosticsData(outputDocument, statisticsFileName);
            }
        }

        /// <summary>
        /// This function gets data from the print driver.
        /// </summary>
        /// <param name="outputDocument">Aggregated DataDocument</param>
        /// <param name="driverDataFilePath">Driver diagnostics data file path</param>
        private void GetPrintDriverDiagnosticsData(XmlDocument outputDocument, string driverDataFilePath)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                var reader = new XmlTextReader(driverDataFilePath);
                reader.XmlResolver = null;
                xmlDoc.Load(reader);
                XmlNodeList printers = xmlDoc.DocumentElement.ChildNodes;
                foreach (XmlNode printer in printers)
                {
                    if (printer.Name == "printer")
                    {
                        XmlNodeList items = printer.ChildNodes;
                        // The first child of each printer element is a signature and is skipped;
                        // data entries start at index 1.
                        XmlNode printerSig = items[0]; //Unused
                        for (int j = 1; j < items.Count; j++)
                        {
                            XmlNode printerData = items[j];
                            XmlNodeList printerDetails = printerData.ChildNodes;
                            // Each data entry must have at least two children: the name first,
                            // then the value. Fewer children throw, and the catch block abandons
                            // the rest of the file.
                            string nodeName = printerDetails.Item(0).InnerText;
                            string nodeValue = printerDetails.Item(1).InnerText;
                            // Empty PHOTO_APP name and square-foot values are dropped so they
                            // cannot overwrite an existing value. Other empty values are still
                            // merged.
                            if (nodeName.Contains("PHOTO_APP"))
                            {
                                if (nodeName.Contains("NAME"))
                                {
                                    if (nodeValue == string.Empty)
                                    {
                                        continue;
                                    }
                                }
                                else if (nodeName.Contains("SQ_FT"))
                                {
                                    if (nodeValue == string.Empty)
                                    {
                                        continue;
                                    }
                                }
                            }

                          AggreateNode(outputDocument, nodeName, nodeValue);
                        }
                    }
                }
                // Reached only on success. An exception skips this Close.
                reader.Close();
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
            }
        }

        /// <summary>
        /// This function gets data from the TWAIN driver.
        /// </summary>
        /// <param name="outputDocument">Aggregated DataDocument</param>
        /// <param name="driverDataFilePath">Driver diagnostics data file path</param>
        private void GetTwainDriverDiagnosticsData(XmlDocument outputDocument, string driverDataFilePath)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                var reader = new XmlTextReader(driverDataFilePath);
                reader.XmlResolver = null;
                xmlDoc.Load(reader);

                XmlElement root = xmlDoc.DocumentElement;
                if (root == null)
                {
                    return;
                }

                // get stats information
                XmlNode printerNode = root.SelectSingleNode("printer");
                if (printerNode == null)
                {
                    return;
                }

                XmlNodeList printerDataNodeList = printerNode.SelectNodes("printerData");
                foreach (XmlNode printerDataNode in printerDataNodeList)
                {
                    XmlNode dataElementNameNode = printerDataNode.SelectSingleNode("dataElementName");
                    if (dataElementNameNode != null)
                    {
                        XmlNode dataElementValueNode = printerDataNode.SelectSingleNode("dataElementValue");
                        string dataElementName = dataElementNameNode.InnerText;
                        // A missing value element is treated as empty.
                        string dataElementValue = dataElementValueNode != null ? dataElementValueNode.InnerText : string.Empty;

                        if (dataElementValue != null)
                        {
                            dataElementValue = dataElementValue.Trim();
                        }

                        // Empty or whitespace-only values are reported as "NA".
                        if (string.IsNullOrEmpty(dataElementValue))
                        {
                            dataElementValue = "NA";
                        }

                        // Append the the data onto the outputDocumnet
                        CreateNode(outputDocument, dataElementName, dataElementValue);
                    }
                }

                reader.Close();
            }
            catch (Exception e)
            {
                LoggerManager.Write(e, 3, this);
            }
        }

        /// <summary>
        /// This Function deletes XML nodes from the XML data file which are not to be used.
        /// </summary>
        /// <param name="outputDocument">Aggregated Document </param>
        private static void DeleteFields(XmlDocument outputDocument)
        {
            // Each call removes only the first entry with that name. If a name appears twice,
            // later copies remain.
            DeleteNode(outputDocument, "NUM_SCN_SC_1");
            DeleteNode(outputDocument, "NUM_SCN_SC_2");
            DeleteNode(outputDocument, "NUM_SCN_SC_3");
            DeleteNode(outputDocument, "NUM_SCN_SC_4");
            DeleteNode(outputDocument, "NUM_SCN_SC_5");
            DeleteNode(outputDocument,"NUM_SCN_SC_CSTM");

            DeleteNode(outputDocument,"NUM_SCN_SC_CSTM_USE");
            
            DeleteNode(outputDocument,"NUM_TOTAL_PAGES");
            
            DeleteNode(outputDocument, "NUM_CP_SC_1");
            DeleteNode(outputDocument, "NUM_CP_SC_2");
            DeleteNode(outputDocument, "NUM_CP_SC_3");
            DeleteNode(outputDocument, "NUM_CP_SC_4");
            DeleteNode(outputDocument, "NUM_CP_SC_5");
            DeleteNode(outputDocument, "NUM_CP_SC_6");
            DeleteNode(outputDocument, "NUM_CP_SC_7");
            
            DeleteNode(outputDocument, "NUM_TOTAL_JOBS");

            DeleteNode(outputDocument, "NUM_CP_SC_CSTM");            
            
            DeleteNode(outputDocument,"NUM_CP_SC_CSTM_USE");
            
            DeleteNode(outputDocument,"NUM_CP_SMALL");
            
            DeleteNode(outputDocument,"AVE_PAGE_JOB");
            
            DeleteNode(outputDocument, "NUM_SCN");
            DeleteNode(outputDocument,"NUM_SCN_ADF");
            DeleteNode(outputDocument,"PRODUCT_ID");

            DeleteNode(outputDocument, "NUM_KT_DRP");
            DeleteNode(outputDocument, "NUM_KP_DRP");            
            DeleteNode(outputDocument, "NUM_C_DRP");
            DeleteNode(outputDocument, "NUM_M_DRP");
            DeleteNode(outputDocument, "NUM_Y_DRP");
            DeleteNode(outputDocument, "NUM_P_DRP");
            
            DeleteNode(outputDocument, "NUM_KT_STRAND");
            DeleteNode(outputDocument, "NUM_KP_STRAND");                        
            DeleteNode(outputDocument, "NUM_C_STRAND");
            DeleteNode(outputDocument, "NUM_M_STRAND");
            DeleteNode(outputDocument, "NUM_Y_STRAND");
            DeleteNode(outputDocument, "NUM_P_STRAND");
            
            DeleteNode(outputDocument, "NUM_ND_PAGE");
            DeleteNode(outputDocument, "NUM_DR_PAGE_4_6");
            DeleteNode(outputDocument, "NUM_ND_PAGE_4_6");
            DeleteNode(outputDocument, "NUM_DR_PAGE_5_7");
            DeleteNode(outputDocument, "NUM_ND_PAGE_5_7");
            DeleteNode(outputDocument, "NUM_LTR_A4_PRNTS");
            DeleteNode(outputDocument, "NUM_ND_LTR_A4_PRNTS");
            DeleteNode(outputDocument, "NUM_CP_PHOTO");
            DeleteNode(outputDocument, "NUM_CP_PLAIN");
            DeleteNode(outputDocument, "NUM_CP_ADF");
            DeleteNode(outputDocument, "NUM_FAX_SNT");
            DeleteNode(outputDocument, "NUM_FAX_REC");
            
            DeleteNode(outputDocument, "NUM_TRNSP_PRNTS");
            
            DeleteNode(outputDocument, "NUM_BDRLESS_PRNTS");
            
            DeleteNode(outputDocument, "NUM_PAGE_CSTM_PRNTS");
            DeleteNode(outputDocument, "NUM_PAGE_PLAIN_PRNTS");
            
            DeleteNode(outputDocument, "NUM_ND_BDRLESS_PRNTS");
            DeleteNode(outputDocument, "NUM_ENV_PRNTS");
            DeleteNode(outputDocument, "NUM_4_6_CPS");
            DeleteNode(outputDocument,"NUM_LTR_A4_CPS");
            DeleteNode(outputDocument,"NUM_BDRLESS_CPS");
            DeleteNode(outputDocument, "ERROR_ARRAY");
            DeleteNode(outputDocument,"ERROR_TIME_ARRAY");

            DeleteNode(outputDocument, "NUM_INK_TANK_BLACK_ID");
            DeleteNode(outputDocument, "NUM_INK_TANK_COLOR_ID");

            DeleteNode(outputDocument, "NUM_JOBS");

            DeleteNode(outputDocument, "NUM_JOB_INTERVALS_LT_10MIN");
            DeleteNode(outputDocument, "NUM_JOB_INTERVALS_10MIN_1DAY");
            DeleteNode(outputDocument, "NUM_JOB_INTERVALS_1DAY_5DAYS");
            DeleteNode(outputDocument, "NUM_JOB_INTERVALS_5DAYS_7DAYS");
            DeleteNode(outputDocument, "NUM_JOB_INTERVALS_7DAYS_14DAYS");
            DeleteNode(outputDocument, "NUM_JOB_INTERVALS_GT_14DAYS");
            DeleteNode(outputDocument, "NUM_MAINT_FW_TRIGGER");
            
            DeleteNode(outputDocument,"INK_DEV_MINOR_REV_NBR");
            DeleteNode(outputDocument, "INK_DEV_MAJOR_REV_NBR");
            DeleteNode(outputDocument, "INK_TANK_FACTORY_WRITE_COUNT");
            DeleteNode(outputDocument, "HOST_OS_TYPE");
        }

        /// <summary>
        /// Add Dummy fields to the XML data file.
        /// </summary>
        /// <param name="document">Data Document </param>
        /// <param name="lastUploadValue">last upload value </param>
        /// <param name="transmissionId">Transmission Id</param>
        /// <param name="hostPcId"> Host PC Id</param>
        private static void AddDummyFields(XmlDocument document, LastUploadEnum lastUploadValue, int transmissionId, string hostPcId)
        {
            XmlNode root = document.DocumentElement;
            // transmissionId goes before the first transmissionValue, after the header elements.
            // With no transmissionValue entries, it is not added.
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "transmissionValue")
                {
                    var transmissionIdNode = document.CreateElement(string.Empty, "transmissionId", string.Empty);
                    transmissionIdNode.InnerText = transmissionId.ToString();
                    root.InsertBefore(transmissionIdNode, node);
                    break;
                }
            }

            Assembly assembly = Assembly.GetExecutingAssembly();
            // Used when the assembly location cannot be read.
            string version = "4.0";
            if (assembly != null && assembly.Location != null)
            {
                System.Diagnostics.FileVersionInfo fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
                version = fileInfo.ProductVersion;
            }
            // Appended with CreateNode, so these always form new entries at the end even if the
            // names already exist.
            CreateNode(document, "HC_VER", version);
            CreateNode(document, "HOST_PC_ID", hostPcId);
            CreateNode(document, "LAST_UPLOAD", ((int)lastUploadValue).ToString());
        }

        /// <summary>
        /// First try to update the node that matches the name provided in the data document.
        /// If the Name does not exist a new node is created with the name and value.
        /// </summary>
        /// <param name="document">Aggregated FW, SW and HC data doc</param>
        /// <param name="name">Name of the element to find</param>
        /// <param name="value">Value of the element to set</param>
        private static void AggreateNode(XmlDocument document, string name, string value)
        {
            // Updating is tried first, so a name already in the document is merged rather than
            // duplicated.
            bool result = UpdateNode(document, name, value);
            if (!result)
            {
                CreateNode(document, name, value);
            }
        }

        /// <summary>
        /// Create new Node and append them to Root xml document.
        /// </summary>
        /// <param name="xmlDoc">Aggregated doc </param>
        /// <param name="name">Name of node</param>
        /// <param name="value">value of the node</param>
        private static void CreateNode(XmlDocument xmlDoc, string name, string value)
        {
            XmlNode root = xmlDoc.DocumentElement;

            // An empty document gets its transmissionDetails root on first use.
            if (root == null)
            {
                root = xmlDoc.CreateElement("transmissionDetails");
                xmlDoc.AppendChild(root);
            }

            XmlElement transmissionValue = xmlDoc.CreateElement("transmissionValue");

            XmlElement nameElement = xmlDoc.CreateElement("dataElementName");
            nameElement.InnerText = name;

            XmlElement valueElement = xmlDoc.CreateElement("dataElementValue");
            valueElement.InnerText = value;
            // Each entry has the shape transmissionValue/dataElementName + dataElementValue.
            // UpdateNode, DeleteNode and AggregateSwData all query this shape.
            root.AppendChild(transmissionValue);
            transmissionValue.AppendChild(nameElement);
            transmissionValue.AppendChild(valueElement);
        }

        /// <summary>
        /// Create new Node and append them to Root xml document.
        /// </summary>
        /// <param name="xmlDoc">Aggregated doc </param>
        /// <param name="name">Name of node</param>
        /// <param name="value">value of the node</param>
        private static void CreateHeaderNode(XmlDocument xmlDoc, string name, string value)
        {
            XmlNode root = xmlDoc.DocumentElement;

            if (root == null)
            {
                root = xmlDoc.CreateElement("transmissionDetails");
                xmlDoc.AppendChild(root);
            }

            // Header fields are plain child elements named by the key, not transmissionValue
            // entries, so UpdateNode and DeleteNode never match them.
            XmlElement nameElement = xmlDoc.CreateElement(name);
            nameElement.InnerText = value;
            root.AppendChild(nameElement);
        }

        /// <summary>
        /// Find given node name and replace values in original XML document.
        /// </summary>
        /// <param name="outputDocument">Output xml document</param>
        /// <param name="name">Name of XML node</param>
        /// <param name="value">value of the node</param>
        /// <returns>Status of the Node Update</returns>
        private static bool UpdateNode(XmlDocument outputDocument, string name, string value)
        {
            if (name == null)
            { 
                name = string.Empty;
            }

            XmlElement root = outputDocument.DocumentElement;

            if (root == null)
            {
                root = outputDocument.CreateElement("transmissionDetails");
                outputDocument.AppendChild(root);
            }

            // The name is placed inside single quotes in the XPath query. The path is absolute, so
            // it requires the root to be named transmissionDetails.
            string nodeName = string.Format("/transmissionDetails/transmissionValue[dataElementName='{0}']/dataElementValue", name);
            XmlNode node = root.SelectSingleNode(nodeName);

            if (node == null)
            { 
                return false;
            }

            // Any name containing "NUM" is treated as a counter and summed. Text that does not
            // parse counts as 0, so existing "5" plus incoming "3" gives "8", and existing "5"
            // plus "abc" gives "5".
            if (name.Contains("NUM"))
            {
                int numValue;
                int.TryParse(node.InnerText, out numValue);

                int num;
                int.TryParse(value, out num);
                node.InnerText = (numValue + num).ToString();
            }
            else
            {
                // Any other field is simply replaced by the incoming value.
                node.InnerText = value;
            }
            return true;
        }

        /// <summary>
        /// Find and delete given node name from XML document
        /// This is to delete fields that are not to be sent from the Firmware data file.
        /// </summary>
        /// <param name="outputDocument">Output xml document</param>
        /// <param name="name">Name of XML node</param>
        private static void DeleteNode(XmlDocument outputDocument, string name)
        {
            if (name == null)
            {
                name = string.Empty;
            }

            XmlElement root = outputDocument.DocumentElement;
            if (root == null)
            {
                return;
            }

            // Matches the whole transmissionValue entry, so the name and value are removed
            // together.
            string nodeName = string.Format("/transmissionDetails/transmissionValue[dataElementName='{0}']", name);
            XmlNode node = root.SelectSingleNode(nodeName);
            if (node == null)
            {
                return;
            }
            root.RemoveChild(node);
        }
        #endregion

    }
}
