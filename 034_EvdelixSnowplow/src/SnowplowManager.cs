/*
 * Drives one Snowplow run: it loads a manifest file from the manifest folder, prepares helper
 * tools and lookup properties, runs the manifest, and reports the run through started, progress
 * and finished events. Preparation extracts embedded gacutil, DPInst and PnPutil executables into
 * the roaming application data folder. It records their paths, along with several driver and
 * install folders, in the shared install properties that policies read. Progress raised during the
 * run reaches this manager's subscribers only while the manifest's event is hooked, between init
 * and cleanup.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.IO;
using System.Reflection;
using System.Diagnostics;

using Microsoft.Win32;

using Evdelix.Snowplow.DataProvider;
using Evdelix.Snowplow.Data;
using Evdelix.Utilities;
using Evdelix.Runtime;

namespace Evdelix.Snowplow
{
    public class SnowplowManager
    {
        /// <summary>
        /// File names are resolved against the MANIFESTDIR install property, not the working
        /// directory.
        /// </summary>
        private const string _defaultSnowfoxName = "Snowfox.xml";
        private const string _legacyDriverSnowfoxName = "SnowfoxLegacyDriver.xml";
        #region Event function and fire function
        public event SnowplowStartedEventHandler SnowplowStarted;
        public event SnowplowProgressEventHandler SnowplowProgress;
        public event SnowplowFinishedEventHandler SnowplowFinished;
        public event SnowplowErrorEventHandler SnowplowError;

        private void OnSnowplowStarted(object sender, SnowplowEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            SnowplowStartedEventHandler handler =
            this.SnowplowStarted;

            // Event will be null if there are no subscribers 
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(this, e);
            }
        }

        private void OnSnowplowFinished(object sender, SnowplowEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            SnowplowFinishedEventHandler handler =
            this.SnowplowFinished;

            // Event will be null if there are no subscribers 
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(this, e);
            }
        }

        private void OnSnowplowProgress(object sender, SnowplowProgressEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            SnowplowProgressEventHandler handler =
            this.SnowplowProgress;

            // Event will be null if there are no subscribers 
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(this, e);
            }
        }

        private void OnSnowplowError(object sender, SnowplowErrorEventArgs e)
        {
            SnowplowErrorEventHandler handler = this.SnowplowError;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
        #region Method private

        /// <summary>
        /// Each way out of this method raises SnowplowFinished: normal end, a null manifest and a
        /// caught exception.
        /// </summary>
        public void BeginSnowplow(string snowfoxFileName)
        {
            try
            {
                SnowplowEventArgs args = new SnowplowEventArgs();
                args.RetCode = SNErrcode.None;
                // Started fires before the manifest is read, so subscribers hear of the run even
                // when loading fails.
                OnSnowplowStarted(this, args);

                //Read Strategy from files

                string manifestDir = InstallData.Default.Properties[InstallContext.MANIFESTDIR].ToString();

                // Path.Combine would drop the manifest folder if snowfoxFileName were itself a
                // rooted path.
                string snowfoxFileFullName = Path.Combine(manifestDir, snowfoxFileName);
                DataSerialize dataSerialize = new DataSerialize(snowfoxFileFullName);
                Manifest manifest = dataSerialize.GetSnowplowData();
                if (manifest == null)
                {
                    // No manifest means nothing to run: init and cleanup are skipped and RetCode
                    // stays None.
                    OnSnowplowFinished(this, args);
                    return;
                }                

                //Init container
                this.SnowplowInit();

                //Hook event handler before executing.
                this.HookSnowplowEvent(manifest);

                //Begin executing.
                args.RetCode = manifest.Snowplow();

                // Unhooking and cleanup undo setup in reverse order; the manifest's RetCode, Abort
                // included, is what finished subscribers receive.
                this.UnHookSnowplowEvent(manifest);

                //Clean the container
                this.SnowplowUnInit();
                OnSnowplowFinished(this, args);

            }
            catch (Exception ex)
            {   
                // Subscribers get null instead of event args here, so finished handlers must check
                // for null before reading RetCode.
                OnSnowplowFinished(this, null);
                Logger.WriteError(this, string.Format("Snowplow has encounterd fetal errors: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Runs the default Snowfox.xml manifest.
        /// </summary>
        public void BeginSnowplow()
        {
            this.BeginSnowplow(_defaultSnowfoxName);
        }

        #region Init and Uninit

        /// <summary>
        /// Each extracted tool overwrites any file of the same name in the roaming application data
        /// folder, and its path goes into a property that policies read, such as SP_GACUTIL for
        /// UninstallGAC. These paths must match the ones SnowplowUnInit deletes.
        /// </summary>
        private void SnowplowInit()
        {
            //Set gacutil resouce path for Gac policy
            string gacutilPath = string.Format("{0}\\gacutil.exe", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            ExtractResourceStream("Evdelix.Snowplow.Resources.gacutil.exe",
                gacutilPath);
            InstallData.Default.Properties["SP_GACUTIL"] = gacutilPath;

            //Extract the gacutil.exe.config file
            string gacutilcfgPath = string.Format("{0}\\gacutil.exe.config", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            // The config file is written beside gacutil.exe under the name the .NET runtime looks
            // for as that program's configuration, so it needs no property of its own.
            ExtractResourceStream("Evdelix.Snowplow.Resources.gacutil.exe.config",
                gacutilcfgPath);
            
            //Set dpinst.exe for install
            string dpinstPath = string.Format("{0}\\DPInst.exe", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            ExtractResourceStream("Evdelix.Snowplow.Resources.DPInst.exe",
                dpinstPath);
            InstallData.Default.Properties["SP_DPINST"] = dpinstPath;

            //Set pnputil.exe for install
            string pnputilPath = string.Format("{0}\\PnPutil.exe", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            ExtractResourceStream("Evdelix.Snowplow.Resources.PnPutil.exe",
                pnputilPath);
            InstallData.Default.Properties["SP_PNPUTIL"] = pnputilPath;

            //Set the driver store folders
            string driverStorePath = InstallData.Default.Properties[InstallContext.SystemFolder] + "\\DRVSTORE";
            if (Directory.Exists(driverStorePath))
            {
                // Only subfolders of SystemFolder\DRVSTORE are kept, and each full path is matched
                // case-insensitively; when several folders match one rule, the last one enumerated
                // wins.
                string[] dir = Directory.GetFileSystemEntries(driverStorePath);

                foreach (string str in dir)
                {
                    if (Directory.Exists(str))
                    {
                        //Get Snowplow_SPAio2WIADriverStore
                        if (-1 != str.IndexOf("SPaioscn", StringComparison.InvariantCultureIgnoreCase))
                        {
                            InstallData.Default.Properties["SP_SPAIO2WIADRIVERSTORE"] = str;
                        }

                        //Get Snowplow_SPAio2DriverStore
                        if (-1 != str.IndexOf("spaio2", StringComparison.InvariantCultureIgnoreCase)
                            && -1 == str.IndexOf("spaio2xps", StringComparison.InvariantCultureIgnoreCase))
                        {
                            InstallData.Default.Properties["SP_SPAIO2DRIVERSTORE"] = str;
                        }

                        //Get Snowplow_SPAio2XPSDriverStore
                        if (-1 != str.IndexOf("spaio2xps", StringComparison.InvariantCultureIgnoreCase))
                        {
                            InstallData.Default.Properties["SP_SPAIO2XPSDRIVERSTORE"] = str;
                        }
                    }
                }
            }

            #region Easy Share Print Driver
            RegistryKey localMachineKey = Microsoft.Win32.Registry.LocalMachine;

            //Get Snowplow_SPEasySharePrintDir
            string companyName = InstallData.Default.Properties["ShortCompanyName"].ToString();
            string productName = InstallData.Default.Properties["TronProductName"].ToString();
            // A missing key or InstallDir value simply leaves SP_EASYSHAREPRINTDIR unset.
            string key = string.Format(@"SOFTWARE\{0}\{1}", companyName, productName);
            RegistryKey regKey = localMachineKey.OpenSubKey(key);
            if (null != regKey)
            {
                object regValue = regKey.GetValue("InstallDir");

                if (null != regValue)
                {
                    string instDir = regValue.ToString();
                    if (string.IsNullOrEmpty(instDir) == false)
                    {
                        char[] splitChar = { '\\' };
                        string[] instDirArray = instDir.Split(splitChar);
                        if (instDirArray.Length > 2)
                        {
                            // Cuts the second-to-last segment and two separators: "C:\A\B\C\"
                            // splits into C:, A, B, C and an empty last segment, so 9 - 1 - 2 = 6
                            // characters remain, giving "C:\A\B". Without a trailing backslash the
                            // cut segment is B, so "C:\A\B\C" gives "C:\A\".
                            string easyShareFolder = instDir.Substring(0, instDir.Length - instDirArray[instDirArray.Length - 2].Length - 2);
                            InstallData.Default.Properties["SP_EASYSHAREPRINTDIR"] = easyShareFolder;
                        }
                    }
                }
            }
            #endregion

            #region Legacy Driver Inf
            string compName = InstallData.Default.Properties["CompanyName"].ToString();
            string prodName = InstallData.Default.Properties["ProductName"].ToString();
            // Reuses key and regKey for a second lookup, this time TARGETDIR under the CompanyName
            // and ProductName properties.
            key = string.Format(@"SOFTWARE\{0}\{1}", compName, prodName);
            regKey = localMachineKey.OpenSubKey(key);
            if (null != regKey)
            {
                object regValue = regKey.GetValue("TARGETDIR");
                if (null != regValue)
                {
                    string targetDir = regValue.ToString();
                    //Virtual Store\\TARGETDIR
                    if (string.IsNullOrEmpty(targetDir) == false)
                    {
                        char[] splitChar = { '\\' };
                        string[] targetDirArray = targetDir.Split(splitChar);
                        if (targetDirArray.Length > 2)
                        {
                            string virtualStore = InstallData.Default.Properties[InstallContext.LocalAppDataFolder].ToString();
                            virtualStore += @"\VirtualStore\";
                            // Drops the first three characters, assuming a drive root such as C:\,
                            // so "C:\Prog\App\" becomes <LocalAppData>\VirtualStore\Prog\App\.
                            virtualStore += targetDir.Substring(3, targetDir.Length - 3);
                            InstallData.Default.Properties["SP_HCVIRTUALSTORE"] = virtualStore;
                            Logger.WriteInfo(this, string.Format("Virtual Store: {0} ", virtualStore));
                        }
                    }
                }
            }

            //Init Printer
            PrinterManager.Default.Init();
            #endregion
        }

        /// <summary>
        /// Copies one embedded resource of this assembly to target in 1024-byte blocks, replacing
        /// any existing file. source must be the full manifest resource name, namespace prefix
        /// included; an unknown name yields a null stream and the first Read throws.
        /// </summary>
        private void ExtractResourceStream(string source, string target)
        {
            //Get the executing assembly
            Assembly asm = Assembly.GetExecutingAssembly();
            asm.GetManifestResourceNames();

            //Extract the resource to the target file
            using (Stream stream = asm.GetManifestResourceStream(source))
            {
                using (FileStream fs = new FileStream(target,
                    FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter bw = new BinaryWriter(fs))
                    {
                        byte[] byData = new byte[1024]; // local data buffer
                        int nLen = 0; // # of bytes read at a time.

                        do
                        {
                            nLen = stream.Read(byData, 0, 1024);
                            // Start reading the bytes
                            bw.Write(byData, 0, nLen);
                            // Write out the block read in.
                        } while (nLen >= 1024); // Continue till all bytes are written
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the four files extracted by SnowplowInit, checking each first so a file already
        /// gone is not an error; the SP_ properties that point at them stay set.
        /// </summary>
        private void SnowplowUnInit()
        {
            //Delete the extracted files 
            string gacutilFileName = string.Format("{0}\\gacutil.exe", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (System.IO.File.Exists(gacutilFileName))
            {
                System.IO.File.Delete(gacutilFileName);
            }

            string gacutilConfigFileName = string.Format("{0}\\gacutil.exe.config", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (System.IO.File.Exists(gacutilConfigFileName))
            {
                System.IO.File.Delete(gacutilConfigFileName);
            }

            string dpinstFileName = string.Format("{0}\\DPInst.exe", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (System.IO.File.Exists(dpinstFileName))
            {
                System.IO.File.Delete(dpinstFileName);
            }

            string pnputilFileName = string.Format("{0}\\PnPutil.exe", System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            if (System.IO.File.Exists(pnputilFileName))
            {
                System.IO.File.Delete(pnputilFileName);
            }
        }
        #endregion
        #endregion

        public void HookSnowplowEvent(Manifest mf)
        {
            // Subscribes this manager's forwarder so progress raised on the manifest reaches
            // SnowplowProgress subscribers with this manager as sender.
            mf.SnowplowProgress += new SnowplowProgressEventHandler(this.OnSnowplowProgress);
        }

        public void UnHookSnowplowEvent(Manifest mf)
        {
            // A new delegate still removes the earlier subscription because delegates compare
            // equal by target and method.
            mf.SnowplowProgress -= new SnowplowProgressEventHandler(this.OnSnowplowProgress);
        }

        /// <summary>
        /// Reads driver names from the default Snowfox.xml only; any failure is logged and yields
        /// an empty list rather than an exception.
        /// </summary>
        public List<string> GetDriverNameList()
        {
            List<string> driverList = new List<string>();

            try
            {
                string manifestDir = InstallData.Default.Properties[InstallContext.MANIFESTDIR].ToString();

                string snowfoxFileFullName = Path.Combine(manifestDir, _defaultSnowfoxName);
                DataSerialize dataSerialize = new DataSerialize(snowfoxFileFullName);
                driverList = dataSerialize.GetPrinterDivers();
            }
            catch (Exception ex)
            {
                Logger.WriteInfo(this, string.Format("Can not get the DriverNameList. The exception is {0}", ex.Message));
            }

            return driverList;
        }

        public void CancelSnowplow()
        {

        }
    }
}
