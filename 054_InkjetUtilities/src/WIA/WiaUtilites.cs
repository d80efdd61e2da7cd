/*
 * Tracks one kind of WIA camera device, chosen by a description string read from the registry
 * (with a built-in fallback), and lists, counts, thumbnails and copies out its image items. The
 * constructor first fills the list of matching device IDs from a scan of the current devices, then
 * registers WiaUtilEvent so that connect and disconnect events keep that list, the static
 * connection flag and the public events up to date. Item walks recurse from each top-level device
 * item and keep only non-folder image items in one of five formats. Results go into a shared list
 * that raises WiaItemFoundEvent per item, or out through a lazy iterator that polls the
 * lock-guarded cancel flag, or into plain counters. Transfers save a file only when its name
 * resolves directly inside the transfer folder; Instance() hands out one lazily created shared
 * object.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using Inkjet.Configuration;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.ExceptionHandling;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Utilities.WIA
{
    using WIA = global::WIA;

    public partial class WiaUtilites : IDisposable
    {
        /// <summary>
        /// Returned as-is by the static MemoryCardDelimiter property.
        /// </summary>
        private const string m_MemoryCardDelimiter = "#$FromMemoryCard$#";
        /// <summary>
        /// Fallback used by GetVelnetoAiODeviceDescription when the registry value is missing or
        /// empty; it is matched by exact, case-sensitive equality against each device's Description
        /// property.
        /// </summary>
        protected const string m_DefaultAiODeviceDescription        = "EasyShare AiO";
        /// <summary>
        /// Put in front of a found device ID by GetVelnetoAiOPTPDeviceID; an ID "X" becomes
        /// "wia-ptp:X", and an empty ID gets no prefix.
        /// </summary>
        protected const string m_DefaultWiaDeviceIdPrefix = "wia-ptp:";

        #region Fields

        /// <summary>
        /// Set by the first Dispose so that later calls skip unregistering the callback and
        /// releasing the COM manager a second time.
        /// </summary>
        protected bool m_Disposed = false;

        /// <summary>
        /// Device manager created in InitVelnetoWiaConnected and held until Dispose releases it;
        /// the static lookup helpers create and release a manager of their own for each call
        /// instead.
        /// </summary>
        protected WIA.DeviceManagerClass m_wiaManager = null;
        
        /// <summary>
        /// IDs of devices whose description matched, seeded at construction and then kept in step
        /// by WiaUtilEvent. Its Contains checks are what filter out duplicate connect events and
        /// disconnects for devices that were never tracked. No lock guards it.
        /// </summary>
        List<string> m_VelnetoWiaConnected    = new List<string>();
        /// <summary>
        /// Folder that transfers and saved thumbnails are written into;
        /// WiaDeviceTransferAll(string) sets it after Directory.Exists succeeds, and every later
        /// save uses the folder set last. It starts empty.
        /// </summary>
        string m_TransferFolder             = string.Empty;
        /// <summary>
        /// When true, WiaDeviceItemThumbnail also saves the thumbnail's image file into the
        /// transfer folder as "&lt;name&gt;_thumb.&lt;ext&gt;".
        /// </summary>
        bool m_TransferThumbnail            = false;
        bool m_SkipWiaItemThumbnails        = false;
        /// <summary>
        /// When true and an item has no Thumbnail Data vector, WiaDeviceItemThumbnail takes its
        /// result from GetImageFileThumbnail instead of returning null.
        /// </summary>
        bool m_CreateThumbnail              = false;
        /// <summary>
        /// Read by GetWiaItems. While it is true, matching items are counted but no WiaItem is
        /// built or added to the list, and no event is raised. GetConnectedDeviceItemsCountExact
        /// sets it around its walk and clears it afterwards.
        /// </summary>
        bool m_GetWiaItemCountOnly          = false;
        /// <summary>
        /// Running total shared by GetWiaDeviceItemsCount and its recursive helper; it is
        /// overwritten at the start of each count.
        /// </summary>
        int m_ItemCount                     = 0;
        /// <summary>
        /// Device chosen through the selection dialog in ConnectedDeviceItemsEnum, stored so that
        /// later calls can use it again.
        /// </summary>
        WIA.Device m_ConnectedWiaDevice     = null;
        /// <summary>
        /// Results of GetConnectedDeviceItemsList. It stays null until that method finds a device,
        /// and AddWiaItem appends to it without checking, so the list must exist before any walk
        /// that is not count-only.
        /// </summary>
        List<WiaItem> m_connectedItemsList  = null;
        /// <summary>
        /// Guards only m_IsCancelled through the IsCancelled property, so a cancel set on one
        /// thread is seen by an enumeration running on another.
        /// </summary>
        object m_ObjectLock                 = new object();
        
        /// <summary>
        /// Static, so every instance shares it: any instance's event callback updates it and
        /// IsDeviceConnected() reads it. It is true before any event arrives.
        /// </summary>
        public static bool m_IsDeviceConnected   = true;
        /// <summary>
        /// Backing field for IsCancelled. The enumerators poll it between items, and
        /// ConnectedDeviceItemsEnum resets it to false when it starts.
        /// </summary>
        public bool m_IsCancelled = false;

        #endregion Fields

        #region Events

        /// <summary>
        /// Shape of the raw WIA event callback; WiaUtilEvent compares eventID with
        /// DeviceConnectedEventId and DeviceDisconnectedEventId.
        /// </summary>
        public delegate void OnWiaEventHandler(string eventID, string deviceID, string itemID);
        public delegate void OnWiaConnectedEventHandler(string deviceID);
        public delegate void OnWiaDisconnectedEventHandler(string deviceID);
        /// <summary>
        /// count is the size of the list just after the item was added, so within one listing it
        /// runs 1, 2, 3 and so on.
        /// </summary>
        public delegate void OnWiaDeviceItemEventHandler(WiaItem wiaItem, int count);

        /// <summary>
        /// Private delegate behind WiaConnectedEvent; the explicit add/remove lets WiaUtilEvent
        /// test it for null and invoke it directly.
        /// </summary>
        OnWiaConnectedEventHandler m_WiaConnectedHandler    = null;
        [Description("Event gets fired when a VelnetoAio Wia device is connected.")]
        [Browsable(true)]
        public event WiaUtilites.OnWiaConnectedEventHandler WiaConnectedEvent 
        {
            add { m_WiaConnectedHandler += value; }
            remove { m_WiaConnectedHandler -= value; }
        }

        /// <summary>
        /// Private delegate behind WiaDisconnectedEvent; it is invoked only for IDs that were in
        /// m_VelnetoWiaConnected.
        /// </summary>
        OnWiaDisconnectedEventHandler m_WiaDisconnectedHandler = null;
        [Browsable(true)]
        [Description("Event gets fired when a VelnetoAio Wia device is disconnected.")]
        public event WiaUtilites.OnWiaDisconnectedEventHandler WiaDisconnectedEvent
        {
            add { m_WiaDisconnectedHandler += value; }
            remove { m_WiaDisconnectedHandler -= value; }
        }

        /// <summary>
        /// Private delegate behind WiaItemFoundEvent; AddWiaItem invokes it once per item added to
        /// the list.
        /// </summary>
        OnWiaDeviceItemEventHandler m_WiaItemFoundHandler = null;
        [Browsable(true)]
        [Description("Event gets fired when a WiaItem is found.")]
        public event WiaUtilites.OnWiaDeviceItemEventHandler WiaItemFoundEvent
        {
            
            add { m_WiaItemFoundHandler += value; }
            remove { m_WiaItemFoundHandler -= value; }
        }

        #endregion Events

        #region Construction And Destruction

        /// <summary>
        /// The list is seeded before events are registered, so a connect event for a device that is
        /// already present counts as a duplicate and raises nothing.
        /// </summary>
        public WiaUtilites()
        {
            InitVelnetoWiaConnected();
            RegisterWiaDeviceEvents(new OnWiaEventHandler(WiaUtilEvent));
        }

        // Implement IDisposable
        public void Dispose()
        {
            // SuppressFinalize is standard even though no finalizer is declared in this class.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unregisters the event callback and releases the shared device manager only once. The
        /// manager field and the disposed flag are set on every call.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.m_Disposed)
            {
                UnRegisterWiaDeviceEvents(new OnWiaEventHandler(WiaUtilEvent));

                if (m_wiaManager != null)
                {
                    // ReleaseComObject lowers the runtime-callable wrapper's reference count so
                    // the COM device manager is freed now rather than at some later garbage
                    // collection.
                    Marshal.ReleaseComObject(m_wiaManager);
                }
            }
            m_wiaManager = null;
            m_Disposed = true;
        }
        #endregion Construction And Destruction

        #region Properties

        public static string MemoryCardDelimiter
        {
            get { return m_MemoryCardDelimiter; }
        }

        public static string DefaultAiODeviceDescription
        {
            get { return m_DefaultAiODeviceDescription; }
        }

        /// <summary>
        /// Compared by exact string equality with the eventID that WIA passes to WiaUtilEvent, so
        /// case and braces must match.
        /// </summary>
        public string DeviceConnectedEventId
        {
            get { return "{A28BBADE-64B6-11D2-A231-00C04FA31809}"; }
        }

        public string DeviceDisconnectedEventId
        {
            get { return "{143E4E83-6497-11D2-A231-00C04FA31809}"; }
        }

        /// <summary>
        /// Only devices that matched the configured description are counted.
        /// </summary>
        public int DeviceConnectedCount
        {
            get
            {
                return m_VelnetoWiaConnected.Count;
            }
        }

        /// <summary>
        /// When true, CreateWiaItem leaves thumbnail null and skips the per-item thumbnail work
        /// during listings. CreateThumbnailImage(string) does not consult it.
        /// </summary>
        public bool SkipWiaItemThumbnails
        {
            set { m_SkipWiaItemThumbnails = value; }
            get { return m_SkipWiaItemThumbnails; }
        }

        /// <summary>
        /// Both accessors take m_ObjectLock, so reads and writes from different threads see each
        /// other's values.
        /// </summary>
        public bool IsCancelled
        {
            get 
            {
                lock (m_ObjectLock)
                {
                    return m_IsCancelled;
                }
            }
            
            set 
            {
                lock (m_ObjectLock)
                {
                    m_IsCancelled = value;
                }
            }
        }

        #endregion Properties

        #region WIA Utilities

        //------------------------------------------------------------
        // WIA Event Code Section
        //------------------------------------------------------------

        private void WiaUtilEvent(string eventID, string deviceID, string itemID)
        {
            // A connect event for a device whose ID and description don't match is ignored. Every
            // check rescans all WIA devices and reads the registry again, and the return keeps the
            // disconnect test from running.
            if (DeviceConnectedEventId == eventID)
            {
                if (IsVelnetoAiODeviceID(deviceID))
                {
                    // guard against duplicate connection messages
                    // need to keep track of connected Wia devices

                    if (!m_VelnetoWiaConnected.Contains(deviceID))
                    {
                        // Set before the handlers run, so a handler that calls IsDeviceConnected()
                        // sees true.
                        m_IsDeviceConnected = true; // just added - for operational state detection.

                        m_VelnetoWiaConnected.Add(deviceID);

                        // call delegate handler for Velneto device connected
                        if (m_WiaConnectedHandler != null)
                        {
                            // Invoke runs each subscribed handler in turn; if one throws, the
                            // exception leaves WiaUtilEvent and the remaining handlers do not run.
                            m_WiaConnectedHandler.Invoke(deviceID);
                        }
                    }
                }
                return;
            }

            // The description is not checked again on disconnect; being in the list is enough. A
            // device that has just been removed may no longer appear in the WIA enumeration.
            if (DeviceDisconnectedEventId == eventID)
            {
                // happens at App startup even when camera is not connected
                // at all, so we need to guard against this situation

                if (m_VelnetoWiaConnected.Contains(deviceID))
                {
                    // Cleared on any tracked disconnect, even while other matching devices are
                    // still in the list.
                    m_IsDeviceConnected = false; // just added - for operational state detection.

                    m_VelnetoWiaConnected.Remove(deviceID);

                    // call delegate handler passing string containing device ID
                    if (m_WiaDisconnectedHandler != null)
                    {
                        m_WiaDisconnectedHandler.Invoke(deviceID);
                    }
                }
            }
        }

        //------------------------------------------------------------
        // WIA Utilities
        //------------------------------------------------------------

        public static bool IsDeviceConnected() { return m_IsDeviceConnected; }

        /// <summary>
        /// Builds the key from configuration; for example, a value "Software\\Vendor\\App" gives
        /// "HKEY_LOCAL_MACHINE\\Software\\Vendor\\App". Registry.GetValue returns null when the key
        /// is missing and "" when only the value is missing, and the cast to string throws if the
        /// value has another type.
        /// </summary>
        public static string GetVelnetoAiODeviceDescription()
        {
            string company = ProductConfigService.Instance.GetStringValue("SoftwareRegKeyPath", string.Empty);
            string key     = "HKEY_LOCAL_MACHINE\\" + company;
            string name    = "TransferDeviceDescription";

            // read in string from registry that represents a
            // description of the AiO to look for in WIA

            string desc = (string)Registry.GetValue(key, name, "");

            // The null test covers a missing key and the Length test covers an empty or missing
            // value; both fall back to the default description.
            if (desc != null && desc.Length > 0)
            {
                return desc;
            }

            // registry key doesn't exist ? use default

            return DefaultAiODeviceDescription;
        }

        //------------------------------------------------------------
        // find device ID for device with description string
        // returns empty string if none found
        //------------------------------------------------------------
        public static string GetVelnetoAiODeviceID()
        {
            // Each call reads the registry and opens a fresh device manager; the first device in
            // enumeration order whose Description matches exactly wins, and "" means none did.
            return GetWiaDeviceID(GetVelnetoAiODeviceDescription());
        }

        //------------------------------------------------------------
        // find PTP device ID for device with description string
        // returns empty string if none found
        //------------------------------------------------------------
        public static string GetVelnetoAiOPTPDeviceID()
        {
            // Stays empty when no device is found, so callers can test Length instead of handling
            // a bare prefix.
            string retStr = string.Empty;

            string devStr = GetVelnetoAiODeviceID();
            if (devStr.Length > 0)
            {
                retStr = m_DefaultWiaDeviceIdPrefix + devStr;
            }

            return retStr;
        }

        //------------------------------------------------------------
        // return true if device ID and description string match
        //------------------------------------------------------------
        public static bool IsVelnetoAiODeviceID(string deviceID)
        {
            // True only if a device currently enumerated by WIA has this exact ID and the
            // configured description.
            return IsWiaDeviceID(GetVelnetoAiODeviceDescription(), deviceID);
        }

        private static bool IsWiaDeviceID(string wiaDeviceDescription, string deviceID)
        {
            string desc = string.Empty;

            WIA.DeviceManagerClass wiaManager = null;

            try
            {
                wiaManager = new WIA.DeviceManagerClass();
                // The scan stops at the first device where both description and ID match. The
                // finally block releases the manager whether the device was found, not found, or
                // an error occurred.
                foreach (WIA.DeviceInfo deviceInfo in wiaManager.DeviceInfos)
                {
                    foreach (WIA.Property itemProperty in deviceInfo.Properties)
                    {
                        // Property names are compared exactly and the inner loop stops at the
                        // first Description property.
                        if (itemProperty.Name.Equals("Description"))
                        {
                            desc = itemProperty.get_Value().ToString();
                            break;
                        }
                    }

                    if ((wiaDeviceDescription == desc) && (deviceInfo.DeviceID.Equals(deviceID)))
                    {
                        return true;
                    }
                }
            }

            catch (Exception e)
            {
                // Any COM or enumeration error comes back wrapped, with the original as
                // InnerException.
                throw new Exception("IsWiaDeviceID() Exception", e);
            }

            finally
            {
                if (wiaManager != null)
                {
                    Marshal.ReleaseComObject(wiaManager);
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the ID of the first device in DeviceInfos order whose Description equals the
        /// argument, or "" if none does; a second identical device is never returned.
        /// </summary>
        private static string GetWiaDeviceID(string wiaDeviceDescription)
        {
            string deviceId = string.Empty;
            string desc = string.Empty;

            WIA.DeviceManagerClass wiaManager = null;

            try
            {
                wiaManager = new WIA.DeviceManagerClass();

                foreach (WIA.DeviceInfo deviceInfo in wiaManager.DeviceInfos)
                {
                    foreach (WIA.Property itemProperty in deviceInfo.Properties)
                    {
                        if (itemProperty.Name.Equals("Description"))
                        {
                            desc = itemProperty.get_Value().ToString();
                            break;
                        }
                    }

                    if (wiaDeviceDescription == desc)
                    {
                        deviceId = deviceInfo.DeviceID;
                        break;
                    }
                }

            }

            catch (Exception e)
            {
                throw new Exception("GetWiaDeviceID() Exception.", e);
            }

            finally
            {
                if (wiaManager != null)
                {
                    Marshal.ReleaseComObject(wiaManager);
                }
            }

            return deviceId;
        }

        /// <summary>
        /// Errors are logged rather than thrown, so construction still succeeds, keeping whatever
        /// IDs were added before the failure.
        /// </summary>
        private void InitVelnetoWiaConnected()
        {
            string desc = string.Empty;

            try
            {
                m_wiaManager = new WIA.DeviceManagerClass();

                foreach (WIA.DeviceInfo deviceInfo in m_wiaManager.DeviceInfos)
                {
                    foreach (WIA.Property itemProperty in deviceInfo.Properties)
                    {
                        if (itemProperty.Name.Equals("Description"))
                        {
                            desc = itemProperty.get_Value().ToString();
                            break;
                        }
                    }

                    // Every matching device is added, so several units of the same model can be
                    // tracked at once.
                    if (GetVelnetoAiODeviceDescription() == desc)
                    {
                        m_VelnetoWiaConnected.Add(deviceInfo.DeviceID);
                    }
                }
            }

            catch (Exception e)
            {
                ExceptionEntry eEntry = new ExceptionEntry(e, string.Empty);
                string message = ExceptionFormatter.FormatMessage(eEntry);

                LoggerManager.Default.WriteLog(message, LogLevels.Error, ~LogCategory.None, typeof(WiaUtilites));
            }
        }

        //------------------------------------------------------------
        // Launch WIA dialog to acquire items from Velneto AiO camera.
        //------------------------------------------------------------
        public static bool AcquireFromCamera()
        {
            // Empty strings mean no /t or /b switches are passed to the external program.
            return AcquireFromCamera(string.Empty, string.Empty);
        }

        /// <summary>
        /// Chooses a path by OS major version. Below 6 it shows the WIA dialogs in process; from 6
        /// up it starts the external program named in configuration. On the first path, true is
        /// returned once the configured device exists, whether or not the user picks a device or
        /// finishes the wizard.
        /// </summary>
        public static bool AcquireFromCamera(string title, string buttonTxt)
        {
            //launch WIA to aquire items - XP only stuff
            System.OperatingSystem osInfo = System.Environment.OSVersion;
            if (osInfo.Version.Major < 6) // XP
            {
                string deviceID = WiaUtilites.GetVelnetoAiODeviceID();
                if (deviceID.Length > 0)
                {
                    WIA.ICommonDialog dlg = new WIA.CommonDialog();
                    // With AlwaysSelectDevice false, a single camera is returned without showing
                    // the dialog; with CancelError false, a cancel gives null instead of throwing.
                    // The ID found above serves only as a presence check.
                    WIA.Device cameraDevice = dlg.ShowSelectDevice(WIA.WiaDeviceType.CameraDeviceType, false, false);
                    if (cameraDevice != null)
                    {
                        dlg.ShowAcquisitionWizard(cameraDevice);
                    }
                }
                else
                {
                    return false; // camera IDs don't match
                }
            }
            else // WIA on XP and Vista are different - lets be really safe
            {
                // vista launch app wrapper
                Process p = new Process();
                // The configured value is the program file. With UseShellExecute false it is
                // started directly, so an empty name or a missing file makes Start throw.
                string appName = ProductConfigService.Instance.GetStringValue("AiOVistaTransferName", string.Empty);
                ProcessStartInfo processStartInfo = new ProcessStartInfo(appName);
            

                //pass parameters on to vista wrapper
                string arguments = string.Empty;
                // For example, title My Photos and button OK give the arguments /t "My Photos" /b
                // "OK". A button without a title gives " /b "OK"", with a leading space that the
                // receiving program sees as a separator.
                if (!string.IsNullOrEmpty(title))
                {
                    title = QuoteArgument(title);
                    string title_str = string.Format("/t {0}", title); // add /t flag
                    arguments += title_str;
                }

                if (!string.IsNullOrEmpty(buttonTxt))
                {
                    buttonTxt = QuoteArgument(buttonTxt);
                    string buttonTxt_str = string.Format("/b {0}", buttonTxt); // add /b flag
                    arguments = arguments + " " + buttonTxt_str;
                }

                if (!string.IsNullOrEmpty(arguments))
                {
                    processStartInfo.Arguments = arguments;
                }

                processStartInfo.UseShellExecute = false;
                p.StartInfo = processStartInfo;
                // Start does not wait for the program to exit, so the true returned below only
                // means it was launched.
                p.Start();
            }

            return true; // if we're still here we're connected
        }

        // wrap a value in quotes so it stays a single command line argument
        private static string QuoteArgument(string value)
        {
            // Applies Windows command-line quoting: backslashes in front of a quote are doubled
            // and the quote is escaped, so a\"b becomes a\\\"b and say "hi" becomes say \"hi\".
            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so the closing quote added next is not escaped:
            // C:\dir\ becomes "C:\dir\\" after wrapping.
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// GetConnectedDeviceItemsList returns this same list object, so Clear also empties a list
        /// that a caller got from an earlier call.
        /// </summary>
        private void ResetWiaItemsList()
        {
            if (m_connectedItemsList != null)
            {
                m_connectedItemsList.Clear();
                m_connectedItemsList = null;
            }
        }

        /// <summary>
        /// A quick estimate from collection sizes that reads no formats, so folders and non-image
        /// items are counted as well. One folder holding three JPEGs gives 1 + 3 = 4, where
        /// GetConnectedDeviceItemsCountExact gives 3. It returns 0 when no device is found.
        /// </summary>
        public int GetConnectedDeviceItemsCount()
        {
            int deviceImageCount = 0;

            try
            {
                WIA.Device wiaDevice = ConnectedWiaDevice();

                if (wiaDevice != null)
                {
                    // enumerate the items on the device, parsing for actual 
                    // image files, recursively parsing Folder type items.

                    deviceImageCount = GetWiaDeviceItemsCount(wiaDevice);
                }
            }
            catch (Exception e)
            {
                throw new Exception("GetWiaDeviceID() Exception.", e);
            }

            return deviceImageCount;
        }

        /// <summary>
        /// Walks and checks every item without building WiaItem objects. It returns -1 when no
        /// device is found, unlike the 0 returned by the quick count.
        /// </summary>
        public int GetConnectedDeviceItemsCountExact()
        {
            int deviceImageCount = -1;

            try
            {
                WIA.Device wiaDevice = ConnectedWiaDevice();

                if (wiaDevice != null)
                {
                    // While this is set, GetWiaItems only counts, so m_connectedItemsList may be
                    // null here and no WiaItemFoundEvent fires.
                    m_GetWiaItemCountOnly = true;
                    deviceImageCount = GetWiaDeviceItems(wiaDevice);
                    m_GetWiaItemCountOnly = false;
                }
            }
            catch (Exception e)
            {
                throw new Exception("GetWiaDeviceID() Exception.", e);
            }

            return deviceImageCount;
        }

        /// <summary>
        /// Iterator: nothing, including the reset and the device dialog, runs until the caller
        /// starts enumerating. Because IsCancelled is cleared at that point, a cancel set earlier
        /// is discarded. Items come out in depth-first order, each with its thumbnail unless
        /// thumbnails are skipped.
        /// </summary>
        public IEnumerable<WiaItem> ConnectedDeviceItemsEnum()
        {
            ResetWiaItemsList();
            IsCancelled = false;

            WIA.CommonDialogClass dlg = null;

            WIA.Device wiaDevice = null;

            try
            {
                dlg = new WIA.CommonDialogClass();
                // Same flags as in AcquireFromCamera: one camera is taken without a dialog, and a
                // cancel yields null rather than an exception.
                wiaDevice = dlg.ShowSelectDevice(WIA.WiaDeviceType.CameraDeviceType, false, false);
                dlg = null;
            }
            catch (Exception e)
            {
                // A failure here is only logged; wiaDevice stays null and the enumeration ends
                // with no items.
                ExceptionEntry eEntry = new ExceptionEntry(e, string.Empty);
                string message = ExceptionFormatter.FormatMessage(eEntry);

                LoggerManager.Default.WriteLog(message, LogLevels.Error, ~LogCategory.None, typeof(WiaUtilites));
            }

            if (wiaDevice != null)
            {
                // store connected wiadevice once
                // to avoid re-connection on every call
                m_ConnectedWiaDevice = wiaDevice;

                // enumerate the items on the device, parsing for actual 
                // image files, recursively parsing Folder type items.

                foreach (WIA.Item wiaDeviceItem in wiaDevice.Items)
                {
                    // Checked before each top-level item, so a cancel between subtrees stops the
                    // walk at once.
                    if (IsCancelled)
                    {
                        Trace.WriteLine("yield break - 1");
                        yield break;
                    }

                    // continue parsing through items
                    // look at flags to figure out
                    // Item type: folder, actual_image
                    foreach (WiaItem item in WiaItemsEnum(wiaDeviceItem))
                    {
                        // Checked again before each yield, so no item is returned after a cancel,
                        // even from a subtree that was already entered.
                        if (IsCancelled)
                        {
                            Trace.WriteLine("yield break - 2");
                            yield break;
                        }

                        yield return item;
                    }// WiaItemsEnum
                }
            }

            Trace.WriteLine(" +++final+++ ");
        }

        /// <summary>
        /// Returns null when no device is found; an error partway is logged and the items gathered
        /// so far are returned. Each item added raises WiaItemFoundEvent during the call.
        /// </summary>
        public List<WiaItem> GetConnectedDeviceItemsList()
        {
            try
            {
                ResetWiaItemsList();

                WIA.Device wiaDevice = ConnectedWiaDevice();

                if (wiaDevice != null)
                {
                    // The top-level item count is only an initial capacity, since nested items are
                    // also added; TrimExcess frees the unused space afterwards.
                    m_connectedItemsList = new List<WiaItem>(wiaDevice.Items.Count);

                    // enumerate the items on the device, parsing for actual 
                    // image files, recursively parsing Folder type items.

                    GetWiaDeviceItems(wiaDevice);

                    m_connectedItemsList.TrimExcess();
                }
            }
            catch (Exception e)
            {
                ExceptionEntry eEntry = new ExceptionEntry(e, string.Empty);
                string message = ExceptionFormatter.FormatMessage(eEntry);

                LoggerManager.Default.WriteLog(message, LogLevels.Error, ~LogCategory.None, typeof(WiaUtilites));
            }

            return m_connectedItemsList;
        }

        // enumerate the items on the device, parsing for actual 
        // image files, recursively parsing Folder type items.
        private int GetWiaDeviceItems(WIA.Device wiaDevice)
        {
            int deviceImageCount = 0;

            try
            {
                foreach (WIA.Item wiaDeviceItem in wiaDevice.Items)
                {
                    // continue parsing through items
                    // look at flags to figure out
                    // Item type: folder, actual_image
                    deviceImageCount += GetWiaItems(wiaDeviceItem);

                    
                }//foreach
            }

            catch (Exception e)
            {
                throw new Exception ("GetWiaDeviceID() Exception.", e);
            }

            return deviceImageCount;
        } // GetWiaDeviceItems

        /// <summary>
        /// Pre-order recursion: the item is counted, and listed unless only counting, before its
        /// children, so parents come before their descendants in the list. Folders are never
        /// counted themselves, but their children are visited.
        /// </summary>
        private int GetWiaItems(WIA.Item item)
        {
            int itemCount = 0;


            if( IsValidImageItem(item) )
            {
                itemCount++;
                // The list is filled (and WiaItemFoundEvent raised) unless only counting.
                if (!m_GetWiaItemCountOnly)
                {
                    AddWiaItem(item, true);
                }
            }

            // Enumerate through the Items collection of the Item,
            // which will have any sub-folders or files.
            foreach (WIA.Item wiaItem in item.Items)
            {
                itemCount += GetWiaItems(wiaItem);
            }

            return itemCount;
        } // GetWiaItems

        // count actual image files on device
        private int GetWiaDeviceItemsCount(WIA.Device wiaDevice)
        {
            // Starts from the number of top-level items, whatever their type, and adds the
            // children of every folder below.
            m_ItemCount = wiaDevice.Items.Count;
            foreach (WIA.Item wiaDeviceItem in wiaDevice.Items)
            {
                GetWiaItemsCount(wiaDeviceItem);
            }

            return m_ItemCount;
        } // GetWiaDeviceItemsCount

        private void GetWiaItemsCount(WIA.Item item)
        {
            // Only folders add to the total and are descended into; a nested folder adds its own
            // children in the same way.
            int flags = GetIntItemPropertyValue(item, "Item Flags");
            if ((flags & (int)WIA.WiaItemFlag.FolderItemFlag) != 0)
            {
                // frame folder, so count items
                m_ItemCount += item.Items.Count;

                // just need to enumerate each item in 
                // the items collection for files.
                foreach (WIA.Item wiaItem in item.Items)
                {
                    GetWiaItemsCount(wiaItem);
                }
            }
        } // GetWiaItemsCount

        /// <summary>
        /// Lazy form of GetWiaItems. Each nested iterator checks IsCancelled before each child and
        /// each yield, so a cancel takes effect at the next item at any depth.
        /// </summary>
        private IEnumerable<WiaItem> WiaItemsEnum(WIA.Item item)
        {
            if (IsValidImageItem(item))
            {
                yield return CreateWiaItem(item);
            }

            // Enumerate through the Items collection of the Item,
            // which will have any sub-folders or files.
            foreach (WIA.Item wiaItem in item.Items)
            {
                if (IsCancelled)
                {
                    Trace.WriteLine("yield break - 3");
                    yield break;
                }

                foreach (WiaItem it in WiaItemsEnum(wiaItem))
                {
                    if(IsCancelled)
                    {
                        Trace.WriteLine("yield break - 4");
                        yield break;
                    }
                    yield return it;
                }
            }
        }
        
        /// <summary>
        /// Reads the item's name, extension, size and time stamp properties. The thumbnail step,
        /// which may read device thumbnail data or transfer the image, is the costly part and is
        /// skipped when m_SkipWiaItemThumbnails is true.
        /// </summary>
        private WiaItem CreateWiaItem(WIA.Item item)
        {
            WiaItem wiaItem = new WiaItem();

            wiaItem.itemId = item.ItemID;

            // get the name of the image item
            wiaItem.name = GetStringItemPropertyValue(item, "Item Name");

            // get the extension of the image item
            wiaItem.extension = GetStringItemPropertyValue(item, "Filename extension");

            // get the size of the image item
            wiaItem.size = GetIntItemPropertyValue(item, "Item Size");

            // set item to valid
            wiaItem.vaild = true;

            // get the date time stamp of the image item
            //vector contains date item
            WIA.Vector timeStampVector = GetVectorItemPropertyValue(item, "Item Time Stamp");
            // The Item Time Stamp property holds a WIA vector, and its Date member turns it into a
            // DateTime.
            wiaItem.date = timeStampVector.Date;

            // Show the image matching each ItemID.
            if (!m_SkipWiaItemThumbnails)
            {
                wiaItem.thumbnail = WiaDeviceItemThumbnail(item, wiaItem.name);
            }
            
            
            return wiaItem;
        }

        /// <summary>
        /// Requires m_connectedItemsList to exist. The count passed to the handler is the item's
        /// 1-based position in the list.
        /// </summary>
        private void AddWiaItem(WIA.Item item, bool raiseEvent)
        {
            WiaItem wiaItem = CreateWiaItem(item);
            m_connectedItemsList.Add(wiaItem);

            if (raiseEvent && m_WiaItemFoundHandler != null)
            {
                m_WiaItemFoundHandler.Invoke(wiaItem, m_connectedItemsList.Count);
            }
        } // AddWiaItem

        /// <summary>
        /// An item qualifies only if its flags lack FolderItemFlag, have ImageItemFlag, and its
        /// Format is one of the five accepted strings. A folder that also carries the image flag is
        /// rejected.
        /// </summary>
        private bool IsValidImageItem(WIA.Item item)
        {
            bool retVal = false;
            int fi = GetIntItemPropertyValue(item, "Item Flags");

            // ignore event items and frame folders
            if (((fi & (int)WIA.WiaItemFlag.FolderItemFlag) == 0) && ((fi & (int)WIA.WiaItemFlag.ImageItemFlag) == (int)WIA.WiaItemFlag.ImageItemFlag))
            {
                retVal = IsValidImageFormat(item);
            }

            return retVal;
        }

        /// <summary>
        /// Accepts the same five format strings that the overload below names BMP, GIF, JPEG, PNG
        /// and TIFF. The match is exact, so a lower-case form of the same string is rejected.
        /// </summary>
        private bool IsValidImageFormat(WIA.Item item)
        {
            switch(GetStringItemPropertyValue(item, "Format"))
            {
                case "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}":
                case "{B96B3CB0-0728-11D3-9D7B-0000F81EF32E}":
                case "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}":
                case "{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}":
                case "{B96B3CB1-0728-11D3-9D7B-0000F81EF32E}":
                    return true;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Same test as above, but formatString also receives a short name, "???" for an unknown
        /// format.
        /// </summary>
        private bool IsValidImageFormat(WIA.Item item, out string formatString)
        {
            bool retVal = false;
            string str;

            str = GetStringItemPropertyValue(item, "Format");
            switch (str)
            {
                case "{B96B3CAB-0728-11D3-9D7B-0000F81EF32E}":
                    formatString = "BMP";
                    retVal = true;
                    break;
                case "{B96B3CB0-0728-11D3-9D7B-0000F81EF32E}":
                    formatString = "GIF";
                    retVal = true;
                    break;
                case "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}":
                    formatString = "JPEG";
                    retVal = true;
                    break;
                case "{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}":
                    formatString = "PNG";
                    retVal = true;
                    break;
                case "{B96B3CB1-0728-11D3-9D7B-0000F81EF32E}":
                    formatString = "TIFF";
                    retVal = true;
                    break;
                default:
                    formatString = "???";
                    break;
            }

            return retVal;
        }

        // The ThumbnailWidth and ThumbnailHeight properties are not available on
        // some wia drivers like velneto aio. We can easily replicate this functionality
        // by using a thumnailCallback and GetThumbnail using input source image
        // returns null bitmap if Thumbnail Data item or Thumbnail Width and Height are
        // not available.
        private Bitmap WiaDeviceItemThumbnail(WIA.Item item, string name)
        {
            Bitmap retImg = null;
            WIA.ImageFile wiaImageFile = null;

            GetIntItemPropertyValue(item, "Item Flags");

            MemoryStream thumbnailStream = null;

            // get thumbnail data directly instead of from transferred files for kodakaio
            WIA.Vector tdVector = GetVectorItemPropertyValue(item, "Thumbnail Data");

            if (tdVector != null)
            {
                int thumbWidth = GetIntItemPropertyValue(item, "Thumbnail Width");
                int thumbHeight = GetIntItemPropertyValue(item, "Thumbnail Height");

                // The vector is turned into an image file of the stated width and height; the file
                // data read below is what Bitmap decodes.
                wiaImageFile = tdVector.get_ImageFile(thumbWidth, thumbHeight);

                // get the tiff binary data from this image file
                WIA.Vector vector = wiaImageFile.FileData;

                //convert binary array to memory stream 
                byte[] storeBytes = new byte[vector.Count];
                storeBytes = (byte[])vector.get_BinaryData();
                // The stream wraps the byte array returned by get_BinaryData directly.
                thumbnailStream = new MemoryStream(storeBytes);

                //create a temp image for this stream
                Bitmap tempBitmap = (Bitmap)Bitmap.FromStream(thumbnailStream);

                // because the velneto aio does not have ThumbnailWidth and ThumbnailHeight properties
                // we don't need to scale the thumbnail image anymore - it comes decent size
                // The copy no longer reads from the stream, which is closed below.
                retImg = new Bitmap(tempBitmap);
                // Disposing the temporary bitmap releases the GDI+ image that still refers to the
                // stream.
                tempBitmap.Dispose();

                if (m_TransferThumbnail)
                {
                    // For example, name IMG_0001 and extension jpg give IMG_0001_thumb.jpg, which
                    // is saved only if that name stays directly inside the transfer folder.
                    string thumbFileName = String.Concat(name, "_thumb.", wiaImageFile.FileExtension);
                    if (IsFileNameInTransferFolder(thumbFileName))
                    {
                        string tempFileName = String.Concat(m_TransferFolder, "\\", thumbFileName);
                        wiaImageFile.SaveFile(tempFileName);
                    }
                }

            } // end tdvector

            else 
            {
                // no thumbnail data, no thumbnail width and height
                // so get actual image file and generate thumbnail
                retImg = null;
                if (m_CreateThumbnail)
                {
                    retImg = GetImageFileThumbnail(wiaImageFile);
                }
            }
            
            if (thumbnailStream != null)
            {
                // Bitmap.FromStream keeps reading from its stream; the bitmap returned above is a
                // copy, so the stream can be closed.
                thumbnailStream.Dispose();
                thumbnailStream = null;
            }

            return retImg;

        } // WiaDeviceItemThumbnail

        /// <summary>
        /// Scales so that the longer side is about 120 pixels, using integer steps. For 4000x3000,
        /// i = 4000 / 120 = 33, giving 121x90. For 100x80, i = 0, which is raised to 1, so the size
        /// stays 100x80. Any exception yields null.
        /// </summary>
        private Bitmap GetImageFileThumbnail(WIA.ImageFile imageFile)
        {
            Bitmap bitmapThumbnail = null;
            
            try
            {
                if (imageFile != null)
                {
                    byte[] arrImage = (byte[])imageFile.FileData.get_BinaryData();
                    MemoryStream ms = new MemoryStream(arrImage);
                    Bitmap actualImage = (Bitmap)Bitmap.FromStream(ms);
                    // GetThumbnailImage requires this callback; ThumbnailCallback always returns
                    // false, so the scaling is never aborted.
                    Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);

                    int maxPixels = 120;
                    int i;
                    if (imageFile.Width > imageFile.Height)
                    {
                        i = imageFile.Width / maxPixels;
                    }
                    else
                    {
                        i = imageFile.Height / maxPixels;
                    }

                    // Keeps the divisor at least 1, avoiding a divide by zero for images whose
                    // longer side is under 120 pixels.
                    if (i < 1)
                    {
                        i = 1;
                    }

                    int thumbWidth = imageFile.Width / i;
                    int thumbHeight = imageFile.Height / i;
                    bitmapThumbnail = (Bitmap)actualImage.GetThumbnailImage(thumbWidth, thumbHeight, myCallback, IntPtr.Zero);
                }

                return bitmapThumbnail;
            }

            catch
            {
                return null;
            }
        } // GetImageFileThumbnail

        /// <summary>
        /// Required signature for Image.GetThumbnailImageAbort; returning false tells GDI+ to go
        /// on.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Transfers the full image in its own format and scales it to fit size. zoomRatio receives
        /// the scale factor, or keeps its old value when there is no device, the item is not a
        /// valid image, or scaling fails.
        /// </summary>
        public Bitmap CreateThumbnailImage(string itemID, Size size, ref double zoomRatio)
        {
            Bitmap retImg = null;

            WIA.Device wiaDevice = ConnectedWiaDeviceName();

            if (wiaDevice != null)
            {
                WIA.Item item = wiaDevice.GetItem(itemID);

                if ((item != null) && IsValidImageItem(item))
                {
                    string str = GetStringItemPropertyValue(item, "Format");

                    // Transfer fetches the whole image from the device, so this is slow for large
                    // files.
                    WIA.ImageFile imageFile = (WIA.ImageFile)item.Transfer(str);

                    retImg = GetImageFileThumbnail(imageFile, size, ref zoomRatio);
                } // end imageItem
            } // wiaDevice

            return retImg;
        }

        /// <summary>
        /// For 4000x3000 into 400x300, the width stays 400 and the height becomes 3000*400/4000 =
        /// 300, with zoom 400/4000 = 0.1. For 3000x4000 into the same box, the width becomes
        /// 3000*300/4000 = 225, with zoom 0.075. Images that already fit keep their size and zoom
        /// 1.
        /// </summary>
        private Bitmap GetImageFileThumbnail(WIA.ImageFile imageFile, Size size, ref double zoomratio)
        {
            Bitmap bitmapThumbnail = null;

            try
            {
                if (imageFile != null)
                {
                    byte[] arrImage = (byte[])imageFile.FileData.get_BinaryData();
                    MemoryStream ms = new MemoryStream(arrImage);
                    Bitmap actualImage = (Bitmap)Bitmap.FromStream(ms);
                    Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);

                    float thumbWidth;
                    float thumbHeight;

                    if ((imageFile.Width <= size.Width) && (imageFile.Height <= size.Height))
                    {
                        // don't resize original image
                        zoomratio = 1;
                        thumbWidth = imageFile.Width;
                        thumbHeight = imageFile.Height;
                    }
                    else
                    {
                        // resize original image
                        thumbHeight = size.Height;
                        thumbWidth = size.Width;
                        CalcualateThumbnailDimentions(actualImage.Width, actualImage.Height, ref thumbWidth, ref thumbHeight);

                        // thumb ratio used to properly set crop markers 
                        zoomratio = (double)thumbWidth / (double)actualImage.Width;
                    }

                    // This Bitmap constructor resamples to exactly the given size; the int casts
                    // drop fractions, so 225.9 becomes 225.
                    bitmapThumbnail = new Bitmap(actualImage, (int)thumbWidth, (int)thumbHeight);
                }
                return bitmapThumbnail;
            }
            catch
            {
                return null;
            }

        } // Generate Smaller version of image to display

        /// <summary>
        /// Keeps the frame dimension on the image's longer side and derives the other from the
        /// aspect ratio; a portrait image keeps the frame height. Both results are kept at least 1.
        /// </summary>
        private void CalcualateThumbnailDimentions(int originalWidth, int originalHeight, ref float thumbnailWidth, ref float thumbnailHeight)
        {
            // calculate dims based on size of thumbnail frame
            if (originalHeight > originalWidth)
            {
                thumbnailWidth = (originalWidth * thumbnailHeight) / originalHeight;
            }
            else
            {
                thumbnailHeight = (originalHeight * thumbnailWidth) / originalWidth;
            }

            thumbnailWidth = (thumbnailWidth <= 1) ? 1 : thumbnailWidth;
            thumbnailHeight = (thumbnailHeight <= 1) ? 1 : thumbnailHeight;

        } // CalcualateThumbnailDimentions

        /// <summary>
        /// Tries the device's own thumbnail data first and, if there is none, transfers the full
        /// image and scales it. Any failure is rethrown as FileLoadException whose message is only
        /// the item ID.
        /// </summary>
        public Bitmap CreateThumbnailImage(string itemID)
        {
            try
            {
                Bitmap retImg = null;
                
                WIA.Device wiaDevice = ConnectedWiaDeviceName();

                if (wiaDevice != null)
                {
                    WIA.Item item = wiaDevice.GetItem(itemID);
                    
                    if (item != null)
                    {
                        // Show the image matching each ItemID.
                        retImg = WiaDeviceItemThumbnail(item, GetStringItemPropertyValue(item, "Item Name"));

                        // if we can't get a thumbnail image out of wia, build one from the image file
                        if (retImg == null)
                        {
                            // The full transfer is attempted only for items that pass the folder,
                            // flag and format test.
                            if (IsValidImageItem(item))
                            {
                                string str = GetStringItemPropertyValue(item, "Format");
                                WIA.ImageFile imageFile = (WIA.ImageFile)item.Transfer(str);
                                retImg = GetImageFileThumbnail(imageFile);
                            }
                        }
                    } // item
                }

                return retImg;
            }
            catch (Exception)
            {
                throw new FileLoadException(itemID);
            }
        }

        /// <summary>
        /// Returns the full-size image, or null when there is no device or the item is not a valid
        /// image. The MemoryStream is left open, which Bitmap.FromStream needs for as long as the
        /// bitmap is used.
        /// </summary>
        public Bitmap GetOriginalImage(string itemID)
        {
            Bitmap retImg = null;

            WIA.Device wiaDevice = ConnectedWiaDeviceName();

            if (wiaDevice != null)
            {
                // get scaled thumbnail in proper format here.
                WIA.Item item = wiaDevice.GetItem(itemID);

                if (IsValidImageItem(item))
                {
                    // to load actual image bit map - we just need 
                    // to transfer the image.  The downloaded image
                    // will be in Format Bitmap, JPEG, GIF or PNG,
                    // based on the source. we then create the bitmap
                    // from the ImageFile.FileData.

                    string str = GetStringItemPropertyValue(item, "Format");
                    WIA.ImageFile imageItem = (WIA.ImageFile)item.Transfer(str);

                    // get the binary data from this image file
                    WIA.Vector vector = imageItem.FileData;

                    //convert binary array to memory stream 
                    byte[] arr = (byte[])vector.get_BinaryData();

                    MemoryStream imgstrm = new MemoryStream(arr);

                    retImg = (Bitmap)Bitmap.FromStream(imgstrm);
                }
            }

            return retImg;
        }

        /// <summary>
        /// Saves into the folder set last in m_TransferFolder, under the item's own name and
        /// extension; false when there is no device, the item is missing, or nothing was saved.
        /// </summary>
        public bool WiaDeviceTransferByItemID(string itemID)
        {
            bool result = false;
            WIA.Device wiaDevice = ConnectedWiaDevice();

            if (wiaDevice != null)
            {
                WIA.Item item = wiaDevice.GetItem(itemID);

                if (item != null)
                {
                    result = WiaDeviceTransfer(item);
                }
            }

            return result;
        }

        /// <summary>
        /// The folder is stored before the device check, so it stays in effect for later calls even
        /// when this one returns 0 because no device was found.
        /// </summary>
        public int WiaDeviceTransferAll(string transferFolder)
        {
            int importCount = 0;

            // check transfer folder
            if (Directory.Exists(transferFolder))
            {
                m_TransferFolder = transferFolder;

                WIA.Device wiaDevice = ConnectedWiaDevice();

                if (wiaDevice != null)
                {
                    return WiaDeviceTransferAll(wiaDevice);
                }
            }

            return importCount;
        }

        /// <summary>
        /// Uses whatever transfer folder an earlier call stored.
        /// </summary>
        public int WiaDeviceTransferAll()
        {
            WIA.Device wiaDevice = ConnectedWiaDevice();

            if (wiaDevice != null)
            {
                return WiaDeviceTransferAll(wiaDevice);
            }

            return 0;
        }

        /// <summary>
        /// Totals the saved files over all top-level subtrees. An exception on any item abandons
        /// the rest, and the running count is lost with it.
        /// </summary>
        private int WiaDeviceTransferAll(WIA.Device device)
        {
            int importCount = 0;

            if (device != null)
            {
                // enumerate the items on the device, parsing for actual 
                // image files, recursively parsing Folder type items.

                try
                {
                    foreach (WIA.Item wiaDeviceItem in device.Items)
                    {
                        importCount += TransferWiaItems(wiaDeviceItem);
                    }//foreach
                }

                catch (Exception e)
                {
                    throw new Exception("WiaDeviceTransferAll() Exception.", e);
                }
            }

            return importCount;
        }

        /// <summary>
        /// Tries to save the item itself and then each descendant, depth first; each level wraps an
        /// exception again, so a deep failure arrives nested several times.
        /// </summary>
        private int TransferWiaItems(WIA.Item item)
        {
            int importCount = 0;
            int count = 0;
            try
            {
                if (WiaDeviceTransfer(item))
                {
                    importCount++;
                }
                // Enumerate through the Items collection of the Item,
                // which will have any sub-folders or files.
                foreach (WIA.Item wiaItem in item.Items)
                {
                    count += TransferWiaItems(wiaItem);
                }
            }

            catch (Exception e)
            {
                throw new Exception("GetWiaDeviceID() Exception.", e);
            }

            return importCount + count;
        }

        /// <summary>
        /// Same as the overload below, except that the caller chooses the base file name; "photo1"
        /// with extension jpg gives photo1.jpg.
        /// </summary>
        private bool WiaDeviceTransfer(WIA.Item item, string uniqueFilename)
        {
            bool retVal = false;

            if (IsValidImageItem(item))
            {
                string str = GetStringItemPropertyValue(item, "Format");
                WIA.ImageFile wiaImageFile = (WIA.ImageFile)item.Transfer(str);

                string fileName = string.Format("{0}.{1}", uniqueFilename, GetStringItemPropertyValue(item, "Filename extension"));

                if (wiaImageFile != null && IsFileNameInTransferFolder(fileName))
                {
                    string tempFileName = string.Format("{0}\\{1}", m_TransferFolder, fileName);
                    wiaImageFile.SaveFile(tempFileName);

                    // Success is judged by the file existing after SaveFile, not by any value the
                    // save returns.
                    if (File.Exists(tempFileName))
                    {
                        retVal = true;
                    }
                }
            } // end imageItem

            return retVal;
        } //WiaDeviceTransfer


        // TRANSFER WIA ITEM WITH ITS ORIGINAL NAME AND EXT
        private bool WiaDeviceTransfer(WIA.Item item)
        {
            bool retVal = false;

            if (IsValidImageItem(item))
            {
                string str = GetStringItemPropertyValue(item, "Format");
                WIA.ImageFile wiaImageFile = (WIA.ImageFile)item.Transfer(str);

                // Both parts come from properties reported by the device, for example "IMG_0001"
                // and "JPG" giving IMG_0001.JPG, which is why the name is checked before saving.
                string fileName = string.Format("{0}.{1}", GetStringItemPropertyValue(item, "Item Name"), GetStringItemPropertyValue(item, "Filename extension"));

                if (wiaImageFile != null && IsFileNameInTransferFolder(fileName))
                {
                    string tempFileName = string.Format("{0}\\{1}", m_TransferFolder, fileName);
                    wiaImageFile.SaveFile(tempFileName);

                    if (File.Exists(tempFileName))
                    {
                        retVal = true;
                    }
                }
            } // end imageItem

            return retVal;
        } //WiaDeviceTransfer

        // true if the file name denotes a file directly inside the transfer folder
        private bool IsFileNameInTransferFolder(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return false;
            }

            string folder = Path.GetFullPath(m_TransferFolder + "\\");
            string fullPath = Path.GetFullPath(m_TransferFolder + "\\" + fileName);

            // With folder C:\Import, "a.jpg" resolves to C:\Import\a.jpg and passes. ".." resolves
            // to C:\, which is shorter than the folder prefix, and "." resolves to C:\Import, so
            // both fail.
            return fullPath.Length > folder.Length
                && fullPath.StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                && fullPath.IndexOf('\\', folder.Length) < 0;
        }

 #endregion WIA Utilities

        /// <summary>
        /// Objects and enumarators for transporting and
        /// storing WIA device item information
        /// </summary>
        public class WiaItem
        {
            /// <summary>
            /// Plain data holder filled by CreateWiaItem; all fields are public and can be changed.
            /// </summary>
            public string name;
            public string extension;
            public string itemId;
            public int size;
            /// <summary>
            /// Holds the creation time until CreateWiaItem replaces it with the item's own time
            /// stamp.
            /// </summary>
            public DateTime date;
            /// <summary>
            /// False for a newly constructed holder; CreateWiaItem sets it to true.
            /// </summary>
            public bool vaild;
            /// <summary>
            /// Null when thumbnails are skipped or none could be built; otherwise a Bitmap held by
            /// this object.
            /// </summary>
            public Bitmap thumbnail;

            public WiaItem()
            {
                name = string.Empty;
                extension = string.Empty;
                itemId = string.Empty;
                size = 0;
                date = DateTime.Now;
                vaild = false;
                thumbnail = null;
            }

            /// <summary>
            /// Returns the name, so list controls show the item name.
            /// </summary>
            public override string ToString() { return name;  }
        }
    }

  //-------------------------------------
    // WIA Singleton
    //-------------------------------------
  public partial class WiaUtilites
  {
      /// <summary>
      /// Double-checked locking: the unlocked test skips the lock once an instance exists, and the
      /// second test inside the lock stops two threads from both constructing. The first call scans
      /// devices and registers for events. Objects created with new are separate from this one but
      /// share the static connection flag.
      /// </summary>
      public static WiaUtilites Instance()
      {
          if ( m_Instance == null )
          {
              lock ( m_LockHelper )
              {
                  if ( m_Instance == null )
                  {
                      m_Instance = new WiaUtilites();
                  }
              }
          }

          return m_Instance;
      }

      /// <summary>
      /// volatile ensures that a thread reading outside the lock sees a fully constructed instance.
      /// </summary>
      private static volatile WiaUtilites m_Instance = null;
      /// <summary>
      /// Serves only as the lock for creating the shared instance.
      /// </summary>
      private static object m_LockHelper = new object();
  }
}
