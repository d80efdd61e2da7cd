/*
 * Serves as the shared base for the scan-to managers: it declares two abstract Scan overloads and
 * supplies static helpers. HomeCenterTransferPath builds a per-version folder name under the
 * user's temp directory, and both temporary-directory properties return that same path.
 * TranslateScanToIndexToEnum turns an Application destination plus an index into a concrete
 * destination type and executable path. It chooses between the default application settings and an
 * application list according to the device model's Lcd flag and family. The Log overloads tag
 * entries with ScanToManager.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using Inkjet.Configuration;

using Inkjet.Automation;
using Inkjet.DeviceSettings;
using Inkjet.Scanning;
using Inkjet.Utilities;
using Inkjet.Printing;
using AiOHostService.Properties;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using System.Diagnostics;
using System.Collections;
using Inkjet.Configuration.AiO;
using Inkjet.Hardware;
using ScanTo = Inkjet.Automation.ScanTo;
using ScanType = Inkjet.Automation.ScanType;
using ScanMode = Inkjet.Automation.ScanMode;
using ScanSource = Inkjet.Automation.ScanSource;

namespace AiOHostService.Scan
{
    abstract class BaseScanToManager
    {
        public abstract int Scan(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, uint appIndex);
        
        public abstract int Scan(string deviceID, ScanTo scanTo, ScanType scanType, ScanMode scanMode, ScanSource scanSource, uint appIndex);

        public static string HomeCenterTransferPath
        {
            get
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // An absent HomeCenterFilename setting yields an empty name, so the folder name
                // becomes "." followed by the version.
                string strName = ProductConfigService.Instance.GetStringValue("HomeCenterFilename", string.Empty);
                string version;
                // GetEntryAssembly can be null, for example when called from unmanaged code, so a
                // fixed version is used then. The version keeps the folders of different builds
                // apart.
                if (entryAssembly != null && entryAssembly.Location!= null)
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(entryAssembly.Location);
                    version = versionInfo.FileVersion;
                }
                else
                {
                    version = "1.0.0.0";
                }                

                string tempDirName = strName + "." + version;
                return Path.Combine(Path.GetTempPath(), tempDirName);
            }
        }

        public static string ScanTemporaryDirectory
        {
            get
            {
                // Scan output and the foreground transfer both resolve to HomeCenterTransferPath,
                // so these two properties always return the same directory.
                return HomeCenterTransferPath;
            }
        }

        // foreground process with bitmap output
        public static string ScanTemporaryDirectoryOfForeGroundHomeCenter
        {
            get
            {
                return HomeCenterTransferPath;
            }
        }

        /// <summary>
        /// Translate scanTo with Application TYPE to an equivalent enum type.
        /// </summary>
        /// <param name="scanTo">scanning destination type, could be Application TYPE.</param>
        /// <param name="index">Application TYPE index.</param>
        /// <param name="newScanTo">a new scanning destination type, will be either EasyShare or Application.</param>
        public static int TranslateScanToIndexToEnum(string deviceID, ScanTo scanTo, uint index, out ScanTo newScanTo, out string appPath)
        {
            // The outputs default to the input destination and an empty path. A scanTo other than
            // Application therefore returns Success with newScanTo unchanged and appPath empty.
            newScanTo = scanTo;
			appPath = "";

            // The shared model list on DeviceIdUtility is refreshed from ModelConfigurationService
            // right before GetModel is called. A null result is handled below as a model without
            // an LCD.
            DeviceIdUtility.ModelList = ModelConfigurationService.Instance.MapElementList;

            ModelMapElement modelConfiguration = DeviceIdUtility.GetModel(deviceID);
            
            if (scanTo == ScanTo.Application)
            {
                // Unknown models and models whose Lcd flag is false ignore the index.
                // ScanToDefaultAppHC, when set, maps to EasyShare with its path; otherwise
                // ScanToDefaultAppPaint's path is used with Application.
                if ((modelConfiguration == null || modelConfiguration.Lcd == false))
                {
                    // Humingbird paint EXE  path
                    if (DeviceSettings.ScanToDefaultAppHC != null)
                    {
                        newScanTo = ScanTo.EasyShare;
                        appPath = DeviceSettings.ScanToDefaultAppHC.Path;
                    }
                    else
                    {
                        newScanTo = ScanTo.Application;
                        appPath = DeviceSettings.ScanToDefaultAppPaint.Path;
                    }
                }
                else
                {
                    ICollection<Application> appList;
                   // Settings new
                   if (IsConnectedPrinterNewModel(modelConfiguration))
                   {
                       appList = DeviceSettings.GetScanToApplications();
                       // no app Settings NEW, get from the old logic.
                       if (appList.Count == 0)
                       {
                           appList = DeviceSettings.GetScanToApplicationsForDeviceDisplay();
                       }
                   }
                   // settings old
                   else
                   {
                       appList = DeviceSettings.GetScanToApplicationsForDeviceDisplay();
                   }

                    // The index is zero-based into appList. With three applications, an index of 3
                    // or more is logged and returns FailInvalidParam, leaving newScanTo as
                    // Application and appPath empty.
                    if (index < 0
                        || index >= appList.Count)
                    {
                        BaseScanToManager.Log("Out of range application index", -1);

                        // invalid input parameter
                        return ScanResult.FailInvalidParam;
                    }

                    // The collection is copied to an array so the index can select an element. The
                    // chosen entry switches the destination to EasyShare only when it compares
                    // equal to ScanToDefaultAppHC, and its path is returned in either case.
                    Application[] arr = new Application[appList.Count];
                    appList.CopyTo(arr, 0);
                    if (arr[index] == DeviceSettings.ScanToDefaultAppHC)
                    {
                        newScanTo = ScanTo.EasyShare;
                    }
                    appPath = arr[index].Path;
                }

            }

            return ScanResult.Success;
        }

        // check if newly-added setting module is presently connected
        private static bool IsConnectedPrinterNewModel(ModelMapElement modelConfiguration)
        {
            // The new list is checked first, so a family named in both lists counts as new. A null
            // model gives an empty family string, which matches only an empty entry in a list.
            StringCollection newFamilyList = Settings.Default.NewSettingsFamilyList;
            string family = modelConfiguration == null ? string.Empty : modelConfiguration.Family;

            foreach (string newFamily in newFamilyList)
            {
                if (newFamily == family)
                {
                    return true;
                }
            }

            StringCollection oldFamilyList = Settings.Default.OldSettingsFamilyList;

            foreach (string oldFamily in oldFamilyList)
            {
                if (oldFamily == family)
                {
                    return false;
                }
            }

            throw new ArgumentException("Current conected printer family is not supported.");

        }

        /// <summary>
        /// External interface to log file
        /// </summary>
        public static void Log(Exception ex)
        {
            // Entries are tagged with ScanToManager rather than this base type.
            Logger.Log(typeof(ScanToManager), ex);
        }
        /// <summary>
        /// External interface to log file
        /// </summary>
        public static void Log(string message)
        {
            Logger.Log(typeof(ScanToManager), message);
        }
        /// <summary>
        /// External interface to log file
        /// </summary>
        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(ScanToManager), message, succ);
        }
    }
}
