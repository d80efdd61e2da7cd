/*
 * Reads an XML installation manifest from a file path and builds an object model from it: one
 * Manifest holding one Product. The product's elements are components, and each component carries
 * lists of services, MSIs, registry entries, scripts, folders, files, GAC assemblies, processes
 * and printers, each with an optional action made of commands. GetSnowplowData drives the parse:
 * it loads the file, finds the namespaced Manifest and Product nodes, and calls GetPackages, which
 * calls one reader per child kind. It then fills properties and printer data. Attribute values
 * pass through three small helpers that turn a missing attribute into an empty string, false or
 * zero. Parsing also writes shared state (SnowplowContext.Default Root, CurrentProduct and
 * TotalComponents, and InstallData.Default.Properties), while GetPrinterDivers reloads the file on
 * its own and returns only driver names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Evdelix.Runtime;
using Evdelix.Utilities;
using Evdelix.Snowplow.Data;

namespace Evdelix.Snowplow.DataProvider
{
    /// <summary>
    /// Implements IDataProvider over a single manifest file and keeps no parsed data between calls,
    /// so each public call reparses from disk and repeats its side effects on the shared context.
    /// </summary>
    public class DataSerialize : IDataProvider
    {
        /// <summary>
        /// Path of the manifest; set once by the constructor and handed to XmlDocument.Load by
        /// GetXmlFile on every read.
        /// </summary>
        private string _xmlPath;
        /// <summary>
        /// Only stores the path and opens or checks nothing, so a bad path surfaces later as an
        /// exception that GetSnowplowData or GetPrinterDivers catches and logs.
        /// </summary>
        public DataSerialize(string xmlPath)
        {
            _xmlPath = xmlPath;
        }

        /// <summary>
        /// Get the info in manifest_snowplow.xml. 
        /// </summary>
        public Manifest GetSnowplowData()
        {
            // Any exception inside the try lands in the catch below, is logged, and makes the
            // method return null. Examples are a missing file, malformed XML, or an unparsable
            // boolean or integer attribute. Shared state written before the failure, such as Root
            // or an already incremented TotalComponents, stays as it was left.
            try
            {
                // For Snowplow design, we can have only one product for each installable 
                // e.g. LFP8700_8800, for other products, we will have other Snowplow.
                Logger.WriteInfo(this, "Get Snowplow Data Started.");

                XmlDocument xmlDoc = GetXmlFile();

                // This object is published as Root below and later receives CurrentProduct, so
                // anything holding Root sees the product once parsing finishes.
                Manifest snowplowData = new Manifest();

                // A fresh name table and namespace manager are built per call. The prefix
                // registered below is local to this manager, so only the namespace URI has to
                // match the file, not the prefix text used there.
                NameTable nt = new NameTable();
                XmlNamespaceManager xmlnsm = new XmlNamespaceManager(nt);
                // Every XPath query below uses the "Velneto" prefix. Elements in the file must be
                // in this namespace URI to match, and an unqualified element with the same local
                // name is not found.
                xmlnsm.AddNamespace("Velneto", @"http://www.velneto.com/tortaza/2008");               
            
                // Selected from the document node, so this matches only when the root element
                // itself is Manifest in that namespace; a Manifest nested deeper is not found.
                XmlNode manifestNode = xmlDoc.SelectSingleNode("Velneto:Manifest", xmlnsm);
                if(manifestNode != null)
                {   
                    // check if the version is matched.
                    string version = GetString(manifestNode.Attributes["Version"]);
                    // A mismatch is only logged and parsing carries on with the file as it is. A
                    // missing Version attribute reads as an empty string, which differs from any
                    // non-empty product version.
                    if(InstallData.Default.Product.ProductVersion.CompareTo(version) != 0)
                    {
                        Logger.WriteInfo(this, "Snowfox's Version is different with product version!!");
                    }

                    //Serial dispath/SerialDispatcher need to load root data in Context and do Version check
                    SnowplowContext.Default.Root = snowplowData;

                    // SelectSingleNode takes the first Product child only, and any further Product
                    // elements are ignored. Root has already been published just above, so it
                    // holds this manifest even when no Product is found and null is returned.
                    XmlNode currProductNode = manifestNode.SelectSingleNode("Velneto:Product", xmlnsm);
                    if(currProductNode != null)
                    {
                        Product currProduct = new Product();
                        // Components are read before properties and printer data. Each component
                        // read raises SnowplowContext.Default.TotalComponents by one, and nothing
                        // here resets that counter, so repeated calls keep adding to it.
                        currProduct.Elements = GetPackages(currProductNode, xmlnsm);   // 先自动Get里面的Component
                        // Property values land in the global InstallData.Default.Properties;
                        // currProduct.Properties is passed in and handed back without being
                        // filled, and the return value is not used.
                        GetPropertiesData(currProduct.Properties, currProductNode, xmlnsm);
                        // Fills the product's driver, driver series, HID, prefix and form
                        // collections in place on currProduct.
                        GetPrinterDriversAndHIDs(currProduct, currProductNode, xmlnsm);
                        snowplowData.CurrentProduct = currProduct;

                        Logger.WriteInfo(this, "Get Snowplow Data End Successfully.");

                        // Save the product so that UI can access it after the context is setup.
                        SnowplowContext.Default.CurrentProduct = currProduct;
                        // CurrentProduct is stored in the context only on this success path; both
                        // null returns below leave the context's CurrentProduct as it was.
                        return snowplowData;
                    }
                    else
                    {
                        Logger.WriteError(this, @"No Product in Section ""<Manifest></Manifest>""");
                        return null;
                    }
                }
                else
                {
                    Logger.WriteError(this, @"No  Section ""<Manifest></Manifest>""");
                    return null;
                }

            }
            catch (Exception exp)
            {
                // Only the exception message is logged, not its type, stack trace or inner
                // exception; control then falls through to the final null return.
                Logger.WriteError(this, exp.Message);
            }

            return null;
        }

        /// <summary>
        /// Reads every Service child of a component in document order. Each one gets ID, Name,
        /// Priority and UserAssistance, plus at most one Action: only the first Action child is
        /// read, and its Command children become Command objects in document order. For an element
        /// node, SelectNodes gives an empty list rather than null when nothing matches, so a
        /// component without services yields an empty list here.
        /// </summary>
        private List<Element> GetService(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodeServiceList = xmlNodeComponent.SelectNodes("Velneto:Service", xmlnsm);
            if (xmlNodeServiceList != null)
            {
                List<Element> serviceList = new List<Element>();
                foreach (XmlNode node in xmlNodeServiceList)
                {
                    Service serviceData = new Service();
                    serviceData.ID = GetString(node.Attributes["ID"]);
                    serviceData.Name = GetString(node.Attributes["Name"]);
                    // Element Priority is kept as raw text with no format enforced, whereas
                    // command Priority below is parsed as an integer.
                    serviceData.Priority = GetString(node.Attributes["Priority"]);
                    // GetBoolean throws on any value other than true or false, and that aborts the
                    // whole parse through the catch in the public caller.
                    serviceData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);

                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        // Qualified as Data.Action because the using System directive also brings
                        // in the System.Action delegate, which would make the bare name ambiguous.
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                // Command Priority is an integer: Priority="3" gives 3, a missing
                                // attribute gives 0, and a non-numeric or out-of-range value
                                // throws.
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                // AssemblePolicies receives the owning service, linking the
                                // command to its element before the command is added to the
                                // action's list.
                                commd.AssemblePolicies(serviceData);
                                actionData.Add(commd);
                            }
                        }
                        serviceData.Action = actionData;
                    }
                    // Services without an Action are still added, so the list has one entry per
                    // Service child.
                    serviceList.Add(serviceData);
                }
                return serviceList;
            }
            return null;
        }

        /// <summary>
        /// Same shape as GetService but for MSI children, with Entry as an extra text attribute.
        /// Commands here also read a per-command ClearForceReboot flag.
        /// </summary>
        private List<Element> GetMSIs(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodeMSIList = xmlNodeComponent.SelectNodes("Velneto:MSI", xmlnsm);
            if (xmlNodeMSIList != null)
            {
                List<Element> msiList = new List<Element>();
                foreach (XmlNode node in xmlNodeMSIList)
                {
                    Msi msiData = new Msi();
                    msiData.ID = GetString(node.Attributes["ID"]);
                    msiData.Name = GetString(node.Attributes["Name"]);
                    msiData.Entry = GetString(node.Attributes["Entry"]);
                    msiData.Priority = GetString(node.Attributes["Priority"]);
                    msiData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);

                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);
                                bool clearForceReboot = GetBoolean(commandNode.Attributes["ClearForceReboot"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                // The Command constructor takes no ClearForceReboot argument, so
                                // the flag is set afterwards; it is false when the attribute is
                                // absent, and set before AssemblePolicies runs.
                                commd.ClearForceReboot = clearForceReboot;
                                commd.AssemblePolicies(msiData);
                                actionData.Add(commd);
                            }
                        }
                        msiData.Action = actionData;
                    }
                    msiList.Add(msiData);
                }
                return msiList;
            }
            return null;
        }

        /// <summary>
        /// Reads Registry children. The XML attribute Type is stored in RegType, and Redirect is a
        /// boolean that defaults to false and throws on anything other than true or false. Actions
        /// and commands are built the same way as for services.
        /// </summary>
        private List<Element> GetRegistries(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodeRegistryList = xmlNodeComponent.SelectNodes("Velneto:Registry", xmlnsm);
            if (xmlNodeRegistryList != null)
            {
                List<Element> regList = new List<Element>();
                foreach (XmlNode node in xmlNodeRegistryList)
                {
                    Registry registryData = new Registry();
                    registryData.ID = GetString(node.Attributes["ID"]);
                    registryData.Key = GetString(node.Attributes["Key"]);
                    registryData.Name = GetString(node.Attributes["Name"]);
                    registryData.RegType = GetString(node.Attributes["Type"]);
                    registryData.Priority = GetString(node.Attributes["Priority"]);
                    registryData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);
                    registryData.Redirect = GetBoolean(node.Attributes["Redirect"]);

                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                commd.AssemblePolicies(registryData);
                                actionData.Add(commd);
                            }
                        }
                        registryData.Action = actionData;
                    }
                    regList.Add(registryData);
                }
                return regList;
            }
            return null;
        }

        /// <summary>
        /// Reads Script children with ID, Path, Priority and UserAssistance; actions and commands
        /// follow the same pattern as the other readers.
        /// </summary>
        private List<Element> GetScripts(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodeScriptList = xmlNodeComponent.SelectNodes("Velneto:Script", xmlnsm);
            if (xmlNodeScriptList != null)
            {
                List<Element> scriptList = new List<Element>();
                foreach (XmlNode node in xmlNodeScriptList)
                {
                    Script scriptData = new Script();
                    scriptData.ID = GetString(node.Attributes["ID"]);
                    scriptData.Path = GetString(node.Attributes["Path"]);
                    scriptData.Priority = GetString(node.Attributes["Priority"]);
                    scriptData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);

                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                commd.AssemblePolicies(scriptData);
                                actionData.Add(commd);
                            }
                        }
                        scriptData.Action = actionData;
                    }
                    scriptList.Add(scriptData);
                }
                return scriptList;
            }
            return null;
        }

        /// <summary>
        /// Reads Folder children. Unlike most readers there is no ID, and the Type attribute is
        /// stored as FldrType.
        /// </summary>
        private List<Element> GetFolders(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodeFolderList = xmlNodeComponent.SelectNodes("Velneto:Folder", xmlnsm);
            if (xmlNodeFolderList != null)
            {
                List<Element> folderDataList = new List<Element>();
                foreach (XmlNode node in xmlNodeFolderList)
                {
                    Folder folderData = new Folder();
                    folderData.Path = GetString(node.Attributes["Path"]);
                    folderData.FldrType = GetString(node.Attributes["Type"]);
                    folderData.Priority = GetString(node.Attributes["Priority"]);
                    folderData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);

                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                commd.AssemblePolicies(folderData);
                                actionData.Add(commd);
                            }
                        }
                        folderData.Action = actionData;
                    }
                    folderDataList.Add(folderData);
                }
                return folderDataList;
            }
            return null;
        }

        /// <summary>
        /// Reads File children, keeping only Path, Priority and UserAssistance along with the
        /// optional Action.
        /// </summary>
        private List<Element> GetFiles(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodeFileList = xmlNodeComponent.SelectNodes("Velneto:File", xmlnsm);
            if (xmlNodeFileList != null)
            {
                List<Element> fileDataList = new List<Element>();
                foreach (XmlNode node in xmlNodeFileList)
                {
                    Data.File fileData = new Data.File();
                    fileData.Path = GetString(node.Attributes["Path"]);
                    fileData.Priority = GetString(node.Attributes["Priority"]);
                    fileData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);

                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                commd.AssemblePolicies(fileData);
                                actionData.Add(commd);
                            }
                        }
                        fileData.Action = actionData;
                    }
                    fileDataList.Add(fileData);
                }
                return fileDataList;
            }
            return null;
        }

        /// <summary>
        /// Reads GAC children and keeps the four parts of an assembly identity (Name, Version,
        /// Culture and PublicKeyToken) as plain text, with no checks on their format.
        /// </summary>
        private List<Element> GetGACs(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodeGACList = xmlNodeComponent.SelectNodes("Velneto:GAC", xmlnsm);
            if (xmlNodeGACList != null)
            {
                List<Element> gacDataList = new List<Element>();
                foreach (XmlNode node in xmlNodeGACList)
                {
                    GAC gacData = new GAC();
                    gacData.Name = GetString(node.Attributes["Name"]);
                    gacData.Version = GetString(node.Attributes["Version"]);
                    gacData.Culture = GetString(node.Attributes["Culture"]);
                    gacData.PublicKeyToken = GetString(node.Attributes["PublicKeyToken"]);
                    gacData.Priority = GetString(node.Attributes["Priority"]);
                    gacData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);
                    
                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                commd.AssemblePolicies(gacData);
                                actionData.Add(commd);
                            }
                        }
                        gacData.Action = actionData;
                    }
                    gacDataList.Add(gacData);
                }
                return gacDataList;
            }
            return null;
        }

        /// <summary>
        /// Reads Process children by Name, plus Priority, UserAssistance and the optional Action.
        /// </summary>
        private List<Element> GetProcesses(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodeProcessList = xmlNodeComponent.SelectNodes("Velneto:Process", xmlnsm);
            if (xmlNodeProcessList != null)
            {
                List<Element> processDataList = new List<Element>();
                foreach (XmlNode node in xmlNodeProcessList)
                {
                    Process processData = new Process();
                    processData.Name = GetString(node.Attributes["Name"]);
                    processData.Priority = GetString(node.Attributes["Priority"]);
                    processData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);

                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                commd.AssemblePolicies(processData);
                                actionData.Add(commd);
                            }
                        }
                        processData.Action = actionData;
                    }
                    processDataList.Add(processData);
                }
                return processDataList;
            }
            return null;
        }

        /// <summary>
        /// Reads Printer children. A printer here carries no identifying attributes, only Priority,
        /// UserAssistance and its Action.
        /// </summary>
        private List<Element> GetPrinters(XmlNode xmlNodeComponent, XmlNamespaceManager xmlnsm)
        {
            XmlNodeList xmlNodePrinterList = xmlNodeComponent.SelectNodes("Velneto:Printer", xmlnsm);
            if (xmlNodePrinterList != null)
            {
                List<Element> printerDataList = new List<Element>();
                foreach (XmlNode node in xmlNodePrinterList)
                {
                    Printer printerData = new Printer();
                    printerData.Priority = GetString(node.Attributes["Priority"]);
                    printerData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);

                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                commd.AssemblePolicies(printerData);
                                actionData.Add(commd);
                            }
                        }
                        printerData.Action = actionData;
                    }
                    printerDataList.Add(printerData);
                }
                return printerDataList;
            }
            return null;
        }

        /// <summary>
        /// Builds one Component per Component child of the product, in document order. For each
        /// component the nine readers run in a fixed order: Service, MSI, Registry, Script, Folder,
        /// File, GAC, Process, Printer. Their results are appended in that order, so elements are
        /// grouped by kind rather than kept in XML order. A product with no Component children
        /// yields an empty list.
        /// </summary>
        private List<Element> GetPackages(XmlNode xmlNodeProduct, XmlNamespaceManager xmlnsm)
        {
            // Add the package handler.
            XmlNodeList componentNodeList = xmlNodeProduct.SelectNodes("Velneto:Component", xmlnsm);
            List<Element> componentDataList = null;
            if (componentNodeList != null)
            {
                componentDataList = new List<Element>();
                foreach (XmlNode node in componentNodeList)
                {
                    Component componentData = new Component();
                    componentData.Priority = GetString(node.Attributes["Priority"]);
                    componentData.UserAssistance = GetBoolean(node.Attributes["UserAssistance"]);
                    componentData.Name = GetString(node.Attributes["Name"]);

                    int curComponentIdx = SnowplowContext.Default.TotalComponents;
                    // TotalActions counts child elements, not commands: for example, 2 Service, 1
                    // MSI and 3 File children give 2 + 1 + 3 = 6, however many Command nodes sit
                    // inside them.
                    int totalActions = 0;

                    List<Element> dataList = GetService(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    // Each Count relies on the reader returning a list, which for an element node
                    // is empty rather than null when no children of that kind exist.
                    totalActions += dataList.Count;
                    dataList = GetMSIs(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    totalActions += dataList.Count;
                    dataList = GetRegistries(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    totalActions += dataList.Count;
                    dataList = GetScripts(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    totalActions += dataList.Count;
                    dataList = GetFolders(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    totalActions += dataList.Count;
                    dataList = GetFiles(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    totalActions += dataList.Count;
                    dataList = GetGACs(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    totalActions += dataList.Count;
                    dataList = GetProcesses(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    totalActions += dataList.Count;
                    dataList = GetPrinters(node, xmlnsm);
                    if (dataList != null)
                    {
                        componentData.AddList(dataList);
                    }
                    totalActions += dataList.Count;
                    
                    componentData.TotalActions = totalActions;
                    // Raised once per component, after its children are read. GetPrinterDivers
                    // also runs GetPackages, so this shared counter grows with every parse of
                    // either kind.
                    SnowplowContext.Default.TotalComponents += 1;

                    // The component's own Action is read after its children. Unlike the child
                    // readers, it also takes a Priority attribute on the Action element itself.
                    XmlNode actionNode = node.SelectSingleNode("Velneto:Action", xmlnsm);
                    if (actionNode != null)
                    {
                        Data.Action actionData = new Data.Action();
                        actionData.Condition = GetString(actionNode.Attributes["Condition"]);
                        actionData.Priority = GetString(actionNode.Attributes["Priority"]);
                        XmlNodeList commandNodeList = actionNode.SelectNodes("Velneto:Command", xmlnsm);
                        if (commandNodeList != null)
                        {
                            foreach (XmlNode commandNode in commandNodeList)
                            {
                                string cmdName = GetString(commandNode.Attributes["Name"]);
                                bool ingore = GetBoolean(commandNode.Attributes["Ingore"]);
                                bool retry = GetBoolean(commandNode.Attributes["Retry"]);
                                int priority = GetInt(commandNode.Attributes["Priority"]);
                                string condition = GetString(commandNode.Attributes["Condition"]);
                                string arguments = GetString(commandNode.Attributes["Arguments"]);
                                string result = GetString(commandNode.Attributes["Result"]);

                                Command commd = new Command(cmdName, ingore, retry, priority, condition, arguments, result);
                                // These commands are tied to the component itself, not to any of
                                // its child elements.
                                commd.AssemblePolicies(componentData);
                                actionData.Add(commd);
                            }
                        }
                        componentData.Action = actionData;
                    }
                    // A component with no children and no Action is still added, with TotalActions
                    // 0.
                    componentDataList.Add(componentData);
                }
            }
            return componentDataList;
        }

        public void SaveToManifest(Manifest snowplauData)
        {
        }

        /// <summary>
        /// A missing attribute gives an empty string, never null, so callers can compare against
        /// String.Empty. A present but empty attribute gives the same result, so the two cases
        /// cannot be told apart.
        /// </summary>
        private string GetString(XmlAttribute xmlAttribute)
        {
            if (xmlAttribute == null)
            {
                return string.Empty;
            }
            return xmlAttribute.Value;
        }

        /// <summary>
        /// A missing attribute means false. A present value goes through bool.Parse, which accepts
        /// "True" or " false " but throws FormatException on "1", "yes" or an empty string; nothing
        /// here catches it.
        /// </summary>
        private bool GetBoolean(XmlAttribute xmlAttribute)
        {
            if (xmlAttribute == null)
            {
                return false;
            }
            return bool.Parse(xmlAttribute.Value);
        }

        /// <summary>
        /// A missing attribute means 0. Otherwise int.Parse uses the current culture: "42" gives 42
        /// and "-5" gives -5. "4.2", "" or "abc" throw FormatException, "3000000000" throws
        /// OverflowException, and none are caught here.
        /// </summary>
        private int GetInt(XmlAttribute xmlAttribute)
        {
            if(xmlAttribute == null)
            {
                return 0;
            }
            return int.Parse(xmlAttribute.Value);
        }

        /// <summary>
        /// Loads the whole file into a new XmlDocument on each call with no caching, so edits made
        /// between calls are seen. Load throws on a missing file or malformed XML.
        /// </summary>
        private XmlDocument GetXmlFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(_xmlPath);

            return xmlDoc;
        }

        /// <summary>
        /// Get properties node from XML file.
        /// </summary>
        private PropertyKeyValue GetPropertiesData(PropertyKeyValue properties, XmlNode xmlNodeProduct, XmlNamespaceManager xmlnsm)
        {
            // Only the first Properties child is read. Each Property with a non-empty Name sets
            // InstallData.Default.Properties[Name] to its Value, or to an empty string when Value
            // is missing. Because the indexer is used, a later Property with the same Name
            // overwrites an earlier one.
            XmlNode xmlNodeProperties = xmlNodeProduct.SelectSingleNode("Velneto:Properties", xmlnsm);
            if (xmlNodeProperties != null)
            {
                XmlNodeList xmlNodeProperty = xmlNodeProperties.SelectNodes("Velneto:Property", xmlnsm);
                if (xmlNodeProperty != null)
                {
                    foreach (XmlNode node in xmlNodeProperty)
                    {
                        string key = GetString(node.Attributes["Name"]);
                        if (key != String.Empty)
                        {
                            InstallData.Default.Properties[key] = GetString(node.Attributes["Value"]);
                        }

                    }
                }
            }
            return properties;
        }

        /// <summary>
        /// Parse printer drivers and HIDs, add the data to current product data structure.
        /// </summary>
        private void GetPrinterDriversAndHIDs(Product currProduct, XmlNode xmlNodeProduct, XmlNamespaceManager xmlnsm)
        {
            // Four optional sibling sections are read independently, so any of them can be absent.
            // Only the first of each is used. Each Driver with a non-empty Name goes into
            // PrinterDriverList and is also paired with its Series attribute in
            // DriverSeriesCollection.
            XmlNode xmlNodePrinterDrivers = xmlNodeProduct.SelectSingleNode("Velneto:PrinterDrivers", xmlnsm);
            if (xmlNodePrinterDrivers != null)
            {
                XmlNodeList xmlNodePrinterDriver = xmlNodePrinterDrivers.SelectNodes("Velneto:Driver", xmlnsm);
                if (xmlNodePrinterDriver != null)
                {
                    foreach (XmlNode node in xmlNodePrinterDriver)
                    {
                        string driver = GetString(node.Attributes["Name"]);
                        if (!string.IsNullOrEmpty(driver))
                        {
                            currProduct.PrinterDriverList.Add(driver);
                        }

                        string series = GetString(node.Attributes["Series"]);
                        if (!string.IsNullOrEmpty(driver))
                        {
                            currProduct.DriverSeriesCollection.Add(driver, series);
                        }
                    }
                }
            }

            // HID entries need both Name and Series non-empty; an entry missing either is skipped
            // without logging.
            XmlNode xmlNodePrinterHID = xmlNodeProduct.SelectSingleNode("Velneto:PrinterHID", xmlnsm);
            if (xmlNodePrinterHID != null)
            {
                XmlNodeList xmlNodeHID = xmlNodePrinterHID.SelectNodes("Velneto:HID", xmlnsm);
                if (xmlNodeHID != null)
                {
                    foreach (XmlNode node in xmlNodeHID)
                    {
                        string vid = GetString(node.Attributes["Name"]);
                        string series = GetString(node.Attributes["Series"]);
                        if (!string.IsNullOrEmpty(vid) && !string.IsNullOrEmpty(series))
                        {
                            currProduct.HIDList.Add(vid, series);
                        }
                    }
                }
            }

            // Prefix entries follow the same rule as HIDs: both Name and Series must be non-empty,
            // or the entry is skipped.
            XmlNode xmlNodePrinterPrefix = xmlNodeProduct.SelectSingleNode("Velneto:PrinterPrefix", xmlnsm);
            if (xmlNodePrinterPrefix != null)
            {
                XmlNodeList xmlNodePrefix = xmlNodePrinterPrefix.SelectNodes("Velneto:Prefix", xmlnsm);
                if (xmlNodePrefix != null)
                {
                    foreach (XmlNode node in xmlNodePrefix)
                    {
                        string name = GetString(node.Attributes["Name"]);
                        string series = GetString(node.Attributes["Series"]);
                        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(series))
                        {
                            currProduct.PrefixesList.Add(name, series);
                        }
                    }
                }
            }

            // Forms need only a non-empty Name and are added to FormsList in document order.
            XmlNode xmlNodeForms = xmlNodeProduct.SelectSingleNode("Velneto:Forms", xmlnsm);
            if (xmlNodeForms != null)
            {
                XmlNodeList xmlNodeForm = xmlNodeForms.SelectNodes("Velneto:Form", xmlnsm);
                if (xmlNodeForm != null)
                {
                    foreach (XmlNode node in xmlNodeForm)
                    {
                        string name = GetString(node.Attributes["Name"]);
                        if (!string.IsNullOrEmpty(name))
                        {
                            currProduct.FormsList.Add(name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the non-empty Name values of Driver nodes under the first PrinterDrivers
        /// section, in document order. It returns an empty list, never null, when the section or
        /// its drivers are missing.
        /// </summary>
        private List<string> GetPrinterDiversInternal(Product currProduct, XmlNode xmlNodeProduct, XmlNamespaceManager xmlnsm)
        {
            List<string> printerDivers = new List<string>();
            XmlNode xmlNodePrinterDrivers = xmlNodeProduct.SelectSingleNode("Velneto:PrinterDrivers", xmlnsm);
            if (xmlNodePrinterDrivers != null)
            {
                XmlNodeList xmlNodePrinterDriver = xmlNodePrinterDrivers.SelectNodes("Velneto:Driver", xmlnsm);
                if (xmlNodePrinterDriver != null)
                {
                    foreach (XmlNode node in xmlNodePrinterDriver)
                    {
                        string driver = GetString(node.Attributes["Name"]);
                        if (!string.IsNullOrEmpty(driver))
                        {
                            printerDivers.Add(driver);
                        }
                    }
                }
            }

            return printerDivers;
        }

        /// <summary>
        /// Get printer drivers list from xml.
        /// </summary>
        public List<string> GetPrinterDivers()
        {
            // Reparses the file from scratch rather than reusing an earlier GetSnowplowData
            // result. It skips the version check and sets neither Root nor CurrentProduct. It
            // returns null when Manifest or Product is missing or anything throws, and an empty
            // list when the product names no drivers.
            try
            {
                List<string> printerDivers = new List<string>();
                XmlDocument xmlDoc = GetXmlFile();

                Manifest snowplowData = new Manifest();

                NameTable nt = new NameTable();
                XmlNamespaceManager xmlnsm = new XmlNamespaceManager(nt);
                xmlnsm.AddNamespace("Velneto", @"http://www.velneto.com/tortaza/2008");

                XmlNode manifestNode = xmlDoc.SelectSingleNode("Velneto:Manifest", xmlnsm);
                if (manifestNode != null)
                {
                    XmlNode currProductNode = manifestNode.SelectSingleNode("Velneto:Product", xmlnsm);
                    if (currProductNode != null)
                    {
                        Product currProduct = new Product();
                        // Components are parsed before drivers are read. A malformed boolean or
                        // integer anywhere in the components therefore makes this method return
                        // null, even when the driver entries are well formed, and TotalComponents
                        // grows as in any full parse.
                        currProduct.Elements = GetPackages(currProductNode, xmlnsm);   // 先自动Get里面的Component
                        printerDivers = GetPrinterDiversInternal(currProduct, currProductNode, xmlnsm);

                        return printerDivers;
                    }
                    Logger.WriteError(this, @"No Product in Section ""<Manifest></Manifest>""");
                    return null;
                }
                Logger.WriteError(this, @"No  Section ""<Manifest></Manifest>""");
                return null;

            }
            catch (Exception exp)
            {
                // As in GetSnowplowData, only the message is logged before the null return below.
                Logger.WriteError(this, exp.Message);
            }

            return null;
        }


        /// <summary>
        /// Returns a fixed label that does not include the manifest path.
        /// </summary>
        public override string ToString()
        {
            return "Snowplow DataSerialize";
        }
    }
}
