/*
 * Reads a printer KSN and model name from the PrinterInfo subkey under
 * HKLM\SOFTWARE\<CompanyName>\<ProductName>, substitutes them into the KSN and ProductName lines
 * of a registration data store file under the common application data folder, and rewrites that
 * file with a freshly computed MD5 header line. After the file is written, the PrinterInfo subkey
 * is deleted, so the same data is not collected again until the key is written anew. If the
 * product key, the PrinterInfo subkey or the data store file is missing, it returns without
 * writing anything. Any exception is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evdelix.Runtime;
using Evdelix.Utilities;
using Microsoft.Win32;
using System.Security.Cryptography;
using Inkjet.Diagnostics.ExceptionHandling;

namespace Extension
{
    /// <summary>
    /// Writes the printer data stored in the registry into the registration data store.
    /// </summary>
    public class CollectPrinterDataForRegistration
    {
        #region IExtension Members

        /// <summary>
        /// Evaluated when the object is constructed, so the install properties must already hold
        /// CompanyName and ProductName at that point, not just when Execute runs.
        /// </summary>
        private string _regPath = string.Format(@"SOFTWARE\{0}\{1}",
                                               InstallData.Default.Properties["CompanyName"].ToString(),
                                               InstallData.Default.Properties["ProductName"].ToString());
        private const string _printerModelName = "PrinterModelName";
        private const string _printerKSN = "PrinterKSN";
        private const string _pntInfoName = "PrinterInfo";

        /// <summary>
        /// Relative to CommonApplicationData. For example, a ShortCompanyName of "ABC" gives
        /// "ABC\Installer\Registration\DataStore.db".
        /// </summary>
        private string _relativeDBFile = string.Format(@"{0}\Installer\Registration\DataStore.db",
                                                            InstallData.Default.Properties["ShortCompanyName"].ToString());

        /// <summary>
        /// Get or set the building extension work properties.
        /// </summary>
        /// <value>Properties collection.</value>
        private IDictionary<string, object> properties;
        public IDictionary<string, object> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;
            }
        }

        /// <summary>
        /// Hashes content encoded with Encoding.Default and formats the 16 MD5 bytes as uppercase
        /// hex pairs, with spaces in place of BitConverter's dashes and one trailing space. For
        /// example, bytes 0x0F,0xA0,... give "0F A0 ... ", which is 48 characters for the full
        /// hash.
        /// </summary>
        private string GetMD5EncodedString(string content)
        {
            MD5 md5 = MD5.Create();

            byte[] input = System.Text.Encoding.Default.GetBytes(content);

            byte[] hash = md5.ComputeHash(input);

            string hashstring = BitConverter.ToString(hash);

            hashstring = hashstring.Replace('-', ' ');

            hashstring += " ";

            return hashstring;
        }

        public override string ToString()
        {
            return "CollectPrinterDataForRegistration";
        }

        /// <summary>
        /// Execute action.
        /// </summary>
        public void Execute()
        {
            try
            {
                string ksn = string.Empty;
                string modelName = string.Empty;

                // If the product key is absent, there is no printer data to collect and the data
                // store is left as it is.
                RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(_regPath,true);
                if (parentKey != null)
                {
                    RegistryKey pntInfoKey = parentKey.OpenSubKey(_pntInfoName,true);
                    if (pntInfoKey != null)
                    {
                        // GetValue returns null for a missing value, and the cast keeps it null,
                        // so the rewritten line becomes just "KSN=" or "ProductName=".
                        ksn = (string)pntInfoKey.GetValue(_printerKSN);
                        modelName = (string)pntInfoKey.GetValue(_printerModelName);
                        pntInfoKey.Close();
                    }
                    else
                    {
                        Logger.WriteInfo(this, "No PrinterInfo is created");
                        parentKey.Close();
                        return;
                    }
                }
                else
                {
                    return;
                }

                string newContent = string.Empty;
                string appDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string dsFilePath = Path.Combine(appDataFolderPath, _relativeDBFile);
                if (!File.Exists(dsFilePath))
                {
                    Logger.WriteInfo(this, "Cannot find db file : " + dsFilePath);
                    return;
                }

                using (StreamReader sr = new StreamReader(dsFilePath))
                {
                    //MD5 
                    sr.ReadLine();
                    // The first line of the file is the old MD5 header. It is skipped here and
                    // recomputed on write.
                    string content = string.Empty;

                    // Each line containing "KSN" anywhere is replaced whole, for example "KSN=123"
                    // becomes "KSN=<new>". KSN is tested first, so a line containing both keys
                    // becomes a KSN line. All other lines are copied unchanged.
                    while((content = sr.ReadLine()) != null)
                    {
                        if(content.Contains("KSN"))
                        {
                            content = string.Format("KSN={0}", ksn);   
                        }
                        else if(content.Contains("ProductName"))
                        {
                            content = string.Format("ProductName={0}", modelName);                          
                        }

                        // Lines are rejoined with LF, including after the last line, and this LF
                        // text is what gets hashed.
                        newContent += (content + '\n');
                    }

                    sr.Close();
                }

                // FileMode.Create truncates the file. The reader has already been closed, so the
                // file is free to reopen for writing.
                using (FileStream fs = new FileStream(dsFilePath, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        // The header is the hash of the LF-joined text, while the body below is
                        // written with CRLF. A checker must convert the body's CRLF back to LF to
                        // reproduce the hash.
                        sw.WriteLine(GetMD5EncodedString(newContent));
                        sw.Write(newContent.Replace("\n", "\r\n"));
                        sw.Flush();
                        sw.Close();
                    }

                    fs.Close();
                }

                //the printer info has been collected, delete the key
                if(parentKey != null)
                {
                    // Passing false makes DeleteSubKey ignore an already missing subkey. parentKey
                    // was opened writable for this delete.
                    parentKey.DeleteSubKey(_pntInfoName,false);
                    parentKey.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(this, ExceptionFormatter.FormatMessage(ex));
            }
        }

        #endregion
    }
}
