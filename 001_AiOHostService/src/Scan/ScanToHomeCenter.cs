using System;
using System.IO;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Threading;
using Microsoft.Win32;

using Inkjet.Automation;
using Inkjet.Configuration;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics.Logging;
using Inkjet.Scanning;
using Inkjet.Localization;
using ScanMode = Inkjet.Automation.ScanMode;
using ScanType = Inkjet.Automation.ScanType;

namespace AiOHostService.Scan
{
    /// <summary>
    /// SendTo destination type: AiO HomeCenter- Launch AiO HomeCenter's scan event handler.
    /// </summary>
    public class ScanToHomeCenter : BaseScanToDestination
    {
        private SendToContext m_SendToContext;

        /// <summary>
        /// SendToContext
        /// </summary>
        override public ISendToContext SendToContext
        {
            set
            {
                m_SendToContext = value as SendToContext;
            }
            get
            {
                return m_SendToContext;
            }
        }

        #region <ToPrivateMethods>
        /// <summary>
        /// Log exception to file.
        /// </summary>
        /// <param name="ex"></param>
        public static void Log(Exception ex)
        {
            Logger.Log(typeof(ScanToHomeCenter), ex);
        }
        /// <summary>
        /// Log message to file.
        /// </summary>
        /// <param name="message"></param>
        public static void Log(String message)
        {
            Logger.Log(typeof(ScanToHomeCenter), message);
        }
        /// <summary>
        /// Log error code to file.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="succ"></param>
        static public void Log(string message, int succ)
        {
            Logger.Log(typeof(ScanToHomeCenter), message, succ);
        }
        #endregion

        /// <summary>
        /// SendToContext to process the ScanTo method
        /// </summary>
        /// <returns></returns>
        override public int SendTo()
        {
            try
            {
                Log("SendTo In");

                // Move files into a specified temp dir, avoid being removed
                string[] modifiedNorderixFiles = new string[m_SendToContext.NorderixFiles.Count];

                for (int i = 0; i < m_SendToContext.NorderixFiles.Count; i++)
                {
                    string oldFile = m_SendToContext.NorderixFiles[i];
                    string newFile = Path.Combine(BaseScanToManager.ScanTemporaryDirectoryOfForeGroundHomeCenter,
                                                                                        Path.GetFileName(oldFile));
                    // File.Move throws if a file of the same name already exists in the temp
                    // directory, which ends the send with -5.
                    File.Move(oldFile, newFile);
                    modifiedNorderixFiles[i] = newFile;
                }

                // This may launch the companion application and block for up to 150 seconds
                // waiting for it to signal.
                IVelnetoAiO aio = GetUserApplicationInterface();
                if (aio != null)
                {
                    #region <Change media types to UserApplicationInterface's Types>
                    ScanJobSettings scanJobSettings = m_SendToContext.ScanToContext.ScanJobSettings;

                    ScanMode  scanMode = ConvertScanMode( scanJobSettings.ScanMode );
                    ScanType  scanType = ConvertScanType( scanJobSettings.ScanType );
                    #endregion

                    // The moved paths are passed, not the originals, because the originals were
                    // moved away above.
                    aio.OpenImages(modifiedNorderixFiles, scanMode, scanType);
                    return 0;
                }
                Log("Can't access foreground homecenter", -1);
                // Returns -1 when the companion cannot be reached, as distinct from -5 for an
                // exception.
                return -1;
            }
            catch (Exception ex)
            {
                Log(ex);
                return -5;
            }
            finally
            {
                Log("SendTo Out");
            }
        }

        /// <summary>
        /// Launch foreground homecenter
        /// </summary>
        /// <param name="waitForHomeCenter"></param>
        /// <param name="arguments"></param>
        /// <param name="syncEventName"></param>
        private static void LaunchForeGroundHomeCenter(bool waitForHomeCenter, string arguments, string syncEventName)
        {
            #region <ation Sync event>
            EventWaitHandle waitHandle = null;
            if (waitForHomeCenter)
            {
                try
                {
                    // The named event is opened first so that it is shared with the companion; it
                    // is created here only if it does not exist yet.
                    waitHandle = EventWaitHandle.OpenExisting(syncEventName);
                }
                catch
                {
                    //If the home center is launched under Vista with UAC,
                    //the global event should be created through a high-level process.
                    EventWaitHandleSecurity securty = new EventWaitHandleSecurity();
                    // Everyone is granted Modify and Synchronize so that a process at a different
                    // integrity level can signal the event.
                    EventWaitHandleAccessRule rule =
                            new EventWaitHandleAccessRule(
                                    Localization.GetEveryoneValueForMachine(),
                                    EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize,
                                    AccessControlType.Allow);
                    securty.AddAccessRule(rule);

                    bool ret;
                    waitHandle =
                        new EventWaitHandle(
                            false,
                            EventResetMode.AutoReset,
                            syncEventName, out ret, securty);
                    waitHandle.SetAccessControl(securty);
                }

            }
            #endregion


            #region <Comment HomeCenter Path from registry>
            RegistryKey localMachine = Registry.LocalMachine;
            // The registry path comes from product configuration; an empty value opens HKLM's
            // root, and a missing key yields null and the error branch.
            string scanPath = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);

