using System;
using System.IO;
using System.Xml;

namespace Evdelix.Download
{
    /// <summary>
    /// In-memory form of downloadInformation.xml: one Tortaza element holding version and language,
    /// with a Job element per component and a File element per downloaded file.
    /// </summary>
    public class BitsDownloadObject
    {
        private Version version;
        
        private string language;

        /// <summary>
        /// Same folder as the download cache, so clearing the cache also removes this file.
        /// </summary>
        private static string bitsXmlPath = Path.Combine(Path.GetTempPath(), Evdelix.Runtime.InstallData.Default.Properties["DownloadTempFolder"].ToString());
        
        /// <summary>
        /// unique id to identify a versions cache folder 
        /// </summary>
        public Version Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// language
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }
        
        /// <summary>
        /// store all the downloadJob
        /// </summary>
        public TortazaJobCollection _jobCollection = new TortazaJobCollection();

        public TortazaJobCollection JobCollection
        {
            get { return _jobCollection ; }
            set { _jobCollection = value; }
        }


        /// <summary>
        /// create instance from downloadchecker xml  
        /// </summary>
        /// <returns></returns>
        public static BitsDownloadObject CreateInstance()
        {
            string xmlFilePath = Path.Combine(bitsXmlPath, "downloadInformation.xml");

            if (!File.Exists(xmlFilePath))
            {
                return null;
            }

            try
            {
                BitsDownloadObject bitsDownloadObject = new BitsDownloadObject();

                XmlDocument xmlDocument = new XmlDocument();

                // load the xml document
                xmlDocument.Load(xmlFilePath);

                // set the version,language,jobcollection
                XmlNode tortazaNode = xmlDocument.SelectSingleNode("BitsDownload/Tortaza");

                // if there is not Tortaza node in the xml , just return nothing  and will create an new BitsDownload obj outside.
                if (tortazaNode == null)
                    return null;

                bitsDownloadObject.Version = new Version(tortazaNode.Attributes["Version"].Value);

                bitsDownloadObject.Language = tortazaNode.Attributes["Language"].Value;
               
                XmlNodeList JobList;

                JobList = xmlDocument.SelectNodes("BitsDownload/Tortaza/Job");

                bitsDownloadObject.JobCollection = new TortazaJobCollection();

                if (JobList != null && JobList.Count > 0)
                {
                    // if number of jobs is 0 or less , then there is not any job existing in the xml , we need not to process them
                    foreach (XmlNode jobnode in xmlDocument.SelectNodes("BitsDownload/Tortaza/Job"))
                    {                            
                        
                        TortazaJob job = new TortazaJob();

                        // Each Job element must carry ID, ComponentName and Status, and each File
                        // must carry Name, Path and MD5Value; a missing one throws and the whole
                        // load returns null.
                        job.ID = new Guid(jobnode.Attributes["ID"].Value);

                        job.ComponentName = jobnode.Attributes["ComponentName"].Value;

                        job.Status = jobnode.Attributes["Status"].Value;

                        job.JobFileCollection = new TortazaJobFileCollection();

                        foreach (XmlNode filenode in jobnode.SelectNodes("File"))
                        {
                            TortazaJobFile file = new TortazaJobFile();

                            file.Name = filenode.Attributes["Name"].Value;

                            file.Path = filenode.Attributes["Path"].Value;

                            file.MD5Value = filenode.Attributes["MD5Value"].Value;

                            job.JobFileCollection.Add(file);
                        }

                        bitsDownloadObject.JobCollection.Add(job);                        
                    }                        
                }
                return bitsDownloadObject;                                
            }
            catch (Exception)
            {
                return null;               
            }            
        }

                
        /// <summary>
        /// Overwrites downloadInformation.xml completely from the object; a null object writes
        /// nothing. The Version must not be null, since ToString is called on it.
        /// </summary>
        public static void SaveToXml(BitsDownloadObject bitDownloadObject)
        {
            if (bitDownloadObject != null)
            {
                // create an instance of the xml file
                XmlDocument xmldoc = new XmlDocument();

                // assign each node to create and save the file
                SetVersionSection(bitDownloadObject.Version.ToString(), bitDownloadObject.Language, ref xmldoc, bitDownloadObject.JobCollection);

                string filePath = Path.Combine(bitsXmlPath, "downloadInformation.xml");

                if (!Directory.Exists(bitsXmlPath))
                    Directory.CreateDirectory(bitsXmlPath);

                DirectoryInfo dic = new DirectoryInfo(bitsXmlPath);
                // Clears a read-only attribute left on the folder before writing into it.
                dic.Attributes = FileAttributes.Normal;


                // FileMode.Create truncates an existing file, so stale jobs do not survive a save.
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                {
                    xmldoc.Save(fs);
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Builds declaration, BitsDownload root and one Tortaza element. With an empty version only
        /// the declaration is written, and CreateInstance later treats that file as having no Tortaza
        /// node.
        /// </summary>
        private static bool SetVersionSection(string version, string language, ref XmlDocument xmldoc, TortazaJobCollection jobCollection)
        {
            XmlNode node = xmldoc.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
            xmldoc.AppendChild(node);

            if (!string.IsNullOrEmpty(version))
            {
                XmlElement xmlelemBitsDownload = xmldoc.CreateElement("BitsDownload");
                
                xmldoc.AppendChild(xmlelemBitsDownload);

                XmlElement xmlelemTortaza = xmldoc.CreateElement("Tortaza");

                SetAttribute(xmlelemTortaza, "Version", version);

                SetAttribute(xmlelemTortaza, "Language", language);

                if (jobCollection != null && jobCollection.Count > 0)
                {
                    foreach (TortazaJob job in jobCollection)
                    {
                        // set the Job Section
                        SetJobSection(xmlelemTortaza, job, ref xmldoc);                            
                    }
                }
                // The Tortaza element is attached after its Job children are filled in; the result is
                // the same either way.
                xmlelemBitsDownload.AppendChild(xmlelemTortaza);

                return true;
            }
            return false;
        }
        
        private static void SetJobSection(XmlNode nodeTortaza,TortazaJob job,ref XmlDocument xmldoc)
        {
            // set node attributes
            XmlElement xmlelemJob = xmldoc.CreateElement("Job");

            SetAttribute(xmlelemJob, "ID", job.ID);

            SetAttribute(xmlelemJob, "ComponentName", job.ComponentName);

            SetAttribute(xmlelemJob, "Status", job.Status);
            
            if (job.JobFileCollection !=null && job.JobFileCollection.Count >0 )
            {
                foreach (TortazaJobFile file in job.JobFileCollection)
                {
                    SetFileSection(xmlelemJob, file,ref xmldoc);
                }
            }          

            nodeTortaza.AppendChild(xmlelemJob);
        }

        private static void SetFileSection(XmlNode nodeJob,TortazaJobFile file,ref XmlDocument xmldoc)
        {
            // set node attributes
            XmlElement xmlelemFile = xmldoc.CreateElement("File");

            SetAttribute(xmlelemFile, "Name", file.Name);

            SetAttribute(xmlelemFile, "Path", file.Path);

            SetAttribute(xmlelemFile, "MD5Value", file.MD5Value);

            nodeJob.AppendChild(xmlelemFile);        
        }

        /// <summary>
        /// set the attribute value for a xmlelement
        /// </summary>
        /// <param name="xmlElement"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        private static void SetAttribute(XmlElement xmlElement, string name, object value)
        {
            if (value == null)
            {
                xmlElement.SetAttribute(name, string.Empty);
                return;
            }

            string strValue = value.ToString();
            if (value.GetType() == typeof(bool))
                strValue = strValue.ToLower();
            xmlElement.SetAttribute(name, strValue);
        }
    }
}
