/*
 * Wraps the native debug-monitor libraries (oadbgmdm.dll, dbgmon.dll, dbgutil.dll) through
 * P/Invoke so a USB device can be listed and selected, a numbered debug channel opened, the
 * monitor initialized, and text commands sent to the board. After each native call, GetResult
 * reads the native output buffer, and that text lands in currentGetResult, either replacing or
 * appending to it depending on the method. InitDBGMonConnection uses the channelHandle that
 * OpenDbgmonConnection fills in, so it only works after a successful open. A failed open advances
 * curChannel through 1..8, so a retry tries the next "DEBUGn" channel name.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Inkjet.Diagnostics.Logging;

namespace TorraTo
{
    class DeviceInterface : IDisposable
    {
        #region Constants

        /// <summary>
        /// Upper bound of the channel cycle; both OpenDbgmonConnection and PreviousChannel wrap
        /// between this value and 1.
        /// </summary>
        private const int MAX_NUMBER_OF_CHANNELS = 8;
        
        #endregion

        #region Enums

        #region StatusCodes Enum
        /// <summary>
        /// Returned only by InitDBGMonConnection; the other methods pass the native integer codes
        /// through unchanged.
        /// </summary>
        public enum StatusCodes
        {
            SUCCESS = 0,
            FATAL_ERROR = -1
        }
        #endregion

        #region GOYA_VIDS Enum
        public enum GOYA_VIDS
        {
            DEFAULT = 0x040A,         // 1034 decimal, Default Verdi Vendor ID
        }
        #endregion

        #region GOYA_PIDS Enum
        public enum GOYA_PIDS
        {
            GOOD   = 0x4025,     // 16421 decimal, default Verdi Good volume product ID
            BETTER = 0x4026,     // 16422 decimal
            BEST   = 0x4027      // 16423 decimal
        }
        #endregion

        #endregion

        #region External Calls

        #region DBGMDM32

        /// <summary>
        /// The native call writes the opened handle into the ref argument, which is how
        /// channelHandle gets its value.
        /// </summary>
        [DllImport("oadbgmdm.dll")]
        private static extern int OpenChannel(String physicalDevice, String channelName, String deviceID, ref int channelHandle);

        [DllImport("oadbgmdm.dll")]
        private static extern int CloseChannel(int channelHandle);


        [DllImport("dbgmon.dll")]
        private static extern int DBG_interpret_command(String inString);

        [DllImport("dbgmon.dll")]
        private static extern void fw_reset();

        [DllImport("dbgmon.dll")]
        private static extern void DBGMON_SetChannel(ref int channel);

        [DllImport("dbgmon.dll")]
        private static extern int DBG_default_init(String inFile, String outFile, String logFile, int interactiveP);

        [DllImport("dbgmon.dll")]
        private static extern int finalize_dbgmon();

        [DllImport("dbgmon.dll")]
        private static extern int monVersion();

        #endregion

        #region DBGMDM32

        [DllImport("oadbgmdm.dll")]
        private static extern int USBList();

        [DllImport("oadbgmdm.dll")]
        private static extern int USBSelect(int vid, int pid, String usn);

        #endregion

        #region DBGUTIL32

        [DllImport("dbgutil.dll")]
        private static extern int DBG_set_interactiveP(int P);

        [DllImport("dbgutil.dll")]
        private static extern String GetBuffer(int waitForComplete);

        #endregion

        #endregion

        #region Members

        /// <summary>
        /// Starts at 2, so the first OpenChannel call uses the channel name "DEBUG2".
        /// </summary>
        private int curChannel = 0x2;
        private int channelHandle;
        private int m_VID;
        private int m_PID;
        private string m_SN;
        /// <summary>
        /// Set only when InitDBGMonConnection completes, not when OpenChannel succeeds;
        /// CloseDbgmonConnection releases the handle only while this is true.
        /// </summary>
        private bool dbgmonConnected;

        /// <summary>
        /// Holds native buffer text from recent calls; some methods reset it to null first, others
        /// append with +=.
        /// </summary>
        private string currentGetResult = "";

        /// <summary>
        /// Defaults to the startup folder; InitDBGMonConnection puts its two log files here.
        /// </summary>
        private string m_AssesmblyPath = Application.StartupPath;

        #region IDisposable Members

        private bool m_Disposed;

        #endregion

        #endregion

        #region Constructors
        public DeviceInterface(int VID, int PID, string SN)
        {
            m_VID = VID;
            m_PID = PID;
            m_SN = SN;
        }

        public DeviceInterface()
        {
            m_VID = 0;
            m_PID = 0;
            m_SN = null;
        }
        #endregion

        #region Properties
        public string AssemblyPath
        {
            get { return m_AssesmblyPath; }
            set { m_AssesmblyPath = value; }
        }

        #endregion

        #region Methods

        #region USBDeviceList

        /// <summary>
        /// Determine if there is an active and available printer.
        /// </summary>
        public int USBDeviceList()
        {
            int errorCode = -1;

            // Cleared first so a failing USBList call still leaves only this call's buffer output.
            currentGetResult = null;

            errorCode = USBList();

            currentGetResult = GetResult();

            return errorCode;
        }

        #endregion

        #region SelectUSBChannel

        public int SelectUSBChannel(int vid, int pid, string serialNumber)
        {
            // Stored before USBSelect runs, so the properties show the last requested device even
            // when selection fails.
            m_VID = vid;
            m_PID = pid;
            m_SN = serialNumber;
            currentGetResult = null;
            int errorCode = -1;

            errorCode = USBSelect(m_VID, m_PID, m_SN);

            currentGetResult = GetResult();

            return errorCode;
        }

        #endregion

        public int OpenDbgmonConnection()
        {
            // Assume fail condition.
            int errorCode = -1;

            // Releases any handle from an earlier initialized session before OpenChannel
            // overwrites channelHandle.
            CloseDbgmonConnection();

            errorCode = OpenChannel("USB", "DEBUG" + curChannel.ToString(), null, ref channelHandle);

            currentGetResult = GetResult();

            // A nonzero result moves to the next channel for a retry, e.g. 3 becomes 4 and 8 wraps
            // to 1; on success curChannel stays on the channel that opened.
            if (errorCode != 0)
            {
                if (curChannel == MAX_NUMBER_OF_CHANNELS)
                {
                    curChannel = 1;
                }
                else
                {
                    curChannel++;
                }
            }

            return errorCode;
        }

        public StatusCodes InitDBGMonConnection()
        {
            // Assume fail condition.
            int errorCode = -1;

            // Passes the handle from OpenDbgmonConnection by reference to the monitor before any
            // initialization.
            DBGMON_SetChannel(ref channelHandle);
            currentGetResult += GetResult();

            string logFilePath = string.Format(@"{0}\UpdateLogFile.txt", AssemblyPath);
            string logTempFilePath = string.Format(@"{0}\UpdateLogFileTemp.txt", AssemblyPath);

            try
            {
                // Old logs are removed so this session starts fresh; a deletion failure is only
                // written to the console and initialization continues.
                if (File.Exists(logFilePath))
                {
                    File.Delete(logFilePath);
                }

                if (File.Exists(logTempFilePath))
                {
                    File.Delete(logTempFilePath);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // No input file is given; the temp file is the output target and the other file the
            // log. A negative result is treated as failure.
            errorCode = DBG_default_init(null, logTempFilePath, logFilePath, 1);
            currentGetResult += GetResult();

            if (errorCode >= 0)
            {
                // Assume fail condition.
                errorCode = -1;

                errorCode = DBG_set_interactiveP(1);
                currentGetResult += GetResult();

                // Only exactly -1 counts as failure here, unlike the >= 0 test above.
                if (errorCode != -1)
                {
                    try
                    {
                        // The version result replaces errorCode but is not checked afterwards;
                        // exceptions from the call are only printed.
                        errorCode = monVersion();
                    }
                    catch (Exception ex2)
                    {
                        Console.WriteLine(ex2.Message);
                    }

                    currentGetResult += GetResult();

                    // The firmware reset is followed by a one-second wait before its output is
                    // read from the buffer.
                    fw_reset();
                    Thread.Sleep(1000);
                    currentGetResult += GetResult();

                    //load all the dlls before attempting to execute commands
                    LoadDbgmonDlls();

                }
                else
                {
                    // Error opening the debug connection.
                    return StatusCodes.FATAL_ERROR;
                }
            }
            else
            {
                //Error openening the debug connection1
                return StatusCodes.FATAL_ERROR;
            }

            // Reached only when every earlier check passed.
            dbgmonConnected = true;
            return StatusCodes.SUCCESS;
        }

        /// <summary>
        /// Close the open connection to the board.
        /// </summary>
        /// <returns></returns>
        public bool CloseDbgmonConnection()
        {
            // Assume fail condition.
            int errorCode = -1;

            // The result is cleared even when nothing is open, and the method then returns true
            // without any native call.
            currentGetResult = null;

            if (dbgmonConnected)
            {
                errorCode = CloseChannel(channelHandle);
                // Waits a second after closing before reading the buffer; a nonzero close code
                // returns false and leaves dbgmonConnected true.
                Thread.Sleep(1000);
                currentGetResult = GetResult();

                if (errorCode != 0)
                {
                    return false;
                    // Fatal error: unable to free handle
                }

                dbgmonConnected = false;
            }

            return true;
        }

        /// <summary>
        /// Sends a monitor "load" command for each .dll in the process's current working directory,
        /// which is not necessarily AssemblyPath. m_DllsLoaded limits this to once per instance,
        /// and it is set even if individual loads fail.
        /// </summary>
        private void LoadDbgmonDlls()
        {
            if (!m_DllsLoaded)
            {
                DirectoryInfo currentDir = new DirectoryInfo(Directory.GetCurrentDirectory());
                FileInfo[] dlls = currentDir.GetFiles("*.dll");
                foreach (FileInfo dli in dlls)
                {
                    string func = dli.Name;
                    // Matching is case-insensitive anywhere in the file name, so "romtoolx.dll" is
                    // skipped just like "ROMTOOL.dll".
                    if ((func.IndexOf("ROMTOOL", StringComparison.InvariantCultureIgnoreCase) >= 0) ||
                        (func.IndexOf("Exhale", StringComparison.InvariantCultureIgnoreCase) >= 0) ||
                        (func.IndexOf("Velneto", StringComparison.InvariantCultureIgnoreCase) >= 0) ||
                        (func.IndexOf("Inkjet", StringComparison.InvariantCultureIgnoreCase) >= 0) ||
                        (func.IndexOf("BRADERIA", StringComparison.InvariantCultureIgnoreCase) >= 0))
                    {
                        continue;
                    }

                    string dllfunc = dli.FullName;
                    // Quotes the full path so paths containing spaces reach the monitor as one
                    // argument.
                    string dlloadcmd = "load \"" + dllfunc + "\"";
                    // The += reads the accumulated text before SendBoardCommand resets the field,
                    // so each command's output is appended to the earlier text.
                    currentGetResult += SendBoardCommand(dlloadcmd);
                }
                m_DllsLoaded = true;
            }
        }

        /// <summary>
        /// Ignores the native return code; an exception from the call is logged, and the buffer
        /// text is still read and returned.
        /// </summary>
        public string SendBoardCommand(string command)
        {
            currentGetResult = null;

            try
            {
                DBG_interpret_command(command);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, Inkjet.Diagnostics.Logging.LogLevels.ERROR, this);
            }

            currentGetResult = GetResult();
            return currentGetResult;
        }

        private String GetResult()
        {
            String tmpstr = String.Empty;

            // Every buffer read is also echoed to the console.
            tmpstr = GetBuffer(1);
            Console.WriteLine(tmpstr + Environment.NewLine);
            return tmpstr;
        }

        public String CurrentResults()
        {
            // Reads the buffer directly, without echoing it or storing it in currentGetResult.
            return GetBuffer(1);
        }

        #endregion

        #region Getters/Setters
        public int ProductID
        {
            get { return m_PID; }
            set { m_PID = value; }
        }

        public int VendorID
        {
            get { return m_VID; }
        }

        public String SerialNumber
        {
            get { return m_SN; }
            set { m_SN = value; }
        }

        public String CurrentGetResult
        {
            get { return currentGetResult; }
            set { currentGetResult = value; }
        }

        /// <summary>
        /// Channel before curChannel in the same 1..8 cycle: 5 gives 4, and 1 gives 8.
        /// </summary>
        public int PreviousChannel
        {
            get
            {
                if (curChannel == 1)
                {
                    return MAX_NUMBER_OF_CHANNELS;
                }
                return (curChannel - 1);
            }
        }

        public int CurrentChannel
        {
            get { return curChannel; }
            set { curChannel = value; }
        }

        public String[] DbgmonErrorStrings
        {
            get
            {
                // A new array is built on every read, so a caller changing it does not affect
                // later reads.
                String[] strings = new String[4]{"*ERROR* monMemWrite WriteChannel (6)",
                "*ERROR* monExports WriteChannel (6)",
                "***ERROR*** flash failed",
                "unknown command" };

                return strings;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records that disposal happened; repeated calls do nothing more, and no native
        /// channel is closed here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                m_Disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Guards LoadDbgmonDlls so the library load commands are sent only once per instance.
        /// </summary>
        private bool m_DllsLoaded;
    }
}
