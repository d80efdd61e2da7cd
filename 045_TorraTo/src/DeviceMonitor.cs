/*
 * Runs all work on one USB device through a single background thread. The public methods only put
 * MessageRequest objects on a DeviceQueue, and the worker started by Start reads them one at a
 * time and dispatches on MessageType. Each handler talks to DeviceInterface, or for firmware
 * upgrades to an SDK driver picked by the model name passed to Start. Handlers report back by
 * calling Fire on the request with a MessageResponse whose Status holds the outcome, often several
 * times per request. Requests queued before Start wait in the queue. A Close request ends the
 * worker, and anything queued behind it is never read.
 */
using System;
using System.Threading;
using Inkjet.Diagnostics.Logging;
using Inkjet.Localization;
using Inkjet.Hardware;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using Inkjet.Diagnostics;

namespace TorraTo
{
    class DeviceMonitor
    {
        /// <summary>
        /// Retry bound shared by the connect loop and the post-upgrade State poll.
        /// </summary>
        private const int MAX_CONNECTION_TRY = 480;
        private DeviceQueue m_RequestQueue = new DeviceQueue();
        private string m_SerialNumber;
        public BackgroundWorker m_BackgroundWorker;
        public DeviceInterface m_Interface;
        public AutoResetEvent m_AutoResetEvent = new AutoResetEvent(false);
        private string m_AssesmblyPath = string.Empty;
        /// <summary>
        /// Only the parameterless constructor fills this list; the other constructors leave it
        /// empty.
        /// </summary>
        public List<USBDeviceInfo> m_USBDevices;
        /// <summary>
        /// Set by Start and read by DoUpgradeFW to select the SDK driver.
        /// </summary>
        private string m_CurrentDriverName;

        public static void Log(Exception ex)
        {
            Logger.Log(typeof(DeviceMonitor), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(DeviceMonitor), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(DeviceMonitor), message, succ);
        }

        public string AssemblyPath
        {
            get
            {
                return m_AssesmblyPath;
            }
            set
            {
                m_AssesmblyPath = value;
            }
        }

        /// <summary>
        /// Targets one device by serial; ConnectToDevice later passes this stored serial to
        /// SelectUSBChannel.
        /// </summary>
        public DeviceMonitor(int VID, int PID, string serialNumber)
        {
            this.m_USBDevices = new List<USBDeviceInfo>();
            this.m_SerialNumber = serialNumber;
            this.m_Interface = new DeviceInterface(VID, PID, serialNumber);
        }
        public DeviceMonitor(int VID, int PID, string serialNumber, string assemblyPath) : this(VID, PID, serialNumber)
        {
            this.m_Interface.AssemblyPath = assemblyPath;
        }

        /// <summary>
        /// Enumerates attached devices into m_USBDevices at once. m_SerialNumber stays null here,
        /// so a later ConnectToDevice selects the channel with a null serial.
        /// </summary>
        public DeviceMonitor()
        {
            this.m_USBDevices = new List<USBDeviceInfo>();
            this.m_Interface = new DeviceInterface();
            this.GetUSBPrinters();
        }

