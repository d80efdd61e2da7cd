using System;
using System.IO;
using System.Threading;
using System.Xml;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Statistics
{
    /// <summary>
    /// Keeps name/value pairs in one XML file shared by several processes. Each read-modify-write
    /// runs under a machine-wide named mutex, so concurrent writers do not lose each other's
    /// fields.
    /// </summary>
    public class XmlDataCollector : IDataCollector
    {
        /// <summary>
        /// The Global\ prefix makes the mutex visible across sessions. The {0} slot takes the hash
        /// of the path, so instances using the same path string share one lock.
        /// </summary>
        private const string MutexNameFormat = @"Global\InkjetDataCollectorMutex_F4C5C2573AD9_{0}";

        private const string DataFieldDefaultValue = "0";

        private readonly string m_DataCollectionFilePath;

        private readonly string m_MutexName;

        private Mutex m_DataCollectionMutex;

        public XmlDataCollector(string dataFilePath)
        {
            string trimedDataFilePath = null == dataFilePath ? string.Empty : dataFilePath.Trim();
            if (string.IsNullOrEmpty(trimedDataFilePath))
            {
                throw new ArgumentException("Cannot be null or empty after trimming.", "dataFilePath");
            }
            m_DataCollectionFilePath = trimedDataFilePath;
            // GetStableHash is case-sensitive, so the same file written with different case maps to
            // a different mutex. The value depends only on the characters of the path, so every
            // process derives the same name.
            m_MutexName = string.Format(MutexNameFormat, GetStableHash(trimedDataFilePath));
        }

        private static int GetStableHash(string value)
        {
            int hash = 17;
            unchecked
            {
                foreach (char c in value)
                {
                    hash = hash * 31 + c;
                }
            }
            return hash;
        }

        public virtual string DataCollectionFilePath
        {
            get
            {
                return m_DataCollectionFilePath;
            }
        }

        public virtual void DumpDataField(string fieldName, string value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentException("fieldName can not be null or empty.", "fieldName");
            }

            try
            {
                // The open, edit and save all happen under the mutex. Moving any step outside it
                // would let another process overwrite this change.
                ObtainMutex();
                XmlDocument dataDocument = OpenDataFile();
                SetDataFieldValue(dataDocument, fieldName, value);
                SaveDataFile(dataDocument);
            }
            finally
            {
                // Runs even when ObtainMutex threw before owning the mutex. ReleaseMutex then
                // throws ApplicationException, which replaces the original exception.
                ReleaseMutex();
            }
        }

        public void ClearCollectedData()
        {
            try
            {
                ObtainMutex();
                // reset = true overwrites the existing file with an empty root, dropping every
                // collected field.
                CreateDateFile(true);
            }
            finally
            {
                ReleaseMutex();
            }
        }

        protected virtual XmlDocument OpenDataFile()
        {
            var dataDoument = new XmlDocument();
            // Setting XmlResolver to null stops Load from fetching external DTDs or entities named
            // in the file.
            dataDoument.XmlResolver = null;
            try
            {
                // DataCollectionFilePath may be changed by any process that uses this instance,
                // if current process does not find the new path, need to create the new data file.
                if (!File.Exists(m_DataCollectionFilePath))
                {
                    CreateDateFile(false);
                }
                // The new statistics data file will be blank after created, must load the initial content
                // into Xml document.
                using (var stream = new FileStream(m_DataCollectionFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    dataDoument.Load(stream);
                }
            }
            catch (XmlException exception)
            {
                LoggerManager.Write(exception, LogCategory.Error, this);
                // A file that cannot be parsed is replaced with an empty document. All existing
                // fields are lost, and the error is only logged.
                CreateDateFile(true);
                using (var stream = new FileStream(m_DataCollectionFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    dataDoument.Load(stream);
                }
            }

            return dataDoument;
        }

        protected virtual void CreateDateFile(bool reset)
        {
            var dataFile = new FileInfo(m_DataCollectionFilePath);
            // Without reset, an existing file is left untouched, so calling this on every open
            // cannot erase data.
            if (dataFile.Exists && !reset)
            {
                return;
            }
            DirectoryInfo parentDir = dataFile.Directory;
            if (null != parentDir && !parentDir.Exists)
            {
                // Create the directory that we fail to create statistics data file.
                // All users should have full control permission on the sub directory we created.
                parentDir.Create();
                try
                {
                    // A failure to change the ACL is only logged. The file is still created, but
                    // other accounts may then be unable to write it.
                    FileSecurityUtil.GrantUsersFullControl(parentDir.FullName);
                }
                catch (Exception exception)
                {
                    LoggerManager.Write(exception.ToString(), 
                        LogCategory.Error, LogFlag2.Unclassified, this);
                }
            }

            var dataDocument = new XmlDocument();
            InitializeDataDocument(dataDocument);
            dataDocument.Save(m_DataCollectionFilePath);
            try
            {
                FileSecurityUtil.GrantUsersFullControl(m_DataCollectionFilePath);
            }
            catch (Exception exception)
            {
                LoggerManager.Write(exception.ToString(), 
                    LogCategory.Error, LogFlag2.Unclassified, this);
            }
        }

        protected virtual void InitializeDataDocument(XmlDocument dataDocument)
        {
            // Clears any earlier content, so a reused document holds only the declaration and the
            // root element.
            dataDocument.RemoveAll();

            // XML Declaration
            XmlDeclaration declaration = dataDocument.CreateXmlDeclaration("1.0", "UTF-8", string.Empty);
            dataDocument.AppendChild(declaration);

            // Root element
            XmlNode rootElement = dataDocument.CreateElement("transmissionDetails");
            dataDocument.AppendChild(rootElement);
        }

        protected virtual void SaveDataFile(XmlDocument document)
        {
            document.Save(m_DataCollectionFilePath);
        }

        protected virtual string GetDataFieldValue(XmlDocument document, string fieldName)
        {
            if (null == document)
            {
                throw new ArgumentNullException("document");
            }
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentException("Can not be null or empty.", "fieldName");
            }

            XmlNode node = GetDataFieldValueNode(document, fieldName);

            return node.InnerText;
        }

        protected virtual void SetDataFieldValue(XmlDocument document, string fieldName, string value)
        {
            if (null == document)
            {
                throw new ArgumentNullException("document");
            }
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentException("Can not be null or empty.", "fieldName");
            }

            XmlNode node = GetDataFieldValueNode(document, fieldName);

            node.InnerText = value;
        }

        /// <summary>
        /// Returns the dataElementValue node for fieldName, adding the entry or its value node with
        /// "0" when absent. This means a read of an unknown field also changes the document.
        /// </summary>
        protected virtual XmlNode GetDataFieldValueNode(XmlDocument document, string fieldName)
        {
            if (null == document)
            {
                throw new ArgumentNullException("document");
            }
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentException("Can not be null or empty.", "fieldName");
            }

            // Find the node at where different XML element nodes are put in for different name pair data.
            XmlNode rootElementNode = document.SelectSingleNode("/transmissionDetails");
            XmlNode dataFieldNode = null;
            // The first transmissionValue whose name matches wins. Later duplicates are left in
            // place and ignored.
            foreach (XmlNode candidateNode in rootElementNode.SelectNodes("transmissionValue"))
            {
                foreach (XmlNode nameNode in candidateNode.SelectNodes("dataElementName"))
                {
                    if (null == dataFieldNode && nameNode.InnerText == fieldName)
                    {
                        dataFieldNode = candidateNode;
                    }
                }
            }

            // Creates the child nodes of found element node.
            XmlNode dataFieldValueNode;
            if (null == dataFieldNode)
            {
                // transmissionValue
                dataFieldNode = document.CreateElement("transmissionValue");

                // dataElementName
                XmlNode dataFieldNameNode = document.CreateElement("dataElementName");
                // InnerText escapes XML special characters. The name is still compared as plain
                // text on the next lookup.
                dataFieldNameNode.InnerText = fieldName; // Assume that the name does not have invalid character.
                // dataElementValue
                dataFieldValueNode = document.CreateElement("dataElementValue");
                dataFieldValueNode.InnerText = DataFieldDefaultValue;

                dataFieldNode.AppendChild(dataFieldNameNode);
                dataFieldNode.AppendChild(dataFieldValueNode);

                rootElementNode.AppendChild(dataFieldNode);
            }
            else
            {
                dataFieldValueNode = dataFieldNode.SelectSingleNode("dataElementValue");
                if (null == dataFieldValueNode)
                {
                    // dataElementValue
                    dataFieldValueNode = document.CreateElement("dataElementValue");
                    dataFieldValueNode.InnerText = DataFieldDefaultValue;
                    dataFieldNode.AppendChild(dataFieldValueNode);
                }
            }

            return dataFieldValueNode;
        }

        /// <summary>
        /// Creates the mutex, Must be called in a thread safe context.
        /// </summary>
        protected void CreateMutex()
        {
            lock (this)
            {
                if (null != m_DataCollectionMutex)
                {
                    return;
                }

                try
                {
                    // The existing mutex is opened first so that every process uses the same
                    // kernel object. Any failure here falls through to creating it.
                    m_DataCollectionMutex = Mutex.OpenExisting(m_MutexName);
                }
                catch
                {
                    // May be the mutex does not exist, try to create it.
                    try
                    {
                        // initiallyOwned is false, so ownership is taken only through WaitOne in
                        // ObtainMutex.
                        m_DataCollectionMutex = new Mutex(false, m_MutexName);
                    }
                    catch (Exception exception)
                    {
                        // If creation fails, the field stays null and every file operation then
                        // runs without any cross-process lock.
                        LoggerManager.Write(exception, LogCategory.Error, this);
                    }
                }
            }
        }

        protected void ObtainMutex()
        {
            // Get the mutex
            if (null == m_DataCollectionMutex)
            {
                CreateMutex();
            }
            try
            {
                // May be null if we fail to create the mutex using the name specified.
                if (null != m_DataCollectionMutex)
                {
                    // WaitOne has no timeout, so a process that holds the mutex and hangs blocks
                    // every other writer.
                    m_DataCollectionMutex.WaitOne();
                }
            }
            catch (AbandonedMutexException)
            {
                // When the mutex was abandoned, WaitOne has already given this thread ownership.
                // It is released once before waiting again, so one ReleaseMutex by the caller
                // frees it.
                CreateMutex();
                // May be null if we fail to create the mutex using the name specified.
                if (null != m_DataCollectionMutex)
                {
                    m_DataCollectionMutex.ReleaseMutex();
                    m_DataCollectionMutex.WaitOne();
                }
            }
        }

        protected void ReleaseMutex()
        {
            // May be null if we fail to create the mutex using the name specified.
            if (null != m_DataCollectionMutex)
            {
                m_DataCollectionMutex.ReleaseMutex();
            }
        }
    }
}
