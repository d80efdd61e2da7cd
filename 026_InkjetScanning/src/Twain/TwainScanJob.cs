/*
 * Runs TWAIN scans: Initialize opens the data source manager with the parent window handle, then
 * opens a source chosen by name, by enumeration or by the manager's own selection, reads its
 * capabilities into ScannerInfo and sets units and pixel type. Scan and Preview send resolution,
 * colour, paper and frame settings to the source and enable it, then return. The rest of the scan
 * happens in PreFilterMessage: each window message is handed to the source, and a transfer-ready
 * event runs a file transfer loop that writes every image to a temporary file, appends image
 * information, collects frames, disables the source and raises events. Shared flags for the open
 * manager, open source, enabled source and running scan are checked at each step, so Initialize
 * must come before Scan or Preview, and Close releases the source before the manager.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
/*
 * Windows Form reference for Message, because when filtering twain messages, we should operate twain message and 
 * transfer message buffer.
 */
using System.Windows.Forms;
using System.IO;
using Inkjet.Scanning.Norderix;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Scanning.Twain
{
    /// <summary>
    /// Implements IScanJob over TWAIN and IMessageFilter, so window messages can be passed to the
    /// source while it is enabled. It keeps native state open, an open manager and an open source,
    /// so it is disposable and has a finalizer that closes both.
    /// </summary>
    public class TwainScanJob: IScanJob, IMessageFilter, IDisposable
    {
        /// <summary>
        /// Upper limit checked by SetFrames at scan time: a Frames list of 12 entries makes
        /// SetFrames throw MaxFramesUnsupport before any window is added, while 11 entries pass.
        /// MaxFrames exposes the same value.
        /// </summary>
        private const int m_MaxFramesCount = 11;
        /// <summary>
        /// Cap on the requested resolution before it is looked up in the source's enumeration: a
        /// request of 4800 dpi becomes 2400 and is accepted if the source lists 2400, while the
        /// error message would still show 4800.
        /// </summary>
        private const int m_SupportedHighestResolution = 2400;
        /// <summary>
        /// When true, EnableDataSource asks the source to show its own interface, DoScan skips
        /// cropping mode and frames, and preview uses the normal enable message.
        /// </summary>
        private bool m_ShowUserInterface;
        private ScannerInfo m_ScannerInfo;
        /// <summary>
        /// Null until the caller sets it; Scan, Preview and DoScan throw InvalidOperationException
        /// while it is null. SetScanSettings reads it on every scan, and AdjustImagePixelFormat
        /// reads it again after the transfer.
        /// </summary>
        private ScanJobSettings m_ScanSettings;
        /// <summary>
        /// Has two roles. Before a scan it holds the caller's scan areas, which SetCroppingMode and
        /// SetFrames read. DoScan then replaces it with an empty list, which GetImageInformation
        /// fills with one or more frames per transferred image.
        /// </summary>
        private List<Frame> m_Frames = new List<Frame>();
        /// <summary>
        /// Private delegate behind the public ScanEvent. The FireScanEvent overloads invoke it only
        /// when at least one handler is attached.
        /// </summary>
        private event EventHandler<ScanEventArgs> m_ScanEvent;
        /// <summary>
        /// Built once in the constructor and passed as the origin of every manager and source call,
        /// so the manager can match replies and later calls to the same application.
        /// </summary>
        private TwainIdentity m_ApplicationIdentity;
        /// <summary>
        /// Set by OpenDataSource and cleared to null by CloseDataSource. Its Id is zero until the
        /// manager assigns one on MSG_OPENDS. ParseTwainMessage and CloseDataSource check that Id
        /// before talking to the source.
        /// </summary>
        private TwainIdentity m_DataSourceIdentity;
        private IntPtr m_BaseWindowHandle;
        /// <summary>
        /// Null or empty means a blank identity is sent with MSG_OPENDS. A Cancel return from that
        /// call is treated as the user closing the source selector.
        /// </summary>
        private string m_ScanSourceName;
        /// <summary>
        /// Set only after MSG_OPENDSM succeeds and cleared only after MSG_CLOSEDSM succeeds. Most
        /// private helpers throw InvalidOperationException while it is false.
        /// </summary>
        private bool m_DataSourceManagerOpened;
        /// <summary>
        /// Set once MSG_OPENDS returns anything other than Failure or Cancel. CloseDataSource
        /// clears it together with the identity, ScannerInfo and the scanning flag.
        /// </summary>
        private bool m_DataSourceOpened;
        /// <summary>
        /// True between a successful enable and a successful disable. Close and PreFilterMessage
        /// check it before calling DisableDataSource, which throws when the source is not enabled.
        /// </summary>
        private bool m_DataSourceEnabled;
        /*
        * m_Scanning = true indicates application has enabled data source to do image transfer.
        * otherwise it's standby.
        */
        private bool m_Scanning;
        /// <summary>
        /// True only while the finalizer runs, so Dispose swallows exceptions from Close there
        /// instead of rethrowing them on the finalizer thread.
        /// </summary>
        private bool m_Finalizing;
        /// <summary>
        /// Folder for temporary image files. It starts empty, and DoScan throws ArgumentException
        /// while it is null or empty; HandleFileTransfer creates the folder if it does not exist.
        /// </summary>
        private string m_TransferPath = string.Empty;
        /// <summary>
        /// Paths of the files transferred in the current scan. DoScan swaps in a new list each
        /// time, so a reference taken from Images before a scan does not see that scan's files.
        /// </summary>
        private List<string> m_Images = new List<string>();
        /// <summary>
        /// Closing tag used to trim the extended image information: the bytes returned by
        /// GetExtendedImageInformation end right after this 18-character mark.
        /// </summary>
        private readonly string m_ExtImageInfoEndMark = "</tw_extimageinfo>";
        /// <summary>
        /// Only builds the application identity. No TWAIN call is made until Initialize.
        /// </summary>
        public TwainScanJob()
        {
            this.InitializeApplicationIdentity();
        }

        /// <summary>
        /// Gets scan source name.
        /// </summary>
        public string Name
        {
            // Reads the product name that GetScannerInfo copied from the source identity.
            // m_ScannerInfo is null before a source is opened and again after CloseDataSource.
            get { return m_ScannerInfo.Name; }
        }

        /// <summary>
        /// Gets scan source info.
        /// </summary>
        public ScannerInfo ScannerInfo
        {
            get { return m_ScannerInfo; }
        }

        /// <summary>
        /// Gets or sets scan job settings.
        /// </summary>
        public ScanJobSettings ScanSettings
        {
            get { return m_ScanSettings; }
            set { m_ScanSettings = value; }
        }

        /// <summary>
        /// Gets or sets flag indicating scan source user interface should be shown or not when do scanning.
        /// </summary>
        public bool ShowUserInterface
        {
            get { return m_ShowUserInterface; }
            set { m_ShowUserInterface = value; }
        }

        /// <summary>
        /// Gets or sets transfer temporary path.
        /// </summary>
        public string TransferPath
        {
            get { return m_TransferPath; }
            set { m_TransferPath = value; }
        }

        /// <summary>
        /// Gets the scanned temporary image files.
        /// </summary>
        public List<string> Images
        {
            get
            {
                // Returns the live list, not a copy. The list object changes at the start of each
                // scan.
                return m_Images;
            }
        }

        /// <summary>
        /// Gets or sets the scan areas. The m_Frames[n] indicates nth original images saved in temporary file.
        /// </summary>
        public List<Frame> Frames
        {
            // After DoScan has run, this list holds the frames collected from transferred images,
            // not the areas the caller asked for.
            get  { return m_Frames; }
            // Frames set here are read by SetCroppingMode and SetFrames at the next Scan or
            // Preview. An empty list lets cropping use multiple-picture detection when
            // DetectMultiplePictures is set.
            set { m_Frames = value; }
        }

        public int MaxFrames
        {
            get  { return m_MaxFramesCount; }
        }

        /// <summary>
        /// Register event handler to fire this event when scan event is raised.
        /// </summary>
        public event EventHandler<ScanEventArgs> ScanEvent
        {
            add
            {
                // The public event forwards to the private delegate so FireScanEvent can test it
                // for null and invoke it directly.
                m_ScanEvent += value;
            }

            remove
            {
                m_ScanEvent -= value;
            }
        }

        /// <summary>
        /// Initialize scan job
        /// </summary>
        /// <param name="windowHandle">parent window handle who called api.</param>
        /// <param name="scanSourceName">scan source name, can be null.</param>
        /// <returns>true if successfull, false otherwise.</returns>
        public bool Initialize(IntPtr windowHandle, string scanSourceName)
        {
            // close any unsuccessfully opened datasource and datasourcemanager.
            this.CloseDataSource();
            // CloseDataSourceManager already closes an open source before closing the manager. The
            // separate CloseDataSource call acts only when the source flag is set while the
            // manager flag is not.
            this.CloseDataSourceManager();          
            // Stored before OpenDataSourceManager because that method passes it by reference as
            // the parent window for MSG_OPENDSM.
            m_BaseWindowHandle = windowHandle;
            m_ScanSourceName = scanSourceName;
            // Throws ScanException if the manager does not open; no source is opened in that case.
            this.OpenDataSourceManager();
            // False only when MSG_OPENDS returned Cancel. Other failures throw out of Initialize.
            bool success = this.OpenDataSource();
            return success;
        }

        /// <summary>
        /// Performace scaning operation. Before you call it you should have called Initialize().Filtered Windows messages from TWAIN source manager will be delivered to object.
        /// </summary>
        public void Scan()
        {
            // DoScan repeats the scanning and settings checks. This method also requires both open
            // flags, because the capability calls that DoScan makes throw without them.
            if (m_Scanning)
            {
                throw new InvalidOperationException("Scanning is currently in progress.");
            }

            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("The scan job should be initialized first.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("The scan job should be initialized first.");
            }

            if (m_ScanSettings == null)
            {
                throw new InvalidOperationException("Please set ScanSettings first.");
            }
            // Returns once the source is enabled. Images arrive later through PreFilterMessage,
            // which raises TransferComplete and then ScanComplete.
            this.DoScan(false);
        }

        /// <summary>
        /// Preview operation.
        /// </summary>
        public void Preview()
        {
            // Same guards as Scan. The only difference is the true flag, which selects the preview
            // enable message and is also passed to SetCroppingMode.
            if (m_Scanning)
            {
                throw new InvalidOperationException("Scanning is currently in progress.");
            }

            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("The scan job should be initialized first.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("The scan job should be initialized first.");
            }

            if (m_ScanSettings == null)
            {
                throw new InvalidOperationException("Please set ScanSettings first.");
            }

            this.DoScan(true);
        }

        /// <summary>
        /// Cancel scan operation. Cancelling is not supported by this scan job.
        /// </summary>
        public void Cancel()
        {
            // Throws on every call. A running transfer can still end through a Cancel result in
            // HandleFileTransfer or a close request handled in PreFilterMessage.
            throw new NotSupportedException("Cancelling a TWAIN scan job is not supported.");
        }

        /// <summary>
        /// Release twain resources. Scan job cannot be used inside later.
        /// </summary>
        public void Close()
        {
            // Disabling first keeps the TWAIN order: an enabled source is disabled, then closed,
            // and only then is the manager closed.
            if (m_DataSourceEnabled)
            {
                this.DisableDataSource();
            }
            // CloseDataSourceManager closes an open source before sending MSG_CLOSEDSM, so the
            // CloseDataSource call after it usually finds the flag cleared and returns at once.
            this.CloseDataSourceManager();
            this.CloseDataSource();
        }
        
        /// <summary>
        /// Initalize application identity.
        /// </summary>
        private void InitializeApplicationIdentity()
        {
            // The identity is created once per job. Later calls keep the first identity, including
            // the language taken from the UI culture at construction.
            if (m_ApplicationIdentity != null)
            {
                return;
            }
            m_ApplicationIdentity = new TwainIdentity();
            // Zero Id; under the TWAIN protocol the manager writes the application's Id here when
            // MSG_OPENDSM succeeds.
            m_ApplicationIdentity.Id = IntPtr.Zero;
            m_ApplicationIdentity.ProductName = "VELNETO EASYSHARE 5000 Series AIO";
            m_ApplicationIdentity.ProductFamily = "Digital Science";
            m_ApplicationIdentity.Manufacturer = "Eastman Velneto Company";
            // these two values are minor and major API revision values.
            m_ApplicationIdentity.ProtocolMinor = 8; 
            m_ApplicationIdentity.ProtocolMajor = 0x01;
            // Declares the control and image groups, which match the DG_CONTROL and DG_IMAGE calls
            // this class makes.
            m_ApplicationIdentity.SupportedGroups =
               (int)TwainDataGroup.Control
               | (int)TwainDataGroup.Image;
            // software version and language
            m_ApplicationIdentity.Version.Country = 1;
            m_ApplicationIdentity.Version.MajorNum = 1;
            m_ApplicationIdentity.Version.MinorNum = 0;
            m_ApplicationIdentity.Version.Info = "Velneto";
            // Both the two-letter language and the full culture name, such as "en" and "en-GB",
            // are passed to GetLanguageIDFromCulture, which returns the TWAIN language id stored
            // in the version.
            string language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            string culture = System.Globalization.CultureInfo.CurrentUICulture.Name;
            m_ApplicationIdentity.Version.Language = TwainLanguage.GetLanguageIDFromCulture(language, culture);
        }

        /// <summary>
        /// Open Twain data source manager.
        /// </summary>
        private void OpenDataSourceManager()
        {
            // Opening is idempotent: a second call does nothing while the manager is marked open.
            if (m_DataSourceManagerOpened)
            {
                return;
            }

            // Addressed to the manager itself, so the destination identity is null (IntPtr.Zero)
            // and the parent window handle is the data.
            TwainReturnCode rc = Twain32Api.DSMParent(m_ApplicationIdentity,
                IntPtr.Zero, TwainDataGroup.Control, TwainDataArgumentType.Parent,
                 TwainMessage.OpenDSM, ref m_BaseWindowHandle);
            // Any result other than Success throws. The flag then stays false, so Close will not
            // send MSG_CLOSEDSM for a manager that never opened.
            if (rc == TwainReturnCode.Success)
            {
                m_DataSourceManagerOpened = true;
            }
            else
            {
                // The manager is not marked open here, so its status is read directly.
                TwainStatus status = this.ReadDSMStatus();
                string message = "MSG_OPENDSM failed";
                throw new ScanException(message, rc.ToString(), status.ConditionCode.ToString(), ScanErrorType.DSOperationError);
            }
        }

        /// <summary>
        /// Open Twain data soruce.
        /// </summary>
        /// <returns></returns>
        private bool OpenDataSource()
        {
            // Returns true without reopening; the current identity and ScannerInfo are kept.
            if (m_DataSourceOpened)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(m_ScanSourceName))
            {
                // The UseEnumeration setting chooses between matching the name against the
                // manager's list of sources and building an identity from the name plus the
                // configured manufacturer and family.
                if (Properties.Settings.Default.UseEnumeration)
                {
                    List<TwainIdentity> dataSources = this.GetDataSourceIdentities();
                    // find the targeted data source
                    foreach (TwainIdentity dataSource in dataSources)
                    {
                        // The match is exact and case-sensitive, and the first matching source
                        // wins.
                        if (dataSource.ProductName.Equals(m_ScanSourceName))
                        {
                            m_DataSourceIdentity = dataSource;
                            break;
                        }
                    }
                    // can't find the targeted data source
                    if (m_DataSourceIdentity == null)
                    {
                        throw new ScanException(string.Format("The Twain source [{0}] does not exist.", m_ScanSourceName), ScanErrorType.TwainSourceNotExist);
                    }
                }
                else
                {
                    // Enumeration is off: the identity is built locally, and the manager must find
                    // the source from these fields alone.
                    m_DataSourceIdentity = GenerateDataSourceIdentity(m_ScanSourceName);
                }
            }
            else
            {
                // Blank identity with a zero Id and no product name. A Cancel result below is read
                // as the user closing the selector.
                m_DataSourceIdentity = new TwainIdentity();
            }

            // On success the manager writes the assigned Id and the source's details into
            // m_DataSourceIdentity. GetScannerInfo reads those details right after.
            TwainReturnCode rc = Twain32Api.DSMIdentity(m_ApplicationIdentity,
                    IntPtr.Zero, TwainDataGroup.Control, TwainDataArgumentType.Identity, TwainMessage.OpenDS, m_DataSourceIdentity);
            // open data source failed.
            if (rc == TwainReturnCode.Failure)
            {
                // The manager is known to be open here, so GetDSMStatus will not throw its
                // InvalidOperationException.
                TwainStatus status = this.GetDSMStatus();
                string message = "MSG_OPENDS failed";
                throw new ScanException(message, rc.ToString(), status.ConditionCode.ToString(), ScanErrorType.DSOperationError);
            }
            else if (rc == TwainReturnCode.Cancel)
            {
                // user closed scan source selector.
                return false;
            }
            else
            {
                // The flag is set before GetScannerInfo and SetDefaultScanSettings because both,
                // through GetCapability and SetCapability, throw unless the source is marked open.
                // If either throws, the exception leaves Initialize with the source still open.
                m_DataSourceOpened = true;
                this.GetScannerInfo();
                this.SetDefaultScanSettings();
                return true;
            }
        }

        /// <summary>
        /// Builds an identity without asking the manager. The Id is left at zero so the manager
        /// assigns one when the source opens.
        /// </summary>
        private static TwainIdentity GenerateDataSourceIdentity(string sourceName)
        {
            TwainIdentity sourceIdentity = new TwainIdentity();
            // this is used when using a specific twain source does not want to use [selection dialog]
            // this is mainly to fix the pop up issue of hp scanner
            sourceIdentity.Id = IntPtr.Zero;
            sourceIdentity.ProductName = sourceName;
            sourceIdentity.Manufacturer = Properties.Settings.Default.Manufacturer;
            sourceIdentity.ProductFamily = Properties.Settings.Default.ProductFamily;
            // Same data groups as the application identity.
            sourceIdentity.SupportedGroups = (int)TwainDataGroup.Control | (int)TwainDataGroup.Image;

            return sourceIdentity;
        }

        /// <summary>
        /// Close Twian data source manager.
        /// </summary>
        private void CloseDataSourceManager()
        {
            // Returns silently when the manager is not open, so Close and Initialize can call it
            // at any time.
            if (!m_DataSourceManagerOpened)
            {
                return;
            }

            if (m_DataSourceOpened)
            {
                //  Close dessource anyhow, because twain specification required today.
                this.CloseDataSource();
            }

            // On failure this throws and the flag stays true, so a later Close sends MSG_CLOSEDSM
            // again.
            TwainReturnCode rc = Twain32Api.DSMParent(m_ApplicationIdentity, IntPtr.Zero, TwainDataGroup.Control, TwainDataArgumentType.Parent,
                TwainMessage.CloseDSM, ref m_BaseWindowHandle);
            if (rc == TwainReturnCode.Success)
            {
                m_DataSourceManagerOpened = false;
            }
            else
            {
                // The manager is still flagged open here, so GetDSMStatus can query it.
                TwainStatus status = this.GetDSMStatus();
                string message = "MSG_CloseDSM failed";
                throw new ScanException(message, rc.ToString(), status.ConditionCode.ToString(), ScanErrorType.DSOperationError);
            }
        }

        /// <summary>
        /// Close Twain data source.
        /// </summary>
        private void CloseDataSource()
        {
            // Closing is idempotent and does nothing when no source is open.
            if (!m_DataSourceOpened)
            {
                return;
            }

            // Only a source with an assigned Id gets the two close calls; otherwise only the local
            // state below is reset. The results of both calls are ignored, so the state is reset
            // whatever they return.
            if (m_DataSourceIdentity.Id != IntPtr.Zero)
            {
                TwainUserInterface twainUserInterface = new TwainUserInterface();
                // First MSG_CLOSEDS goes to the source through DAT_USERINTERFACE, then MSG_CLOSEDS
                // goes to the manager through DAT_IDENTITY.
                Twain32Api.DSUserInterface(m_ApplicationIdentity, m_DataSourceIdentity,
                    TwainDataGroup.Control, TwainDataArgumentType.UserInterface, TwainMessage.CloseDS, twainUserInterface);
                Twain32Api.DSMIdentity(m_ApplicationIdentity, IntPtr.Zero, TwainDataGroup.Control,
                    TwainDataArgumentType.Identity, TwainMessage.CloseDS, m_DataSourceIdentity);
            }
            // With the identity null and the flag cleared, ParseTwainMessage returns at its flag
            // check before reading the Id.
            m_DataSourceIdentity = null;
            m_DataSourceOpened = false;
            m_ScannerInfo = null;
            // Resetting the scanning flag lets a new scan start after Initialize opens a source
            // again.
            m_Scanning = false;
        }

        /// <summary>
        /// Perform scan operation. If preview is true, the resulted images will not be saved in memory.
        /// </summary>
        /// <param name="preview"></param>
        private void DoScan(bool preview)
        {
            // Checked again because DoScan changes source settings; a second scan must not start
            // while a transfer is pending.
            if (m_Scanning)
            {
                throw new InvalidOperationException("Scanning is currently in progress.");
            }

            if (m_ScanSettings == null)
            {
                throw new InvalidOperationException("Please set ScanSettings first.");
            }

            // Checked here, so an empty path fails only when a scan starts, before anything is
            // sent to the source.
            if (string.IsNullOrEmpty(m_TransferPath))
            {
                throw new ArgumentException("The transfer path can not be null or empty.");
            }

            // set advanced scan settings
            this.SetScanSettings();
            // #Velneto's TWAIN supports maximum 11 windows, remove previous windows before setting frames
            this.DeleteFrames();
            // With the source's own interface shown, neither cropping mode nor frames are sent,
            // and the caller's Frames list is still replaced below.
            if (!ShowUserInterface)
            {
                // set area cropping mode correctly, should be called after deleting frames
                // to make scan manager work correctly.
                this.SetCroppingMode(preview);
                // set user specified or default frames
                this.SetFrames();
            }
            // Enabling throws on failure, which leaves m_Scanning false so the scan can be
            // retried. Settings already sent stay on the source.
            this.EnableDataSource(preview);
            
            // Set only after a successful enable. PreFilterMessage clears it after the transfer,
            // and CloseDataSource also clears it.
            m_Scanning = true;
            // A new list, so any earlier reference from Images keeps the previous scan's files.
            m_Images = new List<string>();
            // The frames have been sent to the source, so a new list collects this scan's frames.
            m_Frames = new List<Frame>();
        }

        /// <summary>
        /// Enable data source.
        /// </summary>
        /// <param name="preview"></param>
        private void EnableDataSource(bool preview)
        {
            TwainMessage twainMessage;
            // We can not simply use MSG_ENABLEDSUIONLY to do preview, because this message will not handled and applied by 
            // Velneto's TWAIN, instead it reuses MSG_ENABLEDS, in this case the source will execute transfer according to current property values
            // of IXRESOLUTION and ICOLOR etc; These values could not be really reflected in the preview image.
            if (preview && !ShowUserInterface)
            {
                twainMessage = TwainMessage.ENABLEDSPREVIEWTOAPPLICATION;
            }
            else
            {
                twainMessage = TwainMessage.EnableDS;
            }

            TwainUserInterface twainUserInterface = new TwainUserInterface();
            twainUserInterface.ParentHand = m_BaseWindowHandle;
            // ShowUI is 1 when the source's own interface should appear, 0 otherwise.
            twainUserInterface.ShowUI = (short)(ShowUserInterface ? 1 : 0);
            // ModalUI 0 asks for a modeless source interface, so results arrive through the
            // application's message loop and PreFilterMessage.
            twainUserInterface.ModalUI = 0;
            TwainReturnCode rc = Twain32Api.DSUserInterface(m_ApplicationIdentity, m_DataSourceIdentity,
                TwainDataGroup.Control, TwainDataArgumentType.UserInterface, twainMessage, twainUserInterface);
            // Any result other than Success throws, including CheckStatus, and m_DataSourceEnabled
            // stays false.
            if (rc != TwainReturnCode.Success)
            {
                TwainStatus status = this.GetDSStatus();
                string message = string.Format("{0} failed", twainMessage);
                throw new ScanException(message, rc.ToString(), status.ConditionCode.ToString(), ScanErrorType.DSOperationError);
            }

            m_DataSourceEnabled = true;
        }

        /// <summary>
        /// Disable data source.
        /// </summary>
        private void DisableDataSource()
        {
            // This method throws instead of returning early, so callers check m_DataSourceEnabled
            // first or wrap the call in try, as Close and PreFilterMessage do.
            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("Data source has not been opened.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("Data source manager has not been opened.");
            }

            if (!m_DataSourceEnabled)
            {
                throw new InvalidOperationException("Data source has not been enabled.");
            }

            TwainUserInterface twainUserInterface = new TwainUserInterface();
            twainUserInterface.ParentHand = m_BaseWindowHandle;
            twainUserInterface.ShowUI = -1;
            twainUserInterface.ModalUI = 0;
            TwainReturnCode rc = Twain32Api.DSUserInterface(m_ApplicationIdentity, m_DataSourceIdentity,
                TwainDataGroup.Control, TwainDataArgumentType.UserInterface, TwainMessage.DisableDS, twainUserInterface);
            // On failure this throws and m_DataSourceEnabled stays true.
            if (rc != TwainReturnCode.Success)
            {
                TwainStatus status = this.GetDSStatus();
                string message = "MSG_DISABLEDS failed";
                throw new ScanException(message, rc.ToString(), status.ConditionCode.ToString(), ScanErrorType.DSOperationError);
            }

            m_DataSourceEnabled = false;
        }

        /// <summary>
        /// Handle file transferring.
        /// </summary>
        /// <returns></returns>
        private bool HandleFileTransfer()
        {
            // Transfers one file per pending image until the source reports none left, or a
            // transfer fails or is cancelled. Each pass creates a temporary file, sends its name
            // and format through DAT_SETUPFILEXFER, fetches the image through DAT_IMAGEFILEXFER
            // and ends with MSG_ENDXFER. It returns true only when the loop ended with no failure
            // or cancel, after adjusting the pixel format and raising TransferComplete.
            LoggerManager.Default.WriteLog("HandleFileTransfer->>1", LoggingLevel.Warn, LogCategory.Trace, this);
            // create the temporary folder.
            if (!Directory.Exists(m_TransferPath))
            {
                // If the folder cannot be created, this throws; PreFilterMessage catches it and
                // reports a FileTransferError.
                Directory.CreateDirectory(m_TransferPath);
            }
            // Scanning temporary file manager
            ScanTemporaryFileManager tempManager = new ScanTemporaryFileManager(m_TransferPath);
            bool morePendingImageFiles;
            bool cancelled = false;
            bool failed = false;
            do
            {
                LoggerManager.Default.WriteLog("HandleFileTransfer->>2", LoggingLevel.Warn, LogCategory.Trace, this);
                // get temporary path from the tempManager instance.
                string imageFileName = tempManager.GetNewTemporaryFileName();
                // Creates an empty file at the path and closes it at once, so the file exists
                // before the source writes into it and can be deleted on cancel or failure.
                FileStream fileStream = File.Create(imageFileName);
                fileStream.Close();
                // Setup transfer file name endianess and file format
                TwainSetupFileXfer setupFileTransfer = new TwainSetupFileXfer();
                setupFileTransfer.Format = 1;
                unsafe
                {
                    // Convert the filename string to bytes that will be sent.
                    byte[] arrayfilename = ASCIIEncoding.Default.GetBytes(imageFileName.ToCharArray());
                    // The native filename buffer holds 256 bytes. A path whose bytes and terminator
                    // do not fit throws before the copy, and the caller reports the transfer as failed.
                    if (arrayfilename.Length >= 256)
                    {
                        throw new PathTooLongException(imageFileName);
                    }
                    // Copies the path bytes into the fixed buffer inside the structure. The length
                    // check above leaves room for the terminator: a 255-byte path fills bytes 0 to
                    // 254, and the zero goes into byte 255.
                    Marshal.Copy(arrayfilename, 0, new IntPtr(setupFileTransfer.FileName), arrayfilename.Length);
                    // Set the file format.
                    setupFileTransfer.Format = 0x8002;
                    // Set the last byte in the structure to zero, because the filename must be terminated by zero (0).
                    setupFileTransfer.FileName[arrayfilename.Length] = 0x00;
                }
                // The result only decides which event is raised. The Get below is tried whether
                // the setup succeeded or not.
                TwainReturnCode returnCode = Twain32Api.DSSetupFileTransfer(this.m_ApplicationIdentity, m_DataSourceIdentity, TwainDataGroup.Control, TwainDataArgumentType.SetupFileXfer, TwainMessage.Set, ref setupFileTransfer);
                LoggerManager.Default.WriteLog("Return code-->>" + returnCode, LoggingLevel.Warn, LogCategory.Trace, this);
                // Codes other than Success and Failure raise an Error event; Failure raises a
                // Failure event with the condition code. Neither stops the transfer attempt.
                if ((returnCode != TwainReturnCode.Success) && (returnCode != TwainReturnCode.Failure))
                {
                    this.GetDSStatus();
                    string message = "SetupFileXfer failed";
                    LoggerManager.Default.WriteLog(message, LoggingLevel.Error, LogCategory.Scanning, this);
                    this.FireScanEvent(ScanEventType.Error, message, ScanErrorType.FileTransferError);
                }
                else if (returnCode == TwainReturnCode.Failure)
                {
                    TwainStatus twainStatus = this.GetDSStatus();
                    string message = string.Format("TSetupFileXfer failed with result {0} and condition code {1}.", TwainReturnCode.Failure, twainStatus.ConditionCode);
                    LoggerManager.Default.WriteLog(message, LoggingLevel.Error, LogCategory.Scanning, this);
                    this.FireScanEvent(ScanEventType.Failure, message);
                }
                // Get the image
                IntPtr hBitmap = IntPtr.Zero;
                // The source writes the image into the file named in the setup. hBitmap is passed
                // by reference but not read afterwards.
                returnCode = Twain32Api.DSITransfer(m_ApplicationIdentity, m_DataSourceIdentity, TwainDataGroup.Image,
                     TwainDataArgumentType.ImageFileXfer, TwainMessage.Get, ref hBitmap);
                LoggerManager.Default.WriteLog("HandleFileTransfer->>3", LoggingLevel.Warn, LogCategory.Trace, this);
                // This structure is filled by the MSG_ENDXFER call after the switch, and its Count
                // decides whether the loop runs again.
                TwainPendingXfers twainPendingXfers = new TwainPendingXfers();
                // Results other than the four cases listed need no action: the file stays on disk,
                // is not added to Images, and the loop may continue.
                switch (returnCode)
                {
                    // Case like this file transfer is succeed.
                    case TwainReturnCode.XferDone:
                        // get image info for the current image file
                        ImageInformation imageInfo = this.GetImageInformation();
                        // append image information to the image file                        
                        NorderixHelper.AppendImageInformation(imageFileName, imageInfo);
                        // Image information is read and appended to the file before the
                        // MSG_ENDXFER call below, and only then is the path added to Images.
                        LoggerManager.Default.WriteLog("New Image added-->>" + imageFileName, LoggingLevel.Warn, LogCategory.Trace, this);
                        // add the current temporary image file into temporary file manager
                        this.m_Images.Add(imageFileName);
                        break;
                    // Transition was canceled
                    case TwainReturnCode.Cancel:
                        // Removes the empty or partly written file. A delete error is only logged,
                        // and cancelled ends the loop after MSG_ENDXFER.
                        try
                        {
                            if (File.Exists(imageFileName))
                            {
                                File.Delete(imageFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex.ToString(), LoggingLevel.Warn, LogCategory.Trace, this);
                        }
                        cancelled = true;
                        break;
                    // transfer is falil
                    case TwainReturnCode.Failure:
                        // Same cleanup as the cancel case, but failed is set, which takes
                        // precedence when events are raised after the loop.
                        try
                        {
                            if (File.Exists(imageFileName))
                            {
                                File.Delete(imageFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerManager.Write(ex.ToString(), LoggingLevel.Warn, LogCategory.Trace, this);
                        }
                        failed = true;
                        break;
                    // The empty file is kept but not listed, and the loop continues if the source
                    // still reports pending images.
                    case TwainReturnCode.CheckStatus:
                        // the source device is busy or in offline mode, do nothing
                        break;
                }
                LoggerManager.Default.WriteLog("HandleFileTransfer->>4", LoggingLevel.Warn, LogCategory.Trace, this);
                // Sent once per pass, even after a failure or cancel, so the source leaves the
                // transfer state. Its result is ignored.
                Twain32Api.DSPendingTransfer(this.m_ApplicationIdentity, m_DataSourceIdentity, 
                    TwainDataGroup.Control, TwainDataArgumentType.PendingXfers, TwainMessage.EndXfer, ref twainPendingXfers);
                // For example, Count 2 after the first image runs the loop again, while Count 0
                // stops it. Any nonzero count, including a negative one, continues the loop unless
                // the transfer failed or was cancelled.
                morePendingImageFiles =
                    (twainPendingXfers.Count != 0 && !failed && !cancelled) ? true : false;
            } while (morePendingImageFiles);
            // fire failed events
            if (failed)
            {
                // Files already transferred stay in m_Images but are not pixel-adjusted. The false
                // return means PreFilterMessage raises no ScanComplete.
                LoggerManager.Default.WriteLog("HandleFileTransfer->>5", LoggingLevel.Warn, LogCategory.Trace, this);
                TwainStatus status = this.GetDSStatus();
                string message = string.Format("Transfer image data failed with result {0} and condition code {1}.", TwainReturnCode.Failure, status.ConditionCode);
                this.FireScanEvent(ScanEventType.Failure, message, 0);
                return false;
            }
            else if (cancelled)
            {
                LoggerManager.Default.WriteLog("HandleFileTransfer->>6", LoggingLevel.Warn, LogCategory.Trace, this);
                // The explicit int picks the progress overload, so the Cancel event carries a
                // progress of 0.
                this.FireScanEvent(ScanEventType.Cancel, string.Empty, (int)0);
                return false;
            }
            else
            {
                // Runs only after a loop with no failure or cancel, over every file in m_Images.
                AdjustImagePixelFormat();
                LoggerManager.Default.WriteLog("HandleFileTransfer->>7", LoggingLevel.Warn, LogCategory.Trace, this);
                // TransferComplete is raised here; ScanComplete follows in PreFilterMessage after
                // the source is disabled.
                this.FireScanEvent(ScanEventType.TransferComplete, string.Empty);
                return true;
            }
        }

        /// <summary>
        /// Translate windows message into TwainCommand.
        /// </summary>
        /// <param name="message">Windows message.</param>
        /// <returns>Twain command.</returns>
        private TwainCommand ParseTwainMessage(Message message)
        {
            // data source manager has not been opened or data source has not been opened, skip one time.
            if (!m_DataSourceOpened || !m_DataSourceManagerOpened)
            {
                // Not tells PreFilterMessage to return false, so Windows Forms dispatches the
                // message as usual.
                return TwainCommand.Not;
            }

            // there is no activated data source, skip this message
            if (m_DataSourceIdentity.Id == IntPtr.Zero)
            {
                // The Id is zero when the source never received one from the manager; such a
                // source is never asked to process events.
                return TwainCommand.Not;
            }

            try
            {
                // GetMessagePos packs the cursor x in the low word and y in the high word. The
                // short casts keep the sign, for example 0x00C80064 gives x 100 and y 200.
                int pos = Win32Api.GetMessagePos();
                WindowsMessage winMessage = new WindowsMessage ();
                winMessage.hwnd = message.HWnd;
                winMessage.message = message.Msg;
                winMessage.wParam = message.WParam;
                winMessage.lParam = message.LParam;
                winMessage.time = Win32Api.GetMessageTime();
                winMessage.x = (short)pos;
                winMessage.y = (short)(pos >> 16);

                TwainEvent twainEvent = new TwainEvent();
                // The message is copied to native memory because the event structure holds a
                // pointer to a native message. The memory is freed right after DSEvent returns.
                twainEvent.EventPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WindowsMessage)));
                Marshal.StructureToPtr(winMessage, twainEvent.EventPtr, false);
                // Cleared so that a zero after the call means the source posted no TWAIN message.
                twainEvent.Message = 0;
                TwainReturnCode rc = Twain32Api.DSEvent(m_ApplicationIdentity, m_DataSourceIdentity,
                    TwainDataGroup.Control, TwainDataArgumentType.Event, TwainMessage.ProcessEvent, ref twainEvent);
                Marshal.FreeHGlobal(twainEvent.EventPtr);

                // NotDSEvent means the message belongs to the application. A source event with
                // none of the four known message codes falls through to Null.
                if (rc == TwainReturnCode.NotDSEvent)
                {
                    return TwainCommand.Not;
                }
                else
                {
                    // parse twain message
                    if (twainEvent.Message == 0x0101) // MSG_XFERREADY
                    {
                        return TwainCommand.TransferReady;
                    }
                    else if (twainEvent.Message == 0x0102) // MSG_CLOSEDSREQ
                    {
                        return TwainCommand.CloseRequest;
                    }
                    else if (twainEvent.Message == 0x0103) // MSG_CLOSEDSOK
                    {
                        return TwainCommand.CloseOk;
                    }
                    else if (twainEvent.Message == 0x0104) // MSG_DEVICEEVENT
                    {
                        return TwainCommand.DeviceEvent;
                    }
                }
            }
            catch (Exception ex)
            {
                // catch up possible marshal exception.
                this.FireScanEvent(ScanEventType.Error, ex.Message, ScanErrorType.FileTransferError);
                LoggerManager.Write(ex, LoggingLevel.Warn, this);
            }

            // Null is returned both when the source used the message without posting one of the
            // four codes and after a caught exception. PreFilterMessage then returns true, which
            // removes the window message from normal dispatch.
            return TwainCommand.Null;
        }

        /// <summary>
        /// Get data source manager status.
        /// </summary>
        /// <returns></returns>
        private TwainStatus GetDSMStatus()
        {
            // Throws while the manager is not open. OpenDataSourceManager calls ReadDSMStatus
            // directly for that reason.
            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("The data source manager has not been opened.");
            }

            return ReadDSMStatus();
        }

        private TwainStatus ReadDSMStatus()
        {
            // The status is returned even if the call fails or throws; its condition code then
            // keeps its initial value.
            TwainStatus status = new TwainStatus();
            try
            {
                Twain32Api.DSMStatus(m_ApplicationIdentity, IntPtr.Zero, TwainDataGroup.Control,
                    TwainDataArgumentType.Status, TwainMessage.Get, status);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Failed in getting status of data source manager", LoggingLevel.Warn, this);
            }
            return status;
        }

        /// <summary>
        /// Get data source status.
        /// </summary>
        /// <returns></returns>
        private TwainStatus GetDSStatus()
        {
            // Both flags must be set, because the status request goes to the open source through
            // the manager.
            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("The data source manager has not been opened.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("The data source has not been opened.");
            }

            TwainStatus status = new TwainStatus();
            try
            {
                Twain32Api.DSStatus(m_ApplicationIdentity, m_DataSourceIdentity, TwainDataGroup.Control,
                    TwainDataArgumentType.Status, TwainMessage.Get, status);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, "Failed in getting status of data source", LoggingLevel.Warn, this);
            }
            return status;
        }

        /// <summary>
        /// Enum all TWAIN data sources.
        /// </summary>
        /// <returns></returns>
        private List<TwainIdentity> GetDataSourceIdentities()
        {
            // Calls MSG_GETFIRST, then MSG_GETNEXT, until a result other than Success. A new
            // identity is made for each call, so each list entry is a separate object; no sources
            // gives an empty list.
            List<TwainIdentity> sources = new List<TwainIdentity>();
            TwainIdentity twainIdentity = new TwainIdentity();
            TwainReturnCode rc = Twain32Api.DSMIdentity(m_ApplicationIdentity, IntPtr.Zero,
                TwainDataGroup.Control, TwainDataArgumentType.Identity, TwainMessage.GetFirst, twainIdentity);
            while (rc == TwainReturnCode.Success)
            {
                sources.Add(twainIdentity);
                twainIdentity = new TwainIdentity();
                rc = Twain32Api.DSMIdentity(m_ApplicationIdentity, IntPtr.Zero, 
                    TwainDataGroup.Control, TwainDataArgumentType.Identity, TwainMessage.GetNext, twainIdentity);

            }
            return sources;
        }

        /// <summary>
        /// Get Scanner model information from data source indentity.
        /// </summary>
        /// <returns></returns>
        private void GetScannerInfo()
        {
            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("Data source has not been opened.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("Data source manager has not been opened.");
            }
            // Scan source name
            m_ScannerInfo = new ScannerInfo();
            m_ScannerInfo.Name = m_DataSourceIdentity.ProductName;
            // Built from the source's protocol numbers, for example major 1 and minor 9 give
            // version 1.9.
            m_ScannerInfo.Version = new Version(m_DataSourceIdentity.ProtocolMajor, m_DataSourceIdentity.ProtocolMinor);
            // retrieve device properties
            object value = this.GetCapability(TwainCapabilityType.AUTOFEED);
            if (value != null)
            {
                // GetCapability throws on a failed request, so this null check only covers a
                // request that succeeded but converted to null.
                m_ScannerInfo.AutoFeedSupported = (bool)value;
            }
            // the physical page width
            object width = this.GetCapability(TwainCapabilityType.IPHYSICALWIDTH);
            // the physical page height
            object height = this.GetCapability(TwainCapabilityType.IPHYSICALHEIGHT);
            if (width != null && height != null)
            {
                // Both physical sizes must be present. They are read before SetDefaultScanSettings
                // sets the unit capability, so they are in whatever unit the source uses when it
                // opens.
                m_ScannerInfo.PlatenSize = new SizeF((float)width, (float)height);
            }
            else
            {
                m_ScannerInfo.PlatenSize = new SizeF();
            }
            // supported resolution
            object horizontalResolutions = this.GetCapability(TwainCapabilityType.IXRESOLUTION);
            object verticalResolutions = this.GetCapability(TwainCapabilityType.IYRESOLUTION);
            if (horizontalResolutions != null && verticalResolutions != null)
            {
                // Both capabilities are cast to enumerations and paired by index, with the count
                // taken from the horizontal list. For example, X {75,150,300} and Y {75,150,300}
                // give (75,75), (150,150) and (300,300).
                object[] horizontalValues = ((TwainEnumeration)horizontalResolutions).ItemList;
                object[] verticalValues = ((TwainEnumeration)verticalResolutions).ItemList;
                int resolutionsCount = horizontalValues.Length;
                m_ScannerInfo.SupportedResolutions = new SizeF[resolutionsCount];
                for (int i = 0; i < resolutionsCount; ++i)
                {
                    m_ScannerInfo.SupportedResolutions[i] = new SizeF((float)(horizontalValues[i]), (float)(verticalValues[i]));
                }
            }
        }

        /// <summary>
        /// Set default scan settings.
        /// </summary>
        private void SetDefaultScanSettings()
        {
            // Needs ScannerInfo, so GetScannerInfo must have run first, as it does in
            // OpenDataSource.
            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("Data source has not been opened.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("Data source manager has not been opened.");
            }

            if (m_ScannerInfo == null)
            {
                throw new InvalidOperationException("Scanner info has not been retrieved.");
            }
            // use inches as measurement unit to match TS66's measurement
            this.SetCapability(TwainCapabilityType.IUnits, TwainContainerType.OneValue, (ushort)0);
            // set default pixel type to TWPT_RGB.
            this.SetCapability(TwainCapabilityType.IPixelType, TwainContainerType.OneValue, (ushort)2);
        }

        /// <summary>
        /// Get capability from current datasource
        /// </summary>
        /// <param name="capabilityType"></param>
        /// <returns></returns>
        private object GetCapability(TwainCapabilityType capabilityType)
        {
            // Sends MSG_GET on DAT_CAPABILITY. Any result other than Success throws ScanException.
            // On success the container behind the returned handle is converted to a managed
            // object, such as a TwainEnumeration for enumerations, which is what the callers'
            // casts expect.
            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("Data source has not been opened.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("Data source manager has not been opened.");
            }

            TwainCapability twainCapability = new TwainCapability(capabilityType);
            TwainReturnCode rc = Twain32Api.DSCapability(m_ApplicationIdentity,
               m_DataSourceIdentity, TwainDataGroup.Control, TwainDataArgumentType.Capability,
               TwainMessage.Get, twainCapability);
            if ((rc != TwainReturnCode.Success) && (rc != TwainReturnCode.Failure))
            {
                TwainStatus status = this.GetDSStatus();
                string message = string.Format("Get capability [{0}] failed", capabilityType);
                throw new ScanException(message, rc.ToString(), status.ConditionCode.ToString(), ScanErrorType.CapabilityError);
            }
            if (rc == TwainReturnCode.Failure)
            {
                TwainStatus twainStatus = this.GetDSStatus();
                string message = string.Format("TSetupFileXfer failed with result {0} and condition code {1}.",
                    TwainReturnCode.Failure, twainStatus.ConditionCode);
                throw new ScanException(message, rc.ToString(), twainStatus.ConditionCode.ToString(), ScanErrorType.CapabilityError);
            }
            object val = TwainDataContainerAnalyzer.GetDataObject((TwainContainerType)twainCapability.ContainerType,
                twainCapability.Handle);
            // The source allocates the container handle and the application frees it once the
            // value has been read, so only the converted object is kept.
            Win32Api.GlobalFree(twainCapability.Handle);
            
            return val;
        }

        /// <summary>
        /// Set capability of specified type with specified value.
        /// </summary>
        /// <param name="capabilityType"></param>
        /// <param name="dataObject"></param>
        private void SetCapability(TwainCapabilityType capabilityType, TwainContainerType containerType, object dataObject)
        {
            // The container is built from the managed value, sent with MSG_SET, and disposed right
            // after the call whatever the result; the errors are thrown after that.
            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("Data source has not been opened.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("Data source manager has not been opened.");
            }
            ITwainDataContainer dataContainer = TwainDataContainerAnalyzer.GetDataContainer(containerType, dataObject);
            TwainCapability twainCapability = new TwainCapability(capabilityType, dataContainer);

            TwainReturnCode rc = Twain32Api.DSCapability(m_ApplicationIdentity,
                m_DataSourceIdentity, TwainDataGroup.Control, TwainDataArgumentType.Capability,
                TwainMessage.Set, twainCapability);
            dataContainer.Dispose();

            if ((rc != TwainReturnCode.Success) && (rc != TwainReturnCode.Failure))
            {
                TwainStatus status = this.GetDSStatus();
                string message = string.Format("Set capability [{0}] failed", capabilityType);
                throw new ScanException(message, rc.ToString(), status.ConditionCode.ToString(), ScanErrorType.CapabilityError);
            }
            if (rc == TwainReturnCode.Failure)
            {
                TwainStatus twainStatus = this.GetDSStatus();
                string message = string.Format("TSetupFileXfer failed with result {0} and condition code {1}.",
                    TwainReturnCode.Failure, twainStatus.ConditionCode);
                throw new ScanException(message, rc.ToString(), twainStatus.ConditionCode.ToString(), ScanErrorType.CapabilityError);
            }
        }

        /// <summary>
        /// Set scan settings to current data source.
        /// </summary>
        private void SetScanSettings()
        {
            // Each setting follows a get, change, set cycle: the capability is read fresh from the
            // source, its current index is changed, and it is sent back. The order is pixel type,
            // document type, halftone and noise filter for gray documents, background adjustment
            // for colour documents, horizontal and vertical resolution, paper source, then ADF
            // mode. Failures in the last two are swallowed.
            if (!m_DataSourceOpened)
            {
                throw new InvalidOperationException("Data source has not been opened.");
            }

            if (!m_DataSourceManagerOpened)
            {
                throw new InvalidOperationException("Data source manager has not been opened.");
            }

            // set default channel depth
            if(ScanSettings.ScanMode == ScanMode.Document && ScanSettings.ScanType == ScanType.Gray)
            {
                ScanSettings.ScanType = ScanType.Gray;
            }

            // pixel type/color settings
            TwainEnumeration pixelType = (TwainEnumeration)this.GetCapability(TwainCapabilityType.IPixelType);
            // Gray selects index 0; every other scan type, including black and white, selects
            // index 2. AdjustImagePixelFormat later converts the files of scan types other than
            // colour and gray.
            if (ScanSettings.ScanType == ScanType.Gray)
            {
                pixelType.SetCurrentIndex(0);
            }
            else
            {
                pixelType.SetCurrentIndex(2);
            }
            this.SetCapability(TwainCapabilityType.IPixelType, TwainContainerType.Enum, pixelType);

            // image mode settings
            TwainEnumeration docType = (TwainEnumeration)this.GetCapability(TwainCapabilityType.IDOCUMENTTYPE);
            // The ScanMode value is used directly as the index, so the enum order must match the
            // source's list order.
            docType.SetCurrentIndex((int)ScanSettings.ScanMode);
            this.SetCapability(TwainCapabilityType.IDOCUMENTTYPE, TwainContainerType.Enum, docType);

            if (ScanSettings.ScanMode == ScanMode.Document && ScanSettings.ScanType == ScanType.Gray)
            {
                TwainEnumeration twainGray = (TwainEnumeration)this.GetCapability(TwainCapabilityType.ICAP_HALFTONES);
                // PerfectPage selects halftone index 0, otherwise index 1. The noise filter is set
                // to index 3 only when PerfectPage is on.
                if (ScanSettings.PerfectPage)
                {
                    twainGray.CurrentIndex = 0;
                }
                else
                {
                    twainGray.CurrentIndex = 1;
                }
                this.SetCapability(TwainCapabilityType.ICAP_HALFTONES, TwainContainerType.Enum, twainGray);
                if (ScanSettings.PerfectPage)
                {
                    TwainEnumeration twainGrayFilter = (TwainEnumeration)this.GetCapability(TwainCapabilityType.ICAP_NOISFILTER);
                    twainGrayFilter.SetCurrentIndex(3);
                    this.SetCapability(TwainCapabilityType.ICAP_NOISFILTER, TwainContainerType.Enum, twainGrayFilter);
                }
            }


            // Background adjustment is changed only for colour document scans with PerfectPage.
            // Other combinations leave the source's current value.
            if (ScanSettings.ScanMode == ScanMode.Document && ScanSettings.ScanType == ScanType.Color
                && ScanSettings.PerfectPage)
            {
                TwainEnumeration bkReduction = (TwainEnumeration)this.GetCapability(TwainCapabilityType.ICAP_BACKGROUNDADJUSTMODE);
                bkReduction.SetCurrentIndex(1);
                this.SetCapability(TwainCapabilityType.ICAP_BACKGROUNDADJUSTMODE, TwainContainerType.Enum, bkReduction);
            }

            // horizontal resolution settings
            TwainEnumeration xResolution = (TwainEnumeration)this.GetCapability(TwainCapabilityType.IXRESOLUTION);
            // Presetting -1 means that an index still at -1 after SetCurrentIndex is read as an
            // unsupported resolution. For example, a request of 4800 is first capped to 2400 and
            // then looked up.
            xResolution.CurrentIndex = -1;
            xResolution.SetCurrentIndex(Math.Min(ScanSettings.Resolution, m_SupportedHighestResolution));
            if (xResolution.CurrentIndex == -1)
            {
                throw new ScanException(string.Format("The [{0}] dpi horizontal resolution is not supported.", ScanSettings.Resolution),
                    ScanErrorType.ResolutionUnsupport);
            }
            this.SetCapability(TwainCapabilityType.IXRESOLUTION, TwainContainerType.Enum, xResolution);
            // vertical resolution settings
            TwainEnumeration yResolution = (TwainEnumeration)this.GetCapability(TwainCapabilityType.IYRESOLUTION);
            // Same lookup as the horizontal resolution. Both axes get the same capped value, so
            // the scan has equal horizontal and vertical resolution.
            yResolution.CurrentIndex = -1;
            yResolution.SetCurrentIndex(Math.Min(ScanSettings.Resolution, m_SupportedHighestResolution));
            if (yResolution.CurrentIndex == -1)
            {
                throw new ScanException(string.Format("The [{0}] dpi vertical resolution is not supported.", ScanSettings.Resolution),
                    ScanErrorType.ResolutionUnsupport);
            }
            this.SetCapability(TwainCapabilityType.IYRESOLUTION, TwainContainerType.Enum, yResolution);

            //adf settings
            try
            {
                // The whole block sits in a try with an empty catch. A source without
                // CAP_PAPERSOURCE, or a failed set, is skipped silently, and the scan goes on with
                // the source's current paper source.
                ScanSource paper = ScanSettings.PaperSource;
                TwainEnumeration source = (TwainEnumeration)this.GetCapability(TwainCapabilityType.CAP_PAPERSOURCE);
                // Auto selects index 0, Platen index 2, and any other source index 1.
                if (ScanSettings.PaperSource == ScanSource.Auto)
                {
                    source.SetCurrentIndex(0);
                }
                else if(ScanSettings.PaperSource == ScanSource.Platen)
                {
                    source.SetCurrentIndex(2);
                }else
                {
                    source.SetCurrentIndex(1);
                }
                Logger.Log("ScanSettings paper source:"+paper.ToString());
                this.SetCapability(TwainCapabilityType.CAP_PAPERSOURCE, TwainContainerType.Enum, source);
            }
            catch (Exception) { }
            try
            {
                // ADF mode is set only for document scans, with index 0 or 1 depending on
                // AdfDuplex. Any exception is swallowed, like the paper source block.
                if (ScanSettings.ScanMode == ScanMode.Document)
                {
                    TwainEnumeration adfModex = (TwainEnumeration)this.GetCapability(TwainCapabilityType.ADFMODE);
                    if (!ScanSettings.AdfDuplex)
                    {
                        adfModex.SetCurrentIndex(0);// TWAIN 中 0 假 非正常双面  1 真 是正常双面
                    }
                    else
                    {
                        adfModex.SetCurrentIndex(1);
                    }
                    Logger.Log("adfMode:" + ScanSettings.AdfDuplex.ToString());
                    Logger.Log("adfMode:" + adfModex.ToString());
                    this.SetCapability(TwainCapabilityType.ADFMODE, TwainContainerType.Enum, adfModex);

                }
            }
            catch (Exception) { }          
        }

        /// <summary>
        /// Remove frames.
        /// </summary>
        private void DeleteFrames()
        {
            // Sends MSG_DELETEWINDOW with window id 0xffff. DoScan calls it before cropping mode
            // is set, and SetFrames calls it again before adding frames.
            TwainWindow twainWindow = new TwainWindow();
            twainWindow.WindowCamera = 0xffff;
            TwainReturnCode rc = Twain32Api.DSWindow(m_ApplicationIdentity, m_DataSourceIdentity,
                TwainDataGroup.Control, TwainDataArgumentType.Window, TwainMessage.DELETEWINDOW, ref twainWindow);
            // Any result other than Success throws, with Failure carrying its condition code. An
            // error here stops DoScan before the source is enabled.
            if ((rc != TwainReturnCode.Success) && (rc != TwainReturnCode.Failure))
            {
                TwainStatus status = this.GetDSStatus();
                string message = "DeleteFrames failed";
                throw new ScanException(message, rc.ToString(), status.ConditionCode.ToString(), ScanErrorType.DeleteFramesError);
            }
            else if (rc == TwainReturnCode.Failure)
            {
                TwainStatus twainStatus = this.GetDSStatus();
                string message = string.Format("TSetupFileXfer failed with result {0} and condition code {1}.",
                    TwainReturnCode.Failure, twainStatus.ConditionCode);
                throw new ScanException(message, rc.ToString(), twainStatus.ConditionCode.ToString(), ScanErrorType.DeleteFramesError);
            }
        }

        /// <summary>
        /// Set cropping mode.
        /// </summary>
        private void SetCroppingMode(bool preview)
        {
            // Index 5 is chosen only when multiple-picture detection is requested and no custom
            // frames are set. Otherwise supported sizes are reset and index 1 is used. For
            // example, DetectMultiplePictures with two frames takes the second path. The preview
            // flag passed in does not affect the choice.
            TwainEnumeration cropMode = (TwainEnumeration)this.GetCapability(TwainCapabilityType.ICROPPINGMODE);
            if (ScanSettings.DetectMultiplePictures && Frames.Count == 0)
            {
                cropMode.SetCurrentIndex(5);
            }
            else
            {
                //when using custom frames, should reset supported size to zero since by default 
                //we are scanning 4x6 size paper in docuement mode but our standard platen size 
                //is 8.5x11.7
                this.SetCapability(TwainCapabilityType.ISUPPORTEDSIZES,
                    TwainContainerType.OneValue, (ushort)0);
                cropMode.SetCurrentIndex(1);
            }
            this.SetCapability(TwainCapabilityType.ICROPPINGMODE, TwainContainerType.Enum, cropMode);
        }

        /// <summary>
        /// Set custom scan areas.
        /// </summary>
        private void SetFrames()
        {
            // The count check comes before the empty check. For example, 12 frames throw, while 0
            // frames return without a second DeleteFrames.
            if (Frames.Count > m_MaxFramesCount)
            {
                throw new ScanException(string.Format("A maximum of {0} frames are allowed.", m_MaxFramesCount),
                    ScanErrorType.MaxFramesUnsupport);
            }
            if (m_Frames.Count == 0)
            {
                return;
            }
            // clear previous frames.
            this.DeleteFrames();          
            // for the current implementation of TWAIN sources. The identifier WinVersion indicates the current frame that is being checked.  
            // After the CAP_SETIMAGELAYOUT capability has been negotiated, the MSG_ADDWINDOW DAT_WINDOW message is to be used to add a new 
            // window to the frame list.
            for (int i = 0; i < Frames.Count; ++i)
            {
                // Each frame goes from position and size to edges, for example Left 1, Top 2,
                // Width 4, Height 6 give Right 5 and Bottom 8. An angle of 1.5 becomes 15000.
                Frame frame = m_Frames[i];                
                TwainFrame twainFrame = new TwainFrame();
                twainFrame.Left = (float)frame.Left;
                twainFrame.Top = (float)frame.Top;
                twainFrame.Right = (float)(frame.Left + frame.Width);
                twainFrame.Bottom = (float)(frame.Top + frame.Height);
                twainFrame.Angle = (int)(frame.RotateAngle * 10000);
                // Each frame is sent as a single-value IFRAMESANGLE capability.
                this.SetCapability(TwainCapabilityType.IFRAMESANGLE, TwainContainerType.OneValue, twainFrame);
                // HACK:: this is not the redundant code, you should not delete this code.
                if (i < Frames.Count - 1)
                {

                    // A window is added after every frame except the last, with the frame index as
                    // its id. With three frames, windows are added after frames 0 and 1 only. The
                    // result of the call is ignored.
                    TwainWindow twainWindow = new TwainWindow();
                    twainWindow.WindowCamera = (ushort)i;
                    Twain32Api.DSWindow(m_ApplicationIdentity, m_DataSourceIdentity,
                        TwainDataGroup.Control, TwainDataArgumentType.Window, TwainMessage.ADDWINDOW, ref twainWindow);
                }
            }
        }
      
        /// <summary>
        /// Get image information.
        /// </summary>
        /// <returns></returns>
        private ImageInformation GetImageInformation()
        {
            // Failed DAT_IMAGEINFO requests only raise events. The returned information is still
            // built from whatever the structure holds.
            TwainImageInfo imageInfo = new TwainImageInfo();
            TwainReturnCode rc = Twain32Api.DSImageInfo(m_ApplicationIdentity, m_DataSourceIdentity,
                TwainDataGroup.Image, TwainDataArgumentType.ImageInfo, TwainMessage.Get, ref imageInfo);
            if ((rc != TwainReturnCode.Success) && (rc != TwainReturnCode.Failure))
            {
                TwainStatus status = this.GetDSStatus();
                string message = "GetImageInfo failed";
                this.FireScanEvent(ScanEventType.Error, message, ScanErrorType.GetImageInfoError);
            }
            else if (rc == TwainReturnCode.Failure)
            {
                TwainStatus twainStatus = this.GetDSStatus();
                string message = string.Format("TSetupFileXfer failed with result {0} and condition code {1}.",
                    TwainReturnCode.Failure, twainStatus.ConditionCode);
                this.FireScanEvent(ScanEventType.Failure, message);
            }
            ImageInformation imageInformation = new ImageInformation();
            imageInformation.Width = imageInfo.ImageWidth;
            imageInformation.Height = imageInfo.ImageLength;
            // Bytes per row rounded up, for example width 2550 at 24 bits gives 7650, and width
            // 2551 at 1 bit gives 318.875, rounded to 319.
            imageInformation.Stride = (int)Math.Ceiling(imageInfo.ImageWidth * imageInfo.BitsPerPixel / 8.0);
            imageInformation.XResolution = imageInfo.XResolution.ToFloat();
            imageInformation.YResolution = imageInfo.YResolution.ToFloat();
            imageInformation.SamplesPerPixel = imageInfo.SamplesPerPixel;
            unsafe
            {
                // Only the first sample's bit depth is recorded.
                imageInformation.BitsPerSample = imageInfo.BitsPerSample[0];
            }
            // Extended information is read for the same image, during the same transfer, before
            // MSG_ENDXFER.
            imageInformation.ExtendedImageInformation = this.GetExtendedImageInformation();
            // #Set frames for ImageInformation
            if (ScanSettings.DetectMultiplePictures)
            {
                // Frames accumulate across transfers and are never cleared here. DoScan starts a
                // new list for each scan after the frames have been sent.
                m_Frames.AddRange(imageInformation.ExtendedImageInformationData.Frames);
            }
            else
            {
                // One frame covering the whole image, with pixels divided by resolution. For
                // example, 2550 by 3300 pixels at 300 dpi gives 8.5 by 11.
                Frame frame = new Frame(0, 0,
                    imageInformation.Width / imageInformation.XResolution,
                   imageInformation.Height / imageInformation.YResolution, 0); m_Frames.Add(frame);
            }

            return imageInformation;
        }

        /// <summary>
        /// Get extended image information indicate more detail information about scanned images.
        /// </summary>
        /// <returns>byte array contains extended embbed information.</returns>
        private byte[] GetExtendedImageInformation()
        {
            // Asks for a single information item, the id set below, and reads its text from the
            // item pointer the source fills in.
            TwainExtendedImageInfo extImageInfo = new TwainExtendedImageInfo();
            extImageInfo.NumInfos = 1;
            extImageInfo.Info.InfoID = 0x80BA; // TWINFOID_TWAIN_BASE_EX | TWEI_PATCH_FLAVOR
            TwainReturnCode rc = Twain32Api.DSExtendedImageInfo(m_ApplicationIdentity, m_DataSourceIdentity,
                TwainDataGroup.Image, TwainDataArgumentType.ExtImageInfo, TwainMessage.Get, ref extImageInfo);
            if ((rc != TwainReturnCode.Success) && (rc != TwainReturnCode.Failure))
            {
                TwainStatus status = this.GetDSStatus();
                string message = "GetExtenedImageInfo failed";
                this.FireScanEvent(ScanEventType.Error, message, ScanErrorType.GetImageInfoError);
            }
            else if (rc == TwainReturnCode.Failure)
            {
                TwainStatus twainStatus = this.GetDSStatus();
                string message = string.Format("TSetupFileXfer failed with result {0} and condition code {1}.",
                    TwainReturnCode.Failure, twainStatus.ConditionCode);
                this.FireScanEvent(ScanEventType.Failure, message);
            }

            // The buffer is one byte shorter than the reported item count, so the trailing
            // terminator is left out; a reported count of zero yields no extended information.
            if (extImageInfo.Info.NumItems <= 0)
            {
                return new byte[0];
            }
            // For example, a reported count of 101 gives a 100-byte buffer.
            byte[] extensionBuffer = new byte[extImageInfo.Info.NumItems - 1];

            IntPtr ptr = new IntPtr(extImageInfo.Info.Item);
            // copy memory from handle to managed memory block, include NULL tail.
            Marshal.Copy(ptr, extensionBuffer, 0, extensionBuffer.Length);
            // The text is decoded as ASCII and cut right after the end mark. If the mark starts at
            // index 80, 98 bytes are copied again straight from native memory.
            string extensionInfo = System.Text.Encoding.ASCII.GetString(extensionBuffer, 0, extImageInfo.Info.NumItems - 1);
            int correctedLength = extensionInfo.IndexOf(m_ExtImageInfoEndMark) + m_ExtImageInfoEndMark.Length;
            byte[] correctedExtensionBuffer = new byte[correctedLength];
            Marshal.Copy(ptr, correctedExtensionBuffer, 0, correctedLength);
            return correctedExtensionBuffer;
        }

        /// <summary>
        /// Convert image real pixel foramt and do bit reverse when scan to black and white images
        /// since twain source always transport images in 4 bits(gray) or 1 bit(black-white) format.
        /// </summary>
        private void AdjustImagePixelFormat()
        {
            // no need to convert images when scan to color or gray
            if (ScanSettings.ScanType == ScanType.Color || ScanSettings.ScanType == ScanType.Gray)
            {
                return;
            }

            // Runs only for scan types other than colour and gray. Each file is opened and
            // converted as a whole, with a piecewise conversion used when the whole-image
            // conversion returns false. An exception for one file is logged, and the next file is
            // still processed.
            foreach (string file in m_Images)
            {
                try
                {
                    // The using block disposes the image file once conversion has finished.
                    using (NorderixImageFile imageFile = new NorderixImageFile(file))
                    {
                        ImageInformation imageInformation = imageFile.ImageInformation;
                        // do pixel format conversion for the first which is associated with real image.
                        MemoryMap memoryMap = imageFile.MemoryMap;
                        bool isConvertNorderixImageSuccess= NorderixHelper.ConvertNorderixImage(imageInformation, memoryMap, ScanSettings);
                        if(!isConvertNorderixImageSuccess)
                        {
                            NorderixHelper.ConvertNorderixImageInPiece(imageInformation, memoryMap, ScanSettings);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, LoggingLevel.Warn, this);
                }
            }
        }
        #region FireEvent

        // Fire scan event.
        private void FireScanEvent(ScanEventType scanEventType, string message)
        {
            // The literal 0 binds to the int progress overload, because an exact int match beats
            // the implicit conversion of zero to an enum.
            this.FireScanEvent(scanEventType, message, 0);
        }

        // Fire scan event with error information.
        private void FireScanEvent(ScanEventType scanEventType, string message, ScanErrorType errorType)
        {
            // Handlers run synchronously inside the caller, so an exception thrown by a handler
            // moves into the calling method, for example into HandleFileTransfer, where
            // PreFilterMessage catches it.
            if (m_ScanEvent != null)
            {
                ScanEventArgs scanEventArgs = new ScanEventArgs(scanEventType, message, errorType);
                m_ScanEvent(this, scanEventArgs);
            }
        }

        // Fire scan event with progress.
        private void FireScanEvent(ScanEventType scanEventType, string message, int progress)
        {
            if (m_ScanEvent != null)
            {
                ScanEventArgs scanEventArgs = new ScanEventArgs(scanEventType, message, progress);
                m_ScanEvent(this, scanEventArgs);
            }
        }
        #endregion

        #region IMessageFilter Members

        /// <summary>
        /// Filters the message. The implementaion of this interface will filter twain message and do appropriated action.
        /// </summary>
        /// <param name="message">The message to be filtered.</param>
        /// <returns>Returns true if the message filtered, otherwise return false.</returns>
        public bool PreFilterMessage(ref Message message)
        {
            // parserd twain message
            TwainCommand command = this.ParseTwainMessage(message);
            // Only Not returns false. Every other command, Null included, returns true and
            // consumes the message.
            if (command == TwainCommand.Not)
            { 
                return false;
            }
            switch (command)
            {
                // Runs the transfer, tries to disable the source in every case, clears the
                // scanning flag, and raises ScanComplete only on success. The source stays open
                // for the next scan.
                case TwainCommand.TransferReady:
                    LoggerManager.Default.WriteLog("Transfer Ready :" + message.ToString(), LoggingLevel.Warn, LogCategory.Trace, this);
                    bool result;
                    try
                    {
                        // Exceptions from the transfer become an Error event and a false result,
                        // so the cleanup below still runs.
                        result = this.HandleFileTransfer();
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, "HandleFileTransfer failed.", LoggingLevel.Warn, this);
                        this.FireScanEvent(ScanEventType.Error, "HandleFileTransfer failed.", ScanErrorType.FileTransferError);
                        result = false;
                    }

                    // do stuff for cleanup
                    try
                    {
                        if (m_DataSourceEnabled)
                        {
                            this.DisableDataSource();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, LoggingLevel.Warn, this);
                    }

                    // Cleared even after a failed or cancelled transfer, so Scan can be called
                    // again without Initialize.
                    m_Scanning = false;
                    if (result)
                    {
                        LoggerManager.Default.WriteLog("Scan completed", LoggingLevel.Warn, LogCategory.Trace, this);
                        this.FireScanEvent(ScanEventType.ScanComplete, string.Empty);
                    }
                    break;
                // A close request from the source disables it and then runs Close, which releases
                // both the source and the manager, so Initialize is needed before the next scan.
                case TwainCommand.CloseRequest:
                case TwainCommand.CloseOk:
                    // do some stuff for disable datasourece
                    try
                    {
                        if (m_DataSourceEnabled)
                        {
                            this.DisableDataSource();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        this.Close();
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.Write(ex, LoggingLevel.Warn, this);
                    }
                    // For example, when the user closes the source's own interface without
                    // scanning, Images is empty and a Cancel event is raised.
                    if (m_Images == null || m_Images.Count == 0)
                    {
                        FireScanEvent(ScanEventType.Cancel, string.Empty);
                    }
                    break;
                // Device events, and the Null command, are consumed without any action.
                case TwainCommand.DeviceEvent:
                    break;
                default:
                    break;
            }
            // Message filtered
            return true;
        }

        #endregion

        /// <summary>
        /// Implements IDisposable interface.
        /// </summary>
        public void Dispose()
        {
            // Closes the job and rethrows any error from Close, since m_Finalizing is false
            // outside the finalizer.
            this.Dispose(true);
        }

        /// <summary>
        /// The disposing argument is not read; whether errors are rethrown depends only on
        /// m_Finalizing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            try
            {
                this.Close();
            }
            catch (Exception)
            {
                if (!m_Finalizing)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets the flag so errors from Close are swallowed, and calls the TWAIN close functions
        /// from the finalizer thread.
        /// </summary>
        ~TwainScanJob()
        {
            m_Finalizing = true;
            Dispose(false);
            m_Finalizing = false;
        }
    }
}
