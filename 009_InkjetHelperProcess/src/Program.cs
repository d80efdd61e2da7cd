/*
 * Hosts the helper process. Main takes a channel name, an object name and an event name, serves
 * AiOHelper as a singleton over an IPC channel, opens a second fixed service channel for
 * IPCAdapter, and then signals the launching process that it is ready. A Windows Forms timer then
 * counts idle seconds; while AiOHelper holds CanShutDown false the count resets, and once it
 * reaches the configured limit the process raises the helper timeout event and leaves its message
 * loop. Out-of-memory events from the PDF and RTF builders are passed on through the service
 * channel. Main's finally block unregisters both channels however the loop ends.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Net.Sockets;
using System.IO;
using Inkjet.Core.OCR;
using System.Collections;

using System.Runtime.InteropServices;
using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;
using Inkjet.HelperProcess.Properties;
using Inkjet.Localization;
using System.Threading;

namespace Inkjet.HelperProcess
{
    static class Program
    {
        /// <summary>
        /// Channel that serves AiOHelper; RegisterRemoteObject creates it and ShutDown removes it.
        /// </summary>
        private static IpcChannel m_IpcChannel = null;
        /// <summary>
        /// False while AiOHelper runs a job; written only through CanShutDown and read by
        /// timer_Tick.
        /// </summary>
        private static bool m_CanShutDown = true;
        private static String channelName = null, objectName = null, eventName = null;
        /// <summary>
        /// Consecutive idle ticks, one per second of timer interval.
        /// </summary>
        private static int m_TimerCount = 0;
        /// <summary>
        /// Fixed port name of the service channel, used both to host IPCAdapter and to call it in
        /// SearchablePDF_EventOutOfMemory.
        /// </summary>
        private static readonly string ServiceChannelName = "VelnetoService_BB0F5758B5E6";
        private static IpcChannel m_ServiceChannel = null;
       
        /// <summary>
        /// Win32 flags for VirtualAlloc and VirtualFree: reserve address space without committing
        /// it, release a whole reservation, and read-write page protection.
        /// </summary>
        private const uint MEM_RESERVE = 0x00002000;
        private const uint MEM_RELEASE = 0x00008000;
        private const uint PAGE_READWRITE = 0x04;
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr VirtualAlloc(IntPtr lpAddress, UIntPtr dwSize,
           UInt32 flAllocationType, UInt32 flProtect);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool VirtualFree(IntPtr lpAddress, UIntPtr dwSize,
            UInt32 dwFreeType);

        #region User Defined Functions

        /// <summary>
        /// Reserve a continual amount of memory space
        /// to avoid 'write image file when memory is out of usable space' error
        /// </summary>
        private static void ReserveContinuousSpace()
        {
            // 1. Allocate a 1GB size memory space
            UInt32 spaceSize = (UInt32)Math.Pow(2, 30);

            // Sizes tried are 1024 MiB, then 974 MiB, 924 MiB and so on, stepping down 50 MiB (50
            // << 20 = 52,428,800 bytes) after each failed reservation.
            while (spaceSize > 0)
            {
                IntPtr ptr = VirtualAlloc(IntPtr.Zero, ((UIntPtr)spaceSize),
                    MEM_RESERVE, PAGE_READWRITE);

                // 2. If it can not get the space, 
                // release 50MB memory, and try reserve again
                if (ptr == IntPtr.Zero)
                    spaceSize -= 50 << 20;
                else
                {
                    // 3. Now that we have continuous space
                    // RELEASE it , but don't repeat
                    VirtualFree(ptr, UIntPtr.Zero, MEM_RELEASE);
                    // With MEM_RELEASE the size passed must be zero, and the whole reservation is
                    // freed; the loop ends at the first size that could be reserved.
                    break;
                }
            }
        }

        /// <summary>
        /// Runs once per second on the message loop thread. Each tick while CanShutDown is true
        /// counts one idle second, and any busy tick resets the count, so with the default setting
        /// of 300 the process exits after 300 uninterrupted idle seconds.
        /// </summary>
        private static void timer_Tick(object sender, EventArgs e)
        {
            m_TimerCount++;

            if (m_CanShutDown == true)
            {
                if (m_TimerCount >= Settings.Default.TimeIntervalToQuitProcess)
                {
                    // Goes through its own channel so the event is raised on the singleton that
                    // remote clients hold, not on a fresh local instance.
                    AiOHelper obj = (AiOHelper)Activator.GetObject(typeof(IAiOHelper),
                        "ipc://" + channelName + "/" + objectName);
                    obj.RunHelperTimeout();

                    // Ends Application.Run in Main, which then runs ShutDown.
                    Application.Exit();
                }
            }
            else
            {
                m_TimerCount = 0;
            }
        }

        #region Clean objects

        /// <summary>
        /// Unregisters both channels; Main calls this from its finally block, so it also runs after
        /// a failed startup.
        /// </summary>
        private static void ShutDown()
        {
            if (m_IpcChannel != null)
            {
                ChannelServices.UnregisterChannel(m_IpcChannel);
                m_IpcChannel = null;
            }

            DestoryServiceChannel();
        }

        #endregion

        #region Register remoting

        /// <summary>
        /// Notify UI process and connect start up is complete and it can cut channel
        /// </summary>
        /// <param name="eventName">Event object name which is created in UI process by c# class</param>
        private static void NotifyStartComplete(string eventName)
        {
            try
            {
                Log("NotifyStartComplete In");

                // OpenExisting throws when no event has this name; the failure is logged and
                // startup carries on.
                EventWaitHandle waitHandle = EventWaitHandle.OpenExisting(eventName);

                waitHandle.Set();
                waitHandle.Close();

                Log("NotifyStartComplete succ");
            }
            catch (System.Exception ex)
            {
                Log("NotifyStartComplete fail");
                Log(ex);
            }
            finally
            {
                Log("NotifyStartComplete Out");
            }
        }

        private static void RegisterRemoteObject(string channelName, string objectName)
        {
            try
            {
                Log("RegisterRemoteObject In");

                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                NTAccount constomers = (NTAccount)everyone.Translate(typeof(NTAccount));

                IDictionary properties = new Hashtable();

                properties["portName"] = channelName;
                properties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                properties["exclusiveAddressUse"] = false;

                BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();

                // Full lets incoming calls carry types that the Low level rejects, such as object
                // references and delegates.
                serverProvider.TypeFilterLevel = TypeFilterLevel.Full;

                m_IpcChannel = new IpcChannel(properties, clientProvider, serverProvider);
                // ensureSecurity is false, so no encryption or signing is required on this
                // channel.
                ChannelServices.RegisterChannel(m_IpcChannel, false);

                // register the information of remote object to RemotingConfiguration
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(AiOHelper), objectName,
                    WellKnownObjectMode.Singleton);


                Log("RegisterRemoteObject succ");
            }
            catch (System.Exception ex)
            {
                Log(ex);
                Log("RegisterRemoteObject fail");
            }
            finally
            {
                Log("RegisterRemoteObject Out");
            }
        }

        /// <summary>
        /// Returns early when the channel already exists. Uses the same settings as
        /// RegisterRemoteObject but with a fixed name and port, and serves IPCAdapter as a
        /// Singleton under its type name. The property setup sits outside the try, so an exception
        /// there reaches StartUp and Main.
        /// </summary>
        private static void CreateServiceChannel()
        {
            if (m_ServiceChannel != null)
            {
                LoggerManager.Write("Service IPC Channel already created.", 3, LogCategory.INFO, typeof(Program));
                return;
            }
           
            LoggerManager.Write("Creating Service IPC Channel.", 3, LogCategory.INFO, typeof(Program));

            SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            NTAccount constomers = (NTAccount)everyone.Translate(typeof(NTAccount));

            IDictionary properties = new Hashtable();

            properties["name"] = ServiceChannelName;
            properties["portName"] = ServiceChannelName;
            properties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
            properties["exclusiveAddressUse"] = false;

            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();

            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;

            try
            {
                m_ServiceChannel = new IpcChannel(properties, clientProvider, serverProvider);
                ChannelServices.RegisterChannel(m_ServiceChannel, false);

                // register the information of remote object to RemotingConfiguration
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(IPCAdapter), typeof(IPCAdapter).Name,
                    WellKnownObjectMode.Singleton);

                LoggerManager.Write("Service IPC Channel Created.", 3, LogCategory.INFO, typeof(Program));
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, typeof(Program));
            }
        }

        /// <summary>
        /// Logs and returns when no channel exists; if unregistering throws, the error is logged
        /// and the field stays set.
        /// </summary>
        private static void DestoryServiceChannel()
        {
            if (m_ServiceChannel == null)
            {
                LoggerManager.Write("Service IPC Channel is not created.", 3, LogCategory.INFO, typeof(Program));
                return;
            }

            try
            {
                LoggerManager.Write("Destorying Service IPC Channel.", 3, LogCategory.INFO, typeof(Program));

                ChannelServices.UnregisterChannel(m_ServiceChannel);
                m_ServiceChannel = null;

                LoggerManager.Write("Service IPC Channel Destoried.", 3, LogCategory.INFO, typeof(Program));
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, typeof(Program));
            }
        }

        #endregion

        #region Start up
        /// <summary>
        /// args are the channel name, object name and event name in that order; Main checks there
        /// are at least three. The launcher is signalled only after both channels are registered,
        /// while logging and product configuration are set up afterwards.
        /// </summary>
        private static void StartUp(String[] args)
        {
            channelName = args[0];
            objectName = args[1];
            eventName = args[2];

            // RegisterRemoteObject by "AiOHepler" constructor will take a while
            // so register;
            ReserveContinuousSpace();
            RegisterRemoteObject(channelName, objectName);
            CreateServiceChannel();

            // Notify UI process and connect start up is done
            // do NOT co this earily, otherwise new connect may create zombie process
            NotifyStartComplete(eventName);
            
            // Logger initialize needs product config xml

            Assembly currentExecutingAssembly = Assembly.GetExecutingAssembly();
            // ProductConfig.xml is looked for in the executable's folder; the assembly and a
            // resource name are passed along with the path.
            string currentDirectory = Path.GetDirectoryName(currentExecutingAssembly.Location);
            ProductConfigService.Instance.Initialize(
                Path.Combine(currentDirectory, "ProductConfig.xml"),
                currentExecutingAssembly,
                "Inkjet.HomeCenter.ProductConfig.xml");

            LoggerManager.Default.EnterLoggingStage(Settings.Default.LogFileName,
                Inkjet.Diagnostics.Logging.LogFileType.USEGILE_SETTING, Settings.Default.LogRegistryKeyName);

            // A Windows Forms timer ticks on the thread that runs Application.Run, so it only
            // fires once Main enters the message loop.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += new EventHandler((sender, e) => timer_Tick(sender, e));
            timer.Start();

            // Both builders' out-of-memory events share one handler.
            SearchablePDF.EventOutOfMemory += new SearchablePDF.OutOfMemoryHandler(SearchablePDF_EventOutOfMemory);
            EditableRTF.EventOutOfMemory += new EditableRTF.OutOfMemoryHandler(SearchablePDF_EventOutOfMemory);
        }

        /// <summary>
        /// Calls RunHelperMemoryout on the IPCAdapter that this same process serves on the service
        /// channel; a failed call is logged.
        /// </summary>
        static void SearchablePDF_EventOutOfMemory()
        {
            try
            {
                Type outOfMemoryHandler = typeof(IPCAdapter);
                string outOfMemoryUrl = String.Format("ipc://{0}/{1}",
                        ServiceChannelName, outOfMemoryHandler.Name);

                IPCAdapter client = Activator.GetObject(outOfMemoryHandler,
                    outOfMemoryUrl) as IPCAdapter;

                client.RunHelperMemoryout();
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, typeof(Program));
            }
        }

        #endregion
        #endregion

        #region Logging
        /// <summary>
        /// Logging helpers tag each entry with the Program type.
        /// </summary>
        public static void Log(System.Exception ex)
        {
            Logger.Log(typeof(Program), ex);
        }

        public static void Log(String message)
        {
            Logger.Log(typeof(Program), message);
        }

        public static void Log(String message, int succ)
        {
            Logger.Log(typeof(Program), message, succ);
        }
        #endregion

        /// <summary>
        /// Write-only; AiOHelper sets it false at the start of each job and true again in its
        /// finally blocks.
        /// </summary>
        public static bool CanShutDown
        {
            set { Program.m_CanShutDown = value; }
        }

        /// <summary>
        /// Application entry point.
        /// </summary>
        /// <param name="args">arg0->Channel Name, arg1->Object Name,arg2->EventName, use override function startup(String[] args) to save time</param>
        [STAThread]
        static int Main(String[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Thread.CurrentThread.CurrentCulture = Inkjet.Localization.Localization.GetUICulture();
            Thread.CurrentThread.CurrentUICulture = Inkjet.Localization.Localization.GetUICulture();

            // register thread & unhandled exception handler
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);  
            // CatchException sends exceptions on the UI thread to Application_ThreadException
            // instead of the default error dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);  
            
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);  

            try
            {
                Log("Main In, args(" + args + ")");

                // With fewer than three arguments Main returns -1 before registering anything;
                // ShutDown still runs in finally and finds nothing to remove.
                if (args.Length < 3)
                {
                    Log("Main: No enough params", -1);
                    return -1;
                }

                Log("Main starting up ...");
                StartUp(args);
                Log("Main running ...");
                // Runs a message loop with no form until Application.Exit is called by timer_Tick
                // or by the watcher in AiOHelper.
                Application.Run();
            }
            catch (System.Exception ex)
            {
                // remoting call will cause exceptions
                Log(ex);
            }
            finally
            {
                ShutDown();
                Log("Main Out");
            }
            // Returns 0 after a normal exit and also after a caught exception.
            return 0;
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log(e.Exception);
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs the full exception text with status -1.
            Log(e.ExceptionObject.ToString(), -1);
        }
    }
}