            localMachine = localMachine.OpenSubKey(scanPath);
            #endregion

            #region <Start HomeCenter when applications is ok>
            if (localMachine != null)
            {
                string installDir = localMachine.GetValue("InstallDir") as string;
                string filename = ProductConfigService.Instance.GetStringValue("HomeCenterFilename", string.Empty);
                // Path.Combine throws ArgumentNullException when InstallDir is absent or not a
                // string, before the existence check runs.
                string ClientPath = Path.Combine(installDir, filename);
                if (!File.Exists(ClientPath))
                {
                    Log("Can't get AiOHomeCenter information from registry", -1);
                    throw new ApplicationException("VELNETO AiO Home Center failed to launch.");
                }

                LaunchProcessPrivate(ClientPath, arguments);

                Log(string.Format("Launching homecenter({0} {1}) ...", ClientPath, arguments), 0);
            }
            else
            {
                Log("Can't get AiOHomeCenter information from registry", -1);
                throw new ApplicationException("VELNETO AiO Home Center failed to launch.");
            }
            #endregion

            #region <Wait HomeCenter to complete the tasks>
            if (waitForHomeCenter)
            {
                // Waits at most 150000 ms (150 s); a timeout is treated as a launch failure.
                if (waitHandle.WaitOne(150000, false) == false)
                {
                    throw new ApplicationException("VELNETO AiO Home Center failed to launch.");
                }

                waitHandle.Close();
            }
            #endregion
        }
        /// <summary>
        /// Launch a process
        /// </summary>
        /// <param name="appPath"></param>
        /// <param name="arguments"></param>
        private static void LaunchProcessPrivate(string appPath, string arguments)
        {
            try
            {
                ProcessStartInfo oStart = new ProcessStartInfo(appPath);
                oStart.Arguments = arguments;
                // UseShellExecute is false, so appPath must name an executable file directly, not
                // a document or file association.
                oStart.UseShellExecute = false;
                Process oProcess = new Process();
                oProcess.StartInfo = oStart;
                oProcess.Start();
            }
            catch (Exception ex)
            {
                Log(ex);
                throw;
            }

        }

        /// <summary>
        /// Get App interface by IPC communication.
        /// </summary>
        /// <returns></returns>
        private static IVelnetoAiO GetUserApplicationInterface()
        {
            #region <Launch forground homecenter>
            // The companion is launched and awaited only when not already running; the check is
            // repeated below because the launch may still not leave it running.
            if (!IpcUtilities.IsHomeCenterRunning())
            {
                LaunchForeGroundHomeCenter(true, "-ForScanTo", IpcUtilities.SyncEvent_Standard);
            }
            #endregion

            #region <Retrieve foreground homecenter>
            if (IpcUtilities.IsHomeCenterRunning())
            {
                #region <Try User Name as splitter>
                try
                {
                    string appURI = @"ipc://" + IpcUtilities.UserApplicationIpcChannelName +
                                                IpcUtilities.GetUserName() + "/" +
                                                IpcUtilities.UserApplicationAutomationObjectName;

                    // Activator.GetObject only builds a remoting proxy and does not contact the
                    // server, so connection errors show up later at the OpenImages call, not in
                    // this catch.
                    return (IVelnetoAiO)Activator.GetObject(typeof(IVelnetoAiO), appURI);
                }
                catch (Exception ex)
                {
                    Log(ex);
                }
                #endregion

                #region <Retry with the same channel name>
                // This retry builds the same URI as the first attempt.
                try
                {
                    string appURI = @"ipc://" + IpcUtilities.UserApplicationIpcChannelName +
                                                IpcUtilities.GetUserName() + "/" +
                                                IpcUtilities.UserApplicationAutomationObjectName;

                    return (IVelnetoAiO)Activator.GetObject(typeof(IVelnetoAiO), appURI);
                }
                catch (Exception ex)
                {
                    Log(ex);
                }
                #endregion
            }
            else
            {
                Log("Foreground homecenter is not running", -1);
            }
            #endregion

            return null;
        }

        #region <Change media types to UserApplicationInterface's Types>
        private ScanMode ConvertScanMode(Inkjet.Scanning.ScanMode scanMode)
        {
            switch (scanMode)
            {
                case Inkjet.Scanning.ScanMode.Document:
                    return ScanMode.Document;
                case Inkjet.Scanning.ScanMode.Picture:
                    return ScanMode.Picture;
                default:
                    // Any unrecognised scan mode is reported to the companion as Picture.
                    return ScanMode.Picture;
            }
        }

        private ScanType ConvertScanType(Inkjet.Scanning.ScanType scanType)
        {
            switch (scanType)
            {
                case Inkjet.Scanning.ScanType.Faxing:
                    return ScanType.Faxing;
                case Inkjet.Scanning.ScanType.VelnetoService:
                    return ScanType.VelnetoService;
                case Inkjet.Scanning.ScanType.Standard:
                    return ScanType.Standard;
                default:
                    // Any unrecognised scan type is reported as Standard.
                    return ScanType.Standard;
            }
        }
        #endregion
    }
}
