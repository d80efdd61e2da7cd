/*
 * Keeps statistics-collection settings in an XML file under the machine-wide application data
 * folder and reads them back on demand. The static constructor builds the folder and file path
 * once from product configuration values. Every getter, setter and enable/disable method then goes
 * through OpenConfigDocument, which re-reads the file from disk on each call, so no settings are
 * cached between calls. If the file cannot be loaded, a fresh document holding only a
 * StatisticsConfig root with Enable set to False is built and written back. Writers change one
 * child of the root, appending it if absent, then save the whole document.
 */
using System;
using System.Xml;
using System.IO;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Statistics
{
    public class StatisticsFileConfigManager : IStatisticsConfigManager
    {
        private static readonly string m_ConfigFileName = "DiagnosticsSettings.xml";
        /// <summary>
        /// Set only in the static constructor; OpenConfigDocument creates this folder if it does
        /// not exist yet.
        /// </summary>
        private static readonly string m_ConfigFileFolder;
        private static readonly string m_ConfigFilePath;

        /// <summary>
        /// Runs once, before the first use of the class, so the product configuration values it
        /// reads must already be available then. A missing key yields an empty string: with every
        /// key empty the folder segment is "" + " " + " ", i.e. two spaces.
        /// </summary>
        static StatisticsFileConfigManager()
        {
            string commonApplicationDataPath;
            commonApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            string pdmScanDataPath, companyCode, productName;
            pdmScanDataPath = ProductConfigService.Instance.GetStringValue("ScanDataFolder", string.Empty);
            companyCode = ProductConfigService.Instance.GetStringValue("BrandNameUpperCase", string.Empty);
            // The product name is the AiO value and the ProductName value joined by one space.
            productName = ProductConfigService.Instance.GetStringValue("AiO", string.Empty) +
                " " + ProductConfigService.Instance.GetStringValue("ProductName", string.Empty);

            string commonFolderPathUnderCommonApplicationData = Path.Combine(pdmScanDataPath, companyCode + " " + productName);
            // Path.Combine returns its second argument alone when that argument is rooted, so an
            // absolute ScanDataFolder value discards the common application data prefix.
            m_ConfigFileFolder = Path.Combine(commonApplicationDataPath, commonFolderPathUnderCommonApplicationData);

            m_ConfigFilePath = Path.Combine(m_ConfigFileFolder, m_ConfigFileName);
        }


        #region IStatisticsConfigManager 成员

        /// <summary>
        /// 数据采集功能是否启用
        /// </summary>
        public bool StatisticsCollectionEnabled
        {            
            get
            {                
                // No try/catch is needed around the read, because OpenConfigDocument falls back to
                // a default document instead of throwing on load failure.
                XmlDocument document = OpenConfigDocument() ;
                XmlNode xmlNode = document.SelectSingleNode( "StatisticsConfig/Enable" ) ;
                bool enabled = false ;
                if(xmlNode!=null)
                {
                    // TryParse ignores case, so "True" and "true" both enable; on unparsable text
                    // it sets enabled to false, so collection is only reported as enabled for a
                    // valid true value.
                    bool.TryParse(xmlNode.InnerText, out enabled) ; 
                }
                
                return enabled;
            }
        }

        /// <summary>
        /// 数据上传的时间间隔。
        /// </summary>
        public int DataUploadingInterval
        {
            get
            {
                // Kept when the node is absent, or when int.Parse throws on text that is not an
                // int, since the catch below only logs.
                int dataUploadingInterval = 43200;                
                try
                {
                    XmlDocument document = OpenConfigDocument();
                    XmlNode xmlNode = document.SelectSingleNode("StatisticsConfig/DataUploadingInterval");
                    if (xmlNode != null)
                    {
                        dataUploadingInterval = int.Parse(xmlNode.InnerText);
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogLevel.ERROR, this);
                }
                

                return dataUploadingInterval;
            }
            set
            {
                try
                {
                    // The file is reloaded just before writing, so nodes changed on disk since the
                    // last read are kept in the saved copy.
                    XmlDocument document = OpenConfigDocument();
                    XmlNode xmlNode = document.SelectSingleNode("StatisticsConfig/DataUploadingInterval");
                    if (xmlNode == null)
                    {
                        // Appended to the document element, which is the node the
                        // StatisticsConfig/... path finds only when the root is named
                        // StatisticsConfig.
                        xmlNode = document.CreateElement("DataUploadingInterval");
                        document.DocumentElement.AppendChild(xmlNode);
                    }
                    // No range check is made; zero or a negative value is stored and returned by
                    // later gets unchanged.
                    xmlNode.InnerText = value.ToString();
                    // A failed save is only logged; nothing is held in memory, so the next get
                    // still returns what is on disk.
                    document.Save(m_ConfigFilePath);
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogLevel.ERROR, this);
                }
                

            }
        }

        /// <summary>
        /// 数据聚合的时间间隔。
        /// </summary>
        public int DataAggregatingInterval
        {
            get
            {
                // The default is used when the node is absent or its text is not an int, as for
                // DataUploadingInterval.
                int dataAggregatingInterval = StatisticsDefaultConfiguration.DataAggregatingInterval;
                try
                {
                    XmlDocument document = OpenConfigDocument();
                    XmlNode xmlNode = document.SelectSingleNode("StatisticsConfig/DataAggregatingInterval");
                    if (xmlNode != null)
                    {
                        dataAggregatingInterval = int.Parse(xmlNode.InnerText);
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogLevel.ERROR, this);
                }
                
                return dataAggregatingInterval;
            }
            set
            {
                try
                {
                    // Same reload, append-if-missing and save sequence as the
                    // DataUploadingInterval setter, on its own node.
                    XmlDocument document = OpenConfigDocument();
                    XmlNode xmlNode = document.SelectSingleNode("StatisticsConfig/DataAggregatingInterval");
                    if (xmlNode == null)
                    {
                        xmlNode = document.CreateElement("DataAggregatingInterval");
                        document.DocumentElement.AppendChild(xmlNode);
                    }
                    xmlNode.InnerText = value.ToString();
                    document.Save( m_ConfigFilePath);
                }
                catch (Exception e)
                {
                    LoggerManager.Write( e, LogLevel.ERROR, this);
                }
                

            }
        }

        /// <summary>
        /// 检查服务端更新的时间间隔
        /// </summary>
        public int ServiceCheckingInterval
        {
            get
            {
                // The default is used when the node is absent or its text is not an int, as for
                // DataUploadingInterval.
                int serviceCheckingInterval = StatisticsDefaultConfiguration.ServiceCheckingInterval;
                try
                {
                    XmlDocument document = OpenConfigDocument();
                    XmlNode xmlNode = document.SelectSingleNode("StatisticsConfig/ServiceCheckingInterval");
                    if (xmlNode != null)
                    {
                        serviceCheckingInterval = int.Parse(xmlNode.InnerText);
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.Write(e, LogLevel.ERROR, this);
                }
                
                return serviceCheckingInterval;
            }
            set
            {
                try
                {
                    // Same sequence as the other interval setters; errors are logged and the value
                    // is not kept.
                    XmlDocument document = OpenConfigDocument();
                    XmlNode xmlNode = document.SelectSingleNode("StatisticsConfig/ServiceCheckingInterval");
                    if (xmlNode == null)
                    {
                        xmlNode = document.CreateElement("ServiceCheckingInterval");
                        document.DocumentElement.AppendChild(xmlNode);
                    }
                    xmlNode.InnerText = value.ToString();
                    document.Save( m_ConfigFilePath);
                }
                catch (Exception e)
                {
                    LoggerManager.Write( e, LogLevel.ERROR, this);
                }
                
            }
        }

        /// <summary>
        /// 启用数据采集
        /// </summary>
        public void EnableStatisticsCollection()
        {
            // Unlike the interval setters, there is no try/catch here, so an exception from Save
            // reaches the caller.
            XmlDocument document = OpenConfigDocument() ;
            XmlNode xmlNode = document.SelectSingleNode( "StatisticsConfig/Enable" ) ;
            if(xmlNode == null)
            {
                xmlNode = document.CreateElement( "Enable" ) ;
                document.DocumentElement.AppendChild( xmlNode ) ;
            }
            // Writes "True", which bool.TryParse in StatisticsCollectionEnabled reads back as
            // enabled.
            xmlNode.InnerText = true.ToString() ;
            document.Save( m_ConfigFilePath ) ;               
        }

        /// <summary>
        /// 禁用数据采集
        /// </summary>
        public void DisableStatisticsCollection()
        {
            XmlDocument document = OpenConfigDocument() ;
            XmlNode xmlNode = document.SelectSingleNode( "StatisticsConfig/Enable" ) ;
            if(xmlNode == null)
            {
                xmlNode = document.CreateElement( "Enable" ) ;    
                document.DocumentElement.AppendChild( xmlNode ) ;                
            }
            // Writes "False"; the node is created first if absent, so a disabled state is always
            // stored explicitly.
            xmlNode.InnerText = false.ToString() ;
            document.Save( m_ConfigFilePath ) ;            
        }        

        #endregion
        

        /// <summary>
        /// 打开配置文件
        /// </summary>
        /// <returns>返回XmlDocument</returns>
        private XmlDocument OpenConfigDocument()
        {       
            // Failures creating the folder are swallowed; the Load and Save calls below then fail
            // and are handled there.
            try
            {
                DirectoryInfo rootDir = new DirectoryInfo(m_ConfigFileFolder);
                if (!rootDir.Exists)
                {
                    rootDir.Create();
                }
            }
            catch (Exception)
            {
            }
            XmlDocument configDocument = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs referenced by
            // the file.
            configDocument.XmlResolver = null;
            try
            {
                // Any load failure, whether a missing file, malformed XML or denied access, leads
                // to the default document, and the Save below then overwrites whatever file was
                // there.
                configDocument.Load(m_ConfigFilePath);
            }
            catch (System.Exception)
            {
                InitialConfigDocument(configDocument);
                try
                {
                    // A failed save is ignored; the in-memory default document is still returned,
                    // so callers see defaults for this call.
                    configDocument.Save(m_ConfigFilePath);
                }
                catch (Exception )
                {
                 
                }  
            }            
            return configDocument;
        }

        /// <summary>
        /// 如果没有找到配置文件，则使用默认值初始化配置文件。
        /// </summary>
        /// <param name="configDocument">ConfigDocument</param>
        private void InitialConfigDocument(XmlDocument configDocument)
        {
            if (configDocument == null)
            {
                // Guards the call from OpenConfigDocument, which always passes its own new
                // document.
                throw new ArgumentNullException("configDocument");
            }
            // Clears any nodes already in the document, so the declaration and root added next are
            // its only children.
            configDocument.RemoveAll();

            // 添加声明语句：<?xml version="1.0" encoding="UTF-8"?>
            XmlDeclaration xmlDeclaration = configDocument.CreateXmlDeclaration(@"1.0", @"UTF-8", string.Empty);
            configDocument.AppendChild(xmlDeclaration);

            // Only Enable is seeded. The interval nodes stay absent until a setter creates them,
            // and until then the getters return their defaults.
            XmlNode rootNode = configDocument.CreateElement("StatisticsConfig");
            configDocument.AppendChild( rootNode );

            XmlNode nodeEnable = configDocument.CreateElement( "Enable" ) ;
            // Collection starts disabled until EnableStatisticsCollection writes True.
            nodeEnable.InnerText = false.ToString() ;
            rootNode.AppendChild( nodeEnable ) ;
        }


    }
}
