/*
 * Keeps a per-user XML file of scanner settings and of the applications that scans can be sent to.
 * It creates that file on first use from a culture-specific template and carries earlier values
 * forward into it. The ScanToSettingsFile property resolves the file lazily through
 * CreateScanSettingsXML. Each method that loads or saves the XML document does so between Lock and
 * UnLock, which wrap one named mutex shared with any other process that opens the same name.
 * Readers walk the root element's children and map element names to ScanSettingsToFile fields or
 * Application objects, while writers load the file, overwrite the matching elements and save it
 * back. Rewriting the application list raises SettingChanged.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;

using Inkjet.Diagnostics.Logging;
using Inkjet.Diagnostics;
using Inkjet.Configuration;
using Inkjet.Localization;
using Inkjet.Utilities;

namespace Inkjet.DeviceSettings
{
    /// <summary>
    /// All members are static, so the cached file path, the mutex handle and the OCR and WIA flags
    /// are shared by every caller in the process.
    /// </summary>
    public class DeviceSettings
    {
        /// <summary>
        /// The Global prefix places the mutex in the machine-wide namespace, so processes in
        /// different sessions contend for the same object.
        /// </summary>
        private static String MutexName = @"Global\AiOScannerSettings";

        /// <summary>
        /// Milliseconds that ObtainMutex waits for the mutex before giving up; 8000 means up to
        /// eight seconds per wait.
        /// </summary>
        private static Int32 MutexWait = 8000;

        /// <summary>
        /// Handle to the named mutex, opened or created on first use by CreateMutex and shared by
        /// all threads of the process.
        /// </summary>
        private static Mutex m_Mutex;

        /// <summary>
        /// Cached full path of the user's settings file. It is empty until ScanToSettingsFile or
        /// CreateXmlDataFiles resolves it, and it is recomputed whenever the file it names no
        /// longer exists.
        /// </summary>
        private static String m_SettingsXmlFile = String.Empty;

        private static String m_DiagnosticsXmlFile = String.Empty;

        private static String m_PrintTemplateXmlFile = String.Empty;

        /// <summary>
        /// OCR installation state as last recorded in the settings file's IsOcrInstalled element.
        /// GetScanSettings compares it with Installed.Ocr(), and SetScanSettings writes it back to
        /// the file.
        /// </summary>
        private static Boolean m_IsOcrInstalled = false;

        /// <summary>
        /// When true, GetScanToApplications leaves Application.Icon null instead of extracting file
        /// icons. It is set by the GetScanSettings overloads and kept until the next one of them is
        /// called.
        /// </summary>
        private static Boolean m_IsWiaScan = false;

        /// <summary>
        /// Serializes mutex creation among the threads of this process, so that only one handle is
        /// opened or created.
        /// </summary>
        private static readonly object m_ClassLock = new object();

        /// <summary>
        /// Define the setting's type
        /// </summary>
        public enum SettingType
        {
            /// <summary>
            /// Application list
            /// </summary>
            APPLICATIONLIST,
            /// <summary>
            /// Scan setting
            /// </summary>
            SCANSETTING,
            /// <summary>
            /// folder location
            /// </summary>
            FOLDERLOCATION
        }

        /// <summary>
        /// setting change event's handler
        /// </summary>
        /// <param name="settingType">Setting's type</param>
        public delegate void SettingChangedHandler(SettingType settingType);

        /// <summary>
        /// Backing delegate for SettingChanged. The accessors below combine and remove handlers
        /// under a lock, because Synchronized on a static accessor locks the Type object.
        /// </summary>
        private static SettingChangedHandler m_SettingChanged;

        /// <summary>
        /// Setting changed event.
        /// </summary>
        public static event SettingChangedHandler SettingChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_SettingChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_SettingChanged -= value;
            }
        }

        #region Logging

        /// <summary>
        /// Log an exception.
        /// </summary>
        /// <param name="ex">Exception to log.</param>
        /// <returns>none.</returns>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(DeviceSettings), ex);
        }

        /// <summary>
        /// Log an informational message with default size.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <returns>none.</returns>
        public static void Log(String message)
        {
            Logger.Log(typeof(DeviceSettings), message);
        }

        /// <summary>
        /// Log a message with a specific integer.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="succ">Integer to add to message info.</param>
        /// <returns>none.</returns>
        public static void Log(String message, Int32 succ)
        {
            // The integer is passed through to Logger; in this file -1 accompanies failure
            // messages and 0 the found-path message.
            Logger.Log(typeof(DeviceSettings), message, succ);
        }

        #endregion

        #region Calculate and create settings XML file path

        /// <summary>
        /// Get or set the path of the settings XML.
        /// </summary>
        public static String ScanToSettingsFile
        {
            // Every read checks the disk. If the cached path is empty or its file was deleted,
            // CreateScanSettingsXML runs again and may copy the template and migrate settings
            // before the path is returned. Exceptions from that creation reach the caller of this
            // getter.
            get
            {
                if (!File.Exists(m_SettingsXmlFile))
                {
                    m_SettingsXmlFile = CreateScanSettingsXML();
                }

                return m_SettingsXmlFile;
            }
        }

        /// <summary>
        /// Scan to default application for Home Center.
        /// </summary>
        public static Application ScanToDefaultAppHC
        {
            get
            {
                // Installed.HomeCenter fills location; acid is passed by reference but not read
                // afterwards. A new Application with a freshly read icon is built on every access,
                // and null means Home Center is not installed.
                String acid = null;
                String location = null;

                if (Installed.HomeCenter(ref location, ref acid))
                {
                    Application application = new Application();

                    application.Path = location;
                    application.Filename = Path.GetFileName(application.Path);

                    application.Nickname = ProductResourceService.Instance.GetString("VELNETOAiOHomeCenter");

                    application.Icon = IconReader.GetFileIcon(application.Path, IconReader.IconSize.Small, false);

                    return application;
                }
                return null;
            }
        }

        /// <summary>
        /// Scan to default application for default paint.
        /// </summary>
        public static Application ScanToDefaultAppPaint
        {
            get
            {
                // Only the system directory is searched; null is returned when mspaint.exe is not
                // there.
                DirectoryInfo sysFolder = new DirectoryInfo(Environment.SystemDirectory);
                String sysPath = sysFolder.FullName;
                String default32Path = Path.Combine(sysPath, "mspaint.exe");

                if (File.Exists(default32Path))
                {
                    Application application = new Application();

                    application.Path = default32Path;
                    application.Filename = Path.GetFileName(application.Path);
                    application.Nickname = GetApplications.GetFriendlyName(application.Path);
                    application.Icon = IconReader.GetFileIcon(application.Path, IconReader.IconSize.Small, false);

                    return application;
                }

                return null;
            }
        }

        /// <summary>
        /// Create settings XML file path.
        /// </summary>
        private static String CreateScanSettingsXML()
        {
            // Copies a culture-specific template into the user's local application data folder and
            // returns the path of the copy. A new copy is seeded either from the previous product
            // version's file or by SetInitialScanSettings. An existing copy older than its
            // template is replaced by the template and then given back the user's values from a
            // backup. A copy at least as new as the template is left untouched.
            Log("Enter CreateScanSettingsXML function!");
            //determine the source of the scan data for the language
            CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
            // The first candidate uses the full UI culture name, for example ScanData.fr-CA.xml.
            String xmlFileName = String.Format("ScanData.{0}.xml", ci.Name);

            String applicationPath;
            String installLocation;

            // When Installed.Essential reports true, templates are taken from the Data folder
            // under its install location; otherwise from the Data folder beside the running
            // executable.
            if (Installed.Essential(out installLocation))
            {
                applicationPath = Path.Combine(installLocation, "Data");
            }
            else
            {
                applicationPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "Data");
            }
            Log("Uses source dataPath:" + applicationPath);

            String saveDataPath = Path.Combine(applicationPath, xmlFileName);

            // Fallback chain, tried in order: full culture name, two-letter language, parent
            // culture, then en-US. For fr-CA this tries ScanData.fr-CA.xml, then ScanData.fr.xml,
            // then the parent's ScanData.fr.xml again, and finally ScanData.en-US.xml. The en-US
            // template is the last resort and must exist, because nothing checks it before
            // File.Copy.
            if (!File.Exists(saveDataPath))
            {
                xmlFileName = String.Format("ScanData.{0}.xml", ci.TwoLetterISOLanguageName);//Aio 2 case
                saveDataPath = Path.Combine(applicationPath, xmlFileName);
                if (!File.Exists(saveDataPath))
                {
                    CultureInfo parentCI = ci.Parent;
                    // A neutral culture's parent is the invariant culture, so that step is
                    // skipped; the two-letter path is then checked once more before falling back
                    // to en-US.
                    if (parentCI != CultureInfo.InvariantCulture)
                    {
                        xmlFileName = String.Format("ScanData.{0}.xml", parentCI.Name);
                        saveDataPath = Path.Combine(applicationPath, xmlFileName);
                    }

                    if (!File.Exists(saveDataPath))
                    {
                        xmlFileName = String.Format("ScanData.{0}.xml", "en-US");
                        saveDataPath = Path.Combine(applicationPath, xmlFileName);
                    }
                }
                // The chosen template's file name also becomes the name of the user copy, so a
                // fr-CA user gets ScanData.fr.xml when only that template exists.
                xmlFileName = Path.GetFileName(saveDataPath);
            }

            //calculate the file path

            String xmlDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            // The user copy lives in LocalApplicationData under the company name, and that folder
            // is created if missing; the copy is per user because LocalApplicationData is.
            xmlDataPath = Path.Combine(xmlDataPath, System.Windows.Forms.Application.CompanyName);

            if (!Directory.Exists(xmlDataPath))
            {
                Directory.CreateDirectory(xmlDataPath);
            }

            String settingsXmlFile = Path.Combine(xmlDataPath, xmlFileName);

            
            //create the settings xml file
            if (!File.Exists(settingsXmlFile))
            {
                // The template is copied first, so the file exists before migration writes into
                // it. The previous-version file is looked for in a version folder under
                // LocalApplicationData, company name and product name, under the same template
                // file name.
                File.Copy(saveDataPath, settingsXmlFile, true);
                String previousVersionPath = GetPreviousVersionPath();
                // An empty result from GetPreviousVersionPath stays empty and fails the
                // File.Exists test below, which selects SetInitialScanSettings.
                if (previousVersionPath.Trim().Length > 0)
                {
                    previousVersionPath = Path.Combine(previousVersionPath, xmlFileName);
                }

                // Migration runs only when an older file exists and is not the new copy itself.
                if (File.Exists(previousVersionPath) && String.Compare(previousVersionPath, settingsXmlFile) != 0)
                {
                    // The cache must be set before migrating. UpdateScanSettings writes through
                    // ScanToSettingsFile, and with the cache still empty that getter would run
                    // CreateScanSettingsXML again.
                    m_SettingsXmlFile = settingsXmlFile;
                    UpdateScanSettings(previousVersionPath);
                }
                else
                {
                    // With no older file, the fresh copy is marked initialized, its location paths
                    // are resolved and placeholder application entries are written.
                    SetInitialScanSettings(settingsXmlFile);
                }
            }
            else if (File.GetLastWriteTime(settingsXmlFile) < File.GetLastWriteTime(saveDataPath))
            {
                //the source scan data is newer, keep the user's settings in a backup and apply them to the new data
                String settingsFileName = Path.GetFileName(settingsXmlFile);
                // Example: ScanData.en-US.xml is backed up beside itself as __ScanData.en-US.xml.
                // Any stale backup left by an earlier run is deleted first.
                String backupSettingsFile = settingsXmlFile.Replace(settingsFileName, "__" + settingsFileName);

                if (File.Exists(backupSettingsFile))
                {
                    File.Delete(backupSettingsFile);
                }

                File.Copy(settingsXmlFile, backupSettingsFile, true);
                // The template overwrites the user copy and brings in the new element set. The
                // user's values are then replayed from the backup by UpdateScanSettings, which
                // updates only elements the new template contains, apart from IsOcrInstalled and
                // ScanToApplications, which it adds.
                File.Copy(saveDataPath, settingsXmlFile, true);

                // The cache is set before replaying, for the same reason as in the first-copy
                // branch.
                m_SettingsXmlFile = settingsXmlFile;
                UpdateScanSettings(backupSettingsFile);

                // The backup is removed after the replay, so only the updated user copy remains.
                File.Delete(backupSettingsFile);
            }

            return settingsXmlFile;
        }

        #endregion

        #region Synchronization

        /// <summary>
        /// Create mutex.
        /// </summary>
        /// <returns>none.</returns>
        private static void CreateMutex()
        {
            // The in-process lock keeps two threads from each opening or creating a handle; a
            // handle already present is reused.
            lock (m_ClassLock)
            {
                if (m_Mutex != null)
                {
                    return;
                }

                try
                {
                    // Opening an existing mutex lets this process share one created by another
                    // process. When none exists, OpenExisting throws; the exception is logged and
                    // creation is tried next.
                    m_Mutex = Mutex.OpenExisting(MutexName);

                    return;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), LogCategory.Error, typeof(DeviceSettings));
                }

                try
                {
                    // The mutex is created unowned. If this also fails, m_Mutex stays null and
                    // ObtainMutex reports false.
                    m_Mutex = new Mutex(false, MutexName);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.ToString(), LogCategory.Error, typeof(DeviceSettings));
                }
            }
        }

        /// <summary>
        /// close mutex.
        /// </summary>
        /// <returns>none.</returns>
        private static void CloseMutex()
        {
            // Releases ownership if held, then closes the handle. Every step swallows its
            // exceptions, and m_Mutex is cleared in all cases, so the next Lock opens a new
            // handle.
            if (m_Mutex == null)
            {
                return;
            }

            try
            {
                ReleaseMutex();
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch
            // ReSharper restore EmptyGeneralCatchClause
            {
            }
            finally
            {
                try
                {
                    m_Mutex.Close();
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch
                // ReSharper restore EmptyGeneralCatchClause
                {
                }
                finally
                {
                    m_Mutex = null;
                }
            }
        }

        /// <summary>
        /// obtain mutex release.
        /// </summary>
        /// <returns>true : obtain success; false : fail.</returns>
        private static Boolean ObtainMutex()
        {
            Boolean obtain;

            try
            {
                // A missing handle is created lazily here; if creation failed, false is returned
                // without waiting.
                if (m_Mutex == null)
                {
                    CreateMutex();

                    if (m_Mutex == null)
                    {
                        return false;
                    }
                }

                // Waits at most MutexWait milliseconds, and false means the wait timed out. A
                // Windows mutex is reentrant for its owning thread, so a nested Lock on the same
                // thread returns at once and needs its own matching release.
                obtain = m_Mutex.WaitOne(MutexWait);
            }
            catch (AbandonedMutexException)
            {
                // AbandonedMutexException means the previous holder ended without releasing the
                // mutex; this thread still received ownership, so it releases it here and waits
                // again. CreateMutex keeps the existing handle, because m_Mutex is already set.
                ReleaseMutex();
                CreateMutex();
                try
                {
                    // A second failure of any kind yields false instead of propagating.
                    obtain = m_Mutex.WaitOne(MutexWait);
                }
                catch
                {
                    obtain = false;
                }
            }

            return obtain;
        }

        /// <summary>
        /// release mutex.
        /// </summary>
        /// <returns>none.</returns>
        private static void ReleaseMutex()
        {
            try
            {
                if (m_Mutex == null)
                {
                    return;
                }

                // ReleaseMutex throws when the calling thread does not own the mutex, for example
                // after a timed-out wait; that exception is swallowed here.
                m_Mutex.ReleaseMutex();
            }
            catch
            {
                //exception when the mutex isn't enqueue
            }
        }

        /// <summary>
        /// lock.
        /// </summary>
        /// <returns>none.</returns>
        private static void Lock()
        {
            try
            {
                // Callers proceed whether or not the wait succeeded. Lock itself never throws,
                // because errors are logged.
                ObtainMutex();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, typeof(DeviceSettings));
            }
        }

        /// <summary>
        /// unlock.
        /// </summary>
        /// <returns>none.</returns>
        private static void UnLock()
        {
            try
            {
                // Each UnLock must pair with a preceding Lock on the same thread. A Windows mutex
                // counts recursive acquisitions and is freed only when that count returns to zero.
                ReleaseMutex();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, LogCategory.Error, typeof(DeviceSettings));
            }
        }

        #endregion

        /// <summary>
        /// raise the setting changed event.
        /// </summary>
        /// <param name="settingType">setting's type.</param>
        private static void FileSettingChanged(SettingType settingType)
        {
            // Handler exceptions are logged, not rethrown. Multicast invocation stops at the first
            // handler that throws, so handlers after it are not called for that change.
            if (m_SettingChanged != null)
            {
                try
                {
                    m_SettingChanged(settingType);
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LogCategory.Error);
                }
            }
        }

        /// <summary>
        /// convert string to enum value.
        /// </summary>
        /// <param name="t">enum type that want to convert.</param>
        /// <param name="Value">string value.</param>
        /// <returns>the convert value.</returns>
        private static object StringToEnum(Type t, String Value)
        {
            // Matches field names case-insensitively, so "pdf" yields the PDF member. When nothing
            // matches, an exception is thrown; inside the XML readers this ends the loop and
            // leaves later settings at their defaults.
            foreach (FieldInfo f in t.GetFields())
            {
                if (f.Name.ToLower() == Value.ToLower())
                {
                    return f.GetValue(null);
                }
            }

            throw new Exception(String.Format("Can't convert {0} to {1}", Value, t.ToString()));
        }

        /// <summary>
        /// get the folder path of the previous version.
        /// </summary>
        /// <returns>the folder path of the previous version.</returns>
        private static String GetPreviousVersionPath()
        {
            // Finds the version folder that sorts just after the current one in descending string
            // order. Example: folders 1.0, 1.5 and 2.0 with ProductVersion 2.0 sort as 2.0, 1.5,
            // 1.0, so 1.5 is returned. An empty string results when the product folder is missing,
            // when no folder ends with the current version, or when that folder sorts last.
            String productVersion = System.Windows.Forms.Application.ProductVersion;

            String commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            commonAppData = Path.Combine(commonAppData, System.Windows.Forms.Application.CompanyName);
            commonAppData = Path.Combine(commonAppData, System.Windows.Forms.Application.ProductName);

            if (!Directory.Exists(commonAppData))
            {
                return String.Empty;
            }

            ArrayList list = new ArrayList();
            list.AddRange(Directory.GetDirectories(commonAppData));
            list.Sort();
            list.Reverse();
            IEnumerator ie = list.GetEnumerator();
            String previousPath = "";
            while (ie.MoveNext())
            {
                // MoveNext inside the condition both tests for and advances to the following
                // folder. If the matching folder is last, the loop ends with previousPath still
                // empty.
                if (ie.Current.ToString().EndsWith(productVersion)
                    && (ie.MoveNext()))
                {
                    previousPath = ie.Current.ToString();
                    break;
                }
            }

            return previousPath;
        }

        /// <summary>
        /// get scan to default application setting.
        /// </summary>
        /// <returns>scan to default application setting.</returns>
        private static Collection<Application> GetDefaultScanToApplications()
        {
            // Builds the default list: the Home Center entry first when it is installed, then
            // Paint when present. Either may be absent, giving zero, one or two entries.
            Collection<Application> applicationList = new Collection<Application>();

            Application scanToDefaultApp;

            if (DeviceSettings.ScanToDefaultAppHC != null)
            {
                applicationList.Add(DeviceSettings.ScanToDefaultAppHC);
            }
            if ((scanToDefaultApp = DeviceSettings.ScanToDefaultAppPaint) != null)
            {
                applicationList.Add(scanToDefaultApp);
            }
            return applicationList;
        }

        /// <summary>
        /// get scan data as scan setting.
        /// </summary>
        /// <returns></returns>
        private static ScanSettingsToFile GetFactoryDefaultScanSettings()
        {
            // Reads the factory defaults from the user's own settings file, resolving or creating
            // that file first.
            return GetFactoryDefaultScanSettings(ScanToSettingsFile);
        }

        /// <summary>
        /// get scan data as scan setting
        /// </summary>
        /// <param name="scanDataXmlFile">scan data xml file</param>
        /// <returns></returns>
        private static ScanSettingsToFile GetFactoryDefaultScanSettings(String scanDataXmlFile)
        {
            // Only children of a root-level ScanFactoryDefaults element are read; every other root
            // child is ignored. Fields without a matching element keep ScanSettingsToFile's
            // initial values. An unreadable file or a failed enum conversion is logged, and
            // whatever was filled so far is returned.
            XmlTextReader reader = null;
            ScanSettingsToFile settings = new ScanSettingsToFile();
            try
            {
                Lock();

                XmlDocument document = new XmlDocument();

                reader = new XmlTextReader(scanDataXmlFile);

                document.Load(reader);

                XmlNodeList XmlList = document.DocumentElement.ChildNodes;
                foreach (XmlNode node in XmlList)
                {
                    if (node.Name == "ScanFactoryDefaults")
                    {
                        XmlNodeList settingNodes = node.ChildNodes;

                        foreach (XmlNode setting in settingNodes)
                        {
                            switch (setting.Name)
                            {
                                case "PictureScanAs":
                                    settings.PictureScanAs = (ScanAs)StringToEnum(settings.PictureScanAs.GetType(), setting.InnerText);
                                    break;
                                case "PictureFileType":
                                    settings.PictureFileType = (FileFormatPicEnum)StringToEnum(settings.PictureFileType.GetType(), setting.InnerText);
                                    break;
                                case "PictureAutoDetect":
                                    // TryParse writes false into the field when the text is not a
                                    // Boolean, so "yes" becomes false; Int32.TryParse likewise
                                    // writes 0 for text that is not a number.
                                    Boolean.TryParse(setting.InnerText, out settings.PictureAutoDetect);
                                    break;
                                case "PictureQuality":
                                    settings.PictureQuality = (ScanPictureQualityEnum)StringToEnum(settings.PictureQuality.GetType(), setting.InnerText);
                                    break;
                                case "PictureResolution":
                                    Int32.TryParse(setting.InnerText, out settings.PictureResolution);
                                    break;
                                case "PicturePreview":
                                    Boolean.TryParse(setting.InnerText, out settings.PicturePreviewOnComputer);
                                    break;
                                case "PicturePromptForFilename":
                                    Boolean.TryParse(setting.InnerText, out settings.PicturePromptForFilename);
                                    break;
                                case "PictureAutoSave":
                                    Boolean.TryParse(setting.InnerText, out settings.PictureAutoSave);
                                    break;
                                case "PictureBaseName":
                                    settings.PictureBaseName = setting.InnerText;
                                    break;
                                case "PictureLocation":
                                    // Factory locations go through PathOperator.GetFullPath,
                                    // whereas GetScanSettings uses GetFullPathWithDefaultLocation.
                                    settings.PictureLocation = PathOperator.GetFullPath(setting.InnerText);
                                    break;
                                case "PictureSaveInNewFolder":
                                    Boolean.TryParse(setting.InnerText, out settings.PictureSaveInNewFolder);
                                    break;
                                case "PictureEmailApplication":
                                    settings.PictureEmailApplication = setting.InnerText;
                                    break;
                                case "PictureSendToFavorite":
                                    Boolean.TryParse(setting.InnerText, out settings.PictureSendToFavorite);
                                    break;
                                case "DocumentScanAs":
                                    settings.DocumentScanAs = (ScanAs)StringToEnum(settings.DocumentScanAs.GetType(), setting.InnerText);
                                    break;
                                case "DocumentFileType":
                                    // The document enums use typeof directly. The picture cases
                                    // take the type from the field's current value, which gives
                                    // the same enum type.
                                    settings.DocumentFileType = (FileFormatDocEnum)StringToEnum(typeof(FileFormatDocEnum), setting.InnerText);
                                    break;
                                case "DocumentOcrType":
                                    settings.DocumentOcrType = (OCRType)StringToEnum(typeof(OCRType), setting.InnerText);
                                    break;
                                case "DocumentResolution":
                                    Int32.TryParse(setting.InnerText, out settings.DocumentResolution);
                                    break;
                                case "DocumentPromptForFilename":
                                    Boolean.TryParse(setting.InnerText, out settings.DocumentPromptForFilename);
                                    break;
                                case "DocumentAutoSave":
                                    Boolean.TryParse(setting.InnerText, out settings.DocumentAutoSave);
                                    break;
                                case "DocumentBaseName":
                                    settings.DocumentBaseName = setting.InnerText;
                                    break;
                                case "DocumentLocation":
                                    settings.DocumentLocation = PathOperator.GetFullPath(setting.InnerText);
                                    break;
                                case "DocumentSaveInNewFolder":
                                    Boolean.TryParse(setting.InnerText, out settings.DocumentSaveInNewFolder);
                                    break;
                                case "DocumentEmailApplication":
                                    settings.DocumentEmailApplication = setting.InnerText;
                                    break;
                            }
                        }
                    }
                }
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception ex)
            // ReSharper restore EmptyGeneralCatchClause
            {
                LoggerManager.Write(ex, LogCategory.Error, typeof(DeviceSettings));
            }
            finally
            {
                // The reader is closed before UnLock, so the file is no longer open by the time
                // another holder gets the mutex.
                if (reader != null)
                {
                    reader.Close();
                }
                UnLock();
            }

            return settings;
        }

        /// <summary>
        /// Update scan setting.<BR>
        /// Default read from original scan to setting.<BR>
        /// Read following controls from control xml if contains these controls.<BR>
        ///        ScanToApplications -- ScanToApplications<BR>
        ///        PrintTemplateLocation -- PrintTemplateLocation<BR>
        ///        RemoteFolder* -- RemoteFolder* (all controls except the folder instance in MyDocment sub folder)<BR>
        /// </summary>
        private static void UpdateScanSettings(String settingsPath)
        {
            // Copies values from an older settings file into the current one. Both reads use
            // settingsPath, while both writes go through ScanToSettingsFile, so m_SettingsXmlFile
            // must already name the new copy.
            ScanSettingsToFile originalSet = GetScanSettings(settingsPath);

            // The application list passes through UpdateScanToApp while being read.
            // SetScanToApplications below then notifies the discovery service and raises
            // SettingChanged.
            Collection<Application> appList = GetScanToApplications(settingsPath);

            SetScanSettings(originalSet);
            SetScanToApplications(appList);
        }

        /// <summary>
        /// Set initial scan setting.
        /// </summary>
        /// <param name="settingsXmlFile">settings xml file</param>
        private static void SetInitialScanSettings(String settingsXmlFile)
        {
            // Runs on a fresh template copy. If the Initialized element is already true, the
            // method returns at once; the finally block still saves the unchanged document and
            // releases the mutex. Otherwise Initialized becomes true and both location elements
            // are expanded through PathOperator.GetFullPath.
            Stream settingStream = null;
            XmlDocument document = null;

            try
            {
                Lock();

                document = new XmlDocument();

                // The stream is opened for read and write but only read here. It is closed in
                // finally before Save, because Save reopens the same path for writing and would
                // collide with the open handle.
                settingStream = new FileStream(settingsXmlFile, FileMode.Open, FileAccess.ReadWrite);

                document.Load(settingStream);

                XmlNodeList nodeList = document.DocumentElement.ChildNodes;

                Boolean initialized = false;

                foreach (XmlNode node in nodeList)
                {
                    switch (node.Name)
                    {
                        case "Initialized":
                            Boolean.TryParse(node.InnerText, out initialized);
                            if (initialized)
                            {
                                return;
                            }

                            // The change is made only in the loaded document; it reaches disk when
                            // finally saves.
                            node.InnerText = "true";
                            break;
                        case "PictureLocation":
                            node.InnerText = PathOperator.GetFullPath(node.InnerText);
                            break;
                        case "DocumentLocation":
                            node.InnerText = PathOperator.GetFullPath(node.InnerText);
                            break;
                    }
                }


                // Any ScanToApplications element from the template is dropped, and placeholder
                // entries built below take its place.
                foreach (XmlNode node in nodeList)
                {
                    if (node.Name == "ScanToApplications")
                    {
                        document.DocumentElement.RemoveChild(node);
                    }
                }

                XmlNode scanToApplicationsNode = document.CreateNode(XmlNodeType.Element, "ScanToApplications", "");

                XmlNode scanToAppNode = document.CreateNode(XmlNodeType.Element, "IsHCInstalled", "");

                // GetScanToApplications recognises these |Default| placeholders. An IsHCInstalled
                // of |Default| makes UpdateScanToApp replace the list with Home Center or Paint,
                // and a ScanToApplication whose Path is |Default| is skipped.
                scanToAppNode.InnerText = "|Default|";

                scanToApplicationsNode.AppendChild(scanToAppNode);


                scanToAppNode = document.CreateNode(XmlNodeType.Element, "ScanToApplication", "");

                XmlNode pathNode = document.CreateNode(XmlNodeType.Element, "Path", "");
                XmlNode nicknameNode = document.CreateNode(XmlNodeType.Element, "Nickname", "");
                XmlNode fileTypesNode = document.CreateNode(XmlNodeType.Element, "FileTypes", "");

                pathNode.InnerText = "|Default|";
                nicknameNode.InnerText = "|Default|";
                fileTypesNode.InnerText = "|Default|";

                scanToAppNode.AppendChild(pathNode);
                scanToAppNode.AppendChild(nicknameNode);
                scanToAppNode.AppendChild(fileTypesNode);

                scanToApplicationsNode.AppendChild(scanToAppNode);

                document.DocumentElement.AppendChild(scanToApplicationsNode);
            }
            catch
            {
                // Clearing the document makes finally skip the save, so a half-edited file is
                // never written. The exception then propagates to CreateScanSettingsXML and its
                // caller.
                document = null;
                throw;
            }
            finally
            {
                if (settingStream != null)
                {
                    settingStream.Close();
                }

                try
                {
                    if (document != null)
                    {
                        // The document is saved only when loading and updating completed
                        // without an exception.
                        document.Save(settingsXmlFile);
                    }
                }
                finally
                {
                    UnLock();
                }
            }
        }

        #region Scan Setting

        /// <summary>
        /// Get scan settings.
        /// </summary>
        /// <returns>Instance of ScanSettingsToFile object.</returns>
        public static ScanSettingsToFile GetScanSettings(String settingsFile)
        {
            // Reads the root-level elements into a new ScanSettingsToFile, then reconciles the OCR
            // settings with the current installation. Parsing errors are logged, and the partly
            // filled object is still reconciled and returned.
            XmlTextReader reader = null;
            ScanSettingsToFile settings = new ScanSettingsToFile();

            try
            {
                Lock();

                XmlDocument document = new XmlDocument();

                reader = new XmlTextReader(settingsFile);

                document.Load(reader);

                XmlNodeList XmlList = document.DocumentElement.ChildNodes;
                foreach (XmlNode node in XmlList)
                {
                    switch (node.Name)
                    {
                        case "Initialized":
                            Boolean.TryParse(node.InnerText, out settings.Initialized);
                            break;
                        case "PictureScanAs":
                            settings.PictureScanAs = (ScanAs)StringToEnum(settings.PictureScanAs.GetType(), node.InnerText);
                            break;
                        case "PictureFileType":
                            settings.PictureFileType = (FileFormatPicEnum)StringToEnum(settings.PictureFileType.GetType(), node.InnerText);
                            break;
                        case "PictureAutoDetect":
                            Boolean.TryParse(node.InnerText, out settings.PictureAutoDetect);
                            break;
                        case "PictureQuality":
                            settings.PictureQuality = (ScanPictureQualityEnum)StringToEnum(settings.PictureQuality.GetType(), node.InnerText);
                            break;
                        case "PictureResolution":
                            Int32.TryParse(node.InnerText, out settings.PictureResolution);
                            break;
                        case "PicturePreview":
                            Boolean.TryParse(node.InnerText, out settings.PicturePreviewOnComputer);
                            break;
                        case "PicturePromptForFilename":
                            Boolean.TryParse(node.InnerText, out settings.PicturePromptForFilename);
                            break;
                        case "PictureAutoSave":
                            Boolean.TryParse(node.InnerText, out settings.PictureAutoSave);
                            break;
                        case "PictureBaseName":
                            settings.PictureBaseName = node.InnerText;
                            break;
                        case "PictureLocation":
                            // Stored locations are expanded through
                            // PathOperator.GetFullPathWithDefaultLocation on every read.
                            settings.PictureLocation = PathOperator.GetFullPathWithDefaultLocation(node.InnerText);
                            break;
                        case "PictureSaveInNewFolder":
                            Boolean.TryParse(node.InnerText, out settings.PictureSaveInNewFolder);
                            break;
                        case "PictureEmailApplication":
                            settings.PictureEmailApplication = node.InnerText;
                            break;
                        case "PictureSendToFavorite":
                            Boolean.TryParse(node.InnerText, out settings.PictureSendToFavorite);
                            break;
                        case "DocumentScanAs":
                            settings.DocumentScanAs = (ScanAs)StringToEnum(settings.DocumentScanAs.GetType(), node.InnerText);
                            break;
                        case "DocumentFileType":
                            settings.DocumentFileType = (FileFormatDocEnum)StringToEnum(typeof(FileFormatDocEnum), node.InnerText);
                            break;
                        case "DocumentOcrType":
                            settings.DocumentOcrType = (OCRType)StringToEnum(typeof(OCRType), node.InnerText);
                            break;
                        case "DocumentResolution":
                            Int32.TryParse(node.InnerText, out settings.DocumentResolution);
                            break;
                        case "DocumentPromptForFilename":
                            Boolean.TryParse(node.InnerText, out settings.DocumentPromptForFilename);
                            break;
                        case "DocumentAutoSave":
                            Boolean.TryParse(node.InnerText, out settings.DocumentAutoSave);
                            break;
                        case "DocumentBaseName":
                            settings.DocumentBaseName = node.InnerText;
                            break;
                        case "DocumentLocation":
                            settings.DocumentLocation = PathOperator.GetFullPathWithDefaultLocation(node.InnerText);
                            break;
                        case "DocumentSaveInNewFolder":
                            Boolean.TryParse(node.InnerText, out settings.DocumentSaveInNewFolder);
                            break;
                        case "DocumentEmailApplication":
                            settings.DocumentEmailApplication = node.InnerText;
                            break;
                        case "ShowSaveMessage":
                            Boolean.TryParse(node.InnerText, out settings.ShowSaveMessage);
                            break;
                        case "IsOcrInstalled":
                            // The value is parsed into the shared static field, not into the
                            // returned object. A file without this element leaves the field at its
                            // previous value.
                            Boolean.TryParse(node.InnerText, out m_IsOcrInstalled);
                            break;
                    }
                }
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception ex)
            // ReSharper restore EmptyGeneralCatchClause
            {
                LoggerManager.Write(ex, LogCategory.Error, typeof(DeviceSettings));
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

                UnLock();
            }

            //If the OCR feature is not installed, reset the OCR items in the settings and update the settings xml file.
            if (Installed.Ocr())
            {
                // OCR is present but the file recorded it as absent, as on the first read after
                // OCR is installed. Documents are switched to PDF with PDF OCR and the change is
                // saved, so this happens once per change of state. SetScanSettings writes to
                // ScanToSettingsFile even when settingsFile named another file.
                if (!m_IsOcrInstalled)
                {
                    m_IsOcrInstalled = true;
                    settings.DocumentFileType = FileFormatDocEnum.PDF;
                    settings.DocumentOcrType = OCRType.PDF;
                    SetScanSettings(settings);
                }
            }
            else
            {
                // Without OCR, PDF and RTF output are replaced in the returned object. Example:
                // DocumentFileType RTF becomes JPEG and DocumentOcrType becomes NONE.
                if (settings.DocumentFileType == FileFormatDocEnum.PDF || settings.DocumentFileType == FileFormatDocEnum.RTF
                    || settings.DocumentOcrType == OCRType.PDF || settings.DocumentOcrType == OCRType.RTF)
                {
                    settings.DocumentFileType = FileFormatDocEnum.JPEG;
                    settings.DocumentOcrType = OCRType.NONE;
                }
                // The file is rewritten only while it still records OCR as installed. If it
                // already records false, the downgraded values are returned but not saved.
                if (m_IsOcrInstalled)
                {
                    m_IsOcrInstalled = false;
                    SetScanSettings(settings);
                }
            }

            return settings;
        }

        /// <summary>
        /// Set scan settings.
        /// </summary>
        /// <param name="scanSettings">Instance of ScanSettingsToFile object containing scan settings to save.</param>
        public static void SetScanSettings(ScanSettingsToFile scanSettings, String settingsFile)
        {
            // Overwrites the text of each recognised root element with the matching field, and
            // creates no element the file lacks. The one exception is IsOcrInstalled, which is
            // appended when missing and always takes m_IsOcrInstalled rather than a field of
            // scanSettings.
            Stream settingStream = null;
            XmlDocument document = null;

            try
            {
                Lock();

                document = new XmlDocument();

                // The stream keeps the file open until finally closes it, which must happen before
                // document.Save writes to the same path.
                settingStream = new FileStream(settingsFile, FileMode.Open, FileAccess.ReadWrite);

                document.Load(settingStream);

                XmlNodeList nodeList = document.DocumentElement.ChildNodes;

                Boolean isIncludeIsOcrInstalled = false;

                foreach (XmlNode node in nodeList)
                {
                    switch (node.Name)
                    {
                        case "Initialized":
                            // Booleans and enums are written with ToString, giving forms such as
                            // True and PDF that the readers parse back case-insensitively.
                            node.InnerText = scanSettings.Initialized.ToString();
                            break;
                        case "PictureScanAs":
                            node.InnerText = scanSettings.PictureScanAs.ToString();
                            break;
                        case "PictureFileType":
                            node.InnerText = scanSettings.PictureFileType.ToString();
                            break;
                        case "PictureAutoDetect":
                            node.InnerText = scanSettings.PictureAutoDetect.ToString();
                            break;
                        case "PictureQuality":
                            node.InnerText = scanSettings.PictureQuality.ToString();
                            break;
                        case "PictureResolution":
                            node.InnerText = scanSettings.PictureResolution.ToString();
                            break;
                        case "PicturePreview":
                            node.InnerText = scanSettings.PicturePreviewOnComputer.ToString();
                            break;
                        case "PicturePromptForFilename":
                            node.InnerText = scanSettings.PicturePromptForFilename.ToString();
                            break;
                        case "PictureAutoSave":
                            node.InnerText = scanSettings.PictureAutoSave.ToString();
                            break;
                        case "PictureBaseName":
                            node.InnerText = scanSettings.PictureBaseName;
                            break;
                        case "PictureLocation":
                            node.InnerText = scanSettings.PictureLocation;
                            break;
                        case "PictureSaveInNewFolder":
                            node.InnerText = scanSettings.PictureSaveInNewFolder.ToString();
                            break;
                        case "PictureEmailApplication":
                            node.InnerText = scanSettings.PictureEmailApplication;
                            break;
                        case "PictureSendToFavorite":
                            node.InnerText = scanSettings.PictureSendToFavorite.ToString();
                            break;
                        case "DocumentScanAs":
                            node.InnerText = scanSettings.DocumentScanAs.ToString();
                            break;
                        case "DocumentFileType":
                            node.InnerText = scanSettings.DocumentFileType.ToString();
                            break;
                        case "DocumentOcrType":
                            node.InnerText = scanSettings.DocumentOcrType.ToString();
                            break;
                        case "DocumentResolution":
                            node.InnerText = scanSettings.DocumentResolution.ToString();
                            break;
                        case "DocumentPromptForFilename":
                            node.InnerText = scanSettings.DocumentPromptForFilename.ToString();
                            break;
                        case "DocumentAutoSave":
                            node.InnerText = scanSettings.DocumentAutoSave.ToString();
                            break;
                        case "DocumentBaseName":
                            node.InnerText = scanSettings.DocumentBaseName;
                            break;
                        case "DocumentLocation":
                            node.InnerText = scanSettings.DocumentLocation;
                            break;
                        case "DocumentSaveInNewFolder":
                            node.InnerText = scanSettings.DocumentSaveInNewFolder.ToString();
                            break;
                        case "DocumentEmailApplication":
                            node.InnerText = scanSettings.DocumentEmailApplication;
                            break;
                        case "ShowSaveMessage":
                            node.InnerText = scanSettings.ShowSaveMessage.ToString();
                            break;
                        case "IsOcrInstalled":
                            isIncludeIsOcrInstalled = true;
                            node.InnerText = m_IsOcrInstalled.ToString();
                            break;
                    }
                }

                if (!isIncludeIsOcrInstalled)
                {
                    XmlNode ISXCNode = document.CreateNode(XmlNodeType.Element, "IsOcrInstalled", "");
                    ISXCNode.InnerText = m_IsOcrInstalled.ToString();
                    document.DocumentElement.AppendChild(ISXCNode);
                }
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception ex)
            // ReSharper restore EmptyGeneralCatchClause
            {
                LoggerManager.Write(ex, LogCategory.Error, typeof(DeviceSettings));
                // Unlike SetInitialScanSettings, errors here are logged and swallowed. Clearing
                // the document keeps a partly updated version from being saved.
                document = null;
            }
            finally
            {
                if (settingStream != null)
                {
                    settingStream.Close();
                }

                try
                {
                    if (document != null)
                    {
                        // The document is saved only when loading and updating completed
                        // without an exception.
                        document.Save(settingsFile);
                    }
                }
                finally
                {
                    UnLock();
                }
            }
        }

        /// <summary>
        /// Create xml data files.
        /// </summary>
        /// <returns>none.</returns>
        public static void CreateXmlDataFiles()
        {
            // Forces the file to be resolved whether or not a path is already cached. The outer
            // Lock wraps the nested Lock and UnLock pairs inside CreateScanSettingsXML; the mutex
            // is reentrant, so those inner waits succeed on the same thread. Errors are logged,
            // and UnLock still runs because the catch absorbs them.
            Lock();

            try
            {
                m_SettingsXmlFile = CreateScanSettingsXML();
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception ex)
            // ReSharper restore EmptyGeneralCatchClause
            {
                LoggerManager.Write(ex, LogCategory.Error, typeof(DeviceSettings));
            }

            UnLock();
        }

        /// <summary>
        /// Get scan settings
        /// </summary>
        /// <param name="bIsWiaScan">is wia mode</param>
        /// <returns>Instance of a ScanSettingsToFile object.</returns>
        public static ScanSettingsToFile GetScanSettings(bool bIsWiaScan)
        {
            // The WIA flag is kept in shared static state and also affects later
            // GetScanToApplications calls, until another GetScanSettings overload sets it again.
            m_IsWiaScan = bIsWiaScan;
            return GetScanSettings(ScanToSettingsFile);
        }

        /// <summary>
        /// Get scan settings.
        /// </summary>
        /// <returns>Instance of a ScanSettingsToFile object.</returns>
        public static ScanSettingsToFile GetScanSettings()
        {
            // Clears WIA mode, so later reads load icons again.
            m_IsWiaScan = false;
            return GetScanSettings(ScanToSettingsFile);
        }


        /// <summary>
        /// Set scan settings.
        /// </summary>
        /// <param name="scanSettings">Instance of a ScanSettingsToFile object.</param>
        public static void SetScanSettings(ScanSettingsToFile scanSettings)
        {
            SetScanSettings(scanSettings, ScanToSettingsFile);
        }

        #endregion

        #region Scan to Application Setting

        /// <summary>
        /// Get scan to application setting list.
        /// </summary>
        /// <returns>scan to application setting list.</returns>
        public static Collection<Application> GetScanToApplications()
        {
            return GetScanToApplications(ScanToSettingsFile);
        }

        /// <summary>
        /// Get scan to application setting list except the exception application list.
        /// </summary>
        /// <param name="exePath">exception application list.</param>
        /// <returns>scan to application setting list.</returns>
        public static Collection<Application> GetScanToApplicationsExceptThese(params String[] exePath)
        {
            // Keeps only applications whose executable exists and that match none of exePath. A
            // match is the same full path or the same file name, compared in upper case; for
            // example, excluding C:\A\Tool.exe also drops D:\B\TOOL.EXE. With no arguments, every
            // existing application is returned.
            Collection<Application> appList = GetScanToApplications();
            Collection<Application> retList = new Collection<Application>();

            foreach (Application app in appList)
            {
                if (File.Exists(app.Path))
                {
                    bool notInExceptionList = true;

                    foreach (String path in exePath)
                    {
                        String appName = Path.GetFileName(path);
                        String listAppName = Path.GetFileName(app.Path);

                        if (app.Path.ToUpper() == path.ToUpper() || appName.ToUpper() == listAppName.ToUpper())
                        {
                            notInExceptionList = false;
                        }
                    }

                    if (notInExceptionList)
                    {
                        retList.Add(app);
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Get scan to application setting list from a specific xml file.
        /// </summary>
        /// <param name="scanDataXmlFile">xml file path.</param>
        /// <returns>scan to application setting list.</returns>
        public static Collection<Application> GetScanToApplications(String scanDataXmlFile)
        {
            // Builds an Application for each ScanToApplication under the root's ScanToApplications
            // element, then lets UpdateScanToApp adjust the list for the current Home Center
            // installation. The adjusted list is returned but not written back. On any exception,
            // the entries collected so far are returned without that adjustment.
            XmlTextReader reader = null;
            Collection<Application> applicationList = new Collection<Application>();

            try
            {
                Lock();

                XmlDocument document = new XmlDocument();

                reader = new XmlTextReader(scanDataXmlFile);

                document.Load(reader);

                XmlNodeList XmlList = document.DocumentElement.ChildNodes;

                // A file with no IsHCInstalled element is treated like the |Default| placeholder,
                // so UpdateScanToApp replaces the list.
                Boolean isInstallFlagDefault = true;
                Boolean savedHCInstallFlag = false;

                foreach (XmlNode node in XmlList)
                {
                    // Check if the application list has been changed due to default configuration.
                    if (node.Name == "ScanToApplications")
                    {
                        XmlNodeList scanToApplicationNodes = node.ChildNodes;

                        foreach (XmlNode scanToApplicationNode in scanToApplicationNodes)
                        {
                            if (scanToApplicationNode.Name.Equals("IsHCInstalled"))
                            {
                                // The placeholder comparison ignores case. A value that is neither
                                // the placeholder nor a Boolean is logged, and TryParse leaves
                                // savedHCInstallFlag false.
                                isInstallFlagDefault = scanToApplicationNode.InnerText.ToLower().Equals("|default|".ToLower());
                                bool boolTryParseResultForIsHCState = Boolean.TryParse(scanToApplicationNode.InnerText, out savedHCInstallFlag);

                                if (!isInstallFlagDefault && !boolTryParseResultForIsHCState)
                                {
                                    LoggerManager.Write("There is something wrong with the config in ScanToApplications.IsHCInstalled", LogCategory.Error, "Inkjet.DeviceSeetings.DeviceSettings.GetScanToApplications");
                                }
                            }
                            else
                            {
                                XmlNodeList childNodes = scanToApplicationNode.ChildNodes;

                                // Children are read by position, not by name: first Path, second
                                // Nickname, optional third FileTypes, matching the order
                                // SetScanToApplications writes. An entry with fewer than two
                                // children throws and ends the read with a logged error.
                                String applicationPath = childNodes[0].InnerText;
                                String applicationNickname = childNodes[1].InnerText;

                                // Placeholder entries written by SetInitialScanSettings are
                                // skipped here.
                                if (!applicationPath.ToLower().Equals("|default|"))
                                {
                                    Application application = new Application();

                                    application.Path = applicationPath;
                                    application.Nickname = applicationNickname;
                                    application.Filename = Path.GetFileName(application.Path);

                                    if (scanToApplicationNode.ChildNodes.Count > 2)
                                    {
                                        application.FileTypes = childNodes[2].InnerText;
                                    }

                                    // Wia mode must be because there are lots 
                                    // of Inkjet.DeviceSettings.DeviceSettings.ScanToApplication objects need be created before scan: 
                                    // There are 160 Icon * 6 objects = 960 objects when test.
                                    application.Icon = m_IsWiaScan ? null : IconReader.GetFileIcon(application.Path, IconReader.IconSize.Small, false);

                                    applicationList.Add(application);
                                }
                            }
                        }
                    }
                }

                UpdateScanToApp(isInstallFlagDefault, savedHCInstallFlag, applicationList);
            }
            //if anything bad happens getting the applications, then we'll just return what we've got
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception ex)
            // ReSharper restore EmptyGeneralCatchClause
            {
                LoggerManager.Write(ex, LogCategory.Error, typeof(DeviceSettings));
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

                UnLock();
            }

            return applicationList;
        }

        /// <summary>
        /// Update the scan to app
        /// </summary>
        /// <param name="isInstallFlagDefault"></param>
        /// <param name="savedHCInstallFlag"></param>
        /// <param name="scanToApplicationsColl"></param>
        private static void UpdateScanToApp(bool isInstallFlagDefault, bool savedHCInstallFlag, Collection<Application> scanToApplicationsColl)
        {
            // Adjusts the list in place for the Home Center installation. An explicit saved flag
            // equal to the current state leaves the list alone. The |Default| flag replaces the
            // list with Home Center if installed, else Paint. A newly installed Home Center is
            // inserted first, and a removed one is taken out if found, with Paint added when
            // nothing remains.
            String hcPath = null;
            String hcVersion = null;

            Boolean isInstallHC = Installed.HomeCenter(ref hcPath, ref hcVersion);

            // Example: with a saved False and Home Center still absent, the method returns here
            // and the list is unchanged. With a saved False and Home Center now installed, it
            // falls through and inserts Home Center at index 0.
            if (!isInstallFlagDefault && (isInstallHC.Equals(savedHCInstallFlag)))
            {
                return;
            }

            Application appPaint = new Application();
            // These Paint and Home Center entries get only Path and Nickname. Filename and Icon
            // stay unset, unlike the objects from ScanToDefaultAppHC and ScanToDefaultAppPaint.
            appPaint.Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mspaint.exe");
            appPaint.Nickname = GetApplications.GetFriendlyName(appPaint.Path);


            Application appHC = new Application();
            appHC.Path = hcPath;
            appHC.Nickname = GetApplications.GetFriendlyName(hcPath);

            if (isInstallFlagDefault)
            {
                scanToApplicationsColl.Clear();

                Application defaultApp = (isInstallHC ? appHC : appPaint);

                scanToApplicationsColl.Add(defaultApp);
            }
            else
            {
                if (isInstallHC)
                {
                    scanToApplicationsColl.Insert(0, appHC);
                }
                else
                {
                    if (scanToApplicationsColl.Contains(appHC))
                    {
                        scanToApplicationsColl.Remove(appHC);
                    }

                    // Paint is the fallback only when the list would otherwise be empty.
                    if (scanToApplicationsColl.Count == 0)
                    {
                        scanToApplicationsColl.Add(appPaint);
                    }
                }
            }
        }

        /// <summary>
        /// GetScanToApplications
        /// </summary>
        /// <returns>ICollection<Application></returns>
        public static ICollection<Application> GetScanToApplicationsForDeviceDisplay()
        {
            // Builds the list a device shows: Home Center first when installed, then the saved
            // list without the product's own entry, and Paint when nothing else remains.
            ICollection<Application> retAppList = new Collection<Application>();

            String settingFile = "";

            // The settings path lies in a per-user folder, so it is resolved inside the current
            // user's context, which is left straight after. If entering that context fails,
            // settingFile stays empty; the read below still runs, and GetScanToApplications logs
            // the load failure and returns an empty list.
            if (ProcessUtils.EnterCurrentUserContext())
            {
                settingFile = ScanToSettingsFile;
                ProcessUtils.QuitCurrentUserContext();
            }
            else
            {
                Log("Impersonate as current user fail, can't get setting file's path", -1);
            }

            if (string.IsNullOrEmpty(settingFile) || !File.Exists(settingFile))
            {
                Log("GetScanToListFromSettingsFile: setting file not exist(" + settingFile + ")", -1);
            }
            else
            {
                Log("settingFile is at : ( " + settingFile + " )", 0);
            }

            // Home Center is added ahead of the saved entries. ScanToDefaultAppHC builds a new
            // object on each access, so it is queried twice here.
            if (DeviceSettings.ScanToDefaultAppHC != null)
            {
                retAppList.Add(DeviceSettings.ScanToDefaultAppHC);
            }

            ICollection<Application> appList = GetScanToApplications(settingFile);

            // aioVF is the product's own executable base name, AiO followed by the product name
            // with spaces removed. aioNN is its display name: brand, AiO and product name
            // separated by spaces. Both come from ProductConfigService and are compared ignoring
            // case.
            string aioVF = ProductConfigService.Instance.GetStringValue("AiO", string.Empty) + ProductConfigService.Instance.GetStringValue("ProductName", string.Empty).Replace(" ", "");
            string aioNN = ProductConfigService.Instance.GetStringValue("BrandNameUpperCase", string.Empty) + " " + ProductConfigService.Instance.GetStringValue("AiO", string.Empty) + " " + ProductConfigService.Instance.GetStringValue("ProductName", string.Empty);

            foreach (Application app in appList)
            {
                // Only the first matching entry is removed. The break is needed because removing
                // from the collection invalidates the running enumerator.
                if (Path.GetFileNameWithoutExtension(app.Path).ToLowerInvariant() == aioVF.ToLowerInvariant() || app.Nickname.ToLowerInvariant() == aioNN.ToLowerInvariant())
                {
                    appList.Remove(app);
                    break;
                }
            }

            foreach (Application app in appList)
            {
                retAppList.Add(app);
            }

            // The Paint fallback covers the case of no Home Center together with a saved list that
            // is empty or unreadable.
            if ((retAppList.Count == 0) && (DeviceSettings.ScanToDefaultAppPaint != null))
            {
                retAppList.Add(DeviceSettings.ScanToDefaultAppPaint);
            }

            return retAppList;
        }

        /// <summary>
        /// Set scan to applications.
        /// </summary>
        /// <param name="scanToApplications">scan to applications.</param>
        public static void SetScanToApplications(Collection<Application> scanToApplications)
        {
            // This overload always notifies the discovery service.
            SetScanToApplications(scanToApplications, true);
        }


        /// <summary>
        /// Set scan to applications.
        /// </summary>
        /// <param name="scanToApplications">scan to applications.</param>
        public static void SetScanToApplications(Collection<Application> scanToApplications, bool notifyDiscoveryService)
        {
            // Replaces the whole ScanToApplications element of the user's file with the given
            // list, preceded by IsHCInstalled set to the current Home Center state. Because the
            // real state is written instead of |Default|, later reads keep the list as saved until
            // that state changes.
            try
            {
                Lock();

                XmlDocument document = new XmlDocument();

                // ScanToSettingsFile is read again for the reader and for the save; each access
                // may resolve the path anew if the file has gone.
                XmlTextReader reader = new XmlTextReader(ScanToSettingsFile);

                document.Load(reader);

                XmlNodeList nodeList = document.DocumentElement.ChildNodes;

                foreach (XmlNode node in nodeList)
                {
                    if (node.Name == "ScanToApplications")
                    {
                        document.DocumentElement.RemoveChild(node);
                    }
                }

                XmlNode scanToApplicationsNode = document.CreateNode(XmlNodeType.Element, "ScanToApplications", "");
                
                String hcPath = null;
                String hcVersion = null;
                                
                Boolean isHCInstall = Installed.HomeCenter(ref hcPath, ref hcVersion);

                XmlNode isHCInstallNode = document.CreateNode(XmlNodeType.Element, "IsHCInstalled", "");

                isHCInstallNode.InnerText = isHCInstall.ToString();

                scanToApplicationsNode.AppendChild(isHCInstallNode);

                foreach (Application application in scanToApplications)
                {
                    XmlNode scanToAppNode = document.CreateNode(XmlNodeType.Element, "ScanToApplication", "");

                    XmlNode pathNode = document.CreateNode(XmlNodeType.Element, "Path", "");
                    XmlNode nicknameNode = document.CreateNode(XmlNodeType.Element, "Nickname", "");
                    XmlNode fileTypesNode = document.CreateNode(XmlNodeType.Element, "FileTypes", "");

                    // FileTypes is always written, even when empty, so every entry has the three
                    // children that GetScanToApplications reads by position.
                    pathNode.InnerText = application.Path;
                    nicknameNode.InnerText = application.Nickname;
                    fileTypesNode.InnerText = application.FileTypes;

                    scanToAppNode.AppendChild(pathNode);
                    scanToAppNode.AppendChild(nicknameNode);
                    scanToAppNode.AppendChild(fileTypesNode);

                    scanToApplicationsNode.AppendChild(scanToAppNode);
                }

                document.DocumentElement.AppendChild(scanToApplicationsNode);

                // The reader must be closed before Save, because it still holds the file open.
                reader.Close();
                document.Save(ScanToSettingsFile);

                if (notifyDiscoveryService)
                {
                    // The notification is sent only after a successful save.
                    DallaTroUtility.UpdateAppList();
                }
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception ex)
            // ReSharper restore EmptyGeneralCatchClause
            {
                LoggerManager.Write(ex, LogCategory.Error, typeof(DeviceSettings));
            }
            finally
            {
                UnLock();

                // SettingChanged fires with APPLICATIONLIST even when loading or saving failed,
                // because it is raised from finally after the mutex has been released.
                FileSettingChanged(SettingType.APPLICATIONLIST);
            }
        }

        #endregion
    }
}
