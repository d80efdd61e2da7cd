using System.Collections.Generic;
using System.IO;

using Inkjet.Diagnostics.ExceptionHandling;
using Inkjet.Diagnostics.Logging;


namespace Inkjet.Scanning
{
    /// <summary>
    /// The temporary file name manager
    /// </summary>
    public class ScanTemporaryFileManager
    {
        /// <summary>
        /// Gets the generated temporary file list.
        /// </summary>
        /// <value>The generated temp file list.</value>
        private readonly List<string> m_GeneratedTempFileList = new List<string>();

        /// <summary>
        /// Gets the temp folder.
        /// </summary>
        /// <value>The temp folder.</value>
        private readonly string m_TempFolderPath = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanTemporaryFileManager"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public ScanTemporaryFileManager(string path)
        {
            // A null or empty path is rejected here, so every later file operation has a concrete
            // folder to work in.
            if (string.IsNullOrEmpty(path))
            {
                throw new System.ArgumentNullException("path", "The temp folder path can not be null or empty");
            }

            m_TempFolderPath = path;

            // The folder is created eagerly so the first scan does not have to wait on directory
            // creation.
            if (!Directory.Exists(m_TempFolderPath))
            {
                Directory.CreateDirectory(m_TempFolderPath);
            }
        }

        /// <summary>
        /// Get the temporary file list existing in the temp folder
        /// </summary>
        public List<string> GetExistedTemporaryFile()
        {
            // Stays null when the folder has been removed since construction, which yields an
            // empty list instead of an exception.
            string[] tmpFileNames = null;

            if (Directory.Exists(m_TempFolderPath))
            {
                // Only files with the .norderix extension are returned, so other files left in the
                // folder are ignored.
                tmpFileNames  = Directory.GetFiles(m_TempFolderPath, "*.norderix");
            }

            return tmpFileNames == null ? new List<string>() : new List<string>(tmpFileNames);            
        }
     
        /// <summary>
        /// Gets the new temporary file name.
        /// </summary>
        /// <returns>The temporary file name.</returns>
        public string GetNewTemporaryFileName()
        {
            // The folder is checked again because it may have been deleted after the constructor
            // ran.
            if (!Directory.Exists(m_TempFolderPath))
            {
                Directory.CreateDirectory(m_TempFolderPath);
            }

            string tmpFileName;

            do
            {
                // Only the random base name is kept and its extension is replaced with .norderix, so
                // every generated file matches the filter used by GetExistedTemporaryFile.
                tmpFileName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
                tmpFileName = Path.Combine(m_TempFolderPath, string.Format("{0}.norderix", tmpFileName));
            }
            while (File.Exists(tmpFileName));
            // The name is recorded before the file exists, so ClearTemporaryFiles only deletes
            // names this instance handed out.
            m_GeneratedTempFileList.Add(tmpFileName);

            return tmpFileName;
        }

        /// <summary>
        ///Clear the temporary files
        /// </summary>
        public void ClearTemporaryFiles()
        {
            // The list is not emptied afterwards, so a second call retries the same names and
            // skips the ones already gone.
            foreach (string file in m_GeneratedTempFileList)
            {
                if (File.Exists(file))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (System.Exception ex)
                    {
                        // When the file survives a failed delete, an empty marker file with the
                        // name plus ".succeed" is created beside it.
                        if (File.Exists(file))
                        {
                            File.Create(string.Format("{0}.succeed", file)).Dispose();
                        }                        
						
                        ExceptionEntry exceptionEntry = new ExceptionEntry(ex, string.Empty);
                        string errorMsg = ExceptionFormatter.FormatMessage(exceptionEntry);
                        LoggerManager.Default.WriteLog(errorMsg, LoggerLevel.Error, LogCategory.Scanning, this);                                   
                    }
                }
            }
        }
    }
}