        /// <summary>
        /// Turns the text from USBDeviceList into USBDeviceInfo entries, and adds nothing unless
        /// the call returns 0 and the text contains "USB Scanners". Values from SN and Manufacturer
        /// lines build up across lines. They are committed as one device only when a line with the
        /// Scan product tag arrives, and are then reset. A device whose product line lacks that tag
        /// is skipped, and the next device's lines overwrite its values.
        /// </summary>
        private void GetUSBPrinters()
        {
            string scanProductTag = "Product: \"Scan\"";
            int result = m_Interface.USBDeviceList();
            if (result == 0)
            {
                string value = m_Interface.CurrentGetResult;
                if (value.IndexOf("USB Scanners") >= 0)
                {
                    string vid = null;
                    string pid = null;
                    string serial = null;
                    string manufacturer = null;
                    string product = null;
                    String[] list = value.Split(new char[] { '\n' });
                    USBDeviceInfo info;
                    foreach (string item in list)
                    {
                        if (item.IndexOf("SN") >= 0)
                        {
                            // Takes four characters starting one past the end of the tag. For a
                            // line such as VID:040A PID:1234 SN: "X1", VID is at index 0, so
                            // Substring(4, 4) gives 040A. The serial starts four characters after
                            // SN, giving "X1", and the quotes are stripped next.
                            vid = item.Substring(item.IndexOf("VID") + 4, 4);
                            pid = item.Substring(item.IndexOf("PID") + 4, 4);
                            serial = item.Substring(item.IndexOf("SN") + 4);
                            serial = serial.Replace("\"", "");
                        }
                        if (item.IndexOf("Manufacturer") >= 0)
                        {
                            // The whole line is kept, not just the value after the tag; only
                            // double quotes are removed, here and for the product line.
                            manufacturer = item;
                            manufacturer = manufacturer.Replace("\"", "");
                        }
                        if (item.IndexOf(scanProductTag) >= 0)
                        {
                            product = item;
                            product = product.Replace("\"", "");
                            info = new USBDeviceInfo(vid, pid, serial, manufacturer, product);
                            m_USBDevices.Add(info);
                            vid = null;
                            pid = null;
                            serial = null;
                            manufacturer = null;
                            product = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tag is cast directly, so it must hold a USBDeviceInfo. The response text is
        /// CurrentGetResult as SelectUSBChannel left it, and the status is SELECTED only when that
        /// call returned 0, otherwise FAILED.
        /// </summary>
        private void Interface_SelectDevice(MessageRequest request)
        {
            int Status = -1;
            USBDeviceInfo device = (USBDeviceInfo)request.Tag;
            Status = m_Interface.SelectUSBChannel(device.m_VID, device.m_PID, device.m_SN);
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine("*********Interface_ConnectToDevice*********");
            strBuilder.AppendLine("VID: " + m_Interface.VendorID);
            strBuilder.AppendLine("PID: " + m_Interface.ProductID);
            strBuilder.AppendLine("Serial: " + m_Interface.SerialNumber);
            LoggerManager.Write(strBuilder.ToString(), 3, LogCategory.Hardware, this);
            MessageResponse response = new MessageResponse(request, m_Interface.CurrentGetResult, ResponseStatus.SELECTED);
            if (Status == 0)
            {
                response.Status = ResponseStatus.SELECTED;
            }
            else
            {
                response.Status = ResponseStatus.FAILED;
            }
            request.Fire(response);
        }
        /// <summary>
        /// Serves both ConnectToDevice and ReConnectToDevice. It closes any open debug connection,
        /// selects the channel with the fixed vendor ID and m_SerialNumber, then retries
        /// OpenDbgmonConnection and fires a TRYING response after every attempt. The same
        /// MessageResponse object is fired each time and changed between calls, so a handler that
        /// keeps it sees later values.
        /// </summary>
        private void Interface_ConnectToDevice(MessageRequest request)
        {
            MessageResponse result = new MessageResponse(request, null, ResponseStatus.FAILED);
            int Try = 0;
            int Status = -1;
            m_Interface.CloseDbgmonConnection();
            m_Interface.SelectUSBChannel(0x40A, -1, m_SerialNumber);
            while (Try <= MAX_CONNECTION_TRY)
            {
                // Waits before each attempt, longer on channel 1; over 481 attempts that comes to
                // about 96 s at 200 ms or 289 s at 600 ms.
                if (m_Interface.CurrentChannel == 1)
                {
                    Thread.Sleep(600);
                }
                else
                {
                    Thread.Sleep(200);
                }
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.AppendLine("*********Interface_ConnectToDevice*********");
                strBuilder.AppendLine("VID: " + m_Interface.VendorID);
                strBuilder.AppendLine("PID: " + m_Interface.ProductID);
                strBuilder.AppendLine("Serial: " + m_Interface.SerialNumber);
                LoggerManager.Write(strBuilder.ToString(), 3, LogCategory.Hardware, this);
                Status = m_Interface.OpenDbgmonConnection();
                result.Response = "Channel [" + m_Interface.PreviousChannel + "] Connection Status (" + Status + ") - " + m_Interface.CurrentGetResult;
                result.Status = ResponseStatus.TRYING;
                request.Fire(result);
                // Once the connection opens there is no further retry: InitDBGMonConnection alone
                // decides CONNECTED or FAILED.
                if (Status == 0)
                {
                    int InitStatus = -1;
                    InitStatus = (int)m_Interface.InitDBGMonConnection();
                    if (InitStatus == 0)
                    {
                        result.Response = "****Connected to Debug Channel [" + m_Interface.CurrentChannel + "]****" + Environment.NewLine + m_Interface.CurrentGetResult;
                        result.Status = ResponseStatus.CONNECTED;
                        request.Fire(result);
                        return;
                    }
                    else
                    {
                        result.Response = "DISCONNECTED : Unable to connect to selected USB Printer.";
                        result.Status = ResponseStatus.FAILED;
                        request.Fire(result);
                        return;
                    }
                }
                // Try is counted after each attempt. With MAX_CONNECTION_TRY at 480, the 481st
                // failed attempt makes Try 481 and returns TIME_OUT, so the while condition never
                // ends the loop first.
                Try = Try + 1;
                if (Try > MAX_CONNECTION_TRY)
                {
                    result.Response = "TIME_OUT : Unable to connect to selected USB Printer.";
                    result.Status = ResponseStatus.TIME_OUT;
                    request.Fire(result);
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the job query built by DeviceStatus and reads one hex digit 26 characters after
        /// the start of "handle_job". A digit of 0 gives IDLE, while A parses to 10 and gives BUSY.
        /// A reply without "handle_job" counts as IDLE.
        /// </summary>
        private void Interface_DeviceStatus(MessageRequest request)
        {
            MessageResponse result = new MessageResponse(request, null, ResponseStatus.FAILED);
            string responseString;
            responseString = m_Interface.SendBoardCommand(request.Command);
            result.Response = responseString;
            if (responseString.IndexOf("handle_job") >= 0)
            {
                string status = responseString.Substring(responseString.IndexOf("handle_job") + 26, 1);
                if (Convert.ToInt32(status, 16) == 0)
                {
                    result.Status = ResponseStatus.IDLE;
                }
                else
                {
                    result.Status = ResponseStatus.BUSY;
                }
            }
            else
            {
                result.Status = ResponseStatus.IDLE;
            }
            request.Fire(result);
        }

        /// <summary>
        /// Handles the eight board-command types. The reply is logged to both the hardware and
        /// upgrade logs and checked against every DbgmonErrorStrings entry. The first match
        /// replaces the reply with a fixed failure text and fires FAILED without looking at the
        /// message type.
        /// </summary>
        private void Interface_SendBoardCommand(MessageRequest request)
        {
            MessageResponse result = new MessageResponse(request, null, ResponseStatus.FAILED);
            string CalledString = request.Command;
            string responseString = "";
            bool sucess = true;
            LoggerManager.Write("Sending Command: " + CalledString, 3, LogCategory.Hardware, this);
            LoggerManager.Default.WriteLog(String.Format("Sending command: {0}.", CalledString),3, LogCategory.Upgrade, null);
            responseString = m_Interface.SendBoardCommand(CalledString);
            result.Response = responseString;
            LoggerManager.Write("Result: " + responseString, 3, LogCategory.Hardware, this);
            LoggerManager.Default.WriteLog(String.Format("Received: {0}.", responseString), 3, LogCategory.Upgrade, null);

            foreach (string str in m_Interface.DbgmonErrorStrings)
            {
                if (responseString.Contains(str))
                {
                    result.Response = "Command Failed...Close and Trying again";
                    result.Status = ResponseStatus.FAILED;
                    sucess = false;
                    break;
                }
            }
            if (sucess == false)
            {
                request.Fire(result);
                return;
            }
            
            // Each type has its own case-sensitive success marker: "loaded" for Load, "restart"
            // for Flash, "done" for ReadNVM and "result" for Enter/ExitUpgradeMode. ReadNVMVerify
            // passes unless "Failed" appears, and WriteNVM and ResetDevice always succeed. A
            // missing marker gives CRITICAL_ERROR plus a level-1 log, except for Flash, which
            // gives FAILED.
            switch (request.Message)
            {
                case MessageType.Load:
                    if (responseString.Contains("loaded"))
                    {
                        result.Status = ResponseStatus.LOADED;
                    }
                    else
                    {
                        LoggerManager.Default.WriteLog("Messsage Type-->" + request.Message.ToString() + "\nResult-->" + responseString, 1, LogCategory.Upgrade, this);
                        result.Status = ResponseStatus.CRITICAL_ERROR;
                    }
                    break;
                case MessageType.Flash:
                    if (responseString.Contains("restart"))
                    {
                        result.Status = ResponseStatus.FLASHED;
                    }
                    else
                    {
                        result.Status = ResponseStatus.FAILED;
                    }
                    break;
                case MessageType.ReadNVMVerify:
                    if (!responseString.Contains("Failed"))
                    {
                        result.Status = ResponseStatus.NVMREAD;
                    }
                    else
                    {
                        LoggerManager.Default.WriteLog("Messsage Type-->" + request.Message.ToString() + "\nResult-->" + responseString, 1, LogCategory.Upgrade, this);
                        result.Status = ResponseStatus.CRITICAL_ERROR;
                    }
                    break;
                case MessageType.ReadNVM:
                    if (responseString.Contains("done"))
                    {
                        result.Status = ResponseStatus.NVMREAD;
                    }
                    else
                    {
                        LoggerManager.Default.WriteLog("Messsage Type-->" + request.Message.ToString() + "\nResult-->" + responseString, 1, LogCategory.Upgrade, this);
                        result.Status = ResponseStatus.CRITICAL_ERROR;
                    }
                    break;
                case MessageType.WriteNVM:
                    result.Status = ResponseStatus.NVMWRITE;
                    break;
                case MessageType.EnterUpgradeMode:
                case MessageType.ExitUpgradeMode:
                    if (responseString.Contains("result"))
                    {
                        result.Status = ResponseStatus.SUCCESS;

                    }
                    else
                    {
                        LoggerManager.Default.WriteLog("Messsage Type-->" + request.Message.ToString() + "\nResult-->" + responseString, 1, LogCategory.Upgrade, this);
                        result.Status = ResponseStatus.CRITICAL_ERROR;
                    }
                    break;
                case MessageType.ResetDevice:
                    result.Status = ResponseStatus.SUCCESS;
                    break;
            }
            request.Fire(result);
        }

        /// <summary>
        /// Tag is the printer name, and a non-string Tag becomes null through as; Command goes to
        /// UpgradeFW. After a successful call the method waits a fixed time for the restart, polls
        /// until State is 1, then refreshes the driver's firmware capabilities. A failure in either
        /// try block fires FAILED from the catch and again at the end, so handlers receive FAILED
        /// twice.
        /// </summary>
        private void DoUpgradeFW(MessageRequest messageRequest)
        {
            bool status = true;
            MessageResponse response = new MessageResponse(messageRequest, m_Interface.CurrentGetResult, ResponseStatus.TRYING);
            IAiOSDK driver = SDKService.Select(m_CurrentDriverName);
            try
            {
                response.Status = ResponseStatus.TRYING;
                messageRequest.Fire(response);
                driver.SelectPrinter(messageRequest.Tag as string);
                driver.UpgradeFW(messageRequest.Command);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
                response.Status = ResponseStatus.FAILED;
                messageRequest.Fire(response);
                status = false;
            }

            if (status)
            {

                driver.SelectPrinter(messageRequest.Tag as string);
                IPrinterStatus printer_status;
                driver.GetStatus(out printer_status, 0);
                // Serial is the default, so a null status or a zero UsbFlag waits 20 s and only a
                // nonzero UsbFlag waits 10 s.
                ConnectionType ConnectType = ConnectionType.Serial;
                if (printer_status != null && printer_status.UsbFlag != 0)
                {
                    ConnectType = ConnectionType.USB;
                }

                if (ConnectType == ConnectionType.Serial)
                {
                    LoggerManager.Write("thread sleep", 3, LogCategory.Hardware, this);
                    Thread.Sleep(20000);
                    LoggerManager.Write("thread sleep", 3, LogCategory.Hardware, this);
                }
                else
                {
                    LoggerManager.Write("thread sleep", 3, LogCategory.Hardware, this);
                    Thread.Sleep(10000);
                    LoggerManager.Write("thread sleep", 3, LogCategory.Hardware, this);
                }

                // Logged only when GetStatus gave a status.
                if (printer_status != null)
                {
                    LoggerManager.Write(messageRequest.Tag + " UsbFlag: " + printer_status.UsbFlag, 3, LogCategory.Hardware, this);
                }
                try
                {
                    // Polls once a second until State is 1, for at most MAX_CONNECTION_TRY
                    // polls as a connection attempt. A printer that never reaches that state
                    // fails the upgrade instead of blocking the worker and every queued request.
                    int Try = 0;
                    while (true)
                    {
                        driver.SelectPrinter(messageRequest.Tag as string);
                        IPrinterStatus polledStatus;
                        driver.GetStatus(out polledStatus, 0);
                        // A null polledStatus throws here, and the catch below turns that into a
                        // failed upgrade.
                        LoggerManager.Write(messageRequest.Tag + " State:  " + polledStatus.State.ToString(), 3, LogCategory.Hardware, this);
                        if (polledStatus.State == 1)
                        {
                            break;
                        }
                        else if (++Try > MAX_CONNECTION_TRY)
                        {
                            throw new TimeoutException("The printer did not come back to state 1 after the upgrade.");
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    driver.RefreshFWCapabilities();
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex, 3, this);
                    response.Status = ResponseStatus.FAILED;
                    messageRequest.Fire(response);
                    status = false;
                }  
            }
            
            response.Status = status ? ResponseStatus.FLASHED : ResponseStatus.FAILED;
            messageRequest.Fire(response);
        }


        /// <summary>
        /// Requests are only processed after this runs. The model name is stored before the worker
        /// starts, so DoUpgradeFW always sees it.
        /// </summary>
        public void Start(string modelName)
        {
            m_CurrentDriverName = modelName;
            m_BackgroundWorker = new BackgroundWorker();
            m_BackgroundWorker.WorkerReportsProgress = true;
            m_BackgroundWorker.WorkerSupportsCancellation = true;
            m_BackgroundWorker.DoWork += new DoWorkEventHandler(m_BackgroundWorker_DoWork);
            m_BackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Close is queued behind earlier requests, so those still run first; Close() enqueues the
        /// same request.
        /// </summary>
        public void Stop()
        {
            m_RequestQueue.Write(new MessageRequest(MessageType.Close, null, null,null));
        }

        /// <summary>
        /// Tag carries the device that Interface_SelectDevice casts back.
        /// </summary>
        public void SelectDevice(MessageRequestCompleteEventHandler eventHandler, USBDeviceInfo usbDevice)
        {
            m_RequestQueue.Write(new MessageRequest(MessageType.SelectDevice, eventHandler,null, usbDevice));
        }

        public void ConnectToDevice(MessageRequestCompleteEventHandler eventHandler)
        {
            m_RequestQueue.Write(new MessageRequest(MessageType.ConnectToDevice, eventHandler,null, "ConnectToDevice"));
        }
        public void ReConnectToDevice(MessageRequestCompleteEventHandler eventHandler)
        {
            m_RequestQueue.Write(new MessageRequest(MessageType.ReConnectToDevice, eventHandler, null, "ReConnectToDevice"));
        }

        /// <summary>
        /// Queues the job query whose reply Interface_DeviceStatus scans for handle_job.
        /// </summary>
        public void DeviceStatus(MessageRequestCompleteEventHandler eventHandler)
        {
            string command = "sy sys.job_get_first type_mask_job=0xffff";
            m_RequestQueue.Write(new MessageRequest(MessageType.Status, eventHandler, command,"Status"));
        }

        /// <summary>
        /// Entry point for the board-command and UpgradeFW types. The caller fills in Command and
        /// Tag, and the request runs in queue order on the worker.
        /// </summary>
        public void ProcessRequest(MessageRequest request)
        {
            m_RequestQueue.Write(request);
        }

        public void Close()
        {
            m_RequestQueue.Write(new MessageRequest(MessageType.Close, null, null,null));
        }

        /// <summary>
        /// Calls CurrentResults directly on the calling thread, outside the queue, so it can run
        /// while the worker is using m_Interface.
        /// </summary>
        public string GetResult()
        {
            return m_Interface.CurrentResults();
        }

        /// <summary>
        /// Blocks on the queue, logs the type and dispatches. Handlers run to completion one at a
        /// time, so a long connect or upgrade holds up everything queued behind it. The thread's
        /// culture is set to the UI culture before any handler runs.
        /// </summary>
        private void m_BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool exiting = false;
            Thread.CurrentThread.Name = "m_BackgroundWorker_DoWork";
            Thread.CurrentThread.CurrentCulture = Localization.GetUICulture();
            Thread.CurrentThread.CurrentUICulture = Localization.GetUICulture();
            while (!exiting)
            {
                MessageRequest request = (MessageRequest)m_RequestQueue.Read(-1);
                Log(request.Message.ToString() + "...");
                switch (request.Message)
                {
                    case MessageType.SelectDevice:
                        Interface_SelectDevice(request);
                        break;
                    case MessageType.ConnectToDevice:
                        Interface_ConnectToDevice(request);
                        break;
                    case MessageType.ReConnectToDevice:
                        Interface_ConnectToDevice(request);
                        break;
                    case MessageType.Status:
                        Interface_DeviceStatus(request);
                        break;
                    case MessageType.EnterUpgradeMode:
                    case MessageType.ExitUpgradeMode:
                    case MessageType.ReadNVMVerify:
                    case MessageType.ReadNVM:
                    case MessageType.Flash:
                    case MessageType.Load:
                    case MessageType.WriteNVM:
                    case MessageType.ResetDevice:
                        Interface_SendBoardCommand(request);
                        break;
                    // Closes the debug connection and waits 3 s before DoWork returns; requests
                    // still queued stay unread.
                    case MessageType.Close:
                        m_Interface.CloseDbgmonConnection();
                        Thread.Sleep(3000);
                        exiting = true;
                        break;
                    case MessageType.UpgradeFW:
                        DoUpgradeFW(request);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<USBDeviceInfo> USBDevices
        {
            get
            {
                return this.m_USBDevices;
            }
        }
    }
}
